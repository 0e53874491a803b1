/*
 * Hooks the next and close buttons and the rules object's tutorial check. On each check it opens
 * the level's tutorial window in story mode, or the Endless window in endless mode. Story levels
 * without a tutorial are marked as shown and unpaused at once; otherwise the game stays paused
 * until a close button plays the close sound, unpauses and closes the window.
 */
using UnityEngine;

public class TutorialPages : MonoBehaviour {

public static TutorialPages TP;
public RULES_MATCHTHREE RM3;


public Button3D[] NextButtons;
public Button3D[] OpenButtons;
public Button3D[] CloseButtons;

public string[] sNames;
public bool[] bShowTutorial;

public bool bResetTutorialIndex;

	void Awake(){
	TP =this;
	}

	// Use this for initialization
	void Start () {
	RM3 = RULES_MATCHTHREE.RM3;
	

	
	for(int i=0; i < NextButtons.Length; i++)
		{
		if(NextButtons[i] != null)
		NextButtons[i].dButtonUp += NextPage;
		}
	
	for(int i=0; i < CloseButtons.Length; i++)
		{
		if(CloseButtons[i] != null)
		CloseButtons[i].dButtonUp += CloseTutorial;
		}
		
	
	RULES_MATCHTHREE.RM3.dTutorialCheck += TutorialCheck;
	}
	

	
public void NextPage(){
Windows.W.OpenWindow("Goals");
}

public void OpenPage(int ilevel){
print("OpenPage level = " + ilevel);

// sNames and bShowTutorial are both indexed by level number, so each needs an entry for every
// level that gets checked.
Windows.W.OpenWindow(sNames[ilevel]);

}

public void TutorialCheck(int iLevel){
print("TutorialCheck level = " + iLevel);

	if(RM3.bEndlessMode == false)
	{
		if(bShowTutorial[iLevel]==true)
			{
			OpenPage(iLevel);
			RM3.bShowedTutorial = true;
			}
	}
	else if(RM3.bEndlessMode == true)
	{
	Windows.W.OpenWindow("Endless");
	RM3.bShowedTutorial = true;
	}
	
	// Story levels without a tutorial unpause here; the Endless window unpauses on Close.
	if(bShowTutorial[iLevel] == false && RM3.bEndlessMode == false)
	{
	RM3.bShowedTutorial = true;
	RM3.UnPauseGame();
	}
}

public void CloseTutorial(){
	
		Sound.S.Play(Sound.S.acButtonClose);
	RM3.UnPauseGame();
	
	Windows.W.CloseWindow();
}


}
