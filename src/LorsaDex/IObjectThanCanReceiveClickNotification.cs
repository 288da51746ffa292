/*
 * Contract for objects told when a click begins, with its point and finger id, and when it ends.
 */
using selsavio;
using UnityEngine;


namespace LorsaDex
{
	public interface	IObjectThanCanReceiveClickNotification
	{
		bool	GetBlockRayOnceClicked();
		void	beginClick( Vector3 pointClicked, int fingerId );
		void	endClick();
	}
}
