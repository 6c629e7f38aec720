/*
 * Sets up the brake button on the HUD. Start finds the camera named "Hud Camera", stores the
 * runtime platform as an int, loads the normal and pressed brake sprites from Resources, and
 * caches the button's SpriteRenderer. It then finds the Player-tagged airplane. breakButton must
 * be assigned before Start runs.
 */
using UnityEngine;

public class HudCameraScript : MonoBehaviour {

	public GameObject breakButton;
	private WheelBrake wheelBrakeBackLeftObject;
	private WheelBrake wheelBrakeBackRightObject;
	public GameObject wheelColliderBackLeft;
	public GameObject wheelColliderBackRight;
	public GameObject cameraObject;
	Camera cam;
	RaycastHit hit;
	Ray myRay;
	Ray ray;
	Touch touch;
	int Platform;
	Sprite brakeNormalSprite;
	Sprite brakePressedSprite;
	SpriteRenderer brakeButtonRenderer;
	public GameObject PlaneModel;
	bool applyBrake;
	
	// Use this for initialization
	void Start () {
		cam = GameObject.Find ("Hud Camera").GetComponent<Camera> ();
		
		Platform = (int)Application.platform; //Check the platform
		
		//Load the sprites
		brakeNormalSprite = (Sprite)Resources.Load("2D/GamePlay/Break",typeof(Sprite));
		brakePressedSprite = (Sprite)Resources.Load("2D/GamePlay/Break1",typeof(Sprite));
		brakeButtonRenderer = breakButton.GetComponent<SpriteRenderer>();
		
		//Get reference to the airplane
		PlaneModel = GameObject.FindGameObjectWithTag("Player");
	}
}
