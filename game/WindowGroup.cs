/*
 * Shows or hides a child group when the open or close button is released; both buttons are
 * subscribed without a null check.
 */
using UnityEngine;

public class WindowGroup : MonoBehaviour {

public Button3D OpenButton;
public Button3D CloseButton;

public GameObject goChildGroup;

	// Use this for initialization
	void Awake () {
	
	OpenButton.dButtonUp += Open;	
	
	
	CloseButton.dButtonUp += Close;
	}
	

void Open(){
	goChildGroup.SetActive(true);
}

void Close(){
	goChildGroup.SetActive(false);
}
	
}
