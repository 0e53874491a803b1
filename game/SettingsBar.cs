/*
 * Shows or hides the settings bar on each button release and switches the global sound flag,
 * swapping the on and off icon textures so the pictures match the flag. SoundToggle calls SoundOn
 * and SoundOff from its buttons.
 */
using UnityEngine;

public class SettingsBar : MonoBehaviour {

public GameObject goSettingsBar;
public bool bOn;

public Renderer reSoundOn;
public Renderer reSoundOff;

	// Use this for initialization
	void Start () {
	
	
	}

void ButtonUpEvent(){
	// The flag flips before the switch, so with bOn starting false the first press opens the bar.
	bOn =! bOn;
	
	switch (bOn)
	{
	case true:
	SettingsBarOn();
	break;
	
	case false:
	SettingsBarOff();
	break;
	}
}

void SettingsBarOn(){
	goSettingsBar.SetActive(true);	
}

void SettingsBarOff(){
	goSettingsBar.SetActive(false);	
}

public void SoundOn(){
	print("SoundOn()");
	
	GLOBAL.BSoundOn = true;

	// The _1 texture goes on the icon of the chosen setting and the _0 texture on the other one.
	reSoundOn.material.mainTexture = Resources.Load("Sound_on_1") as Texture;

	reSoundOff.material.mainTexture = Resources.Load("Sound_off_0") as Texture;	
}

public void SoundOff(){
	print("SoundOff()");
	
	GLOBAL.BSoundOn = false;

	reSoundOn.material.mainTexture = Resources.Load("Sound_on_0") as Texture;

	reSoundOff.material.mainTexture = Resources.Load("Sound_off_1") as Texture;	
}

}
