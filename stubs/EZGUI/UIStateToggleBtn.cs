// Stand-in for EZ GUI's UIStateToggleBtn: a button with numStates states; a tap moves it to the next state, then
// calls its method. SetState changes the state without calling it.
public class UIStateToggleBtn : UIControl
{
	public int numStates = 2;

	int stateNum;

	public int StateNum
	{
		get { return stateNum; }
	}

	public void SetState(int s)
	{
		stateNum = s;
	}

	protected override void OnTap()
	{
		stateNum = (stateNum + 1) % numStates;
	}
}
