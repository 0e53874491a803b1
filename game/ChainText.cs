using UnityEngine;

public class ChainText : MonoBehaviour
{
    private bool bDead;

    void OnEnable()
    {
        // Removed before it is added, so enabling again leaves one handler. It stays after
        // disable, so the handler can still fire; bDead stops a second Destroy, and OnDestroy
        // takes it off.
        E.OnDestroyBlocksEvent -= DestroyBlockEvent;
        E.OnDestroyBlocksEvent += DestroyBlockEvent;
    }

    void OnDestroy()
    {
        E.OnDestroyBlocksEvent -= DestroyBlockEvent;
    }

    private void DestroyBlockEvent()
    {
        if (!bDead)
        {
            bDead = true;
            Destroy(gameObject);
        }
    }
}
