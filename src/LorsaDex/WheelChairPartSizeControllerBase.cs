/*
 * Holds a fractional index into a table of size values and passes the interpolated size to
 * SetValue, which subclasses apply to transforms. IncrementIndex steps the index and fires an
 * animator trigger that depends on whether the step fits in the table. sizeIndexAnimatedAddition
 * shifts the index used for sampling and can reach past either end. In edit mode Update reclamps
 * the index and applies it; in play mode it applies the sampled value each frame.
 * InCorrectPosition checks the whole part of the index against successIndex.
 */
using UnityEngine;

namespace LorsaDex
{
    [ExecuteInEditMode]
    [AddComponentMenu("LorsaDex/WheelChairPartSizeControllerBase")]
    public class WheelChairPartSizeControllerBase : MonoBehaviour
    {
        public int successIndex = 2;
        public float[] values = new float[] { 0.5f, 0.75f, 1f, 1.25f, 1.5f };
        [SerializeField]
        float sizeIndex = 2;

        [SerializeField]
        float sizeIndexAnimatedAddition = 0;

        public bool InCorrectPosition
        {
            get
            {
                // Uses the floor of the stored index, so 2.7 counts as index 2.
                return successIndex == Mathf.FloorToInt(sizeIndex);
            }
        }

        float SizeIndex
        {
            get { return ClampedSizeIndex(sizeIndex); }
            set
            {
                sizeIndex = value;
                // Reading back through the clamping getter keeps the field between 0 and
                // values.Length - 1. With five values, setting 7 stores 4.
                sizeIndex = SizeIndex;
                OnSetSizeIndex();
            }
        }

        int SizeIndexInf
        {
            get
            {
                // At the top end with a positive addition, the pair below is used so the value
                // extrapolates. Example: index 4 with an addition of 0.2 gives Inf 3, Sup 4 and a
                // percent of 1.2, so 1.25 + 0.25 × 1.2 = 1.55.
                if (SizeIndex >= values.Length - 1 && sizeIndexAnimatedAddition > 0) 
                        return Mathf.CeilToInt(SizeIndex - 1);
                return Mathf.FloorToInt(ClampedSizeIndex(sizeIndex + sizeIndexAnimatedAddition));
            }
        }

        int SizeIndexSup
        {
            get
            {
                // At the bottom with a negative addition, index 0 and -0.2 give Inf 0, Sup 1 and a
                // percent of -0.2. The value is then 0.5 - 0.05 = 0.45.
                if (SizeIndex <= 0 && sizeIndexAnimatedAddition < 0)
                    return Mathf.CeilToInt(SizeIndex + 1);
                return Mathf.CeilToInt(ClampedSizeIndex(sizeIndex + sizeIndexAnimatedAddition));
            }
        }

        float SizeIndexRangePercent
        {
            get 
            {
                // A whole index makes Inf and Sup equal, and returning 0 avoids dividing by zero.
                if (SizeIndexSup == SizeIndexInf)
                    return 0;
                return (SizeIndex + sizeIndexAnimatedAddition - SizeIndexInf) / (SizeIndexSup - SizeIndexInf);
            }
        }

        float Value
        {
            get
            {
                // Example: index 1.5 with no addition gives Inf 1, Sup 2 and a percent of 0.5, so
                // 0.75 + 0.25 × 0.5 = 0.875.
                return values[SizeIndexInf] + (values[SizeIndexSup] - values[SizeIndexInf])*SizeIndexRangePercent;
            }
        }

        Animator animator;

        public void IncrementIndex(int indexIncrement)
        {
            // An increment of 0 takes the decrease branch.
            if (indexIncrement > 0)
            {
                if (SizeIndex >= values.Length - 1)
                    animator.SetTrigger("CantIncreaseMore");
                else
                    animator.SetTrigger("Increase");
            }
            else
            {
                if (SizeIndex <= 0)
                    animator.SetTrigger("CantDecreaseMore");
                else
                    animator.SetTrigger("Decrease");
            }
            // Lets the animator process the trigger at once, with no time advanced, before the
            // index changes.
            animator.Update(0);
            // The step is added to the clamped index and clamped again by the setter, which then
            // applies the new value.
            SizeIndex += indexIncrement; 
        }

        void Awake()
        {
            animator = GetComponent<Animator>();
        }

        void Update()
        {
            if (!Application.isPlaying)
            {
                // Reassigning runs the setter, which clamps the value typed into the inspector and
                // applies it.
                SizeIndex = sizeIndex;
            }
            else
            {
                // Samples every frame, so changes to sizeIndexAnimatedAddition show up.
                SetValue(Value);
            }
        }

        protected virtual void SetValue(float value)
        { }

        void OnSetSizeIndex()
        {
            // An empty table applies nothing, since Value would index into it.
            if (values.Length <= 0)
                return;
            SetValue(Value);
        }

        float ClampedSizeIndex(float index)
        {
            return Mathf.Clamp(index, 0,values.Length-1);
        }
    }
}
