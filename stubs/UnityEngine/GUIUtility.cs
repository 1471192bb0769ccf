// Stand-in for the Unity engine: GUIUtility (control ids, mouse capture, keyboard focus, GUI.matrix
// helpers) and FocusType, written from the project's callers.
using System;

namespace UnityEngine
{
	public enum FocusType { Passive, Keyboard }

	public class GUIUtility
	{
		/// <summary>The control that holds the mouse (set by a press on it), 0 for none.</summary>
		public static int hotControl;

		static int keyboard;
		// A text field clicked by the player keeps the focus by its place on the screen, so adding or
		// removing controls before it between frames does not move the focus to another field.
		static bool focusByRect;
		static Rect focusRect;
		static bool focusMatched;

		static int nextId;
		internal static int idBase;

		/// <summary>The control that has keyboard focus, 0 for none. Setting it (0 drops the focus) focuses by id.</summary>
		public static int keyboardControl
		{
			get { return keyboard; }
			set
			{
				keyboard = value;
				focusByRect = false;
			}
		}

		/// <summary>Ids are handed out in draw order, afresh in every OnGUI call.</summary>
		public static int GetControlID(FocusType focus)
		{
			nextId++;
			return idBase + nextId;
		}

		public static int GetControlID(int hint, FocusType focus) { return GetControlID(focus); }

		internal static void ResetIds() { nextId = 0; }

		/// <summary>Called before every GUI pass (Layout, each event, Repaint).</summary>
		internal static void BeginPass() { focusMatched = false; }

		internal static void FocusField(int _id, Rect _screenRect)
		{
			keyboard = _id;
			focusByRect = true;
			focusRect = _screenRect;
			focusMatched = true;
		}

		internal static bool HasKeyboardFocus(int _id, Rect _screenRect)
		{
			if (!focusByRect) return keyboard != 0 && keyboard == _id;
			if (focusMatched || !SameRect(_screenRect, focusRect)) return false;
			focusMatched = true;
			keyboard = _id;
			return true;
		}

		static bool SameRect(Rect _a, Rect _b)
		{
			return Math.Abs(_a.x - _b.x) < 0.01f && Math.Abs(_a.y - _b.y) < 0.01f && Math.Abs(_a.width - _b.width) < 0.01f && Math.Abs(_a.height - _b.height) < 0.01f;
		}

		/// <summary>Rotates what is drawn next by the angle (degrees, clockwise on screen) around the point of the current group.</summary>
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			Vector2 p = GUI.LocalToScreen(pivotPoint);
			Vector3 pivot = new Vector3(p.x, p.y, 0f);
			GUI.matrix = Matrix4x4.Translate(pivot) * Matrix4x4.Rotate(Quaternion.Euler(0f, 0f, angle)) * Matrix4x4.Translate(-pivot) * GUI.matrix;
		}

		/// <summary>Scales what is drawn next around the point of the current group.</summary>
		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint)
		{
			Vector2 p = GUI.LocalToScreen(pivotPoint);
			Vector3 pivot = new Vector3(p.x, p.y, 0f);
			GUI.matrix = Matrix4x4.Translate(pivot) * Matrix4x4.Scale(new Vector3(scale.x, scale.y, 1f)) * Matrix4x4.Translate(-pivot) * GUI.matrix;
		}

		/// <summary>Point of the current group to top-left screen coordinates.</summary>
		public static Vector2 GUIToScreenPoint(Vector2 guiPoint) { return GUI.LocalToScreen(guiPoint); }

		/// <summary>Top-left screen point to the coordinates of the current group.</summary>
		public static Vector2 ScreenToGUIPoint(Vector2 screenPoint) { return GUI.ScreenToLocal(screenPoint); }
	}
}
