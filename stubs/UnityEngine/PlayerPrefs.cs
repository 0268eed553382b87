// Stand-in for UnityEngine.PlayerPrefs (Unity 4): typed saved values, kept in the file the host names.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// Each key keeps the type it was set with; a Get of another type gives the default, as in Unity.
	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> sValues = new Dictionary<string, object>();
		internal static string sFile;

		public static int GetInt(string inKey, int inDefault = 0)
		{
			object value;
			return sValues.TryGetValue(inKey, out value) && value is int ? (int)value : inDefault;
		}

		public static float GetFloat(string inKey, float inDefault = 0)
		{
			object value;
			return sValues.TryGetValue(inKey, out value) && value is float ? (float)value : inDefault;
		}

		public static string GetString(string inKey, string inDefault = "")
		{
			object value;
			return sValues.TryGetValue(inKey, out value) && value is string ? (string)value : inDefault;
		}

		public static void SetInt(string inKey, int inValue)
		{
			sValues[inKey] = inValue;
		}

		public static void SetFloat(string inKey, float inValue)
		{
			sValues[inKey] = inValue;
		}

		public static void SetString(string inKey, string inValue)
		{
			sValues[inKey] = inValue;
		}

		public static bool HasKey(string inKey)
		{
			return sValues.ContainsKey(inKey);
		}

		/// Writes every key to the host's file as "type key value" lines, tab separated, escaped.
		public static void Save()
		{
			// Until Load has named a file, Save writes nothing and the values stay only in memory.
			// Unity always writes them to its own store.
			if (sFile == null)
			{
				return;
			}
			StringBuilder text = new StringBuilder();
			foreach (KeyValuePair<string, object> pair in sValues)
			{
				string type = pair.Value is int ? "int" : pair.Value is float ? "float" : "string";
				string value = pair.Value is float ? ((float)pair.Value).ToString("R", CultureInfo.InvariantCulture) : pair.Value.ToString();
				text.Append(type + "\t" + Escape(pair.Key) + "\t" + Escape(value) + "\n");
			}
			File.WriteAllText(sFile, text.ToString());
		}

		internal static void Load(string inFile)
		{
			sFile = inFile;
			sValues.Clear();
			if (!File.Exists(inFile))
			{
				return;
			}
			foreach (string line in File.ReadAllLines(inFile))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3)
				{
					continue;
				}
				string value = Unescape(parts[2]);
				sValues[Unescape(parts[1])] = parts[0] == "int" ? int.Parse(value, CultureInfo.InvariantCulture)
					: parts[0] == "float" ? float.Parse(value, CultureInfo.InvariantCulture) : (object)value;
			}
		}

		private static string Escape(string inText)
		{
			return inText.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		private static string Unescape(string inText)
		{
			StringBuilder text = new StringBuilder();
			for (int i = 0; i < inText.Length; i++)
			{
				char c = inText[i];
				if (c == '\\' && i + 1 < inText.Length)
				{
					c = inText[++i];
					c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
				}
				text.Append(c);
			}
			return text.ToString();
		}
	}
}
