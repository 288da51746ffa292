/*
 * Serialized but Inspector-hidden data: a LetterCluster link and an offset added to the
 * barycenter.
 */
using UnityEngine;

namespace LorsaDex
{
    public class Anchor : MonoBehaviour
    {
        [SerializeField, HideInInspector]
        public LetterCluster letterCluster;

        [SerializeField, HideInInspector]
        public Vector3 VectorToAddToAnchorFromBarycenter = Vector3.zero;
    }
}
