using UnityEngine;

namespace LorsaDex
{
    /**
     * Skin structure for interludes
     */
    [System.Serializable]
    public class InterludeSkin : SkinManager.Skin
    {
        /**
         * Background material
         */
        public Material backgroundMaterial;

        /**
         * Text color used for interlude text
         */
        public ColorAsset textColor;

        /**
         * Light color used for interlude text
         */
        public ColorAsset lightColor;

        /**
         * Integer selecting specific gameObject according to interlude type
         */
        public int interludeType;
    }
}
