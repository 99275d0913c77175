// Stand-in for the Unity engine: objects, components, messages by name, coroutines and the frame
// loop that the example drives (see README.md).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		public static implicit operator bool(Object o)
		{
			return !ReferenceEquals(o, null) && !o.destroyed;
		}

		public static void Destroy(Object obj)
		{
			// Only a GameObject can be queued here: a Component passed in fails the cast, unlike
			// Unity, which destroys components as well.
			Engine.destroyQueue.Add((GameObject)obj);
		}

		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			// The clone keeps the original's name, unlike Unity, which appends "(Clone)". Only
			// public instance fields are copied below, and references are copied as they are,
			// where Unity remaps them to the clone.
			GameObject clone = new GameObject(original.name);
			clone.tag = original.tag;
			clone.transform.position = position;
			clone.transform.localRotation = rotation;
			foreach (Component c in original.components.Skip(1))
			{
				Component copy = clone.AddComponent(c.GetType(), false);
				foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
					f.SetValue(copy, f.GetValue(c));
			}
			clone.SendMessage("Awake");
			return clone;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public Transform transform;
		internal List<Component> components = new List<Component>();

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
			transform = (Transform)AddComponent(typeof(Transform), false);
			Engine.objects.Add(this);
		}

		public T AddComponent<T>() where T : Component
		{
			// While a scene is being built, Awake waits until the whole scene exists, unlike
			// Unity, where AddComponent calls Awake at once.
			return (T)AddComponent(typeof(T), !Engine.building);
		}

		internal Component AddComponent(Type type, bool awake)
		{
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			components.Add(c);
			if (awake)
				Engine.Call(c, "Awake", null);
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			return GetComponent(typeof(T)) as T;
		}

		public Component GetComponent(Type type)
		{
			return components.FirstOrDefault(type.IsInstanceOfType);
		}

		public void SendMessage(string methodName, object value = null)
		{
			// A message that no component answers is ignored here, where Unity by default logs an
			// error.
			foreach (Component c in components.ToArray())
				Engine.Call(c, methodName, value);
		}

		public static GameObject Find(string name)
		{
			return Engine.objects.FirstOrDefault(o => o.name == name);
		}
	}

	public class Component : Object
	{
		internal bool started;

		public GameObject gameObject { get; internal set; }

		public Transform transform
		{
			get { return gameObject.transform; }
		}

		public override string name
		{
			get { return gameObject.name; }
			set { gameObject.name = value; }
		}

		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}

		public override string ToString()
		{
			return GetType().Name;
		}
	}

	public class MonoBehaviour : Component
	{
		public void StartCoroutine(IEnumerator routine)
		{
			Engine.Resume(new Engine.Routine { owner = this, body = routine });
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion localRotation;

		public void Translate(float x, float y, float z)
		{
			// Moves along world axes and ignores localRotation, unlike Unity, whose Translate
			// defaults to the object's own space.
			position = position + new Vector3(x, y, z);
		}
	}

	public class WaitForEndOfFrame
	{
	}

	public class WaitForSeconds
	{
		internal float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	/// <summary>
	/// The host side of the stand-in: the scene table, the objects of the loaded scene and one frame.
	/// </summary>
	public static class Engine
	{
		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public object wait;
			public int frame;
		}

		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static List<GameObject> objects = new List<GameObject>();
		internal static List<GameObject> destroyQueue = new List<GameObject>();
		internal static bool building;
		static List<Routine> routines = new List<Routine>();

		public static void LoadScene(string sceneName)
		{
			foreach (GameObject go in objects.ToArray())
				Kill(go);
			Application.loadedLevelName = sceneName;
			building = true;
			scenes[sceneName]();
			building = false;
			foreach (GameObject go in objects.ToArray())
				go.SendMessage("Awake");
			Start(objects.SelectMany(o => o.components).ToArray());
		}

		public static void Frame()
		{
			Time.frameCount++;
			Component[] live = objects.SelectMany(o => o.components).ToArray();
			Start(live);
			Phase(live, "FixedUpdate");
			Phase(live, "Update");
			Step(wait => !(wait is WaitForEndOfFrame));
			GUILayout.shown.Clear();
			GUILayout.pressed = GUILayout.press;
			GUILayout.press = null;
			Phase(live, "OnGUI");
			GUILayout.pressed = null;
			Step(wait => wait is WaitForEndOfFrame);
			Input.inputString = "";
			Input.mouseButtonDown = false;
			foreach (GameObject go in destroyQueue.ToArray())
				Kill(go);
			destroyQueue.Clear();
		}

		static void Start(Component[] live)
		{
			foreach (Component c in live.Where(c => !c.started))
			{
				c.started = true;
				if (c)
					Call(c, "Start", null);
			}
		}

		static void Phase(Component[] live, string message)
		{
			foreach (Component c in live)
				if (c)
					Call(c, message, null);
		}

		static void Step(Func<object, bool> due)
		{
			foreach (Routine r in routines.ToArray())
			{
				if (r.owner && (Time.frameCount < r.frame || !due(r.wait)))
					continue;
				routines.Remove(r);
				if (r.owner)
					Resume(r);
			}
		}

		internal static void Resume(Routine r)
		{
			if (!r.body.MoveNext())
				return;
			r.wait = r.body.Current;
			r.frame = Time.frameCount;
			WaitForSeconds seconds = r.wait as WaitForSeconds;
			if (seconds != null)
				r.frame += (int)Math.Round(seconds.seconds / Time.deltaTime);
			else if (!(r.wait is WaitForEndOfFrame))
				r.frame++;
			routines.Add(r);
		}

		static void Kill(GameObject go)
		{
			if (go.destroyed)
				return;
			go.destroyed = true;
			objects.Remove(go);
			foreach (Component c in go.components)
			{
				c.destroyed = true;
				Call(c, "OnDestroy", null);
			}
		}

		/// <summary>
		/// Calls the message on the component's class or its nearest base class that declares it,
		/// private too; an IEnumerator that it returns runs as a coroutine.
		/// </summary>
		internal static void Call(Component c, string message, object arg)
		{
			for (Type t = c.GetType(); t != null; t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(message, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (m == null)
					continue;
				IEnumerator routine = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg }) as IEnumerator;
				if (routine != null)
					((MonoBehaviour)c).StartCoroutine(routine);
				return;
			}
		}

		public static string Format(float value)
		{
			return (value + 0f).ToString("0.####", CultureInfo.InvariantCulture);
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName)
		{
			Engine.LoadScene(sceneName);
		}
	}
}
