/*
 * Fills nodes from this object's children and draws magenta lines between consecutive nodes every
 * frame, in edit mode too.
 */
using UnityEngine;

[ExecuteInEditMode]
public class PathWay : MonoBehaviour
{
    public Transform[] nodes;
    public bool isCircular = false;

    // Use this for initialization
    void Start()
    {


        Transform[] allnodes = GetComponentsInChildren<Transform>();
        // GetComponentsInChildren returns this object's own Transform first, so that one is
        // dropped; four transforms give three nodes.
        nodes = new Transform[allnodes.Length - 1];
        for (int i = 0; i < nodes.Length; i++)
        {
            nodes[i] = allnodes[i+1];
        }
    }
	
	// Update is called once per frame
	void Update () {

        for (int i = 0; i < nodes.Length - 1; i++)
        {


            // Subtracting Vector3.down draws each line one unit above the nodes.
            Debug.DrawLine(nodes[i].position - Vector3.down, nodes[i + 1].position - Vector3.down, Color.magenta);
        }
	}
}
