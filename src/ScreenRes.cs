/*
 * Reference layout size that the menu screens divide the real screen width by.
 */
using UnityEngine;

public static class ScreenRes
{
	public static float ScreenWidth = 768;
	public static float ScreenHeight = 1024;
}
