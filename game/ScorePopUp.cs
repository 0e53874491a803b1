/*
 * Plays the ScorePopUp animation on Start; Die destroys the object.
 */
using UnityEngine;

public class ScorePopUp : MonoBehaviour 
{
	void Start () 
	{
		this.GetComponent<Animation>().Play("ScorePopUp");
	}
	
	void Die()
	{	
		Destroy(this.gameObject);
	}
}
