/*
 * Shows the hint cooldown on the button by moving the top edge of a mask RectTransform, and keeps
 * the button disabled until the cooldown ends. When a hint is used, a coroutine moves the mask
 * from fully covered to fully open over the duration that LaunchHintButtonManager.GetCoolDown
 * returns. When assembling begins, the mask opens fully and the button is enabled.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace LorsaDex
{
    [AddComponentMenu("LorsaDex/LaunchHintButton_Cooldown")]
    public class LaunchHintButton_Cooldown : MonoBehaviour
    {
        public RectTransform mask;
        public RectTransform masked;
        public Button button;

        private void Awake()
        {
            LaunchHintButtonManager.onHintBegin += OnHintBegin;
            LaunchHintButtonManager.onHintUsed += OnHintUsed;
        }

        private void OnDestroy()
        {
            LaunchHintButtonManager.onHintBegin -= OnHintBegin;
            LaunchHintButtonManager.onHintUsed -= OnHintUsed;
        }

        private void OnHintBegin()
        {
            // Opens the mask fully and enables the button, so the button is ready at the start of
            // each assembly.
            EraseMaskPercent(1f);
        }

        private void OnHintUsed()
        {
            StartCoroutine(Cooldown());
        }

        public IEnumerator Cooldown()
        {
            float duration = LaunchHintButtonManager.Instance.GetCoolDown();
            float elapsedTime = 0f;

            // A duration of zero or less skips the loop, and the button is re-enabled at once.
            while (elapsedTime < duration)
            {
                float percent = elapsedTime / duration;

                EraseMaskPercent(percent);

                elapsedTime += Time.deltaTime;

                yield return null;
            }

            // The last frame of the loop stays below 1, so this call makes sure the mask ends
            // fully open and the button becomes clickable.
            EraseMaskPercent(1f);
        }

        public void EraseMaskPercent(float percent)
        {
            Vector2 offsetMax = mask.offsetMax;
            // Percent 0 places the top edge just below the height of masked. With a height of 100,
            // 0 gives -100.01, 0.5 gives about -50.005, and 1 gives 0.
            offsetMax.y = Mathf.Lerp(-Mathf.Abs(masked.rect.height) - 0.01f, 0f, percent);
            mask.offsetMax = offsetMax;

            // Only a full reveal enables the button, and any value below 1 keeps it disabled.
            if(percent >= 1f)
            {
                button.interactable = true;
            }
            else
            {
                button.interactable = false;
            }
        }
    }
}
