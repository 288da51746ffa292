/*
 * Holds the scene's current platform in a single static instance. In play mode the first instance
 * to wake keeps the slot and any later one destroys its whole GameObject. In the editor the last
 * one to wake replaces it.
 */
using UnityEngine;

namespace AppleTvTennis
{
	[ExecuteInEditMode]
	[AddComponentMenu("AppleTvTennis/" + "PlatformManager")]
	public class PlatformManager : MonoBehaviour
	{
		#region fields and properties
		
		[SerializeField]
		EPlatform platform;
		
		public EPlatform Platform
		{
			get { return platform; }
			set
			{
				if (platform != value)
				{
					platform = value;
				}
			}
		}
		
		static PlatformManager instance;
		public static PlatformManager Instance
		{
			get { return instance; }
		}
		
		
		#endregion
		#region gusass
		//-------------------------------------------------
		void Awake()
		{
			// playmode
			if (Application.isPlaying)
			{
				// un seul singleton
				if (instance == null)
				{
					instance = this;
				}
				else
				{
					Destroy (gameObject);
					return;
				}
			}
			// editor
			else
			{
				instance = this;
			}
		}

		
		void OnDestroy()
		{
			// Only the current instance clears the slot, so destroying a duplicate leaves the real
			// one registered.
			if (instance == this)
				instance = null;
		}

		#endregion
	}
}
