/*
 * Component holding only an InterludeSkinAsset reference, with no behaviour of its own.
 */
using UnityEngine;

namespace LorsaDex
{
  [AddComponentMenu("LorsaDex/LaunchStorySkinOverride")]
  public class LaunchStorySkinOverride : MonoBehaviour
  {
    public InterludeSkinAsset interludeSkinAsset;      
  }
}
