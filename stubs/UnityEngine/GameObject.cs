// Stand-in for Unity's GameObject, Component, Behaviour, MonoBehaviour and Transform: the scene hierarchy,
// activation, components, SendMessage and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool active = true;
		internal bool asset;    // a prefab registered with Resources: out of the scene
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.Init(this);
			comps.Add(transform);
			Engine.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy
		{
			get
			{
				var t = transform;
				for (; t.parent != null; t = t.parent)
					if (!t.gameObject.active) return false;
				return t.gameObject.active && !t.gameObject.asset && !destroyed;
			}
		}
		internal bool InScene { get { return !transform.root.gameObject.asset; } }

		/// <summary>
		/// No OnEnable or OnDisable is sent here, unlike Unity. Turning on only gives Awake to
		/// components that haven't had it, and turning off ends the coroutines of every script
		/// whose object is now inactive.
		/// </summary>
		public void SetActive(bool value)
		{
			active = value;
			if (value) AwakeAll();
			else Engine.StopInactive();
		}

		internal void AwakeAll()
		{
			if (!activeInHierarchy) return;
			WakeComponents();
			foreach (var ch in transform.children.ToArray()) ch.gameObject.AwakeAll();
		}

		internal void WakeComponents()
		{
			foreach (var c in comps.ToArray())
				if (!c.awoken && !c.destroyed && activeInHierarchy)
				{
					c.awoken = true;
					if (c is MonoBehaviour) Engine.Send(c, "Awake");
				}
		}

		public Component AddComponent(Type componentType)
		{
			var c = (Component)Activator.CreateInstance(componentType, true);
			c.Init(this);
			comps.Add(c);
			if (activeInHierarchy) WakeComponents();
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (var c in comps) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() where T : Component { return GetComponent(typeof(T)) as T; }
		public Component GetComponent(string type)
		{
			foreach (var c in comps) if (c.GetType().Name == type) return c;
			return null;
		}
		public Component[] GetComponents(Type type) { return comps.Where(type.IsInstanceOfType).ToArray(); }
		public T[] GetComponents<T>() where T : Component { return comps.OfType<T>().ToArray(); }

		// Depth first, this object first, active objects only.
		public Component GetComponentInChildren(Type type)
		{
			if (!activeInHierarchy) return null;
			var c = GetComponent(type);
			if (c != null) return c;
			foreach (var ch in transform.children)
				if ((c = ch.gameObject.GetComponentInChildren(type)) != null) return c;
			return null;
		}
		public T GetComponentInChildren<T>() where T : Component { return GetComponentInChildren(typeof(T)) as T; }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
		{
			var list = new List<T>();
			Collect(list, includeInactive);
			return list.ToArray();
		}
		void Collect<T>(List<T> list, bool includeInactive) where T : Component
		{
			if (!includeInactive && !activeInHierarchy) return;
			list.AddRange(comps.OfType<T>());
			foreach (var ch in transform.children) ch.gameObject.Collect(list, includeInactive);
		}

		// Every script's method of that name, of any visibility, with no parameter or one.
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool any = false;
			foreach (var c in comps.ToArray())
				if (c is MonoBehaviour && Engine.Send(c, methodName, value)) any = true;
			if (!any && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }

		// A name, or a path "a/b/c" (a leading "/" means from a root); active objects only.
		public static GameObject Find(string name)
		{
			var segs = name.Split('/').Where(s => s.Length > 0).ToArray();
			if (segs.Length == 0) return null;
			foreach (var g in Engine.objects)
			{
				if (g.name != segs[segs.Length - 1] || !g.activeInHierarchy) continue;
				var t = g.transform;
				int i = segs.Length - 1;
				while (i > 0 && t.parent != null && t.parent.name == segs[i - 1]) { t = t.parent; i--; }
				if (i == 0 && (!name.StartsWith("/") || t.parent == null)) return g;
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		internal bool awoken, started;

		internal void Init(GameObject g) { go = g; destroyed = awoken = started = false; }
		internal virtual void Cloned() { }

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }

		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public Component GetComponent(string type) { return go.GetComponent(type); }
		public Component[] GetComponents(Type type) { return go.GetComponents(type); }
		public T[] GetComponents<T>() where T : Component { return go.GetComponents<T>(); }
		public Component GetComponentInChildren(Type type) { return go.GetComponentInChildren(type); }
		public T GetComponentInChildren<T>() where T : Component { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component { return go.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) { go.SendMessage(methodName, value, options); }
		public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, null, options); }

		public Animation animation { get { return go.animation; } }
		public Renderer renderer { get { return go.renderer; } }
		public Rigidbody rigidbody { get { return go.rigidbody; } }
		public Collider collider { get { return go.collider; } }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field here, so changing it sends no OnEnable or OnDisable, unlike Unity's
		/// Behaviour.enabled. Engine.Step still skips disabled scripts for Start, FixedUpdate and
		/// Update.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartRoutine(this, routine, null); }
		public Coroutine StartCoroutine(string methodName, object value = null)
		{
			var m = Engine.Method(GetType(), methodName, value != null);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			if (!gameObject.activeInHierarchy) return Engine.StartRoutine(this, null, methodName);
			return Engine.StartRoutine(this, Engine.Invoke(this, m, value) as IEnumerator, methodName);
		}

		public static void print(object message) { Debug.Log(message); }
	}

	public class Transform : Component, IEnumerable
	{
		Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		internal Transform() { }

		internal void Attach(Transform p)
		{
			if (_parent != null) _parent.children.Remove(this);
			_parent = p;
			if (p != null) p.children.Add(this);
		}

		// Unlike Unity's, the setter keeps the local values.
		public Transform parent
		{
			get { return _parent; }
			set
			{
				Attach(value);
				if (gameObject.activeInHierarchy) gameObject.AwakeAll();
				else Engine.StopInactive();
			}
		}
		public Transform root { get { var t = this; while (t._parent != null) t = t._parent; return t; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		// A child's name or a path "a/b/c"; inactive children count too.
		public Transform Find(string name)
		{
			var t = this;
			foreach (var s in name.Split('/'))
			{
				if (s.Length == 0) continue;
				t = t.children.FirstOrDefault(c => c.name == s);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }

		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
			set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); } }

		public Vector3 TransformPoint(Vector3 p)
		{
			var v = localPosition + localRotation * Vector3.Scale(localScale, p);
			return _parent == null ? v : _parent.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			var v = Quaternion.Inverse(localRotation) * ((_parent == null ? p : _parent.InverseTransformPoint(p)) - localPosition);
			var s = localScale;
			return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
		}

		// Unity 4's obsolete form: the angle is in radians, about a local axis.
		public void RotateAroundLocal(Vector3 axis, float angle)
		{
			localRotation = localRotation * Quaternion.AngleAxis(angle * Mathf.Rad2Deg, axis);
		}
	}
}
