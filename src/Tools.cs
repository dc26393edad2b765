/*
 * Static helpers that walk a transform tree recursively, setting every object's layer or finding a
 * named descendant.
 */
using UnityEngine;

public class Tools
{
	public static void SetLayerRecursive(Transform parent, int layer)
	{
		parent.gameObject.layer = layer;
		
		if (parent.transform.childCount > 0)
		{
			foreach(Transform child in parent)
			{
				SetLayerRecursive(child, layer);
			}
		}
	}	

	//recursively search for a transform in a tree
	public static Transform FindChildRecursive(Transform parent, string childName)
	{
		// Each level checks its direct children first, then searches each child's subtree in
		// order, returning null when nothing matches.
		Transform aux = parent.Find(childName);
		if(aux) return aux;
		
		foreach(Transform child in parent)
		{
			aux = FindChildRecursive(child, childName);
			if(aux) return aux;
		}
		
		return null;
	}
}
