/*
 * Serializable record of one chapter's settings: index, name, scene, interlude and opening skin
 * assets, ambient color and an interlude skip flag. It also offers a field-by-field copy that
 * reports whether anything changed.
 */
using System;
using UnityEngine;

namespace LorsaDex
{
	[Serializable]
	public class Chapter
	{
		public int				chapterIndex;
		public string			chapterName;
		public string			sceneName;
		public InterludeSkinAsset	interludeSkinAsset;
		public InterludeSkinAsset	openingSkinAsset;
		public ColorAsset		ambientColor;
		public bool				skipInterlude;
		
		/// <summary>
		/// Copies each of the seven fields from chapter and returns true if at least one differed.
		/// Two equal chapters give false and leave this one untouched; if only sceneName differs,
		/// the result is true. A null chapter throws.
		/// </summary>
		public bool		CopyFrom(Chapter chapter)
		{
			bool	isDiff		= false;

			if (chapterIndex != chapter.chapterIndex)
			{
				chapterIndex	= chapter.chapterIndex;
				isDiff			= true;
			}

			if (chapterName != chapter.chapterName)
			{
				chapterName		= chapter.chapterName;
				isDiff			= true;
			}
			
			if (sceneName != chapter.sceneName)
			{
				sceneName		= chapter.sceneName;
				isDiff			= true;
			}
			
			if (interludeSkinAsset != chapter.interludeSkinAsset)
			{
				interludeSkinAsset		= chapter.interludeSkinAsset;
				isDiff					= true;
			}

			if (openingSkinAsset != chapter.openingSkinAsset)
			{
				openingSkinAsset		= chapter.openingSkinAsset;
				isDiff					= true;
			}

			if (ambientColor != chapter.ambientColor)
			{
				ambientColor	= chapter.ambientColor;
				isDiff			= true;
			}

			if (skipInterlude != chapter.skipInterlude)
			{
				skipInterlude	= chapter.skipInterlude;
				isDiff			= true;
			}

			return isDiff;
		}
	}
}
