/*
 * Destroys its own object fDieTime seconds after Start runs.
 */
using UnityEngine;

public class DieAfterBirth : MonoBehaviour
{
    public float fDieTime;
    // Use this for initialization
    void Start()
    {
        Invoke("Die", fDieTime);
    }

    void Die()
    {
        Destroy(gameObject);
    }
}
