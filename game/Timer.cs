/*
 * Repeating timer stepped in FixedUpdate: after StartKeepingTime, it fires dTimeEvent every
 * fInterval seconds, and when fDuration is positive it then counts fDuration seconds, fires
 * dTimeEventEnd and goes back to counting the interval. The owning class hooks its own methods
 * into the four delegates. PauseTime and ResumeTime only toggle bKeepTime and keep fTimer, while
 * StopKeepingTime also clears the count and the end phase.
 */
using UnityEngine;

public class Timer : MonoBehaviour
{
    public delegate void DStartKeepingTime();

    public delegate void DStopKeepingTime();

    public delegate void DTimeEvent();

    public delegate void DTimeEventEnd();

    public DStartKeepingTime dStartKeepingTime; //allows us to hook in custom functions within the class that uses this time

    public DTimeEvent dTimeEvent;

    public DTimeEventEnd dTimeEventEnd;

    public DStopKeepingTime dStopKeepingTime;

    public string sName;

    public float fTimer;

    public float fInterval;

    public float fDuration;

    public bool bKeepTime;

    public bool bWaitForTimeEventToEnd;

    public void StartKeepingTime()
    {
        // Only a fresh start zeroes fTimer; calling this while the timer is running keeps the
        // current count.
        if (!bKeepTime)
        {
            print("bKeepTime = " + bKeepTime);
            fTimer = 0f;
        }

        bKeepTime = true;

        if (dStartKeepingTime != null)
            dStartKeepingTime();
    }

    private void FixedUpdate()
    {
        if (bKeepTime)
        {
            // A zero interval stops the timer and calls dStopKeepingTime, and the step ends there.
            if (fInterval == 0f)
            {
                StopKeepingTime();
                return;
            }

            if (!bWaitForTimeEventToEnd)
            {
                fTimer += Time.deltaTime;

                // With fInterval 2 and fDuration 1, the event fires at about 2s, the end about 1s
                // later, and the next event about 2s after that.
                if (fTimer >= fInterval)
                {
                    if (fDuration > 0f)
                        bWaitForTimeEventToEnd = true;

                    fTimer = 0f;

                    if (dTimeEvent != null)
                        dTimeEvent();
                }
            }

            // The end phase starts in the same step the event fired, so its count already includes
            // that step's deltaTime.
            if (bWaitForTimeEventToEnd)
            {
                fTimer += Time.deltaTime;

                if (fTimer >= fDuration)
                {
                    bWaitForTimeEventToEnd = false;

                    fTimer = 0f;

                    if (dTimeEventEnd != null)
                        dTimeEventEnd();
                }
            }
        }
    }

    public void PauseTime()
    {
        bKeepTime = false;
    }

    public void ResumeTime()
    {
        bKeepTime = true;
    }

    public void StopKeepingTime()
    {
        bKeepTime = false;
        fTimer = 0f;
        bWaitForTimeEventToEnd = false;

        if (dStopKeepingTime != null)
            dStopKeepingTime();
    }
}
