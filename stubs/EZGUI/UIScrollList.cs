// Stand-in for EZ GUI's UIScrollList: CreateItem clones an item prefab (whose root carries a UIListItem) under the
// list and gives it its text; the tapped item is SelectedItem. Scrolling is a position from 0 to 1; nothing is
// drawn.
using System.Collections.Generic;
using UnityEngine;

public class UIScrollList : MonoBehaviour
{
	public Vector2 viewableArea;
	// Length of one item along the list.
	public float itemSpacing = 1f;

	List<UIListItem> items = new List<UIListItem>();
	float scrollPosition;

	public UIListItem SelectedItem { get; set; }

	public int Count
	{
		get { return items.Count; }
	}

	public float ScrollPosition
	{
		get { return scrollPosition; }
	}

	public float ContentExtents
	{
		get { return items.Count * itemSpacing; }
	}

	public UIListItem CreateItem(GameObject prefab, string text)
	{
		GameObject go = Object.Instantiate(prefab) as GameObject;
		go.transform.parent = transform;
		go.SetActive(true);
		UIListItem item = go.GetComponent<UIListItem>();
		item.list = this;
		item.Text = text;
		items.Add(item);
		return item;
	}

	public void ClearList(bool destroy)
	{
		if (destroy)
		{
			foreach (UIListItem item in items)
				Destroy(item.gameObject);
		}
		items.Clear();
		SelectedItem = null;
	}

	public void ScrollListTo(float pos)
	{
		scrollPosition = pos;
	}
}
