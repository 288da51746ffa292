/*
 * Single-instance access point to the gkButton on this object. TouchToContinueController
 * subscribes to its click event to detect the user's touch.
 */
using UnityEngine;
using selsavio;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/ScreenButton")]
	public class ScreenButton : MonoBehaviour
	{
		static ScreenButton instance;
		gkButton	button;

		void		Awake()
		{
			// A second copy logs a warning and destroys its own game object, so Instance keeps the
			// first.
			if (instance == null)
				instance = this;
			else
			{
				Debug.LogWarning ("A singleton can only be instantiated once!");
				Destroy(gameObject);
				return ;
			}
			button = GetComponent<gkButton>();
		}
		void		OnDestroy()
		{
			if (instance == this)
				instance = null;
		}
		
		// Properties
		
		public static ScreenButton		Instance
		{
			get { return instance; }
		}
		public gkButton				Button
		{
			get { return button; }
		}
	}
}
