using UnityEngine;

public class EndlessMode : MonoBehaviour
{
    /// <summary>
    /// EM is declared here but no code shown assigns it.
    /// </summary>
    public static EndlessMode EM;
    public EndlessMode()
    {

    }
}
