/*
 * Each toggle button passes its fixed bSound choice to the SettingsBar, and on enable redraws the
 * sound icons from the current global sound flag.
 */
using UnityEngine;

public class SoundToggle : MonoBehaviour {

public SettingsBar SettingsBar;
public bool bSound;

	void ButtonUpEvent(){
	
	switch(bSound){
	case false:
	print("Sound Off");
	SettingsBar.SoundOff();
	break;
	
	case true:
	print("Sound On");
	SettingsBar.SoundOn();
	break;
	}
	
	}
	
	void OnEnable(){
	
	print("Sound = " + GLOBAL.BSoundOn);
	
	switch(GLOBAL.BSoundOn){
	case false:
	SettingsBar.SoundOff();
	break;
	
	case true:
	SettingsBar.SoundOn();
	break;
	}
	
	}
}
