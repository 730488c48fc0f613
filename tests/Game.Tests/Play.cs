using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the example does and types commands; the printed text is the screen.
public static class Play
{
	/// <summary>
	/// Path of the current device's player prefs file; tests read it to check what was saved.
	/// </summary>
	public static string prefs;

	// A new device: no saved game
	public static void NewDevice()
	{
		// A new file name on every call, so no test sees a save left by another.
		prefs = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid() + ".json");
		Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", prefs);
	}

	// A new process: the game's and plugins' static fields back to their first values
	static System.Collections.Generic.Dictionary<FieldInfo, object> first;
	static void FreshStatics()
	{
		// First values are captured once, on the first start, and every later start restores those
		// same values.
		if (first == null)
		{
			first = new System.Collections.Generic.Dictionary<FieldInfo, object>();
			// Only the game's and the plugins' assemblies. Open generic types are skipped because
			// their static fields cannot be read without type arguments.
			foreach (System.Type type in new[] { typeof(Game), typeof(JSONObject) }.SelectMany(t => t.Assembly.GetTypes()))
				if (!type.ContainsGenericParameters)
					foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
						if (!field.IsLiteral && !field.IsInitOnly) first[field] = field.GetValue(null);
		}
		foreach (var field in first)
		{
			// Lists and dictionaries come back as the same objects that were captured, so they are
			// emptied too. Without that, entries added by an earlier test would survive. Arrays
			// keep their elements.
			field.Key.SetValue(null, field.Value);
			if (field.Value is System.Collections.IList && !(field.Value is System.Array)) ((System.Collections.IList)field.Value).Clear();
			if (field.Value is System.Collections.IDictionary) ((System.Collections.IDictionary)field.Value).Clear();
		}
	}

	public static string Start()
	{
		FreshStatics();
		StringWriter output = new StringWriter();
		Host.Output = output;
		// Counted from this start on, so the assertion in Type fails only for exceptions raised in
		// this test.
		Host.exceptions = 0;
		Host.Start("Game");
		return output.ToString();
	}

	// A new game, the hero chosen, at home with the first quest read
	public static void NewGameAtHome()
	{
		NewDevice();
		Start();
		Type("wait 1", "click Boy", "exec ChangeScene main", "wait 2", "click OK", "wait 1");
	}

	// Taps the entity until it is used: the first tap selects it
	public static string Use(string name)
	{
		// Taps once more when another entity is selected or none is, since the first tap only
		// selects.
		if (Control.currentTarget == null || Control.currentTarget.name != name) Type("tap " + name);
		return Type("tap " + name, "wait 3");
	}

	public static string Type(params string[] commands)
	{
		StringWriter output = new StringWriter();
		Host.Output = output;
		foreach (string command in commands) Host.Command(command);
		// Any exception the host caught while running these commands fails the test.
		Assert.Equal(0, Host.exceptions);
		return output.ToString();
	}
}
