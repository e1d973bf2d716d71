using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

// Starts the game as a fresh process would: the engine is reset and every static of the game and of
// the plugin stand-ins goes back to its initial value (static constructors run again), so saved
// progress is read again from the data folder.
static class Restart
{
	public static void Statics()
	{
		Assembly[] assemblies = { typeof(Menu).Assembly, typeof(PreviewLabs.PlayerPrefs).Assembly };
		Type[] types = assemblies.SelectMany(a => a.GetTypes())
			.Where(t => !t.ContainsGenericParameters && t.Namespace != "UnityEngine").ToArray();
		foreach (Type t in types)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!f.IsLiteral && !f.IsInitOnly)
				{
					f.SetValue(null, null);
				}
			}
		}
		foreach (Type t in types.Where(t => t != typeof(AchievementTracker)).Append(typeof(AchievementTracker)))
		{
			t.TypeInitializer?.Invoke(null, null);
		}
	}
}
