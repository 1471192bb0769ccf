// Stand-in for the Unity engine's GUI event loop: each frame every behaviour's OnGUI runs once for
// Layout, once for each input event of the frame (Input.frameEvents), then once for Repaint, with
// Event.current set and the GUI state reset before every call. Behaviours with a lower GUI.depth
// (as set in their last OnGUI) are on top: they get the events first and are drawn last.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class GUIPasses
	{
		/// <summary>A mouse press is held: set at a MouseDown event, cleared after the matching MouseUp's pass.</summary>
		internal static bool pressActive;
		/// <summary>Where that press began (top-left GUI screen coordinates).</summary>
		internal static Vector2 pressPosition;
		/// <summary>The screen rect of the button that took that press (Unity's hot control), if one did.</summary>
		internal static Rect? pressedControl;
		static int pressButton;

		static readonly Dictionary<MonoBehaviour, int> depths = new Dictionary<MonoBehaviour, int>();

		/// <summary>Runs the OnGUI passes of one frame (called by the player loop after LateUpdate).</summary>
		internal static void Run(List<MonoBehaviour> behaviours)
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (MonoBehaviour b in behaviours) if (b != null) list.Add(b);
			// Stable sorts: the list order decides between equal depths.
			List<MonoBehaviour> eventOrder = SortByDepth(list, true);
			List<MonoBehaviour> drawOrder = SortByDepth(list, false);

			Event layout = new Event();
			layout.type = EventType.Layout;
			layout.screenMousePosition = CurrentMouse();
			Pass(layout, drawOrder, list);

			foreach (Event e in Input.frameEvents.ToArray())
			{
				EventType type = e.type;
				if (type == EventType.MouseDown && !pressActive)
				{
					pressActive = true;
					pressPosition = e.screenMousePosition;
					pressedControl = null;
					pressButton = e.button;
				}
				Pass(e, eventOrder, list);
				if (type == EventType.MouseUp && e.button == pressButton)
				{
					pressActive = false;
					GUIUtility.hotControl = 0;
				}
			}

			Event repaint = new Event();
			repaint.type = EventType.Repaint;
			repaint.screenMousePosition = CurrentMouse();
			GUIRecorder.BeginRepaint();
			Pass(repaint, drawOrder, list);
			GUIRecorder.EndRepaint();

			Event.current = null;
			GUI.ResetState();
		}

		static Vector2 CurrentMouse() { return Input.mouseGUI; }

		static List<MonoBehaviour> SortByDepth(List<MonoBehaviour> _list, bool _frontFirst)
		{
			List<KeyValuePair<int, MonoBehaviour>> keyed = new List<KeyValuePair<int, MonoBehaviour>>();
			for (int i = 0; i < _list.Count; i++) keyed.Add(new KeyValuePair<int, MonoBehaviour>(i, _list[i]));
			keyed.Sort((a, b) =>
			{
				int da = Depth(a.Value), db = Depth(b.Value);
				if (da != db) return _frontFirst ? da.CompareTo(db) : db.CompareTo(da);
				return a.Key.CompareTo(b.Key);
			});
			List<MonoBehaviour> sorted = new List<MonoBehaviour>();
			foreach (KeyValuePair<int, MonoBehaviour> k in keyed) sorted.Add(k.Value);
			return sorted;
		}

		static int Depth(MonoBehaviour _b)
		{
			int d;
			return depths.TryGetValue(_b, out d) ? d : 0;
		}

		static void Pass(Event _event, List<MonoBehaviour> _order, List<MonoBehaviour> _all)
		{
			GUIUtility.BeginPass();
			foreach (MonoBehaviour b in _order)
			{
				if (b == null) continue;
				Event.current = _event;
				GUI.ResetState();
				GUIUtility.idBase = (_all.IndexOf(b) + 1) * 100000;
				// exceptions are logged by the call and the next behaviour goes on, as in Unity
				b.InvokeMessage("OnGUI");
				depths[b] = GUI.depth;
				if (GUI.OpenGroups > 0) Debug.LogError("GUI Error: You are pushing more GUIClips than you are popping. Make sure they are balanced. (" + b.GetType().Name + ")");
			}
		}
	}
}
