/*
 * Reapplies the stored texture to the renderer's material whenever Unity sends the application
 * pause message.
 */
using UnityEngine;

public class TextureRefresh : MonoBehaviour {

public Renderer reRenderer;
public Texture txTexture;

	void OnApplicationPause(){
	if(reRenderer != null)
	reRenderer.material.mainTexture = txTexture;
	}
}
