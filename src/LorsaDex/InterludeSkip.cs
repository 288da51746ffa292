/*
 * Empty component: it holds no data, so only its presence can carry meaning.
 */
using UnityEngine;

namespace LorsaDex
{
  [AddComponentMenu("LorsaDex/InterludeSkip")]
  public class InterludeSkip : MonoBehaviour
  {
  }
}
