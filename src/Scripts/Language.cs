/*
 * Loads the "KEY=Text" lines into a static table on Awake, turning each written \n into a line
 * break, and answers lookups by key.
 */
using UnityEngine;
using System.Collections.Generic;

public class Language : MonoBehaviour
{
	// "KEY=Text"; "{0}" in the text takes the argument
	public string[] values;

	static Dictionary<string, string> strings = new Dictionary<string, string>();

	void Awake()
	{
		strings.Clear();
		foreach (string line in values) {
			int i = line.IndexOf('=');
			// The line is split at the first '=', so the text may itself contain '='. A later line
			// with the same key replaces the earlier one.
			strings[line.Substring(0, i)] = line.Substring(i + 1).Replace("\\n", "\n");
		}
	}

	public static bool ValueExists(string key)
	{
		return strings.ContainsKey(key);
	}

	// An unknown key is its own text
	public static string GetValue(string key)
	{
		string value;
		return strings.TryGetValue(key, out value) ? value : key;
	}

	public static string GetValue(string key, string arg)
	{
		return GetValue(key).Replace("{0}", arg);
	}
}
