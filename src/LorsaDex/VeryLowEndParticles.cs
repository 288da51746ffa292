/*
 * On an enable while Quality.VeryLowEnd holds, halves the particle emission rate once; for
 * example, a constant rate of 20 becomes 10.
 */
using selsavio;
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/VeryLowEndParticles")]
	public class VeryLowEndParticles : MonoBehaviour
	{
		private bool	once;
		float	emissionReductionFactor	=	0.5f;

		void		OnEnable()
		{
			if (once)
				return;
			if (Quality.VeryLowEnd)
			{
				// once is set only when the reduction is applied, so later enables keep checking
				// the quality until it applies.
				once						= true;
				ParticleSystem	ps			= GetComponent<ParticleSystem>();
				var				emission	= ps.emission;
				// The rate is a struct copy, so it is assigned back to emission for the change to
				// take effect.
				var				rate		= emission.rate;
				rate.constantMin			*= emissionReductionFactor;
				rate.constantMax			*= emissionReductionFactor;
				rate.curveScalar			*= emissionReductionFactor;
				emission.rate				= rate;
			}
		}
	}
}
