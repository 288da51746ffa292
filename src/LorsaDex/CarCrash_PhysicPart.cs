/*
 * Keeps a 2D rigidbody kinematic while an animation moves it, then hands it to physics with a
 * starting velocity. When record is set, that velocity is the average linear and angular speed
 * measured between the begin and end calls; otherwise it is the values set on the component. The
 * begin call must come before the end call for the measurement to mean anything.
 */
using UnityEngine;
using selsavio;

namespace LorsaDex
{
    [AddComponentMenu("LorsaDex/CarCrash_PhysicPart")]
    public class CarCrash_PhysicPart : MonoBehaviour
    {
        public bool record;
        public Vector2 velocity;
        public float angularVelocity;

        Rigidbody2D body;

        Vector2 positionBegin;
        float angleBegin;
        float timeBegin;

        Vector2 positionEnd;
        float angleEnd;
        float timeEnd;

        public void OnEndCrashAnimation()
        {
            if (record)
            {
                positionEnd = transform.position;
                angleEnd = transform.eulerAngles.z;
                timeEnd = Time.time;
                // Example: moving 2 units in 0.5 seconds gives a velocity of 4. If no time has
                // passed, the earlier velocity and angularVelocity are kept and nothing is
                // divided.
                float deltaTime = timeEnd - timeBegin;
                if (deltaTime > 0)
                {
                    velocity = (positionEnd - positionBegin) / deltaTime;
                    angularVelocity = Angle2DUtility.DistanceBetweenAngleSigned(angleBegin, angleEnd) / deltaTime;
                }
            }
            body.isKinematic = false;
            body.velocity = velocity;
            body.angularVelocity = angularVelocity;
        }

        public void OnBeginCrashAnimation()
        {
            if (record)
            {
                positionBegin = transform.position;
                angleBegin = transform.eulerAngles.z;
                timeBegin = Time.time;
            }
        }

        void Awake()
        {
            body = GetComponent<Rigidbody2D>();
            // The animation, not physics, drives the part until OnEndCrashAnimation clears this
            // flag.
            body.isKinematic = true;
        }
    }
}
