// Stand-in for Unity's runtime services (UnityEngine): time, screen, camera, application, PlayerPrefs kept in a file,
// Resources giving blank placeholders (missing art), textures, the speaker (AudioSource sounds nothing), particles,
// the log on standard error, and WWW as a real HTTP GET. Setting FREECELL_WWW_SERVER (say http://127.0.0.1:8080)
// sends every WWW request to that server on this machine, keeping the URL's path and query.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get; internal set; }

		public static float fixedDeltaTime { get; set; }
	}

	public static class Screen
	{
		public static int width { get; internal set; }

		public static int height { get; internal set; }

		public static float dpi { get; internal set; }
	}

	public static class Physics
	{
		public static Vector3 gravity { get; set; }
	}

	public enum RuntimePlatform
	{
		Android,
		IPhonePlayer
	}

	public static class Application
	{
		public static string persistentDataPath { get; internal set; }

		public static string temporaryCachePath { get; internal set; }

		/// <summary>
		/// Always Android, whereas Unity reports the platform the player actually runs on.
		/// </summary>
		public static RuntimePlatform platform
		{
			get { return RuntimePlatform.Android; }
		}

		public static int targetFrameRate { get; set; }

		/// <summary>
		/// Only prints the URL, where Unity hands it to the system's browser.
		/// </summary>
		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL " + url);
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
	}

	// An orthographic camera at the origin.
	public sealed class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;

		/// <summary>
		/// Takes the first object with any Camera, whereas Unity's main is the first enabled camera
		/// tagged MainCamera, and null if there is none.
		/// </summary>
		public static Camera main
		{
			get { return Scene.Objects().Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}

		private float UnitsPerPixel
		{
			get { return 2f * orthographicSize / Screen.height; }
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return new Vector3((position.x - Screen.width / 2f) * UnitsPerPixel, (position.y - Screen.height / 2f) * UnitsPerPixel, 0f);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return new Vector3(position.x / UnitsPerPixel + Screen.width / 2f, position.y / UnitsPerPixel + Screen.height / 2f, 0f);
		}
	}

	// Strings kept in persistentDataPath/playerprefs.txt, one "key=value" a line, written on every change.
	public static class PlayerPrefs
	{
		private static readonly Dictionary<string, string> values = new Dictionary<string, string>();

		private static string Store
		{
			get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); }
		}

		internal static void Load()
		{
			values.Clear();
			if (File.Exists(Store))
				foreach (string line in File.ReadAllLines(Store))
				{
					int split = line.IndexOf('=');
					if (split > 0)
						values[line.Substring(0, split)] = line.Substring(split + 1);
				}
		}

		public static string GetString(string key, string defaultValue)
		{
			string value;
			return values.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			values[key] = value;
			Save();
		}

		public static void DeleteKey(string key)
		{
			values.Remove(key);
			Save();
		}

		private static void Save()
		{
			File.WriteAllLines(Store, values.Select(pair => pair.Key + "=" + pair.Value));
		}
	}

	// Missing art and sound: every asset is a blank placeholder named by its path.
	public static class Resources
	{
		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		/// <summary>
		/// Never null, unlike Unity, which gives null for a path with no asset.
		/// </summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset = (Object)Activator.CreateInstance(systemTypeInstance, true);
			asset.name = path;
			return asset;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			// Always one placeholder, whereas Unity gives every asset of that type in the folder,
			// or an empty array.
			return new T[] { Load<T>(path) };
		}
	}

	public sealed class Font : Object
	{
	}

	public sealed class Material : Object
	{
	}

	public sealed class AudioClip : Object
	{
	}

	public sealed class Sprite : Object
	{
		// a placeholder's nominal size
		internal Rect rect = new Rect(0f, 0f, 100f, 150f);

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { rect = rect };
		}
	}

	public enum TextureFormat
	{
		ARGB32
	}

	// Keeps the image's bytes; reads the size from a PNG header.
	public sealed class Texture2D : Object
	{
		private byte[] data = new byte[0];

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			this.width = width;
			this.height = height;
		}

		public int width { get; private set; }

		public int height { get; private set; }

		/// <summary>
		/// Reads only the width and height of a PNG and keeps the bytes. Unity also decodes JPG and
		/// fills the pixels, while here a JPG returns false and keeps the old size.
		/// </summary>
		public bool LoadImage(byte[] data)
		{
			this.data = data;
			if (data.Length < 24 || Encoding.ASCII.GetString(data, 1, 3) != "PNG")
				return false;
			width = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(16));
			height = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(20));
			return true;
		}

		/// <summary>
		/// Returns the loaded bytes unchanged, even if they are a JPG, whereas Unity encodes the
		/// texture's pixels.
		/// </summary>
		public byte[] EncodeToPNG()
		{
			return data;
		}

		public byte[] EncodeToJPG()
		{
			return data;
		}
	}

	// The speaker: keeps its settings and whether it plays; sounds nothing.
	public sealed class AudioSource : Behaviour
	{
		public bool playOnAwake { get; set; } = true;

		public bool loop { get; set; }

		public float volume { get; set; } = 1f;

		public AudioClip clip { get; set; }

		public bool isPlaying { get; private set; }

		/// <summary>
		/// isPlaying stays true until Stop, whereas in Unity it turns false once a non-looping clip
		/// ends.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void PlayDelayed(float delay) { isPlaying = true; }
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public enum ParticleSystemShapeType
	{
		ConeVolumeShell
	}

	// Keeps its settings; draws nothing.
	public sealed class ParticleSystem : Component
	{
		public sealed class MainModule
		{
			public bool playOnAwake { get; set; }
			public float startSize { get; set; }
			public float startSpeed { get; set; }
			public float startLifetime { get; set; }
			public float duration { get; set; }
			public bool loop { get; set; }
		}

		public sealed class EmissionModule
		{
			public float rateOverTime { get; set; }
		}

		public sealed class ShapeModule
		{
			public float radius { get; set; }
			public ParticleSystemShapeType shapeType { get; set; }
		}

		public MainModule main { get; } = new MainModule();

		public EmissionModule emission { get; } = new EmissionModule();

		public ShapeModule shape { get; } = new ShapeModule();

		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public sealed class ParticleSystemRenderer : Component
	{
		public Material material { get; set; }

		public int sortingOrder { get; set; }
	}

	public enum TextAnchor
	{
		UpperLeft,
		MiddleLeft,
		MiddleCenter,
		MiddleRight
	}

	public sealed class CanvasRenderer
	{
		internal Color color = Color.white;

		public void SetColor(Color color)
		{
			this.color = color;
		}
	}

	// A real HTTP GET in the background; a coroutine that yields it waits until it is done.
	public sealed class WWW
	{
		private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
		private readonly Task<byte[]> request;

		public WWW(string url)
		{
			request = Get(url);
		}

		private static async Task<byte[]> Get(string url)
		{
			string server = Environment.GetEnvironmentVariable("FREECELL_WWW_SERVER");
			if (!string.IsNullOrEmpty(server))
				url = server.TrimEnd('/') + new Uri(url).PathAndQuery;
			return await client.GetByteArrayAsync(url);
		}

		public bool isDone
		{
			get { return request.IsCompleted; }
		}

		public string error
		{
			get { return request.IsFaulted ? request.Exception.InnerException.Message : request.IsCanceled ? "timed out" : null; }
		}

		public byte[] bytes
		{
			get { return request.IsCompletedSuccessfully ? request.Result : new byte[0]; }
		}

		public string text
		{
			get { return Encoding.UTF8.GetString(bytes); }
		}

		public Texture2D texture
		{
			get
			{
				Texture2D texture = new Texture2D(2, 2, TextureFormat.ARGB32, false);
				texture.LoadImage(bytes);
				return texture;
			}
		}
	}
}
