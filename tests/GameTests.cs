/*
 * Drives the game end to end through Program. Each test points PlayerPrefs at its own temporary
 * file, seeds the unlock keys and the platform, opens the menu scene, and plays typed commands
 * through Program.Run. Assertions read the console output captured in a StringWriter, objects
 * found by name, and the static GameConstants. The tests run one at a time because the engine, the
 * console, the environment variable and GameConstants are shared by the whole process. Purchases
 * are completed by calling the listeners directly, because the stub store never calls them.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test opens the start's menu scene on its own PlayerPrefs file and plays the commands a user types.
public class GameTests : IDisposable
{
	readonly StringWriter output = new StringWriter();
	/// <summary>
	/// GetTempFileName creates the file empty, so the first read finds no keys; Dispose deletes it.
	/// </summary>
	readonly string prefsFile = Path.GetTempFileName();

	public void Dispose() => File.Delete(prefsFile);

	void Open(bool android = false, int unlockedLevels = 0, int unlocked = 0)
	{
		// This is set first because PlayerPrefs reloads when its path changes, so the SetInt calls
		// below land in this test's file. They stay in memory until Save.
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefsFile);
		PlayerPrefs.SetInt("unlockedlevels", unlockedLevels);
		PlayerPrefs.SetInt("unlocked", unlocked);
		Application.platform = android ? RuntimePlatform.Android : RuntimePlatform.LinuxPlayer;
		// Redirected before Start, so the ad, analytics and URL lines of the opening scene are
		// captured.
		Console.SetOut(output);
		Program.Start();
	}

	static void Play(params string[] commands)
	{
		foreach (var command in commands) Program.Run(command);
	}

	static GameObject Named(string name) => Program.Named(name);
	static bool Active(string name) => Named(name).activeInHierarchy;
	static Level Level(int n) => Named("Level" + n).GetComponent<Level>();
	/// <summary>
	/// A level reads as locked by its own flag or by a lock clone under it, so both must clear for
	/// it to count as open.
	/// </summary>
	static bool Locked(int n) => Level(n).isLocked || Named("Level" + n).transform.FindChild("Prefab_LockedBg(Clone)") != null;
	static bool Crashed => GameConstants.isGameOver || GameConstants.isCrashed || GameConstants.isMissionFailed;

	[Fact]
	public void MainMenuOpensWithAdsAnalyticsAndAPulsingPlayButton()
	{
		Open();
		var scale = Named("PlayButton").transform.localScale.x;
		Play("frames 10");
		Assert.NotEqual(scale, Named("PlayButton").transform.localScale.x);
		foreach (var line in new[] { "banner banner-unit set up at TopLeft", "banner shown", "interstitial-unit loaded", "screen view E_MAIN_MENU_SCREEN" })
			Assert.Contains(line, output.ToString());
	}

	[Fact]
	public void PlayAndBackMoveBetweenThePanels()
	{
		Open();
		Play("tap PlayButton");
		Assert.True(Active("ModeSelection"));
		Assert.False(Active("MainMenu"));
		Play("tap Career", "tap Back");
		Assert.True(Active("ModeSelection"));
		Assert.False(Active("Levels"));
		Play("tap Back");
		Assert.True(Active("MainMenu"));
		Assert.False(Active("ModeSelection"));
	}

	[Fact]
	public void MoreFeedbackAndEscapeAndTheAndroidExitDialog()
	{
		Open();
		Play("tap more", "tap FeedbackButton", "key Escape");
		Assert.Contains("OpenURL: " + AGameUtils.MoreAppsUrl, output.ToString());
		Assert.Contains("OpenURL: " + AGameUtils.FeedbackMailUrl, output.ToString());
		Assert.Contains("interstitial-unit shown", output.ToString());
		Assert.DoesNotContain("ExitDialog", output.ToString());
		// Reopening rebuilds the menu on Android. The output still holds the first part's lines,
		// so only the exit dialog lines are new.
		Open(android: true);
		Play("key Escape");
		Assert.Contains("MainActivity.CreateExitDialog()", output.ToString());
		Assert.Contains("MainActivity.ShowExitDialog()", output.ToString());
	}

	[Fact]
	public void CareerLocksLevelsPastTheSavedOneAndFreeLoadsTheGame()
	{
		Open(unlockedLevels: 1);
		// Preset to free mode, so the assert below proves that tapping Career sets career mode.
		GameConstants.CurrentGameMode = GameMode.FreeMode;
		Play("tap PlayButton", "tap Career");
		Assert.Contains("interstitial-unit shown", output.ToString());
		Assert.Equal(GameMode.CareerMode, GameConstants.CurrentGameMode);
		Assert.True(Active("Levels"));
		// An "unlockedlevels" of 1 is the zero-based index of the last open level, so Level1 and
		// Level2 are open and 3 to 12 are locked.
		Assert.All(Enumerable.Range(1, 12), n => Assert.Equal(n > 2, Locked(n)));
		Open(unlocked: 1);
		Play("tap PlayButton", "tap Career");
		Assert.All(Enumerable.Range(1, 12), n => Assert.False(Locked(n)));
		Play("tap Back", "tap Free");
		Assert.Equal(GameMode.FreeMode, GameConstants.CurrentGameMode);
		Assert.NotNull(GameObject.Find("Plane"));
	}

	[Fact]
	public void TapSelectsAnOpenLevelAndALockedOneShowsTheDialogUntilOk()
	{
		Open(unlockedLevels: 1);
		Play("tap PlayButton", "tap Career", "tap Level2");
		Assert.Equal("Level2", Named("Hover").transform.parent.name);
		// Level numbers are zero-based, so Level2 is levelNo 1. Tapping the locked Level5 leaves
		// it at 1.
		Assert.Equal(1, GameConstants.levelNo);
		Play("tap Level5", "tap Fly", "tap Back");
		Assert.True(Active("LockedDialog"));
		Assert.True(Active("Levels"));
		Assert.Equal(1, GameConstants.levelNo);
		Play("tap LockedDialogOkButton");
		Assert.False(Active("LockedDialog"));
		Play("tap Fly");
		Assert.NotNull(GameObject.Find("Plane"));
	}

	[Fact]
	public void DragMovesTheStripWithinItsLimitsAndSelectsNothing()
	{
		Open(unlockedLevels: 11);
		Play("tap PlayButton", "tap Career", "drag Levels -50");
		var strip = Named("Levels").transform;
		// A drag of -50 moves the strip from -100 to -150; -1000 stops at -300, and +1000 brings
		// it back to -100.
		Assert.Equal(-150, strip.position.x);
		Assert.Equal("LevelSelection", Named("Hover").transform.parent.name);
		Play("drag Levels -1000");
		Assert.Equal(-300, strip.position.x);
		Play("drag Levels 1000");
		Assert.Equal(-100, strip.position.x);
	}

	[Fact]
	public void UnlockAsksTheStoreAndOnlyAPaidPurchaseOpensTheLevels()
	{
		Open();
		Play("tap PlayButton", "tap Career", "tap UnlockLevels", "tap Level5", "tap UnlockNow");
		// Once from UnlockLevels and once from UnlockNow in the dialog.
		Assert.Equal(2, Regex.Matches(output.ToString(), "unlock_all_levels not paid").Count);
		Assert.True(Locked(5));
		// Called by hand because the stub store never calls its listener; the next frame lets any
		// deferred Destroy run.
		Named("Levels").GetComponent<LevelSelection>().StoreSuccessfullPurchaseEventListener("unlock_all_levels");
		Play("frames 1");
		Assert.All(Enumerable.Range(1, 12), n => Assert.False(Locked(n)));
		Assert.Empty(GameObject.FindGameObjectsWithTag("LockSprite"));
		Assert.False(Active("LockedDialog"));
		Assert.False(GameConstants.isAdsEnabled);
		Assert.Equal((1, 12), (PlayerPrefs.GetInt("unlocked"), PlayerPrefs.GetInt("unlockedlevels")));
	}

	[Fact]
	public void MainMenuPurchaseTurnsAdsOffAndRestoreWantsBothPurchases()
	{
		Open();
		Named("MainMenu").GetComponent<MainMenuScript>().StoreSuccessfullPurchaseEventListener("remove_ads");
		Assert.False(GameConstants.isAdsEnabled);
		Assert.Equal(1, PlayerPrefs.GetInt("removeads"));
		Assert.False(GameConstants.isRestoreButtonDisabled());
		PlayerPrefs.SetInt("unlocked", 1);
		Assert.True(GameConstants.isRestoreButtonDisabled());
	}

	[Fact]
	public void CareerHurdlesInOrderCompleteTheLevelAndOpenTheNext()
	{
		Open();
		// The repeated Hurdle1 must not fail the mission, and the FreeHurdle gives the only coin.
		// Hurdle3 then matches the level's value of 3.
		Play("tap PlayButton", "tap Career", "tap Fly", "hit Hurdle1", "hit Hurdle1", "hit FreeHurdle", "hit Hurdle2");
		Assert.Equal(1, GameConstants.totalCoins);
		Assert.False(GameConstants.isGameOver);
		Play("hit Hurdle3");
		Assert.True(GameConstants.isGameOver);
		Assert.False(GameConstants.isMissionFailed);
		Assert.Equal("Mission Complete", Named("HudText").GetComponent<TextMesh>().text);
		// Restarts the menu with the same prefs; unlockedlevels is now 1, so Level2 opens and
		// Level3 stays locked.
		Program.Start();
		Play("tap PlayButton", "tap Career");
		Assert.False(Locked(2));
		Assert.True(Locked(3));
	}

	[Fact]
	public void OutOfOrderFailsFreeModeCountsEveryHurdleAndSensorModeCountsNone()
	{
		Open();
		Play("tap PlayButton", "tap Career", "tap Fly", "hit Hurdle2");
		Assert.True(GameConstants.isMissionFailed && GameConstants.isGameOver);
		Assert.Equal(0, PlayerPrefs.GetInt("unlockedlevels"));
		Program.Start();
		Play("tap PlayButton", "tap Free", "hit Hurdle2", "hit Hurdle1");
		// In free mode, hurdles passed out of order still give a coin each: 2.
		Assert.Equal(2, GameConstants.totalCoins);
		Named("Sensor").GetComponent<Sensor>().isSensorModeEnabled = true;
		// Start is sent again so the wing rereads sensor mode. After that, Hurdle3 gives no coin
		// and stays active.
		Named("Wing").SendMessage("Start");
		Play("hit Hurdle3");
		Assert.Equal(2, GameConstants.totalCoins);
		Assert.True(Active("Hurdle3"));
	}

	[Fact]
	public void CrashOnTheGroundEndsTheRoundOnceAndANewGameStartsClean()
	{
		Open();
		Play("tap PlayButton", "tap Free", "hit Ground");
		Assert.True(GameConstants.isGameOver && GameConstants.isCrashed && GameConstants.isMissionFailed);
		Assert.Equal("Crashed", Named("HudText").GetComponent<TextMesh>().text);
		var plane = Named("Plane").GetComponent<Rigidbody>();
		// The crash sets drag to 50. After a reset to 0, a second crash leaves it at 0 and a
		// hurdle adds no coin, so the round ends only once.
		Assert.Equal(50, plane.drag);
		plane.drag = 0;
		Play("hit Ground", "hit Hurdle1");
		Assert.Equal(0, plane.drag);
		Assert.Equal(0, GameConstants.totalCoins);
		Assert.Single(Engine.Objects, o => o.name == "Detonator(Clone)");
		// The load waits for the next Frame, and AirCraftHandler's Awake then resets
		// GameConstants.
		Application.LoadLevel("Game");
		Play("frames 1");
		Assert.False(Crashed);
		Play("hit Hurdle1");
		Assert.Equal(1, GameConstants.totalCoins);
	}

	[Fact]
	public void RadarRotationPathAndHudFollowTheScene()
	{
		Open();
		Play("tap PlayButton", "tap Free", "fly 10 0 20 90");
		Assert.Equal(-4, Named("FreeHurdle").GetComponent<Hurdle>().tag);
		var radar = Named("Radar").transform.position;
		// The radar follows the plane's x and z at its own height of 500, and planeId turns with
		// the plane's yaw of 90.
		Assert.Equal((10f, 500f, 20f), (radar.x, radar.y, radar.z));
		Assert.Equal(90, Named("planeId").transform.localEulerAngles.z);
		var windmill = Named("Windmill").transform;
		var turned = windmill.localEulerAngles.y;
		Play("frames 4");
		// Four frames turn the windmill 2 degrees, half a degree per frame.
		Assert.Equal(turned + 2, windmill.localEulerAngles.y);
		Assert.Equal(new[] { "Node1", "Node2", "Node3" }, Named("PathWay").GetComponent<PathWay>().nodes.Select(n => n.name));
		var hud = Named("Hud Camera").GetComponent<HudCameraScript>();
		foreach (var sprite in new[] { "brakeNormalSprite", "brakePressedSprite", "brakeButtonRenderer" })
			Assert.NotNull(typeof(HudCameraScript).GetField(sprite, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(hud));
		Assert.Equal("Plane", hud.PlaneModel.name);
	}

	[Fact]
	public void MissionLevelsWithNoValuesGiveMinusOne()
	{
		// With no levelValues, the lookup gives -1.
		Assert.Equal(-1, new MissionLevels().GetLevelValue(0));
	}
}
