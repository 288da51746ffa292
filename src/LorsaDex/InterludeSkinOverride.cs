/*
 * Component holding only an InterludeSkinAsset reference, with no behaviour of its own.
 */
using UnityEngine;

namespace LorsaDex
{
  [AddComponentMenu("LorsaDex/InterludeSkinOverride")]
  public class InterludeSkinOverride : MonoBehaviour
  {
    public InterludeSkinAsset interludeSkinAsset;
  }
}
