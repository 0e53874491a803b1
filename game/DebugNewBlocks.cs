/*
 * On release, reorders board columns and switches the game to the Fall state.
 */
using UnityEngine;

public class DebugNewBlocks : MonoBehaviour
{
    void ButtonUpEvent()
    {
        print("ButtonUpEvent() SpawnBlocks");
        MATCHTHREE.M3.ReOrderColumns();
        MATCHTHREE.M3.ChangeState(GameStateM3.Fall, 1);
    }
}
