/*
 * One skin: the name it is saved and found by, the names shown for it and whether it is unlocked
 * from the start. Nothing in the game unlocks a skin later, so a skin is locked exactly when it is
 * not unlocked at start.
 */
using System;
using UnityEngine;

namespace SkinManager
{
    [Serializable]
    public class Skin
    {
        public string name;

        [SerializeField]
        private string displayName;
        [SerializeField]
        private string overDisplayName;
        [SerializeField]
        private bool unlockedAtStart = true;

        public string DisplayName { get { return displayName; } }
        public string OverDisplayName { get { return overDisplayName; } }
        public bool UnlockedAtStart { get { return unlockedAtStart; } }
        public bool Locked { get { return !unlockedAtStart; } }
    }
}
