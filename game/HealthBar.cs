/*
 * Draws a horizontal health bar scaled by a value from 0 to 1, plus five level bars for endless
 * mode. It resets on every level start through the static RULES_MATCHTHREE.dOnLevelStart event.
 * The bar flashes green when health rises or red when it falls, and turns white again after half a
 * second.
 */
using UnityEngine;

public class HealthBar : MonoBehaviour 
{
	public Transform trHealthBar;
	public Renderer  reHealthBar;
	public float fCurrentHealth;
	
	public GameObject goEndlessGroup;
	public Transform[] trEndlessLevel;
	public Transform[] trEndlessLevelTip;
	public Transform[] trEndlessLevelUI;
	
	public Transform trTip;
	public Transform trUIText;
	
	public RULES_MATCHTHREE RM3;
	
	void Start()
	{
		RM3= RULES_MATCHTHREE.RM3;
	}
	
	/// <summary>
	/// Removed before it is added, so the Reset that shows the bar again leaves one handler. It
	/// stays while the bar is hidden, and OnDestroy takes it off.
	/// </summary>
	void OnEnable()
	{
		RULES_MATCHTHREE.dOnLevelStart -= Reset;
		RULES_MATCHTHREE.dOnLevelStart += Reset;
	}
	
	void OnDestroy()
	{
		RULES_MATCHTHREE.dOnLevelStart -= Reset;
	}
	
	public void Reset(int iLevel)
	{
		fCurrentHealth = 1;
		
		trHealthBar.SetLocalScale( "x", 1 );
		
		// In normal mode the bar is hidden below level 3, and level 4 starts at half health with
		// 20 moves. Endless mode leaves the bar's visibility as it was.
		if ( !RULES_MATCHTHREE.RM3.bEndlessMode )
		{
			if (iLevel < 3)
				gameObject.SetActive( false );
			if ( iLevel >= 3 )
				gameObject.SetActive( true );
			if ( iLevel == 4 )
			{
				SetHealth( .5f );
				RM3.iMovesLeft = 20;
			}
		}		
		
	}
	
	public void SetHealth( float health ) 
	{
		if (health > fCurrentHealth) 
		{
			reHealthBar.material.color = Color.green;
		}
		if (health < fCurrentHealth) 
		{
			reHealthBar.material.color = Color.red;
		}			
		fCurrentHealth = health;
		trHealthBar.SetLocalScale( "x", health );
		// Moves the text to the bar's tip.
		trUIText.position = trTip.position;
		Invoke("ResetColor", .5f );
	}
	
	public void SetEndlessLevels( float five, float four, float three, float two, float one ) 
	{
		goEndlessGroup.SetActive( true );		
		// Index 1 takes the last argument and index 5 the first. The tip loop uses the length of
		// trEndlessLevelTip for both the tip and the UI arrays.
		trEndlessLevel[1].SetLocalScale( "x", one );
		trEndlessLevel[2].SetLocalScale( "x", two );
		trEndlessLevel[3].SetLocalScale( "x", three );
		trEndlessLevel[4].SetLocalScale( "x", four );
		trEndlessLevel[5].SetLocalScale( "x", five );
		
		for (int i=1; i < trEndlessLevelTip.Length; i++)
		{
			trEndlessLevelUI[i].transform.position = trEndlessLevelTip[i].transform.position;
		}
	}
	
	void ResetColor()
	{
		reHealthBar.material.color = Color.white;
	}
}
