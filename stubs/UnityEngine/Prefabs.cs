// Stand-in of the Unity 4 engine: prefab assets, read by Resources.Load from Resources/<path>.json beside
// the game's assembly and built by Object.Instantiate. The one form of a prefab:
//   { "name": "Game", "layer": 0, "tag": "MainCamera", "active": true,
//     "position": [x,y,z], "rotation": [x,y,z] (euler), "scale": [x,y,z],
//     "components": [ { "type": "GuiShop", "fields": { "currentCategory": "TOOLS", ... } } ],
//     "children": [ { ...the same form... } ] }
// Field values: numbers, strings, booleans; [x,y] Vector2, [x,y,z] Vector3, [x,y,w,h] Rect, [r,g,b,a] Color;
// an object for a [Serializable] class, a GUIStyle ({"name","fixedWidth","fixedHeight","padding":[l,r,t,b]}),
// a GUIContent ({"text","image"}) or a GUISkin ({"Box": style, ...}); arrays of any of these.
// A GameObject, Transform or component field names the path of an object of the same prefab
// ("" for the root, "Gui/Dialog" below it). A Texture2D, Material or AnimationClip field names a blank
// placeholder asset. Public serialized fields not given are filled as Unity's serializer does:
// strings "", arrays empty, GUIStyle, GUIContent and [Serializable] classes new.
// A level's fixed objects (spawn points, scenery) are the prefab Resources/scenes/<level>.json, which
// Application.LoadLevelAdditive puts into the blank placeholder level, as the level holds them in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		static Dictionary<string, GameObject> loaded = new Dictionary<string, GameObject>();
		public static Object Load(string path)
		{
			GameObject asset;
			if (loaded.TryGetValue(path, out asset)) return asset;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
			if (!File.Exists(file)) return null;
			asset = new GameObject(Path.GetFileName(path), false);
			asset.prefab = JsonDocument.Parse(File.ReadAllText(file)).RootElement;
			return loaded[path] = asset;
		}
	}

	public partial class GameObject
	{
		internal JsonElement prefab;
	}

	internal static class Prefabs
	{
		static Dictionary<string, Object> assets = new Dictionary<string, Object>();
		static Dictionary<string, Type> types = new Dictionary<string, Type>();

		internal static GameObject Instantiate(GameObject asset)
		{
			List<GameObject> built = new List<GameObject>();
			List<Action> links = new List<Action>();
			GameObject root = Build(asset.prefab, null, built, links);
			root.name = asset.name + "(Clone)";
			foreach (Action link in links) link();
			foreach (GameObject o in built) { Engine.objects.Add(o); o.awoken = true; }
			foreach (GameObject o in built)
				foreach (Component c in o.components.ToArray()) if (c is MonoBehaviour) Engine.Call(c, "Awake");
			return root;
		}

		static GameObject Build(JsonElement data, Transform parent, List<GameObject> built, List<Action> links)
		{
			GameObject go = new GameObject(Str(data, "name", "GameObject"), false);
			built.Add(go);
			JsonElement v;
			if (data.TryGetProperty("layer", out v)) go.layer = v.GetInt32();
			if (data.TryGetProperty("tag", out v)) go.tag = v.GetString();
			if (data.TryGetProperty("active", out v)) go.active = v.GetBoolean();
			go.transform.parent = parent;
			if (data.TryGetProperty("position", out v)) go.transform.localPosition = (Vector3)Value(typeof(Vector3), v, go, links);
			if (data.TryGetProperty("rotation", out v)) go.transform.localRotation = Quaternion.Euler((Vector3)Value(typeof(Vector3), v, go, links));
			if (data.TryGetProperty("scale", out v)) go.transform.localScale = (Vector3)Value(typeof(Vector3), v, go, links);
			if (data.TryGetProperty("components", out v))
				foreach (JsonElement c in v.EnumerateArray())
				{
					string typeName = Str(c, "type", "");
					Component comp = typeName == "Transform" ? go.transform : go.AddComponent(FindType(typeName));
					Fill(comp, c.TryGetProperty("fields", out v) ? v : default(JsonElement), go, links, 0);
				}
			if (data.TryGetProperty("children", out v))
				foreach (JsonElement c in v.EnumerateArray()) Build(c, go.transform, built, links);
			return go;
		}

		static string Str(JsonElement e, string name, string def) { JsonElement v; return e.TryGetProperty(name, out v) ? v.GetString() : def; }

		static Type FindType(string name)
		{
			Type t;
			if (types.TryGetValue(name, out t)) return t;
			// The game's scripts and the plugins they reference, as the player loads them
			foreach (AssemblyName r in Assembly.Load(Host.scripts).GetReferencedAssemblies()) Assembly.Load(r);
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				t = a.GetType(name) ?? a.GetType("UnityEngine." + name);
				if (t != null) break;
			}
			if (t == null) throw new Exception("No component type " + name);
			return types[name] = t;
		}

		static bool Serialized(FieldInfo f) { return !f.IsStatic && f.IsPublic && !f.IsNotSerialized && !f.IsInitOnly; }
		static bool SerializableClass(Type t) { return t.IsClass && t != typeof(string) && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t) && !typeof(Delegate).IsAssignableFrom(t); }

		// Sets the given fields, then fills the rest as Unity's serializer leaves them.
		static void Fill(object target, JsonElement fields, GameObject go, List<Action> links, int depth)
		{
			foreach (FieldInfo f in target.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				if (!Serialized(f)) continue;
				JsonElement v;
				if (fields.ValueKind == JsonValueKind.Object && fields.TryGetProperty(f.Name, out v))
				{
					FieldInfo field = f;
					if (IsReference(f.FieldType)) { string path = v.GetString(); links.Add(() => field.SetValue(target, Reference(field.FieldType, go, path))); }
					else f.SetValue(target, Value(f.FieldType, v, go, links, depth));
				}
				else if (f.GetValue(target) == null) f.SetValue(target, Default(f.FieldType, depth));
			}
		}

		static object Default(Type t, int depth)
		{
			if (t == typeof(string)) return string.Empty;
			if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
			if (t == typeof(GUIStyle) || t == typeof(GUIContent) || t == typeof(RectOffset) || (SerializableClass(t) && depth < 7))
			{
				object o = Activator.CreateInstance(t);
				Fill(o, default(JsonElement), null, null, depth + 1);
				return o;
			}
			return null;
		}

		static bool IsReference(Type t) { return t == typeof(GameObject) || (typeof(Component).IsAssignableFrom(t)); }

		static object Reference(Type t, GameObject from, string path)
		{
			Transform root = from.transform;
			while (root.parent != null) root = root.parent;
			Transform found = root;
			if (!string.IsNullOrEmpty(path))
				foreach (string part in path.Split('/'))
				{
					found = found == null ? null : found.children.FirstOrDefault(c => c.gameObject.name == part);
				}
			if (found == null) throw new Exception("No object " + path + " in prefab");
			if (t == typeof(GameObject)) return found.gameObject;
			return found.gameObject.components.FirstOrDefault(c => t.IsInstanceOfType(c));
		}

		static float F(JsonElement e, int i) { return (float)e[i].GetDouble(); }

		static object Value(Type t, JsonElement v, GameObject go, List<Action> links, int depth = 0)
		{
			if (t == typeof(string)) return v.GetString();
			if (t == typeof(int)) return v.GetInt32();
			if (t == typeof(long)) return v.GetInt64();
			if (t == typeof(float)) return (float)v.GetDouble();
			if (t == typeof(bool)) return v.GetBoolean();
			if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString()) : Enum.ToObject(t, v.GetInt32());
			if (t == typeof(Vector3)) return new Vector3(F(v, 0), F(v, 1), F(v, 2));
			if (t == typeof(Vector2)) return new Vector2(F(v, 0), F(v, 1));
			if (t == typeof(Rect)) return new Rect(F(v, 0), F(v, 1), F(v, 2), F(v, 3));
			if (t == typeof(Color)) return new Color(F(v, 0), F(v, 1), F(v, 2), v.GetArrayLength() > 3 ? F(v, 3) : 1);
			if (t == typeof(LayerMask)) return new LayerMask { value = v.GetInt32() };
			if (typeof(Texture).IsAssignableFrom(t) || t == typeof(Material) || t == typeof(AnimationClip)) return Asset(t, v.GetString());
			if (t == typeof(GUIStyle))
			{
				GUIStyle s = new GUIStyle { name = Str(v, "name", "") };
				JsonElement p;
				if (v.TryGetProperty("fixedWidth", out p)) s.fixedWidth = (float)p.GetDouble();
				if (v.TryGetProperty("fixedHeight", out p)) s.fixedHeight = (float)p.GetDouble();
				if (v.TryGetProperty("padding", out p)) s.padding = new RectOffset { left = p[0].GetInt32(), right = p[1].GetInt32(), top = p[2].GetInt32(), bottom = p[3].GetInt32() };
				return s;
			}
			if (t == typeof(GUIContent)) return new GUIContent(Str(v, "text", ""), v.TryGetProperty("image", out JsonElement i) ? (Texture)Asset(typeof(Texture2D), i.GetString()) : null);
			if (t == typeof(GUISkin))
			{
				GUISkin skin = new GUISkin();
				foreach (JsonProperty p in v.EnumerateObject()) { GUIStyle s = (GUIStyle)Value(typeof(GUIStyle), p.Value, go, links); if (s.name == "") s.name = p.Name; skin.styles[p.Name] = s; }
				return skin;
			}
			if (t.IsArray)
			{
				Type e = t.GetElementType();
				Array a = Array.CreateInstance(e, v.GetArrayLength());
				for (int n = 0; n < a.Length; n++) a.SetValue(Value(e, v[n], go, links, depth), n);
				return a;
			}
			object o = Activator.CreateInstance(t);
			Fill(o, v, go, links, depth + 1);
			return o;
		}

		// Blank placeholder art, one object a name so that comparisons hold.
		static Object Asset(Type t, string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			Object a;
			string key = t.Name + ":" + name;
			if (!assets.TryGetValue(key, out a))
			{
				a = t == typeof(Material) ? new Material() : t == typeof(AnimationClip) ? (Object)new AnimationClip() : new Texture2D(64, 64);
				a.name = name;
				assets[key] = a;
			}
			return a;
		}
	}
}
