/*
 * Hides the continue button at level 1 and shows it above 1; any other level leaves it unchanged.
 */
using UnityEngine;

public class StoryModeButton : MonoBehaviour {

public TextMesh tmText;

public GameObject goContinueButton;
	
	void OnEnable(){
	if(GLOBAL.ILevel == 1)
	
		goContinueButton.SetActive(false);
	
		if(GLOBAL.ILevel > 1)
		
			goContinueButton.SetActive(true);
	}

}
