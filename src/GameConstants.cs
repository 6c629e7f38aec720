/*
 * Static game state shared across scenes, with ad removal persisted through Unity PlayerPrefs.
 * Reset clears the per-run flags and the coin count.
 */
using UnityEngine;

public static class GameConstants
{
	public static bool isGameOver;
	public static bool isGamePaused;
	public static bool isMissionFailed;
	public static bool isCrashed;
	public static bool isShowingObjective;
	public static int totalCoins;
	public static int mm;
	public static int totalCash;
	public static int levelNo;
	public static bool purchasingWeapon;
	public static bool isAdsEnabled=true;
	public static GameMode CurrentGameMode=GameMode.CareerMode;
	public static int ss=20;
	public static int totalLevels=12;
	public static bool isRestoreButtonDisabled()
	{
		// True only when both stored keys equal 1; a key that was never set reads as 0.
		return PlayerPrefs.GetInt("removeads")==1 && PlayerPrefs.GetInt("unlocked")==1;
	}
	
	public static void DisableAds()
	{
		PlayerPrefs.SetInt("removeads",1);
		PlayerPrefs.Save ();
		// Also clears the in-memory flag so the current session stops showing ads.
		GameConstants.isAdsEnabled=false;
	}
	public static void Reset()
	{
		GameConstants.isGameOver=false;
		GameConstants.isCrashed=false;
		GameConstants.isGamePaused=false;
		GameConstants.isMissionFailed=false;
		// totalCash and levelNo are left unchanged.
		GameConstants.totalCoins=0;
	}
}
