// Stand-in for EZ GUI's UIButton: a control that calls its method when tapped (UIControl.Tap).
public class UIButton : UIControl
{
}
