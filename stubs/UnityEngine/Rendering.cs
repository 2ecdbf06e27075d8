// Stand-in for the Unity engine's cameras, rendering, animation, audio and uGUI canvas components.
// Nothing is drawn or heard: each keeps the values set on it so code can read them back; a camera
// does a perspective projection for the screen and ray conversions; an AudioSource reports [sound].
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
	public sealed class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;

		public static Camera main
		{
			get
			{
				foreach (GameObject go in Engine.LiveObjects())
				{
					if (go.tag != "MainCamera" || !go.activeInHierarchy) continue;
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}

		float TanHalf { get { return (float)Math.Tan(fieldOfView * Math.PI / 360); } }
		float Aspect { get { return (float)Screen.width / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			float vx = (2 * position.x / Screen.width - 1) * TanHalf * Aspect * position.z;
			float vy = (2 * position.y / Screen.height - 1) * TanHalf * position.z;
			return transform.position + transform.rotation * new Vector3(vx, vy, position.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			if (Math.Abs(v.z) < 1e-6f) return new Vector3(-1, -1, v.z);
			return new Vector3((v.x / (v.z * TanHalf * Aspect) + 1) * Screen.width / 2, (v.y / (v.z * TanHalf) + 1) * Screen.height / 2, v.z);
		}
		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			Vector3 far = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane + 1));
			return new Ray(near, far - near);
		}
	}

	public class Texture : Object
	{
		public int width, height;
		public TextureWrapMode wrapMode { get; set; }
	}

	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		internal Texture2D(byte[] png)
		{
			if (png.Length >= 24)
			{
				width = png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19];
				height = png[20] << 24 | png[21] << 16 | png[22] << 8 | png[23];
			}
		}
		/// <summary>
		/// Both do nothing here, so no pixels are ever read. In Unity, ReadPixels copies from the
		/// active render target and Apply uploads the changes.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }

		// A real PNG of this size, every pixel white.
		public byte[] EncodeToPNG()
		{
			var raw = new MemoryStream();
			for (int y = 0; y < height; y++)
			{
				raw.WriteByte(0);
				for (int x = 0; x < width * 3; x++) raw.WriteByte(255);
			}
			var z = new MemoryStream();
			using (var zs = new ZLibStream(z, CompressionLevel.Optimal, true)) raw.WriteTo(zs);
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			var ihdr = new List<byte>();
			ihdr.AddRange(BigEndian(width));
			ihdr.AddRange(BigEndian(height));
			ihdr.AddRange(new byte[] { 8, 2, 0, 0, 0 });
			Chunk(png, "IHDR", ihdr.ToArray());
			Chunk(png, "IDAT", z.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static byte[] BigEndian(int v) { return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }

		static void Chunk(Stream s, string type, byte[] data)
		{
			s.Write(BigEndian(data.Length), 0, 4);
			byte[] body = new byte[4 + data.Length];
			for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
			Array.Copy(data, 0, body, 4, data.Length);
			s.Write(body, 0, body.Length);
			uint crc = 0xFFFFFFFF;
			foreach (byte b in body)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			s.Write(BigEndian((int)~crc), 0, 4);
		}
	}

	public sealed class Sprite : Object
	{
		readonly Texture2D m_texture;
		public Sprite(Texture2D texture) { m_texture = texture; }
		public Texture2D texture { get { return m_texture; } }
		public override string name { get { return m_texture == null ? base.name : m_texture.name; } set { base.name = value; if (m_texture != null) m_texture.name = value; } }
	}

	public class TextAsset : Object
	{
		readonly string m_text;
		public TextAsset(string text) { m_text = text; }
		public string text { get { return m_text; } }
	}

	public sealed class Shader : Object
	{
		/// <summary>
		/// Any name gives a new Shader. Unity's Shader.Find returns null for a shader it cannot
		/// find.
		/// </summary>
		public static Shader Find(string name) { return new Shader { name = name }; }
	}

	public class Material : Object
	{
		readonly Dictionary<string, Vector2> m_offsets = new Dictionary<string, Vector2>();
		readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();
		public Material(Shader shader) { this.shader = shader; color = Color.white; }
		public Material(Material source)
		{
			name = source.name;
			color = source.color;
			shader = source.shader;
			mainTexture = source.mainTexture;
			foreach (var kv in source.m_offsets) m_offsets[kv.Key] = kv.Value;
			foreach (var kv in source.m_floats) m_floats[kv.Key] = kv.Value;
		}
		public Color color { get; set; }
		public Shader shader { get; set; }
		public Texture mainTexture { get; set; }
		public void SetFloat(string propertyName, float value) { m_floats[propertyName] = value; }
		public float GetFloat(string propertyName) { float v; return m_floats.TryGetValue(propertyName, out v) ? v : 0f; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { m_offsets[propertyName] = offset; }
		public Vector2 GetTextureOffset(string propertyName) { Vector2 v; return m_offsets.TryGetValue(propertyName, out v) ? v : new Vector2(0, 0); }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material m_shared;
		[NonSerialized] bool m_instanced;
		public Material sharedMaterial { get { return m_shared; } set { m_shared = value; m_instanced = false; } }
		// As in Unity, reading material gives this renderer its own copy of the shared one.
		public Material material
		{
			get
			{
				if (!m_instanced && m_shared != null)
				{
					m_shared = new Material(m_shared);
					m_instanced = true;
				}
				return m_shared;
			}
			set { m_shared = value; m_instanced = false; }
		}
	}
	public class MeshRenderer : Renderer { }
	public sealed class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
		public Sprite sprite;
	}
	public sealed class MeshFilter : Component
	{
		Mesh m_mesh;
		[NonSerialized] bool m_instanced;
		// As in Unity, reading mesh gives this filter its own copy of the shared one.
		public Mesh mesh
		{
			get
			{
				if (!m_instanced && m_mesh != null)
				{
					m_mesh = new Mesh { name = m_mesh.name, vertices = (Vector3[])m_mesh.vertices.Clone(), uv = (Vector2[])m_mesh.uv.Clone() };
					m_instanced = true;
				}
				return m_mesh;
			}
			set { m_mesh = value; m_instanced = false; }
		}
	}
	public sealed class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public Vector2[] uv = new Vector2[0];
	}

	public sealed class AnimationState
	{
		public WrapMode wrapMode { get; set; }
		public string name { get; internal set; }
	}
	public sealed class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> m_states = new Dictionary<string, AnimationState>();
		public string playing { get; private set; }
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				// An unknown name creates a state here, where Unity's indexer returns null for a
				// clip the component does not have.
				if (!m_states.TryGetValue(name, out s)) m_states[name] = s = new AnimationState { name = name };
				return s;
			}
		}
		/// <summary>
		/// This returns true and records the name for any string. Unity returns false when there is
		/// no such clip.
		/// </summary>
		public bool Play(string animation) { playing = animation; return true; }
	}
	public sealed class Animator : Behaviour
	{
		public string lastTrigger { get; private set; }
		public void SetTrigger(string name) { lastTrigger = name; }
	}

	public sealed class AudioClip : Object { }
	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		public bool isPlaying { get; private set; }
		public void Play()
		{
			// isPlaying stays true until Stop is called. In Unity it turns false when a clip that
			// does not loop finishes.
			isPlaying = true;
			Debug.Log("[sound] play " + (clip == null ? "(no clip)" : clip.name) + (loop ? " loop" : "") + " volume " + volume.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture));
		}
		public void Stop()
		{
			if (isPlaying) Debug.Log("[sound] stop " + (clip == null ? "(no clip)" : clip.name));
			isPlaying = false;
		}
	}

	public sealed class Canvas : Behaviour { }
	public sealed class CanvasGroup : Component
	{
		float m_alpha = 1f;
		public float alpha { get { return m_alpha; } set { m_alpha = Mathf.Clamp01(value); } }
		public bool interactable = true;
	}
}
