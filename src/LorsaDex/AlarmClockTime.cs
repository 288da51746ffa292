/*
 * Holds the clock time as a serialized float that hands write and the puzzle controller reads,
 * with no clamping or wrapping in the setter.
 */
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/AlarmClockTime")]
	public class AlarmClockTime : MonoBehaviour
	{
		[SerializeField]
		float time = 1.25f;
		
		public float Time
		{
			get
			{
				return time;
			}
			set
			{
				time = value;
			}
		}
	}
}
