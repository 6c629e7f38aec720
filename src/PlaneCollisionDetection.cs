/*
 * The first trigger with any collider not tagged Hurdle ends the game. It sets the game-over and
 * crashed flags, spawns a detonator that is destroyed after five seconds, shows the Crashed
 * message, and raises the root rigidbody's drag to 50 to stop the plane.
 */
using UnityEngine;

public class PlaneCollisionDetection : MonoBehaviour
{

    bool isCollided = false;
    public GameObject prefab_detonator;

    public void OnTriggerEnter(Collider collider)
    {
        if (!GameConstants.isGameOver && collider !=null && collider.tag != "Hurdle")
        {
            GameConstants.isGameOver = true;
			GameObject detonator = (GameObject)Instantiate(prefab_detonator, transform.position, transform.rotation);
			Destroy(detonator,5);
			GameConstants.isCrashed = true;
			GameObject.FindGameObjectWithTag("Player").GetComponent<AirCraftHandler>().ShowMissionStatMessage("Crashed","MissionFailed");
				transform.root.rigidbody.drag = 50;
        }
    }

}
