/*
 * Builds the skin list from skinAssets on Awake, restores the last chosen skin from PlayerPrefs on
 * Start and announces every change through onSetSkin. SetSkin both switches the current skin and
 * saves its name, while Start only switches, so restoring never rewrites the saved value. Lookups
 * go through a name dictionary filled in the same loop as the list, so both hold the same skins.
 */
using selsavio;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SkinManager
{
    [AddComponentMenu("SkinManager/SkinManager")]
    public class SkinManager : MonoBehaviour
    {
        #region Events
        public System.Action<Skin> onSetSkin;
        #endregion

        public List<SkinAsset> skinAssetSeeds = new List<SkinAsset>();

        public List<SkinAsset> skinAssets = new List<SkinAsset>();

        private List<Skin> skins = new List<Skin>();

        private Dictionary<string, Skin> skinByName = new Dictionary<string, Skin>();
        private Skin currentSkin;
        private bool awaken;

        #region Properties
        public virtual Type SkinAssetType { get { return typeof(SkinAsset); } }
        public Skin CurrentSkin { get { return currentSkin; } }
        public List<Skin> Skins { get { return skins; } }

        public int LockedSkinCount
        {
            get
            {
                int lockedSkinCount = 0;
                foreach (Skin skin in skins)
                {
                    if (skin.Locked)
                        lockedSkinCount++;
                }

                return lockedSkinCount;
            }
        }

        public int UnlockedSkinCountSinceStart
        {
            get
            {
                int unlockedSkinCountSinceStart = 0;
                foreach (Skin skin in skins)
                {
                    // Counts skins that are unlocked now but were not unlocked at start. The count
                    // is rebuilt by a full pass on every read.
                    if(!skin.Locked && !skin.UnlockedAtStart)
                        unlockedSkinCountSinceStart++;
                }

                return unlockedSkinCountSinceStart;
            }
        }
        #endregion

        #region Wrappers for laziness
        /// <summary>
        /// Returns null both for a null name and for a name no skin has, so callers need only one
        /// check.
        /// </summary>
        public Skin GetSkinByName(string skinName)
        {
            if (skinName == null)
                return null;

            Skin skin;
            if (skinByName.TryGetValue(skinName, out skin))
                return skin;

            return null;
        }

        /// <summary>
        /// The skin must be non-null, because its name is read to save it.
        /// </summary>
        public void SetSkin(Skin skin)
        {
            _SetSkin(skin);

            CurrentSkinName = skin.name;
        }
        #endregion

        #region Tools
        public Skin GetRandomLockedSkin()
        {
            List<Skin> lockedSkinList = new List<Skin>();
            foreach (Skin skin in skins)
            {
                if (skin.Locked)
                    lockedSkinList.Add(skin);
            }

            // Returns null when there are no locked skins; otherwise each locked skin is equally
            // likely.
            if (lockedSkinList.Count <= 0)
                return null;

            int rand = UnityEngine.Random.Range(0, lockedSkinList.Count);
            return lockedSkinList[rand];
        }
        #endregion

        #region Save Current Skin
        private static string currentSkinNameKey = "CurrentSkinName";
        /// <summary>
        /// Prefixing the runtime type name gives each SkinManager subclass its own saved entry, for
        /// example SkinManager.SkinManagerCurrentSkinName for the base class.
        /// </summary>
        private string CurrentSkinNameKey { get { return GetType() + currentSkinNameKey; } }
        private string CurrentSkinName
        {
            get { return PlayerPrefs.GetString(CurrentSkinNameKey, string.Empty); }
            set { PlayerPrefs.SetString(CurrentSkinNameKey, value); }
        }
        #endregion
        protected virtual void OnAwake() { }

        /// <summary>
        /// The awaken flag keeps FillSkins from running twice. It also pairs with OnDestroy, which
        /// calls OnAwakeEnd only if this setup finished.
        /// </summary>
        private void Awake()
        {
            if (awaken)
                return;

            FillSkins();
            OnAwake();

            awaken = true;
        }
        protected virtual void OnAwakeEnd() { }

        private void OnDestroy()
        {
            if (awaken)
            {
                OnAwakeEnd();
                awaken = false;
            }
        }

        void Start()
        {
            // Falls back to the first skin when the saved name matches no skin. With no skins at
            // all, onSetSkin receives null.
            Skin defaultSkin = GetSkinByName(CurrentSkinName);
            if (defaultSkin == null && skins.Count > 0)
                defaultSkin = skins[0];

            _SetSkin(defaultSkin);
        }

        private void _SetSkin(Skin skin)
        {
            currentSkin = skin;

            if (onSetSkin != null)
                onSetSkin(skin);
        }

        private void FillSkins()
        {
            foreach (SkinAsset skinAsset in skinAssets)
            {
                Skin skin = skinAsset.Skin;
                skins.Add(skin);
                // Dictionary.Add throws on a duplicate skin name, which would stop Awake before
                // awaken is set.
                skinByName.Add(skin.name, skin);
            }
        }
    }
}
