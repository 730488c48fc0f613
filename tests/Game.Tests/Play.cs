using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the example does and types commands; the printed text is the screen.
public static class Play
{
	public static string prefs;

	// A new device: no saved game
	public static void NewDevice()
	{
		prefs = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid() + ".json");
		Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", prefs);
	}

	public static string Start()
	{
		StringWriter output = new StringWriter();
		Host.Output = output;
		Host.exceptions = 0;
		Host.Start("Game");
		return output.ToString();
	}

	public static string Type(params string[] commands)
	{
		StringWriter output = new StringWriter();
		Host.Output = output;
		foreach (string command in commands) Host.Command(command);
		Assert.Equal(0, Host.exceptions);
		return output.ToString();
	}
}
