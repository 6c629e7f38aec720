using UnityEngine;

/// <summary>
/// The menu "scenes" are panels of one Unity scene: each load hides the current panel and shows the next.
/// </summary>
public class SceneSwitcher : MonoBehaviour {

	public GameObject MainMenuScene;
	public GameObject ModeSelectionScene;
	public GameObject LevelSelectionScene;
	public GameObject WeaponSelectionScene;
	
	public void LoadMainMenuScene(GameObject current){
		Switch(current, MainMenuScene);
	}
	
	public void LoadModeSelectionScene(GameObject current){
		Switch(current, ModeSelectionScene);
	}
	
	public void LoadLevelSelectionScene(GameObject current){
		Switch(current, LevelSelectionScene);
	}
	
	public void LoadWeaponSelectionScene(GameObject current){
		Switch(current, WeaponSelectionScene);
	}
	
	public GameObject GetMainMenuScene(){
		return MainMenuScene;
	}
	
	public GameObject GetLevelSelectionScene(){
		return LevelSelectionScene;
	}
	
	void Switch(GameObject current, GameObject next){
		current.SetActive(false);
		next.SetActive(true);
	}
}
