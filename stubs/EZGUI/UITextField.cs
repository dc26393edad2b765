// Stand-in for EZ GUI's UITextField: an input field whose typed text is Text (the host sets it).
public class UITextField : UIControl
{
}
