/*
 * When ButtonUpEvent runs, the scene "7_MatchThree" loads by name, restarting it from its initial
 * state.
 */
using UnityEngine;

public class ReloadGame : MonoBehaviour 
{
	void ButtonUpEvent()
	{
		Application.LoadLevel("7_MatchThree");
	}
}
