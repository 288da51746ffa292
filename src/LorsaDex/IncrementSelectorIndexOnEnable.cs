/*
 * Steps a sibling ActivationSelector's SelectedIndex forward by one on every re-enable, starting
 * from 0.
 */
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/IncrementSelectorIndexOnEnable")]
	public class IncrementSelectorIndexOnEnable : MonoBehaviour
	{
		private selsavio.ActivationSelector	selector;
		private bool firstActivation						= true;

		void Awake()
		{
			if (Application.isPlaying == false)
				return;
			
			selector					= GetComponent<selsavio.ActivationSelector>();
			selector.SelectedIndex		= 0;
		}

		void OnEnable()
		{
			// Unity runs Awake before the first OnEnable, so the first enable keeps index 0 and
			// only later ones increment.
			if (firstActivation)
				firstActivation		= false;
			else
				selector.SelectedIndex++;
		}
	}
}
