/*
 * Tests AudioManager's pool of AudioSources, SoundManager's sound assets, sound sequences, and two
 * components that play a clip on their own source. Clips are built at 1000 samples per second, so
 * a clip's length in seconds is its sample count over 1000. EngineHost advances time so that
 * delays, pitches and clip ends can be checked.
 */
using System.Collections.Generic;
using System.Linq;
using UniAudio;

namespace Game.Tests
{
	public class AudioTests : GameTestBase
	{
		static AudioClip Clip(string name, float seconds)
		{
			// For example, 2 seconds gives 2000 samples at 1000 Hz, a clip two seconds long.
			return AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false);
		}

		static SoundSequenceAsset Sequence(ESoundSequenceType type, float volume, float pitch, params AudioClip[] clips)
		{
			var asset = ScriptableObject.CreateInstance<SoundSequenceAsset>();
			asset.soundSequence.sequenceType = type;
			asset.soundSequence.volume = volume;
			asset.soundSequence.pitch = pitch;
			asset.soundSequence.clips.AddRange(clips);
			return asset;
		}

		/// <summary>
		/// The pool is the set of AudioSources that the manager adds to its own object.
		/// </summary>
		static AudioSource[] Pool(AudioManager manager)
		{
			return manager.GetComponents<AudioSource>();
		}

		[Fact]
		public void J23_AudioManagerPlaysClipsSoundAssetsAndDelayedClips()
		{
			var go = new GameObject("Audio");
			var manager = go.AddComponent<AudioManager>();
			var sounds = go.AddComponent<SoundManager>();
			sounds.soundAudioSource = Make<AudioSource>("Voice");
			var ding = Clip("ding", 1f);
			var dong = Clip("dong", 2f);
			sounds.successSound = Sequence(ESoundSequenceType.Sequential, 0.8f, 1.5f, ding, dong);
			sounds.failureSound = Sequence(ESoundSequenceType.Sequential, 1f, 1f, dong);
			// A frame passes before AudioManager.Instance and SoundManager.Instance are used.
			EngineHost.Frame();

			AudioManager.Instance.PlaySound(ding, 0.5f);
			AudioManager.Instance.PlaySound(dong, 1f, 1f);
			// The success sound is the first clip of its sequence, ding, played at the asset's
			// volume of 0.8 and pitch of 1.5.
			SoundManager.Instance.PlaySuccessSound();
			var pool = Pool(manager);
			Assert.Equal(3, pool.Length);
			Assert.Same(ding, pool[0].clip);
			Assert.Equal(0.5f, pool[0].volume);
			Assert.Same(dong, pool[1].clip);
			Assert.Same(ding, pool[2].clip);
			Assert.Equal(0.8f, pool[2].volume);
			Assert.Equal(1.5f, pool[2].pitch);
			Assert.True(pool.All(s => s.isPlaying));

			// The delayed clip waits its second; the success sound at pitch 1.5 ends before the plain one.
			EngineHost.RunFor(0.8f);
			// At a pitch of 1.5, the one-second ding ends after about 0.67 s, so by 0.8 s pool[2]
			// has stopped while pool[0], at pitch 1, still plays.
			Assert.Equal(0f, pool[1].time);
			Assert.False(pool[2].isPlaying);
			Assert.True(pool[0].isPlaying);
			EngineHost.RunFor(0.5f);
			// At 1.3 s the delayed dong has played for about 0.3 s, and the plain ding ended at 1
			// s.
			Assert.True(pool[1].time > 0.2f);
			Assert.False(pool[0].isPlaying);

			// Free sources are reused: the next success sound is the sequence's second clip.
			SoundManager.Instance.PlaySuccessSound();
			SoundManager.Instance.PlayFailureSound();
			// The sources that pool[0] and pool[2] held are free now, so no new source is added.
			// The failure sound plays dong at pitch 1.
			Assert.Equal(3, Pool(manager).Length);
			Assert.Same(dong, pool[0].clip);
			Assert.Same(dong, pool[2].clip);
			Assert.Equal(1f, pool[2].pitch);

			// Set-and-play loops on the caller's source.
			var music = Make<AudioSource>("Music");
			AudioManager.Instance.SetAndPlaySound(music, ding, 0.3f, true, 1f);
			// The clip lasts one second, so after 2.5 s only looping keeps it playing.
			EngineHost.RunFor(2.5f);
			Assert.True(music.isPlaying);
			Assert.Equal(0.3f, music.volume);

			// The sound manager's own source plays its clips; muted, it plays none.
			SoundManager.Instance.PlaySound(ding, 1f);
			Assert.True(sounds.soundAudioSource.isPlaying);
			// This waits for the one-second ding to end, so that the checks below do not see the
			// earlier play.
			EngineHost.RunFor(1.1f);
			SoundManager.Instance.Mute = true;
			Assert.True(sounds.soundAudioSource.mute);
			SoundManager.Instance.PlaySound(ding);
			SoundManager.Instance.PlaySound(ding, 1f, 0.5f);
			// While muted, even the clip delayed by 0.5 s never starts.
			EngineHost.RunFor(0.6f);
			Assert.False(sounds.soundAudioSource.isPlaying);
			SoundManager.Instance.Mute = false;
			SoundManager.Instance.PlaySound(ding, 1f, 0.5f);
			// Unmuted, the delayed clip waits its 0.5 s before it plays.
			Assert.False(sounds.soundAudioSource.isPlaying);
			EngineHost.RunFor(0.6f);
			Assert.True(sounds.soundAudioSource.isPlaying);
		}

		[Fact]
		public void PoolTakesSourcesOverInTurnAndSequencesShuffle()
		{
			var manager = Make<AudioManager>("Audio");
			// All four clips last five seconds, so none frees a source. With two sources they are
			// taken over in turn: a and then c on the first, b and then d on the second.
			manager.audioSourcePoolSize = 2;
			var clips = new[] { Clip("a", 5f), Clip("b", 5f), Clip("c", 5f), Clip("d", 5f) };
			foreach (var clip in clips)
				manager.PlaySound(clip, 1f);
			var pool = Pool(manager);
			Assert.Equal(2, pool.Length);
			Assert.Same(clips[2], pool[0].clip);
			Assert.Same(clips[3], pool[1].clip);

			// A shuffled sequence gives every clip once per round.
			var shuffled = Sequence(ESoundSequenceType.Shuffle, 1f, 1f, clips);
			// Each round of four draws must give four different clips, over three rounds.
			for (int round = 0; round < 3; round++)
			{
				var played = new HashSet<AudioClip>();
				for (int i = 0; i < clips.Length; i++)
					played.Add(shuffled.Sound.NextPlaySoundCommand.clip);
				Assert.Equal(clips.Length, played.Count);
			}
			var random = Sequence(ESoundSequenceType.Random, 1f, 1f, clips);
			for (int i = 0; i < 20; i++)
				Assert.Contains(random.Sound.NextPlaySoundCommand.clip, clips);
			// A sequence with no clips gives a null clip.
			Assert.Null(Sequence(ESoundSequenceType.Sequential, 1f, 1f).Sound.NextPlaySoundCommand.clip);
		}

		[Fact]
		public void AnimatedAndPhysicSoundsPlayOnTheirSources()
		{
			Make<AudioManager>("Audio");
			var clip = Clip("thud", 1f);

			// Animated: the animated flag plays the clip once while it stays raised.
			var animated = Make<AudioSource>("Door").gameObject.AddComponent<Animated_PlaySound>();
			animated.sound = clip;
			// At pitch 2 the one-second clip ends in 0.5 s. The flag stays raised, but the clip
			// does not play again.
			animated.pitch = 2f;
			var source = animated.GetComponent<AudioSource>();
			animated.playSound = true;
			EngineHost.Frame();
			Assert.True(source.isPlaying);
			Assert.Equal(2f, source.pitch);
			EngineHost.RunFor(0.6f);
			Assert.False(source.isPlaying);
			// The flag is lowered and raised again with setAndPlay, and the clip is then assigned
			// to the source.
			animated.playSound = false;
			EngineHost.Frame();
			animated.setAndPlay = true;
			animated.playSound = true;
			EngineHost.Frame();
			Assert.Same(clip, source.clip);
			Assert.True(source.isPlaying);

			// Physic: a hit's volume grows with the body's speed, its pitch with the object's scale.
			var go = new GameObject("Rock");
			go.transform.localScale = new Vector3(1f, 1.5f, 1f);
			var rockSource = go.AddComponent<AudioSource>();
			var body = go.AddComponent<Rigidbody2D>();
			// With no gravity the body keeps its velocity of (3, 4), a speed of 5.
			body.gravityScale = 0f;
			var physic = go.AddComponent<Physic_PlaySound>();
			physic.sound = clip;
			physic.scaleMin = 1f;
			physic.scaleMax = 2f;
			physic.pitchMin = 1f;
			physic.pitchMax = 0.5f;
			physic.setAndPlay = true;
			physic.playOnlyOnce = true;
			body.velocity = new Vector2(3f, 4f);
			go.SendMessage("OnCollisionEnter2D");
			Assert.Equal(0.5f, rockSource.volume);
			// A scale of 1.5 lies halfway from scaleMin 1 to scaleMax 2, so the pitch is halfway
			// from pitchMin 1 to pitchMax 0.5, which is 0.75.
			Assert.Equal(0.75f, rockSource.pitch);
			Assert.True(rockSource.isPlaying);
			rockSource.Stop();
			// With playOnlyOnce, a second hit plays nothing.
			go.SendMessage("OnCollisionEnter2D");
			Assert.False(rockSource.isPlaying);
		}
	}
}
