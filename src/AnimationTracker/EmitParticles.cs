/*
 * Plays the attached ParticleSystem once each time the trigger flips from false to true; a flip
 * back to false only rearms it.
 */
using UnityEngine;
using selsavio;

namespace AnimationTracker
{
	[ExecuteInEditMode]
	[AddComponentMenu("AnimationTracker/" + "EmitParticles")]
	public class EmitParticles : MonoBehaviour {
		public bool trigger = false;
		bool lastTrigger = false;

		void OnStartLevel(bool firstStart)
		{
		RuntimeRestart();
		}
		
		/// <summary>
		/// Clearing lastTrigger lets a trigger that is still held true fire again on the next
		/// frame.
		/// </summary>
		public void RuntimeRestart()
		{
			lastTrigger = false;
		}
		
		void LateUpdate () {
			if (gkTime.Paused)
			{
				return;
			}
			if (lastTrigger != trigger)
			{
				lastTrigger = trigger;
				if (trigger)
				{
					Emit();
				}

			}
			
		}
		void Emit()
		{
			GetComponent<ParticleSystem>().Play();
		}
	}

}
