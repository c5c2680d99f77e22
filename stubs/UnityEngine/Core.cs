// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Behaviour, MonoBehaviour, Transform): only the members that the game's scripts and the example
// host call, with the engine's old API (active, the animation/rigidbody/renderer/audio shortcuts).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName = "";
		internal bool destroyed;

		public virtual string name { get => objectName; set => objectName = value; }

		// A destroyed object compares equal to null, as in the engine.
		static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
		public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);

		/// <summary>Clones a game object with its children and components; the clone is named "name(Clone)".</summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var source = (GameObject)original;
			var map = new Dictionary<Object, Object>();
			GameObject clone = source.CloneTree(map);
			clone.name = source.name + "(Clone)";
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			foreach (Object copy in map.Values)
				if (copy is Component component) RemapFields(component, map);
			return clone;
		}

		// Points the copied fields that held the original's own objects at the clone's.
		static void RemapFields(Component component, Dictionary<Object, Object> map)
		{
			for (Type type = component.GetType(); type.Assembly != typeof(Object).Assembly; type = type.BaseType)
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value = field.GetValue(component);
					if (value is Object o && map.TryGetValue(o, out Object mapped))
						field.SetValue(component, mapped);
					else if (value is Object[] array)
					{
						var copy = (Object[])array.Clone();
						for (int i = 0; i < copy.Length; i++)
							if (!ReferenceEquals(copy[i], null) && map.TryGetValue(copy[i], out Object item)) copy[i] = item;
						field.SetValue(component, copy);
					}
				}
		}

		/// <summary>Destroys a whole game object with its children, or one component, at the end of the frame.</summary>
		public static void Destroy(Object obj) => Engine.ScheduleDestroy(obj, 0);
		/// <summary>Destroys after the delay in game time.</summary>
		public static void Destroy(Object obj, float t) => Engine.ScheduleDestroy(obj, t);

		internal Object Copy() => (Object)MemberwiseClone();
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true;
		internal bool inScene;

		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.Register(this);
		}

		GameObject() { }

		/// <summary>The object's own flag; it runs only while its parents are active too.</summary>
		public bool active { get => activeSelf; set => activeSelf = value; }
		public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T();
			Attach(component);
			return component;
		}

		void Attach(Component component)
		{
			component.gameObject = this;
			components.Add(component);
			if (inScene) Engine.Register(component);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component component in components)
				if (type.IsInstanceOfType(component) && !component.destroyed) return component;
			return null;
		}
		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));

		public Animation animation => GetComponent<Animation>();
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public Renderer renderer => GetComponent<Renderer>();
		public AudioSource audio => GetComponent<AudioSource>();

		/// <summary>Finds an active object of the scene by name; prefabs are never found.</summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject gameObject in Engine.Objects)
				if (gameObject.name == name && gameObject.activeInHierarchy) return gameObject;
			return null;
		}

		internal GameObject CloneTree(Dictionary<Object, Object> map)
		{
			var clone = new GameObject { name = name, tag = tag, activeSelf = activeSelf };
			map[this] = clone;
			foreach (Component component in components)
			{
				Component copy = component.CloneFor();
				map[component] = copy;
				clone.Attach(copy);
				if (copy is Transform t) clone.transform = t;
			}
			Engine.Register(clone);
			foreach (Transform child in transform.children.ToArray())
				child.gameObject.CloneTree(map).transform.SetParentLocal(clone.transform);
			return clone;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		/// <summary>The old shortcut to the object's active flag.</summary>
		public bool active { get => gameObject.active; set => gameObject.active = value; }

		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		public Animation animation => gameObject.animation;
		public Rigidbody rigidbody => gameObject.rigidbody;
		public Renderer renderer => gameObject.renderer;
		public AudioSource audio => gameObject.audio;

		internal virtual Component CloneFor() => (Component)Copy();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	/// <summary>
	/// The engine sends Main (the script's load-time code) on load, Start before the first Update
	/// while enabled, then Update and LateUpdate each frame, and OnTriggerEnter, whatever their
	/// visibility.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		internal bool loaded, started;
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		/// <summary>Setting the parent keeps the world position and rotation.</summary>
		public Transform parent
		{
			get => parentTransform;
			set
			{
				Vector3 worldPosition = position;
				Quaternion worldRotation = rotation;
				SetParentLocal(value);
				position = worldPosition;
				rotation = worldRotation;
			}
		}

		internal void SetParentLocal(Transform value)
		{
			parentTransform?.children.Remove(this);
			parentTransform = value;
			value?.children.Add(this);
		}

		public Vector3 position
		{
			get => parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * localPosition;
			set => localPosition = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
		}

		public Quaternion rotation
		{
			get => parentTransform == null ? localRotation : parentTransform.rotation * localRotation;
			set => localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
		}

		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
		public Vector3 forward => rotation * Vector3.forward;

		public Vector3 TransformDirection(Vector3 direction) => rotation * direction;
		/// <summary>Moves along the object's own axes.</summary>
		public void Translate(Vector3 translation) => position += rotation * translation;
		public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);

		internal override Component CloneFor() =>
			new Transform { localPosition = localPosition, localRotation = localRotation, localScale = localScale };
	}
}
