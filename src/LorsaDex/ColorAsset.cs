/*
 * Asset holding a color and an intensity; AmbientOverride reads only the color.
 */
using UnityEngine;

namespace LorsaDex
{
	public class ColorAsset : ScriptableObject
	{
		public Color color = Color.white;
		public float intensity = 1;
	}
}
