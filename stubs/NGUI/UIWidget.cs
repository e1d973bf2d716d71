// Stand-in for the NGUI widget library: the widget base the game's sprites and labels share (colour and alpha).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}
}
