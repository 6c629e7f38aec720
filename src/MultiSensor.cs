/*
 * When enabled, collects hurdles. On entering an active, Hurdle-tagged box or mesh collider while
 * the game is neither over nor crashed, it passes the hurdle's tag value to the player's
 * AirCraftHandler.CheckMissionStat and then deactivates the hurdle. It is enabled only when the
 * Sensor object's sensor mode is off.
 */
using UnityEngine;

public class MultiSensor : MonoBehaviour {

	private AirCraftHandler aircraft;
	bool isEnabled=false;
	bool failed;
	// Use this for initialization
	void Start () {
		aircraft = GameObject.FindGameObjectWithTag("Player").GetComponent<AirCraftHandler>();	
		isEnabled = !GameObject.Find("Sensor").GetComponent<Sensor>().isSensorModeEnabled;
	
	}
	
	void OnTriggerEnter(Collider collider){
		if(!GameConstants.isGameOver && !GameConstants.isCrashed)
		if (collider.tag == "Hurdle" && isEnabled && collider.gameObject.activeSelf) {
			if (collider.GetType () == typeof(BoxCollider) || collider.GetType () == typeof(MeshCollider)) {
				Debug.Log ("Collider Name: " + collider.name);
				if (aircraft != null) {
					aircraft.CheckMissionStat (collider.transform.GetComponent<Hurdle> ().tag);
				}
				collider.transform.gameObject.SetActive (false);
			}
			
		}
	}
}
