/*
 * Combines a list of sub-validators into one rule. And needs all of them valid, Or needs one, and
 * Accumulation needs at least accumulationTreshold. Each sub-validator is queried through its
 * public check, so its own not flag applies, and this aggregate's not flag then applies on top
 * through the base class.
 */
using UnityEngine;
using System.Collections.Generic;

namespace LorsaDex
{
[AddComponentMenu("LorsaDex/LetterValidator_Aggregate")]
[ExecuteInEditMode]
public class LetterValidator_Aggregate : LetterValidatorBase
{
    public enum EAggregationType
    {
        And,
        Or,
        Accumulation
    }
    
    public EAggregationType aggregationType;
    public List<LetterValidatorBase> validators = new List<LetterValidatorBase>();
    
    public int accumulationTreshold = 2;
    
    protected override bool _IsLetterEmplacementValid(Letter letter, LetterCluster letterCluster)
    {
        // An empty list counts as valid in every mode, before any inversion.
        if(validators.Count <= 0)
            return true;
        
        switch(aggregationType)
        {
        
        // ALL must be true
        case EAggregationType.And:
        {
            // Stops at the first invalid sub-validator, so later ones are not evaluated.
            foreach(var subValidator in validators)
            {
                if(subValidator.IsLetterEmplacementValid(letter, letterCluster) == false)
                    return false;
            }

            return true; // all valid
        }
            
        // One is enough     
        case EAggregationType.Or:
        {
            // Stops at the first valid sub-validator.
            foreach(var subValidator in validators)
            {
                if(subValidator.IsLetterEmplacementValid(letter, letterCluster) == true)
                    return true;
            }
            
            return false; // all invalid
        }
            
        // let's count
        case EAggregationType.Accumulation:
        {
            int countTrue = 0;
            // Returns as soon as the count reaches the threshold: with threshold 2 and results
            // false, true, true, it returns at the third. The threshold is only checked after a
            // true result, so with no true results even a threshold of 0 returns false.
            foreach(var subValidator in validators)
            {
                if(subValidator.IsLetterEmplacementValid(letter, letterCluster) == true)
                {
                    countTrue ++;
                    if(countTrue >= accumulationTreshold)
                        return true;
                }
            }
            
            return false; // not enough valid
        }
            
        default:
            return false;
        }
    }
    
    protected override float _ComputeDistanceFromValidPosition(Letter letter, LetterCluster letterCluster)
    {
        // The distance is infinity for an empty list or when the aggregate test fails. Otherwise
        // it is the smallest distance among the sub-validators that pass.
        float minDist = float.PositiveInfinity;
        
        if(validators.Count <= 0)
            return minDist;
        
        // This calls the raw test, so this aggregate's own not flag does not affect the distance.
        if(_IsLetterEmplacementValid(letter, letterCluster) == false)
            return minDist;
        
        foreach(var subValidator in validators)
        {
            // Only passing sub-validators contribute. Passing ones reporting 3 and 1.5 give 1.5.
            if(subValidator.IsLetterEmplacementValid(letter, letterCluster) == false)
                continue;
            
            
            float dist = subValidator.ComputeDistanceFromValidPosition(letter, letterCluster);
            if(dist < minDist)
                minDist = dist;
        }
        
        return minDist;
    }
	
}

}
