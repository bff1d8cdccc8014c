// Test helper: each test starts the player afresh on a new save and drives it with the typed commands.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Play
{
	/// <summary>A new save and a new start of the player, on its first scene (or the one named).</summary>
	public static void Fresh(string scene = null)
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Path.Combine(Path.GetTempPath(), "hill-tests.prefs"));
		PlayerPrefs.DeleteAll();
		GameSettings.GOD_MODE = false;
		Time.timeScale = 1;
		Engine.Errors.Clear();
		Restart();
		if (scene != null) Run("load " + scene);
	}

	/// <summary>A new start of the player on the save as it stands: the save game is read again.</summary>
	public static void Restart()
	{
		typeof(GameData).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Program.Start();
	}

	/// <summary>Runs the commands; returns the last answer and fails on a refused command or a script error.</summary>
	public static string Run(params string[] lines)
	{
		string last = "";
		foreach (string line in lines)
		{
			last = Program.Run(line);
			Assert.DoesNotMatch("^(no object|no scene|no method|nothing to click|unknown command|bad command|Error:)", last);
		}
		Assert.Empty(Engine.Errors);
		return last;
	}

	public static string Show() => Program.Show();
	public static GameObject Obj(string path) => Program.Find(path);
	public static T Get<T>(string path) => Obj(path).GetComponent<T>();
	public static string Text(string path) => Get<UILabel>(path).text;

	/// <summary>Drives the object dx units (back when negative), 3 a frame, as the physics would carry it.</summary>
	public static void Drive(string path, int dx)
	{
		for (int i = 0; i < Math.Abs(dx) / 3; i++) Run("move " + path + " " + Math.Sign(dx) * 3 + " 0", "frames 1");
	}
}
