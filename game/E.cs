/*
 * Central event hub: a singleton set in Awake exposes methods that raise static events, so
 * listeners subscribe without needing the instance while senders call through E.e. EventCheck maps
 * string names, such as those configured on buttons, to the parameterless events; InputToggle and
 * ForcePush raise the two events that carry arguments.
 */
using UnityEngine;

public class E : MonoBehaviour {

	public static E e;

	public delegate void InputToggleEvent(bool onoff);
	/// <summary>
	/// Button3D subscribes here to enable or disable its input handling.
	/// </summary>
	public static event InputToggleEvent OnInputToggleEvent;
	public void InputToggle(bool onoff){
		print ("InputToggle() + " + onoff);
		// Each raise is guarded because invoking an event with no subscribers throws a
		// NullReferenceException.
		if(OnInputToggleEvent != null){
			print ("InputToggle NOT NULL");
			OnInputToggleEvent(onoff);
		}
	}

	public delegate void FallEvent();
	public static event FallEvent OnFallEvent;

	public delegate void DestroyBlocksEvent();
	public static event DestroyBlocksEvent OnDestroyBlocksEvent;

	public delegate void RemoveBlocksEvent();
	public static event RemoveBlocksEvent OnRemoveBlocksEvent;

	public delegate void MatchThreeStartEvent();
	public static event MatchThreeStartEvent OnMatchThreeStartEvent;

	public delegate void MatchThreeEndEvent();
	public static event MatchThreeEndEvent OnMatchThreeEndEvent;

	public delegate void LevelSelectEvent();
	public static event LevelSelectEvent OnLevelSelectEvent;

	public delegate void NextTutorialEvent();
	public static event NextTutorialEvent OnNextTutorialEvent;

	public delegate void SaveBalanceDataEvent();
	public static event SaveBalanceDataEvent OnSaveBalanceDataEvent;

	public delegate void GetSaveBalanceDataEvent();
	public static event GetSaveBalanceDataEvent OnGetSaveBalanceDataEvent;

	public delegate void ForcePushEvent(Vector3 v3, float strength);
	public static event ForcePushEvent OnForcePushEvent;

	public delegate void CloseWindowEvent_M3();
	public static event CloseWindowEvent_M3 OnCloseWindowEvent_M3;

	public delegate void BlocksStopFallingEvent();
	public static event BlocksStopFallingEvent OnBlocksStopFallingEvent;

	/// <summary>
	/// Static events work before this runs, but calls through E.e need Awake to have run first.
	/// </summary>
	private void Awake(){
		e = this;
	}

	/// <summary>
	/// Passes the point and strength straight to OnForcePushEvent listeners, with no string lookup.
	/// </summary>
	public void ForcePush(Vector3 v3, float strength){
		if(OnForcePushEvent != null){
			OnForcePushEvent(v3, strength);
		}
	}

	/// <summary>
	/// Names match exactly and case-sensitively; an unknown name does nothing. The name for
	/// OnRemoveBlocksEvent is "RemoveBlocksEvent", keeping the suffix that the other names drop.
	/// </summary>
	public void EventCheck(string sEvent){ 
		switch(sEvent){
		case "Fall":
			if(OnFallEvent != null){
				OnFallEvent();
			}
			break;
		case "DestroyBlocks":
			if(OnDestroyBlocksEvent != null){
				OnDestroyBlocksEvent();
			}
			break;
		case "MatchThreeStart":
			print("Match Three Start Event");
			if(OnMatchThreeStartEvent != null){
				OnMatchThreeStartEvent();
			}
			break;
		case "MatchThreeEnd":
			print("Match Three End Event");
			if(OnMatchThreeEndEvent != null){
				OnMatchThreeEndEvent();
			}
			break;
		case "RemoveBlocksEvent":
			if(OnRemoveBlocksEvent != null){
				OnRemoveBlocksEvent();
			}
			break;
		case "LevelSelect":
			print("Level Select Event");
			if(OnLevelSelectEvent != null){
				OnLevelSelectEvent();
			}
			break;
		case "NextTutorial":
			print("Next Tutorial Event");
			if(OnNextTutorialEvent != null){
				OnNextTutorialEvent();
			}
			break;
		case "SaveBalanceData":
			print("On Save Balance Data Event");
			if(OnSaveBalanceDataEvent != null){
				OnSaveBalanceDataEvent();
			}
			break;
		case "GetSaveBalanceData":
			print("On Get Save Balance Data Event");
			if(OnGetSaveBalanceDataEvent != null){
				OnGetSaveBalanceDataEvent();
			}
			break;
		case "CloseWindow_M3":
			print("On Close Window Event M3");
			if(OnCloseWindowEvent_M3 != null){
				OnCloseWindowEvent_M3();
			}
			break;
		case "BlocksStopFalling":
			print("On Blocks Stop Falling Event");
			if(OnBlocksStopFallingEvent != null){
				OnBlocksStopFallingEvent();
			}
			break;
		}
	}
}
