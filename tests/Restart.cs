using System;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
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
			if (t.TypeInitializer != null)
			{
				// Reflection runs a static constructor only once; a direct call runs it again.
				DynamicMethod rerun = new DynamicMethod("rerun", null, Type.EmptyTypes, typeof(Restart).Module, true);
				ILGenerator il = rerun.GetILGenerator();
				il.Emit(OpCodes.Call, t.TypeInitializer);
				il.Emit(OpCodes.Ret);
				rerun.Invoke(null, null);
			}
		}
	}
}
