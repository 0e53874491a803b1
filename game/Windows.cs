/*
 * Keeps one current screen state and one current window, each looked up by name in an inspector
 * list of name and object pairs. Opening a state closes the current window and state first, while
 * opening a window closes only the current window, so these methods show at most one of each. W
 * exposes the instance set in Awake, and every assigned close button routes to CloseWindow.
 */
using UnityEngine;

[System.Serializable]
public class State
{
public string sName;
public GameObject goState;
}

public class Windows : MonoBehaviour {

public static Windows W;
public GameObject goCurrentState;
public GameObject goCurrentWindow;
public State[] state;
public State[] window;

public Button3D[] CloseButton;
public Button3D OpenNewStoryChoiceButton;


void Awake(){W = this;}

	// Use this for initialization
	void Start () {
		for(int i=0; i < CloseButton.Length; i++)
			{
			if(CloseButton[i] != null)
			CloseButton[i].dButtonUp += CloseWindow;
			}
	
	OpenNewStoryChoiceButton.dButtonUp += OpenNewStoryChoice;
	}
	
	public void OpenNewStoryChoice(){
		// Level 1 starts a new story game directly; higher levels ask first through the
		// NewStoryChoice window.
		if(GLOBAL.ILevel == 1)
		{
		RULES_MATCHTHREE.RM3.StartNewStoryGame();
		}

		if(GLOBAL.ILevel > 1)
		{
		OpenWindow("NewStoryChoice");
		}
	}
	
	
	
	public void OpenState(string stateName){
	print("OpenState + " + stateName);
	
	CloseWindow();
	CloseState();

	
	GameObject targetState = GetState(stateName);
	
	goCurrentState = targetState;
	
	goCurrentState.SetActive(true);
	}
	
	public void CloseState(){
	if(goCurrentState != null)
	goCurrentState.SetActive(false);
	}
	
	public void CloseState(float fTime){
	Invoke("CloseStateAfterTime",fTime);
	}
	
	void CloseStateAfterTime(){
	if(goCurrentState != null)
	goCurrentState.SetActive(false);
	}
	
	/// <summary>
	/// Returns the first entry whose name matches, so with duplicate names the earlier one wins; an
	/// unknown name gives null.
	/// </summary>
	GameObject GetState(string stateName){
	for (int i=0; i < state.Length; i++) {
	
	if(stateName == state[i].sName)
		{
		return state[i].goState;
		}
	
	}
	return null;
	}

	public void OpenWindow(string windowName){
		print("OpenWindow() + " + windowName);
	CloseWindow();

	
	GameObject targetWindow = GetWindow(windowName);
	
	goCurrentWindow = targetWindow;
	
	goCurrentWindow.SetActive(true);
	}
	
	public void CloseWindow(){
	print("CloseWindow()");
	if(goCurrentWindow != null)
	goCurrentWindow.SetActive(false);
	}
	
	/// <summary>
	/// The timed overloads defer through Invoke and close whatever is current when the delay ends,
	/// not what was current at the call.
	/// </summary>
	public void CloseWindow(float fTime){
	print("CloseWindow() Timed");
	Invoke("CloseWindowAfterTime",fTime);
	}
	
	void CloseWindowAfterTime(){
	if(goCurrentWindow != null)
	goCurrentWindow.SetActive(false);
	}
	
	GameObject GetWindow(string windowName){
	for (int i=0; i < window.Length; i++) {
	
	if(windowName == window[i].sName)
		{
		return window[i].goState;
		}
	
	}
	return null;
	}
	
}
