/*
 * Empty component that runs in edit mode and is added from its menu entry.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("UnityFS/Helpers/Mirror Wing")]
public class MirrorWing : MonoBehaviour {

}
