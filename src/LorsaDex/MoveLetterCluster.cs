/*
 * Lets the player drag a whole assembled cluster. At assembly end it subscribes either to a touch
 * button or to each letter's press and release. A press records the grab offset and finger; each
 * Update while dragging projects the clamped touch point onto a plane facing z through the grab
 * point, then keeps the pivot inside the dragging bounds. At assembly begin it may shift the
 * cluster into its start bounds through LetterCluster.MoveToDuringAssembling.
 */
using UnityEngine;
using selsavio;
using System;

namespace LorsaDex
{
	public class MoveLetterCluster : LetterClusterBehaviourBase
	{
		public Action onEndDrag;

		/// <summary>
		/// Limits the cursor to a viewport rectangle; when off, Min and Max report the whole
		/// viewport, (0,0) to (1,1).
		/// </summary>
		[Serializable]
		public class ViewportClampZone
		{
			public bool clampCursor;
			public Vector2 min;
			public Vector2 max;

			public Vector2 Min
			{
				get
				{
					if (!clampCursor) return Vector2.zero;
					return min;
				}
			}

			public Vector2 Max
			{
				get
				{
					if (!clampCursor) return Vector2.one;
					return max;
				}
			}

			public Vector2 Clamp(Vector2 cursor)
			{
				// On bloque seulement si on le souhaite
				if (!clampCursor) return cursor;

				// Clamp
				cursor.x = Mathf.Clamp(cursor.x, min.x, max.x);
				cursor.y = Mathf.Clamp(cursor.y, min.y, max.y);

				return cursor;
			}

			public void DrawGizmos(Transform transform)
			{
				if (!clampCursor) return;

				Camera cam = Camera.main;
				float z = cam.WorldToViewportPoint(transform.position).z;

				Vector3 pos1 = Camera.main.ViewportToWorldPoint(new Vector3(min.x, min.y, z));
				Vector3 pos2 = Camera.main.ViewportToWorldPoint(new Vector3(max.x, max.y, z));

				Vector3 size = pos2 - pos1;
				Vector3 center = pos1 + size * 0.5f;
                size.z = 0;
                Gizmos.DrawWireCube(center, size);
			}
		}

		/// <summary>
		/// Box of the given size, centred at the pivot plus offset, that must stay inside the
		/// viewport zone seen at the object's depth.
		/// </summary>
		[Serializable]
		public class DraggingBounds
		{
			public bool useDraggingBounds;
			public Vector2 offset;
			public Vector2 size;

			public void Clamp(Transform transform, ViewportClampZone viewportClampZone)
			{
				if (!useDraggingBounds)
					return;
				transform.position = Clamp(transform.position, viewportClampZone);
			}
			
			/// <summary>
			/// The zone's world rectangle is shrunk by half the size and shifted by offset, then
			/// the pivot is clamped into it, z kept. Example: zone (-5,-3) to (5,3), size (2,2),
			/// offset (1,0) allow pivot x from -5 to 3, so the box spans -5 to 5.
			/// </summary>
			public Vector3 Clamp(Vector3 position, ViewportClampZone viewportClampZone)
			{
				// On clamp éventuellement
				if (!useDraggingBounds)
					return position;

				Camera cam = PuzzleManager.Instance.mainCamera;
				float z = cam.WorldToViewportPoint(position).z;
				
				Vector2 min = viewportClampZone.Min;
				Vector2 max = viewportClampZone.Max;
				Rect finalBounds = new Rect()
				{
					min = (Vector2)cam.ViewportToWorldPoint(new Vector3(min.x, min.y, z)) + size * 0.5f - offset,
					max = (Vector2)cam.ViewportToWorldPoint(new Vector3(max.x, max.y, z)) - size * 0.5f - offset
				};

				Vector3 clampedPosition = gkRectUtility.Clamp(finalBounds, position);
				clampedPosition.z = position.z;
				return clampedPosition;
			}

			public void DrawGizmos(Transform transform)
			{
				if (!useDraggingBounds)
					return;

                Vector3 center = transform.position + (Vector3)offset;
                center.z = transform.position.z;
                Vector3 size = new Vector3(this.size.x, this.size.y, 0);
				Gizmos.DrawWireCube(center, size);
			}
		}

		public DraggingBounds bounds = new DraggingBounds();
		public DraggingBounds overridedStartBounds = new DraggingBounds();
		public ViewportClampZone viewportClampZone;

		public gkTouchButtonController touchButtonController;

		bool isDragged = false;
		int fingerId;
		Vector3 diffWithLetterCenter;

        public Vector2 TouchClickLocation
        {
            get { return ScreenClickArea.GetTouchClickLocation(fingerId); }
        }


        /// <summary>
        /// Skipped when the cluster moves its own pivot. Start bounds win when enabled; a shift
        /// under 0.1 units (squared 0.01) is ignored, otherwise the move joins the cluster's
        /// running transitions.
        /// </summary>
        public override void OnLetterClusterAssemble_Begin()
		{
			// Pas besoin de surcharger la position si le LetterCluster s'en charge
			if (LetterCluster.assembleTransition.movePivot)
				return;

			// Si la properties existe, on décale la puzzle tout de suite pour qu'elle soit bien placé au début
			DraggingBounds dragBounds = bounds;
			if (overridedStartBounds.useDraggingBounds)
				dragBounds = overridedStartBounds;
			Vector3 initialPosition = transform.position;
			Vector3 finalPosition = dragBounds.Clamp(initialPosition, viewportClampZone);
			if ((initialPosition - finalPosition).sqrMagnitude < 0.01f)
				return;
			LetterCluster.MoveToDuringAssembling(finalPosition);
		}

		/// <summary>
		/// Input comes from the touch button when one is set, otherwise from every letter; each
		/// call adds the handlers again.
		/// </summary>
		public override void OnLetterClusterAssemble_End()
		{
			if (touchButtonController != null)
            {
                touchButtonController.controlledButton.onDown += OnDown;
                touchButtonController.controlledButton.onUp += OnUp;
            }	
			else
			{
				foreach (Letter letter in LetterCluster.LettersToAssemble)
				{
					letter.onLetterDown += BeginDrag;
					letter.onLetterUp += EndDrag;
				}
			}
		}

		/// <summary>
		/// Removes both kinds of handlers; removing an absent handler does nothing.
		/// </summary>
		public void BlockDragging()
		{
			if (touchButtonController != null && touchButtonController.controlledButton != null)
			{
				touchButtonController.controlledButton.onDown -= OnDown;
				touchButtonController.controlledButton.onUp -= OnUp;

            }
			foreach (Letter letter in LetterCluster.LettersToAssemble)
			{
				letter.onLetterDown -= BeginDrag;
				letter.onLetterUp -= EndDrag;
			}
		}

		void OnDown()
		{
			OnBeginDrag(gkTouchUtility.ScreenToWorldPosition(touchButtonController.StartTouchPosition, transform), touchButtonController.CurrentTouchIndex);
		}

		void OnUp()
		{
			OnEndDrag();
		}

		void BeginDrag(Letter letter, Vector3 pointClicked)
		{
            OnBeginDrag(pointClicked, letter.fingerId);
        }

        void EndDrag(Letter letter)
		{
			OnEndDrag();
		}

		/// <summary>
		/// A second press during a drag is ignored, so the first finger keeps control.
		/// </summary>
		void OnBeginDrag(Vector3 pointClicked, int fingerId)
		{
			if (isDragged)
				return;

			isDragged = true;

			diffWithLetterCenter = pointClicked - transform.position;
			this.fingerId = fingerId;
		}

		/// <summary>
		/// The callback runs before the drag flag clears.
		/// </summary>
		void OnEndDrag()
		{
			if (onEndDrag != null)
				onEndDrag(); // Force to place the puzzle

			isDragged = false;
		}
		
		/// <summary>
		/// The plane passes through the grab point, so the point first touched stays under the
		/// finger; if the ray misses the plane the position is kept, and bounds are applied
		/// afterwards.
		/// </summary>
		void Update()
		{
			if (isDragged)
			{
				Camera cam = PuzzleManager.Instance.mainCamera;
				
				Vector2 cursor = cam.ScreenToViewportPoint(TouchClickLocation);
				cursor = viewportClampZone.Clamp(cursor);

				Ray ray = cam.ViewportPointToRay(cursor);
				Plane plane = new Plane(Vector3.forward, transform.position + diffWithLetterCenter);
                float dist;
				if (plane.Raycast(ray, out dist))
				{
					Vector3 cursorInWorld = ray.GetPoint(dist);
                    transform.position = cursorInWorld - diffWithLetterCenter;
                }


                bounds.Clamp(transform, viewportClampZone);
            }
		}

		/// <summary>
		/// Blue shows the dragging bounds, red the start bounds, green the viewport zone.
		/// </summary>
		void OnDrawGizmos()
		{
			Gizmos.color = Color.blue;
			bounds.DrawGizmos(transform);

			if (overridedStartBounds.useDraggingBounds)
			{
				Gizmos.color = Color.red;
				overridedStartBounds.DrawGizmos(transform);
			}

			Gizmos.color = Color.green;
			viewportClampZone.DrawGizmos(transform);
		}
	}
}
