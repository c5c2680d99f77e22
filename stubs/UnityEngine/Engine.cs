// Stand-in for the Unity engine's player loop and scene loader, with Time, Input and Application.
// The host (the example program, or a test) registers its scenes, sets the input and calls Frame
// once per frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>The frame's seconds times timeScale.</summary>
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1;
		/// <summary>Game time since the scene loaded.</summary>
		public static float time { get; internal set; }
	}

	public static class Input
	{
		static HashSet<string> held = new HashSet<string>(), heldBefore = new HashSet<string>();
		static Dictionary<string, float> axes = new Dictionary<string, float>();

		/// <summary>Host side: the buttons and keys held this frame and the axis values; the rest is released.</summary>
		public static void Set(IEnumerable<string> names, IDictionary<string, float> values)
		{
			heldBefore = held;
			held = new HashSet<string>(names);
			axes = new Dictionary<string, float>(values);
		}

		public static bool GetButton(string name) => held.Contains(name);
		public static bool GetButtonDown(string name) => held.Contains(name) && !heldBefore.Contains(name);
		public static bool GetButtonUp(string name) => !held.Contains(name) && heldBefore.Contains(name);
		public static bool GetKeyDown(string name) => GetButtonDown(name);
		public static float GetAxis(string name) => axes.GetValueOrDefault(name);
		public static float GetAxisRaw(string name) => GetAxis(name);
	}

	public static class Application
	{
		public static bool runInBackground;
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName => Engine.SceneNames[loadedLevel];
		/// <summary>The named scene is built at the end of the frame.</summary>
		public static void LoadLevel(string name) => Engine.pendingLevel = Engine.SceneNames.IndexOf(name);
		public static void LoadLevel(int index) => Engine.pendingLevel = index;
		public static void Quit() => Engine.QuitRequested = true;
	}

	/// <summary>Host side of the stand-in: scenes, the frame loop, triggers and destruction.</summary>
	public static class Engine
	{
		const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		static readonly List<Action> builders = new List<Action>();
		internal static readonly List<string> SceneNames = new List<string>();
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Component> components = new List<Component>();
		static readonly List<(Object target, float time)> doomed = new List<(Object, float)>();
		static HashSet<(SphereCollider, SphereCollider)> touching = new HashSet<(SphereCollider, SphereCollider)>();
		static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		internal static int pendingLevel = -1;

		public static bool QuitRequested { get; internal set; }
		/// <summary>The scene's objects in the order they were created; prefabs are not among them.</summary>
		public static IReadOnlyList<GameObject> Objects => objects;
		public static event Action<string> SceneLoaded;

		/// <summary>Forgets the scenes and starts time, input and chance afresh.</summary>
		public static void Reset()
		{
			builders.Clear();
			SceneNames.Clear();
			SceneLoaded = null;
			QuitRequested = false;
			Time.timeScale = 1;
			Input.Set(new string[0], new Dictionary<string, float>());
			Random.seed = 0;
		}

		/// <summary>Scenes are registered in build order.</summary>
		public static void AddScene(string name, Action build)
		{
			SceneNames.Add(name);
			builders.Add(build);
		}

		/// <summary>Destroys the scene's objects and builds the scene; time scale carries over.</summary>
		public static void LoadScene(int index)
		{
			foreach (GameObject gameObject in objects.ToArray()) DestroyNow(gameObject);
			objects.Clear();
			components.Clear();
			doomed.Clear();
			touching.Clear();
			pendingLevel = -1;
			Time.time = 0;
			Application.loadedLevel = index;
			builders[index]();
			SceneLoaded?.Invoke(SceneNames[index]);
		}

		/// <summary>Takes an object and its children out of the scene: never updated, never found.</summary>
		public static void MakePrefab(GameObject prefab)
		{
			prefab.inScene = false;
			objects.Remove(prefab);
			components.RemoveAll(component => component.gameObject == prefab);
			foreach (Transform child in prefab.transform.children) MakePrefab(child.gameObject);
		}

		internal static void Register(GameObject gameObject)
		{
			gameObject.inScene = true;
			objects.Add(gameObject);
			foreach (Component component in gameObject.components) Register(component);
		}

		internal static void Register(Component component)
		{
			if (component is MonoBehaviour script) script.loaded = script.started = false;
			components.Add(component);
		}

		internal static void ScheduleDestroy(Object target, float delay) => doomed.Add((target, Time.time + delay));

		static bool Runs(Behaviour behaviour) => !behaviour.destroyed && behaviour.gameObject.activeInHierarchy;

		/// <summary>One frame: load and Start, triggers, Update, LateUpdate, animations, destruction, level load.</summary>
		public static void Frame(float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			for (int i = 0; i < components.Count; i++)
				if (components[i] is MonoBehaviour script && Runs(script))
				{
					if (!script.loaded) { script.loaded = true; Send(script, "Main"); }
					if (script.enabled && !script.started) { script.started = true; Send(script, "Start"); }
				}
			Triggers();
			Component[] frame = components.ToArray();
			foreach (string message in new[] { "Update", "LateUpdate" })
				foreach (Component component in frame)
					if (component is MonoBehaviour script && script.started && script.enabled && Runs(script)) Send(script, message);
			foreach (Component component in frame)
				if (component is Animation animation && animation.enabled && Runs(animation)) animation.Advance(Time.deltaTime);
			foreach (var entry in doomed.ToArray())
				if (entry.time <= Time.time)
				{
					doomed.Remove(entry);
					DestroyNow(entry.target);
				}
			if (pendingLevel >= 0) LoadScene(pendingLevel);
		}

		// Two enabled colliders on active objects that start to overlap send OnTriggerEnter to every
		// script of each collider's object, disabled ones included.
		static void Triggers()
		{
			SphereCollider[] live = components.OfType<SphereCollider>().Where(c => c.enabled && Runs(c)).ToArray();
			var now = new HashSet<(SphereCollider, SphereCollider)>();
			var entered = new List<(SphereCollider a, SphereCollider b)>();
			for (int i = 0; i < live.Length; i++)
				for (int j = i + 1; j < live.Length; j++)
					if (Vector3.Distance(live[i].worldCenter, live[j].worldCenter) < live[i].radius + live[j].radius)
					{
						now.Add((live[i], live[j]));
						if (!touching.Contains((live[i], live[j]))) entered.Add((live[i], live[j]));
					}
			touching = now;
			foreach (var (a, b) in entered)
			{
				SendTrigger(a, b);
				SendTrigger(b, a);
			}
		}

		// As in the engine, a collider on a child of a Rigidbody's object also reports to that object
		// (the player's dash, dive, scythe and special hitboxes report to the player).
		static void SendTrigger(Collider collider, Collider other)
		{
			var targets = new List<GameObject> { collider.gameObject };
			if (collider.GetComponent<Rigidbody>() == null)
				for (Transform t = collider.transform.parent; t != null; t = t.parent)
					if (t.GetComponent<Rigidbody>() != null) { targets.Add(t.gameObject); break; }
			foreach (GameObject target in targets)
				foreach (Component component in target.components.ToArray())
					if (component is MonoBehaviour script && !script.destroyed) Send(script, "OnTriggerEnter", other);
		}

		static void Send(MonoBehaviour script, string message, params object[] arguments)
		{
			Type type = script.GetType();
			if (!messages.TryGetValue((type, message), out MethodInfo method))
			{
				for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
					method = t.GetMethod(message, AnyInstance | BindingFlags.DeclaredOnly);
				messages[(type, message)] = method;
			}
			try { method?.Invoke(script, arguments); }
			catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Throw(e.InnerException); }
		}

		static void DestroyNow(Object target)
		{
			if (target is Component component)
			{
				component.destroyed = true;
				component.gameObject.components.Remove(component);
				components.Remove(component);
				return;
			}
			var gameObject = (GameObject)target;
			foreach (Transform child in gameObject.transform.children.ToArray()) DestroyNow(child.gameObject);
			gameObject.transform.parent?.children.Remove(gameObject.transform);
			gameObject.destroyed = true;
			foreach (Component part in gameObject.components) part.destroyed = true;
			components.RemoveAll(part => part.gameObject == gameObject);
			objects.Remove(gameObject);
		}
	}
}
