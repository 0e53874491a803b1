/*
 * At start, sets this object's x to UI3D's left edge, right edge or midpoint, chosen by PT.
 */
using UnityEngine;

public class UIPlacement : MonoBehaviour {

public PlacementType PT;

	void Start () {
		switch (PT)
		{
		case PlacementType.Left:
		transform.SetPosition("x", UI3D.U.v3ScreenLeft.x);
		break;
		case PlacementType.Right:
		transform.SetPosition("x", UI3D.U.v3ScreenRight.x);
		break;
		case PlacementType.Center:
		transform.SetPosition("x", UI3D.U.v3ScreenLeft.x + UI3D.U.fDistance / 2f);	
		break;
		}	
	}
}
