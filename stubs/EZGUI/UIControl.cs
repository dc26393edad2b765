// Stand-in for EZ GUI's control base: the text, the data and the method to call when the control is hit.
// Tap() is the host's call (no game code calls it): it does what a touch on the control does, then calls
// methodToInvoke, by name, on scriptWithMethodToInvoke (private methods too; an exception in it is logged, as the
// engine does for messages).
using UnityEngine;

public abstract class UIControl : MonoBehaviour
{
	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke;
	public string text = "";
	public object data;

	public string Text
	{
		get { return text; }
		set { text = value; }
	}

	public object Data
	{
		get { return data; }
		set { data = value; }
	}

	public void Tap()
	{
		OnTap();
		InvokeMethod();
	}

	// What a touch changes on the control itself before the method is called.
	protected virtual void OnTap()
	{
	}

	protected void InvokeMethod()
	{
		if (scriptWithMethodToInvoke == null || string.IsNullOrEmpty(methodToInvoke))
			return;
		if (!scriptWithMethodToInvoke.Call(methodToInvoke))
			Debug.LogError("EZ GUI: " + scriptWithMethodToInvoke.GetType().Name + " has no method " + methodToInvoke);
	}
}
