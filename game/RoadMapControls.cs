using UnityEngine;

/// <summary>
/// Scrolls the road map vertically by touch or left-mouse drag. It flings the map on release and
/// pushes it back while a bumper renderer is on screen.
/// </summary>
public class RoadMapControls : MonoBehaviour {

public static RoadMapControls rmc;

public Transform trUICamera; //camera that child causes locked roadmap to scroll with the UI
public float fSpeedReduction;
public float fMaxdSwipeSpeed;
public Vector3 v3Delta;
public Vector2 v2Delta;
public Vector3 v3HighestDelta;
public Vector3 v3LowestDelta;
public Vector3 v3InitialPosition;
public Vector3 v3InitialTouchPosition;
public Vector2 v2InitialTouchPosition;
public bool bTouching;
public bool bTouchDown;
public bool bSwipeUp;
public bool bSwipeDown;
public Transform trRoadMap;
public Rigidbody rbRoadMap;
public Renderer reBumperTop;
public Renderer reBumperBot;
public bool bReturning;
public Button3D buttonTouched;
public bool bTouchControls;
public bool bLerp;
public Vector3 v3LerpTo;
public Vector3 v3LerpStart;
public float timer;
public Transform CenterOnMissionIcon;
public Transform HighestCameraPos;

public bool bInput;

	/// <summary>
	/// Stored so StartPosition can put the map back where it began.
	/// </summary>
	void Awake(){
	rmc = this;
	
	//get initial position
	v3InitialPosition = trRoadMap.position;
	}
	
	// Update is called once per frame
	void Update () {
	
	//FOR PHONE BEGIN/////////////////////////////////////////////////////////
	if(bReturning == false)
	{
	if(bTouching)
	timer += Time.deltaTime;
	
		//INIT
		if(Input.touchCount == 1) //if there is a touch
		{
		// A touch blocks the mouse branch below until the touch is released and bTouching goes
		// false.
		bTouchControls =true;
		if(Input.GetTouch(0).phase==TouchPhase.Began) //if touch phase is BEGIN
		{
		// Makes the map rigidbody non-kinematic again, so drag and fling move it by physics.
		ResetLerp();
			bTouching = true;
			//reset touch variables
			v2InitialTouchPosition = Input.GetTouch(0).position;

			//unparent this object so we can manupulate
			trRoadMap.parent = null;	
		}

		//NORMAL UPDATE DURING TOUCH UPDATE
		if(v2InitialTouchPosition != Input.GetTouch(0).position)
		{
		//parent this object so we can move with the main camera
			if(trRoadMap.parent == null)
			trRoadMap.parent = transform;
			
		// The map is now a child of this object, which follows the pointer's y below, so the map
		// moves with the finger.
		TouchDelta();
		}

		//INPUT OFF
		if(Input.GetTouch(0).phase==TouchPhase.Ended || Input.GetTouch(0).phase==TouchPhase.Canceled) // pointer is up
		InputOff();
		}
	//FOR PHONE END/////////////////////////////////////////////////////////
	
	//FOR COMPUTER BEGIN//////////////////////////////////////////////////////
		if(bTouchControls == false)
		{
		//INPUT ACTIVATED
		if(Input.GetMouseButtonDown(0)) //left mouse button
		{
		ResetLerp();
			if(bTouchControls == false)
			{
			//start recording input
			bTouching = true;
			// Start point for MouseDelta. Each call replaces it with the current position, so
			// deltas are per frame.
			v3InitialTouchPosition = Input.mousePosition;
			
			//unparent this object so we can manupulate
			trRoadMap.parent = null;
			}
		}

		//IF INPUT WAS ACTIVATED
		if(Input.GetMouseButton(0) && v3InitialTouchPosition != Input.mousePosition)// if left mouse button down
		{
		//parent this object so we can move with the main camera
			if(trRoadMap.parent == null)
			trRoadMap.parent = transform;
		
		v3Delta = MouseDelta();

		}
		
		//INPUT DEACTIVATED
		if(Input.GetMouseButtonUp(0)) //left mouse button    
		InputOff();
		}
	//FOR COMPUTER END/////////////////////////////////////////////////////

	
	
	if(bTouching)
	{		
		//INPUT RAYCAST
		Ray input_pos = Camera.main.ScreenPointToRay(Input.mousePosition); //get touch location
		
	// GetPoint(10f) gives the pointer's world y 10 units from the camera. x and z stay 0, so the
	// follow is vertical only.
	transform.position = new Vector3(0f,input_pos.GetPoint(10f).y,0f); //set our object position every frame for the Move() function
		
		RaycastHit hit;
		
		if(Physics.Raycast(input_pos, out hit, 100f))
			if(hit.collider.tag == "Button" && !bTouchDown)
				{
				// Only the first button hit during a press is latched. ButtonUp is sent once the
				// press ends.
				bTouchDown = true;
				buttonTouched = hit.collider.GetComponent<Button3D>();
				buttonTouched.ButtonDown();
				}
	}
	}

	
	

	if(bTouching == false) //code that runs after touch is released
	{
	// Re-enables mouse input after a touch ends.
	bTouchControls = false;
	
		if (bLerp == false)
		{
		ResetLerp();
		
			if(reBumperTop.isVisible == true)
				{				
				bReturning = true;
				// Map dragged past an end: push at 20 units/s until its bumper leaves the screen.
				// If both show, the bottom push is set last and wins.
				rbRoadMap.velocity = new Vector3(0f,20f,0f);
				}
			if(reBumperBot.isVisible)
				{
				bReturning = true;
				rbRoadMap.velocity = new Vector3(0f,-20f,0f);
				}	
		
		}
	

	// Input handling stays off while either bumper is visible.
	if(reBumperBot.isVisible == false && reBumperTop.isVisible == false)
		bReturning = false;
	
	if(bTouchDown)
	{
	bTouchDown = false;
	buttonTouched.ButtonUp();
	buttonTouched = null;
	}
	

	
	}
	}
	
	/// <summary>
	/// Fling only when no bumper shows. Then all deltas clear so the next drag starts from zero.
	/// </summary>
	void InputOff(){
	//if bumpers are not visible
	if(reBumperBot.isVisible == false && reBumperTop.isVisible == false)
	Swipe();

	//reset touch position vectors
	v2InitialTouchPosition = new Vector2(0f,0f);
	v3InitialTouchPosition = new Vector3(0f,0f,0f);
	
	//reset out put vars
	v2Delta = new Vector2(0f,0f);
	v3Delta = new Vector3(0f,0f,0f);
	
	//reset swipe speed vars
	v3HighestDelta = new Vector3(0f,0f,0f);
	v3LowestDelta = new Vector3(0f,0f,0f);
	
	//end the main if statement
	bTouching = false;
	}
	
	//FIND THE DISTANCE OVERTIME A TOUCH IS MOVING
	void TouchDelta(){
	//INPUT CONTROLS
		//find the delta of the drag motion	
		v2Delta = v2InitialTouchPosition - Input.GetTouch(0).position;
	
		//if delta is > highest delta; the records are stored negated, so they are compared negated
		if(v2Delta.y > v3HighestDelta.y * -1f)
			{
			//record new highest delta
			v3HighestDelta.y = v2Delta.y * -1f;
			
			//set int for Swipe method invert the direction of roadmap swiping
			bSwipeUp = true;
			bSwipeDown = false;
			}
			
		// The value is stored negated. A -30 pixel step (previous y minus current y) is stored as
		// 30 and later added as 30 velocity.
		if(v2Delta.y < v3LowestDelta.y * -1f)
			{
			v3LowestDelta.y = v2Delta.y * -1f;
			bSwipeUp = false;
			bSwipeDown = true;
			}		
			
			
		//if delta is slow enough reset highest delta
		if(v2Delta.y > -20f && v2Delta.y < 20f)
			{
			// A step under 20 pixels either way clears both records, so a drag that slows before
			// release gives no fling.
			print("Resetting Delta");
			v3HighestDelta = new Vector3(0f,0f,0f);
			v3LowestDelta = new Vector3(0f,0f,0f);
			}	
			
		//make the current position the last posistion for the next loop iteration
		v2InitialTouchPosition = Input.GetTouch(0).position;		
	}
	
	//USED TO ADD VELOCITY TO THE ROADMAP OBJECT
	void Swipe(){
	float speed = 0f;
		//SWIPE
		if(bSwipeUp)
			speed = (v3HighestDelta.y);
			
		if(bSwipeDown)
			speed = v3LowestDelta.y;
		
		// Added, not assigned, so the fling stacks on whatever velocity is left.
		rbRoadMap.velocity += new Vector3(0f,speed,0f);
	}
	
	//FIND THE DISTANCE OVERTIME A MOUSE IS MOVING
	Vector3 MouseDelta(){
		// Previous minus current, so dragging down gives a positive y. Unlike TouchDelta, there is
		// no small-step reset here.
		v3Delta = v3InitialTouchPosition - Input.mousePosition;
		
			//if delta is > highest delta; the records are stored negated, so they are compared negated
		if(v3Delta.y > v3HighestDelta.y * -1f)
			{
			//record new highest delta
			v3HighestDelta.y = v3Delta.y * -1f;
			
			bSwipeUp = true;
			bSwipeDown = false;
			}
			
		if(v3Delta.y < v3LowestDelta.y * -1f)
			{
			v3LowestDelta.y = v3Delta.y * -1f;
			bSwipeUp = false;
			bSwipeDown = true;

			}		
			
			
		v3InitialTouchPosition = Input.mousePosition;

		return v3Delta;
	
	}
	
	/// <summary>
	/// Looks RoadMap up by name if the reference is empty, then restores the Awake position.
	/// </summary>
	public void StartPosition(){
	
	if(trRoadMap == null)
			trRoadMap = GameObject.Find("RoadMap").transform;
	
		trRoadMap.position = v3InitialPosition;
		
	}
	
	/// <summary>
	/// questPos is measured against the bumpers' local positions, so it must be given in that
	/// space. Within 5 of the bottom bumper nothing moves.
	/// </summary>
	public void MoveToQuest(Vector3 questPos){
	bool recenterRoadmap = false;
	bool offScreenUp = false;

		//distances between the quest and the bumpers decide whether a recenter is needed
	float fDistToTopBumper = Vector3.Distance(reBumperTop.transform.localPosition, questPos);

	float fDistToBottomBumper = Vector3.Distance(reBumperBot.transform.localPosition, questPos);

	if(fDistToTopBumper < 25f)
		{
		recenterRoadmap =true;
		offScreenUp =true;
		}
	
	if(fDistToBottomBumper < 5f)
		{
		recenterRoadmap =true;
		}
	
	/////////////////////////////
		if(recenterRoadmap == false && CenterOnMissionIcon != null)
		{
		//move mission icon out to cameras position
		CenterOnMissionIcon.position = new Vector3(CenterOnMissionIcon.position.x, questPos.y, CenterOnMissionIcon.position.z);
		//parent roadmap which will be used to parent quests
		trRoadMap.parent = CenterOnMissionIcon;
		//put the mission quest icon back to camera position	
		CenterOnMissionIcon.position = new Vector3(CenterOnMissionIcon.position.x, trUICamera.position.y, CenterOnMissionIcon.position.z);
		//set roadmap parent to none
		trRoadMap.parent = null;
		}
		
	/////////////////////////////
		if(recenterRoadmap == true && offScreenUp == true && CenterOnMissionIcon != null)
		{
		//move mission icon out to cameras position
		CenterOnMissionIcon.position = new Vector3(CenterOnMissionIcon.position.x, HighestCameraPos.localPosition.y, CenterOnMissionIcon.position.z);
		//parent roadmap which will be used to parent quests
		trRoadMap.parent = CenterOnMissionIcon;
		//put the mission quest icon back to camera position	
		CenterOnMissionIcon.position = new Vector3(CenterOnMissionIcon.position.x, trUICamera.position.y, CenterOnMissionIcon.position.z);
		//set roadmap parent to none
		trRoadMap.parent = null;
		}	
	
	}
	
	
	void ResetLerp(){
	
	bLerp = false;
	
		trRoadMap.rigidbody.isKinematic = false;
	
	}
	
}
