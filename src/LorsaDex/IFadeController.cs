/*
 * Contract for anything whose fade alpha can be read and set.
 */
using UnityEngine;


namespace LorsaDex
{
	public interface	IFadeController
	{
		float GetAlpha();
		void SetAlpha( float value );
	}
}
