// Shared test set-up: a fresh game on a temporary data folder, scenes built by the host, frames and host commands.
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public static class TestGame
{
	/// <summary>Fresh temporary data folder (Application.persistentDataPath), reset engine, clean PlayerPrefs and config, host scenes registered; returns the folder.</summary>
	public static string Fresh(int width = 320, int height = 480)
	{
		string dir = Path.Combine(Path.GetTempPath(), "gamebook-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		Host.Setup(dir, width, height);
		PlayerPrefs.DeleteAll();
		BBConfigManager.instance.resetBookConfig();
		return dir;
	}

	/// <summary>Starts the game as the host does: scene 0, then on to the main menu.</summary>
	public static void Boot() => Host.Boot();

	/// <summary>Loads a scene by name (loader, mainMenu, editor, newGame, game) through the host's builders, then runs frames.</summary>
	public static void Load(string scene, float seconds = 2.5f)
	{
		Application.LoadLevel(scene);
		Engine.Run(seconds);
	}

	/// <summary>Runs this much game time.</summary>
	public static void Run(float seconds) => Engine.Run(seconds);

	/// <summary>Runs host commands (as typed, one each) and returns what the host printed, errors included.</summary>
	public static string Commands(params string[] lines)
	{
		StringWriter output = new StringWriter();
		foreach (string line in lines)
		{
			output.WriteLine("> " + line);
			string error = Host.Command(line, output);
			if (error != null) output.WriteLine("error: " + error);
		}
		return output.ToString();
	}

	/// <summary>Runs host commands and returns what the game logged meanwhile (Debug.Log goes to standard error).</summary>
	public static string Logged(params string[] lines)
	{
		StringWriter log = new StringWriter();
		TextWriter stderr = Console.Error;
		Console.SetError(log);
		try { Commands(lines); }
		finally { Console.SetError(stderr); }
		return log.ToString();
	}

	/// <summary>Flips forward through the section until the active link with these words shows; returns its tap command (fails the test when it does not show).</summary>
	public static string ActiveLink(string words)
	{
		for (int page = 0; page < 6; page++)
		{
			Match m = Regex.Match(Commands("show"), @"\[" + words + @"\] \(active: (tap \S+ \d+)\)");
			if (m.Success) return m.Groups[1].Value;
			Commands("tap navStrip right");
		}
		Assert.Fail("no active link: " + words);
		return null;
	}
}
