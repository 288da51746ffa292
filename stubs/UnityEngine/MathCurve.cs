// Stand-in for Unity's engine API (UnityEngine): not Unity's code; plain behaviour for running the game's scripts here.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Keyframe
	{
		public float time { get; set; }
		public float value { get; set; }
		public float inTangent { get; set; }
		public float outTangent { get; set; }

		public Keyframe(float time, float value) : this(time, value, 0f, 0f)
		{
		}

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}
	}

	// Keys kept sorted by time; cubic Hermite between keys, held flat before the first and after the last.
	public class AnimationCurve
	{
		readonly List<Keyframe> list = new List<Keyframe>();

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys;
		}

		public AnimationCurve()
		{
		}

		public Keyframe[] keys
		{
			get { return list.ToArray(); }
			set
			{
				list.Clear();
				if (value == null)
					return;
				list.AddRange(value);
				list.Sort((a, b) => a.time.CompareTo(b.time));
			}
		}

		public int length { get { return list.Count; } }
		public Keyframe this[int index] { get { return list[index]; } }

		// Index of the new key, or -1 when a key already has that time.
		public int AddKey(Keyframe key)
		{
			int i = 0;
			while (i < list.Count && list[i].time < key.time)
				i++;
			if (i < list.Count && list[i].time == key.time)
				return -1;
			list.Insert(i, key);
			return i;
		}

		// The new key gets a smooth tangent: the mean of the slopes to its neighbours.
		public int AddKey(float time, float value)
		{
			int i = AddKey(new Keyframe(time, value));
			if (i < 0)
				return i;
			float slope = 0f;
			int n = 0;
			if (i > 0)
			{
				slope += (value - list[i - 1].value) / (time - list[i - 1].time);
				n++;
			}
			if (i < list.Count - 1)
			{
				slope += (list[i + 1].value - value) / (list[i + 1].time - time);
				n++;
			}
			if (n > 0)
				list[i] = new Keyframe(time, value, slope / n, slope / n);
			return i;
		}

		public float Evaluate(float time)
		{
			int count = list.Count;
			if (count == 0)
				return 0f;
			if (time <= list[0].time)
				return list[0].value;
			if (time >= list[count - 1].time)
				return list[count - 1].value;
			int i = 1;
			while (list[i].time < time)
				i++;
			Keyframe k0 = list[i - 1], k1 = list[i];
			float dt = k1.time - k0.time;
			if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent))
				return k0.value;
			float s = (time - k0.time) / dt;
			float s2 = s * s, s3 = s2 * s;
			return (2f * s3 - 3f * s2 + 1f) * k0.value + (s3 - 2f * s2 + s) * k0.outTangent * dt
				+ (-2f * s3 + 3f * s2) * k1.value + (s3 - s2) * k1.inTangent * dt;
		}
	}
}
