/*
 * Maps the apple's state to the ActivationSelector index by the enum's value: Apple is 0 and Seed
 * is 1, so the selector's entries must follow that order.
 */
using UnityEngine;

namespace LorsaDex
{
    [AddComponentMenu("LorsaDex/CrossOver_Apple_State")]
    public class CrossOver_Apple_State : MonoBehaviour
    {
        public selsavio.ActivationSelector selector;

        public enum EState
        {
            Apple,
            Seed
        }

        public EState State
        {
            set
            {
                selector.SelectedIndex = (int)value;
            }
        }
    }
}
