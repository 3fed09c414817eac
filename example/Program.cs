// The start: runs the game from commands typed one a line on standard input, until its end or
// until the game quits. The first argument is the leaderboard's address.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public class Program
{
	public static void Main(string[] _args)
	{
		Scenes.Register(_args.Length > 0 ? _args[0] : null);
		Host.Load("menu");
		string line;
		while (!Host.s_quit && (line = Console.ReadLine()) != null)
			Console.Write(Run(line));
		if (Host.s_quit)
			Console.WriteLine("quit");
	}

	static float Number(string _text)
	{
		return float.Parse(_text, CultureInfo.InvariantCulture);
	}

	static void Frames(float _seconds)
	{
		for (int i = Mathf.RoundToInt(_seconds / Host.s_frameTime); i > 0 && !Host.s_quit; i--)
			Host.Frame();
	}

	// Carries out one command and gives what it prints; a "#" starts a comment.
	public static string Run(string _line)
	{
		_line = _line.Split('#')[0].Trim();
		string[] words = _line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return string.Empty;
		switch (words[0] + "/" + Math.Min(words.Length, 3))
		{
		case "wait/2":
			Frames(Number(words[1]));
			break;
		case "press/2":
			Host.Press(words[1]);
			Frames(2 * Host.s_frameTime);
			break;
		case "axis/3":
			Host.SetAxis("Horizontal", Number(words[1]));
			Host.SetAxis("Vertical", Number(words[2]));
			break;
		case "mouse/3":
			Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0);
			break;
		case "type/2":
		case "type/3":
			Host.TypeText(_line.Substring(5).Replace("\\b", "\b").Replace("\\n", "\n"));
			Frames(Host.s_frameTime);
			break;
		case "click/2":
		case "click/3":
			GameObject clicked = Host.Find(words[1]);
			if (!clicked)
				return "no active object " + words[1] + "\n";
			Host.Click(clicked, words.Length > 2 ? Number(words[2]) : 0);
			Frames(2 * Host.s_frameTime);
			break;
		case "show/1":
			return Show();
		default:
			return "commands: wait S, press NAME, axis H V, mouse X Y, type TEXT, click NAME [X], show\n";
		}
		return string.Empty;
	}

	// The level and time, what is to be seen on the screen, the enemies, the player and the saved
	// preferences.
	static string Show()
	{
		StringWriter show = new StringWriter(CultureInfo.InvariantCulture);
		show.WriteLine("level {0}, time scale {1}, cursor {2}", Application.loadedLevelName, Time.timeScale, Screen.showCursor ? "shown" : "hidden");
		foreach (GameObject shown in Host.activeObjects)
		{
			TextMesh text = shown.GetComponent<TextMesh>();
			Renderer renderer = shown.GetComponent<Renderer>();
			// A text faded out by its menu page is not to be seen either.
			if (text && text.text != null && (!renderer || renderer.enabled && renderer.material.color.a > 0))
				show.WriteLine("  {0}: {1}", shown.name, text.text.TrimEnd('\n').Replace("\n", " | "));
			GUITexture picture = shown.guiTexture;
			if (picture && picture.enabled)
				show.WriteLine("  picture {0}: {1}", shown.name, picture.texture ? picture.texture.name : string.Empty);
			Animation animation = shown.GetComponent<Animation>();
			if (animation && animation.playing.Any())
				show.WriteLine("  animation {0}: {1}", shown.name, string.Join(", ", animation.playing));
		}
		foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("enemy"))
			show.WriteLine("  enemy {0} at {1}", enemy.name, enemy.transform.position);
		GameObject player = GameObject.FindWithTag("Player");
		if (player)
			show.WriteLine("  player at {0}", player.transform.position);
		show.WriteLine("  prefs: {0}", string.Join(", ", Host.prefs.Select(_pref => _pref.Key + "=" + _pref.Value)));
		return show.ToString();
	}
}
