/*
 * Holds a list of AnimatorController references that other components act on together. AutoFill
 * replaces the list with every AnimatorController found on this object and its children.
 * AnimatorControllers returns the list itself, so changes made through it change the group.
 */
using System.Collections.Generic;
using UnityEngine;

namespace AnimationTracker
{
    [AddComponentMenu("AnimationTracker/AnimatorControllerGroup")]
    public class AnimatorControllerGroup : MonoBehaviour
    {
        [SerializeField]
        List<AnimatorController>    animatorControllers = new List<AnimatorController>();

        public List<AnimatorController> AnimatorControllers
        {
            get
            {
                return animatorControllers;
            }
        }

        // For unity 4 compatibility
        public void AutoFill()
        {
            animatorControllers.Clear();
            var children = GetComponentsInChildren<AnimatorController>();
            for (int i = 0; i < children.Length; i++)
            {
                this.animatorControllers.Add(children[i]);
            }
        }
    }
}
