/*
 * Empty component: it adds no fields, messages or behaviour.
 */
using UnityEngine;

public class WheelBrake : MonoBehaviour {

}
