/*
 * Runs in the editor too; copies each trEndPos position onto the matching trEndArt only while
 * bGameOn is false.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ButtonScale : MonoBehaviour {
	
	public Transform[] trEndPos;
	public Transform[] trEndArt;
	public bool bGameOn;


	private void Awake () {
		bGameOn = true;
	}
	
	private void Update () {
		if(!bGameOn){
			for (int i = 0; i < trEndPos.Length; i++) {
				trEndArt[i].position = trEndPos[i].position;
			}
		}
	}
}
