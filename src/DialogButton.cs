/*
 * Raises TouchDown_Click_Event with its own GameObject when its collider is pressed, but only
 * while a handler is attached and SetActive has not turned it off; Normal and Selected swap
 * sprites and need a SpriteRenderer.
 */
using UnityEngine;

public class DialogButton : MonoBehaviour {

	public delegate void TouchDownClickHandler(GameObject sender);
	public event TouchDownClickHandler TouchDown_Click_Event;
	public int Tagging;
	public Sprite normalSprite;
	public Sprite selectedSprite;
	// A dialog turns off the buttons behind it.
	bool isActive = true;
	
	void OnMouseDown () {
		if(isActive && TouchDown_Click_Event != null){
			TouchDown_Click_Event(gameObject);
		}
	}
	
	public void SetActive(bool active){
		isActive = active;
	}
	
	public void Normal(){
		GetComponent<SpriteRenderer>().sprite = normalSprite;
	}
	
	public void Selected(){
		GetComponent<SpriteRenderer>().sprite = selectedSprite;
	}
}
