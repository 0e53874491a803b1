/*
 * Shows the four arrows around a selected board cell. Arrows that would point off the board are
 * hidden, and the arrow animations are frozen. The static SC field exposes the single instance. On
 * every level start, the dOnLevelStart event moves the cross back to the position recorded in
 * Awake.
 */
using UnityEngine;

public class SelectionCross : MonoBehaviour 
{
	public static SelectionCross SC;

	public GameObject goUp;
	public GameObject goDown;
	public GameObject goLeft;
	public GameObject goRight;

	public RULES_MATCHTHREE RM3;
	
	private Vector3 v3InitialPos;
	
	void Awake()
	{
		SC = this;
		// Recorded in Awake, before anything moves the cross, so Reset can return it to where it
		// started.
		v3InitialPos = transform.position;
	}

	void Start () 
	{
		RM3 = RULES_MATCHTHREE.RM3;
	}
		
	void OnEnable()
	{
		// Removed before it is added, so each OnEnable leaves one handler; OnDestroy takes it off.
		RULES_MATCHTHREE.dOnLevelStart -= Reset;
		RULES_MATCHTHREE.dOnLevelStart += Reset;
	}
	
	void OnDestroy()
	{
		RULES_MATCHTHREE.dOnLevelStart -= Reset;
	}
	
	/// <summary>
	/// The level argument is ignored; it exists only to match the event's signature.
	/// </summary>
	public void Reset(int iLevel)
	{
		transform.position = v3InitialPos;
	}
	
	public void DisplayCheck(Vector2 v2)
	{
		// All four arrows are shown first, then edge arrows are hidden. For example, cell (0,
		// iRows-1) hides the left and down arrows.
		goUp.SetActive(true);
		goDown.SetActive(true);
		goLeft.SetActive(true);
		goRight.SetActive(true);
		
		if(v2.x == 0)
		{
			goLeft.SetActive(false);
		}
		// x is checked against iColumns and y against iRows; y 0 hides the up arrow.
		if(v2.x == MATCHTHREE.M3.iColumns - 1)				
		{
			goRight.SetActive(false);
		}
		if(v2.y == 0)
		{
			goUp.SetActive(false);
		}
		if(v2.y == MATCHTHREE.M3.iRows - 1)
		{
			goDown.SetActive(false);
		}
		
		StopAnimation ();
	}
	
	public void StopAnimation()
	{
		//RELEASE ANIMATION
		goUp.GetComponent<Animation>()["MoveModeArrow"].time = 0;
        goUp.GetComponent<Animation>()["MoveModeArrow"].speed = 0;
		
		goDown.GetComponent<Animation>()["MoveModeArrow"].time = 0;
        goDown.GetComponent<Animation>()["MoveModeArrow"].speed = 0;
		
		goLeft.GetComponent<Animation>()["MoveModeArrow"].time = 0;
        goLeft.GetComponent<Animation>()["MoveModeArrow"].speed = 0;
		
		goRight.GetComponent<Animation>()["MoveModeArrow"].time = 0;
        goRight.GetComponent<Animation>()["MoveModeArrow"].speed = 0;
	}

}
