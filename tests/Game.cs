using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

// The game as a player runs it: the example's program in a folder of its own (where it keeps its
// PlayerPrefs.txt), fed typed commands, each answered by the screen text.
sealed class Game : IDisposable {
	public readonly string Folder;
	public string Screen;
	readonly Process process;

	public Game (string prefs = "", string args = "", string folder = null) {
		Folder = folder ?? Directory.CreateTempSubdirectory ().FullName;
		if (prefs != "")
			File.WriteAllText (Path.Combine (Folder, "PlayerPrefs.txt"), prefs.Replace (' ', '\n'));
		var start = new ProcessStartInfo ("dotnet", $"\"{Path.Combine (AppContext.BaseDirectory, "Example.dll")}\" {args}") {
			WorkingDirectory = Folder, RedirectStandardInput = true, RedirectStandardOutput = true };
		process = Process.Start (start);
		Screen = Read ();
	}

	public string[] Prefs => File.ReadAllLines (Path.Combine (Folder, "PlayerPrefs.txt"));
	public bool Ended => process.WaitForExit (10000);

	string Read () {
		var text = new StringBuilder ();
		for (string line; !string.IsNullOrEmpty (line = process.StandardOutput.ReadLine ()); )
			text.AppendLine (line);
		return text.ToString ();
	}

	string Send (string command) {
		process.StandardInput.WriteLine (command);
		return Read ();
	}

	public string Do (string command) => Screen = Send (command);

	// The rect (x, y, width, height) of the first thing of that kind on screen whose text matches.
	public float[] RectOf (string kind, string text = ".*") {
		Match m = Regex.Match (Screen, $@"^{kind} \((\S+), (\S+), (\S+), (\S+)\) (?:{text})\r?$", RegexOptions.Multiline);
		Assert.True (m.Success, $"no {kind} {text} on screen:\n{Screen}");
		return m.Groups.Values.Skip (1).Select (g => float.Parse (g.Value, CultureInfo.InvariantCulture)).ToArray ();
	}

	// Clicks the point dx, dy pixels into a rect.
	public string ClickIn (float[] r, float dx, float dy) => Do (FormattableString.Invariant ($"click {r[0] + dx} {r[1] + dy}"));

	public string Click (string button) {
		float[] r = RectOf ("Button", Regex.Escape (button));
		return ClickIn (r, r[2] / 2, r[3] / 2);
	}

	// Clicks the cell of a one-column SelectionGrid that holds the option.
	public string Choose (string option) {
		float[] r = RectOf ("SelectionGrid", $".*{Regex.Escape (option)}.*");
		string[] cells = Screen.Split ('\n').First (l => l.StartsWith ("SelectionGrid") && l.Contains (option)).Split (": ", 2)[1].Split (" | ");
		return ClickIn (r, r[2] / 2, r[3] * (Array.FindIndex (cells, c => c.Trim () == option) + 0.5f) / cells.Length);
	}

	public string Show (string name) => Send ("show " + name);

	// A vector of `show NAME`, e.g. Show ("Ball", "velocity").
	public float[] Show (string name, string what) {
		Match m = Regex.Match (Show (name), what + @" \(([^)]*)\)");
		return m.Groups[1].Value.Split (", ").Select (v => float.Parse (v, CultureInfo.InvariantCulture)).ToArray ();
	}

	public void Dispose () {
		if (!process.HasExited)
			process.Kill ();
	}
}
