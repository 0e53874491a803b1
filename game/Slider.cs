/*
 * A draggable knob between trLeft and trRight. Its value is the knob's distance from trLeft
 * divided by the full span. While the knob is held with the mouse button down, Update recomputes
 * the value, passes it to dSliderValueChanged, and moves the knob along x only. Each frame, x is
 * kept between the two ends.
 */
using UnityEngine;

public class Slider : MonoBehaviour 
{
	public Button3D			myButton;
	public bool				bButtonDown;
	
	public delegate void DSliderValueChanged(float value);
	public DSliderValueChanged dSliderValueChanged;
	
	public float			fSliderValue;
	
	public Transform		trLeft;
	public Transform		trRight;
		
	void Start () 
	{
		myButton.dButtonDown += ButtonDown;
		myButton.dButtonUp += ButtonUp;
		
		fSliderValue = GetSliderValue();
	}
	
	void ButtonDown()
	{
		// Holding starts only when the press is on this knob.
		if(myButton.bTouchingMe == true)
		{
			bButtonDown = true;
		}
	}
	
	void ButtonUp()
	{
		bButtonDown = false;
	}
	
	void Update () 
	{
		
		if(bButtonDown == true)
		{
			if(Input.GetMouseButton(0))
			{
				// The value is read before the knob moves this frame, so it reflects the knob's
				// previous position.
				fSliderValue = GetSliderValue();
				
				if(dSliderValueChanged != null)
				{
					dSliderValueChanged(fSliderValue);
				}
				
				if(fSliderValue <= 1 && fSliderValue >= 0)
				{
					Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
					
					// The knob follows the point 10 units along the camera ray under the cursor;
					// only x changes.
					transform.position = new Vector3(ray.GetPoint(10).x, transform.position.y, transform.position.z);
				}
			}
			
			if(transform.position.x < trLeft.position.x)
			{
				transform.SetPosition("x", trLeft.position.x);
			}
			if(transform.position.x > trRight.position.x)
			{
				transform.position = trRight.position;
				transform.SetPosition("x", trRight.position.x);
			}
		}
		if(Input.GetMouseButtonUp(0) && bButtonDown == true)
		{
			bButtonDown = false;
		}
	}
	
	public float GetSliderValue()
	{
		float leftToRight = Vector3.Distance(trLeft.position,trRight.position);
		float leftToSlider = Vector3.Distance(trLeft.position,this.transform.position);
		
		// For example, a knob 3 units from trLeft on a 10-unit span gives 0.3.
		float fValue = leftToSlider/leftToRight;
		
		return fValue;
	}
	
	public void SetSliderValue(float value)
	{
		float leftToRight = Vector3.Distance(trLeft.position,trRight.position);
		// Sets local x to value times span; for example, 0.5 on a 4-unit span gives local x 2.
		this.transform.SetLocalPosition("x", value * leftToRight);
		
	}
}
