/*
 * Removes a sound preview once it has finished. Create adds this component to the watched
 * AudioSource's game object. Every LateUpdate, in edit mode as well, destroys that whole game
 * object as soon as the source stops playing.
 */
using UnityEngine;

namespace UniAudio
{
    [ExecuteInEditMode]
    [AddComponentMenu("AppleTvTennis/Editor_PreviewSoundController")]
    public class Editor_PreviewSoundController : MonoBehaviour
    {
        public AudioSource watchedAudioSource;
        
        public static Editor_PreviewSoundController Create(AudioSource watchedAudioSource)
        {
            var previewSoundController = watchedAudioSource.gameObject.AddComponent<Editor_PreviewSoundController>();
            previewSoundController.watchedAudioSource = watchedAudioSource;
            return previewSoundController;
        }

        #region Private Area

        void LateUpdate()
        {
            // A null source is never treated as stopped, so the object then stays.
            if (watchedAudioSource != null && !watchedAudioSource.isPlaying) {
                // This removes the entire game object, including the AudioSource and anything else
                // on it. DestroyImmediate works outside play mode too.
                DestroyImmediate(gameObject);
            }
        }
        #endregion Private Area

    }
    
} // namespace UniAudio
