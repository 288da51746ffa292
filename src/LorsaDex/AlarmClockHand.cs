/*
 * Lets the player drag a clock hand around its pivot and turns the accumulated angle into the
 * shared AlarmClockTime value, one full clockwise turn adding elapsedClockTimeInATurn. On press,
 * OnDown records the tip's offset from the cursor and the starting pivot-to-tip vector. While
 * held, Update adds the signed angle between successive cursor vectors and writes the time. When
 * released, the hand follows the stored time, so hands sharing one AlarmClockTime stay consistent.
 * Nothing responds until the puzzle controller reports it is in progress.
 */
using selsavio;
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/AlarmClockHand")]
	public class AlarmClockHand : MonoBehaviour
	{
		public gkTouchButtonController  touchButtonController;
		public Transform                rotationPivot;
		public AlarmClockTime           clockTime;
		public float                    elapsedClockTimeInATurn = 1 ;


		float controlRotation;
		Vector3 tipOffsetFromCursor;
		Vector3 lastToCursorVector;

		/// <summary>
		/// The tip is one local unit along the pivot's up axis.
		/// </summary>
		Vector3 TipPosition => rotationPivot.TransformPoint(Vector3.up);
		Vector3 CursorPosition => ScreenToWorldPosition(touchButtonController.CurrentTouchPosition);

		void Awake()
		{
			touchButtonController.controlledButton.onDown += OnDown;
			controlRotation = rotationPivot.eulerAngles.z.ExpressAngleBetween0AndMinus360();
			UpdateOrientationAccordinglyToCurrentTime();
		}
		void OnDestroy()
		{
			if (touchButtonController != null && touchButtonController.controlledButton != null)
			{
				touchButtonController.controlledButton.onDown -= OnDown;
			}
		}
		void Update()
		{
			if (!AlarmClockPuzzleController.Instance.InProgress)
			{
				return;
			}

			if (touchButtonController.controlledButton.Pressed)
			{
				var rotationCenter = rotationPivot.position;
				// Adding the offset captured at press keeps the hand from snapping its tip onto
				// the cursor.
				var toCursorVector = CursorPosition + tipOffsetFromCursor - rotationCenter; 
				var deltaAngle = Angle2DUtility.DistanceBetweenAngleSigned(lastToCursorVector, toCursorVector);
				lastToCursorVector = toCursorVector;
				// Summing per-frame deltas rather than reading an absolute angle lets the rotation
				// pass beyond one turn, so time can run past a single revolution.
				controlRotation += deltaAngle;
				// Clockwise rotation is negative z, so it is negated into positive turns. A
				// rotation of -450 gives 1.25 turns, and the time becomes 1.25 times
				// elapsedClockTimeInATurn.
				var turningOffset = -(controlRotation / 360);
				clockTime.Time = turningOffset * elapsedClockTimeInATurn;
			}
			else
			{
				UpdateOrientationAccordinglyToCurrentTime();
			}
			UpdateOrientationAccordinglyToEffectiveRotation();
		}
		void UpdateOrientationAccordinglyToEffectiveRotation()
		{
			rotationPivot.eulerAngles = Vector3.forward * controlRotation;
		}
		void UpdateOrientationAccordinglyToCurrentTime()
		{
			controlRotation = TimeToRotation(clockTime.Time);
			UpdateOrientationAccordinglyToEffectiveRotation();
		}
		void OnDown()
		{
			tipOffsetFromCursor = TipPosition - CursorPosition;
			lastToCursorVector = TipPosition - rotationPivot.position;
		}
		Vector3 ScreenToWorldPosition(Vector2 screenPosition)
		{
			return gkTouchUtility.ScreenToWorldPosition(screenPosition,rotationPivot);
		}
		float TimeToRotation(float time)
		{
			// Inverse of the mapping used while dragging. With elapsedClockTimeInATurn 12, a time
			// of 3 gives -90 degrees.
			return - time  * 360 / elapsedClockTimeInATurn;
		}
	}
}
