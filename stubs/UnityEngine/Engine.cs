// Stand-in for Unity's player loop (Engine, the host's handle on it), Time and Input: one Step is one frame
// of 0.02 s: Awake/Start, FixedUpdate with rigidbody moves and trigger checks, Update, coroutines,
// then the pending Destroys.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameSeconds = 0.02f;
		const double Eps = 1e-5;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(Object obj, double due)> doomed = new List<(Object, double)>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();

		public static void Step()
		{
			Time.frameCount++;
			Time.real += FrameSeconds;
			double dt = FrameSeconds * Time.timeScale;
			Time.now += dt;
			Time.deltaTime = (float)dt;

			foreach (var g in objects.ToArray()) if (g.activeInHierarchy) g.WakeComponents();
			foreach (var b in Behaviours()) if (!b.started) { b.started = true; Send(b, "Start"); }

			while (Time.fixedDeltaTime > 0 && Time.fixedNow + Time.fixedDeltaTime <= Time.now + Eps)
			{
				Time.fixedNow += Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				foreach (var b in Behaviours()) if (b.started) Send(b, "FixedUpdate");
				Time.deltaTime = (float)dt;
				Physics();
			}

			foreach (var b in Behaviours()) if (b.started) Send(b, "Update");

			// Passes until none moves: one that waits for another goes on in the frame that the other ends.
			for (bool moved = true; moved;)
			{
				moved = false;
				foreach (var c in routines.ToArray())
				{
					if (c.done) continue;
					if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
					if (c.frame == Time.frameCount || (c.waitFor != null && !c.waitFor.done) || Time.now + Eps < c.until) continue;
					Advance(c);
					moved = true;
				}
			}
			routines.RemoveAll(c => c.done);

			for (int i = 0; i < doomed.Count;)
				if (doomed[i].due <= Time.now + Eps) { var o = doomed[i].obj; doomed.RemoveAt(i); Kill(o); }
				else i++;
			Input.EndFrame();
		}

		public static void Wait(float seconds)
		{
			for (int n = (int)Math.Round(seconds / FrameSeconds); n > 0; n--) Step();
		}

		public static void ApplicationPause(bool paused)
		{
			foreach (var g in objects.ToArray())
				foreach (var c in g.comps.ToArray())
					if (c is MonoBehaviour && g.activeInHierarchy) Send(c, "OnApplicationPause", paused);
		}

		public static void ApplicationQuit()
		{
			foreach (var g in objects.ToArray())
				if (g.InScene)
					foreach (var c in g.comps.ToArray())
						if (c is MonoBehaviour) Send(c, "OnApplicationQuit");
			PlayerPrefs.Save();
		}

		public static void Reset()
		{
			foreach (var g in objects)
			{
				g.destroyed = true;
				foreach (var c in g.comps) c.destroyed = true;
			}
			objects.Clear();
			doomed.Clear();
			routines.Clear();
			touching.Clear();
			Time.now = Time.real = Time.fixedNow = 0;
			Time.deltaTime = 0;
			Time.frameCount = 0;
			Time.timeScale = 1;
			Input.Reset();
			PlayerPrefs.Reset();
			Resources.Reset();
			Random.Reset();
		}

		public static List<GameObject> Roots()
		{
			return objects.Where(g => g.transform.parent == null && !g.asset).ToList();
		}

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			foreach (var g in objects.ToArray())
				foreach (var c in g.comps.ToArray())
					if (c is MonoBehaviour b && b.enabled && !b.destroyed && g.activeInHierarchy) yield return b;
		}

		// Rigidbodies move by velocity; two BoxColliders (one at least with a Rigidbody) that start to overlap
		// both get OnTriggerEnter(the other). Gravity is not simulated.
		static void Physics()
		{
			var live = objects.Where(g => g.activeInHierarchy).ToArray();
			foreach (var g in live)
			{
				var rb = g.GetComponent<Rigidbody>();
				if (rb != null && !rb.isKinematic) g.transform.position += rb.velocity * Time.fixedDeltaTime;
			}
			var boxes = new List<(BoxCollider c, Vector3 mid, Vector3 half, bool body)>();
			foreach (var g in live)
				foreach (var c in g.comps)
					if (c is BoxCollider b && b.enabled)
					{
						var t = g.transform;
						// Only scale and position go into the box, never rotation, so the overlap
						// test below is axis-aligned, unlike Unity, where a BoxCollider turns with
						// its transform.
						var s = Vector3.Scale(b.size, t.lossyScale);
						bool body = false;
						for (var p = t; p != null && !body; p = p.parent) body = p.gameObject.GetComponent<Rigidbody>() != null;
						boxes.Add((b, t.position + Vector3.Scale(b.center, t.lossyScale), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) / 2, body));
					}
			var now = new HashSet<(Collider, Collider)>();
			var enter = new List<(Collider a, Collider b)>();
			for (int i = 0; i < boxes.Count; i++)
				for (int j = i + 1; j < boxes.Count; j++)
				{
					var a = boxes[i];
					var b = boxes[j];
					if (a.c.go == b.c.go || !(a.body || b.body)) continue;
					if (Math.Abs(a.mid.x - b.mid.x) < a.half.x + b.half.x && Math.Abs(a.mid.y - b.mid.y) < a.half.y + b.half.y
						&& Math.Abs(a.mid.z - b.mid.z) < a.half.z + b.half.z)
					{
						now.Add((a.c, b.c));
						if (!touching.Contains((a.c, b.c))) enter.Add((a.c, b.c));
					}
				}
			touching = now;
			// Every newly overlapping pair gets OnTriggerEnter here, because Collider has no
			// isTrigger, and this pass sends no OnTriggerStay, OnTriggerExit or collision message.
			// Unity sends trigger messages only when at least one of the two colliders is a
			// trigger.
			foreach (var (a, b) in enter)
			{
				foreach (var c in a.go.comps.ToArray()) if (c is MonoBehaviour) Send(c, "OnTriggerEnter", b);
				foreach (var c in b.go.comps.ToArray()) if (c is MonoBehaviour) Send(c, "OnTriggerEnter", a);
			}
		}

		internal static void Kill(Object o)
		{
			if (ReferenceEquals(o, null) || o.destroyed) return;
			if (o is GameObject g)
			{
				foreach (var ch in g.transform.children.ToArray()) Kill(ch.gameObject);
				foreach (var c in g.comps) c.destroyed = true;
				g.transform.Attach(null);
				objects.Remove(g);
			}
			else if (o is Transform)
			{
				Debug.LogError("Destroying the transform component is not allowed.");
				return;
			}
			else if (o is Component c) c.go.comps.Remove(c);
			o.destroyed = true;
		}

		// Coroutines of scripts whose object has gone inactive end for good, as in Unity.
		internal static void StopInactive()
		{
			foreach (var c in routines)
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) c.done = true;
		}

		internal static Coroutine StartRoutine(MonoBehaviour b, IEnumerator e, string name)
		{
			if (!b.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + b.name + "' is inactive!");
				return null;
			}
			if (e == null) return null;
			var c = new Coroutine { owner = b, name = name };
			c.stack.Push(e);
			Advance(c);
			if (!c.done) routines.Add(c);
			return c;
		}

		// Runs a coroutine to its next yield: null (or anything else) waits a frame, WaitForSeconds scaled
		// time, a Coroutine its end; a yielded IEnumerator runs nested.
		static void Advance(Coroutine c)
		{
			c.frame = Time.frameCount;
			c.waitFor = null;
			c.until = 0;
			while (c.stack.Count > 0 && !c.done)
			{
				var e = c.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception x) { Console.WriteLine("Exception: " + x); break; }
				if (!more) { c.stack.Pop(); continue; }
				var y = e.Current;
				if (y is IEnumerator inner) { c.stack.Push(inner); continue; }
				if (y is WaitForSeconds w) c.until = Time.now + w.seconds;
				else if (y is Coroutine other) c.waitFor = other;
				return;
			}
			c.done = true;
		}

		// A message method: the most derived one of that name, any visibility, with no parameter or one
		// (one preferred when an argument is given).
		internal static MethodInfo Method(Type t, string name, bool withArg)
		{
			if (methods.TryGetValue((t, name, withArg), out var found)) return found;
			MethodInfo best = null;
			for (var k = t; k != null && best == null; k = k.BaseType)
				foreach (var m in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1
						&& (best == null || (m.GetParameters().Length == 1) == withArg)) best = m;
			return methods[(t, name, withArg)] = best;
		}

		internal static object Invoke(object target, MethodInfo m, object arg)
		{
			try
			{
				return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
			}
			catch (Exception e)
			{
				Console.WriteLine("Exception: " + e);
				return null;
			}
		}

		// Calls the message if the target has it (a returned IEnumerator runs as a coroutine); false if none.
		internal static bool Send(object target, string name, object arg = null)
		{
			var m = Method(target.GetType(), name, arg != null);
			if (m == null) return false;
			if (Invoke(target, m, arg) is IEnumerator e && target is MonoBehaviour b) StartRoutine(b, e, name);
			return true;
		}
	}

	public static class Time
	{
		internal static double now, real, fixedNow;
		/// <summary>
		/// Always the frame's scaled time here, even while FixedUpdate runs, where Unity's
		/// Time.time gives the fixed-step time instead.
		/// </summary>
		public static float time { get { return (float)now; } }
		public static float deltaTime { get; internal set; }
		public static float fixedDeltaTime = 0.02f;
		public static float timeScale = 1f;
		public static int frameCount { get; internal set; }
	}

	// The host sets the mouse; Down and Up hold only during the next Step.
	public static class Input
	{
		static Vector3 pos;
		static readonly bool[] down = new bool[3], up = new bool[3];

		public static Vector3 mousePosition { get { return pos; } }
		public static bool GetMouseButtonDown(int button) { return down[button]; }
		public static bool GetMouseButtonUp(int button) { return up[button]; }

		public static void SetMousePosition(Vector3 p) { pos = p; }
		public static void PressMouse(int button) { down[button] = true; }
		public static void ReleaseMouse(int button) { up[button] = true; }

		internal static void EndFrame() { Array.Clear(down); Array.Clear(up); }
		internal static void Reset() { EndFrame(); pos = Vector3.zero; }
	}
}
