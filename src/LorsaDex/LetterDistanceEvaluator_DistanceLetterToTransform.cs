/*
 * Measures a letter's distance to an assigned Transform in the XY plane only.
 */
using UnityEngine;

namespace LorsaDex
{

[AddComponentMenu("LorsaDex/LetterDistanceEvaluator_DistanceLetterToTransform")]
public class LetterDistanceEvaluator_DistanceLetterToTransform : LetterDistanceEvaluatorBase
{
    public Transform transform;

    protected override float _ComputeDistanceFromValidPosition(Letter letter, LetterCluster letterCluster)
    {
        // Here `transform` is the public field, not this component's own Transform. Both positions
        // convert to Vector2, so z is dropped: a letter at (3,4,9) and a target at (0,0,0) gives
        // 5.
        return Vector2.Distance(letter.transform.position, transform.position);
    }
}

}
