using UnityEngine;

public class Hurdle : MonoBehaviour {

	public int tag=0;
	public bool isFreeValue=false;

	// Use this for initialization
	void Start () {
		if(isFreeValue){
			// Free hurdles always end with a zero or negative tag, e.g. 4 or -4 both become -4.
			tag = Mathf.Abs(tag)*-1;
		}
	}
	
}
