/*
 * Shows or hides its own game object when the open or close button is released; a button left
 * unassigned is skipped.
 */
using UnityEngine;

public class Window : MonoBehaviour {

public Button3D OpenButton;
public Button3D CloseButton;

	// Use this for initialization
	void Awake () {
	
		if(OpenButton != null)
		OpenButton.dButtonUp += Open;	
	
	
		if(CloseButton != null)
		CloseButton.dButtonUp += Close;
	}
	

void Open(){
	gameObject.SetActive(true);
}

void Close(){
	gameObject.SetActive(false);
}
	
}
