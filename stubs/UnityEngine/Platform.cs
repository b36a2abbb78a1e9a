// Stand-in for Unity's platform services: Time, Input, Camera, PlayerPrefs (kept in a file),
// Resources (the copied Resources folder), Application, Debug, assets (Sprite, Texture2D,
// TextAsset, AudioClip), the WWW web request, Animator and AudioSource.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		internal static double now, sinceStartup;

		public static float time { get { return (float)now; } }
		public static double timeAsDouble { get { return now; } }
		/// <summary>The play time since the program started; a relaunch in the same program goes on from it.</summary>
		public static float realtimeSinceStartup { get { return (float)sinceStartup; } }
		public static float deltaTime { get { return Host.FrameTime; } }
		public static int frameCount { get { return Host.frameCount; } }
	}

	public enum KeyCode
	{
		None,
		Escape,
		Space,
		Return
	}

	/// <summary>Set by the host: the pointer, its button and the keys pressed this frame.</summary>
	public static class Input
	{
		internal static Vector3 pointer;
		internal static bool buttonHeld;
		internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get { return pointer; } }

		public static bool GetMouseButton(int button)
		{
			return button == 0 && buttonHeld;
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return pressed.Contains(key);
		}
	}

	/// <summary>The screen maps to the world one to one.</summary>
	public class Camera : Behaviour
	{
		static Camera mainCamera;
		public float orthographicSize = 6.4f;

		public static Camera main
		{
			get { return mainCamera ?? (mainCamera = new Camera()); }
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return position;
		}
	}

	/// <summary>Saved data, written through to the file that Host.PrefsFile names.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static string loadedFrom;

		static Dictionary<string, object> Values
		{
			get
			{
				if (values == null || loadedFrom != Host.PrefsFile)
				{
					loadedFrom = Host.PrefsFile;
					values = new Dictionary<string, object>();
					if (File.Exists(loadedFrom))
					{
						foreach (string line in File.ReadAllLines(loadedFrom))
						{
							string[] parts = line.Split('\t');
							string text = Uri.UnescapeDataString(parts[2]);
							values[Uri.UnescapeDataString(parts[0])] = parts[1] == "i" ? int.Parse(text) : (object)text;
						}
					}
				}
				return values;
			}
		}

		static void Set(string key, object value)
		{
			Values[key] = value;
			Save();
		}

		static T Get<T>(string key, T defaultValue)
		{
			return Values.TryGetValue(key, out object value) && value is T found ? found : defaultValue;
		}

		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}

		public static void Save()
		{
			IEnumerable<string> lines = Values.Select(pair => Uri.EscapeDataString(pair.Key) + "\t" + (pair.Value is int ? "i" : "s") + "\t"
				+ Uri.EscapeDataString(pair.Value.ToString()));
			File.WriteAllLines(loadedFrom, lines);
		}
	}

	public class TextAsset : Object
	{
		public readonly string text;

		public TextAsset(string text)
		{
			this.text = text;
		}
	}

	public static class Resources
	{
		/// <summary>Reads Resources/path.* next to the program; only text assets are served.</summary>
		public static T Load<T>(string path) where T : Object
		{
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
			string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			return file == null ? null : new TextAsset(File.ReadAllText(file)) as T;
		}
	}

	public static class Application
	{
		public static void OpenURL(string url)
		{
			Console.WriteLine("[open] " + url);
		}

		/// <summary>Asks the host to end the program; the start then stops reading commands.</summary>
		public static void Quit()
		{
			Host.quitRequested = true;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine(message); }
	}

	public class Texture2D : Object
	{
		public int width, height;
		internal byte[] data;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}

		public bool LoadImage(byte[] bytes)
		{
			data = bytes;
			return bytes != null && bytes.Length > 0;
		}
	}

	/// <summary>A picture; missing art is a blank one with a name.</summary>
	public class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect;

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, rect = rect };
		}
	}

	public class AudioClip : Object
	{
	}

	/// <summary>The web request: a local path or file:// address is read from disk; any other fails.</summary>
	public class WWW : CustomYieldInstruction
	{
		public readonly string url;
		public readonly string error;
		public readonly byte[] bytes;

		public WWW(string url)
		{
			this.url = url;
			string path = url.StartsWith("file://") ? url.Substring(7) : url;
			if (!url.Contains("://") || url.StartsWith("file://"))
			{
				try
				{
					bytes = File.ReadAllBytes(path);
				}
				catch (Exception e)
				{
					error = e.Message;
				}
			}
			else
			{
				error = "no network: " + url;
			}
		}

		public override bool keepWaiting
		{
			get { return false; }
		}

		public Texture2D texture
		{
			get
			{
				Texture2D texture = new Texture2D(2, 2);
				texture.LoadImage(bytes);
				return texture;
			}
		}
	}

	/// <summary>Remembers the triggers and bools it is given; for a trigger it plays only what the start gave it as that clip.</summary>
	public class Animator : Behaviour
	{
		public List<string> triggers = new List<string>();
		public Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public Dictionary<string, Action> clips = new Dictionary<string, Action>();

		public void SetTrigger(string name)
		{
			triggers.Add(name);
			if (clips.TryGetValue(name, out Action clip))
			{
				clip();
			}
		}

		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { return bools.TryGetValue(name, out bool value) && value; }
	}

	/// <summary>Plays nothing; remembers what it was told to play.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		public bool isPlaying;
		public AudioClip lastPlayed;

		public void Play()
		{
			isPlaying = true;
			lastPlayed = clip;
		}

		public void Stop()
		{
			isPlaying = false;
		}

		public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
		{
			lastPlayed = clip;
		}
	}
}
