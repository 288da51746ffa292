/*
 * Shrinks the screen resolution once at startup, outside the editor, so the longer side stays
 * within a cap, and reports the applied scale. Awake claims the single instance, computes percent,
 * records the old height and then resizes. EffectiveScreenScaleDown later divides the current
 * height by that recorded height, and gives 1 when there is no instance or no resize happened.
 */
namespace selsavio{
using UnityEngine;

[AddComponentMenu("GK/SetMaxScreenResolution_Mobile ")]
public class SetMaxScreenResolution_Mobile : MonoBehaviour {

	public int maxScreenSize_android=1920;
	public int maxScreenSize_iPad=1920;
	public int maxScreenSize_iPhone_HighEnd=1920;
	public int maxScreenSize_iPhone_LowEnd=1920;
	float percent;
	private float oldScreenHeight;
	private static SetMaxScreenResolution_Mobile instance;
	bool screenResolutionChanged;

	
	public static SetMaxScreenResolution_Mobile Instance
	{
		get { return instance; }
	}
	
	public float Percent
	{
		get 
		{
			return percent;
		}
	}
	
	private float _EffectiveScreenScaleDown
	{
		get
		{
			if(!screenResolutionChanged)
				return 1.0f;
			
			float newScreenHeight=Screen.height;
			return newScreenHeight/oldScreenHeight;
		}
	}
	
	public static float EffectiveScreenScaleDown
	{
		get
		{
			if(instance==null)
				return 1.0f;
			
			return instance._EffectiveScreenScaleDown;
		}
	}

	/// <summary>
	/// Always returns maxScreenSize_android, whatever the device.
	/// </summary>
	float MaxScreenSize
	{
		get{
				return maxScreenSize_android;

		}
	}

	void Awake ()
	{
		if (instance == null) {
			instance = this;
		}
		else
		{
			Debug.LogWarning("A singleton can only be instantiated once!");
			Destroy(gameObject);
			return;
		}
			

		// In the editor this returns before screenResolutionChanged is set, so the scale-down
		// reads 1.
		if (Application.isEditor) {
						return;
				}
		
		percent=1.0f;
		

		float maxsize=Mathf.Max(Screen.width,Screen.height);
		float deviceMaxSize=MaxScreenSize;
		if(maxsize>deviceMaxSize)
		{
			// Example: a 2560x1440 screen with a 1920 cap gives 1920/2560 = 0.75, so the new
			// resolution is 1920x1080 and the later scale-down is 1080/1440 = 0.75.
			percent=deviceMaxSize/maxsize;
		}
		
		oldScreenHeight=Screen.height;
		screenResolutionChanged=true;
		Screen.SetResolution((int)(Screen.width*Percent),(int)(Screen.height*Percent),Screen.fullScreen,0);
	}
}
}
