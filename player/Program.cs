// The start: plays the Unity player's part. It registers the scenes and resources, loads "main menu",
// then takes typed commands, one a line, from the keyboard or a file piped in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Start();
		string line;
		while ((line = Console.ReadLine()) != null) Console.WriteLine(Run(line));
	}

	/// <summary>Registers the scenes and resources and opens the first scene.</summary>
	public static void Start()
	{
		Resources.Register("terrain", new TextAsset(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "terrain2d.txt"))));
		Assets.Register();
		Menus.Register();
		GameScene.Register();
		Load("main menu");
	}

	static void Load(string scene)
	{
		Engine.Load(scene);
		Engine.Frame();
	}

	/// <summary>Runs one typed command and returns what it answers.</summary>
	public static string Run(string line)
	{
		string[] a = Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToArray();
		if (a.Length == 0) return "";
		try
		{
			switch (a[0])
			{
				case "load":
					string scene = string.Join(" ", a.Skip(1));
					if (!Engine.Scenes.ContainsKey(scene)) return "no scene " + scene;
					Load(scene);
					return "loaded " + scene;
				case "frames": for (int i = int.Parse(a[1]); i > 0; i--) Engine.Frame(); return "";
				case "show" when a.Length == 1: return Show();
				case "gui": GUI.Press(a[1]); return "";
				case "slide": GUI.Slide(int.Parse(a[1]), Num(a[2])); return "";
				case "key":
					KeyCode key = Enum.Parse<KeyCode>(a[1]);
					if (a[2] == "down") Input.Held.Add(key); else Input.Held.Remove(key);
					return "";
				case "touch":
					Input.Touches.Clear();
					if (a[1] != "none") Input.Touches.Add(new Touch { position = new Vector2(Num(a[1]), 0) });
					return "";
			}
			GameObject g = Find(a[1]);
			if (g == null) return "no object " + a[1];
			switch (a[0])
			{
				case "show": return Describe(g);
				case "send": return Engine.Send(g, a[2], a.Length > 3 ? a[3] : null) > 0 ? "" : "no method " + a[2] + " on " + a[1];
				case "click":
					if (g.GetComponent<UIEventTrigger>() is UIEventTrigger t) t.OnClick();
					else if (g.GetComponent<tk2dButton>() is tk2dButton b) b.Press();
					else return "nothing to click on " + a[1];
					return "";
				case "move": g.transform.position += new Vector3(Num(a[2]), Num(a[3])); return "";
				case "turn": g.transform.rotation = Quaternion.Euler(0, 0, Num(a[2])) * g.transform.rotation; return "";
			}
			GameObject other = Find(a[2]);
			if (other == null) return "no object " + a[2];
			switch (a[0])
			{
				case "hit": Engine.Send(g, "OnCollisionEnter2D", new Collision2D(other)); return "";
				case "leave": Engine.Send(g, "OnCollisionExit2D", new Collision2D(other)); return "";
				case "trigger": Engine.Send(g, "OnTriggerEnter2D", other.GetComponent<Collider2D>()); return "";
				case "hit3d": Engine.Send(g, "OnCollisionEnter", new Collision(other)); return "";
			}
			return "unknown command " + a[0];
		}
		catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
		{
			return "bad command: " + line;
		}
		catch (Exception e)
		{
			return "Error: " + e;
		}
	}

	static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

	/// <summary>A name as GameObject.Find finds it, then '/'-separated child names or child indexes.</summary>
	public static GameObject Find(string path)
	{
		string[] parts = path.Split('/');
		Transform t = GameObject.Find(parts[0])?.transform;
		foreach (string p in parts.Skip(1))
			t = t == null ? null : int.TryParse(p, out int i) ? (i < t.childCount ? t.GetChild(i) : null) : t.Find(p);
		return t?.gameObject;
	}

	static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;

	/// <summary>The screen: each active label, slider, sprite name, TextMesh and IMGUI label.</summary>
	public static string Show()
	{
		List<string> lines = new List<string>();
		foreach (GameObject g in Engine.Objects.Where(o => o.activeInHierarchy))
		{
			string path = PathOf(g.transform);
			foreach (Component c in g.GetComponents<Component>())
			{
				if (c is UILabel l) lines.Add(path + ": \"" + l.text + "\"");
				else if (c is UISlider s) lines.Add(path + ": slider " + s.value.ToString("0.##", CultureInfo.InvariantCulture));
				else if (c is UISprite sp && sp.spriteName != "") lines.Add(path + ": sprite " + sp.spriteName);
				else if (c is TextMesh m) lines.Add(path + ": text " + m.text);
			}
		}
		lines.AddRange(GUI.Labels.Select(l => "gui: " + l));
		return string.Join("\n", lines);
	}

	/// <summary>An object: its position, rotation and scale, then a line a component with its public values.</summary>
	public static string Describe(GameObject g)
	{
		Transform t = g.transform;
		IEnumerable<string> lines = g.GetComponents<Component>().Where(c => !(c is Transform)).Select(c => c.GetType().Name + " " + Members(c, 0));
		return string.Join("\n", lines.Prepend(PathOf(t) + (g.activeInHierarchy ? "" : " (inactive)") + ": position " + Value(t.position, 0) + " rotation " + Value(t.eulerAngles, 0) + " scale " + Value(t.localScale, 0)));
	}

	/// <summary>name=value for the public instance fields (and a component's readable properties) declared below Component.</summary>
	static string Members(object o, int depth)
	{
		List<string> pairs = new List<string>();
		for (Type t = o.GetType(); t != typeof(Component) && t != typeof(ValueType) && t != typeof(object); t = t.BaseType)
			foreach (MemberInfo m in t.GetMembers(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
				if (m is FieldInfo f) pairs.Add(f.Name + "=" + Value(f.GetValue(o), depth + 1));
				else if (o is Component && m is PropertyInfo p && p.CanRead && p.GetIndexParameters().Length == 0)
					try { pairs.Add(p.Name + "=" + Value(p.GetValue(o), depth + 1)); }
					catch (TargetInvocationException e) { pairs.Add(p.Name + "=(" + e.InnerException.GetType().Name + ")"); }
		return string.Join(" ", pairs);
	}

	/// <summary>An engine object by its name, a number in invariant culture, a list by count and first items, a struct or plain object by its fields.</summary>
	static string Value(object v, int depth) => v switch
	{
		null => "null",
		UnityEngine.Object o => o ? o.name : "null",
		float or double => ((IFormattable)v).ToString("0.###", CultureInfo.InvariantCulture),
		string s => "\"" + s + "\"",
		IEnumerable e => Items(e.Cast<object>().ToList(), depth),
		_ when v.GetType().IsPrimitive || v is Enum => Convert.ToString(v, CultureInfo.InvariantCulture),
		_ => depth > 3 ? "…" : "(" + Members(v, depth) + ")",
	};

	static string Items(List<object> l, int depth) =>
		"[" + l.Count + string.Concat(l.Take(4).Select((v, i) => (i == 0 ? ": " : ", ") + Value(v, depth + 1))) + (l.Count > 4 ? ", …]" : "]");
}
