/*
 * Plays a letter's move sound only while it is being dragged. Awake creates the LetterMoveSound
 * and finds a gkDraggingHandle in the children if none is assigned. It then toggles Active from
 * the handle's start and stop events, and OnDestroy removes those subscriptions.
 */
using UnityEngine;

namespace LorsaDex {
	[AddComponentMenu("LorsaDex/LetterMoveSound_DraggingHandle")]
	public class LetterMoveSound_DraggingHandle : LetterBehaviourBase
	{	
		public selsavio.gkDraggingHandle draggingandle;
		public float areaOffset = 0;
		
		public float volumeScale = 1f;
		
		LetterMoveSound moveSound;


		void Awake()
		{
			// Active is never set here, so the sound stays silent until the first drag start.
			moveSound = LetterMoveSound.CreateLetterMoveSound(gameObject, GetArea(), volumeScale);		
			
			// A handle must exist on this object or a child; otherwise the subscriptions below
			// dereference null.
			if(draggingandle == null)
			{
				draggingandle = GetComponentInChildren<selsavio.gkDraggingHandle>();
			}
			
			draggingandle.onStartDragging += OnStartDragging;
			draggingandle.onStopDragging  += OnStopDragging;
		}
		
		void OnDestroy()
		{
			if(draggingandle != null)
			{
				draggingandle.onStartDragging -= OnStartDragging;
				draggingandle.onStopDragging  -= OnStopDragging;
			}
		}
		
		void OnStartDragging(selsavio.gkDraggingHandle a_rDraggingHandle)
		{
			moveSound.Active = true;
			
		}
		
		void OnStopDragging(selsavio.gkDraggingHandle a_rDraggingHandle)
		{
			moveSound.Active = false;
		}
		
		float GetArea()
		{
			float maxAreaLetter = 0;
			
			// Unlike LetterMoveSoundComponent, collider areas are always summed here.
			Collider2D[] colliders = GetComponentsInChildren<Collider2D>();
			
			foreach(var collider in colliders)
			{
				maxAreaLetter += LorsaDex.Letter.GetArea(collider);
			}
			
			return maxAreaLetter + areaOffset;
		}
	}
}
