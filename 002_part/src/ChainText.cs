using UnityEngine;

public class ChainText : MonoBehaviour
{
    private bool bDead;

    void OnEnable()
    {
        // Subscribed on enable and never removed, so the handler can fire after disable; bDead
        // stops a second Destroy.
        E.OnDestroyBlocksEvent += DestroyBlockEvent;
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
