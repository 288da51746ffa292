/*
 * Keeps one Skin in an asset, so the skin manager can list its skins as assets.
 */
using UnityEngine;

namespace SkinManager
{
    public class SkinAsset : ScriptableObject
    {
        [SerializeField]
        private Skin skin = new Skin();

        public Skin Skin { get { return skin; } }
    }
}
