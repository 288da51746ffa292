/*
 * Each late frame, keeps this object's x at the left or right edge of the camera view, measured at
 * the depth of the world origin.
 */
using UnityEngine;

namespace LorsaDex {
	[AddComponentMenu("LorsaDex/CameraWallCollider")]


	public class CameraWallCollider : MonoBehaviour {
		public Camera camera;

		public enum EWallType
		{
			Left,
			Right
		}

		public EWallType wallType;
		
		float Position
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

		/// <summary>
		/// Half the visible width at the origin's depth, so view edges at x -9.6 and 9.6 give 9.6.
		/// </summary>
		float CameraHalfWidth
		{
			get
			{			
				float cameraDistance = camera.WorldToViewportPoint(Vector3.zero).z;
				return Mathf.Abs(camera.ViewportToWorldPoint(new Vector3(1,0,cameraDistance)).x - camera.ViewportToWorldPoint(new Vector3(0,0,cameraDistance)).x)*0.5f;
			}
		}

		/// <summary>
		/// Uses Camera.main when no camera is assigned in the Inspector.
		/// </summary>
		void Awake()
		{
			if(camera == null)
			{
				camera = Camera.main;
			}
		}

		void LateUpdate()
		{
			UpdatePosition();
		}

		void UpdatePosition()
		{
			switch (wallType) 
			{
			case EWallType.Left:
				Position = -CameraHalfWidth;
				break;
			case EWallType.Right:
				Position = CameraHalfWidth;
                    break;
			}
		}
	}
}
