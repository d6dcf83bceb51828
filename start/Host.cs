/*
 * Runs the game inside the test process and drives it with typed commands. Boot clears static
 * state in two assemblies, fixes the culture and data folder, resets Runtime, registers the
 * scenes, loads "first" and runs one frame. Execute acts on the objects those scenes create. It
 * splits a command, finds the target objects by path, sends UI events or input, then advances a
 * frame. Argument and format errors come back as "error:" lines in the returned text instead of
 * being thrown.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.StandIn;

namespace Start
{
	/// <summary>Unity's part: the data folder, the first scene, the frame loop and the typed commands.</summary>
	public static class Host
	{
		/// <summary>Starts the game afresh, as a new start of the program does, with its data in dataFolder.</summary>
		public static void Boot(string dataFolder)
		{
			// Both the game's assembly and the runtime's are cleared before Runtime.Reset, so no
			// state from an earlier boot carries over.
			foreach (Assembly a in new[] { typeof(ObbFirstLoadScene).Assembly, typeof(Runtime).Assembly }) ResetStatics(a);
			// With the invariant culture, need.ToString("N0") in Scenes gives "1,000" on any
			// machine.
			CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			Application.persistentDataPath = Path.GetFullPath(dataFolder);
			Runtime.Reset();
			Scenes.Register();
			Runtime.LoadScene("first");
			Runtime.Frame();
		}

		// A new process starts with fresh static fields: tests boot many times in one process.
		static unsafe void ResetStatics(Assembly assembly)
		{
			foreach (Type t in assembly.GetTypes())
			{
				// Open generic types, enums and interfaces are skipped, since their static fields
				// can't be set or re-initialized this way.
				if (t.ContainsGenericParameters || t.IsEnum || t.IsInterface) continue;
				// Constants and readonly fields are left alone; every other static field gets its
				// default (a zeroed struct or null) before the type initializer runs again.
				foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
				// the static constructor runs again (reflection's Invoke would not run it a second time)
				if (t.TypeInitializer != null) ((delegate*<void>)t.TypeInitializer.MethodHandle.GetFunctionPointer())();
			}
		}

		/// <summary>Runs one typed command and returns what it prints.</summary>
		public static string Execute(string line)
		{
			// Splitting into at most four pieces keeps the rest whole: "send A/B SetText hello
			// world" gives the fourth word "hello world".
			string[] words = line.Trim().Split(new[] { ' ' }, 4, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) return "";
			StringBuilder output = new StringBuilder();
			try
			{
				switch (words[0])
				{
					case "click":
						GameObject go = Active(Arg(words, 1));
						Collider collider = go.GetComponent<Collider>();
						// Objects with no collider at all can still be clicked.
						if (collider != null && !collider.enabled) throw new ArgumentException(words[1] + " can't be clicked: its collider is off");
						// A press, a release and then a click, in the order a real tap sends them.
						UICamera.Notify(go, "OnPress", true);
						UICamera.Notify(go, "OnPress", false);
						UICamera.Notify(go, "OnClick", null);
						Runtime.Frame();
						break;
					case "send":
						GameObject target = Active(Arg(words, 1));
						string method = Arg(words, 2);
						// Takes the first component whose type has any public method of that name,
						// inherited ones included.
						Component receiver = target.GetComponents<Component>().FirstOrDefault(c => c.GetType().GetMethods().Any(m => m.Name == method));
						if (receiver == null) throw new ArgumentException("no method " + method + " on " + words[1]);
						Runtime.Call(receiver, method, words.Length > 3 ? words[3] : null);
						Runtime.Frame();
						break;
					case "input":
						// Split into three pieces so the typed text keeps its spaces: "input X/Y
						// hello there" sets the value "hello there". With no text given, the value
						// is set to "".
						string[] parts = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
						Component field = Active(Arg(parts, 1)).GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == "UIInput");
						if (field == null) throw new ArgumentException("no input field at " + parts[1]);
						field.GetType().GetProperty("value").SetValue(field, parts.Length > 2 ? parts[2] : "");
						Runtime.Call(field, "Submit", null);
						Runtime.Frame();
						break;
					case "tap":
						// Matches by object name, not by path, and takes the first active match.
						GameObject hit = Runtime.SceneObjects.FirstOrDefault(g => g.name == Arg(words, 1) && g.activeInHierarchy);
						if (hit == null) throw new ArgumentException("nothing named " + Arg(words, 1));
						Input.Tap(hit);
						Runtime.Frame();
						break;
					case "swipe":
						// a press on the first object, a drag to the second's place on the screen and the release there
						GameObject from = Active(Arg(words, 1));
						Vector3 start = Camera.main.WorldToScreenPoint(from.transform.position);
						Vector3 end = Camera.main.WorldToScreenPoint(Active(Arg(words, 2)).transform.position);
						Input.Point(start);
						UICamera.Notify(from, "OnPress", true);
						Input.Point(end);
						// The drag delta is end minus start, with the depth dropped by the cast to
						// Vector2.
						UICamera.Notify(from, "OnDrag", (Vector2)(end - start));
						UICamera.Notify(from, "OnPress", false);
						Input.Point(null);
						Runtime.Frame();
						break;
					case "wait":
						// A bad number such as "1,5" throws FormatException, which comes back as
						// an error line.
						Runtime.Run(float.Parse(Arg(words, 1), CultureInfo.InvariantCulture));
						break;
					case "show":
						foreach (UILabel label in Labels(words.Length > 1 ? words[1] : null))
							output.AppendLine(Runtime.PathOf(label.gameObject) + ": " + label.text);
						break;
					default:
						throw new ArgumentException("unknown command " + words[0]);
				}
			}
			catch (Exception e) when (e is ArgumentException || e is FormatException)
			{
				output.AppendLine("error: " + e.Message);
			}
			return output.ToString();
		}

		static string Arg(string[] words, int i)
		{
			if (words.Length <= i) throw new ArgumentException("missing argument to " + words[0]);
			return words[i];
		}

		static GameObject Active(string path)
		{
			GameObject go = Runtime.Find(path, true);
			if (go == null) throw new ArgumentException("no object " + path);
			// Inactive objects are rejected even when found, as they could not receive input.
			if (!go.activeInHierarchy) throw new ArgumentException(path + " is not active");
			return go;
		}

		static UILabel[] Labels(string path)
		{
			// Only enabled labels with non-empty text are kept; with no path, every active root
			// object is searched.
			if (path != null) return Active(path).GetComponentsInChildren<UILabel>().Where(l => l.enabled && l.text != "").ToArray();
			return Runtime.SceneObjects.Where(g => g.transform.parent == null && g.activeInHierarchy)
				.SelectMany(g => g.GetComponentsInChildren<UILabel>()).Where(l => l.enabled && l.text != "").ToArray();
		}
	}
}
