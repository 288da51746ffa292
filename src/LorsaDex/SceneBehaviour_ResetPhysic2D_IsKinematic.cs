/*
 * Records the Rigidbody2D's isKinematic flag at the first scene start and writes it back on each
 * later scene start.
 */
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/SceneBehaviour_ResetPhysic2D_IsKinematic")]
	public class SceneBehaviour_ResetPhysic2D_IsKinematic : SceneBehaviour
	{
		bool		isKinematic;

		Rigidbody2D	body;

		/// <summary>
		/// The body is fetched once here, before any scene start reads it.
		/// </summary>
		protected override void OnAwake()
		{
			body		= GetComponent<Rigidbody2D>();
		}

		protected override void OnStartScene()
		{
			if (FirstSceneStart)
			{
				isKinematic			= body.isKinematic;
			}
			else
			{
				body.isKinematic			= isKinematic;
			}
		}
	}
}
