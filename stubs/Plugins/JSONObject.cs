// Small working JSONObject (global, as the plugin's): parses and prints JSON, with the members the game calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

public class JSONObject
{
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }
	public Type type = Type.NULL;
	public List<string> keys = new List<string>();
	public List<JSONObject> list = new List<JSONObject>();
	public string str = string.Empty;
	public float n;
	public bool b;

	public JSONObject() { }

	public JSONObject(string json)
	{
		int i = 0;
		Parse(json, ref i, this);
	}

	public static JSONObject Create(Type type) { return new JSONObject { type = type }; }

	public void AddField(string name, string value) { AddField(name, new JSONObject { type = Type.STRING, str = value }); }
	public void AddField(string name, float value) { AddField(name, new JSONObject { type = Type.NUMBER, n = value }); }
	public void AddField(string name, bool value) { AddField(name, new JSONObject { type = Type.BOOL, b = value }); }
	public void AddField(string name, JSONObject value)
	{
		type = Type.OBJECT;
		keys.Add(name);
		list.Add(value);
	}
	public void Add(JSONObject value) { type = Type.ARRAY; list.Add(value); }

	public JSONObject GetField(string name) { int i = keys.IndexOf(name); return i < 0 ? null : list[i]; }
	public bool HasField(string name) { return keys.Contains(name); }

	public override string ToString()
	{
		StringBuilder s = new StringBuilder();
		Print(s);
		return s.ToString();
	}

	void Print(StringBuilder s)
	{
		switch (type)
		{
			case Type.STRING: s.Append('"').Append(str.Replace("\\", "\\\\").Replace("\"", "\\\"")).Append('"'); break;
			case Type.NUMBER: s.Append(n.ToString("R", CultureInfo.InvariantCulture)); break;
			case Type.BOOL: s.Append(b ? "true" : "false"); break;
			case Type.NULL: s.Append("null"); break;
			default:
				bool obj = type == Type.OBJECT;
				s.Append(obj ? '{' : '[');
				for (int i = 0; i < list.Count; i++)
				{
					if (i > 0) s.Append(',');
					if (obj) s.Append('"').Append(keys[i]).Append("\":");
					list[i].Print(s);
				}
				s.Append(obj ? '}' : ']');
				break;
		}
	}

	static void Skip(string j, ref int i) { while (i < j.Length && char.IsWhiteSpace(j[i])) i++; }

	static string ParseString(string j, ref int i)
	{
		StringBuilder s = new StringBuilder();
		for (i++; j[i] != '"'; i++)
		{
			if (j[i] == '\\') { i++; s.Append(j[i] == 'n' ? '\n' : j[i]); }
			else s.Append(j[i]);
		}
		i++;
		return s.ToString();
	}

	static void Parse(string j, ref int i, JSONObject o)
	{
		Skip(j, ref i);
		if (i >= j.Length) return;
		char c = j[i];
		if (c == '{' || c == '[')
		{
			o.type = c == '{' ? Type.OBJECT : Type.ARRAY;
			i++;
			for (Skip(j, ref i); j[i] != '}' && j[i] != ']'; Skip(j, ref i))
			{
				if (j[i] == ',') { i++; continue; }
				if (o.type == Type.OBJECT)
				{
					o.keys.Add(ParseString(j, ref i));
					Skip(j, ref i);
					i++; // ':'
				}
				JSONObject v = new JSONObject();
				Parse(j, ref i, v);
				o.list.Add(v);
			}
			i++;
		}
		else if (c == '"') { o.type = Type.STRING; o.str = ParseString(j, ref i); }
		else if (j.Substring(i).StartsWith("true")) { o.type = Type.BOOL; o.b = true; i += 4; }
		else if (j.Substring(i).StartsWith("false")) { o.type = Type.BOOL; i += 5; }
		else if (j.Substring(i).StartsWith("null")) { i += 4; }
		else
		{
			int start = i;
			while (i < j.Length && "+-.eE0123456789".IndexOf(j[i]) >= 0) i++;
			o.type = Type.NUMBER;
			o.n = float.Parse(j.Substring(start, i - start), CultureInfo.InvariantCulture);
		}
	}
}
