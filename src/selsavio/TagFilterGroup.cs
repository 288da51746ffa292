/*
 * Groups several tag filters and answers tag queries with only the filter at the selected index.
 */
using System.Collections.Generic;
using UnityEngine;


namespace selsavio
{
/// <summary>
/// Collection/group of tag-collections
/// </summary>
[AddComponentMenu("GK/Layer/TagFilterGroup")]
public class TagFilterGroup : MonoBehaviour
{
	
	[SerializeField]
	int selectedFilterIndex=0;
	
	[SerializeField]
	List<TagFilter> tagFilters=new List<TagFilter>();
	
	public int SelectedFilterIndex{get{return selectedFilterIndex;}set{selectedFilterIndex=value;}}
	
	public bool ContainsTag(GameObject taggedGameObject)
	{
		// The index is not range-checked, so it must lie within tagFilters, or the List indexer
		// throws.
		return 	tagFilters[SelectedFilterIndex].ContainsTag(taggedGameObject);	
	}
}
}
