// Stand-in for the phone's side of the game's Android plugin (store, leaderboard, rating page), which can't be had
// here. A purchase is answered unpaid through NativeExtention.UncompleteInAppPurchase(id) on "Native Extention",
// id being the product's place in Products plus one; only a test's own `AnswerPaid = true` answers it paid.
// Other requests and reported scores are printed and recorded.
using System;
using System.Collections.Generic;
using System.Text.Json;
using UnityEngine;

public static class Phone
{
	public static string[] Products = new string[0];
	public static bool AnswerPaid;
	public static List<string> Requests = new List<string>();
	public static Dictionary<string, List<int>> Scores = new Dictionary<string, List<int>>();

	public static void Request(string json)
	{
		string action;
		using (JsonDocument doc = JsonDocument.Parse(json)) action = doc.RootElement.GetProperty("action").GetString();
		Requests.Add(action);
		int index = Array.IndexOf(Products, action);
		if (index < 0)
		{
			Console.WriteLine("phone: " + action);
			return;
		}
		Console.WriteLine("store: " + action + (AnswerPaid ? " paid" : " unpaid"));
		GameObject.Find("Native Extention").SendMessage(AnswerPaid ? "CompleteInAppPurchase" : "UncompleteInAppPurchase", (index + 1).ToString());
	}

	public static void ReportScore(string board, int score)
	{
		List<int> scores;
		if (!Scores.TryGetValue(board, out scores)) Scores[board] = scores = new List<int>();
		scores.Add(score);
		Console.WriteLine("phone: score " + score + " on " + board);
	}

	public static void Reset()
	{
		Requests.Clear();
		Scores.Clear();
		AnswerPaid = false;
	}
}
