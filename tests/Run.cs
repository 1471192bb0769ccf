using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the app as the player does (a fresh user data folder, the scene, the engine's frames) and
/// drives it with the player's own commands.
/// </summary>
public static class Run
{
	public static Scene scene;
	public static StringWriter errors;

	public static Scene Start(GUIMode _mode, int _frames = 60)
	{
		PlayerLoop.Reset();
		errors = new StringWriter();
		Console.SetError(errors);
		string dataDir = Path.Combine(Path.GetTempPath(), "001_part_tests", Guid.NewGuid().ToString("N"), "user", "data");
		scene = Player.Start(_mode, dataDir, 1280, 800);
		PlayerLoop.Frames(_frames);
		return scene;
	}

	/// <summary>
	/// Runs frames until the condition holds; a WWW request takes real time, so this waits up to 60 s.
	/// </summary>
	public static void FramesUntil(Func<bool> _condition)
	{
		DateTime end = DateTime.Now.AddSeconds(60);
		while (!_condition() && DateTime.Now < end)
		{
			PlayerLoop.Frame();
			System.Threading.Thread.Sleep(10);
		}
	}

	/// <summary>
	/// The jobs behind the PC licence gate: the test itself sets the activation, as PLAN.md says.
	/// </summary>
	public static void PassLicenceGate()
	{
		scene.activator.activationStatus = ActivationStatus.Activated;
		scene.guiManager.OpenCloseActivationStatusWindow(false);
		PlayerLoop.Frames(2);
	}

	public static void Command(string _line)
	{
		Assert.True(Player.Command(_line) || Application.quitRequested);
	}

	public static void Click(string _text)
	{
		Assert.True(Find(_text) != null, "nothing drawn with the text " + _text);
		Command("click \"" + _text + "\"");
	}

	public static GUIRecord Find(string _text)
	{
		return GUIRecorder.Find(_text);
	}

	public static bool Drawn(string _text)
	{
		return GUIRecorder.lastRepaint.Any(r => r.text.Contains(_text));
	}

	public static void NoErrors()
	{
		Assert.DoesNotContain("Exception", errors.ToString());
	}
}
