/*
 * Declares a static EM field and an empty constructor; nothing here assigns EM.
 */
using UnityEngine;

public class EndlessMode : MonoBehaviour
{
    public static EndlessMode EM;
    public EndlessMode()
    {

    }
}
