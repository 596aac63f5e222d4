// Stand-in for the Unity engine: animation, sound, rendering data, meshes and movies, plainly. There
// is no renderer and no sound device here: playing a sound logs "audio: <clip name>".
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Loop = 2, ClampForever = 8 }

	public enum AnimationBlendMode { Blend, Additive }

	public class AnimationEvent
	{
		public float time;
		public string functionName;
	}

	public class AnimationClip : Object
	{
		public float length;
		internal List<AnimationEvent> events = new List<AnimationEvent>();

		public void AddEvent(AnimationEvent evt) { events.Add(evt); }
	}

	public class AnimationState
	{
		internal AnimationClip clip;
		internal bool playing;
		public float time;
		public float speed = 1;
		public int layer;
		public WrapMode wrapMode;
		public AnimationBlendMode blendMode;

		/// <summary>
		/// The mixing transform is ignored here, so the state still drives the whole object,
		/// whereas in Unity it limits the state to that transform and, when recursive, to its
		/// children.
		/// </summary>
		public void AddMixingTransform(Transform mix, bool recursive) { }

		internal AnimationState Copy() { return (AnimationState)MemberwiseClone(); }
	}

	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name] { get { AnimationState s; return states.TryGetValue(name, out s) ? s : null; } }

		public void AddClip(AnimationClip clip, string newName) { states[newName] = new AnimationState { clip = clip }; }

		// Starts the clip unless it is playing already, and stops the others on its layer.
		public bool Play(string animation)
		{
			AnimationState state = this[animation];
			if (state == null)
			{
				Debug.LogError("The animation state " + animation + " could not be played because it couldn't be found!");
				return false;
			}
			foreach (AnimationState other in states.Values)
				if (other != state && other.layer == state.layer) other.playing = false;
			if (!state.playing) { state.time = 0; state.playing = true; }
			return true;
		}

		/// <summary>
		/// Neither CrossFade overload fades: both start the clip just as Play does, whereas Unity
		/// blends it in and the others on its layer out over fadeLength, 0.3 seconds by default.
		/// </summary>
		public void CrossFade(string animation) { Play(animation); }

		public void CrossFade(string animation, float fadeLength) { Play(animation); }

		public bool IsPlaying(string name) { AnimationState s = this[name]; return s != null && s.playing; }

		// Moves every playing clip on and sends the events that play passes.
		internal void Advance(float deltaTime)
		{
			foreach (AnimationState state in new List<AnimationState>(states.Values))
			{
				if (!state.playing) continue;
				float before = state.time;
				state.time += deltaTime * state.speed;
				foreach (AnimationEvent e in state.clip.events)
					if (e.time > before && e.time <= state.time) gameObject.SendMessage(e.functionName);
				if (state.time < state.clip.length) continue;
				if (state.wrapMode == WrapMode.Loop) state.time = state.clip.length > 0 ? state.time % state.clip.length : 0;
				else if (state.wrapMode == WrapMode.ClampForever) state.time = state.clip.length;
				else state.playing = false;
			}
		}

		internal override void AfterCopy()
		{
			Dictionary<string, AnimationState> copied = new Dictionary<string, AnimationState>();
			foreach (KeyValuePair<string, AnimationState> pair in states)
				copied[pair.Key] = pair.Value.Copy();
			states = copied;
		}
	}

	public class AudioClip : Object
	{
		public float length;

		public AudioClip(string name, float length) { this.name = name; this.length = length; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		float playingUntil = -1;

		public bool isPlaying { get { return Time.time < playingUntil; } }

		public void Play() { PlayOneShot(clip); }

		public void Stop() { playingUntil = -1; }

		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1); }

		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			Debug.Log("audio: " + clip.name);
			playingUntil = Time.time + clip.length;
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { Debug.Log("audio: " + clip.name); }
	}

	public class Texture : Object { }

	public class MovieTexture : Texture
	{
		public AudioClip audioClip;
		public float duration;
		float playingUntil = -1;

		public bool isPlaying { get { return Time.time < playingUntil; } }
		public void Play() { playingUntil = Time.time + duration; }
		public void Stop() { playingUntil = -1; }
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Vector2 mainTextureScale = new Vector2(1, 1);

		public Material(string name) { this.name = name; }

		public Material(Material source)
		{
			name = source.name + " (Instance)";
			color = source.color;
			mainTexture = source.mainTexture;
			mainTextureScale = source.mainTextureScale;
		}
	}

	public class Renderer : Component
	{
		Material shared, instance;

		public Material sharedMaterial { get { return instance ?? shared; } set { shared = value; instance = null; } }

		// The renderer's own copy of its material, made on first read.
		public Material material
		{
			get
			{
				if (instance == null && shared != null) instance = new Material(shared);
				return instance;
			}
			set { sharedMaterial = value; }
		}
	}

	public class MeshRenderer : Renderer { }

	public class TrailRenderer : Renderer
	{
		public float time;
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public class GUIText : Behaviour
	{
		public string text = "";
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
		public int particleCount { get; private set; }

		public void Emit(int count) { particleCount += count; }
		public void ClearParticles() { particleCount = 0; }
	}

	public class Camera : Behaviour
	{
		// The active camera tagged "MainCamera".
		public static Camera mainCamera
		{
			get
			{
				foreach (Object c in FindObjectsOfType(typeof(Camera)))
					if (((Camera)c).tag == "MainCamera") return (Camera)c;
				return null;
			}
		}
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public Vector2[] uv1 = new Vector2[0];
		public int[] triangles = new int[0];
		public Vector3[] normals = new Vector3[0];

		// Each vertex gets the normalised sum of the normals of the triangles that use it.
		public void RecalculateNormals()
		{
			normals = new Vector3[vertices.Length];
			for (int i = 0; i + 2 < triangles.Length; i += 3)
			{
				Vector3 a = vertices[triangles[i]], b = vertices[triangles[i + 1]], c = vertices[triangles[i + 2]];
				Vector3 n = Vector3.Cross(b - a, c - a);
				for (int k = 0; k < 3; k++) normals[triangles[i + k]] += n;
			}
			for (int i = 0; i < normals.Length; i++) normals[i] = normals[i].normalized;
		}
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}
}
