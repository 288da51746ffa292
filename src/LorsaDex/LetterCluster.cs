/*
 * Drives a group of child letters between a disassembled layout, where the player drags letters
 * around, and an assembled layout, where they snap into a fixed shape around their common
 * barycenter. In the editor, switching State saves the layout being left and restores the other:
 * the pivot through StateProperties, the letters through their own save methods. In play,
 * OnStepChange picks the state from the step number. Releasing a letter checks whether every
 * letter sits validly; if so, ReassembleLetterFromBarycenter starts one coroutine per letter, and
 * a count of running moves decides when the assembly-end steps fire. Sibling
 * LetterClusterBehaviourBase components are notified at assembly begin and end in ascending
 * priorityActivation order.
 */
using selsavio;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

#pragma warning disable 0414

namespace LorsaDex
{
	/// <summary>
	/// Runs in the editor too; Awake returns at once outside play mode, so there only the State
	/// switch, with its save and restore of layouts, has an effect.
	/// </summary>
	[ExecuteInEditMode]
	public class LetterCluster : StepBehaviour 
	{
        /// <summary>
        /// Indicate that this object is already assembled
        /// </summary>
        public bool beginAssembled = false;

        /// <summary>
        /// Is Next Step launched at the begin of assembling
        /// </summary>
        public bool nextStepAtAssembleBegin = false;

        /// <summary>
        /// Delay to launch the next step
        /// </summary>
        public float nextStepDelay = 0;

        /// <summary>
        /// Indicate that this cluster is assembled by the chapter
        /// </summary>
        public bool transitionFromAssembledToDisassembled = false;

        /// <summary>
        /// Override the area of the letter cluster for sound
        /// </summary>
        public bool overrideLetterMoveSoundArea = false;

        /// <summary>
        /// Indicate that this object will not be handled by the letter mastermind
        /// </summary>
        public bool disableMastermind = false;

        /// <summary>
        /// State This object takes when StepController.Step is equal or inferior to stepAtWhichToAssemble
        /// </summary>
        public EState state = EState.Disassembled;

        /// <summary>
        /// Parameters of the transition from disassemble to assemble
        /// </summary>
        public AssembleTransitionParameters assembleTransition = new AssembleTransitionParameters();

        /// <summary>
        /// Mean position of the letters in the assembled layout, in the parent's space;
        /// SaveAssembledState writes it and the offset properties below subtract it from the pivot
        /// position.
        /// </summary>
        [SerializeField]
        private Vector3 barycenter_InAssembledState_InReferential;
        /// <summary>
        /// Same mean for the disassembled layout, written by SaveDisassembledState, which does
        /// nothing in play mode.
        /// </summary>
        [SerializeField]
        private Vector3 barycenter_InDisassembledState_InReferential;

        /// <summary>
        /// Serialized snapshot of the cluster pivot for one state: a position relative to a
        /// referential transform, plus a valid flag that stays false until the first CopyFrom.
        /// </summary>
        [Serializable]
        public class StateProperties
        {
            public bool valid = false;
            public Vector3 position;
            public Transform referential;

            /// <summary>
            /// With no referential the local position is kept, which equals the world position
            /// because SaveStateProperties passes the transform's own parent as referential.
            /// </summary>
            public void CopyFrom(Transform transform, Transform referential)
            {
                valid = true;
                if (referential == null)
                    position = transform.localPosition;
                else
                    position = referential.InverseTransformPoint(transform.position);
            }
            
            /// <summary>
            /// A snapshot that was never recorded leaves the transform untouched, so restoring that
            /// state keeps the current placement.
            /// </summary>
            public void CopyTo(Transform transform)
            {
                if (!valid)
                    return;

                if (referential == null)
                    transform.position = position;
                else
                    transform.position = referential.TransformPoint(position);
            }

            /// <summary>
            /// With vector true only rotation and scale are undone, for offsets; with false the
            /// translation is undone too, for positions. A null referential returns the input
            /// unchanged.
            /// </summary>
            public Vector3 WorldToReferential(Vector3 positionWorld, bool vector = false)
            {
                if (referential == null)
                    return positionWorld;

                if (vector)
                    return referential.InverseTransformVector(positionWorld);
                else
                    return referential.InverseTransformPoint(positionWorld);
            }

            /// <summary>
            /// Inverse of WorldToReferential, with the same point and vector rule.
            /// </summary>
            public Vector3 ReferentialToWorld(Vector3 position_InReferential, bool vector = false)
            {
                if (referential == null)
                    return position_InReferential;

                if (vector)
                    return referential.TransformVector(position_InReferential);
                else
                    return referential.TransformPoint(position_InReferential);
            }
        }

        /// <summary>
        /// Parameters if callee to use this class to compute assemble transitions
        /// </summary>
        [Serializable]
        public class AssembleTransitionParameters
        {
            /// <summary>
            /// Movement of each letter
            /// </summary>
            public Transition_Interpolate_Transform.Properties letterMovement;

            /// <summary>
            /// Move pivot
            /// </summary>
            public bool movePivot = false;

            /// <summary>
            /// Movement of pivot if "Move Pivot" is checked
            /// </summary>
            public Transition_Interpolate_Transform.Properties pivotMovement;
        }

        /// <summary>
        /// Maximum distance between the two assemble state to succeed
        /// </summary>
        public float maxDistanceAssemble = 0.5f;

        /// <summary>
        /// Can't move a letter when finished
        /// </summary>
        public bool blockSeparateLetterMovementWhenFinished = true;

        /// <summary>
        /// Parameters of the transition from assemble to disassemble
        /// </summary>
        public AssembleTransitionParameters disassembleTransition = new AssembleTransitionParameters();

        /// <summary>
        /// Area used for the move sound when "Override Letter Move Sound Area" is checked
        /// </summary>
        public float letterMoveSoundAreaOverrided = 1f;

        /// <summary>
        /// When letter is in group: management of its double
        /// </summary>
        public bool selectNearestPlacementForEachDuplicate = true;

        /// <summary>
        /// Authoritative state; the public state field only mirrors it through the State setter.
        /// </summary>
        [HideInInspector]
        [SerializeField]
        private EState _state = EState.Disassembled;

		/// <summary>
		/// Pivot snapshot of the assembled layout; its referential also serves every
		/// WorldToReferential and ReferentialToWorld call of the cluster.
		/// </summary>
		[HideInInspector, SerializeField]
		private StateProperties assembledStateProperties = new StateProperties();

		[SerializeField, HideInInspector]
		private StateProperties disassembledStateProperties = new StateProperties();

		public enum EState
		{
			Assembled,
			Disassembled
		}

        /// <summary>
        /// Every child Letter found in Awake, including inactive ones; filled only in play mode.
        /// </summary>
        List<Letter> lettersToAssemble = new List<Letter>();
		public List<Letter> LettersToAssemble { get { return lettersToAssemble; } }

        /// <summary>
        /// Step number the callee must be to assemble or stay assembled
        /// </summary>
        public int stepAtWhichToAssemble = 1;

        /// <summary>
        /// Is Next Step launched at the end of assembling
        /// </summary>
        public bool nextStepAtAssembleEnd = true;

        /// <summary>
        /// Assigning a different value runs OnStateChange, which in the editor swaps layouts and in
        /// play starts assembly; assigning the current value does nothing.
        /// </summary>
        public EState State
        {
            get { return _state; }
            set {
                if (_state != value)
                {
                    _state = value;
                    state = _state;
                    OnStateChange();
                }
            }
        }

		public Transform Referential { get { return transform.parent; } }

		private Vector3 barycenter = Vector3.zero;
		/// <summary>
		/// When no assembled snapshot exists, the current world position is returned instead.
		/// </summary>
		public Vector3 Position_InAssembledState_InReferential { get { if (assembledStateProperties.valid) return assembledStateProperties.position; else return transform.position; } }
		public Vector3 Position_InDisassembledState_InReferential { get { if (disassembledStateProperties.valid) return disassembledStateProperties.position; else return transform.position; } }
		public Vector3 Barycenter { get { return barycenter; } }
		public Vector3 Barycenter_InAssembledState { get { return ReferentialToWorld(barycenter_InAssembledState_InReferential); } }
        public Vector3 Barycenter_InAssembledState_InReferential { get { return barycenter_InAssembledState_InReferential; } }

        /// <summary>
        /// Created by CreateMoveSound; once set, later calls create nothing.
        /// </summary>
        private LetterMoveSound moveSound;
		/// <summary>
		/// Set true as soon as reassembly starts, before the letters arrive, so OnLetterUp and
		/// Assemble do not start it a second time.
		/// </summary>
		private bool isObjectAssembled = false;
		public bool IsObjectAssembled { get { return isObjectAssembled; } }

        /// <summary>
        /// True when assembly came from a step change through Assemble;
        /// NotifyLetterComponents_AssembleEnd then skips advancing the step.
        /// </summary>
        private bool assembledForcedByStep = false;
        /// <summary>
        /// Lets at most one pivot move start; nothing in this class clears it.
        /// </summary>
        private bool moveToDuringAssembling = false;

        /// <summary>
        /// Number of running transition coroutines, letters and pivot together; when a completion
        /// callback brings it to zero or below, the matching end handler runs.
        /// </summary>
        private int moveTransitionInProgressCount = 0;
        private int letterMoveTransitionInProgressCount = 0;
        private bool waitForLetterMoveTransitionEnd = false;

        public Vector3 WorldToReferential(Vector3 positionWorld, bool vector = false)
		{
			return assembledStateProperties.WorldToReferential(positionWorld, vector);
		}

		public Vector3 ReferentialToWorld(Vector3 position_InReferential, bool vector = false)
		{
			return assembledStateProperties.ReferentialToWorld(position_InReferential, vector);
		}

		public void MoveToDuringAssembling(Vector3 target, Transform referential = null)
		{
			MoveToDuringAssembling(target, referential, assembleTransition.pivotMovement);
		}

		/// <summary>
		/// The pivot move counts as one more running transition, so the assembly end waits for it
		/// as well as for the letters.
		/// </summary>
		public void MoveToDuringAssembling(Vector3 target, Transform referential, Transition_Interpolate_Transform.Properties pivotMovement)
		{
			if (moveToDuringAssembling)
				return;
			moveToDuringAssembling = true;
			moveTransitionInProgressCount++;
			StartCoroutine(Transition_Interpolate_Transform.DoTransition(transform, target, referential, pivotMovement, OnMoveToDuringAssemblingEnd));
		}

        /// <summary>
        /// beginAssembled forces Assembled. At or before stepAtWhichToAssemble the cluster is
        /// Disassembled, and exactly at that step in play the assembling phase opens, first through
        /// the reverse animation when transitionFromAssembledToDisassembled is set. Past it,
        /// Assembled. Example with stepAtWhichToAssemble 2: step 1 only sets Disassembled, step 2
        /// also opens assembling, step 3 assembles through Assemble.
        /// </summary>
        protected override void OnStepChange(int currentStep, bool firstUpdate)
        {
            if (beginAssembled)
            {
                State = EState.Assembled;
            }
            else
            {
                if (stepController.Step <= stepAtWhichToAssemble)
                {
                    if (Application.isPlaying && stepController.Step == stepAtWhichToAssemble)
                    {
                        if (transitionFromAssembledToDisassembled)
                        {
                            LaunchTransitionFromAssembledToDisassembled();
                        }
                        else
                        {
                            OnAssemblingBegin();
                        }
                    }
                    State = EState.Disassembled;
                }
                else
                    State = EState.Assembled;
            }
        }

		/// <summary>
		/// Vector from the assembled barycenter to the pivot, in the parent's space; used to place
		/// letters relative to the pivot and to place the pivot relative to a barycenter.
		/// </summary>
		private Vector3 OffsetFromBarycenter_InAssembledState_InReferential
		{
			get
			{
				return Position_InAssembledState_InReferential - barycenter_InAssembledState_InReferential;
			}
		}

		private Vector3 OffsetFromBarycenter_InDisassembledState_InReferential
		{
			get
			{
				return Position_InDisassembledState_InReferential - barycenter_InDisassembledState_InReferential;
			}
		}

        /// <summary>
        /// Only in play mode. Registers every child letter, then either completes assembly at once
        /// for a cluster that begins assembled, running both notification passes (which may advance
        /// the step), or listens for letter releases.
        /// </summary>
        private void Awake()
        {
            if (!Application.isPlaying)
                return;

            Letter[] letters = GetComponentsInChildren<Letter>(true);
            foreach (Letter letter in letters)
            {
                lettersToAssemble.Add(letter);
                letter.Initialize(this);
            }

			if (beginAssembled)
			{
				NotifyLetterComponents_AssembleBegin();
				NotifyLetterComponents_AssembleEnd();
				CreateMoveSound();

				// N'autorise plus le déplacement une fois assemblés
				foreach (Letter letter in lettersToAssemble)
					letter.EnableDrag = !blockSeparateLetterMovementWhenFinished;
			}
			else
            {
                foreach (Letter letter in lettersToAssemble)
                    letter.onLetterUp += OnLetterUp;
            }
        }

		private void OnLetterUp(Letter letterReleased)
		{
			// Pas la peine d'aller plus loin si tout est déjà assemblé
			if (!isObjectAssembled)
			{
				// Trouve l'endroit où l'objet serait assemblé, et le réassemble si les lettres sont assez proches
				UpdateBarycenter();
				// Reassembly needs every letter to report a valid placement; one invalid letter
				// leaves the cluster as it is until the next release.
				if (IsCloseEnoughToAssembledState())
				{
					ReassembleLetterFromBarycenter(barycenter);

                    SoundManager.Instance.PlaySuccessSound();
                }
			}
		}

		/// <summary>
		/// Plain average of the letters' world positions, stored in the field that duplicate
		/// matching and MovePivotToOrigin read. Example: letters at (0,0,0), (2,0,0) and (1,3,0)
		/// give (1,1,0).
		/// </summary>
		private void UpdateBarycenter()
		{
			Vector3 barycenter = Vector3.zero;

			// Calcule du barycentre de chaque lettre
			foreach (Letter letter in lettersToAssemble)
				barycenter += letter.transform.position;

			// Barycentre final
			this.barycenter = barycenter / lettersToAssemble.Count;
		}

		/// <summary>
		/// All letters must pass; the &amp;&amp; stops calling IsLetterPlacementValid after the
		/// first failure, and an empty list counts as close enough.
		/// </summary>
		private bool IsCloseEnoughToAssembledState()
        {
            bool closeEnoughToAssembledState = true;
            foreach (Letter letter in lettersToAssemble)
                closeEnoughToAssembledState = closeEnoughToAssembledState && letter.IsLetterPlacementValid();
            return closeEnoughToAssembledState;
        }

		/// <summary>
		/// Marks the cluster assembled, resolves duplicate letters, runs the assembly-begin steps,
		/// which recentre the pivot, then sends each letter to its assembled spot relative to that
		/// pivot.
		/// </summary>
		private void ReassembleLetterFromBarycenter(Vector3 barycenter)
		{
			isObjectAssembled = true;

			// Duplication management
			if (selectNearestPlacementForEachDuplicate)
				SelectNearestPlacementForEachDuplicates();

			// Reassemblage de l'objet
			OnAssembleBegin();
			foreach (Letter letter in lettersToAssemble)
			{
				// Pas de déplacement après l'assemblage
				letter.EnableDrag = !blockSeparateLetterMovementWhenFinished;

                Vector3 offset; // It is the correct offset in referential
                // A letter that took over a duplicate's placement uses that duplicate's offset
                // instead of its own.
                if (letter.IsADuplicateTheClosest)
                    offset = letter.OffsetFromBarycenter_InAssembledState_Duplicate;
                else
                    offset = letter.OffsetFromBarycenter_InAssembledState;
                Vector3 position_InReferential_InAssembledState = WorldToReferential(offset, true);
                // StartMoveLetterTo adds the pivot position, so the target is pivot minus the
                // cluster's own offset plus the letter's offset. Example: pivot (5,0,0), cluster
                // offset (1,0,0) and letter offset (-2,1,0) give (2,1,0).
                Vector3 targetOffset = position_InReferential_InAssembledState - OffsetFromBarycenter_InAssembledState_InReferential;

                StartMoveLetterTo(
                    letter,
                    targetOffset,
                    assembledStateProperties.referential,
                    assembleTransition.letterMovement,
                    OnMoveOneMoveTransitionEnd);
			}
		}

		/// <summary>
		/// Each DuplicatedLetterGroup on this object is resolved on its own.
		/// </summary>
		private void SelectNearestPlacementForEachDuplicates()
		{
			DuplicatedLetterGroup[] duplicatedGroups = GetComponents<DuplicatedLetterGroup>();
			foreach (DuplicatedLetterGroup duplicatedGroup in duplicatedGroups)
				SelectNearestPlacementForEachDuplicates(duplicatedGroup);
		}

		/// <summary>
		/// Greedy matching in group order. Each letter's intended spot, its assembled offset added
		/// to Barycenter, goes to the nearest still-unclaimed letter of the group, compared in x
		/// and y only. A letter nearest to its own spot keeps it; otherwise the nearer letter takes
		/// this one's placement. Ties go to the later candidate because of &lt;=. Relies on
		/// UpdateBarycenter having refreshed Barycenter first.
		/// </summary>
		private void SelectNearestPlacementForEachDuplicates(DuplicatedLetterGroup duplicatedGroup)
        {
            List<Letter> lettersNotHandled = new List<Letter>(duplicatedGroup.letters);
            foreach (Letter letter in duplicatedGroup.letters)
            {
				// Calcul de la position où la lettre devrait être placée
				Vector2 position = letter.OffsetFromBarycenter_InAssembledState + Barycenter;

                // Recherche parmi les doubles le plus proche
                float closestsPlacementDistance = float.PositiveInfinity;
                Letter closestsPlacementDistanceLetter = null;
                foreach (Letter duplicatedLetter in lettersNotHandled)
                {
                    float distance = (position - (Vector2)duplicatedLetter.transform.position).magnitude;
                    if (distance <= closestsPlacementDistance)
                    {
                        closestsPlacementDistance = distance;
                        closestsPlacementDistanceLetter = duplicatedLetter;
                    }
                }

                // On associe les dessins de lettres aux emplacements
                // Si le double le plus proche c'est lui-même
                if (letter == closestsPlacementDistanceLetter)
                    closestsPlacementDistanceLetter.IsADuplicateTheClosest = false;
                // Sinon, on associe le dessin de la lettre qui est PAS le double le plus proche au double du plus proche
                else
                    closestsPlacementDistanceLetter.TakeDuplicatePlacement(letter);

                // Ne gère plus le cas déjà géré
                lettersNotHandled.Remove(closestsPlacementDistanceLetter);
            }
        }

        /// <summary>
        /// Letters jump to their assembled positions, lose drag and move to their disassembled
        /// offsets; each completion goes to OnMoveFromAssembledToDisassembledEnd.
        /// </summary>
        private void LaunchTransitionFromAssembledToDisassembled()
        {
            foreach (Letter letter in lettersToAssemble)
            {
                letter.RestoreAssembledPosition();
                letter.EnableDrag = false;

                Vector3 offset; // It is the correct offset in referential
                offset = letter.OffsetFromBarycenter_InDisassembledState;
                Vector3 position_InReferential_InAssembledState = WorldToReferential(offset, true);
                Vector3 targetOffset = position_InReferential_InAssembledState - OffsetFromBarycenter_InAssembledState_InReferential;


                StartMoveLetterTo(
                    letter,
                    targetOffset,
                    disassembledStateProperties.referential,
                    disassembleTransition.letterMovement,
                    OnMoveFromAssembledToDisassembledEnd);
            }
        }

        private void OnMoveFromAssembledToDisassembledEnd()
        {
            moveTransitionInProgressCount--;
            if (waitForLetterMoveTransitionEnd)
            {
                letterMoveTransitionInProgressCount--;
                if (letterMoveTransitionInProgressCount <= 0)
                {
                    letterMoveTransitionInProgressCount = 0;
                    waitForLetterMoveTransitionEnd = false;
                }
            }
            // After the last move, drag is restored and the assembling phase opens.
            if (moveTransitionInProgressCount <= 0)
                OnTransitionFromAssembledToDisassembledEnd();
        }

		private void OnTransitionFromAssembledToDisassembledEnd()
		{
            foreach (Letter letter in lettersToAssemble)
            {
                letter.EnableDrag = true;
            }

            OnAssemblingBegin();
        }

		/// <summary>
		/// The pivot is recentred before behaviours are notified, so MoveLetterCluster clamps the
		/// recentred position, and before the caller computes letter targets from the pivot.
		/// </summary>
		private void OnAssembleBegin()
		{
            // Removing a handler that was never added has no effect, so clusters that began
            // assembled pass here too.
            SceneController.onChapterQuit -= OnChapterQuit;

            MovePivotToOrigin();

            // The manager hears that the assembling phase is over as soon as reassembly starts,
            // not when the letters land.
            if (!disableMastermind)
                LetterClusterManager.Instance.NotifyAssembling_End(this);

            NotifyLetterComponents_AssembleBegin();

            // Déplacement du pivot
            if (assembleTransition.movePivot)
				MoveToDuringAssembling(assembledStateProperties.position, assembledStateProperties.referential, assembleTransition.pivotMovement);
        }

        /// <summary>
        /// Closes the open assembling phase with the manager when the chapter is left mid-puzzle;
        /// this != null uses Unity's check for a destroyed object.
        /// </summary>
        private void OnChapterQuit()
        {
            if (LetterClusterManager.Instance != null && this != null)
                LetterClusterManager.Instance.NotifyAssembling_End(this);
        }

        /// <summary>
        /// Optionally advances the step, then calls each sibling behaviour's begin hook in
        /// ascending priorityActivation; OrderBy is stable, so equal priorities keep component
        /// order.
        /// </summary>
        private void NotifyLetterComponents_AssembleBegin()
        {
            if (nextStepAtAssembleBegin)
            {
                stepController.NextStep(nextStepDelay);
            }

            LetterClusterBehaviourBase[] behaviours = GetComponents<LetterClusterBehaviourBase>();
            List<LetterClusterBehaviourBase> behavioursList = new List<LetterClusterBehaviourBase>(behaviours);
            behavioursList = behavioursList.OrderBy(o => o.priorityActivation).ToList();
            foreach (LetterClusterBehaviourBase behaviour in behavioursList)
            {
                behaviour.OnLetterClusterAssemble_Begin();
            }
        }

		/// <summary>
		/// Ignores callbacks when no pivot move was started.
		/// </summary>
		private void OnMoveToDuringAssemblingEnd()
		{
			if (!moveToDuringAssembling)
				return;
			OnMoveOneMoveTransitionEnd();
		}

		/// <summary>
		/// Shared completion callback for letter moves and the pivot move; the end notifications
		/// run once the running-move count falls to zero.
		/// </summary>
		private void OnMoveOneMoveTransitionEnd()
		{
			moveTransitionInProgressCount--;
            letterMoveTransitionInProgressCount--;
            if (waitForLetterMoveTransitionEnd)
			{
				letterMoveTransitionInProgressCount--;
				if (letterMoveTransitionInProgressCount <= 0)
				{
					letterMoveTransitionInProgressCount = 0;
					waitForLetterMoveTransitionEnd = false;
				}
			}
			if (moveTransitionInProgressCount <= 0)
			{
				NotifyLetterComponents_AssembleEnd();
				OnAssemblingEnd();
			}
		}

        /// <summary>
        /// Same ordering as the begin pass; the step advances only when nextStepAtAssembleEnd is
        /// set and the assembly was not forced by a step change.
        /// </summary>
        private void NotifyLetterComponents_AssembleEnd()
        {
            if (nextStepAtAssembleEnd && !assembledForcedByStep)
            {
                stepController.NextStep(nextStepDelay);
            }

            LetterClusterBehaviourBase[] behaviours = GetComponents<LetterClusterBehaviourBase>();
            List<LetterClusterBehaviourBase> behavioursList = new List<LetterClusterBehaviourBase>(behaviours);
            behavioursList = behavioursList.OrderBy(o => o.priorityActivation).ToList();
            foreach (LetterClusterBehaviourBase behaviour in behavioursList)
            {
                behaviour.OnLetterClusterAssemble_End();
            }
        }

		/// <summary>
		/// Opens the phase in which the player moves letters: subscribes to chapter quit so the
		/// manager can be closed out, then notifies the manager and each letter.
		/// </summary>
		private void OnAssemblingBegin()
		{
            SceneController.onChapterQuit += OnChapterQuit;

            if (!disableMastermind)
			    LetterClusterManager.Instance.NotifyAssembling_Begin(this);

			foreach (Letter letter in lettersToAssemble)
				letter.OnAssemblingBegin();
		}

		/// <summary>
		/// Letters are told assembly finished, then the move sound is created if it does not exist
		/// yet.
		/// </summary>
		private void OnAssemblingEnd()
		{
			foreach (Letter letter in lettersToAssemble)
				letter.OnAssemblingEnd();

			CreateMoveSound();
		}

		/// <summary>
		/// Counters rise before the coroutine starts, so a callback can never see a count missing
		/// its own move. The target is targetOffset plus the pivot's position in referential space.
		/// </summary>
		private void StartMoveLetterTo(Letter letter, Vector3 targetOffset, Transform referential, Transition_Interpolate_Transform.Properties movementProperties, Action onMovementEnd)
		{
			moveTransitionInProgressCount++;
			letterMoveTransitionInProgressCount++;
			waitForLetterMoveTransitionEnd = true;
			StartCoroutine(Transition_Interpolate_Transform.DoTransition(letter.transform, transform, targetOffset + WorldToReferential(transform.position), referential, movementProperties, onMovementEnd));
		}

		/// <summary>
		/// Any value other than Assembled is treated as Disassembled.
		/// </summary>
		private void OnStateChange()
		{
			switch (_state)
			{
				case EState.Assembled:
					Assemble();
					break;
				default:
				case EState.Disassembled:
					Disassemble();
					break;
			}
		}

		/// <summary>
		/// Records the current layout as the assembled one. Each letter saves its position relative
		/// to this transform, the pivot snapshot is taken in the editor, and the mean of the
		/// letters' assembled positions goes to each letter and, in parent space, to the field.
		/// Example: (0,0,0) and (4,2,0) give (2,1,0). Returns early with no child letters.
		/// </summary>
		private void SaveAssembledState()
		{
			Letter[] letters = GetComponentsInChildren<Letter>(true);
			if (letters.Length == 0) return;

			foreach (Letter letter in letters)
				letter.SaveAssembledPosition(transform);

			SaveStateProperties(assembledStateProperties);

			if (letters.Length > 0)
			{
				Vector3 barycenter = Vector3.zero;
				foreach (Letter letter in letters)
					barycenter += letter.Position_InAssembledState;
				Vector3 barycenter_InAssembledState = barycenter / letters.Length;
				foreach (Letter letter in letters)
					letter.SetBarycenter_InAssembledState(barycenter_InAssembledState);
				barycenter_InAssembledState_InReferential = WorldToReferential(barycenter_InAssembledState);
			}
			else
			{
				barycenter_InAssembledState_InReferential = assembledStateProperties.position;
			}
		}

		/// <summary>
		/// In play, forced assembly: if the player has not assembled yet, letters move into place
		/// from their current barycenter and the step is not advanced at the end. In the editor,
		/// the disassembled layout is saved first, then the assembled pivot and letters are
		/// restored; without an assembled snapshot the letters stay where they are.
		/// </summary>
		private void Assemble(bool saveOtherState = true)
		{
			if (Application.isPlaying)
			{
				if (false == isObjectAssembled)
				{
					isObjectAssembled = true;
                    assembledForcedByStep = true;
                    UpdateBarycenter();
					ReassembleLetterFromBarycenter(barycenter);
				}
				return;
			}

			if (saveOtherState)
				SaveDisassembledState();

			// Restauration des positions en état assemblé.
			RestoreStateProperties(assembledStateProperties);

			// Pas la peine d'aller plus loin si on ne connait pas la position de l'état assemblé
			if (!assembledStateProperties.valid)
				return;

			// On restaure ensuite la position relative des lettres
			Letter[] letters = GetComponentsInChildren<Letter>(true);
			foreach (Letter letter in letters)
				letter.RestoreAssembledPosition();
		}

		/// <summary>
		/// Editor mirror of Assemble: saves the assembled layout, then restores the disassembled
		/// one if it was ever recorded.
		/// </summary>
		private void Disassemble(bool saveOtherState = true)
		{
			if (saveOtherState)
				SaveAssembledState();

			// Restauration des positions en état désassemblé.
			RestoreStateProperties(disassembledStateProperties);

			// Pas la peine d'aller plus loin si on ne connait pas la position de l'état désassemblé
			if (!disassembledStateProperties.valid)
				return;

			// On restaure ensuite la position relative des lettres
			Letter[] letters = GetComponentsInChildren<Letter>(true);
			foreach (Letter letter in letters)
				letter.RestoreDisassembledPosition();
		}

		/// <summary>
		/// Same as SaveAssembledState for the disassembled layout, but skipped entirely in play
		/// mode.
		/// </summary>
		private void SaveDisassembledState()
		{
			if (Application.isPlaying)
				return;

			Letter[] letters = GetComponentsInChildren<Letter>(true);
			if (letters.Length == 0) return;

			foreach (Letter letter in letters)
				letter.SaveDisassembledPosition(transform);

			SaveStateProperties(disassembledStateProperties);

			if (letters.Length > 0)
			{
				Vector3 barycenter = Vector3.zero;
				foreach (Letter letter in letters)
					barycenter += letter.Position_InDisassembledState;
				Vector3 barycenter_InDisassembledState = barycenter / letters.Length;
				foreach (Letter letter in letters)
					letter.SetBarycenter_InDisassembledState(barycenter_InDisassembledState);
				barycenter_InDisassembledState_InReferential = WorldToReferential(barycenter_InDisassembledState);
			}
			else
			{
				barycenter_InDisassembledState_InReferential = disassembledStateProperties.position;
			}
		}

		/// <summary>
		/// Snapshots are written only in the editor, so play-time movement never overwrites the
		/// serialized layouts.
		/// </summary>
		private void SaveStateProperties(StateProperties stateProperties)
		{
			if (Application.isPlaying)
				return;
			
			// Save the state
			stateProperties.referential = Referential;
			stateProperties.CopyFrom(transform, transform.parent);
		}

        private void RestoreStateProperties(StateProperties stateProperties)
        {
            stateProperties.CopyTo(transform);
        }

		/// <summary>
		/// Moves the pivot without moving the letters: they are detached, SetParent keeping world
		/// positions by default, the pivot goes to the barycenter plus the assembled offset, then
		/// each letter returns to its stored parent. Example: barycenter (3,0,0) and offset (1,0,0)
		/// put the pivot at (4,0,0) in parent space.
		/// </summary>
		private void MovePivotToOrigin()
		{
			Letter[] letters = GetComponentsInChildren<Letter>(true);
			foreach (Letter letter in letters)
			{
				letter.TransformParent = letter.transform.parent;
				letter.gameObject.transform.SetParent(null);
			}

			transform.position = ReferentialToWorld(WorldToReferential(Barycenter) + OffsetFromBarycenter_InAssembledState_InReferential);

			foreach (Letter letter in letters)
				letter.transform.SetParent(letter.TransformParent);
		}

		/// <summary>
		/// Its area is the override value when overrideLetterMoveSoundArea is set, otherwise the
		/// sum of the letter areas.
		/// </summary>
		private void CreateMoveSound()
		{
			if (moveSound != null)
				return;

			moveSound = LetterMoveSound.CreateLetterMoveSound(gameObject, ComputeTotalClusterArea(), 1f);
			moveSound.Active = true;
		}

		private float ComputeTotalClusterArea()
		{
			if (overrideLetterMoveSoundArea)
				return letterMoveSoundAreaOverrided;
			else
			{
				float Area = 0;
				foreach(Letter letter in lettersToAssemble)
				{
					Area += letter.Area;
				}
				return Area;
			}
		}

	}
}
