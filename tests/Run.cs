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

	/// <summary>
	/// A new start of the program; with _dataDir it starts again on that user data folder (a fresh one otherwise).
	/// </summary>
	public static Scene Start(GUIMode _mode, int _frames = 60, string _dataDir = null)
	{
		PlayerLoop.Reset();
		errors = new StringWriter();
		Console.SetError(errors);
		string dataDir = _dataDir ?? Path.Combine(Path.GetTempPath(), "001_part_tests", Guid.NewGuid().ToString("N"), "user", "data");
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
	/// The jobs behind the PC licence gate: the test itself sets the activation.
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

	/// <summary>
	/// A click on the control drawn last (the topmost, e.g. a dialog's button) whose text is exactly _text.
	/// </summary>
	public static void ClickLast(string _text)
	{
		GUIRecord record = GUIRecorder.lastRepaint.LastOrDefault(r => r.text == _text);
		Assert.True(record != null, "nothing drawn with the text " + _text);
		Command(string.Format(System.Globalization.CultureInfo.InvariantCulture, "click {0} {1}", record.rect.center.x, record.rect.center.y));
	}

	/// <summary>
	/// Clicks the control of a settings row (its toggle or its button): the first button drawn after
	/// its label.
	/// </summary>
	public static void ClickButtonOfRow(string _rowLabel)
	{
		GUIRecord label = GUIRecorder.lastRepaint.LastOrDefault(r => r.text == _rowLabel);
		Assert.True(label != null, "no row " + _rowLabel + "\n" + GUIRecorder.Dump());
		GUIRecord button = GUIRecorder.lastRepaint.Skip(GUIRecorder.lastRepaint.IndexOf(label) + 1).First(r => r.kind == "Button");
		Command(string.Format(System.Globalization.CultureInfo.InvariantCulture, "click {0} {1}", button.rect.center.x, button.rect.center.y));
		PlayerLoop.Frames(1);
	}

	public static GUIRecord Find(string _text)
	{
		return GUIRecorder.Find(_text);
	}

	public static bool Drawn(string _text)
	{
		return GUIRecorder.lastRepaint.Any(r => r.text.Contains(_text));
	}

	static System.Diagnostics.Process servers;
	static System.Net.IWebProxy engineProxy;
	public static string serversRoot;
	public static int serversHttpPort;
	public static int serversSmtpPort;

	/// <summary>
	/// The servers' stand-in (stubs/Servers, README): started once for the test run on free loopback
	/// ports, its data in serversRoot, ended with the run. From this call on the engine's requests go
	/// through it, as with the README's http_proxy, until StopUsingServers().
	/// </summary>
	public static void UseServers()
	{
		if (servers == null)
		{
			serversRoot = Path.Combine(Path.GetTempPath(), "001_part_tests", Guid.NewGuid().ToString("N"), "servers");
			System.Diagnostics.ProcessStartInfo info = new System.Diagnostics.ProcessStartInfo("mono",
				"\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Servers.exe") + "\" --port 0 --smtp-port 0 --root \"" + serversRoot + "\" --parent " + System.Diagnostics.Process.GetCurrentProcess().Id);
			info.UseShellExecute = false;
			info.RedirectStandardOutput = true;
			servers = System.Diagnostics.Process.Start(info);
			AppDomain.CurrentDomain.ProcessExit += (s, e) => { try { servers.Kill(); } catch (Exception) { } };
			// "http 127.0.0.1:P", "smtp 127.0.0.1:Q", then its log, read on so that it never waits on a full pipe
			serversHttpPort = int.Parse(servers.StandardOutput.ReadLine().Split(':')[1]);
			serversSmtpPort = int.Parse(servers.StandardOutput.ReadLine().Split(':')[1]);
			System.Threading.Thread log = new System.Threading.Thread(() => { while (servers.StandardOutput.ReadLine() != null) { } });
			log.IsBackground = true;
			log.Start();
			engineProxy = System.Net.WebRequest.DefaultWebProxy;
		}
		System.Net.WebRequest.DefaultWebProxy = new System.Net.WebProxy("http://127.0.0.1:" + serversHttpPort);
	}

	public static void StopUsingServers()
	{
		if (servers != null) System.Net.WebRequest.DefaultWebProxy = engineProxy;
	}

	public static void NoErrors()
	{
		Assert.DoesNotContain("Exception", errors.ToString());
	}

	static readonly string pdfFolder = Path.Combine(Environment.GetEnvironmentVariable("HOME") ?? "/root", "PDF");

	/// <summary>
	/// The PDF files the CUPS-PDF queue writes in ~/PDF while and after the action runs (waits until
	/// their count settles).
	/// </summary>
	public static int CountPdfsPrintedBy(Action _action)
	{
		Directory.CreateDirectory(pdfFolder);
		int before = Directory.GetFiles(pdfFolder, "*.pdf").Length;
		_action();
		int count = before, stable = 0;
		for (int i = 0; i < 120 && stable < 6; i++)
		{
			System.Threading.Thread.Sleep(500);
			int now = Directory.GetFiles(pdfFolder, "*.pdf").Length;
			stable = now == count && now > before ? stable + 1 : 0;
			count = now;
		}
		return count - before;
	}
}
