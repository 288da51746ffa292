/*
 * Base class for add-on components of a Letter. Initialize stores the owning letter, and the
 * public assembling calls forward to overridable hooks that do nothing by default.
 */
using UnityEngine;

namespace LorsaDex
{
    [AddComponentMenu("LorsaDex/LetterBehaviourBase")]
    public abstract class LetterBehaviourBase : MonoBehaviour
    {
        Letter letter;

        /// <summary>
        /// Null until Initialize runs.
        /// </summary>
        protected Letter Letter { get => letter; }

        public void Initialize(Letter letter)
        {
            this.letter = letter;
        }

        public void Assembling_Begin()
        {
            OnAssembling_Begin();
        }
        public void Assembling_End()
        {
            OnAssembling_End();
        }

        protected virtual void OnAssembling_Begin() { }
        protected virtual void OnAssembling_End() { }
    }
}
