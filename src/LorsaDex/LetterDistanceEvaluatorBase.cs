/*
 * Abstract component that measures how far a letter is from a valid position. The public method
 * forwards to an overridable hook, which returns 0 unless a subclass replaces it.
 */
using UnityEngine;

namespace LorsaDex
{
[AddComponentMenu("LorsaDex/LetterDistanceEvaluatorBase")]
public abstract class LetterDistanceEvaluatorBase : MonoBehaviour
{    
    public float ComputeDistanceFromValidPosition(Letter letter, LetterCluster letterCluster)
    {
        return _ComputeDistanceFromValidPosition(letter, letterCluster);
    }
    
    protected virtual float _ComputeDistanceFromValidPosition(Letter letter, LetterCluster letterCluster)
    {
        return 0;
    }
}

}
