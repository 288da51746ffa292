/*
 * On assembly, sets an activation group to the activate value, either immediately or after delay
 * seconds. At Awake it can set the group to the opposite state, to on or to off, or leave it
 * alone.
 */
using UnityEngine;

namespace LorsaDex {
	[AddComponentMenu("LorsaDex/OnAssemble_Activate")]
	public class OnAssemble_Activate : OnAssembleBase {

		public selsavio.ActivationGroup activationGroup;

		public float delay = 0f;

		public bool activate = true;

		public enum EStartActivation{
			DoNothing,
			OppositeActivationAtStart,
			DeactivateAtStart,
			ActivateAtStart
		}
		
		public EStartActivation activationAtStart = EStartActivation.OppositeActivationAtStart;

		
		void Awake()
		{
			// DoNothing has no case, so the group keeps its scene state.
			switch (activationAtStart) {
			case EStartActivation.OppositeActivationAtStart:
				Activate (!activate);
				break;
			case EStartActivation.ActivateAtStart:
				Activate (true);
				break;
			case EStartActivation.DeactivateAtStart:
				Activate (false);
				break;
			}
		}
		
		
		protected override void OnAssemble ()
		{
			if(delay <= 0f)
			{
				UpdateActivation();
			}else{
				// Invoke finds the method by its name string, so renaming UpdateActivation would
				// quietly stop the delayed path.
				Invoke("UpdateActivation",delay);
			}
		}
		
		void Activate(bool activate) {
			activationGroup.Activate(activate, null);
		}
		
		void UpdateActivation() {
            activationGroup.Activate(activate, null);
		}
	}
}
