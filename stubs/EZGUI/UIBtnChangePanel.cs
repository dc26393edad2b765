// Stand-in for EZ GUI's panel-changing button: a tap brings its panel in (on the UIPanelManager above it), then
// calls its method like any button. The menu's back buttons are of this kind: their game methods only log.
using UnityEngine;

public class UIBtnChangePanel : UIButton
{
	public string changeTo;

	protected override void OnTap()
	{
		Transform t = transform;
		while (t.GetComponent<UIPanelManager>() == null)
			t = t.parent;
		t.GetComponent<UIPanelManager>().BringIn(changeTo);
	}
}
