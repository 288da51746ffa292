/*
 * On use, changes the size index of the part under useToolPosition by indexIncrement and plays
 * sound, or plays missedSound when no part is there. Once the puzzle is completed it does nothing.
 * The puzzle, part manager and audio manager singletons must all exist.
 */
using UnityEngine;
using UniAudio;

namespace LorsaDex
{
    [AddComponentMenu("LorsaDex/WheelchairTool")]
    public class WheelchairTool : MonoBehaviour
    {
        public Transform useToolPosition;
        public SoundAsset sound;
        public SoundAsset missedSound;

        /// <summary>
        /// Positive values take IncrementIndex's increase branch; zero or negative values take the
        /// decrease branch.
        /// </summary>
        public int indexIncrement = 1;

        public void OnToolUse()
        {
            if (WheelChairPuzzleController.Instance.Completed)
                return;

            WheelchairPart part;
            if (WheelchairPartManager.Instance.TryPickWheelChairPart(useToolPosition, out part))
            {
                part.sizeController.IncrementIndex(indexIncrement);
                AudioManager.Instance.PlaySound(sound, 1f);
            }
            else
            {
                AudioManager.Instance.PlaySound(missedSound, 1f);
            }
        }
    }
}
