/*
 * Counts axe cuts on a tree. Each Cut advances the visual cut depth, switches the apple activator
 * to the cut count, shakes the leaves and plays a cycling axe sound. The cut numbered cutCount
 * ends the sequence: it triggers the scene fall at once and the tree fall after treeFallDelay
 * seconds. Later calls do nothing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using selsavio;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/CutController")]
    public class CutController : MonoBehaviour
    {
        public CutVisualController cutVisualController;
        public int cutCount = 5;
        public float treeFallDelay = 6f;
        public Animator treeAnimator;
        public Animator leafAnimator;
        public Animator sceneAnimator;
        public DestroyingTheTrees_Strike strikeController;
        public ActivationSelector applesActivator;
        public List<AxeSound> axeSounds;

        [Serializable]
        public class AxeSound
        {
            public AudioClip audioClip;
            public float volume = 1f;

            public void PlaySound()
            {
                UniAudio.AudioManager.Instance.PlaySound(audioClip, volume);
            }
        }

        private int currentCutCount;
        private bool end;
        private float currentAxeDepth;

        public bool End
        {
            get { return end; }
        }

        public void Cut()
        {
            if (end) return;

            currentCutCount++;
            // This is float division, so with cutCount 5 the third cut gives 0.6.
            cutVisualController.CutPercent = (float)currentCutCount / cutCount;
            applesActivator.SelectedIndex = currentCutCount;
            leafAnimator.SetTrigger("Shake");

            // Sounds cycle by index. With three clips, cuts 1 to 4 play clips 0, 1, 2 and 0.
            axeSounds[(currentCutCount - 1) % axeSounds.Count].PlaySound();

            if (currentCutCount == cutCount)
            {
                end = true;
                // Invoke finds TreeFall by name, so renaming that method breaks the delayed fall.
                Invoke("TreeFall", treeFallDelay);
                sceneAnimator.SetTrigger("Fall");
            }
        }

        void Awake()
        {
            // Applies only at runtime, resetting the apples to index 0.
            if (Application.isPlaying)
            {
                applesActivator.SelectedIndex = 0;
                applesActivator.ForceReset();
            }
        }

        private void TreeFall()
        {
            treeAnimator.SetTrigger("Fall");
        }
    }
}
