/*
 * Runs the main menu. Awake marks ads as enabled, creates a top-left banner and loads the start
 * interstitial. Start shows the banner, subscribes the Play, "more" and FeedbackButton buttons,
 * starts a looping pulse on the Play button and, on Android, builds a native exit dialog. The
 * Escape key shows the interstitial and, on Android while this object is active, the exit dialog.
 * Other handlers cover mission picking with a locked-mission dialog, rating, level start, the
 * store and the remove-ads purchase callback.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public class MainMenuScript : MonoBehaviour {

    /// <summary>
    /// Level number used in the mission keys "l{index}m{tag}" and in the saved selectedLevel name.
    /// </summary>
    private int index = 1;
    private int missionIndex = 1;

    private DialogButton button_likeit = null;
    private DialogButton button_notnow = null;
    private DialogButton removeAdsButton = null;
    private DialogButton restoreButton = null;

    /// <summary>
    /// Java handle for the exit dialog activity. It is created in Start and only on Android.
    /// </summary>
    private AndroidJavaClass exitClass;
    private AndroidJavaObject exitClassObject;

    private GameObject lockedMissionDialog;
    private GameObject selectedMission;
    private TextMesh text_cash;
    private TextMesh text_rank;
    private GameObject ButtonSoundObject;
    private GameObject Logo;
    private GameObject PlayButton;
    private SceneSwitcher sceneSwitcher;



    //this is a c function in a ".a" static library in the assets dir

    [DllImport("__Internal")]
    private static extern void sendMail(string subject);

    void OnApplicationQuit()
    {
        Debug.Log("   *****   Unity3D :     OnApplicationQuit()    called");
    }
   

    /// <summary>
    /// Awake runs before any Start, so the banner and interstitial are requested before Start shows
    /// the banner.
    /// </summary>
    void Awake()
    {

        GameConstants.isAdsEnabled = true;

        MoPubAds.initBanner(MoPubAds._bannerAdUnitId,MoPubAdPosition.TopLeft);
        MoPubAds.loadAd(MoPubAds._interstitialOnStartId);

    }

    /// <summary>
    /// OnEnable can run before Start. The restore button is hidden only when it is set and
    /// GameConstants reports restore as disabled.
    /// </summary>
    void OnEnable()
    {
        if (restoreButton != null)
        {
            if(GameConstants.isRestoreButtonDisabled()){
				restoreButton.gameObject.SetActive(false);
			}
			Debug.Log("MainMenu OnEnable()");
        }
    }

    void Start()
    {

        MoPubAds.showBanner();
        sceneSwitcher = GameObject.Find("SceneSwitcher").GetComponent<SceneSwitcher>();
        PlayButton = GameObject.Find("PlayButton");
        
        PlayButton.GetComponent<DialogButton>().TouchDown_Click_Event += playButton_OnClickListener;
        GameObject.Find("more").GetComponent<DialogButton>().TouchDown_Click_Event += moreButton_OnClickListener;
        GameObject.Find("FeedbackButton").GetComponent<DialogButton>().TouchDown_Click_Event += feedbackButton_OnClickListener;
              
        ButtonSoundObject = GameObject.Find("ButtonSoundObject");

        // Stops any tween already on the button, then scales it to 0.35 and back every second
        // without end. Ignoring the time scale keeps it pulsing while the game is paused.
        iTween.Stop(PlayButton);
        iTween.ScaleTo(PlayButton, iTween.Hash("name","play","x",0.35f,"y",0.35f,"z",0.35f, "time", 1f,"ignoretimescale",true, "easetype", iTween.EaseType.easeInOutBack, "looptype", iTween.LoopType.pingPong));
        PlayerPrefs.Save();

        if (Application.platform == RuntimePlatform.Android)
        {
            // Gets the activity through its static instance method and builds the exit dialog at
            // once, so Update only has to show it.
            exitClass = new AndroidJavaClass("com.unity.exitdialog.MainActivity");
            exitClassObject = exitClass.CallStatic<AndroidJavaObject>("instance");

            exitClassObject.Call("CreateExitDialog");

        }

		GoogleAnalytics.instance.SendlogForView(GameAnalytics_Views.E_MAIN_MENU_SCREEN);
    }

      

    /// <summary>
    /// Purchase callback: turns ads off and hides the remove-ads button if one is set.
    /// </summary>
    public void StoreSuccessfullPurchaseEventListener(string productId)
    {
        
        GameConstants.DisableAds();
        if (removeAdsButton != null)
        {
            removeAdsButton.gameObject.SetActive(false);
        }

    }



    /// <summary>
    /// The sender's Tagging value picks the mission, which counts as open when the PlayerPrefs key
    /// "l{index}m{tag}" is 1. Example: index 1 and Tagging 3 read "l1m3", and a missing key reads
    /// 0, meaning locked. An open mission becomes the selected button. Otherwise the locked dialog
    /// opens and every Button-tagged DialogButton is turned off until
    /// lockedMissionOkButton_OnClickListener turns them back on.
    /// </summary>
    void missionSelectionButton_OnClickListener(GameObject sender)
    {
        PlayButtonSound();

        int tagid = sender.GetComponent <DialogButton>().Tagging;

        if (PlayerPrefs.GetInt("l" + index + "m" + tagid) == 1)
        {
            GameConstants.levelNo = index;
            selectedMission.GetComponent<DialogButton>().Normal();
            sender.GetComponent<DialogButton>().Selected();
            selectedMission = sender;
        }
        else
        {
            sender.GetComponent<DialogButton>().Normal();
            lockedMissionDialog.SetActive(true);
            GameObject[] btn = GameObject.FindGameObjectsWithTag("Button");
            int cnt = btn.Length;
            for (int i = 0; i < cnt; i++)
            {
                btn[i].gameObject.GetComponent<DialogButton>().SetActive(false);
            }
        }

    }

    public void lockedMissionOkButton_OnClickListener(GameObject sender) {
        PlayButtonSound();
        GameObject[] btn = GameObject.FindGameObjectsWithTag("Button");
        int cnt = btn.Length;

        lockedMissionDialog.SetActive(false);

        for (int i = 0; i < cnt; i++)
        {
            btn[i].gameObject.GetComponent<DialogButton>().SetActive(true);
        }

    }

    public void RateusButton_OnClickListener(GameObject sender)
    {
        AGameUtils.rateUsLink();
    }

   

    

    void Update()
    {

        // Unity reports the Android back key as KeyCode.Escape, so pressing back shows the
        // interstitial and then the exit dialog.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
                        
           
            MoPubAds.showAd(MoPubAds._interstitialOnStartId);

            if (Application.platform == RuntimePlatform.Android && this.gameObject.activeSelf)
            {

                if (Utils.isInternetConnected()) {
                    exitClassObject.Call("ShowExitDialog");
                }
                else {
                    exitClassObject.Call("ShowExitDialog");
                }



            }
        }
    }

    void playButton_OnClickListener(GameObject obj)
    {
        sceneSwitcher.LoadModeSelectionScene(sceneSwitcher.GetMainMenuScene());
        PlayButtonSound();
    }

    /// <summary>
    /// Saves the chosen level's name, "Level1" for index 1, and writes it to storage before loading
    /// WeaponSelectionScene.
    /// </summary>
    void GameStartButton_OnClickListener(GameObject sender)
    {
        PlayButtonSound();
        PlayerPrefs.SetString("selectedLevel", "Level" + index);
        PlayerPrefs.Save();
        Application.LoadLevel("WeaponSelectionScene");
    }

    void storeButton_OnClickListener(GameObject sender)
    {
        sceneSwitcher.LoadWeaponSelectionScene(sceneSwitcher.GetMainMenuScene());
        PlayButtonSound();
    }

    void moreButton_OnClickListener(GameObject obj)
    {
        PlayButtonSound();
        AGameUtils.moreAppsLink();
    }
    void feedbackButton_OnClickListener(GameObject obj)
    {
        PlayButtonSound();
        AGameUtils.SendFeedbackMail();
    }

    /// <summary>
    /// Plays the shared click sound on the object named ButtonSoundObject, which is found in Start.
    /// </summary>
    void PlayButtonSound()
    {
        ButtonSoundObject.audio.Play();
    }


    
}
