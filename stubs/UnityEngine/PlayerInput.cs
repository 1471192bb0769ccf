// Stand-in for the person at the Unity player: the player's (and tests') commands queue mouse and
// keyboard input here, and it plays over the following frames (Input.NextFrame takes one step a
// frame). Coordinates are GUI coordinates (top-left origin, pixels). Not a Unity API.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class PlayerInput
	{
		internal enum ActionKind { Move, ButtonDown, ButtonUp, KeyDown, KeyUp, Wheel }

		internal class Action
		{
			public ActionKind kind;
			public float x;
			public float y;
			public int button;
			public KeyCode key;
			public char character;
			public bool shift;
			public float wheel;
		}

		static readonly Queue<List<Action>> steps = new Queue<List<Action>>();

		/// <summary>True when no queued input is left to play.</summary>
		public static bool Idle { get { return steps.Count == 0; } }

		/// <summary>Left click: frame 1 moves the mouse there and presses (MouseDown event, GetMouseButtonDown(0)); frame 2 releases (MouseUp event, GetMouseButtonUp(0)).</summary>
		public static void Click(float x, float y) { ClickWith(x, y, 0); }

		/// <summary>Right click, as Click with button 1.</summary>
		public static void RightClick(float x, float y) { ClickWith(x, y, 1); }

		/// <summary>One frame: moves the mouse there (MouseDrag if a button is held) and presses the button.</summary>
		public static void MouseDown(float x, float y, int button)
		{
			steps.Enqueue(new List<Action> { Move(x, y), Button(ActionKind.ButtonDown, button) });
		}

		/// <summary>One frame: moves the mouse there (MouseDrag if a button is held) and releases the button.</summary>
		public static void MouseUp(float x, float y, int button)
		{
			steps.Enqueue(new List<Action> { Move(x, y), Button(ActionKind.ButtonUp, button) });
		}

		/// <summary>One frame: moves the mouse there; while a button is held this is a MouseDrag event.</summary>
		public static void MoveMouse(float x, float y)
		{
			steps.Enqueue(new List<Action> { Move(x, y) });
		}

		/// <summary>
		/// Frame 1: one KeyDown event per character (with its character and key code; '\n' is Return,
		/// '\b' Backspace, upper case adds Shift); frame 2: the keys come up again.
		/// </summary>
		public static void Type(string text)
		{
			List<Action> down = new List<Action>();
			List<Action> up = new List<Action>();
			foreach (char c in text ?? string.Empty)
			{
				Action a = new Action();
				a.kind = ActionKind.KeyDown;
				a.character = c;
				a.key = KeyOf(c);
				a.shift = char.IsUpper(c);
				if (c == '\b') a.character = '\0';
				down.Add(a);
				if (a.key != KeyCode.None) up.Add(Key(ActionKind.KeyUp, a.key, '\0'));
			}
			steps.Enqueue(down);
			steps.Enqueue(up);
		}

		/// <summary>Frame 1: the key goes down (KeyDown event, GetKeyDown; printable keys carry their character); frame 2: it comes up (KeyUp).</summary>
		public static void Key(KeyCode key)
		{
			steps.Enqueue(new List<Action> { Key(ActionKind.KeyDown, key, CharOf(key)) });
			steps.Enqueue(new List<Action> { Key(ActionKind.KeyUp, key, '\0') });
		}

		/// <summary>
		/// One frame of wheel: delta in notches, positive = wheel turned away from the user (scroll up,
		/// zoom in). Input.GetAxis("Mouse ScrollWheel") gives 0.1 * delta, Input.mouseScrollDelta.y gives
		/// delta, and the ScrollWheel event's delta.y is -delta (GUI y points down).
		/// </summary>
		public static void Wheel(float delta)
		{
			Action a = new Action();
			a.kind = ActionKind.Wheel;
			a.wheel = delta;
			steps.Enqueue(new List<Action> { a });
		}

		/// <summary>Drops input not yet played (the mouse stays where it is, held buttons stay held).</summary>
		public static void Clear() { steps.Clear(); }

		internal static List<Action> NextStep()
		{
			return steps.Count == 0 ? null : steps.Dequeue();
		}

		static void ClickWith(float _x, float _y, int _button)
		{
			steps.Enqueue(new List<Action> { Move(_x, _y), Button(ActionKind.ButtonDown, _button) });
			steps.Enqueue(new List<Action> { Button(ActionKind.ButtonUp, _button) });
		}

		static Action Move(float _x, float _y)
		{
			Action a = new Action();
			a.kind = ActionKind.Move;
			a.x = _x;
			a.y = _y;
			return a;
		}

		static Action Button(ActionKind _kind, int _button)
		{
			Action a = new Action();
			a.kind = _kind;
			a.button = _button;
			return a;
		}

		static Action Key(ActionKind _kind, KeyCode _key, char _character)
		{
			Action a = new Action();
			a.kind = _kind;
			a.key = _key;
			a.character = _character;
			return a;
		}

		static KeyCode KeyOf(char _c)
		{
			char c = char.ToLowerInvariant(_c);
			if (c >= 'a' && c <= 'z') return KeyCode.A + (c - 'a');
			if (c >= '0' && c <= '9') return KeyCode.Alpha0 + (c - '0');
			switch (c)
			{
				case ' ': return KeyCode.Space;
				case '\n': return KeyCode.Return;
				case '\r': return KeyCode.Return;
				case '\t': return KeyCode.Tab;
				case '\b': return KeyCode.Backspace;
				case '.': return KeyCode.Period;
				case ',': return KeyCode.Comma;
				case '-': return KeyCode.Minus;
				case '/': return KeyCode.Slash;
				case ';': return KeyCode.Semicolon;
				case '=': return KeyCode.Equals;
			}
			return KeyCode.None;
		}

		static char CharOf(KeyCode _key)
		{
			if (_key >= KeyCode.A && _key <= KeyCode.Z) return (char)('a' + (_key - KeyCode.A));
			if (_key >= KeyCode.Alpha0 && _key <= KeyCode.Alpha9) return (char)('0' + (_key - KeyCode.Alpha0));
			if (_key >= KeyCode.Keypad0 && _key <= KeyCode.Keypad9) return (char)('0' + (_key - KeyCode.Keypad0));
			switch (_key)
			{
				case KeyCode.Space: return ' ';
				case KeyCode.Return: return '\n';
				case KeyCode.KeypadEnter: return '\n';
				case KeyCode.Tab: return '\t';
				case KeyCode.Period: return '.';
				case KeyCode.KeypadPeriod: return '.';
				case KeyCode.Comma: return ',';
				case KeyCode.Minus: return '-';
				case KeyCode.Slash: return '/';
				case KeyCode.Semicolon: return ';';
				case KeyCode.Equals: return '=';
			}
			return '\0';
		}
	}
}
