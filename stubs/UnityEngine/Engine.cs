// Stand-in for the Unity engine: the frame loop and level loading that the start drives, with Time,
// Application, Debug and Input.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Engine
	{
		internal const BindingFlags Flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
		internal const float FrameTime = 1 / 60f, FixedTime = 0.02f;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<(MonoBehaviour target, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
		internal static readonly List<(Object target, float time)> destroys = new List<(Object, float)>();
		internal static string pendingLevel;
		internal static bool quitRequested;
		static Action<string> buildLevel;
		static float fixedClock;

		/// <summary>
		/// Empties the world; buildLevel makes the objects of a level by its index or name.
		/// </summary>
		internal static void Reset(Action<string> levelBuilder)
		{
			objects.Clear();
			invokes.Clear();
			destroys.Clear();
			Input.keys.Clear();
			pendingLevel = null;
			quitRequested = false;
			Time.time = fixedClock = 0;
			Time.deltaTime = FrameTime;
			buildLevel = levelBuilder;
		}

		/// <summary>
		/// One frame: Start for new scripts, the fixed steps, Update, due invokes, LateUpdate, due
		/// destroys, then a requested level load.
		/// </summary>
		internal static void Step()
		{
			Time.time += FrameTime;
			Run("Start");
			while (fixedClock + FixedTime <= Time.time + 1e-4f)
			{
				fixedClock += FixedTime;
				Time.deltaTime = FixedTime;
				Run("FixedUpdate");
				foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>()) body.transform.position += body.velocity * FixedTime;
			}
			Time.deltaTime = FrameTime;
			Run("Update");
			foreach (var call in invokes.ToArray())
			{
				if (call.time > Time.time + 1e-4f) continue;
				invokes.Remove(call);
				if (!call.target.destroyed) Send(call.target, call.method);
			}
			Run("LateUpdate");
			foreach (var entry in destroys.ToArray())
			{
				if (entry.time > Time.time + 1e-4f) continue;
				destroys.Remove(entry);
				DestroyNow(entry.target);
			}
			if (pendingLevel != null) LoadLevel();
		}

		static void LoadLevel()
		{
			string level = pendingLevel;
			pendingLevel = null;
			foreach (GameObject go in objects.ToArray())
				if (go.transform.parent == null && !go.kept && !go.destroyed) DestroyNow(go);
			buildLevel(level);
		}

		/// <summary>
		/// Calls the method on every enabled script of every active object: Start only on those not
		/// started yet, the others only on those started.
		/// </summary>
		static void Run(string method)
		{
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour b && b.started != (method == "Start") && b.enabled && !b.destroyed && go.activeInHierarchy)
					{
						b.started = true;
						Send(b, method);
					}
		}

		internal static void Awake(GameObject go)
		{
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour b && !b.awoken)
				{
					b.awoken = true;
					Send(b, "Awake");
				}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf) Awake(child.gameObject);
		}

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		/// <summary>
		/// Calls a script's method by name; an exception is logged and the frame goes on, as in Unity.
		/// </summary>
		static void Send(MonoBehaviour target, string method)
		{
			if (!methods.TryGetValue((target.GetType(), method), out MethodInfo m))
				methods[(target.GetType(), method)] = m = target.GetType().GetMethod(method, Flags, null, Type.EmptyTypes, null);
			try
			{
				m?.Invoke(target, null);
			}
			catch (TargetInvocationException e)
			{
				Console.WriteLine(e.InnerException);
			}
		}

		static void DestroyNow(Object target)
		{
			target.destroyed = true;
			if (target is Component c)
			{
				c.gameObject.components.Remove(c);
				return;
			}
			GameObject go = (GameObject)target;
			foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
			foreach (Component component in go.components) component.destroyed = true;
			go.transform.parentTransform?.children.Remove(go.transform);
			objects.Remove(go);
		}

		/// <summary>
		/// Copies an object, its children and its components' fields; references to objects inside
		/// the copied hierarchy point into the copy, and arrays are copied.
		/// </summary>
		internal static GameObject Clone(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(original, null, map);
			copy.name = original.name + "(Clone)";
			copy.transform.position = original.transform.position;
			copy.transform.rotation = original.transform.rotation;
			foreach (Object o in map.Values)
			{
				if (!(o is Component c) || c is Transform) continue;
				for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(Flags | BindingFlags.DeclaredOnly))
					{
						object value = f.GetValue(c);
						if (value is Object target && map.TryGetValue(target, out Object inCopy)) f.SetValue(c, inCopy);
						else if (value is Array array) f.SetValue(c, array.Clone());
					}
			}
			if (copy.activeInHierarchy) Awake(copy);
			return copy;
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(source.name) { tag = source.tag };
			if (!source.activeSelf) go.SetActive(false);
			map[source] = go;
			map[source.transform] = go.transform;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			go.transform.parentTransform = parent;
			parent?.children.Add(go.transform);
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				Component copy = (Component)c.Copy();
				copy.gameObject = go;
				if (copy is MonoBehaviour b) b.awoken = b.started = false;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.children) CopyTree(child.gameObject, go.transform, map);
			return go;
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; } = Engine.FrameTime;

		public static float time { get; internal set; }
	}

	public static class Application
	{
		/// <summary>
		/// The level loads at the end of this frame.
		/// </summary>
		public static void LoadLevel(int index)
		{
			Engine.pendingLevel = index.ToString();
		}

		public static void LoadLevel(string name)
		{
			Engine.pendingLevel = name;
		}

		public static void Quit()
		{
			Engine.quitRequested = true;
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	public static class Input
	{
		internal static readonly HashSet<string> keys = new HashSet<string>();

		public static bool GetKey(string name) => keys.Contains(name);

		public static bool anyKey => keys.Count > 0;
	}
}
