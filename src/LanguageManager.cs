using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the texts of the current language, read once from Resources "Languages/<language>", one
/// "key=value" line each; "\n" in a value stands for a line break.
/// </summary>
public static class LanguageManager
{
	private static string languageName = "English";
	private static Dictionary<string, string> texts;
	
	public static string GetText(string key)
	{
		if(texts == null)
		{
			LoadTexts();
		}
		
		return texts[key];
	}
	
	/// <summary>
	/// Also the folder of the language's GUI skins.
	/// </summary>
	public static string GetLanguageName()
	{
		return languageName;
	}
	
	/// <summary>
	/// The NGUI font of the language, from Resources "Fonts/<language>", or null when the language
	/// keeps the labels' own font (English has none of its own).
	/// </summary>
	public static UIFont GetUIFont()
	{
		GameObject fontObject = Resources.Load("Fonts/" + languageName, typeof(GameObject)) as GameObject;
		
		if(fontObject == null)
		{
			return null;
		}
		
		return fontObject.GetComponent<UIFont>();
	}
	
	private static void LoadTexts()
	{
		texts = new Dictionary<string, string>();
		TextAsset textFile = Resources.Load("Languages/" + languageName, typeof(TextAsset)) as TextAsset;
		
		foreach(string line in textFile.text.Split('\n'))
		{
			int split = line.IndexOf('=');
			
			if(split > 0)
			{
				texts[line.Substring(0, split)] = line.Substring(split + 1).TrimEnd('\r').Replace("\\n", "\n");
			}
		}
	}
}
