// Stand-in for the Unity player (the app's exe): it builds the scene, runs the engine's frames and
// plays the commands read from standard input as the user's input.
//   mono Player.exe [--mode PC|Online|Terminal|Mobile] [--data DIR] [--size WxH]
// Commands: frame N | click X Y | click "text" | rightclick X Y | drag X1 Y1 X2 Y2 | type "text" | key NAME |
// wheel D | dump | quit
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

public static class Player
{
	public static int Main(string[] _args)
	{
		GUIMode mode = GUIMode.PC;
		string dataDir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "001_part");
		int width = 1280, height = 800;
		for (int i = 0; i + 1 < _args.Length; i += 2)
		{
			if (_args[i] == "--mode") mode = (GUIMode)Enum.Parse(typeof(GUIMode), _args[i + 1], true);
			else if (_args[i] == "--data") dataDir = Path.GetFullPath(_args[i + 1]);
			else if (_args[i] == "--size")
			{
				string[] size = _args[i + 1].Split('x');
				width = int.Parse(size[0]);
				height = int.Parse(size[1]);
			}
		}
		Start(mode, dataDir, width, height);
		string line;
		while ((line = Console.In.ReadLine()) != null)
		{
			if (!Command(line.Trim())) break;
		}
		return 0;
	}

	/// <summary>
	/// Lays out the user's data folder (a copy of the shipped content on the first start) and builds the scene.
	/// </summary>
	public static Scene Start(GUIMode _mode, string _dataDir, int _width, int _height)
	{
		CopyContent(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Content"), _dataDir);
		Screen.SetResolution(_width, _height, false);
		PlayerPrefs.filePath = Path.Combine(_dataDir, "PlayerPrefs.txt");
		return Scene.Build(_mode, _dataDir);
	}

	static void CopyContent(string _from, string _to)
	{
		Directory.CreateDirectory(_to);
		if (!Directory.Exists(_from)) return;
		foreach (string dir in Directory.GetDirectories(_from, "*", SearchOption.AllDirectories))
		{
			Directory.CreateDirectory(Path.Combine(_to, dir.Substring(_from.Length + 1)));
		}
		foreach (string file in Directory.GetFiles(_from, "*", SearchOption.AllDirectories))
		{
			string target = Path.Combine(_to, file.Substring(_from.Length + 1));
			if (!File.Exists(target)) File.Copy(file, target);
		}
	}

	/// <summary>
	/// Plays one command; false ends the run.
	/// </summary>
	public static bool Command(string _line)
	{
		if (_line.Length == 0) return true;
		string verb = _line.Split(' ')[0];
		string rest = _line.Substring(verb.Length).Trim();
		string[] parts = rest.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		switch (verb)
		{
		case "frame":
			PlayerLoop.Frames(parts.Length > 0 ? int.Parse(parts[0]) : 1);
			break;
		case "click":
		case "rightclick":
			Vector2 point;
			if (rest.StartsWith("\""))
			{
				GUIRecord record = GUIRecorder.Find(Unquote(rest));
				if (record == null)
				{
					Console.WriteLine("no control with text " + rest);
					return true;
				}
				point = record.rect.center;
			}
			else
			{
				point = new Vector2(Number(parts[0]), Number(parts[1]));
			}
			if (verb == "click") PlayerInput.Click(point.x, point.y);
			else PlayerInput.RightClick(point.x, point.y);
			Play();
			break;
		case "drag":
			Vector2 from = new Vector2(Number(parts[0]), Number(parts[1]));
			Vector2 to = new Vector2(Number(parts[2]), Number(parts[3]));
			PlayerInput.MouseDown(from.x, from.y, 0);
			for (int i = 1; i <= 5; i++)
			{
				Vector2 step = Vector2.Lerp(from, to, i / 5f);
				PlayerInput.MoveMouse(step.x, step.y);
			}
			PlayerInput.MouseUp(to.x, to.y, 0);
			Play();
			break;
		case "type":
			// \n types Return and \b Backspace.
			PlayerInput.Type(Unquote(rest).Replace("\\n", "\n").Replace("\\b", "\b"));
			Play();
			break;
		case "key":
			PlayerInput.Key((KeyCode)Enum.Parse(typeof(KeyCode), rest, true));
			Play();
			break;
		case "wheel":
			PlayerInput.Wheel(Number(rest));
			Play();
			break;
		case "dump":
			foreach (GUIRecord record in GUIRecorder.lastRepaint) Console.WriteLine(record.ToString());
			Console.WriteLine("end of dump");
			break;
		case "quit":
			return false;
		default:
			Console.WriteLine("unknown command: " + _line);
			break;
		}
		Console.Out.Flush();
		return !Application.quitRequested;
	}

	/// <summary>
	/// Runs the frames that play the queued input, and one more so the screen shows its result.
	/// </summary>
	static void Play()
	{
		do PlayerLoop.Frame(); while (!PlayerInput.Idle);
		PlayerLoop.Frame();
	}

	static float Number(string _text)
	{
		return float.Parse(_text, CultureInfo.InvariantCulture);
	}

	static string Unquote(string _text)
	{
		return _text.Length >= 2 && _text.StartsWith("\"") && _text.EndsWith("\"") ? _text.Substring(1, _text.Length - 2) : _text;
	}
}
