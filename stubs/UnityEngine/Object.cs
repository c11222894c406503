// Stand-in for Unity's UnityEngine.Object and ScriptableObject: names, destroyed objects that equal null,
// Instantiate (whole hierarchies, references inside the copy pointed at the copy), Destroy and the finders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		int id = ++lastId;
		string _name = "";
		internal bool destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override int GetHashCode() { return id; }
		public override bool Equals(object other) { return other is Object o ? this == o : other == null && destroyed; }

		static bool Dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (ReferenceEquals(b, null)) return Dead(a);
			if (ReferenceEquals(a, null)) return Dead(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Dead(o); }

		public static Object Instantiate(Object original) { return Clone(original, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position, rotation); }

		static Object Clone(Object o, Vector3? position, Quaternion? rotation)
		{
			if (o == null) throw new ArgumentException("The thing you want to instantiate is null.");
			GameObject src = o as GameObject ?? (o as Component)?.gameObject;
			if (src == null)
			{
				var k = (Object)o.MemberwiseClone();
				k.id = ++lastId;
				k.name = o.name + "(Clone)";
				return k;
			}
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject root = Copy(src, null, map);
			foreach (var c in map.Values)
				if (c is Component comp && !(c is Transform)) FixRefs(comp, map);
			root.name = src.name + "(Clone)";
			if (position != null) root.transform.position = position.Value;
			if (rotation != null) root.transform.rotation = rotation.Value;
			root.AwakeAll();
			return map[o];
		}

		static GameObject Copy(GameObject s, Transform parent, Dictionary<Object, Object> map)
		{
			var g = new GameObject(s.name) { tag = s.tag, layer = s.layer, active = s.active };
			Transform t = g.transform, st = s.transform;
			t.localPosition = st.localPosition;
			t.localRotation = st.localRotation;
			t.localScale = st.localScale;
			t.Attach(parent);
			map[s] = g;
			map[st] = t;
			foreach (var c in s.comps)
			{
				if (c is Transform) continue;
				var k = (Component)c.MemberwiseClone();
				k.id = ++lastId;
				k.Init(g);
				k.Cloned();
				g.comps.Add(k);
				map[c] = k;
			}
			foreach (var ch in st.children) Copy(ch.gameObject, t, map);
			return g;
		}

		// Fields of the copied scripts that point into the original hierarchy now point into the copy;
		// arrays and lists are copied, as Unity's serialization would.
		static void FixRefs(Component c, Dictionary<Object, Object> map)
		{
			for (var t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(c);
					if (v is Object o) { if (map.TryGetValue(o, out var m)) f.SetValue(c, m); continue; }
					if (v is Array a)
					{
						var b = (Array)a.Clone();
						if (b.Rank == 1)
							for (int i = 0; i < b.Length; i++)
								if (b.GetValue(i) is Object e && map.TryGetValue(e, out var m)) b.SetValue(m, i);
						f.SetValue(c, b);
					}
					else if (v is IList list && v.GetType().IsGenericType && typeof(Object).IsAssignableFrom(v.GetType().GetGenericArguments()[0]))
					{
						var copy = (IList)Activator.CreateInstance(v.GetType());
						foreach (var e in list) copy.Add(e is Object eo && map.TryGetValue(eo, out var m) ? m : e);
						f.SetValue(c, copy);
					}
				}
		}

		/// <summary>
		/// Destruction is only queued with its due time, so an object is still found until the
		/// engine works through that queue; the tests wait a little after a tap for this reason.
		/// </summary>
		public static void Destroy(Object obj, float t = 0f) { if (obj != null) Engine.doomed.Add((obj, Time.now + t)); }
		/// <summary>
		/// An empty body: Unity would keep the object through a scene load, while here the call
		/// does nothing.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }

		public static Object FindObjectOfType(Type type)
		{
			var all = FindObjectsOfType(type);
			return all.Length > 0 ? all[0] : null;
		}
		public static T FindObjectOfType<T>() where T : Object { return FindObjectOfType(typeof(T)) as T; }

		public static Object[] FindObjectsOfType(Type type)
		{
			var list = new List<Object>();
			foreach (var g in Engine.objects)
			{
				if (!g.activeInHierarchy) continue;
				if (type.IsInstanceOfType(g)) list.Add(g);
				foreach (var c in g.comps) if (type.IsInstanceOfType(c)) list.Add(c);
			}
			return list.ToArray();
		}
		public static T[] FindObjectsOfType<T>() where T : Object { return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o); }
	}

	public class ScriptableObject : Object
	{
		public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }
		public static ScriptableObject CreateInstance(Type type)
		{
			var o = (ScriptableObject)Activator.CreateInstance(type, true);
			Engine.Send(o, "Awake");
			Engine.Send(o, "OnEnable");
			return o;
		}
	}
}
