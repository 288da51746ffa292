/*
 * Holds a time value that its setter keeps within timeMin and timeMax, and reports it as a 0-to-1
 * fraction of that range.
 */
using UnityEngine;

namespace LorsaDex
{
    [AddComponentMenu("LorsaDex/ClockTime")]
    public class ClockTime : MonoBehaviour
    {
        public float timeMin = 0f;
        [SerializeField]
        float time = 1.25f;
        public float timeMax = 6f;

        public float Time{get {return time;} set
        {
            // Example with the range 0 to 6: setting 7 stores 6, and a time of 1.25 gives a
            // NormalizedTime of about 0.21.
            float clampTime = Mathf.Clamp(value, timeMin, timeMax);
            if (clampTime != time)
                time = clampTime;
        }}

        public float NormalizedTime
        {
            get { return Mathf.InverseLerp(timeMin, timeMax, time); }
        }
    }
}
