// Stand-in for the NGUI widget library: a sprite widget, named by its sprite; there is no atlas.
public class UISprite : UIWidget
{
	public string spriteName;

	public void MakePixelPerfect()
	{
	}
}
