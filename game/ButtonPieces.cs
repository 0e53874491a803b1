/*
 * Swaps textures from a Button3D's delegates: index 1 while pressed, index 0 on release or off.
 */
using UnityEngine;

public class ButtonPieces : MonoBehaviour {

	public Button3D button;
	public Texture[] txTexture;

	private void Start(){
		button.dButtonDown += ButtonDown;
		button.dButtonUp += ButtonUp;
		button.dButtonOff += ButtonUp;
	}

	private void ButtonDown(){
		renderer.material.mainTexture = txTexture[1];
	}

	private void ButtonUp(){
		renderer.material.mainTexture = txTexture[0];
	}
}
