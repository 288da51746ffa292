/*
 * In each physics step, moves this object's x smoothly toward the target's x. The result is
 * clamped so the camera view stays inside a strip of the given width centred on the origin.
 */
using UnityEngine;

namespace LorsaDex {
	[AddComponentMenu("LorsaDex/PanCamera")]
	
	public class PanCamera : MonoBehaviour {
		public Transform target;
		public Camera camera;

		float Target
		{
			get
			{
				return target.position.x;
			}
		}
		
		float Current
		{
			get
			{
				return transform.position.x;
			}
			set
			{
				Vector3 newPosition = transform.position;
				newPosition.x = value;
				transform.position = newPosition;
			}
		}

		float CameraHalfWidth
		{
			get
			{			
				float cameraDistance = camera.WorldToViewportPoint(Vector3.zero).z;
				return Mathf.Abs(camera.ViewportToWorldPoint(new Vector3(1,0,cameraDistance)).x - camera.ViewportToWorldPoint(new Vector3(0,0,cameraDistance)).x)*0.5f;
			}
		}

		public float width = 19.2f;
		public float smoothTime = 0.25f;

		float velocity;
		
		/// <summary>
		/// Snaps to the target and clears SmoothDamp's velocity, so the next step starts from rest.
		/// </summary>
		public void Teleport()
		{
			Current = Target;
			velocity = 0;
		}

		void Start()
		{
			Teleport();
		}

		void FixedUpdate () {
			// With width 19.2 and a half view width of 8, x is clamped to the range -1.6 to 1.6.
			Current = Mathf.Clamp(Mathf.SmoothDamp(Current, Target, ref velocity, smoothTime), -width*0.5f+CameraHalfWidth, width*0.5f-CameraHalfWidth);
		}

		void OnDrawGizmos()
		{
			Gizmos.DrawWireCube(Vector3.zero, new Vector3(width, 10.8f,0));
		}
	}
}
