/*
 * Turns a collider into a pressable button: each frame while the left mouse button is held it
 * raycasts from the main camera and, on a hit on its own object, enters the down state; releasing
 * while still on it runs the up path, otherwise the off path. Results reach listeners through
 * delegate fields, an optional PlayerPrefs write or E event name, and SendMessage calls to the
 * same object. Input is gated by bInput, which E's global input toggle switches.
 */
using UnityEngine;

public class Button3D : MonoBehaviour {

	public delegate void DButtonUp();
	public DButtonUp dButtonUp;
	public delegate void DButtonUpValue(float value);
	public DButtonUpValue dButtonUpValue;
	public delegate void DButtonDown();
	public DButtonDown dButtonDown;
	public delegate void DButtonSlideOff();
	public DButtonSlideOff dButtonSlideOff;
	public delegate void DButtonOff();
	public DButtonOff dButtonOff;
	public Camera cCamera;
	public Texture txNormal;
	public Texture txOver;
	public Texture txDown;
	public bool bInput = true;
	public bool bTouchingMe;
	private Vector3 v3InitialMousePos;
	public bool bMoved;
	public string sEventFired;
	public bool bSetPlayerPref;
	public string sPlayerPref;
	public bool bPPString;
	public string sPPValue;
	public bool bPPInt;
	public int iPPValue;
	public bool bPPFloat;
	public float fPPValue;
	public string sQuestNum;
	public int iMissionNum;
	public string sMissionName;
	public bool bButtonUp;
	public bool bButtonDown;
	public bool bTouch;
	public bool bSendMessage;
	public bool bSendMessageDown;
	public bool bSendMessageOff;
	private bool bSendOff;
	private bool bSendDown;
	private bool bSend;
	public string sCamera;
	private float dist;

	private void Start () {
	
	}

	private void InputToggle(bool onoff){
		bInput = onoff;
	}
	
	/// <summary>
	/// Reset to true on every enable, so a toggle-off received before disabling does not carry
	/// over.
	/// </summary>
	void OnEnable() {
		E.OnInputToggleEvent += InputToggle;
		cCamera = Camera.main;
		if(cCamera == null){
			if(GameObject.Find("UI_Camera") != null){
				cCamera = GameObject.Find("UI_Camera").GetComponent<Camera>();
			}
		}
		bInput = true;
	}
	
	void OnDisable() {
		E.OnInputToggleEvent -= InputToggle;
	}

	private void Update(){
		if(bInput){
			if(Camera.main == null){ return; }
			if(Input.GetMouseButton(0)){
				if(bSendMessage){
					bSend = true;
				}
				if(bSendMessageDown){
					bSendDown = true;
				}
				if(bSendMessageOff){
					bSendOff = true;
				}
				// The press start position is captured once per press; bTouch clears on release.
				if(!bTouch){
					v3InitialMousePos = Input.mousePosition;
					dist = 0;
					bTouch = true;
				}
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				RaycastHit hit;
				// Rays reach 100 units; hitting another collider calls ButtonOff, and missing
				// everything after touching this object also reports a slide-off.
				if(Physics.Raycast(ray, out hit, 100)){
					if(hit.collider != null){
						if(hit.collider.gameObject == gameObject){
							bTouchingMe = true;
							ButtonDown();
						}
						bMoved = Moved(Input.mousePosition);
						if(hit.collider.gameObject != gameObject){
							ButtonOff();
						}
					}
				}
				else{
					if(bTouchingMe){
						SlideOff();
					}
					ButtonOff();
				}
			}
			if(Input.GetMouseButtonUp(0)){
				if(bTouch){
					if(bTouchingMe){
						ButtonUp();
					}
					if(!bTouchingMe){
						ButtonOff();
					}
					bTouch = false;
					bTouchingMe = false;
				}
			}
			if(bTouchingMe){
				Moved(Input.mousePosition);
			}
		}
	}

	/// <summary>
	/// Drag distance is measured until it reaches 50 screen pixels, then pinned at 100 so every
	/// later call in the same press returns true and forces ButtonOff; since that clears
	/// bTouchingMe, a press that drifts 50 pixels never reaches ButtonUp on release.
	/// </summary>
	public bool Moved(Vector3 v3){
		if(dist < 50){
			dist = Vector3.Distance(v3, v3InitialMousePos);
		}
		if(dist >= 50){
			dist = 100;
			ButtonOff();
			return true;
		}
		return false;
	}
	public void ButtonOver(){
		if(txOver != null){
			renderer.material.mainTexture = txOver;
		}
	}

	/// <summary>
	/// bButtonDown guards dButtonDown and the pressed texture so they fire once per press rather
	/// than on every held frame.
	/// </summary>
	public void ButtonDown(){
		if(!bButtonDown){
			bButtonDown = true;
			if(dButtonDown != null){
				dButtonDown();
			}
			if(txDown != null){
				renderer.material.mainTexture = txDown;
			}
		}
		if(bSendDown){
			bSendDown = false;
			gameObject.SendMessage("ButtonDownEvent");
		}
		bTouchingMe = true;
	}

	/// <summary>
	/// Delegates, the preference write and the E event run before ButtonOff restores the normal
	/// texture; the ButtonUpEvent message goes last and only if bSendMessage armed bSend during the
	/// press.
	/// </summary>
	public void ButtonUp(){
		if(dButtonUp != null){
			dButtonUp();
		}
		if(dButtonUpValue != null){
			dButtonUpValue(fPPValue);
		}
		if(bSetPlayerPref){
			SetPlayerPrefValue();
		}
		if(sEventFired != string.Empty){
			E.e.EventCheck(sEventFired);
		}
		ButtonOff();
		if(bSend){
			bSend = false;
			gameObject.SendMessage("ButtonUpEvent", SendMessageOptions.DontRequireReceiver);
		}
	}
	public void SlideOff(){
		if(dButtonSlideOff != null){
			dButtonSlideOff();
		}
	}

	public void ButtonOff(){
		if(dButtonOff != null){
			dButtonOff();
		}
		if(txNormal != null){
			renderer.material.mainTexture = txNormal;
		}
		if(bSendOff){
			bSendOff = false;
			gameObject.SendMessage("ButtonOffEvent");
		}
		bTouchingMe = false;
		bButtonDown = false;
	}

	public void SetPlayerPrefValue(){
		if(bPPString){
			PlayerPrefs.SetString(sPlayerPref, sPPValue);
		}
		if(bPPInt){
			PlayerPrefs.SetInt(sPlayerPref, iPPValue);
		}
		if(bPPFloat){
			PlayerPrefs.SetFloat(sPlayerPref, fPPValue);
		}
	}
}
