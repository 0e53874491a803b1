/*
 * Opens url with Application.OpenURL when this object receives ButtonUpEvent.
 */
using UnityEngine;

public class GoToWebsite : MonoBehaviour {

	public string url;

	void ButtonUpEvent(){
		Application.OpenURL(url);
	}
}
