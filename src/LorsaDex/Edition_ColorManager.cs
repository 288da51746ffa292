/*
 * Holds named color entries, each of which pushes one color onto a list of materials and a list of
 * ColorAsset objects, in edit mode as well as in play mode.
 */
using System.Collections.Generic;
using UnityEngine;

namespace LorsaDex
{
	[ExecuteInEditMode]
	[AddComponentMenu("LorsaDex/Edition_ColorManager")]
	public class Edition_ColorManager : MonoBehaviour
	{
		[System.Serializable]
		public class ColorParameters
		{
			public string name;
			public Color color;
			public List<Material> materials;
			public List<ColorAsset> colorAssets;

			[HideInInspector]
			[SerializeField]
			private Color lastColorApplied;

			/// <summary>
			/// Does nothing if the color equals the last one applied, unless forceUpdate is true.
			/// Null entries are skipped, and materials receive the color through their _Color
			/// property.
			/// </summary>
			public void UpdateAssetsColor(bool forceUpdate)
			{
				if (!forceUpdate && lastColorApplied == color)
					return;
				forceUpdate = false;
				for (int i = 0; i < this.materials.Count; i++)
				{
					Material material = this.materials[i];
					if (material == null)
						continue;
					material.SetColor("_Color", color);
				}
				for (int j = 0; j < this.colorAssets.Count; j++)
				{
					ColorAsset asset = this.colorAssets[j];
					if (asset == null)
						continue;
					asset.color = color;
				}
				lastColorApplied = color;
			}
		}

		public List<ColorParameters> parameters = new List<ColorParameters>();

		[SerializeField]
		private bool forceUpdate;
	}
}
