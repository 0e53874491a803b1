/*
 * Calls the handler assigned to dAnimationEvent when AnimEvent fires, if one is set.
 */
using UnityEngine;

public class AnimationEvent : MonoBehaviour {

	public delegate void DAnimationEvent();
	public DAnimationEvent dAnimationEvent;

	public void AnimEvent(){
		if(dAnimationEvent != null){
			dAnimationEvent();
		}
	}
	
}
