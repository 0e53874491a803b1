/*
 * The instance registers itself as the static SMM field in Start; ButtonUpEvent forwards to
 * MoveModeToggle.
 */
using UnityEngine;

public class SuperMoveMode : MonoBehaviour 
{
	public static SuperMoveMode SMM;
	
	void Start () 
	{
		SMM = this;
	}
	
	void ButtonUpEvent()
	{
		MoveModeToggle();
	}
	
	public void MoveModeToggle()
	{
		
	}
}
