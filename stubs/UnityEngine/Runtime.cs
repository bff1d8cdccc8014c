// Stand-in for the Unity engine (UnityEngine): time, logging, levels, resources, saved preferences,
// input, IMGUI, sound and art placeholders. Nothing is drawn or heard; the host reads and sets the values.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	/// <summary>
	/// Time, logging, levels, assets, saved keys, input and an IMGUI replacement that the host
	/// reads and sets directly, instead of a running engine.
	/// </summary>
	public static class Time
	{
		public static float deltaTime, time, timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogWarning(object message) => Console.WriteLine("Warning: " + message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
	}

	public static class Application
	{
		public static string loadedLevelName;
		public static void LoadLevel(string name) => Engine.pending = name;
		public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		/// <summary>The host's part: what Load returns for this path.</summary>
		public static void Register(string path, Object asset)
		{
			if (asset is GameObject g) Engine.MakeAsset(g);
			asset.name ??= path.Split('/').Last();
			assets[path] = asset;
		}
		public static Object Load(string path) => assets.TryGetValue(path, out Object o) ? o : null;
		public static Object Load(string path, Type type) => Load(path) is Object o && type.IsInstanceOfType(o) ? o : null;
		public static T Load<T>(string path) where T : Object => Load(path) as T;
	}

	/// <summary>Keys kept in a file: PLAYERPREFS_PATH names it, else player.prefs in the working folder.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, string> keys;
		static string File => Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "player.prefs";

		static Dictionary<string, string> Keys
		{
			get
			{
				if (keys == null)
				{
					keys = new Dictionary<string, string>();
					if (System.IO.File.Exists(File))
						foreach (string line in System.IO.File.ReadAllLines(File))
							if (line.IndexOf('\t') is int tab && tab > 0) keys[line.Substring(0, tab)] = line.Substring(tab + 1);
				}
				return keys;
			}
		}
		static void Set(string key, string value)
		{
			Keys[key] = value;
			System.IO.File.WriteAllLines(File, keys.Select(k => k.Key + "\t" + k.Value));
		}
		public static int GetInt(string key, int defaultValue = 0) => Keys.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : defaultValue;
		public static void SetInt(string key, int value) => Set(key, value.ToString());
		public static string GetString(string key, string defaultValue = "") => Keys.TryGetValue(key, out string v) ? v.Replace("\\n", "\n") : defaultValue;
		public static void SetString(string key, string value) => Set(key, value.Replace("\n", "\\n"));
		public static void DeleteAll()
		{
			keys = new Dictionary<string, string>();
			System.IO.File.Delete(File);
		}
	}

	public enum KeyCode { None, Space, Escape, Return, UpArrow, DownArrow, RightArrow, LeftArrow }

	public struct Touch
	{
		public Vector2 position;
	}

	public static class Input
	{
		/// <summary>The host's part: the keys held and the touches on the screen.</summary>
		public static readonly HashSet<KeyCode> Held = new HashSet<KeyCode>();
		public static readonly List<Touch> Touches = new List<Touch>();
		public static bool GetKey(KeyCode key) => Held.Contains(key);
		public static Touch[] touches => Touches.ToArray();
	}

	public static class Screen
	{
		public static int width = 800, height = 480;
	}

	/// <summary>IMGUI: a Button or Toggle is pressed in the pass after the host's Press; labels of the last pass stay readable.</summary>
	public static class GUI
	{
		static HashSet<string> asked = new HashSet<string>(), now = new HashSet<string>();
		static List<string> drawing = new List<string>();
		static Dictionary<int, float> slid = new Dictionary<int, float>(), sliding = new Dictionary<int, float>();
		static int sliders;
		public static IReadOnlyList<string> Labels { get; private set; } = new List<string>();

		public static void Press(string text) => asked.Add(text);
		/// <summary>In the next OnGUI pass the n-th HorizontalSlider drawn (from 0) returns value.</summary>
		public static void Slide(int n, float value) => slid[n] = value;
		internal static void Begin()
		{
			now = asked;
			asked = new HashSet<string>();
			sliding = slid;
			slid = new Dictionary<int, float>();
			sliders = 0;
			drawing = new List<string>();
		}
		internal static void End() => Labels = drawing;
		public static bool Button(Rect r, string text) => now.Contains(text);
		public static bool Toggle(Rect r, bool value, string text) => now.Contains(text) ? !value : value;
		public static float HorizontalSlider(Rect r, float value, float min, float max) => sliding.TryGetValue(sliders++, out float v) ? Math.Clamp(v, Math.Min(min, max), Math.Max(min, max)) : value;
		/// <summary>
		/// Returns text unchanged and ignores maxLength; Unity's TextField returns the player's
		/// edited string, cut to maxLength.
		/// </summary>
		public static string TextField(Rect r, string text, int maxLength) => text;
		public static void Label(Rect r, string text) => drawing.Add(text);
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5, aspect = 800f / 480f;
		public static Camera main => Engine.Objects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
	}

	public class Texture : Object { }
	public enum TextureFormat { RGB24, ARGB32 }
	public class Texture2D : Texture
	{
		public int width, height;
		/// <summary>
		/// format and mipmap are ignored, and no pixel storage is created.
		/// </summary>
		public Texture2D(int width, int height, TextureFormat format = TextureFormat.ARGB32, bool mipmap = true) { this.width = width; this.height = height; }
	}
	public class Shader : Object { }
	public class Material : Object
	{
		public Texture mainTexture;
		public Color color = Color.white;
	}
	public class AudioClip : Object
	{
		public float length = 1;
	}
	public class TextAsset : Object
	{
		public string text;
		public TextAsset(string text) { this.text = text; }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop, mute, isPlaying;
		public void Play() => isPlaying = clip != null;
		public void Stop() => isPlaying = false;
	}

	/// <summary>A clip plays for its length in game time (length, 0.5 s unless the host sets another).</summary>
	public class Animation : Behaviour
	{
		public float length = 0.5f;
		string clip;
		float end;
		/// <summary>
		/// Accepts any name and always returns true; Unity returns false when the component has no
		/// clip of that name.
		/// </summary>
		public bool Play(string name)
		{
			clip = name;
			end = Time.time + length;
			return true;
		}
		public bool IsPlaying(string name) => clip == name && Time.time < end;
	}

	public class ParticleEmitter : Component
	{
		public bool emit;
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
		/// <summary>
		/// Interpolates linearly between neighbouring keys; Unity evaluates with each key's
		/// tangents, so values between keys can differ.
		/// </summary>
		public float Evaluate(float t)
		{
			if (keys.Length == 0) return 0;
			if (t <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
				if (t <= keys[i].time)
					return Mathf.Lerp(keys[i - 1].value, keys[i].value, (t - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
			return keys[keys.Length - 1].value;
		}
	}

	public class Mesh : Object
	{
		public Vector3[] vertices = new Vector3[0];
		public int[] triangles = new int[0];
		public Vector2[] uv = new Vector2[0];
		public void Clear() { vertices = new Vector3[0]; triangles = new int[0]; uv = new Vector2[0]; }
		/// <summary>
		/// Empty here, as is RecalculateBounds; Unity computes both from the vertices.
		/// </summary>
		public void RecalculateNormals() { }
		public void RecalculateBounds() { }
	}

	public class MeshFilter : Component
	{
		public Mesh sharedMesh;
		/// <summary>
		/// Same object as sharedMesh here; Unity's mesh getter hands out an instanced copy of the
		/// shared mesh.
		/// </summary>
		public Mesh mesh { get => sharedMesh; set => sharedMesh = value; }
	}

	public class Renderer : Behaviour
	{
		public Material sharedMaterial;
		/// <summary>
		/// Same object as sharedMaterial here; Unity's material getter instantiates a copy on first
		/// use.
		/// </summary>
		public Material material { get => sharedMaterial; set => sharedMaterial = value; }
	}
	public class MeshRenderer : Renderer { }
	public class LineRenderer : Renderer
	{
		public Vector3[] positions = new Vector3[0];
		public void SetVertexCount(int count) => Array.Resize(ref positions, count);
		public void SetPosition(int index, Vector3 position) => positions[index] = position;
	}

	/// <summary>Answers only from the house-ad stand-in inside the process; no request leaves the machine.</summary>
	public class WWW
	{
		public string url, text;
		/// <summary>
		/// text is ready as soon as the constructor returns; Unity's WWW downloads in the
		/// background and text is empty until it is done.
		/// </summary>
		public WWW(string url)
		{
			this.url = url;
			text = HouseAdServer.Answer(url);
		}
		/// <summary>
		/// Leaves the texture untouched; Unity fills it with the downloaded image.
		/// </summary>
		public void LoadImageIntoTexture(Texture2D tex) { }
	}
}
