// Stand-in of the Unity 4 player: loads the first prefab and runs the frame loop on typed commands.
// The screen is text: `look` lists the GUI controls drawn in the last frame and the visible objects.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public static TextWriter Output = System.Console.Out;
		public static int groundLayer = 8;
		public static string scripts = "Game";
		public static bool quit;
		internal static bool reload;
		public static int exceptions;
		static string firstPrefab;
		static List<GUIControl> lastLook = new List<GUIControl>();

		public static void Start(string prefab)
		{
			firstPrefab = prefab;
			quit = false;
			PlayerPrefs.Reset();
			Load();
			Frames(10);
		}

		static void Load()
		{
			foreach (GameObject o in Engine.objects.ToArray()) if (o.transform.parent == null) Engine.DestroyNow(o);
			Engine.coroutines.Clear();
			Engine.destroyQueue.Clear();
			Time.levelLoadTime = Time.time;
			Object.Instantiate(Resources.Load(firstPrefab));
		}

		public static void Frames(int count)
		{
			for (int i = 0; i < count && !quit; i++)
			{
				Engine.Frame();
				if (reload) { reload = false; Load(); }
			}
		}

		static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		// One typed command of design.md; the game then runs on for a short while.
		public static void Command(string line)
		{
			string[] p = line.Trim().Split(new[] { ' ' }, 2);
			string arg = p.Length > 1 ? p[1].Trim() : string.Empty;
			switch (p[0])
			{
				case "wait": Frames((int)Math.Round(Num(arg) / Time.fixedDeltaTime)); return;
				case "look": Look(); return;
				case "click": Click(arg); break;
				case "type": GUI.typed = arg; break;
				case "tap": Press(Point(arg)); Release(); break;
				case "drag":
					string[] d = arg.Split(' ');
					Vector3 from = Point(d[0]), to = Point(d[1] + " " + d[2]);
					Press(from);
					for (int i = 1; i <= 10; i++) { Input.mousePosition = Vector3.Lerp(from, to, i / 10f); Frames(1); }
					Release();
					break;
				case "scroll": Input.scroll = Num(arg); break;
				case "key": Input.key = (KeyCode)Enum.Parse(typeof(KeyCode), arg); break;
				case "exec":
					Type console = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType("Console")).FirstOrDefault(t => t != null);
					console.GetMethod("Exec", BindingFlags.Public | BindingFlags.Static).Invoke(null, new object[] { arg });
					break;
				case "": return;
				default: Output.WriteLine("Unknown command " + p[0]); return;
			}
			Frames(10);
		}

		static void Press(Vector3 screen) { Input.mousePosition = screen; Input.button = Input.down = true; Frames(1); }
		static void Release() { Input.button = false; Input.up = true; Frames(1); }

		static void Click(string arg)
		{
			int n;
			GUIControl c = int.TryParse(arg, out n) && n >= 0 && n < lastLook.Count ? lastLook[n]
				: GUI.controls.FirstOrDefault(x => x.interactive && x.text.Contains(arg)) ?? GUI.controls.FirstOrDefault(x => x.text.Contains(arg));
			if (c == null) { Output.WriteLine("No control " + arg); return; }
			Vector2 spot = GUI.Spot(c);
			Press(new Vector3(spot.x, Screen.height - spot.y, 0));
			Release();
		}

		static Camera View { get { return Camera.main ?? Camera.all.FirstOrDefault(c => c.gameObject.activeInHierarchy && c.enabled); } }

		// A scene object by name, or a ground point "X Z", as a screen point of the camera.
		static Vector3 Point(string arg)
		{
			string[] xz = arg.Split(' ');
			Vector3 world;
			if (xz.Length == 2) world = new Vector3(Num(xz[0]), 0, Num(xz[1]));
			else
			{
				GameObject o = GameObject.Find(arg);
				if (o == null) { Output.WriteLine("No object " + arg); return new Vector3(-1, -1, 0); }
				BoxCollider box = o.GetComponent<BoxCollider>();
				world = box != null ? (box.min + box.max) * 0.5f : o.transform.position;
			}
			return View.WorldToScreenPoint(world);
		}

		static void Look()
		{
			lastLook = GUI.controls.ToList();
			Output.WriteLine("screen:");
			for (int i = 0; i < lastLook.Count; i++) Output.WriteLine("  " + i + ": " + lastLook[i]);
			foreach (GUIText t in Object.FindObjectsOfType<GUIText>()) if (t.enabled && t.gameObject.activeInHierarchy) Output.WriteLine("  text \"" + t.text + "\"");
			Output.WriteLine("world: camera " + (View != null ? View.name + " " + View.transform.position : "none"));
			foreach (GameObject o in Engine.objects)
			{
				Renderer r = o.GetComponent<Renderer>();
				if (r == null || !r.enabled || !o.activeInHierarchy) continue;
				TextMesh t = o.GetComponent<TextMesh>();
				Output.WriteLine("  " + o.name + " " + o.transform.position + (t != null ? " \"" + t.text + "\"" : string.Empty));
			}
		}
	}
}
