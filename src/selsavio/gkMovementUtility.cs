/*
 * Moves a point toward a target under a constant pull along the current direction and carries the
 * velocity between calls through the ref parameter. It snaps to the target once it has been
 * reached or passed.
 */
namespace selsavio
{
	using UnityEngine;
	
	public static class gkMovementUtility
	{
        /// <summary>
        /// 以在 gravity 影响下，从当前位置移动到目标位置的平滑方式计算一个位置。
        /// </summary>
        /// <returns>
        /// 在重力影响下当前向着目标位置移动后的新位置。
        /// </returns>
		public static Vector3 FallTo(
		    Vector3 current, 
		    Vector3 target, 
		    ref Vector3 currentVelocity, 
		    float gravity,
		    float deltaTime)
		{
		    if (target == current)
		    {
		        return target;
		    }
		
		    var normDir = (target - current).normalized;
		    currentVelocity = currentVelocity + gravity * normDir * deltaTime;
		    current = current + currentVelocity * deltaTime;
		
		    var remain = target - current;
		    // A non-positive dot product means the step reached or overshot the target along the
		    // pull direction, so the position snaps to the target and the velocity resets.
		    if (Vector3.Dot(remain, normDir) <= 0)
		    {
		        current = target;
		        currentVelocity = Vector2.zero;
		    }
		    else
		    {
		        // This is checked for x and y only. When an axis has reached or passed its target
		        // component, that axis is pinned to the target and its velocity is cleared.
		        if (remain.x * normDir.x <= 0) {
		            current.x = target.x;
		            currentVelocity.x = 0f;
		        }
		        if (remain.y * normDir.y <= 0) {
		            current.y = target.y;
		            currentVelocity.y = 0f;
		        }
		    }
		
		    return current;
		}
	}
}
