/*
 * Wraps the TextMesh in a TextSize, prints its width, then calls FitToWidth with 10.
 */
using UnityEngine;

public class TextWrapTest : MonoBehaviour {

public TextSize ts;
public TextMesh tm;

	// Use this for initialization
	void Start () {
	ts = new TextSize(tm);
	print(ts.width);
	ts.FitToWidth(10f);
	}
}
