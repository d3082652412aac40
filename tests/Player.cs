using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

// Runs the player as a person would: commands on stdin, what it prints on stdout.
class Run
{
	public readonly List<string> Lines = new List<string>();

	public Run(string commands, params string[] args)
	{
		ProcessStartInfo info = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false };
		info.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "player.dll"));
		foreach (string a in args) info.ArgumentList.Add(a);
		if (!args.Contains("--prefs"))
		{
			info.ArgumentList.Add("--prefs");
			info.ArgumentList.Add(Path.GetTempFileName());
		}
		using (Process p = Process.Start(info))
		{
			p.StandardInput.Write(commands.Replace("; ", "\n") + "\n");
			p.StandardInput.Close();
			string line;
			while ((line = p.StandardOutput.ReadLine()) != null) Lines.Add(line);
			p.WaitForExit();
		}
	}

	public bool Has(string text) { return Lines.Any(l => l.Substring(l.IndexOf(' ') + 1) == text); }

	// The frame of the first line that reads text, or -1.
	public int Frame(string text)
	{
		string l = Lines.FirstOrDefault(x => x.Substring(x.IndexOf(' ') + 1) == text);
		return l == null ? -1 : int.Parse(l.Substring(0, l.IndexOf(' ')));
	}

	// The object's line in the n-th `show` (counting from 0; -1 the last).
	public string Object(string name, int show = -1)
	{
		List<string> found = Lines.Where(l => l.Contains(" object " + name + " pos ")).ToList();
		return found[show < 0 ? found.Count + show : show];
	}

	public List<string> Gui(int show = -1)
	{
		List<int> frames = Lines.Where(l => l.Contains(" gui ")).Select(l => int.Parse(l.Substring(0, l.IndexOf(' ')))).Distinct().ToList();
		int f = frames[show < 0 ? frames.Count + show : show];
		return Lines.Where(l => l.StartsWith(f + " gui ")).Select(l => l.Substring(l.IndexOf("gui ") + 4)).ToList();
	}

	// A vector after a key in an object line: "pos", "rot", or "mesh" (the first vertex).
	public static float[] Vec(string line, string key)
	{
		Match m = Regex.Match(line, key + @" \(([-\d.]+), ([-\d.]+), ([-\d.]+)\)");
		return new float[] { F(m.Groups[1].Value), F(m.Groups[2].Value), F(m.Groups[3].Value) };
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
}
