// Stand-in for the Unity engine (assembly UnityEngine), written from the project's callers:
// PlayerPrefs, small settings kept between runs, persisted in a text file (written on every change).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		// where the settings live; a test or the player may point it elsewhere
		public static string filePath = Path.Combine(Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Application.companyName), Application.productName), "playerprefs.txt");

		static readonly object sync = new object();
		static string loadedFrom;
		static Dictionary<string, object> values = new Dictionary<string, object>();

		static void Ensure()
		{
			if (loadedFrom == filePath) return;
			loadedFrom = filePath;
			values = new Dictionary<string, object>();
			if (!File.Exists(filePath)) return;
			foreach (string line in File.ReadAllLines(filePath, Encoding.UTF8))
			{
				string[] parts = line.Split('\t');
				if (parts.Length != 3) continue;
				string key = Unescape(parts[1]), raw = Unescape(parts[2]);
				switch (parts[0])
				{
					case "i": int i; if (int.TryParse(raw, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out i)) values[key] = i; break;
					case "f": float f; if (float.TryParse(raw, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out f)) values[key] = f; break;
					case "s": values[key] = raw; break;
				}
			}
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					char n = s[++i];
					sb.Append(n == 't' ? '\t' : n == 'n' ? '\n' : n == 'r' ? '\r' : n);
				}
				else sb.Append(s[i]);
			}
			return sb.ToString();
		}

		static void Write()
		{
			string dir = Path.GetDirectoryName(filePath);
			if (!string.IsNullOrEmpty(dir)) Directory.CreateDirectory(dir);
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<string, object> p in values)
			{
				string type = p.Value is int ? "i" : p.Value is float ? "f" : "s";
				string raw = p.Value is float ? ((float)p.Value).ToString("R", System.Globalization.CultureInfo.InvariantCulture) : Convert.ToString(p.Value, System.Globalization.CultureInfo.InvariantCulture);
				sb.Append(type).Append('\t').Append(Escape(p.Key)).Append('\t').Append(Escape(raw)).Append('\n');
			}
			File.WriteAllText(filePath, sb.ToString(), new UTF8Encoding(false));
		}

		static void Set(string key, object value)
		{
			lock (sync)
			{
				Ensure();
				values[key] = value;
				// Unity keeps changes in memory and writes them to disk at Save or when the
				// application quits; this stub rewrites the whole file on every Set, so Save only
				// repeats a write already done.
				Write();
			}
		}

		static T Get<T>(string key, T defaultValue)
		{
			lock (sync)
			{
				Ensure();
				object v;
				if (values.TryGetValue(key, out v) && v is T) return (T)v;
				return defaultValue;
			}
		}

		public static void SetString(string key, string value) { Set(key, value ?? string.Empty); }
		public static string GetString(string key) { return Get(key, string.Empty); }
		public static string GetString(string key, string defaultValue) { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { return Get(key, defaultValue); }

		public static bool HasKey(string key)
		{
			lock (sync)
			{
				Ensure();
				return values.ContainsKey(key);
			}
		}

		public static void DeleteKey(string key)
		{
			lock (sync)
			{
				Ensure();
				if (values.Remove(key)) Write();
			}
		}

		public static void DeleteAll()
		{
			lock (sync)
			{
				Ensure();
				values.Clear();
				// Unity clears the keys and persists that later; this stub deletes the file at
				// once.
				if (File.Exists(filePath)) File.Delete(filePath);
			}
		}

		public static void Save()
		{
			lock (sync)
			{
				Ensure();
				Write();
			}
		}
	}
}
