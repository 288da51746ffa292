/*
 * Quit logs a message and then, through the Android Java bridge, calls moveTaskToBack on the
 * current UnityPlayer activity, sending the app's task to the background. Application.Quit is not
 * called.
 */
using UnityEngine;

namespace LorsaDex
{
	public static class ApplicationUtility
	{
		public static void Quit()
		{
			Debug.Log("ApplicationUtility Quit");

			// hack to get around Unity's bug of http://forum.unity3d.com/threads/application-quit-broken-on-android.259820/
			AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			AndroidJavaObject activity = unity.GetStatic<AndroidJavaObject>("currentActivity");
			bool res = activity.Call<bool>("moveTaskToBack", true);
		}
	}
}
