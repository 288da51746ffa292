/*
 * Serializable settings holding a delay, with a helper that forwards the delay to
 * SceneController's chapter-completion notice.
 */
using System;
using UnityEngine;

namespace LorsaDex
{
	[Serializable]
	public class ChapterEndProperties
	{
		public float delay = 0;

		public static void ChapterEnd(ChapterEndProperties properties)
		{
			SceneController.Instance.NotifyChapterCompletion(properties.delay);
		}
	}
}
