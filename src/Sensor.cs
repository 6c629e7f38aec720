using UnityEngine;

public class Sensor : MonoBehaviour {

	// Tilt steering; the wing sensor counts hurdles only while it is off.
	public bool isSensorModeEnabled = false;
}
