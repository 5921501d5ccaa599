// Stand-in for the game engine's (UnityEngine 4.x) built-in components and assets: colliders, lights, the camera,
// audio, animation, particles, renderers, materials, meshes, textures and sprites. They keep their values for the
// scripts and the host to read; nothing is rendered or heard.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		// The world-space box around the collider, placed by its transform.
		internal (Vector3, Vector3) Bounds ()
		{
			Matrix4x4 m = transform.localToWorldMatrix;
			Vector3[] corners = Enumerable.Range (0, 8).Select (i => m.MultiplyPoint (center + new Vector3 (
				(i & 1) == 0 ? -size.x / 2 : size.x / 2, (i & 2) == 0 ? -size.y / 2 : size.y / 2, (i & 4) == 0 ? -size.z / 2 : size.z / 2))).ToArray ();
			return (new Vector3 (corners.Min (c => c.x), corners.Min (c => c.y), corners.Min (c => c.z)),
				new Vector3 (corners.Max (c => c.x), corners.Max (c => c.y), corners.Max (c => c.z)));
		}

		internal static bool Overlap ((Vector3, Vector3) a, (Vector3, Vector3) b)
		{
			(Vector3 a0, Vector3 a1) = a;
			(Vector3 b0, Vector3 b1) = b;
			const float touch = 0.001f;
			return a0.x < b1.x - touch && b0.x < a1.x - touch && a0.y < b1.y - touch && b0.y < a1.y - touch && a0.z < b1.z - touch && b0.z < a1.z - touch;
		}
	}

	public class Light : Behaviour
	{
		public float intensity = 1;
		public float shadowStrength = 1;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public static Camera main
		{
			get
			{
				GameObject go = GameObject.FindGameObjectWithTag ("MainCamera");
				// Any object tagged MainCamera counts here, whether its Camera is enabled or not;
				// Unity's main is the first enabled camera with that tag.
				return go == null ? null : go.GetComponent<Camera> ();
			}
		}
	}

	public static class RenderSettings
	{
		public static Color ambientLight;
	}

	public static class QualitySettings
	{
		public static float shadowDistance = 30;
	}

	public class AudioClip : Object
	{
		public float length;

		// Host: a blank clip of the given length in seconds.
		public AudioClip (string name, float length)
		{
			this.name = name;
			this.length = length;
		}
	}

	public class AudioSource : Behaviour
	{
		float level = 1;
		public AudioClip clip;
		public float pitch = 1;
		public bool isPlaying;

		public float volume
		{
			get { return level; }
			set { level = Mathf.Clamp01 (value); }
		}

		/// <summary>
		/// isPlaying never goes back to false here, while in Unity it does once the clip ends.
		/// </summary>
		public void Play ()
		{
			isPlaying = true;
		}
	}

	public static class AudioListener
	{
		public static float volume = 1;
		public static bool pause;
	}

	public class AnimationState
	{
		public float time;
		public float speed = 1;
	}

	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState> ();
		string playing;

		public AnimationState this [string name]
		{
			get
			{
				// An unknown name gets a new state here, instead of the null that Unity gives.
				if (!states.ContainsKey (name))
				{
					states[name] = new AnimationState ();
				}
				return states[name];
			}
		}

		public bool isPlaying { get { return playing != null; } }

		public bool IsPlaying (string name)
		{
			return playing == name;
		}

		public bool Play ()
		{
			return Play ("");
		}

		/// <summary>
		/// Any name is accepted and true is returned, where Unity returns false for a clip the
		/// component does not have.
		/// </summary>
		public bool Play (string animation)
		{
			playing = animation;
			return true;
		}
	}

	public class Animator : Behaviour
	{
		// Host: the state that was played last.
		public string state;

		public void Play (string stateName)
		{
			state = stateName;
		}
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying;

		public void Play ()
		{
			isPlaying = true;
		}
	}

	public class Material : Object
	{
		Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2> ();

		// Host: a blank material.
		public Material (string name)
		{
			this.name = name;
		}

		public Vector2 GetTextureOffset (string propertyName)
		{
			return offsets.TryGetValue (propertyName, out Vector2 v) ? v : new Vector2 (0, 0);
		}

		public void SetTextureOffset (string propertyName, Vector2 offset)
		{
			offsets[propertyName] = offset;
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material[] sharedMaterials = new Material[0];

		public Material sharedMaterial
		{
			get { return sharedMaterials.FirstOrDefault (); }
			set { sharedMaterials = new[] { value }; }
		}

		public Material material
		{
			// Returns the shared material itself, where Unity's material hands back a copy for
			// each renderer.
			get { return sharedMaterial; }
			set { sharedMaterial = value; }
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class Mesh : Object
	{
		List<int[]> subMeshes = new List<int[]> { new int[0] };
		public Vector3[] vertices = new Vector3[0];
		public Vector3[] normals = new Vector3[0];
		public Vector2[] uv = new Vector2[0];

		public int subMeshCount
		{
			get { return subMeshes.Count; }
			// Only grows the count here; Unity also shrinks it.
			set { while (subMeshes.Count < value) subMeshes.Add (new int[0]); }
		}

		public int[] triangles
		{
			get { return subMeshes.SelectMany (s => s).ToArray (); }
			set { subMeshes = new List<int[]> { value }; }
		}

		public int[] GetTriangles (int submesh)
		{
			return subMeshes[submesh];
		}

		public void SetTriangles (int[] triangles, int submesh)
		{
			subMeshes[submesh] = triangles;
		}
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;

		public Mesh mesh
		{
			get { return sharedMesh; }
			set { sharedMesh = value; }
		}
	}

	public class Canvas : Behaviour
	{
	}

	public enum TextureFormat
	{
		RGBA32
	}

	public enum FilterMode
	{
		Bilinear
	}

	public class Texture2D : Object
	{
		public int width;
		public int height;
		public FilterMode filterMode;

		public Texture2D (int width, int height, TextureFormat format = TextureFormat.RGBA32, bool mipmap = true)
		{
			this.width = width;
			this.height = height;
		}

		static readonly byte[] signature = { 137, 80, 78, 71, 13, 10, 26, 10 };

		// Takes the size of a PNG; bytes that are not a PNG are refused.
		public bool LoadImage (byte[] data)
		{
			// Unity also decodes the pixels and accepts JPG; here only the PNG header's size is
			// read.
			if (data.Length < 24 || !data.Take (8).SequenceEqual (signature))
			{
				return false;
			}
			width = BigEndian (data, 16);
			height = BigEndian (data, 20);
			return true;
		}

		static int BigEndian (byte[] b, int at)
		{
			return b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3];
		}

		// A blank (black) RGB PNG of the given size, as the renderer's stand-in writes for a screenshot.
		internal static byte[] BlankPng (int width, int height)
		{
			MemoryStream packed = new MemoryStream ();
			using (ZLibStream z = new ZLibStream (packed, CompressionLevel.Fastest))
			{
				z.Write (new byte[(width * 3 + 1) * height]);
			}
			MemoryStream png = new MemoryStream ();
			png.Write (signature);
			Chunk (png, "IHDR", new byte[] { (byte)(width >> 24), (byte)(width >> 16), (byte)(width >> 8), (byte)width, (byte)(height >> 24), (byte)(height >> 16), (byte)(height >> 8), (byte)height, 8, 2, 0, 0, 0 });
			Chunk (png, "IDAT", packed.ToArray ());
			Chunk (png, "IEND", new byte[0]);
			return png.ToArray ();
		}

		static void Chunk (Stream s, string type, byte[] data)
		{
			byte[] body = type.Select (c => (byte)c).Concat (data).ToArray ();
			uint crc = 0xFFFFFFFF;
			foreach (byte b in body)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++)
				{
					crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
				}
			}
			crc = ~crc;
			s.Write (new byte[] { (byte)(data.Length >> 24), (byte)(data.Length >> 16), (byte)(data.Length >> 8), (byte)data.Length });
			s.Write (body);
			s.Write (new byte[] { (byte)(crc >> 24), (byte)(crc >> 16), (byte)(crc >> 8), (byte)crc });
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect;

		public static Sprite Create (Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			// Pivot and pixelsPerUnit are ignored here, though Unity's sprite keeps them.
			return new Sprite { texture = texture, rect = rect };
		}
	}

	[AttributeUsage (AttributeTargets.Field)]
	public class RangeAttribute : Attribute
	{
		public RangeAttribute (float min, float max)
		{
		}
	}

	[AttributeUsage (AttributeTargets.Class)]
	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu (string menuName)
		{
		}
	}
}

namespace UnityEngine.UI
{
	public class Button : Behaviour
	{
		public bool interactable = true;
	}

	public class Image : Behaviour
	{
		public Color color = Color.white;
		public Sprite sprite;
	}

	public class Text : Behaviour
	{
		public string text = "";
	}
}
