// Stand-in for the rest of the Unity engine that the scripts call: Time (driven by the frame loop),
// Debug (to standard error), Screen, Application, PlayerPrefs (a file in the data folder), Resources
// (text assets from the Resources folder, placeholder prefabs), Input and Physics (fed by the start's
// tap and swipe), Camera, scenes, WWW (no network) and the renderers, which draw nothing and keep their values.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		/// <summary>
		/// Sums the frame loop's steps, not wall-clock time as in Unity.
		/// </summary>
		public static float realtimeSinceStartup { get { return unscaledTime; } }
		public static float timeScale = 1f;
		public static int frameCount { get; private set; }
		internal static void Reset() { time = deltaTime = unscaledTime = unscaledDeltaTime = 0; timeScale = 1; frameCount = 0; }
		internal static void Advance(float step)
		{
			unscaledDeltaTime = step; unscaledTime += step;
			deltaTime = step * timeScale; time += deltaTime;
			frameCount++;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("error: " + message); }
		public static void LogException(Exception e) { Console.Error.WriteLine("exception: " + e); }
		public static void Break() { }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed, writable fields here; Unity reports the real display size through read-only
		/// properties.
		/// </summary>
		public static int width = 720;
		public static int height = 1280;
	}

	public enum RuntimePlatform { Android, IPhonePlayer, WindowsPlayer, LinuxPlayer }

	public static class Application
	{
		/// <summary>The data folder: set by the start from GAME_DATA.</summary>
		public static string persistentDataPath = "data";
		/// <summary>
		/// Always Android here, whatever machine runs the program.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		/// <summary>
		/// OpenURL and Quit only log here; Unity opens the address and closes the player.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
		public static void Quit() { Debug.Log("Quit"); }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> prefs = new Dictionary<string, JsonElement>();
		static string File { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		internal static void Reload()
		{
			prefs = System.IO.File.Exists(File)
				? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(System.IO.File.ReadAllText(File))
				: new Dictionary<string, JsonElement>();
		}
		static void Set(string key, object value)
		{
			// Each Set and DeleteKey writes the whole file at once; Unity keeps changes in memory
			// until Save or quitting.
			prefs[key] = JsonSerializer.SerializeToElement(value);
			Save();
		}
		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			System.IO.File.WriteAllText(File, JsonSerializer.Serialize(prefs));
		}
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void DeleteKey(string key) { prefs.Remove(key); Save(); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue)
		{
			JsonElement e;
			return prefs.TryGetValue(key, out e) ? (e.ValueKind == JsonValueKind.String ? e.GetString() : e.ToString()) : defaultValue;
		}
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			JsonElement e;
			return prefs.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number ? (int)e.GetDouble() : defaultValue;
		}
		public static float GetFloat(string key, float defaultValue = 0)
		{
			JsonElement e;
			return prefs.TryGetValue(key, out e) && e.ValueKind == JsonValueKind.Number ? (float)e.GetDouble() : defaultValue;
		}
	}

	public class TextAsset : Object
	{
		public string text = "";
		public TextAsset() { }
		public TextAsset(string text) { this.text = text; }
	}

	public static class Resources
	{
		static Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		/// <summary>The folder that holds the game's Resources (copied beside the program).</summary>
		public static string Folder = Path.Combine(AppContext.BaseDirectory, "Resources");

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		/// <summary>Untyped: the text asset when a file is at the path, else a prefab.</summary>
		public static Object Load(string path) { return Load(path, typeof(TextAsset)) ?? Load(path, typeof(GameObject)); }
		public static Object Load(string path, Type type)
		{
			string key = type.FullName + ":" + path;
			Object o;
			if (loaded.TryGetValue(key, out o) && o != null) return o;
			if (type == typeof(TextAsset))
			{
				string dir = Path.GetDirectoryName(Path.Combine(Folder, path));
				string file = Directory.Exists(dir) ? Array.Find(Directory.GetFiles(dir), f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path)) : null;
				if (file == null) return null;
				o = new TextAsset(System.IO.File.ReadAllText(file)) { name = Path.GetFileName(path) };
			}
			else if (typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject))
			{
				GameObject go = StandIn.Runtime.Asset(Path.GetFileName(path), type);
				o = type == typeof(GameObject) ? (Object)go : go.GetComponent(type);
			}
			else
			{
				// Any other type gives a new empty object named after the path, never null; Unity
				// gives null when no asset is at the path.
				o = (Object)Activator.CreateInstance(type);
				o.name = Path.GetFileName(path);
			}
			return loaded[key] = o;
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		static Touch[] current = new Touch[0];
		internal static GameObject target;
		static int tapFrame = -1;
		public static Touch[] touches { get { return Time.frameCount == tapFrame ? current : new Touch[0]; } }
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		static Vector3? pointer;
		public static Vector3 mousePosition { get { return pointer ?? new Vector3(Screen.width / 2f, Screen.height / 2f, 0); } }
		public static bool GetMouseButtonDown(int button) { return button == 0 && Time.frameCount == tapFrame; }
		/// <summary>
		/// Same as GetMouseButtonDown here, so a press lasts only the tap's frame; Unity reports
		/// true on every frame the button is held.
		/// </summary>
		public static bool GetMouseButton(int button) { return GetMouseButtonDown(button); }
		internal static void Reset() { current = new Touch[0]; target = null; tapFrame = -1; pointer = null; }

		/// <summary>Puts the pointer on a screen point (the start's swipe); null puts it back in the screen's middle.</summary>
		public static void Point(Vector3? screenPoint) { pointer = screenPoint; }

		/// <summary>A touch on the next frame that hits target's collider (the start's tap).</summary>
		public static void Tap(GameObject go)
		{
			target = go;
			if (go.GetComponent<Collider>() == null) go.AddComponent<BoxCollider>();
			current = new[] { new Touch { fingerId = 0, position = mousePosition, phase = TouchPhase.Began } };
			tapFrame = Time.frameCount + 1;
		}
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public class Collider : Component { public bool enabled = true; }
	public class BoxCollider : Collider { }

	public static class Physics
	{
		/// <summary>
		/// Ignores ray and maxDistance: a live touch hits Input.target's enabled collider on an
		/// active object; Unity casts along the ray against the scene's colliders.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit();
			GameObject t = Input.target;
			if (Input.touchCount == 0 || t == null || !t.activeInHierarchy) return false;
			Collider c = t.GetComponent<Collider>();
			if (c == null || !c.enabled) return false;
			hit.collider = c;
			return true;
		}
		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.PositiveInfinity); }
	}

	public class Camera : Behaviour
	{
		static Camera m_Main;
		public static Camera main
		{
			get
			{
				if (m_Main == null)
				{
					GameObject go = new GameObject("Main Camera");
					DontDestroyOnLoad(go);
					m_Main = go.AddComponent<Camera>();
				}
				return m_Main;
			}
		}
		/// <summary>
		/// Uses the screen point itself as origin; Unity converts it to a world point on the
		/// camera's near plane.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position) { return new Ray(position, Vector3.forward); }
		/// <summary>The UI camera: orthographic, size 1, at the origin (the screen's middle is (0, 0)).</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float half = Screen.height / 2f;
			return new Vector3((p.x - Screen.width / 2f) / half, (p.y - half) / half, p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			float half = Screen.height / 2f;
			return new Vector3(p.x * half + Screen.width / 2f, p.y * half + half, p.z);
		}
	}

	public class AsyncOperation : YieldInstruction
	{
		internal string scene;
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
		public bool allowSceneActivation = true;
	}

	/// <summary>A web request: there is no network here, so a request to an outside address fails as offline.</summary>
	public class WWW : IDisposable
	{
		public string url;
		public WWW(string url) { this.url = url; }
		public WWW(string url, WWWForm form) { this.url = url; }
		public bool isDone { get { return true; } }
		public string error { get { return "Cannot resolve destination host"; } }
		public string text { get { return ""; } }
		public void Dispose() { }
	}

	public class WWWForm
	{
		public readonly Dictionary<string, string> fields = new Dictionary<string, string>();
		public void AddField(string name, string value) { fields[name] = value; }
		public void AddField(string name, int value) { fields[name] = value.ToString(); }
	}

	public class Light : Behaviour { public float intensity = 1f; }

	public class Sprite : Object { }

	/// <summary>A texture: a blank placeholder of its size.</summary>
	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class ParticleSystem : Component { public Color startColor = Color.white; }

	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		/// <summary>
		/// Centre at the position and size from lossyScale; Unity's bounds come from the drawn mesh
		/// or sprite.
		/// </summary>
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}

	public class SpriteRenderer : Renderer { public Sprite sprite; }
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { StandIn.Runtime.LoadScene(sceneName); }
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			AsyncOperation op = new AsyncOperation { scene = sceneName };
			StandIn.Runtime.QueueLoad(op);
			return op;
		}
	}
}
