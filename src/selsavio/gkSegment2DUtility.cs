/*
 * Tests whether two 2D segments meet by solving both segments' parametric forms for their crossing
 * point.
 */
using UnityEngine;

namespace selsavio
{
public static class gkSegment2DUtility {

	public static bool SegmentIntersectsSegment(Vector2 segmentA_begin,Vector2 segmentA_end,Vector2 segmentB_begin,Vector2 segmentB_end)
	{
		
		float denominator,nom1,nom2;

		denominator = (segmentA_end.x-segmentA_begin.x)*(segmentB_end.y-segmentB_begin.y)-(segmentA_end.y-segmentA_begin.y)*(segmentB_end.x-segmentB_begin.x);
		
		nom1 =	(segmentA_begin.y-segmentB_begin.y)*(segmentB_end.x-segmentB_begin.x)-(segmentA_begin.x-segmentB_begin.x)*(segmentB_end.y-segmentB_begin.y);
		nom2 =	(segmentA_begin.y-segmentB_begin.y)*(segmentA_end.x-segmentA_begin.x)-(segmentA_begin.x-segmentB_begin.x)*(segmentA_end.y-segmentA_begin.y);
		
		// A zero denominator means the lines are parallel, and both numerators zero means they
		// coincide: a hit where the segments overlap, which on one line their x and y ranges tell.
		if(denominator==0)
		{
			if(nom1==0 && nom2==0)
				return Mathf.Max(Mathf.Min(segmentA_begin.x,segmentA_end.x),Mathf.Min(segmentB_begin.x,segmentB_end.x)) <= Mathf.Min(Mathf.Max(segmentA_begin.x,segmentA_end.x),Mathf.Max(segmentB_begin.x,segmentB_end.x))
					&& Mathf.Max(Mathf.Min(segmentA_begin.y,segmentA_end.y),Mathf.Min(segmentB_begin.y,segmentB_end.y)) <= Mathf.Min(Mathf.Max(segmentA_begin.y,segmentA_end.y),Mathf.Max(segmentB_begin.y,segmentB_end.y));
			else
				return false;
		}			
		
		float r = nom1/denominator;
		float s = nom2/denominator;
		
		// r and s are fractions along A and B. Example: (0,0)-(2,2) against (0,2)-(2,0) gives r =
		// s = -4/-8 = 0.5, so they cross at (1,1).
		if ((r >= 0 && r <= 1) && (s >= 0 && s <= 1))
			return true;
		
		return false;
	}

}
}
