// Stand-in for the Unity engine's screen: there is no renderer, so the GUI controls drawn in each
// Repaint pass are recorded here (written for the player and the tests; not a Unity API).
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine
{
	/// <summary>One control drawn in a Repaint pass.</summary>
	public class GUIRecord
	{
		/// <summary>Label, Box, Texture, Button, RepeatButton, Toggle, TextField, TextArea, PasswordField, HorizontalSlider, VerticalSlider or Group.</summary>
		public string kind;
		/// <summary>Visible part on the screen, top-left origin, after group offsets, clipping and GUI.matrix.</summary>
		public Rect rect;
		/// <summary>GUI.enabled when it was drawn.</summary>
		public bool enabled;
		/// <summary>Its text (the image's name for an image without text; a password field's mask).</summary>
		public string text;
		/// <summary>Toggle: "on"/"off"; sliders: the value; a text field holding keyboard focus: "focused"; else null.</summary>
		public string value;

		/// <summary>"kind x y w h enabled text", kind written "kind:value" when there is a value; newlines in the text escaped as \n.</summary>
		public override string ToString()
		{
			string t = (text ?? string.Empty).Replace("\\", "\\\\").Replace("\r", "\\r").Replace("\n", "\\n");
			return string.Format(CultureInfo.InvariantCulture, "{0}{1} {2:0.##} {3:0.##} {4:0.##} {5:0.##} {6} {7}",
				kind, value == null ? string.Empty : ":" + value, rect.x, rect.y, rect.width, rect.height, enabled ? "True" : "False", t);
		}
	}

	public static class GUIRecorder
	{
		/// <summary>The controls drawn in the last completed Repaint, in draw order.</summary>
		public static List<GUIRecord> lastRepaint = new List<GUIRecord>();

		static List<GUIRecord> current = new List<GUIRecord>();

		/// <summary>The first control drawn in the last Repaint whose text contains the given part (disabled ones count too); null if none.</summary>
		public static GUIRecord Find(string textPart)
		{
			foreach (GUIRecord r in lastRepaint)
			{
				if (r.text != null && r.text.Contains(textPart)) return r;
			}
			return null;
		}

		/// <summary>The last Repaint, one control a line (GUIRecord.ToString).</summary>
		public static string Dump()
		{
			StringBuilder sb = new StringBuilder();
			foreach (GUIRecord r in lastRepaint) sb.AppendLine(r.ToString());
			return sb.ToString();
		}

		internal static void BeginRepaint() { current = new List<GUIRecord>(); }

		internal static void Add(GUIRecord _record) { current.Add(_record); }

		internal static void EndRepaint() { lastRepaint = current; }
	}
}
