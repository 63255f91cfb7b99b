// The start: plays the engine's part. It builds scene SCENE (its number or name), then reads commands
// from standard input, one a line, until the input ends, and saves PlayerPrefs then.
//   dotnet run --project example -- [--editor] SCENE
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using UnityEngine;

/// <summary>
/// Each command acts on the one Engine state in the order typed, and game time moves only under the
/// frames and wait commands, the only ones here that call Engine.Frame.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		// Invariant culture makes float.Parse read 0.5 with a dot and Format print dots whatever
		// the machine's locale; setting the default as well covers threads started later.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Engine.IsEditor = args.Contains("--editor");
		Scenes.Register();
		// The scene is the last argument other than --editor; with none it is null, which passes
		// neither test below, so the usage is printed.
		string scene = args.LastOrDefault(a => a != "--editor");
		int index;
		// A number picks by build index and anything else by name, so 2 and Race load the same
		// scene; an unknown name gives -1.
		if (!int.TryParse(scene, out index))
			index = Engine.Scenes.FindIndex(s => s.Key == scene);
		if (index < 0 || index >= Engine.Scenes.Count)
		{
			Console.WriteLine("usage: example [--editor] SCENE, one of: " + string.Join(", ", Engine.Scenes.Select((s, i) => i + " " + s.Key)));
			return 1;
		}
		// The builder runs and Awake is sent at once, but Start waits for the first Engine.Frame.
		Engine.LoadLevel(index);
		string line;
		while ((line = Console.ReadLine()) != null)
			Run(line);
		// Values are saved only when input ends, so anything set with SetInt is lost if the
		// process is killed first.
		PlayerPrefs.Save();
		return 0;
	}

	/// <summary>Runs one typed command. Object names with spaces are quoted.</summary>
	public static void Run(string line)
	{
		// A quoted run becomes one word without its quotes, any other run of non-spaces is a word:
		// send "Bot 1" ReturnToNavPoint gives send, Bot 1 and ReturnToNavPoint.
		List<string> w = Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Cast<Match>().Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToList();
		if (w.Count == 0)
			return;
		// A missing word throws ArgumentOutOfRangeException from the list, which is an
		// ArgumentException, and an unknown enum name throws ArgumentException, so both print a
		// cannot line; other exceptions are not caught here.
		try
		{
			switch (w[0])
			{
				case "frames":
					// Each frame adds 0.02 times the time scale to game time; a count of zero or
					// less runs no frame.
					for (int i = int.Parse(w[1]); i > 0; i--)
						Engine.Frame();
					break;
				case "wait":
					Stopwatch clock = Stopwatch.StartNew();
					// Frames run against real time with a 20 ms sleep after each, so wait 1 gives
					// at most about 50 frames, fewer when frames are slow.
					while (clock.Elapsed.TotalSeconds < float.Parse(w[1]))
					{
						Engine.Frame();
						Thread.Sleep(20);
					}
					break;
				case "click":
					// x and y are GUI coordinates with y counted from the top; Engine.Click flips
					// y for the mouse position.
					Engine.Click(float.Parse(w[1]), float.Parse(w[2]));
					break;
				case "touch":
					// The move is read only when both DX and DY follow X Y, as in touch 0 Moved
					// 640 360 10 0; a lone DX leaves it zero.
					Vector2 move = w.Count > 6 ? new Vector2(float.Parse(w[5]), float.Parse(w[6])) : Vector2.zero;
					Engine.AddTouch(new Touch(int.Parse(w[1]), (TouchPhase)Enum.Parse(typeof(TouchPhase), w[2]), new Vector2(float.Parse(w[3]), float.Parse(w[4])), move));
					break;
				case "key":
					Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1]));
					break;
				case "axis":
					Engine.SetAxis(w[1], float.Parse(w[2]));
					break;
				case "type":
					// The raw text after the first occurrence of type is used, so spaces and
					// quotes that the word split would drop survive.
					Engine.Type(line.Substring(line.IndexOf("type") + 4).Trim());
					break;
				case "send":
					// The optional argument is always passed as a string.
					Find(w[1]).SendMessage(w[2], w.Count > 3 ? w[3] : null);
					break;
				case "trigger":
					Find(w[1]).SendMessage("OnTriggerEnter", Find(w[2]).GetComponent<Collider>());
					break;
				case "collide":
					// The collision carries the second object's collider and a single contact at
					// that object's position.
					Find(w[1]).SendMessage("OnCollisionEnter", new Collision(Find(w[2]).GetComponent<Collider>(), Find(w[2]).transform.position));
					break;
				case "add":
					// The name is looked up without a namespace, first in the game scripts'
					// assembly and then in the engine's, and must be a Component: add Bot CarAI
					// makes an object Bot with a CarAI.
					Type type = new[] { typeof(CarPlayer), typeof(GameObject) }.Select(t => t.Assembly.GetType(w[2])).FirstOrDefault(t => t != null && typeof(Component).IsAssignableFrom(t));
					if (type == null)
						throw new ArgumentException("no component " + w[2]);
					new GameObject(w[1]).AddComponent(type);
					break;
				case "show":
					// Prints the loaded scene and the GUI calls that Engine has recorded.
					Console.WriteLine("scene " + Application.loadedLevel + " " + Engine.Scenes[Application.loadedLevel].Key);
					foreach (GuiCall call in Engine.GuiCalls)
						Console.WriteLine("  " + call);
					break;
				case "objects":
					foreach (GameObject go in Engine.ActiveObjects)
						Console.WriteLine(go.name);
					break;
				case "inspect":
					Inspect(Find(w[1]));
					break;
				default:
					Console.WriteLine("unknown command " + w[0]);
					break;
			}
		}
		catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException || e is KeyNotFoundException)
		{
			Console.WriteLine("cannot " + line + ": " + e.Message);
		}
	}

	static GameObject Find(string name)
	{
		// Every scene object is searched, inactive ones too; with duplicate names the first in
		// Engine's list wins.
		GameObject go = Engine.SceneObjects.FirstOrDefault(o => o.name == name);
		if (go == null)
			throw new KeyNotFoundException("no object " + name);
		return go;
	}

	/// <summary>Its place and state, then each component with its public fields and properties, static ones too.</summary>
	static void Inspect(GameObject go)
	{
		Console.WriteLine(go.name + " position " + go.transform.position + " euler " + go.transform.eulerAngles + " active " + go.activeInHierarchy);
		foreach (Component c in go.GetComponents<Component>())
		{
			if (c is Transform)
				continue;
			Console.WriteLine("  " + c.GetType().Name);
			BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
			foreach (MemberInfo m in c.GetType().GetFields(flags).Cast<MemberInfo>().Concat(c.GetType().GetProperties(flags)))
			{
				PropertyInfo p = m as PropertyInfo;
				// Skips the members every component inherits from the engine's Component and
				// Object, and indexers, which GetValue cannot read without an index.
				if (m.DeclaringType.Assembly == typeof(GameObject).Assembly && (m.DeclaringType == typeof(Component) || m.DeclaringType == typeof(UnityEngine.Object)) || p != null && p.GetIndexParameters().Length > 0)
					continue;
				string value;
				try
				{
					value = Format(p != null ? p.GetValue(c) : ((FieldInfo)m).GetValue(c));
				}
				catch (TargetInvocationException e)
				{
					// A getter that throws shows as its exception's type, such as
					// (NullReferenceException), and the listing goes on.
					value = "(" + e.InnerException.GetType().Name + ")";
				}
				Console.WriteLine("    " + m.Name + ": " + value);
			}
		}
	}

	static string Format(object value)
	{
		// A destroyed engine object converts to false, so it prints as null just like a real null.
		if (value == null || value is UnityEngine.Object && !(UnityEngine.Object)value)
			return "null";
		// At most three decimals with trailing zeros dropped: 0.5f prints 0.5 and 1/3f prints
		// 0.333.
		if (value is float)
			return ((float)value).ToString("0.###");
		// Collections print recursively in brackets; a string is excluded because it is itself a
		// collection of chars.
		if (value is IEnumerable && !(value is string))
			return "[" + string.Join(", ", ((IEnumerable)value).Cast<object>().Select(Format)) + "]";
		return value.ToString();
	}
}
