/*
 * Drives one puzzle letter. While a press is held, the letter follows the pointer across a plane
 * facing the camera, and on request it decides whether its current spot counts as assembled.
 * Assembled and disassembled positions are saved in edit mode, optionally relative to a
 * referential transform, and offsets from a cluster barycenter are derived from them. Placement is
 * judged by a validator, a mastermind validator, or a barycenter distance. Letters grouped as
 * duplicates compete, so the one nearest a slot claims it. Initialize links the cluster and hands
 * the letter to its add-on behaviours.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using selsavio;

namespace LorsaDex
{
    /// <summary>
    /// Handles letter dragging and placement validation.
    /// </summary>
    public class Letter : AObjectThanCanReceiveClickNotification
    {
        public Action onAssembling_Begin;
        public Action onAssembling_End;
        /// <summary>
        /// Raised once per drag, on the first frame the pointer has moved off the grab point.
        /// </summary>
        public Action<Letter> onLetterDrag_Begin;
        /// <summary>
        /// Raised on every press with the pressed world point, even when dragging is disabled.
        /// </summary>
        public Action<Letter, Vector3> onLetterDown;
        /// <summary>
        /// Raised on every release, before the drag flag is cleared.
        /// </summary>
        public Action<Letter> onLetterUp;

        /// <summary>
        /// When true, every placement check reports valid without consulting validators or
        /// distances.
        /// </summary>
        public bool alwaysValid = false;
        /// <summary>
        /// Makes MaxDistanceFromBarycenter return maxDistanceFromBarycenterOverride instead of the
        /// caller's default.
        /// </summary>
        public bool overrideMaxDistanceFromBarycenter;
        public float maxDistanceFromBarycenterOverride = 1.0f;
        /// <summary>
        /// Validator for normal checks; when it is null, validity falls back to the barycenter
        /// distance.
        /// </summary>
        public LetterValidatorBase validatorOverride;
        /// <summary>
        /// Takes priority over validatorOverride, but only in mastermind checks.
        /// </summary>
        public LetterValidatorBase validatorOverride_Mastermind;

        /// <summary>
        /// Mirrors the last result of the public IsLetterPlacementValid so it can be inspected.
        /// </summary>
        public bool debug_isLetterPlacementValid;
        public bool debug_updateDebugArea;
        public float debug_Area;

        /// <summary>
        /// The other letters that can take this letter's slot, and whose slots this letter can
        /// take; DuplicatedLetterGroup fills it.
        /// </summary>
        public List<Letter> duplicateLetters = new List<Letter>();

        /// <summary>
        /// Set by Initialize; the barycenter checks read the cluster's barycenter and
        /// maxDistanceAssemble from it.
        /// </summary>
        LetterCluster letterCluster;

        /// <summary>
        /// Assembled position minus barycenter, both in the assembled referential's space, as set
        /// by SetBarycenter_InAssembledState.
        /// </summary>
        [SerializeField]
        Vector3 offsetFromBarycenter_InAssembledState_InReferential;
        /// <summary>
        /// Disassembled position minus barycenter, both in the disassembled referential's space, as
        /// set by SetBarycenter_InDisassembledState.
        /// </summary>
        [SerializeField]
        Vector3 offsetFromBarycenter_InDisassembledState_InReferential;

        /// <summary>
        /// Set by TakeDuplicatePlacement and cleared at the start of each duplicate-aware placement
        /// check.
        /// </summary>
        bool isADuplicateTheClosest = false;
        /// <summary>
        /// Multiplies the area cached in Awake to give Area.
        /// </summary>
        public float areaScaleModifier = 1;
        /// <summary>
        /// Unscaled area, computed once from the 2D collider in Awake.
        /// </summary>
        float area;

        // Was put due to a Bug: the best placement proposition was for the duplicate, so we tell that the letter is closed, taking the duplicate settings, mainly the barycenter & max distance
        Transform transformParent;    // le parent du letterDuplicate n'est pas forcement le parent de Letter et donc faire TransformParent = letterDuplicate.transform.parent; ne marche pas. comme la premiere ligne est:  transform.SetParent(TransformParent);
        /// <summary>
        /// Offset of the letter whose slot this one claimed, copied in TakeDuplicatePlacement and
        /// read through OffsetFromBarycenter_InAssembledState_Duplicate.
        /// </summary>
        Vector3 offsetFromBarycenter_InAssembledState_InReferential_Duplicate;

        /// <summary>
        /// True from press to release while dragging is enabled; Update moves the letter only while
        /// this is set.
        /// </summary>
        bool isDragged;
        /// <summary>
        /// Set on press, and cleared on the first Update in which the pointer has left the grab
        /// point; that same Update raises onLetterDrag_Begin.
        /// </summary>
        bool waitForBeginDrag;

        /// <summary>
        /// Saved only in edit mode. valid stays false until the first save, and until then the
        /// position getters fall back to the current transform.
        /// </summary>
        [SerializeField]
        StateProperties assembledStateProperties = new StateProperties();
        [SerializeField]
        StateProperties disassembledStateProperties = new StateProperties();

        // Properties

        public float Area => area * areaScaleModifier;

        // Exposed for debug
        public Transform TransformParent
        {
            get => transformParent;
            set => transformParent = value;
        }
        public bool IsADuplicateTheClosest
        {
            get => isADuplicateTheClosest;
            set => isADuplicateTheClosest = value;
        }

        /// <summary>
        /// Returns the stored position in referential space, or the current world position when
        /// nothing was saved.
        /// </summary>
        public Vector3 Position_InAssembledState_InReferential
        {
            get
            {
                if (assembledStateProperties.valid)
                {
                    return assembledStateProperties.position;
                }
                return transform.position;
            }
        }
        public Vector3 Position_InDisassembledState_InReferential
        {
            get
            {
                if (disassembledStateProperties.valid)
                {
                    return disassembledStateProperties.position;
                }
                return transform.position;
            }
        }

        /// <summary>
        /// Returns the assembled position in world space by mapping the stored point through the
        /// referential (translation included).
        /// </summary>
        public Vector3 Position_InAssembledState
        {
            get
            {
                if (assembledStateProperties.valid)
                {
                    return assembledStateProperties.ReferentialToWorld(assembledStateProperties.position);
                }
                return transform.position;
            }
        }

        /// OffsetFromBarycenter_InAssembledState_Duplicate
        /// Was put due to a Bug: the best placement proposition was for the duplicate, so we tell that the letter is closed, taking the duplicate settings, mainly the barycenter & max distance
        public Vector3 OffsetFromBarycenter_InAssembledState_Duplicate => assembledStateProperties.ReferentialToWorld(offsetFromBarycenter_InAssembledState_InReferential_Duplicate,
                                                 true);

        /// <summary>
        /// Converted as a vector, so only the referential's rotation and scale apply, not its
        /// translation. For example, a referential at (10,0,0), unrotated and unscaled, leaves an
        /// offset of (2,1,0) unchanged.
        /// </summary>
        public Vector3 OffsetFromBarycenter_InAssembledState => assembledStateProperties.ReferentialToWorld(offsetFromBarycenter_InAssembledState_InReferential,
                                                 true);

        public Vector3 OffsetFromBarycenter_InDisassembledState => disassembledStateProperties.ReferentialToWorld(offsetFromBarycenter_InDisassembledState_InReferential,
                                                 true);

        public Vector3 Position_InDisassembledState
        {
            get
            {
                if (disassembledStateProperties.valid)
                {
                    return disassembledStateProperties.ReferentialToWorld(disassembledStateProperties.position);
                }
                return transform.position;
            }
        }

        #region static
        /// <summary>
        /// Uses the scaled Area of a Letter on the collider's object when one exists, and otherwise
        /// computes the raw area; a null collider gives 0.
        /// </summary>
        public static float GetArea(Collider2D collider)
        {
            if (collider == null) return 0;

            Letter letter = collider.GetComponent<Letter>();
            if (letter != null)
            {
                return letter.Area;
            }
            return ComputeArea(collider);
        }


        /// <summary>
        /// Stores the assembled position minus the barycenter, both in referential space. For
        /// example, with no referential, a saved position (3,2,0) and barycenter (1,1,0) give the
        /// offset (2,1,0), so placement checks aim at barycenter plus (2,1,0).
        /// </summary>
        public void SetBarycenter_InAssembledState(Vector3 barycenter)
        {
            offsetFromBarycenter_InAssembledState_InReferential = Position_InAssembledState_InReferential - assembledStateProperties.WorldToReferential(barycenter);
        }

        public void SetBarycenter_InDisassembledState(Vector3 barycenter)
        {
            offsetFromBarycenter_InDisassembledState_InReferential = Position_InDisassembledState_InReferential - disassembledStateProperties.WorldToReferential(barycenter);
        }




        bool enableDrag = true;
        /// <summary>
        /// Disabling cancels a drag in progress, while presses still raise onLetterDown.
        /// </summary>
        public bool EnableDrag
        {
            // pour l'anime mastermind...
            get => enableDrag;

            set
            {
                enableDrag = value;
                if (!enableDrag)
                {
                    isDragged = false;
                }
            }
        }

        /// <summary>
        /// Pointer minus letter position at the grab, held constant so the letter keeps the same
        /// point under the finger.
        /// </summary>
        Vector3 diffWithObjectCenter = Vector3.zero;


        /// <summary>
        /// Width times height of a 3D BoxCollider's size, ignoring scale, or 0 when there is none.
        /// It is separate from Area, which comes from the 2D collider.
        /// </summary>
        public float Surface
        {
            get
            {
                BoxCollider boxCollider = GetComponent<BoxCollider>();
                if (boxCollider != null)
                {
                    return boxCollider.size.x * boxCollider.size.y;
                }
                return 0;
            }
        }

        /// <summary>
        /// Called when assembling of the cluster begins
        /// </summary>
        public void OnAssemblingBegin()
        {
            // Listeners run before the add-on behaviours are notified.
            if (onAssembling_Begin != null)
            {
                onAssembling_Begin();
            }
            NotifyLetterBehaviours_Assembling_Begin();
        }

        /// <summary>
        /// Called when assembling of the cluster stops 
        /// </summary>
        public void OnAssemblingEnd()
        {
            if (onAssembling_End != null)
            {
                onAssembling_End();
            }
            NotifyLetterBehaviours_Assembling_End();
        }



        /// <summary>
        /// Press: notifies onLetterDown first, then, only if dragging is enabled, starts a drag and
        /// records the grab offset. Update does the actual moving.
        /// </summary>
        public override void OnBeginClick(Vector3 pointClicked)
        {
            // Letter scale up bug
            if (onLetterDown != null)
            {
                onLetterDown(this, pointClicked);
            }

            if (!enableDrag)
            {
                return;
            }
            isDragged = true;
            waitForBeginDrag = true;
            diffWithObjectCenter = pointClicked - transform.position;
        }

        /// <summary>
        /// Release: notifies onLetterUp, then stops the drag.
        /// </summary>
        public override void OnEndClick()
        {
            // Letter scale up bug
            if (onLetterUp != null)
            {
                onLetterUp(this);
            }
            isDragged = false;
        }


        /// <summary>
        /// Returns the letter's own limit when its override is enabled, otherwise the given
        /// default.
        /// </summary>
        public float MaxDistanceFromBarycenter(float maxDistanceFromBarycenterDefault)
        {
            if (overrideMaxDistanceFromBarycenter)
            {
                return (maxDistanceFromBarycenterOverride);
            }
            else
            {
                return (maxDistanceFromBarycenterDefault);
            }
        }

        //si la lettre est pret d'avoir la distance assemblée, retourn true
        public bool isCloseToHisOriginalPosition(float maxDistance, Vector3 barycenter)
        {
            // Same test as IsOnBarycenterRange, but against a barycenter the caller supplies. A
            // distance exactly equal to the limit passes.
            float distToAssemble = Vector3.Distance(transform.position, barycenter + assembledStateProperties.ReferentialToWorld(offsetFromBarycenter_InAssembledState_InReferential, true));
            if (distToAssemble > MaxDistanceFromBarycenter(maxDistance))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same duplicate-aware check as IsLetterPlacementValid, but it prefers the mastermind
        /// validator and leaves the debug flag untouched.
        /// </summary>
        public bool IsValidForMastermind()
        {
            return IsLetterPlacementValid(true);
        }

        // Check if the letter is positioned valid regarding to the cluster barycenter proximity.
        public bool IsLetterPlacementValid()
        {
            bool valid = IsLetterPlacementValid(false);
            debug_isLetterPlacementValid = valid;
            return valid;
        }

        // Was put due to a Bug: the best placement proposition was for the duplicate, so we tell that the letter is closed, taking the duplicate settings, mainly the barycenter & max distance
        public void TakeDuplicatePlacement(Letter duplicate)
        {
            // Copies the other letter's offset as stored, in that letter's referential space; the
            // Duplicate offset property later converts it with this letter's referential.
            IsADuplicateTheClosest = true;
            offsetFromBarycenter_InAssembledState_InReferential_Duplicate = duplicate.offsetFromBarycenter_InAssembledState_InReferential;
        }



        #endregion static

        #region PrivateProtected
        protected LetterCluster LetterCluster => letterCluster;


        /// <summary>
        /// Answers whether this letter's current spot satisfies the duplicate's slot. The two swap
        /// positions, the duplicate checks its own validity there, and then both are put back.
        /// Because both letters move, the set of occupied positions stays the same during the
        /// check. When duplicate is this letter, the swap changes nothing and the letter checks its
        /// own spot.
        /// </summary>
        bool CanUseDuplicatePlacement(Letter duplicate, bool forMastermind)
        {
            bool valid = false;

            //on stocke la position initiale
            Vector3 duplicatePosition = duplicate.transform.position;
            Vector3 letterPosition = transform.position;

            //on set la position des lettres a leur position d'origine
            duplicate.transform.position = letterPosition;
            transform.position = duplicatePosition;


            //on calcul la distance jusqu'a la position finale
            valid = duplicate._IsLetterPlacementValid(forMastermind);

            //on retourne dans l'etat initial
            duplicate.transform.position = duplicatePosition;
            transform.position = letterPosition;

            return valid;
        }

        /// <summary>
        /// Measures the distance from this letter's current spot to the duplicate's valid position,
        /// using the duplicate's validator or barycenter offset. Only the duplicate is moved, and
        /// it is restored afterward. Passing this letter itself yields its own distance.
        /// </summary>
        float ComputeDistanceFromDuplicateValidPosition(Letter duplicate, bool forMastermind)
        {
            float distance = 0;

            //on stocke la position initiale
            Vector3 position = duplicate.transform.position;

            //on calcul la distance jusqu'a la position finale
            duplicate.transform.position = transform.position;
            distance = duplicate.ComputeDistanceFromValidPosition(duplicate, forMastermind);

            //on retourne dans l'etat initial
            duplicate.transform.position = position;

            return distance;
        }

        /// <summary>
        /// With duplicates, a letter counts as placed when it satisfies some slot, its own or a
        /// duplicate's, and no other duplicate is at least as close to that slot. The first such
        /// slot in list order is claimed. Example with duplicates A and B: A sits 0.3 from B's slot
        /// while B is far from it, so A claims B's slot. Had B been 0.2 from its own slot, A would
        /// fail there.
        /// </summary>
        bool IsLetterPlacementValid(bool forMastermind)
        {
            //on refresh la proposition de duplicate pour prendre la meilleure
            IsADuplicateTheClosest = false;

            if (duplicateLetters.Count > 0)
            {
                // on récupère les lettres qui peuvent être placées valides
                List<Letter> validDuplicateList = duplicateLetters.FindAll(item => CanUseDuplicatePlacement(item, forMastermind));

                // The letter's own slot is tried after every duplicate's slot.
                if (_IsLetterPlacementValid(forMastermind))
                    validDuplicateList.Add(this);

                //on recupere la distance avec l'original valid le plus pret
                foreach (Letter duplicate_atValidPlacement in validDuplicateList)
                {
                    // This letter's distance to the candidate slot, which the other duplicates
                    // must match or beat.
                    float distAtValid = ComputeDistanceFromDuplicateValidPosition(duplicate_atValidPlacement,
                     forMastermind);
                    //on regarde pour chaque original valide si il y a un autre original valide plus pret
                    bool notCloseToValids = true;
                    // Collects the duplicates whose current spot also satisfies the candidate
                    // slot. When the candidate is itself a duplicate, it appears in this list and
                    // is measured at its own spot.
                    List<Letter> ValidFromHereList = duplicateLetters.FindAll(
                     item => item.CanUseDuplicatePlacement(duplicate_atValidPlacement, forMastermind));
                    foreach (Letter duplicate_Near_To_His_Valid_Position in ValidFromHereList)
                    {
                        float distToOtherValid = duplicate_Near_To_His_Valid_Position.
                         ComputeDistanceFromDuplicateValidPosition(duplicate_atValidPlacement, forMastermind);
                        // Ties go to the other letter, so two letters equally close to one slot
                        // both lose it.
                        if (distToOtherValid <= distAtValid)
                        {
                            notCloseToValids = false;
                            break;
                        }
                    }

                    //si aucune lettre n'est plus pret, c'est donc la bonne position valid
                    if (notCloseToValids)
                    {
                        // This also runs when the candidate is this letter, in which case it
                        // copies the letter's own offset.
                        TakeDuplicatePlacement(duplicate_atValidPlacement);
                        return (true);
                    }
                }
            }
            else
            {
                // Without duplicates this is plain validity, and IsADuplicateTheClosest stays
                // false.
                return _IsLetterPlacementValid(forMastermind);
            }

            // Reached when every satisfied slot has a duplicate at least as close, or when no slot
            // is satisfied at all.
            return (false);
        }

        /// <summary>
        /// Checks in order: alwaysValid, then the chosen validator, then the barycenter distance
        /// against the cluster's maxDistanceAssemble or this letter's override.
        /// </summary>
        bool _IsLetterPlacementValid(bool forMastermind)
        {
            if (alwaysValid)
            {
                return (true);
            }

            //get the validator if available
            LetterValidatorBase validator = GetValidator(forMastermind);

            //use the validator
            if (validator != null)
            {
                return (validator.IsLetterEmplacementValid(this, this.letterCluster));
            }

            //by default: the distance with the barycenter
            return (IsOnBarycenterRange(letterCluster.maxDistanceAssemble));
        }

        /// <summary>
        /// The letter argument is passed to the validator. The barycenter fallback ignores it and
        /// measures this letter's own transform.
        /// </summary>
        float ComputeDistanceFromValidPosition(Letter letter, bool forMastermind)
        {
            //get the validator if available
            LetterValidatorBase validator = GetValidator(forMastermind);

            //use the validator
            if (validator == null)
            {
                //by default: the distance with the barycenter
                return (ComputeDistanceFromBarycenter());
            }

            return validator.ComputeDistanceFromValidPosition(letter, this.letterCluster);
        }

        /// <summary>
        /// The mastermind validator applies only to mastermind checks, and only when it is set.
        /// Otherwise validatorOverride is returned, and it may be null.
        /// </summary>
        LetterValidatorBase GetValidator(bool forMasterMind)
        {
            if (forMasterMind && validatorOverride_Mastermind)
            {
                return (validatorOverride_Mastermind);
            }
            return (validatorOverride);
        }

        /// <summary>
        /// The target is the cluster barycenter plus the assembled offset converted as a vector.
        /// For example, barycenter (1,1,0), offset (2,1,0) and a letter at (3,2,0) give a distance
        /// of 0.
        /// </summary>
        float ComputeDistanceFromBarycenter()
        {
            return (Vector3.Distance(transform.position,
             letterCluster.Barycenter + assembledStateProperties.ReferentialToWorld(offsetFromBarycenter_InAssembledState_InReferential, true)));
        }

        /// <summary>
        /// A distance exactly equal to the limit still counts as in range.
        /// </summary>
        bool IsOnBarycenterRange(float maxDistance)
        {
            //on test en premier lieu la distance du barycentre
            float dist = ComputeDistanceFromBarycenter();
            if (dist > MaxDistanceFromBarycenter(maxDistance))
            {
                return (false);
            }

            return true;
        }

        /// <summary>
        /// Records the current transform for the assembled layout; this does nothing in play mode.
        /// </summary>
        public void SaveAssembledPosition(Transform referential)
        {
            SaveStateProperties(assembledStateProperties, referential);
        }

        /// <summary>
        /// Moves the letter back only if a position was saved earlier.
        /// </summary>
        public void RestoreAssembledPosition()
        {
            RestoreStateProperties(assembledStateProperties);
        }

        public void SaveDisassembledPosition(Transform referential)
        {
            SaveStateProperties(disassembledStateProperties, referential);
        }

        public void RestoreDisassembledPosition()
        {
            RestoreStateProperties(disassembledStateProperties);
        }

        /// <summary>
        /// Must run after Awake, so that the move-sound behaviour Awake adds is initialized along
        /// with the others. The mastermind hint controller is added only when there is a cluster
        /// that allows mastermind.
        /// </summary>
        public void Initialize(LetterCluster letterCluster)
        {
            this.letterCluster = letterCluster;

            // Mastermind letter initialization
            if ((letterCluster != null) && !letterCluster.disableMastermind)
            {
                CreateLetterBehaviour<LetterMastermindHintController>();
            }

            InitializeLetterBehaviours();
        }

        void SaveStateProperties(StateProperties stateProperties, Transform referential)
        {
            // Layout positions are authored in edit mode, so saved values are never overwritten at
            // runtime.
            if (Application.isPlaying)
                return;
            stateProperties.CopyFrom(transform, referential);
        }

        void RestoreStateProperties(StateProperties stateProperties)
        {
            if (!stateProperties.valid)
                return;
            stateProperties.CopyTo(transform);
        }
        #endregion PrivateProtected

        #region MonoBehaviour

        /// <summary>
        /// Saved position for one layout. It is in world space when referential is null, otherwise
        /// in the referential's local space, so the layout follows the referential if it moves.
        /// valid records whether anything has been saved.
        /// </summary>
        [Serializable]
        public class StateProperties
        {
            public bool valid;
            public Vector3 position;
            public Transform referential;

            public void CopyFrom(Transform transform, Transform referential)
            {
                valid = true;
                this.referential = referential;

                if (referential == null)
                {
                    position = transform.position;
                }
                else
                {
                    position = referential.InverseTransformPoint(transform.position);
                }
            }

            public void CopyTo(Transform transform)
            {
                if (!valid)
                    return;

                if (referential == null)
                {
                    transform.position = position;
                }
                else
                {
                    transform.position = referential.TransformPoint(position);
                }
            }

            /// <summary>
            /// With vector false the conversion includes the referential's translation; with vector
            /// true only rotation and scale apply. With no referential, the input is returned as
            /// is.
            /// </summary>
            public Vector3 WorldToReferential(Vector3 positionWorld, bool vector = false)
            {
                if (referential == null)
                {
                    return positionWorld;
                }

                if (vector)
                {
                    return referential.InverseTransformVector(positionWorld);
                }
                else
                {
                    return referential.InverseTransformPoint(positionWorld);
                }
            }

            /// <summary>
            /// Inverse of WorldToReferential. For example, with the referential at (10,0,0),
            /// unrotated and unscaled, the point (1,0,0) maps to (11,0,0) while the vector (1,0,0)
            /// stays (1,0,0).
            /// </summary>
            public Vector3 ReferentialToWorld(Vector3 position_InReferential, bool vector = false)
            {
                if (referential == null)
                {
                    return position_InReferential;
                }

                if (vector)
                {
                    return referential.TransformVector(position_InReferential);
                }
                else
                {
                    return referential.TransformPoint(position_InReferential);
                }
            }
        }

        /// <summary>
        /// The 2D collider used for the area; Awake forces it to be a trigger.
        /// </summary>
        Collider2D colliderComponent;

        void Awake()
        {
            colliderComponent = GetComponent<Collider2D>();
            if (colliderComponent != null)
            {
                // As a trigger, the collider reports overlaps without physics pushing the letter
                // around.
                colliderComponent.isTrigger = true;
            }

            UpdateDebugArea();
            // The area must be cached before the move-sound behaviour is added, because
            // AddComponent runs that component's Awake at once and it reads Area.
            area = ComputeArea(colliderComponent);

            CreateLetterBehaviour<LetterBehaviour_MoveSound>();

            gkComponentBuilderUtility.GetOrAddComponent<ColliderSkin>(gameObject);
        }

        void Update()
        {
            if (debug_updateDebugArea)
            {
                UpdateDebugArea();
            }

            //on la fait se deplacer si une touch est en cours
            if (isDragged)
            {
                // Casts from the main camera through the current touch onto a plane facing
                // Vector3.forward that passes through the grab point, so the letter moves in X and
                // Y and keeps its Z.
                Ray ray = PuzzleManager.Instance.mainCamera.ScreenPointToRay(TouchClickLocation);
                Plane plane = new Plane(Vector3.forward, transform.position + diffWithObjectCenter);
                float distance;

                if (plane.Raycast(ray, out distance))
                {
                    //on recupere le point ou le joueur touche
                    Vector3 pointTouched = ray.GetPoint(distance);

                    //on transforme ce point en position lettre
                    Vector3 newLetterPos = transform.position + diffWithObjectCenter;

                    // On the first frame the pointer has moved off the grab point, the offset is
                    // re-anchored to the current touch so the letter does not jump, and the drag
                    // start is signalled.
                    if (waitForBeginDrag && pointTouched != newLetterPos)
                    {
                        diffWithObjectCenter = pointTouched - transform.position;
                        waitForBeginDrag = false;
                        if (onLetterDrag_Begin != null)
                        {
                            onLetterDrag_Begin(this);
                        }
                    }

                    // The letter follows the touch while keeping the grab offset.
                    transform.position = pointTouched - diffWithObjectCenter;
                }
            }
        }
        #endregion

        void UpdateDebugArea()
        {
        }

        #region letter behaviour
        /// <summary>
        /// Add-on components created by this letter; only these receive Initialize and the
        /// assembling notifications.
        /// </summary>
        List<LetterBehaviourBase> behaviours = new List<LetterBehaviourBase>();

        void InitializeLetterBehaviours()
        {
            foreach (LetterBehaviourBase behaviour in behaviours)
            {
                behaviour.Initialize(this);
            }
        }

        void NotifyLetterBehaviours_Assembling_Begin()
        {
            foreach (LetterBehaviourBase behaviour in behaviours)
            {
                behaviour.Assembling_Begin();
            }
        }

        void NotifyLetterBehaviours_Assembling_End()
        {
            foreach (LetterBehaviourBase behaviour in behaviours)
            {
                behaviour.Assembling_End();
            }
        }

        void CreateLetterBehaviour<T>() where T : LetterBehaviourBase
        {
            // Adds a new component on each call; AddComponent runs that component's Awake
            // immediately.
            behaviours.Add(gameObject.AddComponent<T>());
        }
        #endregion

        /// <summary>
        /// Measures the collider's area in world units as if it were unrotated about Z. The
        /// transform is unparented and its Z rotation zeroed, then the parent and local rotation
        /// are restored afterward.
        /// </summary>
        public static float ComputeArea(Collider2D collider)
        {
            if (collider == null) return 0;

            Transform transform = collider.transform;
            Transform parent = transform.parent;
            Quaternion localRotation = transform.localRotation;

            // Because the world position is kept, localScale now matches the world scale, which
            // the circle branch reads.
            transform.SetParent(null);

            Vector3 euler = transform.localEulerAngles;
            euler.z = 0; // Only support Z axis rotation for now, because we want to support only in plane collliders
            transform.localEulerAngles = euler;

            float area = 0;
            if (collider is CircleCollider2D)
            {
                float radius = (collider as CircleCollider2D).radius;
                Vector3 localScale = transform.localScale;
                // Uses the larger of the X and Y scales. For example, radius 0.5 with scale (2,1)
                // gives radius 1 and an area of π.
                float scale = Mathf.Max(localScale.x, localScale.y);
                radius *= scale;

                area = Mathf.PI * radius * radius;
            }
            else if (collider is PolygonCollider2D)
            {
                PolygonCollider2D polygon = collider as PolygonCollider2D;

                // Points are in local space; TransformPoint applies the remaining scale and
                // rotation before the polygon area is taken.
                List<Vector2> worldPoints = new List<Vector2>(polygon.points);

                for (int i = 0; i < worldPoints.Count; i++)
                {
                    // Count in FP rotation
                    worldPoints[i] = transform.TransformPoint(worldPoints[i]);
                }

                area = gkPolygon2D_Utility.ComputeArea_ForNotIntersectingPolygon(worldPoints);
            }
            else
            {
                // Other colliders use their axis-aligned bounds; with the Z rotation removed, an
                // unscaled-offset box gives its width times height.
                Vector2 size = collider.bounds.size;
                area = size.x * size.y;
            }

            // Reparenting keeps the world pose, and restoring the saved local rotation undoes the
            // zeroed Z angle.
            transform.SetParent(parent);
            transform.localRotation = localRotation;

            return area;
        }
    }
}
