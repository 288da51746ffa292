/*
 * Delegates validity to another validator through its public check. That validator's not flag
 * applies, and this one's not flag can invert the result again; distance uses the base default.
 */
using UnityEngine;

namespace LorsaDex
{
[AddComponentMenu("LorsaDex/LetterValidator_Reference")]
public class LetterValidator_Reference : LetterValidatorBase
{	
    public LetterValidatorBase referedValidator;
    
    protected override bool _IsLetterEmplacementValid(Letter letter, LetterCluster letterCluster)
    {
        return referedValidator.IsLetterEmplacementValid(letter, letterCluster);
    }
}

}
