// A stand-in for the game engine, not the engine: only what src/ calls, plus Host, which steps
// frames, builds scenes by name and clears everything for tests. It draws and plays nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static List<GameObject> objects = new List<GameObject>();
		public static string scene = "";
		internal static string load;
		internal static Action resize;
		internal static double time;
		internal static List<GameObject> doomed = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();

		internal static void send(object o, string message) =>
			o.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(o, null);

		public static void step(float deltaTime, params KeyCode[] keys)
		{
			time += deltaTime;
			Time.deltaTime = deltaTime;
			Input.down = keys;
			// Only each object's own activeSelf is checked here, so a component on an active child
			// of an inactive parent still gets Start and Update, unlike Unity, which updates only
			// objects active in the hierarchy.
			var live = objects.Where(g => g.activeSelf).SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(m => m.enabled).ToList();
			foreach (var m in live.Where(m => !m.started)) {
				m.started = true;
				send(m, "Start");
			}
			foreach (var m in live) send(m, "FixedUpdate");
			foreach (var m in live) send(m, "Update");
			coroutines.RemoveAll(c => c.owner.destroyed);
			foreach (var c in coroutines.ToList()) if (time >= c.resumeAt) c.next();
			foreach (var g in doomed) remove(g);
			doomed.Clear();
			resize?.Invoke();
			resize = null;
			if (load != null) {
				foreach (var g in objects.Where(g => !g.kept).ToList()) remove(g);
				scene = load;
				load = null;
				scenes[scene]();
			}
		}

		public static void clear()
		{
			foreach (var g in objects.ToList()) remove(g);
			doomed.Clear();
			coroutines.Clear();
			scene = "";
			load = null;
			resize = null;
		}

		static void remove(GameObject g)
		{
			foreach (var t in g.transform.children.ToList()) remove(t.gameObject);
			g.transform.parent = null;
			objects.Remove(g);
			g.destroyed = true;
			foreach (var c in g.components) c.destroyed = true;
		}
	}

	public class Object
	{
		public string name;
		internal bool destroyed;

		// A destroyed object compares equal to null, as the engine's objects do.
		public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static void Destroy(GameObject g) => Host.doomed.Add(g);
		public static void DontDestroyOnLoad(Component c) => c.gameObject.kept = true;
	}

	public class GameObject : Object
	{
		public bool activeSelf = true;
		public Transform transform;
		internal bool kept;
		internal List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			Host.objects.Add(this);
			transform = AddComponent<Transform>();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T { gameObject = this };
			components.Add(c);
			if (activeSelf) (c as MonoBehaviour)?.wake();
			return c;
		}

		public void SetActive(bool active)
		{
			bool was = activeSelf;
			activeSelf = active;
			// Only this object's own components wake here, and deactivating calls no OnDisable;
			// Unity also enables the components of active children and calls OnDisable.
			if (active && !was) foreach (var m in components.OfType<MonoBehaviour>().ToList()) m.wake();
		}

		public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();
		public T GetComponentInChildren<T>() where T : class =>
			GetComponent<T>() ?? transform.children.Select(t => t.gameObject.GetComponentInChildren<T>()).FirstOrDefault(c => c != null);
		/// <summary>
		/// This matches on the object's own activeSelf, so an active child of an inactive parent is
		/// found, unlike Unity, which returns only objects active in the hierarchy.
		/// </summary>
		public static GameObject Find(string name) => Host.objects.Find(g => g.activeSelf && g.name == name);
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() where T : class => gameObject.GetComponentInChildren<T>();
	}

	public class Transform : Component
	{
		public Vector3 position, localScale = new Vector3(1, 1, 1);
		internal List<Transform> children = new List<Transform>();
		Transform up;

		public Transform parent {
			get => up;
			set { up?.children.Remove(this); up = value; value?.children.Add(this); }
		}

		public void Translate(Vector3 by) => position = position + by;
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		internal void wake()
		{
			if (!awoken) {
				awoken = true;
				Host.send(this, "Awake");
			}
			Host.send(this, "OnEnable");
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var c = new Coroutine { owner = this, routine = routine };
			Host.coroutines.Add(c);
			c.next();
			return c;
		}

		public void Invoke(string methodName, float time) => StartCoroutine(later(methodName, time));

		IEnumerator later(string methodName, float time)
		{
			yield return new WaitForSeconds(time);
			Host.send(this, methodName);
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal double resumeAt;

		internal void next()
		{
			if (routine.MoveNext()) resumeAt = Host.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0);
			else Host.coroutines.Remove(this);
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class ExecuteInEditMode : Attribute { }

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
		{
			t = Math.Clamp(t, 0f, 1f);
			return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
		}
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
		public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator *(Vector3 v, float f) => new Vector3(v.x * f, v.y * f, v.z * f);
		public static Vector3 operator /(Vector3 v, float f) => new Vector3(v.x / f, v.y / f, v.z / f);
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
	}

	public struct Color
	{
		public float r, g, b;
		public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; }
	}

	public struct Resolution
	{
		public int width, height;
	}

	public static class Screen
	{
		public static int width = 1920, height = 1080;
		public static bool fullScreen;
		public static Resolution[] resolutions = new Resolution[0];
		public static void SetResolution(int width, int height, bool fullscreen) =>
			Host.resize = () => { Screen.width = width; Screen.height = height; fullScreen = fullscreen; };
	}

	public class Camera : Behaviour
	{
		public Rect rect = new Rect(0, 0, 1, 1);
		public float aspect => Screen.width * rect.width / (Screen.height * rect.height);
	}

	public static class Time
	{
		public static float deltaTime;
	}

	/// <summary>
	/// Only six keys exist here, unlike Unity's full key list, so Enum.TryParse accepts just these
	/// names.
	/// </summary>
	public enum KeyCode { A, B, UpArrow, DownArrow, LeftArrow, RightArrow }

	public static class Input
	{
		internal static KeyCode[] down = new KeyCode[0];
		public static bool anyKeyDown => down.Length > 0;
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
	}

	public static class Random
	{
		static System.Random source = new System.Random();
		public static float value => (float)source.NextDouble();
	}

	public static class Mathf
	{
		public static float Abs(float f) => Math.Abs(f);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
	}

	public class Sprite : Object { }
	public class AudioClip : Object { }
	public class BoxCollider2D : Behaviour { }

	public class SpriteRenderer : Behaviour
	{
		public Sprite sprite;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool isPlaying;
		/// <summary>
		/// Play only sets isPlaying, which never returns to false, unlike Unity, where it clears
		/// when the clip ends.
		/// </summary>
		public void Play() => isPlaying = true;
	}
}

namespace UnityEngine.UI
{
	public class CanvasRenderer
	{
		public Color color;
		public void SetColor(Color color) => this.color = color;
	}

	public class Text : Behaviour
	{
		public string text = "";
		public CanvasRenderer canvasRenderer = new CanvasRenderer();
	}

	public class Button : Behaviour
	{
		public Events.UnityEvent onClick = new Events.UnityEvent();
	}

	public class Dropdown : Behaviour
	{
		public int value;
		public List<string> options = new List<string>();
		public void ClearOptions() => options.Clear();
		public void AddOptions(List<string> options) => this.options.AddRange(options);
	}

	public class Toggle : Behaviour
	{
		public bool isOn;
	}

	public class Image : Behaviour { }
}

namespace UnityEngine.EventSystems
{
	public class BaseEventData { }
	public class PointerEventData : BaseEventData { }
	public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
	public interface ISelectHandler { void OnSelect(BaseEventData eventData); }
	public interface IDeselectHandler { void OnDeselect(BaseEventData eventData); }
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name;
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() => new Scene { name = Host.scene };
		public static void LoadScene(string sceneName) => Host.load = sceneName;
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public class UnityEvent
	{
		UnityAction calls;
		public void AddListener(UnityAction call) => calls += call;
		public void Invoke() => calls?.Invoke();
	}
}
