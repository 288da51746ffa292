/*
 * Tests an object's tag against a list; exclude inverts the answer.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace selsavio
{
	
/// <summary>
/// Collection of tags.
/// </summary>
[Serializable]
public class TagFilter
{
	public List<string> tags;
	public bool exclude;
	
	public bool ContainsTag(GameObject taggedGameObject)
	{
		foreach(string tag in tags)
		{
			if(taggedGameObject.CompareTag(tag))
				return !exclude;
		}
		
		// Reached when no tag matches, including an empty list, so with exclude set an untagged
		// match means true.
		return	exclude;
	}
}
	
}
