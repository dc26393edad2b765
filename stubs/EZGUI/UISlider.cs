// Stand-in for EZ GUI's UISlider: a value from 0 to 1; every change of Value (by the game or by the host sliding
// it) calls the slider's method.
public class UISlider : UIControl
{
	float value;

	public float Value
	{
		get { return value; }
		set
		{
			this.value = value;
			InvokeMethod();
		}
	}
}
