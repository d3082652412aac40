// The player: starts the game at Splash (or --scene) and reads the player's commands from stdin.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

static class Program
{
	static int Main(string[] args)
	{
		string scene = "Splash";
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			switch (args[i])
			{
			case "--scene": scene = args[i + 1]; break;
			case "--screen":
				string[] wh = args[i + 1].Split('x');
				Engine.SetScreen(int.Parse(wh[0]), int.Parse(wh[1]));
				break;
			case "--seed": UnityEngine.Random.seed = int.Parse(args[i + 1]); break;
			case "--prefs": Engine.PrefsFile = args[i + 1]; break;
			default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
			}
		}
		Engine.Report = line => Console.WriteLine(Engine.frame + " " + line);
		Scenes.Register();
		Engine.LoadScene(scene);
		string input;
		while (!Engine.QuitRequested && (input = Console.ReadLine()) != null)
		{
			int hash = input.IndexOf('#');
			string[] w = (hash >= 0 ? input.Substring(0, hash) : input).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) continue;
			try
			{
				if (!Command(w)) break;
			}
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
			{
				Console.WriteLine(Engine.frame + " error " + input.Trim());
			}
		}
		return 0;
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	// Points come from the top left; Unity's input has y up from the bottom.
	static Vector2 P(string x, string y) { return new Vector2(F(x), Screen.height - F(y)); }

	static bool Command(string[] w)
	{
		switch (w[0])
		{
		case "wait": Frames(int.Parse(w[1])); break;
		case "tap":
			Down(P(w[1], w[2]));
			Frames(1);
			Up();
			Frames(1);
			break;
		case "drag":
			if (w.Length < 6 || w.Length % 2 != 0) throw new FormatException();
			Vector2[] path = new Vector2[(w.Length - 2) / 2];
			for (int i = 0; i < path.Length; i++) path[i] = P(w[1 + 2 * i], w[2 + 2 * i]);
			Drag(new Vector2[][] { path }, int.Parse(w[w.Length - 1]));
			break;
		case "drag2":
			Drag(new Vector2[][] { new Vector2[] { P(w[1], w[2]), P(w[3], w[4]) }, new Vector2[] { P(w[5], w[6]), P(w[7], w[8]) } }, int.Parse(w[9]));
			break;
		case "fingers":
			int k = int.Parse(w[1]);
			for (int i = 0; i < k; i++) Engine.Fingers[i] = new Vector2(Screen.width / 2 + 40 * i, Screen.height / 2);
			Frames(int.Parse(w[2]));
			Engine.Fingers.Clear();
			Frames(1);
			break;
		case "mouse": Engine.MousePosition = P(w[1], w[2]); break;
		case "press": Engine.Buttons[int.Parse(w[1])] = true; break;
		case "release": Engine.Buttons[int.Parse(w[1])] = false; break;
		case "key":
			KeyCode key = (KeyCode)Enum.Parse(typeof(KeyCode), w[1]);
			Engine.Keys.Add(key);
			Frames(1);
			Engine.Keys.Remove(key);
			Frames(1);
			break;
		case "show": Show(); break;
		case "quit": return false;
		default: throw new FormatException();
		}
		return true;
	}

	static void Frames(int n)
	{
		for (int i = 0; i < n && !Engine.QuitRequested; i++) Engine.Step();
	}

	// Finger 0 and mouse button 0 go down together.
	static void Down(Vector2 p)
	{
		Engine.Fingers[0] = p;
		Engine.MousePosition = p;
		Engine.Buttons[0] = true;
	}

	static void Up()
	{
		Engine.Fingers.Clear();
		Engine.Buttons[0] = false;
	}

	// Each finger goes down at the first point of its path and moves to each next point in n frames.
	static void Drag(Vector2[][] paths, int n)
	{
		Down(paths[0][0]);
		for (int f = 1; f < paths.Length; f++) Engine.Fingers[f] = paths[f][0];
		Frames(1);
		for (int leg = 1; leg < paths[0].Length; leg++)
			for (int i = 1; i <= n; i++)
			{
				for (int f = 0; f < paths.Length; f++) Engine.Fingers[f] = paths[f][leg - 1] + (paths[f][leg] - paths[f][leg - 1]) * ((float)i / n);
				Engine.MousePosition = Engine.Fingers[0];
				Frames(1);
			}
		Up();
		Frames(1);
	}

	static string V(Vector3 v)
	{
		return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", v.x, v.y, v.z);
	}

	// The last frame's GUI draws, then each active object and what it shows.
	static void Show()
	{
		foreach (KeyValuePair<string, Rect> d in Engine.GuiDraws)
			Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "{0} gui {1} {2:F0} {3:F0} {4:F0} {5:F0}",
				Engine.frame, d.Key == "" ? "-" : d.Key, d.Value.x, d.Value.y, d.Value.width, d.Value.height));
		foreach (GameObject go in Engine.Objects)
		{
			if (!go.active) continue;
			string line = Engine.frame + " object " + go.name + " pos " + V(go.transform.position) + " rot " + V(go.transform.eulerAngles);
			MeshFilter mf = go.GetComponent<MeshFilter>();
			if (mf != null && mf.sharedMesh != null)
			{
				line += " mesh";
				foreach (Vector3 v in mf.sharedMesh.vertices) line += " " + V(v);
			}
			Renderer r = go.renderer;
			if (r != null)
				foreach (Material m in r.sharedMaterials)
					line += " tex " + (m.mainTexture != null ? m.mainTexture.name : "-") + " queue " + m.renderQueue;
			Animation a = go.animation;
			if (a != null) line += " anim " + a.current;
			GUITexture g = go.guiTexture;
			if (g != null)
				line += string.Format(CultureInfo.InvariantCulture, " inset {0:F0} {1:F0} {2:F0} {3:F0} {4}", g.pixelInset.x, g.pixelInset.y, g.pixelInset.width, g.pixelInset.height, g.enabled ? "on" : "off");
			Console.WriteLine(line);
		}
	}
}
