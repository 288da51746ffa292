// Stand-in for Unity's engine API (UnityEngine): not Unity's code; plain behaviour for running the game's scripts here.
// Animator without controllers or clips: it keeps its parameters (a trigger reads back through GetBool until it is reset),
// its current state (set by Play/CrossFade) and that state's normalized time, which Update(dt) and each frame advance by
// dt * speed / length. A state lasts 1 s unless the host's SetStateLength says otherwise. Animation events and
// StateMachineBehaviour callbacks come from the host.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Motion : Object
	{
	}

	public class AnimationClip : Motion
	{
	}

	public struct AnimatorStateInfo
	{
		internal int shortHash;
		internal int fullHash;
		internal float time;
		internal float stateLength;

		public int shortNameHash { get { return shortHash; } }
		public int fullPathHash { get { return fullHash; } }
		public float normalizedTime { get { return time; } }
		public float length { get { return stateLength; } }

		public bool IsName(string name)
		{
			int hash = Animator.StringToHash(name);
			return hash == shortHash || hash == fullHash;
		}
	}

	public class Animator : Behaviour
	{
		Dictionary<int, float> parameters = new Dictionary<int, float>();
		Dictionary<int, float> stateLengths = new Dictionary<int, float>();
		AnimatorStateInfo state = new AnimatorStateInfo { stateLength = 1f };

		public float speed = 1f;

		protected internal override void OnAdded()
		{
			base.OnAdded();
			parameters = new Dictionary<int, float>(parameters);
			stateLengths = new Dictionary<int, float>(stateLengths);
		}

		internal static void UpdateAll(float dt)
		{
			foreach (var animator in FindObjectsOfType<Animator>())
				animator.Update(dt);
		}

		// CRC-32 of the name, as Unity hashes state and parameter names.
		public static int StringToHash(string name)
		{
			uint crc = 0xFFFFFFFF;
			foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name))
			{
				crc ^= b;
				for (int k = 0; k < 8; ++k)
					crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
			}
			return (int)~crc;
		}

		public void SetTrigger(string name) { parameters[StringToHash(name)] = 1f; }

		public void ResetTrigger(string name) { parameters[StringToHash(name)] = 0f; }

		public void SetBool(string name, bool value) { parameters[StringToHash(name)] = value ? 1f : 0f; }

		public bool GetBool(string name) { return GetFloat(name) != 0f; }

		public void SetFloat(string name, float value) { parameters[StringToHash(name)] = value; }

		public float GetFloat(string name)
		{
			float value;
			return parameters.TryGetValue(StringToHash(name), out value) ? value : 0f;
		}

		// The length in seconds of a state (a short name or "Layer.State"), set by the host; states last 1 s otherwise.
		internal void SetStateLength(string stateName, float length)
		{
			stateLengths[StringToHash(stateName)] = length;
			if (state.IsName(stateName))
				state.stateLength = length;
		}

		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			int dot = stateName.LastIndexOf('.');
			string fullPath = dot >= 0 ? stateName : "Base Layer." + stateName;
			SetState(StringToHash(stateName.Substring(dot + 1)), StringToHash(fullPath), normalizedTime);
		}

		// A hash of 0 keeps the current state and only sets its time.
		public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			if (stateNameHash == 0)
				SetState(state.shortHash, state.fullHash, normalizedTime);
			else
				SetState(stateNameHash, stateNameHash, normalizedTime);
		}

		// No blending: the new state starts at once.
		public void CrossFade(string stateName, float transitionDuration, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			Play(stateName, layer, normalizedTime);
		}

		void SetState(int shortHash, int fullHash, float normalizedTime)
		{
			bool same = shortHash == state.shortHash && fullHash == state.fullHash;
			state.shortHash = shortHash;
			state.fullHash = fullHash;
			float length;
			if (!stateLengths.TryGetValue(fullHash, out length) && !stateLengths.TryGetValue(shortHash, out length))
				length = 1f;
			state.stateLength = length;
			if (!float.IsNegativeInfinity(normalizedTime))
				state.time = normalizedTime;
			else if (!same)
				state.time = 0f;
		}

		public void Update(float deltaTime)
		{
			if (state.stateLength > 0f)
				state.time += deltaTime * speed / state.stateLength;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			return state;
		}

		// Seconds into the current state.
		public double GetTime()
		{
			return (double)state.time * state.stateLength;
		}
	}

	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }

		public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }

		public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	// Legacy animation: states keep their speed and time; nothing advances them.
	public sealed class AnimationState
	{
		public float speed = 1f;
		public float normalizedTime;
		public bool enabled;
	}

	public sealed class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationClip clip;

		protected internal override void OnAdded()
		{
			base.OnAdded();
			states = new Dictionary<string, AnimationState>();
		}

		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(name, out s))
					states[name] = s = new AnimationState();
				return s;
			}
		}

		public bool Play()
		{
			if (clip == null)
				return false;
			this[clip.name].enabled = true;
			return true;
		}
	}
}
