// Stand-in of the Unity 4 engine (namespace UnityEngine): the object model, messages and coroutines.
// Unity itself is the host and is not rebuilt; this runs the game's scripts in a text terminal.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Objects and components live in Engine's lists. GameObject adds components and sends named
	/// messages, which Engine resolves by reflection and caches per type, name and argument type.
	/// Engine.Frame runs Start, FixedUpdate, Update, LateUpdate, coroutines, GUI and due destroys
	/// in a fixed order. A destroyed Object compares equal to null.
	/// </summary>
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum Space { World, Self }

	public class Object
	{
		internal bool destroyed;
		string objectName = string.Empty;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static void Destroy(Object obj) { Destroy(obj, 0); }
		public static void Destroy(Object obj, float t) { if (obj != null) Engine.destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

		// Clones a prefab asset from Resources.Load, or a live GameObject.
		public static Object Instantiate(Object original) { return Prefabs.Instantiate((GameObject)original); }

		/// <summary>
		/// Components on inactive objects are included here, unlike Unity, which returns none from
		/// inactive objects.
		/// </summary>
		public static T[] FindObjectsOfType<T>() where T : Component
		{
			List<T> found = new List<T>();
			foreach (GameObject o in Engine.objects) foreach (Component c in o.components) if (c is T && !c.destroyed) found.Add((T)c);
			return found.ToArray();
		}

		public static implicit operator bool(Object o) { return o != null; }
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return this == (o as Object); }
		public override int GetHashCode() { return base.GetHashCode(); }
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } }
		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return go.GetComponentInChildren<T>(); }
		public void SendMessage(string method, SendMessageOptions options) { go.SendMessage(method, null, options); }
		public void SendMessage(string method, object value) { go.SendMessage(method, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, object value, SendMessageOptions options) { go.SendMessage(method, value, options); }
		public void BroadcastMessage(string method) { go.BroadcastMessage(method, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string method, object value) { go.BroadcastMessage(method, value, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string method, SendMessageOptions options) { go.BroadcastMessage(method, null, options); }
		public Renderer renderer { get { return go.renderer; } }
		public Camera camera { get { return go.GetComponent<Camera>(); } }
		public Animation animation { get { return go.GetComponent<Animation>(); } }
		public GUIText guiText { get { return go.GetComponent<GUIText>(); } }
		public GUITexture guiTexture { get { return go.GetComponent<GUITexture>(); } }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine co = new Coroutine { routine = routine, owner = this };
			Engine.coroutines.Add(co);
			Engine.Step(co);
			return co;
		}

		// Unity stops only coroutines started by name; none of the scripts starts one by name.
		public void StopCoroutine(string methodName) { }

		public static void print(object message) { Debug.Log(message); }
	}

	public partial class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool active = true;
		internal bool awoken;
		public int layer;
		public string tag = "Untagged";
		public Transform transform;

		public GameObject(string name) : this(name, true) { }
		internal GameObject(string name, bool live)
		{
			this.name = name;
			transform = (Transform)AddComponent(typeof(Transform));
			if (live) { Engine.objects.Add(this); awoken = true; }
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		/// <summary>
		/// Only the flag changes here, unlike Unity, where activation also sends OnEnable or
		/// OnDisable and runs a pending Awake.
		/// </summary>
		public void SetActive(bool value) { active = value; }

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.go = this;
			components.Add(c);
			if (c is Camera) Camera.all.Add((Camera)c);
			if (awoken) Engine.Call(c, "Awake");
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public T GetComponent<T>() where T : Component
		{
			foreach (Component c in components) if (c is T && !c.destroyed) return (T)c;
			return null;
		}
		public T GetComponentInChildren<T>() where T : Component
		{
			T c = GetComponent<T>();
			if (c != null) return c;
			foreach (Transform child in transform.children)
			{
				c = child.gameObject.GetComponentInChildren<T>();
				if (c != null) return c;
			}
			return null;
		}
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public void SendMessage(string method, SendMessageOptions options) { SendMessage(method, null, options); }
		public void SendMessage(string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) received |= Engine.Call(c, method, value, true);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.Log("SendMessage " + method + " has no receiver! (" + name + ")");
		}
		/// <summary>
		/// Options is ignored here and a missing receiver is never logged, unlike Unity, which logs
		/// an error for RequireReceiver.
		/// </summary>
		public void BroadcastMessage(string method, object value, SendMessageOptions options)
		{
			SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
			foreach (Transform child in transform.children.ToArray())
				if (child.gameObject.activeSelf) child.gameObject.BroadcastMessage(method, value, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>
		/// Only an exact name matches here, unlike Unity, where a name containing '/' is followed
		/// as a path through the hierarchy.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject o in Engine.objects) if (o.name == name && !o.destroyed && o.activeInHierarchy) return o;
			return null;
		}
		/// <summary>
		/// A tag that no object has gives null here, and an undefined tag also gives null, unlike
		/// Unity, which throws for an undefined tag.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject o in Engine.objects) if (o.tag == tag && !o.destroyed && o.activeInHierarchy) return o;
			return null;
		}
	}

	public class Coroutine
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal object wait;
		internal float resumeTime;
		internal bool done;
	}
	public class YieldInstruction { }
	public class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public class WaitForEndOfFrame : YieldInstruction { }
	public class WaitForFixedUpdate : YieldInstruction { }

	// The frame loop: fixed step, messages by name through reflection, coroutines, deferred Destroy.
	internal static class Engine
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		// The most-derived method of that name with 0 or 1 parameter, private ones included.
		static MethodInfo Find(Type type, string name, object value)
		{
			string key = type.FullName + "." + name + ":" + (value == null ? "" : value.GetType().FullName);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name) continue;
					ParameterInfo[] p = m.GetParameters();
					if (p.Length == 0 && found == null) found = m;
					if (p.Length == 1 && (value == null ? !p[0].ParameterType.IsValueType || p[0].HasDefaultValue : p[0].ParameterType.IsInstanceOfType(value))) { found = m; break; }
				}
			methods[key] = found;
			return found;
		}

		internal static bool Call(Component c, string name, object value = null, bool message = false)
		{
			MethodInfo m = Find(c.GetType(), name, value);
			if (m == null) return false;
			try
			{
				ParameterInfo[] p = m.GetParameters();
				object result = m.Invoke(c, p.Length == 0 ? null : new object[] { value ?? (p[0].HasDefaultValue ? p[0].DefaultValue : null) });
				if (result is IEnumerator && c is MonoBehaviour && (name == "Start" || message)) ((MonoBehaviour)c).StartCoroutine((IEnumerator)result);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			return true;
		}

		static bool Live(Component c) { return !c.destroyed && c.go.activeInHierarchy; }

		static void Each(string message)
		{
			foreach (GameObject o in objects.ToArray())
				foreach (Component c in o.components.ToArray())
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b == null || !b.enabled || !b.started || !Live(b)) continue;
					Call(b, message);
				}
		}

		// Runs a coroutine until its next yield and records what it waits for.
		internal static void Step(Coroutine co)
		{
			if (co.done) return;
			co.wait = null;
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			if (!more) { Finish(co); return; }
			co.wait = co.routine.Current;
			if (co.wait is WaitForSeconds) co.resumeTime = Time.time + ((WaitForSeconds)co.wait).seconds;
			if (co.wait is Coroutine && ((Coroutine)co.wait).done) co.wait = null;
		}

		static void Finish(Coroutine co)
		{
			co.done = true;
			coroutines.Remove(co);
			foreach (Coroutine parent in coroutines.ToArray()) if (parent.wait == co) Step(parent);
		}

		static void Resume(Func<Coroutine, bool> ready)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (co.owner == null || !co.owner.go.activeInHierarchy) { co.done = true; coroutines.Remove(co); continue; }
				if (ready(co)) Step(co);
			}
		}

		internal static void Frame()
		{
			foreach (GameObject o in objects.ToArray())
				foreach (Component c in o.components.ToArray())
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b == null || b.started || !b.enabled || !Live(b)) continue;
					b.started = true;
					Call(b, "Start");
				}
			// Game time advances by exactly one fixed step a frame, so FixedUpdate runs once each
			// frame, unlike Unity, where a frame can run it zero or more times.
			Time.time += Time.fixedDeltaTime;
			Each("FixedUpdate");
			Resume(co => co.wait is WaitForFixedUpdate);
			Each("Update");
			Resume(co => co.wait == null || (co.wait is WaitForSeconds && Time.time >= co.resumeTime));
			Each("LateUpdate");
			DestroyDue();
			GUI.Frame();
			Resume(co => co.wait is WaitForEndOfFrame);
			Input.EndFrame();
			DestroyDue();
			Application.LoadLevels();
		}

		// After the update loop and before rendering, as in Unity
		static void DestroyDue()
		{
			foreach (KeyValuePair<Object, float> d in destroyQueue.ToArray())
			{
				if (d.Value > Time.time) continue;
				destroyQueue.Remove(d);
				DestroyNow(d.Key);
			}
		}

		internal static void OnGUI()
		{
			foreach (GameObject o in objects.ToArray())
				foreach (Component c in o.components.ToArray())
				{
					MonoBehaviour b = c as MonoBehaviour;
					if (b == null || !b.enabled || !b.started || !Live(b)) continue;
					GUI.BeginBehaviour(b);
					Call(b, "OnGUI");
				}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null) return;
			GameObject go = obj as GameObject;
			// A lone component is marked destroyed and removed without OnDestroy, unlike Unity,
			// which sends OnDestroy to a destroyed MonoBehaviour.
			if (go == null) { obj.destroyed = true; Component c = obj as Component; if (c != null) c.go.components.Remove(c); return; }
			foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
			foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour) Call(c, "OnDestroy");
			foreach (Component c in go.components) c.destroyed = true;
			go.destroyed = true;
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
			objects.Remove(go);
			Camera.all.RemoveAll(cam => cam.go == go);
		}
	}
}
