// Stand-in for the NGUI widget library: a sliced sprite widget (drawn like any sprite here).
public class UISlicedSprite : UISprite
{
}
