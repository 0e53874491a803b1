/*
 * Singleton, set in Awake, that calls Activate or DeActivate on any IActivated value.
 */
using UnityEngine;

public class ACTIVITY : MonoBehaviour {

	public static ACTIVITY A;

	private void Awake () {
		A = this;
	}

	public void StartActivity<T>(T type) where T : IActivated{
		type.Activate();
	}

	public void StopActivity<T>(T type) where T : IActivated{
		type.DeActivate();
	}
}
