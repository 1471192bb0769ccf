// Stand-in for the Unity engine (assembly UnityEngine), written from the project's callers:
// Application, the running program. The player stand-in sets dataPath; pages the program asks to
// open and calls to the hosting web page are recorded and printed.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		OSXWebPlayer = 3,
		OSXDashboardPlayer = 4,
		WindowsWebPlayer = 5,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
		LinuxEditor = 16,
		WebGLPlayer = 17
	}

	public static class Application
	{
		// The program is a desktop player of the kind it was built for (its printer and help paths
		// are written for it); the player stand-in or a test may change this.
		public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;

		public static string dataPath = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/', '\\');
		public static string companyName = "DefaultCompany";
		public static string productName = "App";
		public static string persistentDataPath = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), companyName), productName).Replace('\\', '/');
		// a desktop player is not loaded from a web page
		public static string absoluteURL = string.Empty;
		public static string version = "1.0";
		public static bool runInBackground;
		public static int targetFrameRate = -1;

		public static bool quitRequested;
		public static List<string> openedURLs = new List<string>();
		public static List<string> externalCalls = new List<string>();

		public static bool isEditor
		{
			get { return platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.LinuxEditor; }
		}

		public static void OpenURL(string url)
		{
			openedURLs.Add(url);
			Debug.Log("Application.OpenURL: " + url);
		}

		public static void ExternalCall(string functionName, params object[] args)
		{
			string call = functionName + "(";
			for (int i = 0; i < args.Length; i++)
				call += (i > 0 ? ", " : string.Empty) + "\"" + args[i] + "\"";
			call += ")";
			externalCalls.Add(call);
			Debug.Log("Application.ExternalCall: " + call);
		}

		public static void Quit()
		{
			quitRequested = true;
			Debug.Log("Application.Quit");
		}
	}

	// The screen: 1280 x 800 unless the player stand-in sets another size.
	public static class Screen
	{
		static int screenWidth = 1280;
		static int screenHeight = 800;
		public static bool fullScreen;
		public static float dpi = 96f;

		public static int width
		{
			get { return screenWidth; }
		}

		public static int height
		{
			get { return screenHeight; }
		}

		public static void SetResolution(int _width, int _height, bool _fullscreen)
		{
			screenWidth = _width;
			screenHeight = _height;
			fullScreen = _fullscreen;
		}
	}
}
