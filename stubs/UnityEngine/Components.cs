// Stand-in for Unity's engine (UnityEngine): animation, audio, renderers, cameras and other plain holders.
// Animation clips and textures are named placeholders; audio prints the clip it plays.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length;
		public AnimationClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AnimationState
	{
		public float speed = 1;
		public float time;
		public float length;
		internal bool playing;
	}

	public class Animation : Behaviour
	{
		private readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public void AddClip(AnimationClip clip, string newName) { states[newName] = new AnimationState { length = clip.length }; }

		public AnimationState this[string name] { get { return states.TryGetValue(name, out AnimationState state) ? state : null; } }

		// Starts the clip and stops the others; a clip that is already playing goes on.
		public bool Play(string name)
		{
			AnimationState state = this[name];
			if (state == null) return false;
			foreach (AnimationState other in states.Values)
				if (other != state) other.playing = false;
			if (!state.playing) { state.playing = true; state.time = 0; }
			return true;
		}

		public bool IsPlaying(string name) { AnimationState state = this[name]; return state != null && state.playing; }

		public bool isPlaying { get { return Clip != null; } }

		// The clip that plays, if any (Play keeps one at a time).
		internal string Clip
		{
			get
			{
				foreach (KeyValuePair<string, AnimationState> state in states)
					if (state.Value.playing) return state.Key;
				return null;
			}
		}

		internal void Advance(float deltaTime)
		{
			foreach (AnimationState state in states.Values)
				if (state.playing)
				{
					state.time += deltaTime * state.speed;
					if (state.time >= state.length) { state.playing = false; state.time = 0; }
				}
		}
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public void Play() { Engine.Print("Sound: " + (clip == null ? "(none)" : clip.name)); }
		public void Stop() { Engine.Print("Sound stopped: " + (clip == null ? "(none)" : clip.name)); }
		public void PlayOneShot(AudioClip clip) { Engine.Print("Sound: " + (clip == null ? "(none)" : clip.name)); }
	}

	public class Texture : Object
	{
		public Texture(string name) { this.name = name; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(string name) : base(name) { }
	}

	public class Shader : Object
	{
		/// <summary>
		/// Any name gives a new shader here, unlike Unity, where Find returns null for an unknown
		/// shader.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		public Color color;
		public Texture mainTexture;
		public Shader shader;
		private readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		/// <summary>
		/// Only stored: setting _MainTex here leaves mainTexture unchanged, unlike Unity, where the
		/// two are the same.
		/// </summary>
		public void SetTexture(string propertyName, Texture texture) { textures[propertyName] = texture; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material = new Material();
	}

	public class MeshRenderer : Renderer { }

	public class Camera : Behaviour
	{
		public Color backgroundColor;

		/// <summary>
		/// Returns any Camera found, ignoring tag and enabled state, unlike Unity, which takes the
		/// first enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main { get { return (Camera)FindObjectOfType(typeof(Camera)); } }
	}

	public class ParticleEmitter : Component
	{
		public bool emit;
	}

	public class Rigidbody : Component
	{
		public bool freezeRotation;
	}
}
