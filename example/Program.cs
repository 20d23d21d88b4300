// Does the host's part that Unity would: registers the scenes, loads the main menu, then follows
// the player's actions, one a line on standard input, until input ends.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;

Scenes.Register();
Application.LoadLevel(0);
for (string line; (line = Console.ReadLine()) != null;) Actions.Run(line);

public static class Actions {

	public static void Run (string line) {
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		try {
			// Each action but wait comes in a frame of its own, as the player's input does.
			if (w[0] != "wait") Engine.Step(0.02f);
			switch (w[0]) {
			case "click": Click(Find(w[1]), w[2], w.Skip(3).ToArray()); break;
			case "wait": for (int i = (int)Math.Round(Number(w[1]) / 0.02f); i > 0; i--) Engine.Step(0.02f); break;
			case "speed": Find(w[1]).rigidbody.velocity = new Vector3(0, 0, Number(w[2])); break;
			case "enter": Engine.Contact("OnTriggerEnter", Find(w[1]), Find(w[2])); break;
			case "stay": Engine.Contact("OnTriggerStay", Find(w[1]), Find(w[2])); break;
			case "hit": Engine.Contact("OnCollisionEnter", Find(w[1]), Find(w[2])); break;
			case "show": Show(w.Skip(1).FirstOrDefault()); break;
			default: throw new ArgumentException("unknown command " + w[0]);
			}
		} catch (Exception e) {
			Console.WriteLine("Skipped '" + line + "': " + (e.InnerException ?? e).Message);
		}
	}

	static float Number (string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	static GameObject Find (string name) {
		return Engine.objects.Find(o => o.name == name) ?? throw new ArgumentException("no object " + name);
	}

	// As a UI control's event does: a public method of that name whose parameter takes the argument,
	// on the object's components, the last added (the game's scripts) first.
	static void Click (GameObject target, string method, string[] args) {
		foreach (Component c in target.GetComponents<Component>().Reverse())
			foreach (MethodInfo m in c.GetType().GetMethods().Where(m => m.Name == method && m.GetParameters().Length == args.Length)) {
				object[] values;
				try {
					values = args.Select((a, i) => Convert.ChangeType(a, m.GetParameters()[i].ParameterType, CultureInfo.InvariantCulture)).ToArray();
				} catch (InvalidCastException) {
					continue;
				}
				m.Invoke(c, values);
				return;
			}
		throw new ArgumentException("no method " + method + " on " + target.name);
	}

	static void Show (string name) {
		Console.WriteLine("Level " + Application.loadedLevel + ", timeScale " + Time.timeScale);
		if (File.Exists("PlayerPrefs.txt")) Console.Write(File.ReadAllText("PlayerPrefs.txt"));
		foreach (GameObject o in Engine.objects.Where(o => name == null || o.name == name)) {
			Console.WriteLine(o.name + (o.activeSelf ? " on" : " off"));
			foreach (Component c in o.GetComponents<Component>()) {
				var values = c.GetType().GetMembers().Where(m => m.DeclaringType != typeof(Component)).Select(m =>
					m is FieldInfo f ? f.Name + "=" + Text(f.GetValue(c)) :
					m is PropertyInfo p && p.GetIndexParameters().Length == 0 ? p.Name + "=" + Text(p.GetValue(c)) : null);
				Console.WriteLine("  " + c.GetType().Name + ": " + string.Join(", ", values.Where(v => v != null)));
			}
		}
	}

	static string Text (object value) {
		return value is IEnumerable e && !(value is string) ? "[" + string.Join(", ", e.Cast<object>()) + "]" : value + "";
	}
}
