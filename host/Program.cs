// The host: plays Unity's part for one scene. It loads the scene, runs frames in real time and reads typed commands.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;

namespace Host
{
	public static class Program
	{
		const float Frame = 1f / 60f;

		public static int Main(string[] args)
		{
			Console.OutputEncoding = Encoding.UTF8;
			Scenes.Register();
			string scene = args.Length > 0 ? args[0] : "Asteroids";
			if (!EngineLoop.Scenes.ContainsKey(scene))
			{
				Console.WriteLine("Unknown scene " + scene + "; scenes: " + string.Join(", ", EngineLoop.Scenes.Keys));
				return 1;
			}
			SceneManagerLoad(scene);
			BlockingCollection<string> lines = new BlockingCollection<string>();
			Thread reader = new Thread(() =>
			{
				string line;
				while ((line = Console.ReadLine()) != null) lines.Add(line);
				lines.CompleteAdding();
			});
			reader.IsBackground = true;
			reader.Start();
			Console.WriteLine("Scene " + scene + " loaded. Commands: touch Path [n], click Type.Method, type Type.field text, mouse x y, press, release, key K, wait seconds, show, quit");
			float waitUntil = 0f;
			while (!Application.quitRequested)
			{
				DateTime start = DateTime.UtcNow;
				EngineLoop.Step(Frame);
				string cmd;
				if (Time.realtimeSinceStartup >= waitUntil && lines.TryTake(out cmd))
				{
					float wait;
					if (!Run(cmd, out wait)) break;
					waitUntil = Time.realtimeSinceStartup + wait;
				}
				else if (lines.IsCompleted && Time.realtimeSinceStartup >= waitUntil) break;
				int left = (int)(Frame * 1000 - (DateTime.UtcNow - start).TotalMilliseconds);
				if (left > 0) Thread.Sleep(left);
			}
			return 0;
		}

		static void SceneManagerLoad(string scene) { UnityEngine.SceneManagement.SceneManager.LoadScene(scene); }

		// Runs one typed command; false ends the program.
		public static bool Run(string line, out float wait)
		{
			wait = 0f;
			string[] w = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) return true;
			try
			{
				switch (w[0])
				{
					case "quit": return false;
					case "mouse": Input.SetMousePosition(Number(w[1]), Number(w[2])); break;
					case "press": Input.SetKey(KeyCode.Mouse0, true); break;
					case "release": Input.SetKey(KeyCode.Mouse0, false); break;
					case "key": Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true), true); break;
					case "wait": wait = Number(w[1]); break;
					case "show": Show(); break;
					case "click": Click(w[1], w.Length > 2 ? w[2].Split(' ') : new string[0]); break;
					case "type": TypeText(w[1], line.Substring(Math.Min(line.Length, line.IndexOf(w[1]) + w[1].Length + 1))); break;
					case "touch": Touch(w[1], w.Length > 2 ? int.Parse(w[2]) : 1); break;
					default: Console.WriteLine("? " + line); break;
				}
			}
			catch (Exception e)
			{
				Console.WriteLine("! " + line + ": " + (e.InnerException ?? e).Message);
			}
			return true;
		}

		static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		static object Value(string s, Type type) { return type.IsEnum ? Enum.Parse(type, s) : Convert.ChangeType(s, type, CultureInfo.InvariantCulture); }

		static Component Find(string typeName)
		{
			foreach (MonoBehaviour m in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
				if (m.GetType().Name == typeName) return m;
			throw new ArgumentException("no live " + typeName);
		}

		// Calls a handler on the live component, as a button wired in the scene does (with the values it passes, if any).
		static void Click(string target, string[] given)
		{
			int dot = target.LastIndexOf('.');
			Component c = Find(target.Substring(0, dot));
			MethodInfo m = c.GetType().GetMethod(target.Substring(dot + 1), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			ParameterInfo[] ps = m.GetParameters();
			object[] args = new object[ps.Length];
			for (int i = 0; i < ps.Length; i++) args[i] = i < given.Length ? Value(given[i], ps[i].ParameterType) : ps[i].HasDefaultValue ? ps[i].DefaultValue : (ps[i].ParameterType.IsValueType ? Activator.CreateInstance(ps[i].ParameterType) : null);
			object r = m.Invoke(c, args);
			if (r is System.Collections.IEnumerator && c is MonoBehaviour) ((MonoBehaviour)c).StartCoroutine((System.Collections.IEnumerator)r);
		}

		// Touches the live object at that path (or whose path ends in it; the nth of several, from 1), as UICamera sends a
		// touch to the object whose collider it meets.
		static void Touch(string path, int nth)
		{
			List<GameObject> found = new List<GameObject>();
			foreach (GameObject g in UnityEngine.Object.FindObjectsOfType<GameObject>())
			{
				string at = Path(g.transform);
				if (at == path || at.EndsWith("/" + path)) found.Add(g);
			}
			if (found.Count < nth) throw new ArgumentException("no live " + path + (nth > 1 ? " " + nth : ""));
			GameObject go = found[nth - 1];
			Collider box = go.GetComponent<Collider>();
			if (box == null || !box.enabled) throw new ArgumentException(Path(go.transform) + " has no collider to touch");
			if (found.Count > 1) Console.WriteLine("touch " + Path(go.transform) + " (" + nth + " of " + found.Count + ")");
			UICamera.Touch(go);
		}

		// Puts text into the input field that the component's field holds, or into a plain text or number field (such as the
		// name of the touched object that NGUI's event trigger hands on).
		static void TypeText(string target, string text)
		{
			int dot = target.LastIndexOf('.');
			Component c = Find(target.Substring(0, dot));
			FieldInfo f = c.GetType().GetField(target.Substring(dot + 1), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (f.FieldType == typeof(string) || f.FieldType.IsPrimitive) { f.SetValue(c, Value(text, f.FieldType)); return; }
			object input = f.GetValue(c);
			PropertyInfo value = input.GetType().GetProperty("value") ?? input.GetType().GetProperty("text");
			value.SetValue(input, text);
		}

		// Prints the active objects and what their labels show.
		public static void Show()
		{
			foreach (GameObject g in UnityEngine.Object.FindObjectsOfType<GameObject>())
			{
				List<string> parts = new List<string>();
				foreach (Component c in g.GetComponents<Component>())
				{
					if (c is Transform) continue;
					string text = Text(c);
					parts.Add(c.GetType().Name + (text != null ? " \"" + text + "\"" : ""));
				}
				Console.WriteLine(Path(g.transform) + " " + g.transform.position + " [" + string.Join(", ", parts) + "]");
			}
		}

		static string Text(Component c)
		{
			MemberInfo[] ms = c.GetType().GetMember("text", BindingFlags.Instance | BindingFlags.Public);
			if (ms.Length == 0) return null;
			object v = ms[0] is FieldInfo ? ((FieldInfo)ms[0]).GetValue(c) : ((PropertyInfo)ms[0]).GetValue(c);
			return v as string;
		}

		static string Path(Transform t) { return t.parent == null ? t.name : Path(t.parent) + "/" + t.name; }
	}
}
