/*
 * Jitters the object's x position randomly around the position recorded in Start for a set time,
 * then snaps back.
 */
using System;
using UnityEngine;

public class CameraShake : MonoBehaviour {

	public static CameraShake CS;
	public bool bShake;
	public float fShakeTime;
	public float fShakeAmount;
	public Vector3 v3InitialPos;

	private void Start () {
		CS = this;
		v3InitialPos = transform.position;
	}

	/// <summary>
	/// Only case 1 sets values (0.65 s, ±0.06); other numbers reuse whatever was set last.
	/// </summary>
	public void Shake(int i){
		switch(i){
		case 1:
			fShakeTime = .65f;
			fShakeAmount = .06f;
			break;
		case 2:
			break;
		case 3:
			break;
		}
		bShake = true;
		Invoke("StopShake", fShakeTime);
	}

	private void StopShake(){
		bShake = false;
		transform.position = v3InitialPos;
	}

	private void FixedUpdate () {
		if(bShake){
			float x = UnityEngine.Random.Range(-fShakeAmount, fShakeAmount);
			transform.position = new Vector3(v3InitialPos.x + x, v3InitialPos.y, transform.position.z);
		}
	}
}
