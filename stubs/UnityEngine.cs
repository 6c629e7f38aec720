// Stand-in for the Unity engine (Unity 4 API), which does not run here and is not rebuilt:
// only the members that src/ and the example call. The host (the example) builds the scenes
// and plays frames and input through the static class Engine at the end of this file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Anything but a GameObject throws InvalidCastException here, and only the object's
			// own components are copied, not its children; Unity clones any Object, and a
			// GameObject with its whole hierarchy.
			var source = (GameObject)original;
			var copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
			copy.transform.localScale = source.transform.localScale;
			foreach (var component in source.components.Where(c => !(c is Transform)))
			{
				// Every field is copied as it stands, including the awoken and started flags, so a
				// clone of a woken behaviour gets no Awake or Start here, unlike in Unity.
				var clone = component.Clone();
				clone.gameObject = copy;
				copy.components.Add(clone);
			}
			copy.transform.position = position;
			copy.transform.localEulerAngles = rotation.euler;
			if (source.activeSelf) copy.Enable();
			else copy.SetActive(false);
			return copy;
		}

		public static void Destroy(Object obj, float seconds = 0)
		{
			Engine.destroying.Add((obj, Time.time + seconds));
		}
	}

	public class GameObject : Object
	{
		internal static List<GameObject> scene = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public bool activeSelf { get; private set; }
		public Transform transform { get; }

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			components.Add(transform);
			scene.Add(this);
			activeSelf = true;
		}

		public GameObject gameObject => this;
		public AudioSource audio => GetComponent<AudioSource>();
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			if (activeInHierarchy) Engine.Enable(component);
			return component;
		}

		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
		public T[] GetComponents<T>() where T : Component => components.OfType<T>().ToArray();

		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			activeSelf = value;
			if (!was && activeInHierarchy) Enable();
		}

		// Awake (the first time) and OnEnable for this object and its descendants that are now active.
		internal void Enable()
		{
			foreach (var o in Tree().Where(o => o.activeInHierarchy).ToList())
				foreach (var component in o.components.ToList()) Engine.Enable(component);
		}

		internal IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Tree()));

		/// <summary>
		/// A message that no method takes is dropped silently here; Unity's SendMessage logs an
		/// error by default when nothing receives it.
		/// </summary>
		public void SendMessage(string methodName, object value = null)
		{
			if (!activeInHierarchy) return;
			foreach (var behaviour in GetComponents<MonoBehaviour>()) behaviour.Send(methodName, value);
		}

		public static GameObject Find(string name) => scene.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
		/// <summary>
		/// A tag is matched as a plain string, so an undefined tag gives null here, where Unity
		/// throws.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
		public static GameObject[] FindGameObjectsWithTag(string tag) => scene.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public override string name => gameObject.name;
		public Rigidbody rigidbody => GetComponent<Rigidbody>();
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
		public T[] GetComponentsInChildren<T>() where T : Component =>
			gameObject.Tree().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
		internal Component Clone() => (Component)MemberwiseClone();
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, started;

		// Unity's messages reach private methods too; an exception is printed and the game goes on.
		internal void Send(string message, object value = null)
		{
			var method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null) return;
			try { method.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value }); }
			catch (TargetInvocationException e) { Debug.Log(e.InnerException); }
		}
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition, localEulerAngles, localScale = new Vector3(1, 1, 1);

		// Keeps the world position, as Unity does.
		public Transform parent
		{
			get => parentTransform;
			set
			{
				var world = position;
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
				position = world;
			}
		}

		public Vector3 position
		{
			// Only adds the parents' positions and ignores their rotation and scale, which Unity
			// applies.
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}

		public Vector3 eulerAngles => parent == null ? localEulerAngles : parent.eulerAngles + localEulerAngles;
		public Quaternion rotation => new Quaternion { euler = eulerAngles };
		public Transform root => parent == null ? this : parent.root;
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		public Transform FindChild(string name) => children.FirstOrDefault(c => c.name == name);
		public void Rotate(float x, float y, float z) => localEulerAngles += new Vector3(x, y, z);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero => new Vector3(0, 0, 0);
		public static Vector3 down => new Vector3(0, -1, 0);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
		public override string ToString() => FormattableString.Invariant($"({x:0.##}, {y:0.##}, {z:0.##})");
	}

	public struct Quaternion
	{
		internal Vector3 euler;
		public static Quaternion identity => new Quaternion();
	}

	public struct Color
	{
		public float r, g, b, a;
		public static Color magenta => new Color { r = 1, b = 1, a = 1 };
	}

	public static class Mathf
	{
		public static int Abs(int value) => Math.Abs(value);
		public static float Abs(float value) => Math.Abs(value);
		public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		// No renderer here: draws nothing.
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public static class Time
	{
		/// <summary>
		/// A fixed sixtieth of a second every frame, where Unity measures the real frame time.
		/// </summary>
		public static float deltaTime => 1f / 60;
		public static float time { get; internal set; }
	}

	// Orthographic and looking along +z: one screen pixel is one world unit, the screen's origin on the camera.
	public class Camera : Component
	{
		public Vector3 WorldToScreenPoint(Vector3 position) => position - transform.position;
		public Vector3 ScreenToWorldPoint(Vector3 position) => position + transform.position;
		public Ray ScreenPointToRay(Vector3 position) => new Ray { origin = ScreenToWorldPoint(new Vector3(position.x, position.y, 0)) };
	}

	public struct Ray { public Vector3 origin; }

	public struct RaycastHit { public Collider collider; }

	/// <summary>
	/// Only BoxCollider is ever hit, and hits come sorted; Unity's RaycastAll also hits other kinds
	/// of collider and returns hits in no set order.
	/// </summary>
	public static class Physics
	{
		// Every enabled box on an active object that the ray (along +z) passes through, nearest first.
		public static RaycastHit[] RaycastAll(Ray ray) => GameObject.scene.Where(o => o.activeInHierarchy)
			.SelectMany(o => o.GetComponents<BoxCollider>()).Where(b => b.enabled && b.Under(ray.origin))
			.OrderBy(b => b.transform.position.z - b.size.z / 2).Select(b => new RaycastHit { collider = b }).ToArray();
	}

	public class Collider : Component { public bool enabled = true; }

	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);

		internal bool Under(Vector3 origin)
		{
			var center = transform.position;
			return Math.Abs(origin.x - center.x) <= size.x / 2 && Math.Abs(origin.y - center.y) <= size.y / 2 && center.z + size.z / 2 >= origin.z;
		}
	}

	public class MeshCollider : Collider { }
	public class Rigidbody : Component { public float drag; }
	public class AudioSource : Component { public void Play() => Debug.Log("Sound plays: " + name); }
	public class Sprite : Object { }
	public class SpriteRenderer : Component { public Sprite sprite; }
	public class TextMesh : Component { public string text; }
	public struct Touch { }
	public class ExecuteInEditMode : Attribute { }
	public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

	public enum KeyCode { Escape = 27 }

	// What the host set for the current frame.
	public static class Input
	{
		public static Vector3 mousePosition { get; internal set; }
		internal static bool buttonUp;
		internal static KeyCode? keyUp;
		public static bool GetMouseButtonUp(int button) => button == 0 && buttonUp;
		public static bool GetKeyUp(KeyCode key) => keyUp == key;
	}

	// A plain text file of key=value lines; its path is the setting PLAYERPREFS_FILE, else PlayerPrefs.txt
	// in the working directory. The first read after the path changes loads it.
	public static class PlayerPrefs
	{
		static string loadedFrom;
		static Dictionary<string, string> prefs;
		static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "PlayerPrefs.txt";

		static Dictionary<string, string> Prefs
		{
			get
			{
				if (loadedFrom != FilePath)
				{
					loadedFrom = FilePath;
					prefs = File.Exists(loadedFrom) ? File.ReadAllLines(loadedFrom).Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
				}
				return prefs;
			}
		}

		public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out var v) && int.TryParse(v, out var i) ? i : defaultValue;
		public static void SetInt(string key, int value) => Prefs[key] = value.ToString();
		public static void SetString(string key, string value) => Prefs[key] = value;
		public static void Save() => File.WriteAllLines(FilePath, Prefs.Select(p => p.Key + "=" + p.Value));
	}

	public enum RuntimePlatform { Android = 11, LinuxPlayer = 13 }
	public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
		public static void LoadLevel(string name) => Engine.pendingLevel = name;
		// No phone here: prints the URL that the phone would open.
		public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
		public static NetworkReachability internetReachability =>
			NetworkInterface.GetIsNetworkAvailable() ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
	}

	public static class Resources
	{
		/// <summary>
		/// Only a Sprite whose png lies in a Resources folder beside the program is found, as a
		/// bare named Sprite; any other type gives null, while Unity loads any asset type from
		/// Resources.
		/// </summary>
		public static Object Load(string path, Type systemTypeInstance) =>
			systemTypeInstance == typeof(Sprite) && File.Exists(Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png")) ? new Sprite { name = path } : null;
	}

	// The Android player's Java side is not here: each call prints the Java call it stands for.
	public class AndroidJavaObject
	{
		protected readonly string className;
		internal AndroidJavaObject(string className) { this.className = className; }
		public void Call(string methodName) => Console.WriteLine($"Java: {className}.{methodName}()");
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }

		public T CallStatic<T>(string methodName) where T : AndroidJavaObject
		{
			Console.WriteLine($"Java: static {className}.{methodName}()");
			// Returns a new wrapper of the same class, not the Java method's result, and the cast
			// throws for any T other than AndroidJavaObject.
			return (T)new AndroidJavaObject(className);
		}
	}

	// The engine's loop, played by the host: scene loads, frames, touches and keys.
	public static class Engine
	{
		public static Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		internal static string pendingLevel;
		internal static List<(Object obj, float at)> destroying = new List<(Object, float)>();
		static bool loading;
		static GameObject held;

		public static IEnumerable<GameObject> Objects => GameObject.scene.ToList();
		public static Camera Camera => GameObject.scene.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

		// The current scene's objects go and the host builds the named one; Awake and OnEnable follow
		// once every object is in place, then Start.
		public static void LoadScene(string name)
		{
			if (!Scenes.TryGetValue(name, out var build))
			{
				Console.WriteLine($"Level '{name}' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			GameObject.scene.Clear();
			held = null;
			loading = true;
			build();
			loading = false;
			foreach (var root in GameObject.scene.Where(o => o.transform.parent == null && o.activeSelf).ToList()) root.Enable();
			Starts();
		}

		public static GameObject Prefab(GameObject asset)
		{
			GameObject.scene.Remove(asset);
			return asset;
		}

		internal static void Enable(Component component)
		{
			if (loading || !(component is MonoBehaviour behaviour)) return;
			if (!behaviour.awoken)
			{
				behaviour.awoken = true;
				behaviour.Send("Awake");
			}
			behaviour.Send("OnEnable");
		}

		static List<MonoBehaviour> Behaviours() => GameObject.scene.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList();
		static bool Live(MonoBehaviour b) => b.gameObject.activeInHierarchy && GameObject.scene.Contains(b.gameObject) && b.gameObject.components.Contains(b);

		static void Starts()
		{
			foreach (var b in Behaviours().Where(b => !b.started))
				if (Live(b))
				{
					b.started = true;
					b.Send("Start");
				}
		}

		public static void Frame()
		{
			Time.time += Time.deltaTime;
			Starts();
			foreach (var b in Behaviours()) if (Live(b)) b.Send("Update");
			Input.buttonUp = false;
			Input.keyUp = null;
			foreach (var due in destroying.Where(d => d.at <= Time.time).ToList())
			{
				destroying.Remove(due);
				if (due.obj is Component c) c.gameObject.components.Remove(c);
				else if (due.obj is GameObject g)
				{
					g.transform.parent = null;
					GameObject.scene.RemoveAll(g.Tree().Contains);
				}
			}
			if (pendingLevel == null) return;
			var level = pendingLevel;
			pendingLevel = null;
			LoadScene(level);
		}

		// A touch: OnMouseDown to the nearest collider under the pointer, OnMouseDrag to it while it moves, OnMouseUp on release.
		public static void Press(Vector3 screen)
		{
			Input.mousePosition = screen;
			held = Physics.RaycastAll(Camera.ScreenPointToRay(screen)).Select(h => h.collider.gameObject).FirstOrDefault();
			held?.SendMessage("OnMouseDown");
		}

		public static void Move(Vector3 screen)
		{
			Input.mousePosition = screen;
			held?.SendMessage("OnMouseDrag");
		}

		public static void Release()
		{
			Input.buttonUp = true;
			held?.SendMessage("OnMouseUp");
			held = null;
		}

		public static void KeyUp(KeyCode key) => Input.keyUp = key;

		public static void Quit()
		{
			foreach (var b in Behaviours()) b.Send("OnApplicationQuit");
			PlayerPrefs.Save();
		}
	}
}
