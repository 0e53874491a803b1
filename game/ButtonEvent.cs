/*
 * Receives the ButtonUpEvent message Button3D sends to this object and, per inspector flags,
 * forwards each non-empty sEvent name to E.EventCheck, opens sURL, or loads sScene.
 */
using UnityEngine;

public class ButtonEvent : MonoBehaviour {

	public bool bFireEvents;
	public string[] sEvent;
	public bool bChangeQuestLine;
	public string sQuestLine;
	public bool bSetBOMChapter;
	public int iBOMChapter;
	public bool bSetGemColor;
	public string sGemColor;
	public bool bChangeScene;
	public string sScene;
	public bool bOpenURL;
	public string sURL;
	public bool bMissionComplete;
	public bool bCheckMissionCompleted;

	private void ButtonUpEvent(){
		print ("Got Message");
		if(bFireEvents){
			FireEvents();
		}
		if(bMissionComplete){
		}
		if(bOpenURL){
				Application.OpenURL(sURL);
		}
		// The scene load runs last, after events and the URL.
		if(bChangeScene){
			Application.LoadLevel(sScene);
		}
	}

	private void FireEvents(){
		for (int i = 0; i < sEvent.Length; i++) {
			if (sEvent [i] != string.Empty) {
				print ("Sent Event = " + sEvent [i]);
				E.e.EventCheck (sEvent [i]);
			}
		}
	}
}
