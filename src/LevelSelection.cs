/*
 * Drives a level picker that scrolls sideways. Dragging moves the strip along x inside clamped
 * bounds. A mouse release raycasts for a Level child, plays a click sound, and either moves the
 * hover marker onto that level and stores its index in GameConstants.levelNo, or opens the locked
 * dialog if the level is locked. Start gives each child named Level1, Level2 … a Level component
 * and puts a lock prefab over those past the saved unlock count. A finished store purchase, or a
 * saved unlocked flag checked in Start and OnEnable, removes every lock and hides the unlock
 * buttons.
 */
using UnityEngine;

public class LevelSelection : MonoBehaviour {
	private Vector3 startingPoint;
	private Vector3 screenPoint;
	private Vector3 offset;
	private Vector3 scanPos;
	private Vector3 diff;
	/// <summary>
	/// Screen x of the pointer at the last press or drag step. OnMouseDrag compares against it to
	/// tell a drag from a tap.
	/// </summary>
	private float oldPoint;
	private float dragIncrement;
	public Camera cam;
	/// <summary>
	/// Set when a drag step moves 1.3 pixels or more sideways, so the next release scrolls instead
	/// of selecting. Cleared after every release.
	/// </summary>
	private bool disableSelection = false;
	private Transform[] LevelsArray;
	public GameObject BackButton;
	public GameObject FlyButton;
	public GameObject unlockLevelsButton;
	public GameObject unlockNowButton;
	GameObject HoverSprite;
	public GameObject LevelLength;
	public GameObject Prefab_LockedBg;
	GameObject ButtonSoundObject;
	public GameObject LockedDialog;
	public GameObject LockedDialogOkButton;
	/// <summary>
	/// Highest zero-based level index left unlocked. Start reloads it from PlayerPrefs, where 0 is
	/// the default and leaves only Level1 open.
	/// </summary>
	private int unlockedLevels=3;
	private SceneSwitcher sceneSwitcher;
	private RaycastHit[] hits;
	
	void OnEnable(){
		Debug.Log("OnEnable()");
		CheckLevelStatus();
	}
	
	
	void Start () {
		sceneSwitcher = GameObject.Find("SceneSwitcher").GetComponent<SceneSwitcher>();
		ButtonSoundObject = GameObject.Find("ButtonSoundObject");
		// Clamps the strip's starting x into -178 to -100. OnMouseDrag uses the same -100 upper
		// bound.
		transform.position = new Vector3(Mathf.Clamp(transform.position.x, -178f, -100f), transform.position.y, transform.position.z);
		// Level index 0 (Level1) stays selected until the player taps another open level.
		GameConstants.levelNo = 0;
		
		//Subscribe to dialog button event
		BackButton.GetComponent<DialogButton>().TouchDown_Click_Event += BackButton_OnClick;
		FlyButton.GetComponent<DialogButton>().TouchDown_Click_Event += FlyButton_OnClick;
		unlockLevelsButton.GetComponent<DialogButton>().TouchDown_Click_Event += Unlocklevel_OnClick;
		unlockNowButton.GetComponent<DialogButton>().TouchDown_Click_Event += Unlocklevel_OnClick;
		
		HoverSprite = GameObject.Find("Hover");
		// The LevelLength field is replaced by the parent of the object named LevelLength. That
		// parent's first child x becomes the left drag limit.
		LevelLength = GameObject.Find("LevelLength").transform.parent.gameObject;
		LockedDialog = GameObject.Find("LockedDialog").gameObject;
		
		LockedDialogOkButton = GameObject.Find("LockedDialogOkButton").gameObject;
		LockedDialogOkButton.GetComponent<DialogButton>().TouchDown_Click_Event += LockedDialogOkButton_OnClick;
		
		
		
		// The dialog stays hidden until a locked level is tapped. Its being active also blocks
		// dragging and selection.
		LockedDialog.SetActive(false);
				
		unlockedLevels = PlayerPrefs.GetInt("unlockedlevels",0);

		//Lock the levels based on level status
		for(int i=0;i<transform.childCount;i++){
			// Children are found by name, so index i maps to "Level" + (i+1), and missing names
			// are skipped. Example: with unlockedLevels 2, Level1 to Level3 (i 0 to 2) stay open,
			// and Level4 onward get a lock overlay.
			Transform child  = transform.FindChild("Level"+(i+1));
			if(child != null){
				Level l  = child.gameObject.AddComponent<Level>();
				// The zero-based index stored here is what OnMouseUpEvent copies into
				// GameConstants.levelNo.
				l.tag = i;
				if(i > unlockedLevels){
					// The lock overlay is made a child of the level and centred on it, so it moves
					// with the strip.
					GameObject lockObject = (GameObject)Instantiate(Prefab_LockedBg,Vector3.zero,Quaternion.identity);
					lockObject.transform.parent = l.transform;
					lockObject.transform.localPosition = Vector3.zero;
					l.isLocked = true;
				}
				else{
					l.isLocked = false;
				}
			}
		}
		
		// OnEnable runs before Start, when no Level components or lock overlays exist yet. The
		// purchased state is therefore applied again here, after the overlays have been created.
		if(PlayerPrefs.GetInt("unlocked", 0)==1){
			CheckLevelStatus();
		}
		
	}
	
	/// <summary>
	/// Applies the bought unlock-all state, and only when the saved "unlocked" flag is 1. It hides
	/// both unlock buttons, clears isLocked on every named Level child that already has a Level
	/// component, and destroys every LockSprite-tagged object.
	/// </summary>
	public void CheckLevelStatus(){
		if(PlayerPrefs.GetInt("unlocked",0)==1){
			if(unlockNowButton!=null){
			unlockNowButton.gameObject.SetActive(false);
				}
			
			if(unlockLevelsButton!=null){
				unlockLevelsButton.gameObject.SetActive(false);
				}
			//Remove locks for all the levels
			GameObject[] lockobjects = GameObject.FindGameObjectsWithTag("LockSprite");
			int totallockobjects = lockobjects.Length;
		
			//Unlock all the levels
			for(int i=0;i<transform.childCount;i++){
				Transform child = transform.FindChild("Level"+(i+1));
				if(child != null){
					Level l  = child.gameObject.GetComponent<Level>();
					if(l!=null){
					l.isLocked = false;
					}
				}
			}
		
			for(int i=0;i<totallockobjects;i++){
				Destroy(lockobjects[i].gameObject);
			}
			
		}
		
		
	}
	
	/// <summary>
	/// Closes the locked dialog and turns the Fly and Back buttons back on after ShowLockedDialog
	/// turned them off. The sender is not used.
	/// </summary>
	public void LockedDialogOkButton_OnClick(GameObject sender){
		LockedDialog.SetActive(false);
		FlyButton.GetComponent<DialogButton>().SetActive(true);
		BackButton.GetComponent<DialogButton>().SetActive(true);
	}
	
	/// <summary>
	/// Fly and Back are turned off while the dialog is open, so touches on them behind the dialog
	/// do nothing.
	/// </summary>
	public void ShowLockedDialog(){
		LockedDialog.SetActive(true);
		FlyButton.GetComponent<DialogButton>().SetActive(false);
		BackButton.GetComponent<DialogButton>().SetActive(false);
	}
	
	public void Unlocklevel_OnClick(GameObject sender){
		// The store calls the listener once the unlock is paid.
		Store.Purchase("unlock_all_levels", StoreSuccessfullPurchaseEventListener);
	}
	
	/// <summary>
	/// Loads the Game scene with whatever GameConstants.levelNo holds. That is 0 when no other
	/// level was picked, since Start resets it.
	/// </summary>
	public void FlyButton_OnClick(GameObject sender){
	ButtonSoundObject.audio.Play();
	Application.LoadLevel("Game");
	}
	
	public void unlocklevels(){
		
		unlockedLevels = PlayerPrefs.GetInt("unlockedlevels",0);
		
		for(int i=0;i<transform.childCount;i++){
			Transform child  = transform.FindChild("Level"+(i+1));
			if(child != null){
				Level l  = child.gameObject.AddComponent<Level>();
				l.tag = i;
				l.isLocked = true;
			}
		}
		
		PlayerPrefs.SetInt("unlockedlevels",100);
	}
	
	
	/// <summary>
	/// Store callback for the unlock purchase. It saves the unlock count as
	/// GameConstants.totalLevels and the "unlocked" flag, so Start and CheckLevelStatus restore
	/// this state on later visits. It then clears the locks, closes the locked dialog and disables
	/// ads.
	/// </summary>
	public void StoreSuccessfullPurchaseEventListener(string productId){
		unlockLevelsButton.gameObject.SetActive(false);
		unlockNowButton.gameObject.SetActive(false);
		PlayerPrefs.SetInt("unlockedlevels",GameConstants.totalLevels);
		
		PlayerPrefs.SetInt("unlocked", 1);
		// Writes the prefs to storage at once, so the purchase is kept even if the app quits
		// before Unity saves on its own.
		PlayerPrefs.Save();
		
		//Remove locks for all the levels
		GameObject[] lockobjects = GameObject.FindGameObjectsWithTag("LockSprite");
		int totallockobjects = lockobjects.Length;
		
		for(int i=0;i<transform.childCount;i++){
			Transform child  = transform.FindChild("Level"+(i+1));
			if(child != null){
				Level l  = child.gameObject.GetComponent<Level>();
				l.isLocked = false;
			}
		}
		
		for(int i=0;i<totallockobjects;i++){
			Destroy(lockobjects[i].gameObject);
		}
		
		// LockedDialog only fills the sender parameter, which the handler ignores.
		LockedDialogOkButton_OnClick(LockedDialog);
		GameConstants.DisableAds();
		
		if(unlockLevelsButton!=null){
			unlockLevelsButton.gameObject.SetActive(false);
			}
		Debug.Log("Consuming Test Purchase Successfull");
	}
	
	
	public void BackButton_OnClick(GameObject sender){
		ButtonSoundObject.audio.Play();
		sceneSwitcher.LoadModeSelectionScene(sceneSwitcher.GetLevelSelectionScene());
	}

	/// <summary>
	/// Stores the gap between the strip's position and the pointer's world point at the strip's
	/// screen depth. Dragging then moves the strip by the pointer's motion without jumping to the
	/// pointer. Ignored while the locked dialog is open.
	/// </summary>
	void OnMouseDown(){
	
		if(LockedDialog.activeSelf){
			return;
		}
		
		scanPos = transform.position;
		screenPoint = cam.WorldToScreenPoint(scanPos);
		offset = scanPos - cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z));
		
		
		oldPoint = Input.mousePosition.x;
	}
	
	void OnMouseDrag()
	{
		if(LockedDialog.activeSelf){
			return;
		}
		
			Vector3 currentScreenPos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenPoint.z);
		// The gesture counts as a drag once the pointer moves 1.3 pixels or more along x in one
		// step.
		if(Mathf.Abs(Input.mousePosition.x - oldPoint) >= 1.3f){
			disableSelection = true;
		}

		Vector3 newPos = cam.ScreenToWorldPoint(currentScreenPos) + offset;
		
			// Only x follows the pointer. It is clamped between the x of the first LevelLength
			// child and -100.
			transform.position = new Vector3(Mathf.Clamp(newPos.x, LevelLength.transform.GetChild(0).transform.position.x, -100f), transform.position.y, transform.position.z);
		// Resets offset and oldPoint to the current state, so each frame's motion is measured from
		// the previous frame. Pointer motion past a clamp therefore does not build up, and a drag
		// slower than 1.3 pixels per frame never counts as a drag.
		OnMouseDown();
        
	}
	
	
	/// <summary>
	/// Releases are checked every frame anywhere on screen, while no locked dialog is shown.
	/// </summary>
	void Update(){
		if(Input.GetMouseButtonUp(0)){
			if(!LockedDialog.activeSelf){
				// The strip's own BoxCollider is switched off for the raycast, so only the
				// colliders under the pointer, not the strip, appear in the hits.
				transform.GetComponent<BoxCollider>().enabled = false;
				OnMouseUpEvent();
				transform.GetComponent<BoxCollider>().enabled = true;
			}
		}
	}
	
	void OnMouseUpEvent() {
		Ray r = cam.ScreenPointToRay(Input.mousePosition);
		oldPoint = Input.mousePosition.x;
		hits = Physics.RaycastAll(r);
		for(int i=0;i<hits.Length;i++){
			RaycastHit hit = hits[i];
			
			// Only Level-tagged colliders count, and none after a drag gesture.
			if(hit.collider != null && hit.collider.tag == "Level" && !disableSelection) {
			
				ButtonSoundObject.audio.Play();
				
				if(hit.collider.GetComponent<Level>().isLocked){
					ShowLockedDialog();
				}
				else{
				
					HoverSprite.transform.parent = hit.collider.transform;
					HoverSprite.transform.localPosition = Vector3.zero;
					
					// The tapped level's zero-based index becomes the level that the Fly button
					// starts.
					GameConstants.levelNo = hit.collider.GetComponent<Level>().tag;
					
				}
				
			}
		}
		
		// Clearing the flag here lets the next tap select even after a drag.
		disableSelection = false;
		
    }

}
