/*
 * Base for rules that decide whether a letter's placement in a cluster is valid. The public check
 * runs the subclass test and inverts it when not is set. The distance query uses
 * distanceEvaluatorOverride when it is assigned, and otherwise the overridable hook, which returns
 * 0 by default.
 */
using UnityEngine;

namespace LorsaDex
{
[AddComponentMenu("LorsaDex/LetterValidatorBase")]
public abstract class LetterValidatorBase : MonoBehaviour
{
    public LetterDistanceEvaluatorBase distanceEvaluatorOverride;
    
    public bool not = false;
    
    public bool IsLetterEmplacementValid(Letter letter, LetterCluster letterCluster)
    {
        bool result = _IsLetterEmplacementValid(letter, letterCluster);
        
        // Inversion affects only this boolean result, not ComputeDistanceFromValidPosition.
        if(not)
            result = !result;
        
        return result;
    }
    
    protected abstract bool _IsLetterEmplacementValid(Letter letter, LetterCluster letterCluster);
    
    public float ComputeDistanceFromValidPosition(Letter letter, LetterCluster letterCluster)
    {
        if(distanceEvaluatorOverride != null)
        {
            return distanceEvaluatorOverride.ComputeDistanceFromValidPosition(letter, letterCluster);
        }
        
        return  _ComputeDistanceFromValidPosition(letter, letterCluster);
    }
    
    protected virtual float _ComputeDistanceFromValidPosition(Letter letter, LetterCluster letterCluster)
    {
        return 0;
    }
}

}
