/*
 * Base for components that need the StepController above them; it is looked up once in Awake on
 * this object and its parents.
 */
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/StepControllerUser")]
	public abstract class StepControllerUser : MonoBehaviour
	{
		void Awake()
		{
			stepController = GetComponentInParent<StepController>();
		}
		StepController	stepController;
		public StepController	StepController { get { return stepController; } }
	}
}
