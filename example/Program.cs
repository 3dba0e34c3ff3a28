using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The host: plays the engine player's part. Starts at scene 0 (or the index given), then reads
/// standard input one step a line, "N [Key ...]": N frames at 60 a second holding those keys. Prints
/// each GUIText and TextMesh text when it changes, and a line when a scene loads.
/// </summary>
public static class Program
{
	static readonly Dictionary<Component, string> shown = new Dictionary<Component, string>();

	public static void Main(string[] args)
	{
		int scene = args.Length > 0 ? int.Parse(args[0]) : 0;
		// The G key saves screenshots to the Desktop folder, which a desktop machine has.
		Directory.CreateDirectory(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), "Desktop"));
		Scenes.Start(scene);
		Engine.sceneBuilder = index =>
		{
			Console.WriteLine("frame " + Time.frameCount + ": scene " + index + " loaded");
			Scenes.Build(index);
		};
		Console.WriteLine("frame 0: scene " + scene + " loaded");
		Show();
		string line;
		while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0 || words[0].StartsWith("#")) continue;
			KeyCode[] keys = words.Skip(1).Select(k => (KeyCode)Enum.Parse(typeof(KeyCode), k, true)).ToArray();
			for (int n = int.Parse(words[0]); n > 0 && !Engine.quitRequested; n--)
			{
				Engine.RunFrame(1f / 60f, keys);
				Show();
			}
		}
		if (Engine.quitRequested) Console.WriteLine("frame " + Time.frameCount + ": quit");
	}

	/// <summary>Prints each text on screen that changed since the last frame.</summary>
	static void Show()
	{
		var texts = UnityEngine.Object.FindObjectsOfType<GUIText>().Select(t => new KeyValuePair<Component, string>(t, t.text))
			.Concat(UnityEngine.Object.FindObjectsOfType<TextMesh>().Select(t => new KeyValuePair<Component, string>(t, t.text)));
		foreach (var text in texts)
		{
			string old;
			if (shown.TryGetValue(text.Key, out old) && old == text.Value) continue;
			shown[text.Key] = text.Value;
			if (old != null || text.Value != "")
				Console.WriteLine("frame " + Time.frameCount + " scene " + Application.loadedLevel + " " + text.Key.gameObject.name + ": " + text.Value.Replace("\n", "\\n"));
		}
		foreach (Component gone in shown.Keys.Where(c => !c).ToList()) shown.Remove(gone);
	}
}
