// Stand-in for the Unity engine: Input (mouse, keys, axes, touches), Touch, TouchPhase,
// TouchScreenKeyboard, Cursor and CursorMode, written from the project's callers. The state comes
// from the player's commands (PlayerInput): at the start of each frame NextFrame applies the next
// queued step, which also gives the GUI events that frame's OnGUI passes handle (GUIPasses).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Input
	{
		/// <summary>Mouse position in top-left GUI coordinates (kept between commands).</summary>
		internal static Vector2 mouseGUI;
		static Vector2 mouseDelta;
		static readonly HashSet<int> buttonsHeld = new HashSet<int>();
		static readonly HashSet<int> buttonsDown = new HashSet<int>();
		static readonly HashSet<int> buttonsUp = new HashSet<int>();
		static readonly HashSet<KeyCode> keysHeld = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
		static float wheel;
		static string typed = string.Empty;

		/// <summary>The GUI events of this frame, in order (handled by the OnGUI passes).</summary>
		internal static readonly List<Event> frameEvents = new List<Event>();

		public static bool multiTouchEnabled = true;

		/// <summary>Mouse position in screen pixels, bottom-left origin (as Unity).</summary>
		public static Vector3 mousePosition { get { return new Vector3(mouseGUI.x, Screen.height - mouseGUI.y, 0f); } }

		/// <summary>Wheel notches this frame; positive is the wheel turned away from the user.</summary>
		public static Vector2 mouseScrollDelta { get { return new Vector2(0f, wheel); } }

		public static bool GetMouseButton(int button) { return buttonsHeld.Contains(button); }
		public static bool GetMouseButtonDown(int button) { return buttonsDown.Contains(button); }
		public static bool GetMouseButtonUp(int button) { return buttonsUp.Contains(button); }

		public static bool GetKey(KeyCode key) { return keysHeld.Contains(key) || IsMouseKey(key, buttonsHeld); }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key) || IsMouseKey(key, buttonsDown); }
		public static bool GetKeyUp(KeyCode key) { return keysUp.Contains(key) || IsMouseKey(key, buttonsUp); }
		public static bool GetKey(string name) { return GetKey(KeyFromName(name)); }
		public static bool GetKeyDown(string name) { return GetKeyDown(KeyFromName(name)); }
		public static bool GetKeyUp(string name) { return GetKeyUp(KeyFromName(name)); }

		public static bool anyKey { get { return keysHeld.Count > 0 || buttonsHeld.Count > 0; } }
		public static bool anyKeyDown { get { return keysDown.Count > 0 || buttonsDown.Count > 0; } }

		/// <summary>Characters typed this frame.</summary>
		public static string inputString { get { return typed; } }

		/// <summary>
		/// "Mouse ScrollWheel": 0.1 per wheel notch this frame (positive away from the user);
		/// "Mouse X"/"Mouse Y": 0.1 per pixel the mouse moved this frame (Y positive upwards);
		/// "Horizontal"/"Vertical": -1, 0 or 1 from the arrow keys and A/D, S/W held; any other axis 0.
		/// </summary>
		public static float GetAxis(string axisName)
		{
			switch (axisName)
			{
				case "Mouse ScrollWheel": return 0.1f * wheel;
				case "Mouse X": return 0.1f * mouseDelta.x;
				case "Mouse Y": return -0.1f * mouseDelta.y;
				case "Horizontal": return KeyAxis(KeyCode.RightArrow, KeyCode.D) - KeyAxis(KeyCode.LeftArrow, KeyCode.A);
				case "Vertical": return KeyAxis(KeyCode.UpArrow, KeyCode.W) - KeyAxis(KeyCode.DownArrow, KeyCode.S);
			}
			return 0f;
		}

		public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }

		static float KeyAxis(KeyCode _a, KeyCode _b) { return keysHeld.Contains(_a) || keysHeld.Contains(_b) ? 1f : 0f; }

		static bool IsMouseKey(KeyCode _key, HashSet<int> _buttons)
		{
			return _key >= KeyCode.Mouse0 && _key <= KeyCode.Mouse2 && _buttons.Contains(_key - KeyCode.Mouse0);
		}

		/// <summary>Unity's key names ("a", "1", "space", "return", "left shift", "up", "[1]"...).</summary>
		static KeyCode KeyFromName(string _name)
		{
			string n = (_name ?? string.Empty).ToLowerInvariant();
			if (n.Length == 1 && n[0] >= 'a' && n[0] <= 'z') return KeyCode.A + (n[0] - 'a');
			if (n.Length == 1 && n[0] >= '0' && n[0] <= '9') return KeyCode.Alpha0 + (n[0] - '0');
			if (n.Length == 3 && n[0] == '[' && n[2] == ']' && n[1] >= '0' && n[1] <= '9') return KeyCode.Keypad0 + (n[1] - '0');
			if (n.Length >= 2 && n[0] == 'f')
			{
				int f;
				if (int.TryParse(n.Substring(1), out f) && f >= 1 && f <= 12) return KeyCode.F1 + (f - 1);
			}
			switch (n)
			{
				case "backspace": return KeyCode.Backspace;
				case "tab": return KeyCode.Tab;
				case "return": return KeyCode.Return;
				case "enter": return KeyCode.KeypadEnter;
				case "escape": return KeyCode.Escape;
				case "space": return KeyCode.Space;
				case "delete": return KeyCode.Delete;
				case "up": return KeyCode.UpArrow;
				case "down": return KeyCode.DownArrow;
				case "left": return KeyCode.LeftArrow;
				case "right": return KeyCode.RightArrow;
				case "insert": return KeyCode.Insert;
				case "home": return KeyCode.Home;
				case "end": return KeyCode.End;
				case "page up": return KeyCode.PageUp;
				case "page down": return KeyCode.PageDown;
				case "left shift": return KeyCode.LeftShift;
				case "right shift": return KeyCode.RightShift;
				case "left ctrl": return KeyCode.LeftControl;
				case "right ctrl": return KeyCode.RightControl;
				case "left alt": return KeyCode.LeftAlt;
				case "right alt": return KeyCode.RightAlt;
				case "mouse 0": return KeyCode.Mouse0;
				case "mouse 1": return KeyCode.Mouse1;
				case "mouse 2": return KeyCode.Mouse2;
			}
			throw new ArgumentException("Input Key named: " + _name + " is unknown");
		}

		// ---- touches: this desktop has none ----

		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }

		public static Touch GetTouch(int index)
		{
			throw new ArgumentException("Index out of bounds.");
		}

		// ---- applying the player's input ----

		/// <summary>Called by the player loop at the start of each frame: ends last frame's presses and applies the next queued step.</summary>
		internal static void NextFrame()
		{
			buttonsDown.Clear();
			buttonsUp.Clear();
			keysDown.Clear();
			keysUp.Clear();
			wheel = 0f;
			mouseDelta = Vector2.zero;
			typed = string.Empty;
			frameEvents.Clear();
			List<PlayerInput.Action> step = PlayerInput.NextStep();
			if (step == null) return;
			foreach (PlayerInput.Action a in step) Apply(a);
		}

		static EventModifiers HeldModifiers()
		{
			EventModifiers m = EventModifiers.None;
			if (keysHeld.Contains(KeyCode.LeftShift) || keysHeld.Contains(KeyCode.RightShift)) m |= EventModifiers.Shift;
			if (keysHeld.Contains(KeyCode.LeftControl) || keysHeld.Contains(KeyCode.RightControl)) m |= EventModifiers.Control;
			if (keysHeld.Contains(KeyCode.LeftAlt) || keysHeld.Contains(KeyCode.RightAlt)) m |= EventModifiers.Alt;
			return m;
		}

		static Event NewEvent(EventType _type)
		{
			Event e = new Event();
			e.type = _type;
			e.screenMousePosition = mouseGUI;
			e.modifiers = HeldModifiers();
			frameEvents.Add(e);
			return e;
		}

		static void Apply(PlayerInput.Action _a)
		{
			switch (_a.kind)
			{
				case PlayerInput.ActionKind.Move:
					Vector2 to = new Vector2(_a.x, _a.y);
					Vector2 d = to - mouseGUI;
					mouseDelta += d;
					mouseGUI = to;
					if (buttonsHeld.Count > 0 && d != Vector2.zero)
					{
						Event drag = NewEvent(EventType.MouseDrag);
						drag.delta = d;
						drag.button = LowestHeld();
					}
					break;
				case PlayerInput.ActionKind.ButtonDown:
					buttonsHeld.Add(_a.button);
					buttonsDown.Add(_a.button);
					Event down = NewEvent(EventType.MouseDown);
					down.button = _a.button;
					down.clickCount = 1;
					break;
				case PlayerInput.ActionKind.ButtonUp:
					buttonsHeld.Remove(_a.button);
					buttonsUp.Add(_a.button);
					Event up = NewEvent(EventType.MouseUp);
					up.button = _a.button;
					up.clickCount = 1;
					break;
				case PlayerInput.ActionKind.KeyDown:
					if (_a.key != KeyCode.None)
					{
						keysHeld.Add(_a.key);
						keysDown.Add(_a.key);
					}
					if (_a.character != '\0') typed += _a.character;
					Event kd = NewEvent(EventType.KeyDown);
					kd.keyCode = _a.key;
					kd.character = _a.character;
					if (_a.shift) kd.modifiers |= EventModifiers.Shift;
					TouchScreenKeyboard.TakeKey(_a.key, _a.character);
					break;
				case PlayerInput.ActionKind.KeyUp:
					keysHeld.Remove(_a.key);
					keysUp.Add(_a.key);
					Event ku = NewEvent(EventType.KeyUp);
					ku.keyCode = _a.key;
					break;
				case PlayerInput.ActionKind.Wheel:
					wheel += _a.wheel;
					Event w = NewEvent(EventType.ScrollWheel);
					w.delta = new Vector2(0f, -_a.wheel);
					break;
			}
		}

		static int LowestHeld()
		{
			for (int b = 0; b < 3; b++) if (buttonsHeld.Contains(b)) return b;
			return 0;
		}
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public float deltaTime;
		public int tapCount;
		public TouchPhase phase;
		// the name the project's input code reads the finger's movement by
		public Vector2 touchDeltaPosition { get { return deltaPosition; } }
	}

	public enum TouchScreenKeyboardType { Default, ASCIICapable, NumbersAndPunctuation, URL, NumberPad, PhonePad, NamePhonePad, EmailAddress }

	/// <summary>
	/// The on-screen keyboard. This desktop has none (isSupported is false); a keyboard opened anyway
	/// stays active and takes the player's typed keys: characters are added, Backspace deletes the
	/// last one, Return closes it as done, Escape closes it as cancelled.
	/// </summary>
	public class TouchScreenKeyboard
	{
		public static bool isSupported { get { return false; } }

		static TouchScreenKeyboard opened;

		public string text;
		public bool active;
		public bool done;
		public bool wasCanceled;
		bool multiline;

		public static TouchScreenKeyboard Open(string text, TouchScreenKeyboardType keyboardType = TouchScreenKeyboardType.Default, bool autocorrection = true, bool multiline = false, bool secure = false, bool alert = false, string textPlaceholder = "")
		{
			TouchScreenKeyboard k = new TouchScreenKeyboard();
			k.text = text ?? string.Empty;
			k.multiline = multiline;
			k.active = true;
			if (opened != null) opened.active = false;
			opened = k;
			return k;
		}

		internal static void TakeKey(KeyCode _key, char _character)
		{
			TouchScreenKeyboard k = opened;
			if (k == null || !k.active) return;
			if (_key == KeyCode.Backspace)
			{
				if (k.text.Length > 0) k.text = k.text.Substring(0, k.text.Length - 1);
			}
			else if (_key == KeyCode.Escape)
			{
				k.wasCanceled = true;
				k.active = false;
			}
			else if ((_key == KeyCode.Return || _key == KeyCode.KeypadEnter) && !k.multiline)
			{
				k.done = true;
				k.active = false;
			}
			else if (_character >= ' ' || (_character == '\n' && k.multiline))
			{
				k.text += _character;
			}
		}
	}

	public enum CursorMode { Auto, ForceSoftware }

	public class Cursor
	{
		public static bool visible = true;

		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { cursorTexture = texture; cursorHotspot = hotspot; }

		internal static Texture2D cursorTexture;
		internal static Vector2 cursorHotspot;
	}
}
