// Stand-in for the NGUI widget library: a text widget.
public class UILabel : UIWidget
{
	public string text;
	public UIFont font;
}
