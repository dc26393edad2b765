// Stand-in for EZ GUI's UIListItem: a button in a UIScrollList; a tap makes it the list's SelectedItem before its
// method is called.
public class UIListItem : UIButton
{
	public UIScrollList list;

	protected override void OnTap()
	{
		if (list != null)
			list.SelectedItem = this;
	}
}
