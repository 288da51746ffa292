using System.Collections.Generic;
using UnityEngine;

namespace LorsaDex
{
	/// <summary>
	/// Apply impulse forces on child objects when enabled
	/// </summary>
	[AddComponentMenu("LorsaDex/MineWallCrumbleExplosion")]
	public class MineWallCrumbleExplosion : MonoBehaviour
	{
		#region Exposed
		/// <summary>
		/// List of explosion centers
		/// </summary>
		public List<Transform> explosionCenters = null;
		/// <summary>
		/// Parent containing all child elements with rigidbodies (need to be set manually)
		/// </summary>
		public GameObject bodyRoot = null;
		/// <summary>
		/// Force amplitude
		/// </summary>
		public float explosionStrength = 1.0f;
		#endregion
		#region MonoBehaviour
		private void OnEnable()
		{
			foreach (Transform explosionCenter in explosionCenters)
			{
				Vector2 explosionCenterPosition = explosionCenter.position;
				Rigidbody2D[] childRigidbody = bodyRoot.GetComponentsInChildren<Rigidbody2D>();
				foreach (Rigidbody2D body in childRigidbody)
				{
					Vector2 explosionNormal = (body.position - explosionCenterPosition).normalized;
					Vector2 explosionForce = explosionNormal * explosionStrength;
					body.AddForceAtPosition(explosionForce, explosionCenterPosition, ForceMode2D.Impulse);
				}
			}
		}
		#endregion
	}
}
