/*
 * Returns to the main menu through SceneController whenever OnCreditsEnd is called.
 */
using UnityEngine;

namespace LorsaDex
{
    [ExecuteInEditMode]
    [AddComponentMenu("LorsaDex/CreditsEnd")]
    public class CreditsEnd : MonoBehaviour
    {
        public void OnCreditsEnd()
        {
            SceneController.Instance.LaunchMenu();
        }

        #region Private Area

        #endregion Private Area

    } // CreditsEnd
} // namespace LorsaDex
