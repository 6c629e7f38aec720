/*
 * Keeps the radar over the aircraft's x and z at its own height. It also turns the planeId sprite
 * about its z axis by the aircraft's yaw to show the plane's heading.
 */
using UnityEngine;

public class RadarController : MonoBehaviour
{
    public GameObject AircraftModel;
    public GameObject AircraftIdSprite;
    

    // Use this for initialization
    void Start()
    {
        AircraftIdSprite = GameObject.Find("planeId");
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = new Vector3(AircraftModel.transform.position.x, transform.position.y, AircraftModel.transform.position.z);
        AircraftIdSprite.transform.localEulerAngles = new Vector3(0, 0, AircraftModel.transform.eulerAngles.y);
    }
}
