/*
 * Holds the story index that chapter items and launch buttons below it read through
 * GetComponentInParent.
 */
using UnityEngine;

namespace LorsaDex
{
    [AddComponentMenu("LorsaDex/StoryIndexComponent")]
    [ExecuteInEditMode]
    public class StoryIndexComponent : MonoBehaviour 
    {
        public int storyIndex;
    }
} // LorsaDex
