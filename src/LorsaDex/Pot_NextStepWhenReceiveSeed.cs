/*
 * Advances the step when a physics-driven seed enters the pot's trigger, and deactivates the
 * seed's body object.
 */
using UnityEngine;

namespace LorsaDex
{

	[AddComponentMenu("LorsaDex/Pot_NextStepWhenReceiveSeed")]
    public class Pot_NextStepWhenReceiveSeed : MonoBehaviour
    {

        void OnTriggerEnter2D(Collider2D collider)
        {
            SeedCollider seedCollider = collider.GetComponent<SeedCollider>();
            if (seedCollider != null && !seedCollider.body.isKinematic)
            {
                // A deactivated seed cannot enter the trigger again.
                seedCollider.body.gameObject.SetActive(false);
                StepController.Instance.NextStep();
            }
        }
    }
}
