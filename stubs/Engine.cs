// Stand-in for the engine (Unity 4's UnityEngine), which these machines lack: the player loop that
// sends the scripts their messages, the scene list, time, screen, input, logging, saved values and
// resources. Engine is the host's side, which the example (the start) drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<KeyValuePair<MonoBehaviour, IEnumerator>> routines = new List<KeyValuePair<MonoBehaviour, IEnumerator>>();
		static readonly Dictionary<IEnumerator, float> resumeAt = new Dictionary<IEnumerator, float>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static bool building;
		static int pendingLevel = -1;

		/// <summary>The build's scenes in order, each a name and the builder that lays it out.</summary>
		public static readonly List<KeyValuePair<string, Action>> Scenes = new List<KeyValuePair<string, Action>>();
		public static bool IsEditor;

		internal static readonly List<Touch> touches = new List<Touch>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static bool mouseDown;
		internal static Vector3 mousePosition;
		internal static string typed;
		internal static float realTime;

		/// <summary>Next frame: mouse button 0 goes down at this GUI point (y from the top).</summary>
		public static void Click(float x, float y)
		{
			mouseDown = true;
			mousePosition = new Vector3(x, Screen.height - y, 0);
		}

		public static void AddTouch(Touch touch) { touches.Add(touch); }
		public static void PressKey(KeyCode key) { keys.Add(key); }
		public static void SetAxis(string name, float value) { axes[name] = value; }
		public static void Type(string text) { typed = text; }

		public static GameObject[] SceneObjects { get { return objects.ToArray(); } }
		public static GameObject[] ActiveObjects { get { return objects.Where(go => go.activeInHierarchy).ToArray(); } }
		public static List<GuiCall> GuiCalls { get { return GUI.calls; } }

		/// <summary>Keeps a GameObject out of the scene: it gets no messages and outlives scene loads.</summary>
		public static GameObject MakePrefab(GameObject go)
		{
			go.prefab = true;
			objects.Remove(go);
			foreach (Transform child in go.transform.children)
				MakePrefab(child.gameObject);
			return go;
		}

		/// <summary>Swaps the scene at once: each object not kept is destroyed, the recorded GUI calls are cleared and the scene's builder runs.</summary>
		public static void LoadLevel(int index)
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.transform.root.gameObject.kept)
					Remove(go);
			behaviours.RemoveAll(b => b.destroyed);
			Application.loadedLevel = index;
			GUI.calls.Clear();
			Console.WriteLine("scene " + index + " " + Scenes[index].Key);
			building = true;
			try
			{
				Scenes[index].Value();
			}
			finally
			{
				building = false;
			}
			foreach (GameObject go in objects.ToArray())
				Wake(go);
		}

		internal static void RequestLevel(int index)
		{
			pendingLevel = index;
		}

		public static void Frame()
		{
			// Every frame lasts a fixed 0.02 s of game time times timeScale, whereas Unity uses
			// the real time the frame took.
			Time.deltaTime = 0.02f * Time.timeScale;
			Time.time += Time.deltaTime;
			realTime += 0.02f;
			Network.Poll();
			foreach (GameObject go in ActiveObjects)
			{
				Rigidbody body = go.rigidbody;
				if (body)
					go.transform.position += body.velocity * Time.deltaTime;
			}
			foreach (MonoBehaviour b in Live())
				if (!b.started && Alive(b))
				{
					b.started = true;
					Send(b, "Start", null);
				}
			Broadcast("Update");
			foreach (KeyValuePair<MonoBehaviour, IEnumerator> r in routines.ToArray())
				if (!Alive(r.Key))
				{
					routines.Remove(r);
					resumeAt.Remove(r.Value);
				}
				else if (Time.time >= resumeAt[r.Value])
					Step(r.Key, r.Value);
			Broadcast("LateUpdate");
			GUI.BeginFrame();
			Broadcast("OnGUI");
			GUI.DrawElements();
			touches.Clear();
			keys.Clear();
			mouseDown = false;
			foreach (Object o in destroyQueue.ToArray())
			{
				if (o is GameObject)
					Remove((GameObject)o);
				else
				{
					o.destroyed = true;
					((Component)o).gameObject.components.Remove((Component)o);
				}
			}
			destroyQueue.Clear();
			behaviours.RemoveAll(b => b.destroyed);
			if (pendingLevel >= 0)
			{
				int index = pendingLevel;
				pendingLevel = -1;
				LoadLevel(index);
			}
		}

		static void Remove(GameObject go)
		{
			foreach (Transform child in go.transform.children.ToArray())
				Remove(child.gameObject);
			go.destroyed = true;
			foreach (Component c in go.components)
				c.destroyed = true;
			go.transform.parent = null;
			objects.Remove(go);
		}

		static bool Alive(MonoBehaviour b)
		{
			return !b.destroyed && !b.gameObject.prefab && b.gameObject.activeInHierarchy;
		}

		static MonoBehaviour[] Live()
		{
			return behaviours.Where(b => b.awoken && Alive(b)).ToArray();
		}

		internal static void Broadcast(string message)
		{
			foreach (MonoBehaviour b in Live())
				if (b.started && Alive(b))
					Send(b, message, null);
		}

		/// <summary>Awake, for the scripts of this object and its children that are active and not yet awake.</summary>
		internal static void Wake(GameObject go)
		{
			if (building || !go.activeInHierarchy || go.prefab)
				return;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null && !b.awoken)
				{
					b.awoken = true;
					Send(b, "Awake", null);
				}
			}
			foreach (Transform child in go.transform.children.ToArray())
				Wake(child.gameObject);
		}

		/// <summary>
		/// Calls a message found by name on a private, protected or public method along the class
		/// chain. An exception is printed, as the engine's console does, and play goes on.
		/// </summary>
		internal static bool Send(MonoBehaviour b, string message, object arg)
		{
			string key = b.GetType().FullName + "." + message;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type t = b.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == message);
				methods[key] = m;
			}
			if (m == null)
				return false;
			try
			{
				object result = m.Invoke(b, m.GetParameters().Length == 0 ? null : new object[] { arg });
				if (result is IEnumerator)
					StartCoroutine(b, (IEnumerator)result);
			}
			catch (TargetInvocationException e)
			{
				Exception inner = e.InnerException;
				string where = (inner.StackTrace ?? "").Split('\n')[0].Trim();
				Console.WriteLine(inner.GetType().Name + ": " + inner.Message + " " + where);
			}
			return true;
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			routines.Add(new KeyValuePair<MonoBehaviour, IEnumerator>(owner, routine));
			Step(owner, routine);
		}

		static void Step(MonoBehaviour owner, IEnumerator routine)
		{
			if (!routine.MoveNext())
			{
				routines.RemoveAll(r => r.Value == routine);
				resumeAt.Remove(routine);
				return;
			}
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			resumeAt[routine] = Time.time + (wait == null ? 0 : wait.seconds);
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime { get; internal set; }
		/// <summary>
		/// Returns deltaTime unchanged; Unity smooths it over recent frames.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float time { get; internal set; }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 1280 by 720, where Unity reports the actual screen or window size.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static int sleepTimeout { get; set; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public enum RuntimePlatform
	{
		IPhonePlayer = 8,
		LinuxPlayer = 13
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static int levelCount { get { return Engine.Scenes.Count; } }
		public static bool isEditor { get { return Engine.IsEditor; } }
		/// <summary>
		/// Always LinuxPlayer here, so code that checks for IPhonePlayer takes its other branch.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }

		/// <summary>
		/// Always false in this stub.
		/// </summary>
		public static bool HasProLicense() { return false; }

		/// <summary>The scene is swapped at the end of the frame.</summary>
		public static void LoadLevel(int index) { Engine.RequestLevel(index); }
		/// <summary>
		/// A name not in the list gives -1, which Engine takes as no pending level, so nothing
		/// loads and nothing is logged; Unity logs an error.
		/// </summary>
		public static void LoadLevel(string name) { Engine.RequestLevel(Engine.Scenes.FindIndex(s => s.Key == name)); }
		/// <summary>
		/// Returns nothing and swaps at the end of the frame like LoadLevel; Unity returns an
		/// AsyncOperation and loads in the background.
		/// </summary>
		public static void LoadLevelAsync(int index) { Engine.RequestLevel(index); }
	}

	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	public enum KeyCode
	{
		Escape = 27
	}

	public struct Touch
	{
		public Touch(int fingerId, TouchPhase phase, Vector2 position, Vector2 deltaPosition) : this()
		{
			this.fingerId = fingerId;
			this.phase = phase;
			this.position = position;
			this.deltaPosition = deltaPosition;
		}

		public int fingerId { get; private set; }
		public TouchPhase phase { get; private set; }
		public Vector2 position { get; private set; }
		public Vector2 deltaPosition { get; private set; }
	}

	public static class Input
	{
		public static Touch[] touches { get { return Engine.touches.ToArray(); } }
		public static int touchCount { get { return Engine.touches.Count; } }
		public static bool multiTouchEnabled { get; set; }
		/// <summary>While a touch is down, the first touch's position, as the engine simulates the mouse from touches.</summary>
		public static Vector3 mousePosition { get { return Engine.touches.Count > 0 ? (Vector3)Engine.touches[0].position : Engine.mousePosition; } }

		public static float GetAxis(string name)
		{
			float value;
			Engine.axes.TryGetValue(name, out value);
			return value;
		}

		public static bool GetMouseButton(int button) { return button == 0 && Engine.mouseDown; }
		/// <summary>
		/// Both mouse calls read one flag that lasts only the frame after a click, so
		/// GetMouseButton is never true for a held button as it is in Unity.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && Engine.mouseDown; }
		public static bool GetKeyDown(KeyCode key) { return Engine.keys.Contains(key); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
	}

	public static class Handheld
	{
		public static void Vibrate() { Console.WriteLine("Handheld.Vibrate"); }
	}

	/// <summary>Kept in a file in the working directory, so the values outlast a restart once saved.</summary>
	public static class PlayerPrefs
	{
		const string FileName = "PlayerPrefs.txt";
		static Dictionary<string, int> values;

		static Dictionary<string, int> Values
		{
			get
			{
				if (values == null)
					values = File.Exists(FileName) ? File.ReadAllLines(FileName).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => int.Parse(p[1])) : new Dictionary<string, int>();
				return values;
			}
		}

		public static int GetInt(string key) { return GetInt(key, 0); }

		public static int GetInt(string key, int defaultValue)
		{
			int value;
			return Values.TryGetValue(key, out value) ? value : defaultValue;
		}

		public static void SetInt(string key, int value) { Values[key] = value; }
		public static void Save() { File.WriteAllLines(FileName, Values.Select(p => p.Key + "\t" + p.Value)); }
	}

	/// <summary>Reads the game's Resources folder as copied beside the built program.</summary>
	public static class Resources
	{
		static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		public static Object Load(string path)
		{
			string dir = Path.GetDirectoryName(Path.Combine(Root, path));
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			return file == null ? null : Asset(file);
		}

		public static Object[] LoadAll(string path)
		{
			string dir = Path.Combine(Root, path);
			if (!Directory.Exists(dir))
				return new Object[0];
			return Directory.GetFiles(dir).OrderBy(f => f).Select(Asset).Where(a => a != null).ToArray();
		}

		/// <summary>
		/// Does nothing here; Unity unloads assets that are no longer referenced.
		/// </summary>
		public static void UnloadUnusedAssets() { }

		static Object Asset(string file)
		{
			Object asset;
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
				case ".txt": asset = new TextAsset(File.ReadAllText(file)); break;
				case ".png": asset = new Texture2D(0, 0); break;
				case ".wav": asset = new AudioClip(WavLength(File.ReadAllBytes(file))); break;
				default: return null;
			}
			asset.name = Path.GetFileNameWithoutExtension(file);
			return asset;
		}

		/// <summary>Seconds of sound: the data chunk's size over the header's bytes per second.</summary>
		static float WavLength(byte[] wav)
		{
			int byteRate = BitConverter.ToInt32(wav, 28);
			for (int i = 12; i + 8 <= wav.Length; i += 8 + BitConverter.ToInt32(wav, i + 4))
				if (wav[i] == 'd' && wav[i + 1] == 'a' && wav[i + 2] == 't' && wav[i + 3] == 'a')
					return (float)BitConverter.ToInt32(wav, i + 4) / byteRate;
			return 0;
		}
	}
}
