// What every test shares: a fresh start of the game through the host's scene, with a PlayerPrefs file of its own.
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one process-wide world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
	protected readonly string prefs = Path.Combine(Path.GetTempPath(), "slingshot-" + Guid.NewGuid().ToString("N") + ".prefs.txt");
	protected readonly StringWriter output = new StringWriter();

	protected static string Today => DateTime.Today.ToString("dd-MM-yyyy");
	protected static string DaysAgo(int n) => DateTime.Today.AddDays(-n).ToString("dd-MM-yyyy");

	// Starts the game as the host does; the lines are the saved PlayerPrefs ("int key=value", ...). Unless a test
	// says otherwise the player has seen today's daily panel and has played before, so neither popup is in the way.
	protected void Start(params string[] saved)
	{
		File.WriteAllLines(prefs, saved);
		Phone.Reset();
		Umeng.GA.Events.Clear();
		Scene.Start(prefs);
	}

	protected void Played(params string[] saved)
	{
		var lines = new string[saved.Length + 4];
		lines[0] = "int launchedDays=1";
		lines[1] = "string lastLaunchDay=" + Today;
		lines[2] = "string lastRewardDay=" + Today;
		lines[3] = "int GameCount=1";
		saved.CopyTo(lines, 4);
		Start(lines);
	}

	// Runs typed commands as the host does; returns what they printed.
	protected string Run(params string[] lines)
	{
		var sb = new StringWriter();
		foreach (var line in lines) Commands.Execute(line, sb);
		output.Write(sb);
		return sb.ToString();
	}

	// Starts a round from the lobby's start button and lets it run past the loading.
	protected void StartRound()
	{
		Run("tap UI Root/Lobby/Right Panel/Start Button", "wait 1.2");
	}

	protected static GameManager Gm => GameManager.Instance;
	protected static DataManager Dm => DataManager.Instance;
	protected static GameObject Find(string path) => Scene.Find(path);
	protected static T Get<T>(string path) where T : Component => Scene.Find(path).GetComponent<T>();
	protected static string Text(string path) => Get<UILabel>(path).text;
	protected static string Sprite(string path) => Get<UISprite>(path).spriteName;
	protected static bool Shown(string path) => Scene.Find(path) != null && Scene.Find(path).activeInHierarchy;

	public void Dispose()
	{
		File.Delete(prefs);
	}
}
