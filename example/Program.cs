using System;
using UnityEngine;

/// <summary>
/// The start: it adds the scenes, loads scene 0 and runs frames, reading one command a line from
/// standard input. The first argument, if any, is the platform (Android, IPhonePlayer). Player prefs
/// go to the folder in GAME_SAVE_DIR, else ./save.
/// </summary>
public static class Program
{
	public static void Main(string[] args)
	{
		if (args.Length > 0)
			Host.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), args[0]);
		PlayerPrefs.Load(Environment.GetEnvironmentVariable("GAME_SAVE_DIR") ?? "save");
		Scenes.Add();
		Application.LoadLevel(0);
		Host.Frame();

		string line;
		while (!Host.quitRequested && (line = Console.ReadLine()) != null)
			Commands.Run(line);
		if (!Host.quitRequested)
			Application.Quit();
	}
}

public static class Commands
{
	/// <summary>Taps land low in the middle, where no button or lane is.</summary>
	static readonly Vector3 TAP_POINT = new Vector3(0, -80, 0);

	public static void Run(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 2);
		switch (words[0])
		{
		case "frames":
			for (int i = int.Parse(words[1]); i > 0; i--)
				Host.Frame();
			break;
		case "press":
			Host.Press(TAP_POINT);
			Host.Frame();
			break;
		case "release":
			Host.Release(TAP_POINT);
			Host.Frame();
			break;
		case "tap":
			Run("press");
			Run("release");
			break;
		case "click":
			GameObject go = GameObject.Find(words[1]);
			if (go == null)
			{
				Console.WriteLine("nothing named " + words[1]);
				break;
			}
			Host.Press(go.transform.position);
			Host.Frame();
			Host.Release(go.transform.position);
			Host.Frame();
			break;
		case "back":
			Host.KeyUp(KeyCode.Escape);
			Host.Frame();
			break;
		case "pause":
			Host.ApplicationFocus(false);
			Host.ApplicationPause(true);
			break;
		case "resume":
			Host.ApplicationFocus(true);
			Host.ApplicationPause(false);
			break;
		case "look":
			foreach (GameObject o in Host.Objects)
			{
				SpriteRenderer sprite = o.GetComponent<SpriteRenderer>();
				TextMesh text = o.GetComponent<TextMesh>();
				if (sprite != null && sprite.enabled)
					Console.WriteLine(o.name + " " + o.transform.position + " " + (sprite.sprite == null ? "" : sprite.sprite.name));
				else if (text != null)
					Console.WriteLine(o.name + " " + o.transform.position + " \"" + text.text + "\"");
			}
			break;
		case "quit":
			Application.Quit();
			break;
		case "":
			break;
		default:
			Console.WriteLine("commands: frames N, press, release, tap, click NAME, back, pause, resume, look, quit");
			break;
		}
	}
}
