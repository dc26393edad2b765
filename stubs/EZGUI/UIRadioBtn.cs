// Stand-in for EZ GUI's UIRadioBtn: the radio buttons under one parent form a group; a tap checks this one and
// unchecks the others, then calls its method.
using UnityEngine;

public class UIRadioBtn : UIControl
{
	public bool Value { get; set; }

	protected override void OnTap()
	{
		if (transform.parent != null)
		{
			foreach (Transform sibling in transform.parent)
			{
				UIRadioBtn radio = sibling.GetComponent<UIRadioBtn>();
				if (radio != null)
					radio.Value = false;
			}
		}
		Value = true;
	}
}
