/*
 * Component holding only an InterludeSkinAsset reference, with no behaviour of its own.
 */
using UnityEngine;

namespace LorsaDex
{
  [AddComponentMenu("LorsaDex/OpeningSkinOverride")]
  public class OpeningSkinOverride : MonoBehaviour
  {
    public InterludeSkinAsset interludeSkinAsset;
  }
}
