/*
 * Holds the shared callback delegate types and a small console: Log goes to Debug.Log, and Exec
 * turns a typed line into a SendMessage on GameConsole.
 */
using UnityEngine;

public delegate void CallbackVoid();
public delegate void CallbackBool(bool answer);
public delegate void CallbackSelection(GuiDialogSelection selection);

public static class Console
{
	public static void Log(string message)
	{
		Debug.Log(message);
	}

	// "ChangeScene main,SpawnPointStart" (or "main SpawnPointStart") runs GameConsole's ConsoleChangeScene(["main", "SpawnPointStart"])
	public static void Exec(string commandLine)
	{
		// The limit of 2 keeps everything after the first space together for the argument split
		// below.
		string[] parts = commandLine.Trim().Split(new char[] { ' ' }, 2);
		string[] args = (parts.Length > 1 ? parts[1] : string.Empty).Split(new char[] { ',', ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
		GameConsole.instance.SendMessage("Console" + parts[0], args);
	}
}
