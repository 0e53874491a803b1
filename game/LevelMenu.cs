/*
 * Fills in the level screen each time it is enabled. It shows the phase description and the
 * level's place in the phase as "n / 5". Once at least one ark is built, it also shows the best
 * score and the number of arks. Before that, SetBestScores saves the current score if it beats the
 * stored best for the level.
 */
using UnityEngine;

public class LevelMenu : MonoBehaviour 
{
	public static LevelMenu LM;
	
	public string[] sLevelDescription;
	
	public int		iLevelOrder;
	public TextMesh tmLevelDescription;
	public TextMesh tmLevelOrder;
	public TextMesh tmBestScore;
	public TextMesh tmArksBuilt;
	
	void Awake()
	{
		LM = this;
	}
	
	void OnEnable () 
	{
		int iLevel = GLOBAL.ILevel;

		tmLevelDescription.text = sLevelDescription[GLOBAL.IPhase];
		
		if ( iLevel == 1 )
		{
			tmLevelOrder.text = "1 / 5";
		}
		if ( iLevel != 1 )
		{
			tmLevelOrder.text = RULES_MATCHTHREE.RM3.GetLevelInPhase(iLevel) + " / 5";
		}

		SetBestScores();
		
		if (GLOBAL.IArksBuilt > 0)
		{
			tmBestScore.renderer.enabled 	= true;
			tmArksBuilt.renderer.enabled 	= true;
			tmBestScore.text =  "Best Score: " + GLOBAL.GetBestScore( RULES_MATCHTHREE.RM3.iLevel );
			tmArksBuilt.text =  "Arks Built: " + GLOBAL.IArksBuilt;	
		}
	}
	
	void SetBestScores()
	{
		RULES_MATCHTHREE RM3 = RULES_MATCHTHREE.RM3;

		if (RM3.iScore > GLOBAL.GetBestScore(RM3.iLevel))
		{
			GLOBAL.SetBestScore(RM3.iLevel, RM3.iScore);
		}		
	}
	
	
}
