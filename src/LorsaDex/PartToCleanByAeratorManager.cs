/*
 * Coordinates the aerator cleaning step as the singleton that parts register with and read their
 * shared PartParameters from. It owns the cleaningInProgress flag, which the aerator's first press
 * sets. Each part reaching zero life calls OnCleaned. When the cleaned count reaches the
 * registered count, the flag clears and StepController advances after nextStepDelay.
 */
using System;
using System.Collections.Generic;
using selsavio;
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/PartToCleanByAeratorManager")]
	public class PartToCleanByAeratorManager : MonoBehaviour
	{
		[Serializable]
		public class PartParameters
		{
			public Collider2D   boundsCollider;
			public float        startLife = 10f;
			public float        disapearStartLife = 5f;
			public float        eraseStrength = 2.5f;
			public float        outOfBoundsAdditionalEraseStrength = 1f;
			public float        speedMax = 5.0f;
		}
	
		List<PartToCleanByAerator> parts = new List<PartToCleanByAerator>();
		public PartParameters partParameters = new PartParameters();
		public Aerator aerator;

		bool cleaningInProgress;
		public float nextStepDelay;

		int partCount;
		int partCleanedCount;

		/// <summary>
		/// Averages every registered part's clean percent, including deactivated parts, which count
		/// as 1. With no parts registered this is 0 divided by 0, which is NaN in float arithmetic.
		/// </summary>
		public float CleanPercent
		{
			get
			{
				var totalPercent = 0f;
				foreach (PartToCleanByAerator part in parts)
				{
					totalPercent += part.CleanPercent;
				}
				return totalPercent / parts.Count;
			}
		}
		
		public bool CleaningInProgress => cleaningInProgress;
		
		
		/// <summary>
		/// Parts call this from their own Start, so the count covers only parts that have started
		/// by the time they are cleaned.
		/// </summary>
		public void Register(PartToCleanByAerator part)
		{
			partCount++;
			parts.Add(part);
		}

		public void OnCleaned(PartToCleanByAerator part)
		{
			partCleanedCount++;
			// Clearing the flag stops all parts and the aerator from doing further cleaning work.
			if (partCleanedCount >= partCount)
			{
				cleaningInProgress = false;
				StepController.Instance.NextStep(nextStepDelay);
			}
		}


		// Singleton
		static PartToCleanByAeratorManager instance;
		public static PartToCleanByAeratorManager Instance => instance;
		void Awake() 
		{
			if (instance == null) instance = this;
			else
			{
				Debug.LogWarning("A singleton can only be instantiated once!");
				Destroy(gameObject);
				return;
			}
			// Only the surviving instance subscribes. This requires the aerator field to be
			// assigned, and the first press is what starts cleaning.
			aerator.onAeratorFirstActive += OnAeratorFirstActive;
		}
		void OnDestroy() 
		{
			if (instance == this) instance = null;
			if (aerator != null)
			{
				aerator.onAeratorFirstActive -= OnAeratorFirstActive;
			}
		}
		void OnAeratorFirstActive()
		{
			cleaningInProgress = true;
		}
	}
}
