// Stand-in for the Unity engine: meshes, renderers, cameras, canvases, animation and audio, keeping
// only the state that the scripts and the start read. Nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum PrimitiveType
	{
		Cube
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
		public int[] triangles = new int[0];

		/// <summary>
		/// Normals only serve rendering, which the stand-in does not do.
		/// </summary>
		public void RecalculateNormals()
		{
		}
	}

	public class MeshFilter : Component
	{
		public Mesh mesh;
	}

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public Material material;
	}

	public class MeshRenderer : Renderer
	{
	}

	public class LineRenderer : Renderer
	{
		internal Vector3[] positions = new Vector3[2];

		public void SetPosition(int index, Vector3 position)
		{
			positions[index] = position;
		}
	}

	public class Camera : Behaviour
	{
		/// <summary>
		/// The first enabled camera on an active object tagged MainCamera.
		/// </summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}
	}

	public class Canvas : Behaviour
	{
		public Camera worldCamera;
		public float planeDistance = 100;
	}

	public enum WrapMode
	{
		Default,
		Once,
		Loop
	}

	public class AnimationState
	{
		public WrapMode wrapMode;
		public float speed = 1;
	}

	/// <summary>
	/// Keeps an AnimationState per clip name and which clip plays.
	/// </summary>
	public class Animation : Behaviour
	{
		internal readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		internal string playing;

		public AnimationState this[string name]
		{
			get
			{
				if (!states.ContainsKey(name)) states[name] = new AnimationState();
				return states[name];
			}
		}

		public bool Play(string animation)
		{
			playing = animation;
			return true;
		}

		public bool IsPlaying(string name) => playing == name;
	}

	public class AudioClip : Object
	{
		public float length;

		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	/// <summary>
	/// Plays for its clip's length from Play, unless stopped.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		float startTime;
		bool playing;

		public bool isPlaying => playing && clip != null && Time.time - startTime < clip.length;

		public void Play()
		{
			playing = true;
			startTime = Time.time;
		}

		public void Stop()
		{
			playing = false;
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}
}
