/*
 * Holds level-select flags and caches RULES_MATCHTHREE.RM3 in Start; its release handler has an
 * empty body.
 */
using UnityEngine;

public class LevelSelect_MATCHTHREE : MonoBehaviour
{
    public bool bEndless;
    public bool bReplay;
    public bool bNextLevel;
    public RULES_MATCHTHREE RM3;

    void Start()
    {
        RM3 = RULES_MATCHTHREE.RM3;
    }

    void ButtonUpEvent()
    {
    }
}
