/*
 * Fades the material's _TintColor from cStart to cEnd over one second of enabled rendering; Lerp
 * then holds cEnd, and fTimer is never reset.
 */
using UnityEngine;

public class GemFlare : MonoBehaviour
{
    public Color cStart;
    public Color cEnd;

    public float fTimer;

    void Update()
    {
        if (renderer.enabled)
        {
            fTimer += Time.deltaTime;
            renderer.material.SetColor("_TintColor", Color.Lerp(cStart, cEnd, fTimer));
        }
    }
}
