/*
 * Mode selection screen. Start finds the SceneSwitcher and the click-sound object and subscribes
 * the three buttons. Career mode shows the interstitial, sets GameConstants.CurrentGameMode and
 * opens level selection. Free mode sets the mode and loads the Game scene directly, so level
 * selection is skipped. Back returns to the main menu.
 */
using UnityEngine;

public class ModeSelection : MonoBehaviour {
	
	public GameObject CareerModeButton;
	public GameObject FreeModeButton;
	public GameObject BackButton;
	
	public SceneSwitcher SceneSwitcher;
	
	private AudioSource audio_button = null;
	private AudioSource sound_buttonClick = null;
	
	private GameObject ButtonSoundObject;
	
	// Use this for initialization
	void Start () {
		// Any SceneSwitcher set in the inspector is replaced by the scene object named
		// SceneSwitcher.
		SceneSwitcher = GameObject.Find("SceneSwitcher").GetComponent<SceneSwitcher>();
		CareerModeButton.GetComponent<DialogButton>().TouchDown_Click_Event += CareerModeButton_OnClick;
		FreeModeButton.GetComponent<DialogButton>().TouchDown_Click_Event += FreeModeButton_OnClick;
		BackButton.GetComponent<DialogButton>().TouchDown_Click_Event += BackButton_OnClick;
		
		ButtonSoundObject = GameObject.Find("ButtonSoundObject");
		
	}
	
	public void CareerModeButton_OnClick(GameObject sender){
		MoPubAds.showAd(MoPubAds._interstitialOnStartId);
		ButtonSoundObject.audio.Play();		GameConstants.CurrentGameMode = GameMode.CareerMode;
		SceneSwitcher.LoadLevelSelectionScene(transform.gameObject);
	}
	
	public void FreeModeButton_OnClick(GameObject sender){	ButtonSoundObject.audio.Play();  GameConstants.CurrentGameMode = GameMode.FreeMode;
		Application.LoadLevel("Game");
	}
	
	public void BackButton_OnClick(GameObject sender){
		ButtonSoundObject.audio.Play();
		SceneSwitcher.LoadMainMenuScene(transform.gameObject);
	}
}
