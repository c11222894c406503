// Stand-in for Unity's Debug, PlayerPrefs (a plain text file), Resources (registered prefabs and files of the
// Resources folder), Texture, Texture2D, TextAsset, WWW (synchronous), Screen, Application and the yield
// instructions.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Console.Out.WriteLine(message == null ? "Null" : message.ToString()); }
		/// <summary>
		/// The context argument is ignored here; Unity uses it to point at that object in the
		/// editor when the message is picked.
		/// </summary>
		public static void Log(object message, Object context) { Log(message); }
		/// <summary>
		/// Warnings and errors go to standard output exactly like plain messages, with no level
		/// attached, whereas Unity records them as warning and error entries.
		/// </summary>
		public static void LogWarning(object message) { Log(message); }
		public static void LogError(object message) { Log(message); }
	}

	// One key a line: "int key=value", "float key=value" or "string key=value"; backslash, newline, carriage
	// return (and "=" in keys) are escaped with a backslash.
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, KeyValuePair<string, string>> prefs = new Dictionary<string, KeyValuePair<string, string>>();
		static string file;

		public static void Open(string filePath)
		{
			prefs.Clear();
			file = filePath;
			if (!File.Exists(filePath)) return;
			foreach (var line in File.ReadAllLines(filePath))
			{
				int sp = line.IndexOf(' '), eq = -1;
				if (sp < 0) continue;
				string kind = line.Substring(0, sp);
				if (kind != "int" && kind != "float" && kind != "string") continue;
				for (int i = sp + 1; i < line.Length && eq < 0; i++)
					if (line[i] == '\\') i++;
					else if (line[i] == '=') eq = i;
				if (eq > 0) prefs[Unescape(line.Substring(sp + 1, eq - sp - 1))] = new KeyValuePair<string, string>(kind, Unescape(line.Substring(eq + 1)));
			}
		}

		static string Escape(string s, bool key)
		{
			s = s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r");
			return key ? s.Replace("=", "\\=") : s;
		}
		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					c = s[++i];
					c = c == 'n' ? '\n' : c == 'r' ? '\r' : c;
				}
				sb.Append(c);
			}
			return sb.ToString();
		}

		static string Get(string key, string kind)
		{
			return prefs.TryGetValue(key, out var v) && v.Key == kind ? v.Value : null;
		}
		static void Set(string key, string kind, string value) { prefs[key] = new KeyValuePair<string, string>(kind, value); }

		public static int GetInt(string key, int defaultValue = 0)
		{
			return int.TryParse(Get(key, "int")?.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var r) ? r : defaultValue;
		}
		public static float GetFloat(string key, float defaultValue = 0f)
		{
			return float.TryParse(Get(key, "float")?.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var r) ? r : defaultValue;
		}
		public static string GetString(string key, string defaultValue = "") { return Get(key, "string") ?? defaultValue; }
		public static void SetInt(string key, int value) { Set(key, "int", value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, "float", value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, "string", value ?? ""); }

		public static void Save()
		{
			// Nothing is written until Open has named a file, and Reset clears that name again;
			// Unity's PlayerPrefs save without such a call.
			if (file == null) return;
			var dir = Path.GetDirectoryName(Path.GetFullPath(file));
			Directory.CreateDirectory(dir);
			File.WriteAllLines(file, prefs.OrderBy(p => p.Key, StringComparer.Ordinal)
				.Select(p => p.Value.Key + " " + Escape(p.Key, true) + "=" + Escape(p.Value.Value, false)));
		}

		internal static void Reset() { prefs.Clear(); file = null; }
	}

	public static class Resources
	{
		public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		// A prefab: taken out of the scene (no Awake, Start or Update, not found by Find), copied by Instantiate.
		public static void Register(string path, Object asset)
		{
			assets[path] = asset;
			if (asset is GameObject g) g.asset = true;
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type systemTypeInstance)
		{
			if (assets.TryGetValue(path, out var a) && systemTypeInstance.IsInstanceOfType(a)) return a;
			string f = Path.Combine(Folder, path);
			Object o = null;
			if (systemTypeInstance.IsAssignableFrom(typeof(Texture2D)))
				foreach (var ext in new[] { ".png", ".jpg", ".jpeg" })
					if (File.Exists(f + ext))
					{
						var t = new Texture2D(2, 2);
						t.LoadImage(File.ReadAllBytes(f + ext));
						o = t;
						break;
					}
			if (o == null && systemTypeInstance.IsAssignableFrom(typeof(TextAsset)) && File.Exists(f + ".txt"))
				o = new TextAsset(File.ReadAllText(f + ".txt"));
			if (o != null)
			{
				o.name = Path.GetFileName(path);
				assets[path] = o;
			}
			return o;
		}

		internal static void Reset() { assets.Clear(); }
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }

		// Takes the size from a PNG or JPEG header; false if the bytes are neither.
		public bool LoadImage(byte[] data)
		{
			if (data == null) return false;
			if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
			{
				width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
				height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
				return true;
			}
			if (data.Length < 4 || data[0] != 0xFF || data[1] != 0xD8) return false;
			for (int i = 2; i + 8 < data.Length;)
			{
				if (data[i] != 0xFF) { i++; continue; }
				int m = data[i + 1];
				if (m == 0xFF || m == 0x01 || (m >= 0xD0 && m <= 0xD9)) { i += m == 0xFF ? 1 : 2; continue; }
				if (m >= 0xC0 && m <= 0xCF && m != 0xC4 && m != 0xC8 && m != 0xCC)
				{
					height = data[i + 5] << 8 | data[i + 6];
					width = data[i + 7] << 8 | data[i + 8];
					return true;
				}
				i += 2 + (data[i + 2] << 8 | data[i + 3]);
			}
			return false;
		}
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; private set; }
		public override string ToString() { return text; }
	}

	// Synchronous: done once constructed. file:// reads the file, http(s):// downloads.
	public class WWW : IDisposable
	{
		static readonly HttpClient http = new HttpClient();
		public string url { get; private set; }
		public byte[] bytes { get; private set; }
		public string error { get; private set; }
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }

		public WWW(string url)
		{
			this.url = url;
			try
			{
				if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
					bytes = File.ReadAllBytes(Uri.UnescapeDataString(url.Substring(7)));
				else if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
				{
					using (var r = http.GetAsync(url).GetAwaiter().GetResult())
					{
						if (r.IsSuccessStatusCode) bytes = r.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
						else error = (int)r.StatusCode + " " + r.ReasonPhrase;
					}
				}
				else error = "Unsupported URL: " + url;
			}
			catch (Exception e)
			{
				error = e.Message;
			}
		}

		// Lets the downloaded bytes go.
		public void Dispose() { bytes = null; }

		public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }
		// A new texture of the image's size each time; null when nothing was read.
		public Texture2D texture
		{
			get
			{
				if (bytes == null) return null;
				var t = new Texture2D(8, 8);
				t.LoadImage(bytes);
				return t;
			}
		}
	}

	public static class Screen
	{
		/// <summary>
		/// The size is fixed at 960 by 640 here, while Unity reports the real size of the game
		/// window.
		/// </summary>
		public static int width { get { return 960; } }
		public static int height { get { return 640; } }
	}

	public static class Application
	{
		/// <summary>
		/// Always true here, while in Unity it is false in the editor outside play mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal string name;
		internal readonly Stack<System.Collections.IEnumerator> stack = new Stack<System.Collections.IEnumerator>();
		internal bool done;
		internal int frame;
		internal double until;
		internal Coroutine waitFor;
		internal Coroutine() { }
	}
}
