/*
 * ScriptableObject holding one InterludeSkin. Skin returns that same instance, so changes made
 * through it change the asset's skin.
 */
using UnityEngine;

namespace LorsaDex
{
    /**
     * Skin selector for interludes
     */
    [System.Serializable]
    public class InterludeSkinAsset : ScriptableObject
    {
        /**
         * Skin structure
         */
        public InterludeSkin skin = new InterludeSkin();

        public InterludeSkin Skin
        {
            get
            {
                return skin;
            }
        }
    }
}
