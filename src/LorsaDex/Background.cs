/*
 * Exposes the Renderer of the most recently enabled Background through a static Instance. On
 * disable, Instance is cleared only if it still points at this object.
 */
using UnityEngine;

namespace LorsaDex {
	[AddComponentMenu("LorsaDex/Background")]

	[ExecuteInEditMode]

	public class Background : MonoBehaviour {

		Renderer rendererComponent;
		public Renderer Renderer { get { return rendererComponent; } }

		public GameObject layerOverride;

		static Background instance;

		public static Background Instance
		{
			get { return instance; }
		}


		void Awake () {
			rendererComponent = GetComponent<Renderer>();
		}

		void OnEnable()
		{
			instance = this;
		}

		void OnDisable()
		{
			if (instance == this)
			{
				instance = null;
			}
		}
	}
}
