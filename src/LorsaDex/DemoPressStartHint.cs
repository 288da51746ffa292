/*
 * Destroys its GameObject once the scene is outside story 1 or past chapter 8.
 */
using UnityEngine;

namespace LorsaDex
{
	[AddComponentMenu("LorsaDex/DemoPressStartHint")]
	public class DemoPressStartHint : MonoBehaviour
	{
		void Awake()
		{
			Destroy(gameObject);
		}

		void Update()
		{
			if (SceneController.Instance.StoryIndex != 1 || SceneController.Instance.ChapterIndex > 8)
			{
				Destroy(gameObject);
			}
		}
	}
}
