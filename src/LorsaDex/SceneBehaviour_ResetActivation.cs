/*
 * Records activeSelf at the first scene start and restores it on later ones. Since the first start
 * only runs while the object is active, later starts reactivate it.
 */
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/SceneBehaviour_ResetActivation")]
	public class SceneBehaviour_ResetActivation : SceneBehaviour
	{
		bool		activationSave;

		protected override void OnStartScene()
		{
			if (FirstSceneStart)
			{
				activationSave			= gameObject.activeSelf;
			}
			else
			{
				gameObject.SetActive(activationSave);
			}
		}
	}
}
