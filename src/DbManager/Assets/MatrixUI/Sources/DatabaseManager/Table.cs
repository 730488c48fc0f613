/*
 * Serializable record holding a table's name, url and text; lines is marked NonSerialized, so it
 * is left out when the object is serialized.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization.Formatters.Binary;

[Serializable]
public class Table
{
	public string name;
	public string url;
	public string text;
	[NonSerialized]
	public string[] lines;
}
