/*
 * Advances to the next step once the watched scale has been Equilibrated for validationDuration
 * seconds in total. The timer is not reset when balance is lost, so balanced periods add up.
 */
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/WeighningMachineCheckEquilibrium")]
	public class WeighningMachineCheckEquilibrium : MonoBehaviour
	{
		public WeighningMachineEquilibrium equilibriumToCheck;
		public float validationDuration = 2f;

		float currentEquilibratedTime;
		bool validated;

		void LateUpdate()
		{
			if (validated)
				return;

			if (equilibriumToCheck.Equilibrated)
			{
				currentEquilibratedTime += Time.deltaTime;
				if (currentEquilibratedTime >= validationDuration)
				{
					validated = true;
					StepController.Instance.NextStep();
				}
			}
		}
	}

}
