// Stands in for the Unity engine (4.x API): assets (AudioClip, Texture, Material, Sprite) and the
// built-in components the game uses. They keep what is set; nothing is rendered or played.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class AudioClip : Object { }

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
	}

	public class Sprite : Object { }

	public class Material : Object
	{
		readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>(), scales = new Dictionary<string, Vector2>();

		public Texture mainTexture;
		public Color color = Color.white;

		public Material() { }
		/// <summary>
		/// Only mainTexture and color are copied, so offsets and scales set on the source are lost,
		/// unlike Unity, whose material copy keeps every property.
		/// </summary>
		public Material(Material source) { mainTexture = source.mainTexture; color = source.color; }

		public void SetTextureOffset(string propertyName, Vector2 offset) { offsets[propertyName] = offset; }
		public void SetTextureScale(string propertyName, Vector2 scale) { scales[propertyName] = scale; }
		public Vector2 GetTextureOffset(string propertyName) { return offsets.TryGetValue(propertyName, out Vector2 v) ? v : Vector2.zero; }
		public Vector2 GetTextureScale(string propertyName) { return scales.TryGetValue(propertyName, out Vector2 v) ? v : new Vector2(1, 1); }
	}

	public class Renderer : Component
	{
		Material shared;
		Material own;

		public bool enabled = true;
		public bool isVisible { get; internal set; }

		/// <summary>The renderer's own copy of its shared material, made on first use, as Unity does.</summary>
		public Material material
		{
			get { return own ?? (own = shared == null ? new Material() : new Material(shared)); }
			set { own = value; }
		}
		public Material sharedMaterial { get { return own ?? shared; } set { shared = value; own = null; } }
		/// <summary>
		/// The getter always returns one material and the setter keeps only the first, unlike
		/// Unity, where a renderer keeps every material of the array.
		/// </summary>
		public Material[] materials { get { return new[] { material }; } set { material = value.FirstOrDefault(); } }
	}

	public class MeshRenderer : Renderer { }

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop, mute;
		public float volume = 1f;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		public void PlayOneShot(AudioClip oneShot) { }
		public void PlayScheduled(double time) { isPlaying = true; }
	}

	public class AudioListener : Behaviour { }

	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();

		public float speed = 1f;
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
	}

	public class Light : Behaviour
	{
		public float intensity = 1f, range = 10f;
		public Color color = Color.white;
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Rect pixelInset;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>Orthographic, looking along +z: screen pixels (origin bottom left) to the world.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / Screen.width - 0.5f) * 2f * orthographicSize * aspect,
				c.y + (p.y / Screen.height - 0.5f) * 2f * orthographicSize, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 w)
		{
			Vector3 c = transform.position;
			return new Vector3(((w.x - c.x) / (2f * orthographicSize * aspect) + 0.5f) * Screen.width,
				((w.y - c.y) / (2f * orthographicSize) + 0.5f) * Screen.height, w.z - c.z);
		}

		public Ray ScreenPointToRay(Vector3 p) { return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0f)), Vector3.forward); }

		/// <summary>The enabled camera on an active object tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				return Engine.LiveObjects().Where(g => g.activeInHierarchy && g.tag == "MainCamera")
					.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
			}
		}
	}

	public static class AndroidJNI
	{
		public static int AttachCurrentThread() { return 0; }
	}

	/// <summary>Stands in for the Android Java bridge: each CallStatic is recorded with its class,
	/// method and arguments.</summary>
	public class AndroidJavaClass : System.IDisposable
	{
		public static readonly List<(string className, string method, object[] args)> Calls = new List<(string, string, object[])>();

		readonly string className;

		public AndroidJavaClass(string className) { this.className = className; }

		public void CallStatic(string methodName, params object[] args) { Calls.Add((className, methodName, args)); }

		public void Dispose() { }
	}
}
