/*
 * Stores the world points at the screen's bottom corners, 10 units in front of the main camera,
 * and their distance; UIPlacement reads these in Start.
 */
using UnityEngine;

public class UI3D : MonoBehaviour {
public static UI3D U;
public Vector3 v3ScreenLeft;
public Vector3 v3ScreenRight;
public float fDistance;

	void Awake(){
	U = this;
	
	v3ScreenLeft = Camera.main.ScreenToWorldPoint( new Vector3(0,0,10));//left
	
	v3ScreenRight = Camera.main.ScreenToWorldPoint( new Vector3(Screen.width, 0,10));//right
	
	fDistance = Vector3.Distance(v3ScreenLeft, v3ScreenRight);
	}
}
