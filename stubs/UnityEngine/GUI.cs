// Stand-in for the Unity engine: GUI, the immediate-mode controls that OnGUI calls, written from the
// project's callers. Nothing is rendered: during the Repaint pass each control records what it
// draws (kind, screen rect after group offsets and GUI.matrix, enabled state, text) into
// GUIRecorder. In the event passes the controls answer the player's input:
// - Button/Toggle: clicked when a mouse-up lands inside the rect and the press (mouse-down) landed
//   inside it too, only while GUI.enabled; Toggle then returns the flipped value.
// - RepeatButton: as Button, and also true in every Repaint while a press that began inside it is
//   held with the mouse inside.
// - TextField/TextArea/PasswordField: a mouse-down inside gives keyboard focus; the focused field takes
//   typed characters (KeyDown with a character), Backspace deletes the last one; Return ends a
//   TextField's editing (a TextArea gets a new line), Escape ends editing, both leaving the key
//   event unused for the code after the field.
// - Sliders: a mouse-down inside, and then drags, set the value from the mouse position.
// A control that handles an event calls Event.Use(), so later controls see EventType.Used.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public class GUI
	{
		public static Color color = Color.white;
		public static Color backgroundColor = Color.white;
		public static Color contentColor = Color.white;
		public static bool enabled = true;
		public static bool changed;
		public static int depth;
		/// <summary>Tooltip of the control under the mouse in the current OnGUI call.</summary>
		public static string tooltip = string.Empty;
		public static Matrix4x4 matrix = Matrix4x4.identity;

		static GUISkin currentSkin;
		static GUISkin builtinSkin;

		/// <summary>The skin the controls without a style argument use (the built-in one unless set).</summary>
		public static GUISkin skin
		{
			get
			{
				if (currentSkin == null) currentSkin = BuiltinSkin;
				return currentSkin;
			}
			set { currentSkin = value; }
		}

		static GUISkin BuiltinSkin
		{
			get
			{
				if (builtinSkin == null) builtinSkin = new GUISkin();
				return builtinSkin;
			}
		}

		/// <summary>One BeginGroup level: where its content starts and what of it is visible, before GUI.matrix.</summary>
		struct Group
		{
			public Vector2 offset;
			public Rect clip;
		}

		static readonly List<Group> groups = new List<Group>();

		static Vector2 Offset { get { return groups.Count == 0 ? Vector2.zero : groups[groups.Count - 1].offset; } }

		static bool Clipped { get { return groups.Count > 0; } }

		static Rect ClipRect { get { return groups[groups.Count - 1].clip; } }

		/// <summary>Resets the per-call GUI state, as at the start of every OnGUI call.</summary>
		internal static void ResetState()
		{
			matrix = Matrix4x4.identity;
			color = Color.white;
			backgroundColor = Color.white;
			contentColor = Color.white;
			enabled = true;
			changed = false;
			depth = 0;
			tooltip = string.Empty;
			currentSkin = null;
			groups.Clear();
			GUIUtility.ResetIds();
		}

		// ---- coordinates ----

		/// <summary>Top-left screen point to the coordinates of the current group (GUI.matrix and group offsets taken off).</summary>
		internal static Vector2 ScreenToLocal(Vector2 _screen)
		{
			Vector2 abs = ScreenToAbsolute(_screen);
			return abs - Offset;
		}

		/// <summary>Point in the current group to a top-left screen point.</summary>
		internal static Vector2 LocalToScreen(Vector2 _local)
		{
			Vector3 p = matrix.MultiplyPoint3x4(new Vector3(_local.x + Offset.x, _local.y + Offset.y, 0f));
			return new Vector2(p.x, p.y);
		}

		static Vector2 ScreenToAbsolute(Vector2 _screen)
		{
			if (matrix == Matrix4x4.identity) return _screen;
			Vector3 p = matrix.inverse.MultiplyPoint3x4(new Vector3(_screen.x, _screen.y, 0f));
			return new Vector2(p.x, p.y);
		}

		static bool Intersect(Rect _a, Rect _b, out Rect _result)
		{
			float xMin = Math.Max(_a.xMin, _b.xMin), yMin = Math.Max(_a.yMin, _b.yMin);
			float xMax = Math.Min(_a.xMax, _b.xMax), yMax = Math.Min(_a.yMax, _b.yMax);
			_result = Rect.MinMaxRect(xMin, yMin, Math.Max(xMin, xMax), Math.Max(yMin, yMax));
			return xMax > xMin && yMax > yMin;
		}

		/// <summary>
		/// The part of a rect of the current group that shows on the screen, in screen coordinates
		/// (bounding box when GUI.matrix rotates). False when nothing of it shows.
		/// </summary>
		internal static bool VisibleScreenRect(Rect _local, out Rect _screen)
		{
			_screen = new Rect();
			Rect abs = new Rect(_local.x + Offset.x, _local.y + Offset.y, _local.width, _local.height);
			if (Clipped && !Intersect(abs, ClipRect, out abs)) return false;
			Rect r = abs;
			if (matrix != Matrix4x4.identity)
			{
				float xMin = float.MaxValue, yMin = float.MaxValue, xMax = float.MinValue, yMax = float.MinValue;
				foreach (Vector2 corner in new Vector2[] { new Vector2(abs.xMin, abs.yMin), new Vector2(abs.xMax, abs.yMin), new Vector2(abs.xMin, abs.yMax), new Vector2(abs.xMax, abs.yMax) })
				{
					Vector3 p = matrix.MultiplyPoint3x4(new Vector3(corner.x, corner.y, 0f));
					xMin = Math.Min(xMin, p.x); yMin = Math.Min(yMin, p.y);
					xMax = Math.Max(xMax, p.x); yMax = Math.Max(yMax, p.y);
				}
				r = Rect.MinMaxRect(xMin, yMin, xMax, yMax);
			}
			return Intersect(r, new Rect(0f, 0f, Screen.width, Screen.height), out _screen);
		}

		/// <summary>Whether a top-left screen point falls inside a rect of the current group and its visible part.</summary>
		static bool Inside(Rect _local, Vector2 _screenPoint)
		{
			Vector2 abs = ScreenToAbsolute(_screenPoint);
			if (Clipped && !ClipRect.Contains(abs)) return false;
			return _local.Contains(abs - Offset);
		}

		static bool MouseInside(Rect _local)
		{
			return Event.current != null && Inside(_local, Event.current.screenMousePosition);
		}

		/// <summary>Whether the mouse press being held (or just released) began inside the rect.</summary>
		static bool PressedInside(Rect _local)
		{
			return GUIPasses.pressActive && Inside(_local, GUIPasses.pressPosition);
		}

		/// <summary>Whether the button at this rect is the one that took the press, as Unity's hot control.</summary>
		static bool PressedOn(Rect _local)
		{
			Rect screen;
			return PressedInside(_local) && GUIPasses.pressedControl.HasValue && VisibleScreenRect(_local, out screen) && screen == GUIPasses.pressedControl.Value;
		}

		static bool IsType(EventType _type)
		{
			return Event.current != null && Event.current.type == _type;
		}

		// ---- recording ----

		static void Record(string _kind, Rect _position, GUIContent _content, GUIStyle _style, string _value)
		{
			if (_content != null && !string.IsNullOrEmpty(_content.tooltip) && MouseInside(_position)) tooltip = _content.tooltip;
			if (!IsType(EventType.Repaint)) return;
			Rect screenRect;
			if (!VisibleScreenRect(_position, out screenRect)) return;
			GUIRecord record = new GUIRecord();
			record.kind = _kind;
			record.rect = screenRect;
			record.enabled = enabled;
			record.text = _content == null || _content.text == null ? string.Empty : _content.text;
			if (_style != null) record.text = _style.ShownText(record.text);
			if (record.text.Length == 0 && _content != null && _content.image != null && _content.image.name != null) record.text = _content.image.name;
			record.value = _value;
			GUIRecorder.Add(record);
		}

		static GUIContent Content(string _text) { return new GUIContent(_text); }
		static GUIContent Content(Texture _image) { return new GUIContent(_image); }

		// ---- Label, Box, DrawTexture ----

		public static void Label(Rect position, string text) { Label(position, Content(text), skin.label); }
		public static void Label(Rect position, Texture image) { Label(position, Content(image), skin.label); }
		public static void Label(Rect position, GUIContent content) { Label(position, content, skin.label); }
		public static void Label(Rect position, string text, GUIStyle style) { Label(position, Content(text), style); }
		public static void Label(Rect position, Texture image, GUIStyle style) { Label(position, Content(image), style); }
		public static void Label(Rect position, GUIContent content, GUIStyle style) { Record("Label", position, content, style, null); }

		public static void Box(Rect position, string text) { Box(position, Content(text), skin.box); }
		public static void Box(Rect position, Texture image) { Box(position, Content(image), skin.box); }
		public static void Box(Rect position, GUIContent content) { Box(position, content, skin.box); }
		public static void Box(Rect position, string text, GUIStyle style) { Box(position, Content(text), style); }
		public static void Box(Rect position, Texture image, GUIStyle style) { Box(position, Content(image), style); }
		public static void Box(Rect position, GUIContent content, GUIStyle style)
		{
			GUIUtility.GetControlID(FocusType.Passive);
			Record("Box", position, content, style, null);
		}

		public static void DrawTexture(Rect position, Texture image) { DrawTexture(position, image, ScaleMode.StretchToFill, true, 0f); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { DrawTexture(position, image, scaleMode, true, 0f); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { DrawTexture(position, image, scaleMode, alphaBlend, 0f); }

		/// <summary>
		/// Records the texture at the rect it covers: ScaleToFit shrinks the rect to the image's aspect
		/// (imageAspect, or width/height of the image when 0) and centres it; StretchToFill and
		/// ScaleAndCrop cover the whole rect.
		/// </summary>
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect)
		{
			if (image == null) return;
			Rect drawn = position;
			float aspect = imageAspect != 0f ? imageAspect : (image.height > 0 ? image.width / (float)image.height : 1f);
			if (scaleMode == ScaleMode.ScaleToFit && position.height > 0f && aspect > 0f)
			{
				float rectAspect = position.width / position.height;
				if (rectAspect > aspect)
				{
					float w = position.height * aspect;
					drawn = new Rect(position.x + (position.width - w) / 2f, position.y, w, position.height);
				}
				else
				{
					float h = position.width / aspect;
					drawn = new Rect(position.x, position.y + (position.height - h) / 2f, position.width, h);
				}
			}
			Record("Texture", drawn, Content(image), null, null);
		}

		// ---- Button, RepeatButton, Toggle ----

		public static bool Button(Rect position, string text) { return DoButton(position, Content(text), skin.button, false); }
		public static bool Button(Rect position, Texture image) { return DoButton(position, Content(image), skin.button, false); }
		public static bool Button(Rect position, GUIContent content) { return DoButton(position, content, skin.button, false); }
		public static bool Button(Rect position, string text, GUIStyle style) { return DoButton(position, Content(text), style, false); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return DoButton(position, Content(image), style, false); }
		public static bool Button(Rect position, GUIContent content, GUIStyle style) { return DoButton(position, content, style, false); }

		public static bool RepeatButton(Rect position, string text) { return DoButton(position, Content(text), skin.button, true); }
		public static bool RepeatButton(Rect position, Texture image) { return DoButton(position, Content(image), skin.button, true); }
		public static bool RepeatButton(Rect position, GUIContent content) { return DoButton(position, content, skin.button, true); }
		public static bool RepeatButton(Rect position, string text, GUIStyle style) { return DoButton(position, Content(text), style, true); }
		public static bool RepeatButton(Rect position, Texture image, GUIStyle style) { return DoButton(position, Content(image), style, true); }
		public static bool RepeatButton(Rect position, GUIContent content, GUIStyle style) { return DoButton(position, content, style, true); }

		static bool DoButton(Rect _position, GUIContent _content, GUIStyle _style, bool _repeat)
		{
			Record(_repeat ? "RepeatButton" : "Button", _position, _content, _style, null);
			return Clicked(_position, _repeat);
		}

		/// <summary>The mouse handling shared by the buttons and the toggle.</summary>
		static bool Clicked(Rect _position, bool _repeat)
		{
			int id = GUIUtility.GetControlID(FocusType.Passive);
			Event e = Event.current;
			if (e == null || !enabled) return false;
			switch (e.type)
			{
				case EventType.MouseDown:
					if (MouseInside(_position))
					{
						GUIUtility.hotControl = id;
						Rect screen;
						if (VisibleScreenRect(_position, out screen)) GUIPasses.pressedControl = screen;
						e.Use();
					}
					return false;
				case EventType.MouseUp:
					if (MouseInside(_position) && PressedOn(_position))
					{
						GUIUtility.hotControl = 0;
						e.Use();
						changed = true;
						return true;
					}
					return false;
				case EventType.Repaint:
					return _repeat && PressedOn(_position) && MouseInside(_position);
			}
			return false;
		}

		public static bool Toggle(Rect position, bool value, string text) { return DoToggle(position, value, Content(text), skin.toggle); }
		public static bool Toggle(Rect position, bool value, Texture image) { return DoToggle(position, value, Content(image), skin.toggle); }
		public static bool Toggle(Rect position, bool value, GUIContent content) { return DoToggle(position, value, content, skin.toggle); }
		public static bool Toggle(Rect position, bool value, string text, GUIStyle style) { return DoToggle(position, value, Content(text), style); }
		public static bool Toggle(Rect position, bool value, Texture image, GUIStyle style) { return DoToggle(position, value, Content(image), style); }
		public static bool Toggle(Rect position, bool value, GUIContent content, GUIStyle style) { return DoToggle(position, value, content, style); }

		static bool DoToggle(Rect _position, bool _value, GUIContent _content, GUIStyle _style)
		{
			Record("Toggle", _position, _content, _style, _value ? "on" : "off");
			if (Clicked(_position, false)) return !_value;
			return _value;
		}

		// ---- text fields ----

		public static string TextField(Rect position, string text) { return DoTextField(position, text, -1, false, skin.textField, "TextField", '\0'); }
		public static string TextField(Rect position, string text, int maxLength) { return DoTextField(position, text, maxLength, false, skin.textField, "TextField", '\0'); }
		public static string TextField(Rect position, string text, GUIStyle style) { return DoTextField(position, text, -1, false, style, "TextField", '\0'); }
		public static string TextField(Rect position, string text, int maxLength, GUIStyle style) { return DoTextField(position, text, maxLength, false, style, "TextField", '\0'); }

		public static string TextArea(Rect position, string text) { return DoTextField(position, text, -1, true, skin.textArea, "TextArea", '\0'); }
		public static string TextArea(Rect position, string text, int maxLength) { return DoTextField(position, text, maxLength, true, skin.textArea, "TextArea", '\0'); }
		public static string TextArea(Rect position, string text, GUIStyle style) { return DoTextField(position, text, -1, true, style, "TextArea", '\0'); }
		public static string TextArea(Rect position, string text, int maxLength, GUIStyle style) { return DoTextField(position, text, maxLength, true, style, "TextArea", '\0'); }

		public static string PasswordField(Rect position, string password, char maskChar) { return DoTextField(position, password, -1, false, skin.textField, "PasswordField", maskChar); }
		public static string PasswordField(Rect position, string password, char maskChar, int maxLength) { return DoTextField(position, password, maxLength, false, skin.textField, "PasswordField", maskChar); }
		public static string PasswordField(Rect position, string password, char maskChar, GUIStyle style) { return DoTextField(position, password, -1, false, style, "PasswordField", maskChar); }
		public static string PasswordField(Rect position, string password, char maskChar, int maxLength, GUIStyle style) { return DoTextField(position, password, maxLength, false, style, "PasswordField", maskChar); }

		static string DoTextField(Rect _position, string _text, int _maxLength, bool _multiline, GUIStyle _style, string _kind, char _mask)
		{
			if (_text == null) _text = string.Empty;
			int id = GUIUtility.GetControlID(FocusType.Keyboard);
			Rect screenRect;
			bool visible = VisibleScreenRect(_position, out screenRect);
			bool focused = visible && GUIUtility.HasKeyboardFocus(id, screenRect);
			Event e = Event.current;
			if (e != null && enabled)
			{
				if (e.type == EventType.MouseDown && MouseInside(_position))
				{
					GUIUtility.FocusField(id, screenRect);
					GUIUtility.hotControl = id;
					focused = true;
					e.Use();
				}
				else if (e.type == EventType.MouseUp && GUIUtility.hotControl == id)
				{
					GUIUtility.hotControl = 0;
					e.Use();
				}
				else if (e.type == EventType.KeyDown && focused)
				{
					bool enter = e.keyCode == KeyCode.Return || e.keyCode == KeyCode.KeypadEnter || e.character == '\n' || e.character == '\r';
					if ((enter && !_multiline) || e.keyCode == KeyCode.Escape)
					{
						// ends the editing; the key is left to the code after the field
						GUIUtility.keyboardControl = 0;
						focused = false;
					}
					else
					{
						string before = _text;
						if (e.keyCode == KeyCode.Backspace)
						{
							if (_text.Length > 0) _text = _text.Substring(0, _text.Length - 1);
						}
						else
						{
							char c = enter ? '\n' : e.character;
							bool takes = c >= ' ' || c == '\n';
							if (takes && (_maxLength < 0 || _text.Length < _maxLength)) _text += c;
						}
						if (_text != before) changed = true;
						e.Use();
					}
				}
			}
			string shown = _mask != '\0' ? new string(_mask, _text.Length) : _text;
			Record(_kind, _position, Content(shown), null, focused ? "focused" : null);
			return _text;
		}

		// ---- sliders ----

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue) { return DoSlider(position, value, leftValue, rightValue, skin.horizontalSlider, skin.horizontalSliderThumb, true); }
		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb) { return DoSlider(position, value, leftValue, rightValue, slider, thumb, true); }
		public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue) { return DoSlider(position, value, topValue, bottomValue, skin.verticalSlider, skin.verticalSliderThumb, false); }
		public static float VerticalSlider(Rect position, float value, float topValue, float bottomValue, GUIStyle slider, GUIStyle thumb) { return DoSlider(position, value, topValue, bottomValue, slider, thumb, false); }

		/// <summary>
		/// Value from the mouse: the thumb's centre follows the mouse along the slider, the thumb being
		/// the thumb style's fixed width (height for a vertical slider), zero when it has none.
		/// </summary>
		static float DoSlider(Rect _position, float _value, float _start, float _end, GUIStyle _slider, GUIStyle _thumb, bool _horizontal)
		{
			int id = GUIUtility.GetControlID(FocusType.Passive);
			Event e = Event.current;
			if (e != null && enabled)
			{
				bool set = false;
				if (e.type == EventType.MouseDown && MouseInside(_position))
				{
					GUIUtility.hotControl = id;
					set = true;
				}
				else if (e.type == EventType.MouseDrag && PressedInside(_position))
				{
					set = true;
				}
				else if (e.type == EventType.MouseUp && GUIUtility.hotControl == id)
				{
					GUIUtility.hotControl = 0;
					e.Use();
				}
				if (set)
				{
					Vector2 m = e.mousePosition;
					float thumbSize = _thumb == null ? 0f : (_horizontal ? _thumb.fixedWidth : _thumb.fixedHeight);
					float length = (_horizontal ? _position.width : _position.height) - thumbSize;
					float along = (_horizontal ? m.x - _position.x : m.y - _position.y) - thumbSize / 2f;
					float t = length > 0f ? Mathf.Clamp01(along / length) : 0f;
					float newValue = _start + t * (_end - _start);
					if (newValue != _value) changed = true;
					_value = newValue;
					e.Use();
				}
			}
			Record(_horizontal ? "HorizontalSlider" : "VerticalSlider", _position, GUIContent.none, null, _value.ToString("0.###", CultureInfo.InvariantCulture));
			return _value;
		}

		// ---- groups ----

		public static void BeginGroup(Rect position) { BeginGroup(position, GUIContent.none, GUIStyle.none); }
		public static void BeginGroup(Rect position, string text) { BeginGroup(position, Content(text), GUIStyle.none); }
		public static void BeginGroup(Rect position, Texture image) { BeginGroup(position, Content(image), GUIStyle.none); }
		public static void BeginGroup(Rect position, GUIContent content) { BeginGroup(position, content, GUIStyle.none); }
		public static void BeginGroup(Rect position, GUIStyle style) { BeginGroup(position, GUIContent.none, style); }
		public static void BeginGroup(Rect position, string text, GUIStyle style) { BeginGroup(position, Content(text), style); }
		public static void BeginGroup(Rect position, Texture image, GUIStyle style) { BeginGroup(position, Content(image), style); }

		/// <summary>
		/// Starts a group: the controls up to EndGroup are placed relative to its top-left corner and
		/// show only inside it. It is recorded (kind Group) when it has a style or content.
		/// </summary>
		public static void BeginGroup(Rect position, GUIContent content, GUIStyle style)
		{
			GUIUtility.GetControlID(FocusType.Passive);
			bool hasContent = content != null && (!string.IsNullOrEmpty(content.text) || content.image != null);
			if (hasContent || (style != null && style != GUIStyle.none)) Record("Group", position, content, style, null);
			Group g = new Group();
			g.offset = new Vector2(position.x + Offset.x, position.y + Offset.y);
			Rect abs = new Rect(g.offset.x, g.offset.y, position.width, position.height);
			if (Clipped) Intersect(abs, ClipRect, out abs);
			g.clip = abs;
			groups.Add(g);
		}

		public static void EndGroup()
		{
			if (groups.Count == 0)
			{
				Debug.LogError("GUI Error: EndGroup without a matching BeginGroup");
				return;
			}
			groups.RemoveAt(groups.Count - 1);
		}

		/// <summary>Groups left open at the end of an OnGUI call (Unity reports them as an error).</summary>
		internal static int OpenGroups { get { return groups.Count; } }
	}
}
