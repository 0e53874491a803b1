/*
 * Pause button: a release during Play pauses the game. CanClick and CanNotClick tint it white or
 * gray, and the static HB is set in Awake.
 */
using UnityEngine;

public class HelpButton : MonoBehaviour
{
    public static HelpButton HB;

    void Awake()
    {
        HB = this;
    }

    void ButtonUpEvent()
    {
        if (MATCHTHREE.M3.GSM3_Current == GameStateM3.Play)
        {
            RULES_MATCHTHREE.RM3.PauseGame();
        }
    }

    public void CanClick()
    {
        renderer.material.color = Color.white;
    }

    public void CanNotClick()
    {
        renderer.material.color = Color.gray;
    }
}
