/*
 * Nudges an object away from a force point each time E.OnForcePushEvent fires, then returns it to
 * rest. Push finds the direction to the source and a distance normalised by 16. It turns that
 * distance into amplitude and speed through acDistStrength, which is replaced by the game-balance
 * curve when one exists. FixedUpdate plays acEffectDist over time and resets once timer passes 3.
 * Blocks in a chain ignore pushes, and the subscription lasts only while the component is enabled.
 */
using UnityEngine;

public class ForcePush : MonoBehaviour
{
    public Transform _transform;
    public Block block;
    public Vector3 v3Force;
    public AnimationCurve acEffectDist;
    public AnimationCurve acDistStrength;
    public float timer;
    float fHighestDist = 16;
    public float fDistMultiplier;
    public float fTimeMultiplier;
    Vector2 vector;
    public bool bPush;
    public float fDist;
    Vector3 v3InitialPosition;
    // Use this for initialization
    void Start()
    {
        _transform = transform;
        v3InitialPosition = _transform.localPosition;
    }

    void OnEnable()
    {
        E.OnForcePushEvent += Push;
    }

    void OnDisable()
    {
        E.OnForcePushEvent -= Push;
    }

    public void Push(Vector3 v3, float strength)
    {
        if (!block.bChain)
        {
            v3Force = v3;

            vector = new Vector2(v3Force.x, v3Force.y) - new Vector2(_transform.position.x, _transform.position.y);
            fDist = Vector2.Distance(v3, _transform.position);
            // For example, a source 8 units away gives 0.5; with strength 2, the curve is sampled
            // at 0.25.
            fDist = fDist / fHighestDist;

            if (GameBalance_MATCHTHREE.GBM3 != null)
            {
                acDistStrength = GameBalance_MATCHTHREE.GBM3.acCurve;
            }

            fDistMultiplier = (acDistStrength.Evaluate(fDist / strength));
            fTimeMultiplier = (acDistStrength.Evaluate(fDist / strength));

            timer = 0;
            bPush = true;
        }
    }

    void GetNormalizedDist()
    {

    }

    void FixedUpdate()
    {
        if (bPush)
        {
            float fDistFromOrigin = acEffectDist.Evaluate(timer) * fDistMultiplier;
            // Dividing by fTimeMultiplier means a smaller curve value makes the timer run faster,
            // so the push ends sooner.
            timer += (Time.deltaTime / fTimeMultiplier);

            _transform.localPosition = new Vector3(-(vector.normalized.x), -(vector.normalized.y), 0) * fDistFromOrigin;
            if (timer > 3)
            {
                timer = 0;
                bPush = false;
                _transform.localPosition = v3InitialPosition;
            }
        }
    }
}
