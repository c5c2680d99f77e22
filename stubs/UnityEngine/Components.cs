// Stand-in for the Unity engine's built-in components and assets (colliders, Rigidbody, Renderer,
// Material, Animation, AudioSource, Light, ParticleSystem, clips and textures). Nothing is drawn
// or heard: they keep the values that the scripts set, and animations keep their clock.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Behaviour { }

	/// <summary>A trigger sphere; overlaps send OnTriggerEnter (see Engine).</summary>
	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		public Vector3 center;
		internal Vector3 worldCenter => transform.position + transform.rotation * center;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
	}

	public class Material : Object
	{
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
		public void SetFloat(string propertyName, float value) => floats[propertyName] = value;
		public float GetFloat(string propertyName) => floats.GetValueOrDefault(propertyName);
		public void SetTextureOffset(string propertyName, Vector2 offset) => offsets[propertyName] = offset;
		public Vector2 GetTextureOffset(string propertyName) => offsets.GetValueOrDefault(propertyName);
		internal Material Clone()
		{
			var copy = new Material { name = name };
			foreach (var pair in floats) copy.floats[pair.Key] = pair.Value;
			foreach (var pair in offsets) copy.offsets[pair.Key] = pair.Value;
			return copy;
		}
	}

	public class Renderer : Component
	{
		public Material[] materials = { new Material() };
		public Material material { get => materials[0]; set => materials[0] = value; }
		internal override Component CloneFor() =>
			new Renderer { materials = System.Array.ConvertAll(materials, m => m.Clone()) };
	}

	public class AnimationClip : Object
	{
		public float length = Animation.PlaceholderLength;
	}

	public class AnimationState
	{
		public string name;
		public float speed = 1, time, length, weight;
		public int layer;
		public bool enabled;
		internal AnimationState Copy() => (AnimationState)MemberwiseClone();
	}

	/// <summary>
	/// A state per clip name. A name that the scene gave no clip gets a state of placeholder length,
	/// since the art is missing. Enabled states advance each frame by deltaTime times their speed.
	/// </summary>
	public class Animation : Behaviour
	{
		public const float PlaceholderLength = 1;
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public AnimationClip clip;

		public AnimationState this[string name]
		{
			get
			{
				if (!states.TryGetValue(name, out AnimationState state))
					states[name] = state = new AnimationState { name = name, length = PlaceholderLength };
				return state;
			}
		}

		public void AddClip(AnimationClip clip, string newName) =>
			states[newName] = new AnimationState { name = newName, length = clip.length };

		public void Play() => Play(clip.name);

		/// <summary>Stops the other states of its layer; a playing state is not rewound.</summary>
		public void Play(string name)
		{
			AnimationState state = this[name];
			foreach (AnimationState other in states.Values)
				if (other != state && other.layer == state.layer) Stop(other);
			state.enabled = true;
			state.weight = 1;
		}

		// Nothing is drawn, so a cross-fade ends where Play does at once.
		public void CrossFade(string name) => Play(name);
		public void CrossFadeQueued(string name) => Play(name);
		public void Blend(string name) => Blend(name, 1, 0.3f);
		public void Blend(string name, float targetWeight, float fadeLength)
		{
			AnimationState state = this[name];
			state.enabled = true;
			state.weight = targetWeight;
		}

		public void Stop()
		{
			foreach (AnimationState state in states.Values) Stop(state);
		}
		public void Stop(string name) => Stop(this[name]);
		static void Stop(AnimationState state)
		{
			state.enabled = false;
			state.time = 0;
		}

		internal void Advance(float deltaTime)
		{
			foreach (AnimationState state in states.Values)
				if (state.enabled) state.time += deltaTime * state.speed;
		}

		internal override Component CloneFor()
		{
			var copy = (Animation)Copy();
			copy.states = new Dictionary<string, AnimationState>();
			foreach (var pair in states) copy.states[pair.Key] = pair.Value.Copy();
			return copy;
		}
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool isPlaying;
		public void Play() => isPlaying = clip != null;
		// A one-shot plays over the current clip; nothing is heard.
		public void PlayOneShot(AudioClip clip) { }
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
	}

	public class Texture : Object { }

	public class ParticleSystem : Component
	{
		public bool isPlaying = true;
		public void Stop() => isPlaying = false;
	}
}
