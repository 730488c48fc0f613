// Starts the game as the Unity player would: loads the first prefab, Game, and runs the frame loop on the
// typed commands of standard input (see README.md) until the input ends or the game quits.
using UnityEngine;

static class Program
{
	static void Main()
	{
		Host.Start("Game");
		string line;
		while (!Host.quit && (line = System.Console.ReadLine()) != null) Host.Command(line);
	}
}
