/*
 * Drives a vignette and chromatic aberration image effect from master components, each parameter
 * being a base value plus a sine oscillation. One regular master and one default master are
 * tracked statically, and each slot holds the latest enabled instance of its kind. Slave
 * components call UpdateParameters every frame to push the current values onto their own effect.
 */
using UnityEngine;
using System;
using UnityStandardAssets.ImageEffects;

namespace LorsaDex
{
[AddComponentMenu("LorsaDex/CameraFx_Controller_Master")]
[ExecuteInEditMode]
public class CameraFx_Controller_Master : MonoBehaviour 
{
    [NonSerialized]
    public bool debug_TemporaryUpdateInEditor;
    /// <summary>
    /// A value that oscillates as value + amplitude * sin(frequency * time) and stays constant when
    /// amplitude is 0. Time advances only while the application is playing, so in edit mode the
    /// oscillation is frozen.
    /// </summary>
    [Serializable]
    public class OscillingParameters_Float
    {
        public float value;
        public float variation_Amplitude;
        public float variation_Frequency;

        float currentTime;

        public OscillingParameters_Float(float value)
        {
            this.value = value;
            variation_Amplitude = 0;
            variation_Frequency = 0;
        }

        /// <summary>
        /// For example, value 0.18, amplitude 0.05 and frequency 2 at a time of 0.785 s give 0.18 +
        /// 0.05 * sin(1.57), which is about 0.23.
        /// </summary>
        public float UpdateValue(float deltaTime)
        {
            if(Application.isPlaying)
            {
                currentTime += deltaTime;
            }
            return variation_Amplitude * Mathf.Sin(variation_Frequency * currentTime) + value;
        }
    }
    [Serializable]
    public class VignetteParameters
    {
        public VignetteAndChromaticAberration.AberrationMode aberration;
        public OscillingParameters_Float vignetting = new OscillingParameters_Float(0.18f);
        public OscillingParameters_Float blurCorners = new OscillingParameters_Float(0.158f);
        public OscillingParameters_Float blurDistance = new OscillingParameters_Float(0.164f);
        public OscillingParameters_Float chromaticAberration = new OscillingParameters_Float(0.2f);
        public OscillingParameters_Float axialAberration = new OscillingParameters_Float(0.5f);
        public OscillingParameters_Float contrastDependency = new OscillingParameters_Float(0.25f);
        public OscillingParameters_Float aberrationBlurDistance = new OscillingParameters_Float(2.5f);

        /// <summary>
        /// Each call advances every parameter's clock by deltaTime. When several slaves call it in
        /// one frame, the oscillation therefore moves forward once per slave.
        /// </summary>
        public void UpdateParameters(VignetteAndChromaticAberration vignette, float deltaTime)
        {
            vignette.intensity = vignetting.UpdateValue(deltaTime);
            vignette.blur = blurCorners.UpdateValue(deltaTime);
            vignette.blurSpread = blurDistance.UpdateValue(deltaTime);
            vignette.mode = aberration;
            vignette.chromaticAberration = chromaticAberration.UpdateValue(deltaTime);
            vignette.axialAberration = axialAberration.UpdateValue(deltaTime);
            vignette.luminanceDependency = contrastDependency.UpdateValue(deltaTime);
            vignette.blurDistance = aberrationBlurDistance.UpdateValue(deltaTime);
        }
    }

    public bool isDefaultMaster;

    public VignetteParameters vignetteParameters;
	
	static CameraFx_Controller_Master currentMaster;
	public static CameraFx_Controller_Master CurrentMaster
	{
		get { return currentMaster; }
	}

	static CameraFx_Controller_Master defaultMaster;
	public static CameraFx_Controller_Master DefaultMaster
	{
		get { return defaultMaster; }
	}
    /// <summary>
    /// Always true, so a slave switches to the default master only when no current master is set.
    /// </summary>
    public bool isUsable
    {
        get { return true; }
    }
    
    public void UpdateParameters(CameraFx_Controller_Slave slave)
    {
        vignetteParameters.UpdateParameters(slave.Vignette, Time.deltaTime);
    }
    
	/// <summary>
	/// isDefaultMaster decides which static slot this instance takes, and a later enabled instance
	/// replaces an earlier one in the same slot.
	/// </summary>
	void OnEnable () 
	{
        if(isDefaultMaster)
        {
            defaultMaster = this;
        }
        else
        {
            currentMaster = this;
        }
	}
	
	/// <summary>
	/// Clears only the slots that still point at this instance, so a newer master stays in place.
	/// </summary>
	void OnDisable()
	{
		if(currentMaster == this)
		{
			currentMaster = null;
		}
		if(defaultMaster == this)
		{
			defaultMaster = null;
		}
	}
	
}
}
