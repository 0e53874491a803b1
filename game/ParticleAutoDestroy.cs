/*
 * Destroys its game object after the ParticleSystem's duration, or after fTime seconds when
 * bManualLength is set.
 */
using UnityEngine;

public class ParticleAutoDestroy : MonoBehaviour 
{
	public bool bManualLength;
	public float fTime;
	
	void Start () 
	{
		if(bManualLength == false)
		{
			ParticleSystem p = GetComponent<ParticleSystem>();
			Destroy(gameObject, p.duration);
		}
		else if(bManualLength == true)
		{
			Invoke ("ManualDestroy", fTime);
		}
	}	
	
	public void ManualDestroy()
	{
		Destroy(gameObject);
	}
}
