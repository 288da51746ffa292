/*
 * Scrubs the paused body animation by how long the containee shape has stayed inside the container
 * shape. After ProtectDuration of accumulated time, it requests the next step once and lets the
 * animation play on.
 */
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/Umbrella_ProtectBody")]
	public class Umbrella_ProtectBody : MonoBehaviour
	{
		public selsavio.gkShapeBase containee;
		public selsavio.gkShapeBase container;
		public Animator bodyAnimator;

		public float protectDurationOffset;
		public float nextStepDelay;

		float protectAnimationDuration;

		float protectTime;
		bool protectComplete;

		public float ProtectDuration { get { return protectDurationOffset + protectAnimationDuration; } }

		void Awake()
		{
			protectAnimationDuration = bodyAnimator.GetCurrentAnimatorStateInfo(0).length;
			bodyAnimator.speed = 0;
		}

		void Update ()
		{
			if (protectComplete)
				return;
			if (container.Contains(containee))
			{
				protectTime += Time.deltaTime;
				if (protectTime >= ProtectDuration)
				{
					protectComplete = true;
					StepController.Instance.NextStep(nextStepDelay);
					bodyAnimator.speed = 1;
				}
			}
			else
			{
				// Outside the container, the timer first drops to the clip length, losing any
				// offset time, and then counts down to 0. With a 1 s clip and 0.5 s offset,
				// leaving at 1.4 s resumes from 1 s.
				if (protectTime >= protectAnimationDuration)
				{
					protectTime = protectAnimationDuration;
				}
				protectTime -= Time.deltaTime;
				if (protectTime <= 0)
				{
					protectTime = 0;
				}
			}
			bodyAnimator.Play(0, 0, Mathf.Clamp(protectTime, 0, protectAnimationDuration) / protectAnimationDuration);
		}
	}
}
