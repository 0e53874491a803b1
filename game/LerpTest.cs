/*
 * While bGo is set, moves the object toward trEndPos with an accelerating lerp. It then stops and
 * resets its timers, so the next run starts again from the position recorded in Start.
 */
using UnityEngine;

public class LerpTest : MonoBehaviour 
{
	public Vector3 v3InitialPosition;
	public Transform trEndPos;
	public float	fTimer;
	public float 	fExponent;
	public bool		bGo;
	
	// Use this for initialization
	void Start () 
	{
		v3InitialPosition = transform.position;
	}
	
	void FixedUpdate()
	{
		if ( bGo )
		{
			fExponent += Time.deltaTime/5;
			fTimer += Time.deltaTime/3 + fExponent;
			transform.position = Vector3.Lerp( v3InitialPosition, trEndPos.position, fTimer );
			
			if ( fTimer >= 1 )
			{
				fTimer = 0;
				fExponent = 0;
				bGo = false;
			}
		}
	}
}
