/*
 * Turns screen presses into click notifications for objects under the pointer. On a press from
 * screenEvent, OnDown ray-casts in 2D and orders the hits by the value Letter.GetArea gives each
 * collider, smallest first. It then calls beginClick on each
 * IObjectThanCanReceiveClickNotification component until one blocks the ray. Caught objects are
 * stored per finger and in a shared set, so two fingers never hold the same object; OnUp calls
 * endClick on that finger's objects and frees them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LorsaDex
{
	public class PuzzleManager : MonoBehaviour
	{
		public AScreenInteractiveArea	screenEvent;
		public Camera					mainCamera;

		public Action					onLetterClicked;

		List<Letter>					lettersOnScene;

		#region SINGLETON

		public static PuzzleManager Instance { get; private set; }

		#endregion

		void		Awake()
		{
			if (mainCamera == null)
				mainCamera			= Camera.main;
		}

		public void Start()
		{
			screenEvent.onDown		+= OnDown;
			screenEvent.onUp		+= OnUp;
		}

		void OnEnable()
		{
			// Instance is set on enable, so the most recently enabled manager is the one returned.
			Instance				= this;
		}

		Dictionary<int, List<IObjectThanCanReceiveClickNotification>>	objectsCatched_ByTouch			= new Dictionary<int, List<IObjectThanCanReceiveClickNotification>>();
		HashSet<IObjectThanCanReceiveClickNotification>					currentObjectsCatched			= new HashSet<IObjectThanCanReceiveClickNotification>();

		void OnDown(int fingerId, Vector2 cursorPosition)
		{
			List<ComparableHit>	orderedHits					= new List<ComparableHit>();
			foreach (var hit in Physics2D.GetRayIntersectionAll(mainCamera.ScreenPointToRay(cursorPosition)))
				orderedHits.Add(new ComparableHit(hit));
			orderedHits.Sort();

			List<IObjectThanCanReceiveClickNotification>	objectsCatchedThisFrame		= new List<IObjectThanCanReceiveClickNotification>();
			GameObject	previousHitObject			= null;
			for (int orderedHitsIndex = 0; orderedHitsIndex < orderedHits.Count; orderedHitsIndex++)
			{
				bool						blockRay								= false;

				var							hit										= orderedHits[orderedHitsIndex].raycastHit;
				var components		= (hit.transform.gameObject.GetComponents<IObjectThanCanReceiveClickNotification>());
				// Only a hit on the same GameObject as the hit just before it in the sorted list
				// is skipped.
				if (hit.transform.gameObject == previousHitObject)
					continue;
				previousHitObject	= hit.transform.gameObject;
				
				foreach (var iObject in components)
				{
					// An object already held by another finger is not clicked again.
					if (currentObjectsCatched.Contains(iObject))
						continue;
					currentObjectsCatched.Add(iObject);
					objectsCatchedThisFrame.Add(iObject);
					iObject.beginClick(hit.point, fingerId);
					if (iObject.GetBlockRayOnceClicked() == true)
						blockRay						= true;
				}

				// Blocking takes effect after every component of the current GameObject has been
				// clicked, so hits further down the list are not reached.
				if (blockRay)
					break;
			}
			// A press that catches nothing stores no entry, and OnUp then does nothing for that
			// finger.
			if (objectsCatchedThisFrame.Count > 0)
				objectsCatched_ByTouch.Add(fingerId, objectsCatchedThisFrame);
		}

		void	OnUp(int fingerId)
		{
			List<IObjectThanCanReceiveClickNotification>	oldObjectsCatched;

			if (objectsCatched_ByTouch.TryGetValue(fingerId, out oldObjectsCatched) == true)
			{
				foreach (var oldObjectCatched in oldObjectsCatched)
				{
					if (oldObjectCatched != null)
						oldObjectCatched.endClick();
					currentObjectsCatched.Remove(oldObjectCatched);
				}
				objectsCatched_ByTouch.Remove(fingerId);
			}
		}

		#region UTILS

		public class ComparableHit : IComparable
		{
			private float		area;
			public RaycastHit2D	raycastHit;

			public ComparableHit(RaycastHit2D raycastHit)
			{
				this.raycastHit		= raycastHit;
				area				= Letter.GetArea(raycastHit.collider);
			}
			public int	CompareTo(object objectB)
			{
				ComparableHit	objectA		= this;
				ComparableHit	objectBHit	= objectB as ComparableHit;

				if (objectA == objectBHit)
					return 0;
				if (objectA == null)
					return 1;
				if (objectBHit == null)
					return -1;
				
				float				areaA		= objectA.area;
				float				areaB		= objectBHit.area;

				// Ascending order: areas 1.5 and 4 compare as -1, so the smaller hit is visited
				// first.
				return areaA.CompareTo(areaB);
			}
		}

		#endregion
	}
}
