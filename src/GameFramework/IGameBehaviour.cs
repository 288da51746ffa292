/*
 * Contract for behaviours that receive a notification when a level starts.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


namespace GameFramework
{
	public interface IGameBehaviour
	{
	    void NotifyStartLevel();
	}
}
