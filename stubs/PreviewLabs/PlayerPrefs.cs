// Stand-in for the PreviewLabs PlayerPrefs script: saved values kept in memory and in a plain text file
// (one "key<TAB>type<TAB>value" line each; type i, f or b) in Application.persistentDataPath.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace PreviewLabs
{
	public static class PlayerPrefs
	{
		const string FileName = "PlayerPrefs.txt";

		static Dictionary<string, object> values;
		static string loadedFrom;

		static Dictionary<string, object> Values
		{
			get
			{
				string folder = UnityEngine.Application.persistentDataPath;
				if (values == null || loadedFrom != folder)
				{
					values = new Dictionary<string, object>();
					loadedFrom = folder;
					string file = Path.Combine(folder, FileName);
					if (File.Exists(file))
					{
						foreach (string line in File.ReadAllLines(file))
						{
							string[] parts = line.Split('\t');
							if (parts[1] == "i") values[parts[0]] = int.Parse(parts[2], CultureInfo.InvariantCulture);
							else if (parts[1] == "f") values[parts[0]] = float.Parse(parts[2], CultureInfo.InvariantCulture);
							else values[parts[0]] = parts[2] == "True";
						}
					}
				}
				return values;
			}
		}

		static T Get<T>(string key)
		{
			object value;
			return Values.TryGetValue(key, out value) && value is T ? (T)value : default(T);
		}

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static int GetInt(string key) { return Get<int>(key); }
		public static void SetInt(string key, int value) { Values[key] = value; }
		public static float GetFloat(string key) { return Get<float>(key); }
		public static void SetFloat(string key, float value) { Values[key] = value; }
		public static bool GetBool(string key) { return Get<bool>(key); }
		public static void SetBool(string key, bool value) { Values[key] = value; }

		public static void Flush()
		{
			Dictionary<string, object> all = Values;
			Directory.CreateDirectory(loadedFrom);
			File.WriteAllLines(Path.Combine(loadedFrom, FileName), all.Select(pair =>
				pair.Key + "\t" + (pair.Value is int ? "i" : pair.Value is float ? "f" : "b") + "\t" +
				(pair.Value is float ? ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture) : pair.Value.ToString())));
		}
	}
}
