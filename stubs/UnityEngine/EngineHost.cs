// Stand-in for Unity's engine API: the host's part, the one addition to Unity's API. Not Unity's code.
// The example and the tests play the engine's and the device's part through it: frames, input, screen, platform, language.
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class EngineHost
	{
		// Advances one frame of deltaTime seconds: starts, fixed steps, updates, invokes, coroutines, animators, destruction.
		public static void Frame(float deltaTime = 1f / 60f) { Engine.Frame(deltaTime); }

		public static void Frames(int count, float deltaTime = 1f / 60f)
		{
			for (int i = 0; i < count; ++i)
				Engine.Frame(deltaTime);
		}

		// Runs frames until the given time has passed.
		public static void RunFor(float seconds, float deltaTime = 1f / 60f)
		{
			var end = Time.time + seconds;
			while (Time.time < end - 1e-5f)
				Engine.Frame(deltaTime);
		}

		public static void SetMouse(Vector2 position, bool leftButton)
		{
			Input.mousePosition = position;
			Input.mouseButtons[0] = leftButton;
		}

		public static void SetTouches(params Touch[] touches) { Input.touchList = touches; }

		public static void SetAxis(string name, float value) { Input.axes[name] = value; }

		public static void SetButton(string name, bool pressed) { Input.buttons[name] = pressed; }

		public static void SetAcceleration(Vector3 acceleration) { Input.acceleration = acceleration; }

		public static void SetGyro(Quaternion attitude, Vector3 gravity, Vector3 userAcceleration)
		{
			Input.gyro.attitude = attitude;
			Input.gyro.gravity = gravity;
			Input.gyro.userAcceleration = userAcceleration;
		}

		public static void SetScreen(int width, int height, float dpi)
		{
			Screen.width = width;
			Screen.height = height;
			Screen.dpi = dpi;
		}

		public static void SetPlatform(RuntimePlatform platform) { Application.platform = platform; }

		public static void SetSystemLanguage(SystemLanguage language) { Application.systemLanguage = language; }

		public static void SetEditor(bool isEditor) { Application.isEditor = isEditor; }

		public static void SetPlaying(bool isPlaying) { Application.isPlaying = isPlaying; }

		// What the engine does not simulate, the host gives or reads: a clip's length, the collision a contact message carries,
		// the audio mixer's current snapshot and transition, the calls made to Android's Java side.
		public static void SetStateLength(Animator animator, string stateName, float length) { animator.SetStateLength(stateName, length); }

		public static Collision2D Collision(Collider2D collider) { return new Collision2D(collider); }

		public static Audio.AudioMixerSnapshot CurrentAudioSnapshot { get { return Audio.AudioMixerSnapshot.current; } }

		public static float AudioSnapshotTransitionTime { get { return Audio.AudioMixerSnapshot.transitionDuration; } }

		public static System.Collections.Generic.List<string> AndroidCalls { get { return AndroidJavaObject.Calls; } }

		// Where PlayerPrefs keeps its file.
		public static string PlayerPrefsPath { get { return PlayerPrefs.path; } set { PlayerPrefs.path = value; } }

		// Destroys every object and scene, and sets time and input back to their start: a fresh run in the same process.
		public static void Reset()
		{
			Engine.Reset();
			SceneManager.Reset();
			Input.Reset();
			Time.time = Time.unscaledTime = Time.deltaTime = Time.unscaledDeltaTime = 0f;
			Time.frameCount = 0;
			Time.timeScale = 1f;
			Application.isPlaying = true;
			Application.isEditor = false;
			Application.platform = RuntimePlatform.LinuxPlayer;
			Application.systemLanguage = SystemLanguage.English;
			Application.targetFrameRate = -1;
			SetScreen(1920, 1080, 96f);
			Input.multiTouchEnabled = true;
		}
	}
}
