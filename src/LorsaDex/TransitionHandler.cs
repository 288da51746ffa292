/*
 * One-shot callback that, once armed by Start, fires the first time Update receives a normalized
 * time at or past its threshold. Example: with threshold 0.5, updates at 0.3, 0.6 and 0.9 fire
 * once, at 0.6; calling Start re-arms it.
 */
using System;
using UnityEngine;

namespace LorsaDex
{
	/*
	 * Provide a self-use Action event at normalized time. 
	 */
	public class TransitionHandler
	{
		public float	normalizedTime;
		public Action	onNormalizedTime;

		public TransitionHandler(float normalizedTime, Action onNormalizedTime)
		{
			this.normalizedTime = normalizedTime;
			this.onNormalizedTime = onNormalizedTime;
		}
		
		bool active;
		
		public void Start()
		{
			active = true;
		}
		public void Update(float normalizedTime)
		{
			if (active == false)
				return ;
			
			if (this.normalizedTime <= normalizedTime)
			{
				active = false;
				
				if (onNormalizedTime != null)
					onNormalizedTime();
			}
		}
	}
}
