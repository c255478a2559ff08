// Stand-in for the Unity engine (not Unity itself): only the members the game's scripts call, behaving as the
// engine would for them, and Engine, the host's side of it: the one world, its frame step, held keys and reset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>The host's side: not a Unity API. The host builds scenes, steps frames and holds keys here.</summary>
	public static class Engine
	{
		public static readonly List<GameObject> objects = new List<GameObject>();
		public static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> heldBefore = new HashSet<KeyCode>();
		static readonly List<Routine> routines = new List<Routine>();

		internal class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public float resumeAt;
		}

		/// <summary>Drops the scene's objects and their coroutines, as a scene load does.</summary>
		public static void Clear()
		{
			objects.Clear();
			routines.Clear();
		}

		/// <summary>A fresh start: no objects, prefs, held keys or pending load, time at 0 and running.</summary>
		public static void Reset()
		{
			Clear();
			prefs.Clear();
			held.Clear();
			heldBefore.Clear();
			Time.time = 0;
			Time.timeScale = 1;
			Screen.sleepTimeout = 0;
			Application.levelToLoad = null;
		}

		/// <summary>One frame: Start where due, FixedUpdate, Update, coroutines and Invoke timers, LateUpdate.</summary>
		public static void Step(float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			Time.time = After(Time.deltaTime);
			foreach (var script in Live().Where(s => !s.started))
			{
				script.started = true;
				script.Call("Start");
			}
			foreach (var script in Live()) script.Call("FixedUpdate");
			foreach (var script in Live()) script.Call("Update");
			foreach (var routine in routines.ToList())
				if (routine.resumeAt <= Time.time && routine.owner.gameObject.activeInHierarchy) Resume(routine);
			foreach (var script in Live()) script.Call("LateUpdate");
			heldBefore.Clear();
			heldBefore.UnionWith(held);
		}

		static List<MonoBehaviour> Live() => objects.Where(o => o.activeInHierarchy)
			.SelectMany(o => o.GetComponents<MonoBehaviour>()).Where(s => s.enabled).ToList();

		/// <summary>Runs a coroutine to its next yield, and keeps it until the time that yield asks for.</summary>
		internal static void Resume(Routine routine)
		{
			routines.Remove(routine);
			if (!routine.steps.MoveNext()) return;
			routine.resumeAt = After(routine.steps.Current is WaitForSeconds w ? w.seconds : 0);
			routines.Add(routine);
		}

		/// <summary>The game time that many seconds from now, rounded so that 50 frames of 0.02 s make exactly one
		/// second and a wait ends on the frame that reaches it.</summary>
		static float After(float seconds) => (float)Math.Round(Time.time + (double)seconds, 5);
	}

	public class Object
	{
		public string name;

		public static implicit operator bool(Object o) => o != null;
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform;
		readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public GameObject gameObject => this;

		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this, name = name };
			components.Add(component);
			if (component is MonoBehaviour script)
			{
				script.Call("Awake");
				if (activeInHierarchy) script.Call("OnEnable");
			}
			return component;
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() where T : Component => components.OfType<T>().ToArray();

		public T GetComponentInChildren<T>() where T : Component =>
			GetComponent<T>() ?? transform.children.Select(c => c.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			activeSelf = value;
			if (!was && activeInHierarchy) Enabled();
		}

		void Enabled()
		{
			foreach (var script in GetComponents<MonoBehaviour>()) script.Call("OnEnable");
			foreach (var child in transform.children.Where(c => c.gameObject.activeSelf)) child.gameObject.Enabled();
		}

		/// <summary>Calls the method of that name on each script of this object, as the engine's messages do.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (var script in GetComponents<MonoBehaviour>()) script.Call(methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public Collider collider => GetComponent<Collider>();
		public Animation animation => GetComponent<Animation>();

		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() where T : Component => gameObject.GetComponentInChildren<T>();
	}

	/// <summary>Keeps its place relative to its parent: the local values are stored, the world ones worked out.</summary>
	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		public Transform parent
		{
			get => parentTransform;
			set
			{
				Vector3 keptPosition = position;
				Quaternion keptRotation = rotation;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = keptPosition;
				rotation = keptRotation;
			}
		}

		public Vector3 position
		{
			get => parent != null ? parent.position + parent.rotation * localPosition : localPosition;
			set => localPosition = parent != null ? Quaternion.Inverse(parent.rotation) * (value - parent.position) : value;
		}

		public Quaternion rotation
		{
			get => parent != null ? parent.rotation * localRotation : localRotation;
			set => localRotation = parent != null ? Quaternion.Inverse(parent.rotation) * value : value;
		}

		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
		public Vector3 forward => rotation * Vector3.forward;
		public int childCount => children.Count;

		public Transform GetChild(int index) => children[index];
		public void Translate(Vector3 translation) => position += rotation * translation;
		public void Rotate(float xAngle, float yAngle, float zAngle) => localRotation *= Quaternion.Euler(xAngle, yAngle, zAngle);
		public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position);
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
	}

	public class MonoBehaviour : Component
	{
		public bool enabled = true;
		internal bool started;

		public static void print(object message) => Debug.Log(message);

		public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)Method(methodName).Invoke(this, null));
		public void StartCoroutine(IEnumerator routine) => Engine.Resume(new Engine.Routine { owner = this, steps = routine });
		public void Invoke(string methodName, float time) => StartCoroutine(CallLater(methodName, time));

		IEnumerator CallLater(string methodName, float time)
		{
			yield return new WaitForSeconds(time);
			Call(methodName);
		}

		MethodInfo Method(string name) => GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

		/// <summary>Calls a script's own method by name where it has one; an exception is logged, as the engine does.</summary>
		internal void Call(string methodName, object value = null)
		{
			var method = Method(methodName);
			try
			{
				method?.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
			}
			catch (TargetInvocationException e)
			{
				Debug.Log(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
			}
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class Animation : Component
	{
		public bool isPlaying;

		public void Play()
		{
			isPlaying = true;
			Debug.Log(name + ": Animation.Play");
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Component
	{
		public void PlayOneShot(AudioClip clip) => Debug.Log(name + ": PlayOneShot " + clip?.name);
	}

	public class WaitForSeconds
	{
		public readonly float seconds;

		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName)
		{
		}
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
	}

	public static class PlayerPrefs
	{
		public static int GetInt(string key) => Engine.prefs.GetValueOrDefault(key) is int value ? value : 0;
		public static string GetString(string key) => Engine.prefs.GetValueOrDefault(key) as string ?? "";
		public static void SetInt(string key, int value) => Engine.prefs[key] = value;
		public static void SetString(string key, string value) => Engine.prefs[key] = value;
	}

	public enum KeyCode
	{
		Escape = 27,
	}

	public static class Input
	{
		public static bool GetKey(KeyCode key) => Engine.held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => GetKey(key) && !Engine.heldBefore.Contains(key);
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Screen
	{
		public static int sleepTimeout;
	}

	public static class Application
	{
		public static string loadedLevelName;
		/// <summary>Not a Unity API: the scene asked for, which the host loads once the frame ends.</summary>
		public static string levelToLoad;

		public static void LoadLevel(string name) => levelToLoad = name;
	}

	public static class Resources
	{
		/// <summary>Finds a file of that name under the output's Resources folder; sounds are all these scripts load.</summary>
		public static Object Load(string path)
		{
			var folder = Path.Combine(AppContext.BaseDirectory, "Resources");
			bool found = Directory.Exists(folder) && Directory.GetFiles(folder, path + ".*").Length > 0;
			return found ? new AudioClip { name = path } : null;
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}
}
