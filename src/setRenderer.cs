/*
 * Once on Start, makes every SpriteRenderer on this object and its children cast shadows from both
 * faces and receive shadows, so the sprites take part in scene shadowing.
 */
using UnityEngine;

public class setRenderer : MonoBehaviour
{
    private SpriteRenderer[] SRArray;

     void Start()
    {
        SRArray = GetComponentsInChildren<SpriteRenderer>();
        foreach(SpriteRenderer SR in SRArray)
        {
            SR.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.TwoSided;
            SR.receiveShadows = true;
        }
    }
}
