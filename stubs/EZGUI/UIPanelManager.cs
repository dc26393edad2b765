// Stand-in for EZ GUI's UIPanelManager and its panels: the panels are the direct children of the manager that carry
// a UIPanel; BringIn activates the one whose GameObject has that name and deactivates the others (no transition).
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public int index;
}

public class UIPanelManager : MonoBehaviour
{
	public enum MENU_DIRECTION
	{
		RIGHT
	}

	public UIPanel CurrentPanel { get; private set; }

	public void BringIn(string panelName)
	{
		foreach (Transform child in transform)
		{
			UIPanel panel = child.GetComponent<UIPanel>();
			if (panel == null)
				continue;
			bool isIn = child.name == panelName;
			child.gameObject.SetActive(isIn);
			if (isIn)
				CurrentPanel = panel;
		}
	}

	public void BringIn(string panelName, MENU_DIRECTION dir)
	{
		BringIn(panelName);
	}
}
