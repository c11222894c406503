// The host's typed commands, one a line (see Execute). An object path is "Root/child/..." as Scene.Find reads it;
// it may be written in double quotes, and without them it is the longest run of words that names an object.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Commands
{
	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

	/// <summary>
	/// send PATH METHOD [PATH] | tap PATH (shown objects only) | swipe DX | shoot X Y | wait SECONDS | show [PATH] | pause | resume.
	/// Blank lines and lines starting with '#' do nothing; a bad line writes "error: ..." to the output.
	/// </summary>
	public static void Execute(string line, TextWriter output)
	{
		var words = Split(line);
		if (words.Count == 0 || words[0].text.StartsWith("#")) return;
		string cmd = words[0].text;
		words.RemoveAt(0);
		string rest = string.Join(" ", words.Select(w => w.text));
		switch (cmd)
		{
			case "send":
				{
					int n = words.Count > 0 && words[0].quoted ? 1 : PathLength(words);
					GameObject target = n > 0 ? Scene.Find(Join(words, 0, n)) : null;
					if (target == null) { output.WriteLine("error: no object at " + (n > 0 ? Join(words, 0, n) : rest)); return; }
					if (words.Count <= n) { output.WriteLine("error: usage: send <object path> <method> [<object path>]"); return; }
					string method = words[n].text;
					if (words.Count == n + 1) { target.SendMessage(method); return; }
					GameObject arg = Scene.Find(Join(words, n + 1, words.Count - n - 1));
					if (arg == null) { output.WriteLine("error: no object at " + Join(words, n + 1, words.Count - n - 1)); return; }
					target.SendMessage(method, arg);
					return;
				}
			case "tap":
				{
					GameObject go = Scene.Find(rest);
					if (go == null) { output.WriteLine("error: no object at " + rest); return; }
					// A player can only click what is on the screen; `send` reaches hidden objects.
					if (!go.activeInHierarchy) { output.WriteLine("error: " + rest + " is hidden"); return; }
					go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
					return;
				}
			case "swipe":
				{
					if (words.Count != 1 || !float.TryParse(rest, NumberStyles.Float, Inv, out float dx)) { output.WriteLine("error: usage: swipe <dx>"); return; }
					Click(new Vector3(Screen.width / 2, Screen.height / 2, 0), new Vector3(Screen.width / 2 + dx, Screen.height / 2, 0));
					return;
				}
			case "shoot":
				{
					if (words.Count != 2 || !float.TryParse(words[0].text, NumberStyles.Float, Inv, out float x) || !float.TryParse(words[1].text, NumberStyles.Float, Inv, out float y))
					{ output.WriteLine("error: usage: shoot <x> <y>"); return; }
					Click(new Vector3(x, y, 0), new Vector3(x, y, 0));
					return;
				}
			case "wait":
				{
					if (words.Count != 1 || !float.TryParse(rest, NumberStyles.Float, Inv, out float s) || s < 0) { output.WriteLine("error: usage: wait <seconds>"); return; }
					Engine.Wait(s);
					return;
				}
			case "show":
				{
					if (words.Count == 0) { foreach (var r in Engine.Roots()) if (r.activeSelf) Show(output, r.transform, 0); return; }
					GameObject go = Scene.Find(rest);
					if (go == null) { output.WriteLine("error: no object at " + rest); return; }
					Show(output, go.transform, 0);
					return;
				}
			case "pause":
			case "resume":
				if (words.Count != 0) { output.WriteLine("error: usage: " + cmd); return; }
				Engine.ApplicationPause(cmd == "pause");
				return;
			default:
				output.WriteLine("error: unknown command " + cmd + " (send, tap, swipe, shoot, wait, show, pause, resume)");
				return;
		}
	}

	// A mouse press at `down`, a frame, the release at `up`, a frame.
	static void Click(Vector3 down, Vector3 up)
	{
		Input.SetMousePosition(down);
		Input.PressMouse(0);
		Engine.Step();
		Input.SetMousePosition(up);
		Input.ReleaseMouse(0);
		Engine.Step();
	}

	// Words split at spaces; "..." keeps its spaces and counts as one quoted word.
	static List<(string text, bool quoted)> Split(string line)
	{
		var words = new List<(string, bool)>();
		for (int i = 0; i < line.Length;)
		{
			if (char.IsWhiteSpace(line[i])) { i++; continue; }
			if (line[i] == '"')
			{
				int end = line.IndexOf('"', i + 1);
				if (end < 0) end = line.Length;
				words.Add((line.Substring(i + 1, end - i - 1), true));
				i = end + 1;
				continue;
			}
			int j = i;
			while (j < line.Length && !char.IsWhiteSpace(line[j])) j++;
			words.Add((line.Substring(i, j - i), false));
			i = j;
		}
		return words;
	}

	static string Join(List<(string text, bool quoted)> words, int start, int count)
	{
		return string.Join(" ", words.Skip(start).Take(count).Select(w => w.text));
	}

	// The number of leading words that name an object, as many as can be (0: none does).
	static int PathLength(List<(string text, bool quoted)> words)
	{
		for (int n = words.Count - 1; n > 0; n--)
			if (Scene.Find(Join(words, 0, n)) != null) return n;
		return 0;
	}

	// An object and its active children, indented, with what the player sees of them.
	static void Show(TextWriter output, Transform t, int depth)
	{
		var sb = new StringBuilder().Append(' ', depth * 2).Append(t.name);
		if (!t.gameObject.activeSelf) sb.Append(" (hidden)");
		foreach (var c in t.gameObject.GetComponents<Component>())
		{
			if (c is UILabel l) sb.Append(" \"").Append(l.text).Append('"');
			if (c is UISprite s) sb.Append(" [").Append(s.spriteName).Append(']');
			if (c is UITexture tx && tx.mainTexture != null) sb.Append(" [").Append(tx.mainTexture.name).Append(']');
			if (c is UIFilledSprite f) sb.Append(" fill=").Append(f.fillAmount.ToString("0.##", Inv));
			if (c is UIWidget w && w.alpha < 1f) sb.Append(" alpha=").Append(w.alpha.ToString("0.##", Inv));
			if (c is UISlider sl) sb.Append(" slider=").Append(sl.sliderValue.ToString("0.##", Inv));
			if (c is UICheckbox b) sb.Append(b.isChecked ? " (checked)" : " (unchecked)");
			if (c is UICheckbox && t.localScale.x != 1f) sb.Append(" scale=").Append(t.localScale.x.ToString("0.##", Inv));
			if (c is ParticleEmitter p && p.emit) sb.Append(" (emitting)");
			if (c is UICheckboxTowSelect b2) sb.Append(b2.isChecked ? " (checked)" : " (unchecked)");
		}
		output.WriteLine(sb);
		foreach (Transform ch in t)
			if (ch.gameObject.activeSelf) Show(output, ch, depth + 1);
	}
}
