// The game's host: builds the scene, then runs one typed command a line (see Commands) until the input ends,
// and quits the app. The argument names the PlayerPrefs file.
using System;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		Scene.Start(args.Length > 0 ? args[0] : "slingshot.prefs.txt");
		string line;
		while ((line = Console.In.ReadLine()) != null)
		{
			if (Console.IsInputRedirected && line.Trim().Length > 0) Console.WriteLine("> " + line);
			try { Commands.Execute(line, Console.Out); }
			catch (Exception e) { Console.WriteLine("error: " + e.Message); }
		}
		Engine.ApplicationQuit();
	}
}
