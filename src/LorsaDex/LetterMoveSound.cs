/*
 * Drives a looping AudioSource whose volume and pitch follow how fast the object moves. Awake
 * builds the source and reads the shared properties from LetterSoundManager.Instance, so that
 * manager must already exist. Start applies the spatial settings and an area-based pitch offset,
 * and OnEnable restarts playback at zero volume. Each LateUpdate measures speed, eases volume and
 * pitch toward targets that are only nonzero while Active, and registers the source with
 * SoundNormaliser.
 */
using UnityEngine;


namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/LetterMoveSound")]
	public class LetterMoveSound : LetterBehaviourBase
	{
		public AudioSource audioSourceComponent = null;		
		public float debug_velocity = 0;
		
		float currentVolumeSmoothVelocity = 0;
		float currentPitchSmoothVelocity = 0;
		
		Vector2 lastPosition = Vector2.zero;
		
		
		
		public float area = 1;
		public float pitchOffset = 0;
		
		LetterMoveSoundProperties properties;
		
        public float volumeScale;

		
		bool firstUpdate = true;
		
		bool active= false;
		public bool Active
		{
			get { return active ; }
			set { 
				active = value;
			}
		}
		
		float dynamicPitchOffset = 0;

		float Velocity
		{
			get{
				return 0;
			}
		}


		/// <summary>
		/// Awake runs inside AddComponent on an active object, but area is first read in Start.
		/// Area and volumeScale therefore still take effect when they are set right after
		/// AddComponent.
		/// </summary>
		public static LetterMoveSound CreateLetterMoveSound(GameObject gameObject, float area, float volumeScale = 1f)
		{
			LetterMoveSound letterMoveSound = gameObject.AddComponent<LetterMoveSound>();
			letterMoveSound.area = area;
			letterMoveSound.volumeScale = volumeScale;
			
			return letterMoveSound;
		}
		
		
		void Awake()
		{
			// cache properties	
			properties= LetterSoundManager.Instance.move;
			
			/// sound
			audioSourceComponent = selsavio.gkComponentBuilderUtility.BuildComponent<AudioSource>("LetterAudioSource",transform);
			audioSourceComponent.loop = true;
			audioSourceComponent.clip = properties.sound;
		}
		
		void Start()
		{
			SetupAudioSource();
		}
		
		/// <summary>
		/// Starting at zero volume lets SmoothDamp fade the loop in instead of jumping. firstUpdate
		/// makes the next LateUpdate only record the position.
		/// </summary>
		void OnEnable () 
		{
			audioSourceComponent.volume = 0;
			
			audioSourceComponent.Play();
			firstUpdate = true;
		}

		void OnDisable ()
		{
			audioSourceComponent.Stop();
		}
	
	void LateUpdate ()
	{
		
		// Skipping one frame avoids a huge false velocity from a stale lastPosition, such as zero
		// or the position before the object was disabled.
		if(firstUpdate)
		{
			lastPosition = transform.position;
			
			firstUpdate = false;
			return ;
		}
			
			
		// Speed is in world units per second and uses the XY displacement only. Moving 0.2 units
		// in a 0.02 s frame gives 10.
		float velocity = (((Vector2)transform.position - lastPosition).magnitude)/Time.deltaTime;	
		lastPosition = transform.position;
		
		debug_velocity= velocity;
		
		float targetVolume = 0f;
		// When inactive, the volume target is 0 and the dynamic pitch target is pitchMin.
		float targetPitchOffset = properties.pitchMin;
		
		if(active)
		{
			// With the default range 0 to 20, a speed of 10 maps to 0.5, giving half of baseVolume
			// times volumeScale. Speeds above 20 clamp to 1.
			float i_volumeX = Mathf.Clamp01 (Mathf.InverseLerp(properties.volume_velocity_Min,properties.volume_velocity_Max , velocity));
			targetVolume = properties.baseVolume* i_volumeX * volumeScale;
			
			
			float i_pitchX = Mathf.Clamp01 (Mathf.InverseLerp(properties.pitch_velocity_Min,properties.pitch_velocity_Max , velocity));
			// The dynamic offset spans 0 to pitchMax minus pitchMin, so with the default 5 and 5
			// it stays 0.
			targetPitchOffset = Mathf.Lerp(0,properties.pitchMax - properties.pitchMin,i_pitchX);
		}
		
		audioSourceComponent.volume = Mathf.SmoothDamp(audioSourceComponent.volume,targetVolume,ref currentVolumeSmoothVelocity,properties.volume_smoothTime);
		dynamicPitchOffset= Mathf.SmoothDamp (dynamicPitchOffset,targetPitchOffset,ref currentPitchSmoothVelocity,properties.pitch_smoothTime);
		
		
		// The final pitch is pitchMin, plus the area offset from SetupAudioSource, plus the
		// smoothed dynamic offset.
		audioSourceComponent.pitch = properties.pitchMin+pitchOffset+ dynamicPitchOffset;


            // The source is passed every frame under the "LetterMoveLoop" key, with its largest
            // possible volume, baseVolume times volumeScale.
            SoundNormaliser.Instance.AddToNormalizeTrackNextFrame(audioSourceComponent, "LetterMoveLoop", properties.baseVolume * volumeScale);
	}
		
		void SetupAudioSource()
		{
			// Maps area to a pitch offset. With the defaults, an area of 0.3 or less gives +3, an
			// area of 10 or more gives -3, and 5.15 gives 0.
			float i_area = Mathf.Clamp01 (Mathf.InverseLerp(properties.pitch_areaMin,properties.pitch_areaMax,area));
			pitchOffset = Mathf.Lerp(properties.pitch_areaOffsetMin,properties.pitch_areaOffsetMax,i_area);
			
			
		 	audioSourceComponent.rolloffMode = properties.audioSourceModel.rolloffMode;
			audioSourceComponent.spatialBlend = properties.audioSourceModel.spatialBlend;
			
			audioSourceComponent.minDistance = properties.audioSourceModel.minDistance;
			audioSourceComponent.maxDistance = properties.audioSourceModel.maxDistance;
			
			audioSourceComponent.dopplerLevel = properties.audioSourceModel.dopplerLevel;
			audioSourceComponent.SetCustomCurve(AudioSourceCurveType.CustomRolloff,properties.customRolloff);
			
			
			
			// Copies the model's local offset, then overrides world z with the model's world z.
			// Depth thus matches the model whatever this object's own z is.
			audioSourceComponent.transform.localPosition = properties.audioSourceModel.transform.localPosition;
			
			Vector3 posReal = audioSourceComponent.transform.position; // the position with offset z
			
			
			posReal.z = properties.audioSourceModel.transform.position.z; // use offset Z value
			
			audioSourceComponent.transform.position = posReal;
		}
	
	
		
	}
}
