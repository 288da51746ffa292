/*
 * Serializable story description holding a name, two interlude skin assets and an ordered chapter
 * list. CopyFrom copies only the chapters and returns true if anything changed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace LorsaDex
{
	[Serializable]
	public class	Story 
	{
		public string	storyName;
		public InterludeSkinAsset launchStorySkinAsset;
		public InterludeSkinAsset openingSkinAsset;

		public List<Chapter>	chapters = new List<Chapter>();

		public		int	ChapterCount { get { return chapters.Count; } }
		public bool		CopyFrom(Story story)
		{
			// A different chapter count rebuilds the list from fresh copies and reports a change;
			// e.g. 3 versus 4 chapters returns true. Equal counts copy pairwise, so two empty
			// stories return false.
			if (story.ChapterCount != ChapterCount)
			{
				chapters = new List<Chapter>();
				foreach (Chapter chapter in story.chapters)
				{
					Chapter copy = new Chapter();
					copy.CopyFrom(chapter);
					chapters.Add(copy);
				}
				return true;
			}

			bool hasValueChanged = false;
			for (int i = 0; i < ChapterCount; i++)
			{
				Chapter	a = chapters[i];
				Chapter	b = story.chapters[i];
				
				if (a.CopyFrom(b))
					hasValueChanged = true;
			}
			return hasValueChanged;
		}
	}
}
