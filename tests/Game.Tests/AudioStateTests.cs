/*
 * Tests how the game's audio follows chapter and menu launches, through the audio snapshot names
 * and transition times that EngineHost reports and the global AudioSources that
 * GlobalAudioSourceManager owns. Each test boots the game, fills the manager with global sources,
 * plays the boot transition, and then drives SceneController.
 */
using System.Linq;
using Player;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using static Game.Tests.ChapterScene;

namespace Game.Tests
{
	public class AudioStateTests : GameTestBase
	{
		// The boot's global sources, handed to the manager as the scene's serialized field would.
		static AudioSource[] GlobalSources(int count)
		{
			var go = new GameObject("GlobalAudio");
			go.SetActive(false);
			var sources = Enumerable.Range(0, count).Select(i => go.AddComponent<AudioSource>()).ToArray();
			var manager = go.AddComponent<GlobalAudioSourceManager>();
			// The object is activated only after the field is filled, so the manager starts with
			// its sources already set.
			Set(manager, "audioSources", sources);
			go.SetActive(true);
			return sources;
		}

		/// <summary>
		/// 441000 samples of one channel at 44100 Hz make a clip ten seconds long, which outlasts
		/// every fade these tests wait through.
		/// </summary>
		static AudioClip Clip(string name) { return AudioClip.Create(name, 441000, 1, 44100, false); }

		[Fact]
		public void J24_ChapterSoundsFadeInAndTheMenuCrossFadeClearsTheGlobalSources()
		{
			GameHost.Boot();
			var globals = GlobalSources(2);
			var ambience = Clip("ambience");
			AudioSource local = null;
			// The forest scene gets a global ambience, played through the fade controller, and a
			// local looping source at half volume; both fade over every step.
			SceneManager.sceneLoaded += (scene, mode) =>
			{
				if (scene.name != "[11]Forest_Path")
					return;
				var steps = scene.GetRootGameObjects().First(root => root.name == "Chapter").transform;
				var global = Make<AudioSourceFadeController>("Ambience", steps);
				global.globalAudioSource.clip = ambience;
				global.gameObject.AddComponent<StepBehaviour_Fade>().range = StepBehaviour_ActivityBase.Range.All;
				local = Make<AudioSource>("Birds", steps);
				local.clip = Clip("birds");
				local.loop = true;
				local.volume = 0.5f;
				local.gameObject.AddComponent<StepBehaviour_Fade>().range = StepBehaviour_ActivityBase.Range.All;
			};
			EngineHost.Frames(3);
			GameHost.PlayTransition();
			var controller = SceneController.Instance;

			controller.LaunchChapter(2, 0);
			Assert.Equal("Chapter", EngineHost.CurrentAudioSnapshot.name);
			Assert.Equal(2f, EngineHost.AudioSnapshotTransitionTime);
			GameHost.PlayTransition();
			GameHost.PlayInterlude();
			Assert.Same(ambience, globals[0].clip);
			// The interlude hands the ambience clip to the first global source, but the source is
			// not enabled yet.
			Assert.False(globals[0].enabled);
			// After 4.1 seconds the global source plays at full volume and the local one has faded
			// back in to its own 0.5.
			EngineHost.RunFor(4.1f);
			Assert.True(globals[0].isPlaying);
			Assert.Equal(1f, globals[0].volume);
			Assert.True(local.isPlaying);
			Assert.Equal(0.5f, local.volume);

			var begun = 0;
			System.Action count = () => ++begun;
			AudioStateManager.onBeginMenuAudio += count;
			controller.LaunchMenu();
			Assert.Equal("Menu", EngineHost.CurrentAudioSnapshot.name);
			// The menu audio begins only after about two seconds: not at 1.9 s, but by 2.1 s. Only
			// then are the global sources disabled and their clip dropped.
			EngineHost.RunFor(1.9f);
			Assert.Equal(0, begun);
			Assert.Same(ambience, globals[0].clip);
			EngineHost.RunFor(0.2f);
			Assert.Equal(1, begun);
			Assert.All(globals, source => Assert.False(source.enabled));
			Assert.Null(globals[0].clip);
			// The event is static, so the handler is removed here or it would outlive this test.
			AudioStateManager.onBeginMenuAudio -= count;
		}

		[Fact]
		public void RestartingOrSkippingAChapterFadesOutThenInWithoutClearingTheGlobalSources()
		{
			GameHost.Boot();
			var globals = GlobalSources(1);
			globals[0].clip = Clip("ambience");
			EngineHost.Frames(3);
			GameHost.PlayTransition();
			var controller = SceneController.Instance;
			controller.LaunchChapter(2, 2);
			GameHost.PlayTransition();

			// A reload goes to the Menu snapshot over one second, then back to Chapter. The global
			// clip is kept and the source is enabled again.
			controller.ReloadChapter();
			Assert.Equal("Menu", EngineHost.CurrentAudioSnapshot.name);
			Assert.Equal(1f, EngineHost.AudioSnapshotTransitionTime);
			EngineHost.RunFor(1.2f);
			Assert.Equal("Chapter", EngineHost.CurrentAudioSnapshot.name);
			EngineHost.RunFor(3f);
			Assert.NotNull(globals[0].clip);
			Assert.True(globals[0].enabled);
		}
	}
}
