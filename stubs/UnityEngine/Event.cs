// Stand-in for the Unity engine: Event (the GUI event an OnGUI call handles), EventType,
// EventModifiers and KeyCode, written from the project's callers. GUIPasses sets Event.current
// for each OnGUI pass from the player's input (see PlayerInput).
using System;

namespace UnityEngine
{
	public enum EventType
	{
		MouseDown = 0,
		MouseUp = 1,
		MouseMove = 2,
		MouseDrag = 3,
		KeyDown = 4,
		KeyUp = 5,
		ScrollWheel = 6,
		Repaint = 7,
		Layout = 8,
		Ignore = 11,
		Used = 12,
		// old lower-case name of MouseDown, still used by the project
		mouseDown = 0
	}

	[Flags]
	public enum EventModifiers { None = 0, Shift = 1, Control = 2, Alt = 4, Command = 8, Numeric = 16, CapsLock = 32, FunctionKey = 64 }

	/// <summary>Key codes; printable keys carry the code of their (lower-case) character.</summary>
	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Clear = 12,
		Return = 13,
		Pause = 19,
		Escape = 27,
		Space = 32,
		Comma = 44,
		Minus = 45,
		Period = 46,
		Slash = 47,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		Semicolon = 59,
		Equals = 61,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadPeriod = 266,
		KeypadEnter = 271,
		UpArrow = 273,
		DownArrow = 274,
		RightArrow = 275,
		LeftArrow = 276,
		Insert = 277,
		Home = 278,
		End = 279,
		PageUp = 280,
		PageDown = 281,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303,
		LeftShift = 304,
		RightControl = 305,
		LeftControl = 306,
		RightAlt = 307,
		LeftAlt = 308,
		Mouse0 = 323, Mouse1, Mouse2
	}

	public class Event
	{
		/// <summary>The event the running OnGUI pass handles (null outside the GUI passes).</summary>
		public static Event current;

		public EventType type;
		public int button;
		public KeyCode keyCode;
		public char character;
		public Vector2 delta;
		public EventModifiers modifiers;
		public int clickCount;

		/// <summary>Mouse position in top-left GUI screen coordinates, before groups and GUI.matrix.</summary>
		internal Vector2 screenMousePosition;

		public Event() { }

		/// <summary>
		/// Mouse position in the coordinates of the current GUI group (group offsets and GUI.matrix
		/// taken off), as the controls drawn at this point see it.
		/// </summary>
		public Vector2 mousePosition
		{
			get { return GUI.ScreenToLocal(screenMousePosition); }
			set { screenMousePosition = GUI.LocalToScreen(value); }
		}

		/// <summary>Marks the event as handled: the controls and behaviours after this one see EventType.Used.</summary>
		public void Use()
		{
			if (type == EventType.Repaint || type == EventType.Layout) return;
			type = EventType.Used;
		}
	}
}
