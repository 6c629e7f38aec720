using UnityEngine;

public class AirCraftHandler : MonoBehaviour {

	// The number of mission hurdles of each level, by GameConstants.levelNo.
	public MissionLevels missionLevels;
	public TextMesh hudText;
	private int nextHurdle = 1;
	
	void Awake () {
		// Each round starts clean; otherwise the last round's game over makes every trigger do nothing.
		GameConstants.Reset();
	}
	
	public void CheckMissionStat(int hurdleTag){
		// Free hurdles, and every hurdle in free mode, give a coin.
		if(hurdleTag <= 0 || GameConstants.CurrentGameMode == GameMode.FreeMode){
			GameConstants.totalCoins++;
		}
		else if(hurdleTag != nextHurdle){
			ShowMissionStatMessage("Mission Failed","MissionFailed");
		}
		else{
			nextHurdle++;
			if(hurdleTag == missionLevels.GetLevelValue(GameConstants.levelNo)){
				// "unlockedlevels" is the zero-based index of the last open level.
				if(PlayerPrefs.GetInt("unlockedlevels",0) < GameConstants.levelNo+1){
					PlayerPrefs.SetInt("unlockedlevels",GameConstants.levelNo+1);
					PlayerPrefs.Save();
				}
				ShowMissionStatMessage("Mission Complete","MissionComplete");
			}
		}
	}
	
	public void ShowMissionStatMessage(string message, string stat){
		hudText.text = message;
		GameConstants.isGameOver = true;
		if(stat == "MissionFailed"){
			GameConstants.isMissionFailed = true;
		}
	}
}
