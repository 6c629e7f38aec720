using UnityEngine;

public class RotationScript : MonoBehaviour
{
    public bool enabledRotation = true;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

        if (enabledRotation)
        {
            // 0.5 degrees per frame, so speed follows frame rate: 60 fps gives 30 degrees per
            // second.
            transform.Rotate(0, 0.5f, 0);
        }
	}
}
