/*
 * Serializable delay with a helper that passes it to StepController.Instance.NextStep.
 */
using System;
using UnityEngine;

namespace LorsaDex
{
	[Serializable]
	public class NextStepProperties
	{
		public float delay = 0;
		
		public static void NextStep(NextStepProperties properties)
		{
			StepController.Instance.NextStep(properties.delay);
		}
	}
}
