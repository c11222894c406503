// Stand-in for NGUI's Localization: the game's words, read once from the "key = value" lines of
// Resources/Chinese.txt; a key that is not there comes back as itself.
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

public class Localization
{
	static Localization mInstance;

	public static Localization instance
	{
		get
		{
			if (mInstance == null) mInstance = new Localization();
			return mInstance;
		}
	}

	Dictionary<string, string> mWords = new Dictionary<string, string>();

	Localization()
	{
		foreach (string raw in File.ReadAllLines(Path.Combine(Resources.Folder, "Chinese.txt"), Encoding.UTF8))
		{
			string line = raw.Trim();
			int eq = line.IndexOf('=');
			if (line.Length == 0 || line.StartsWith("//") || eq < 0) continue;
			mWords[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
		}
	}

	public string Get(string key)
	{
		string value;
		return mWords.TryGetValue(key, out value) ? value : key;
	}
}
