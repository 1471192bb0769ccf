// Stand-in for the Unity engine: GUIStyle and the small types around it (GUIStyleState, RectOffset,
// GUIContent, GUISkin, GUISettings, Font and the style enums), written from the project's callers.
// There is no renderer: a style keeps its values and measures text with a plain deterministic metric
// (a character is 0.55 * its font size wide, a line 1.2 * the largest font size on it high, fontSize 0
// counts as 13; with richText on, tags are not measured and <size=N> sets the size of what it holds;
// padding is added).
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

	public enum TextClipping { Overflow, Clip }

	public enum ImagePosition { ImageLeft, ImageAbove, ImageOnly, TextOnly }

	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public class Font : Object
	{
		public Font() { }
		public Font(string _name) { name = _name; }
	}

	public class RectOffset
	{
		public int left;
		public int right;
		public int top;
		public int bottom;

		public RectOffset() { }
		public RectOffset(int _left, int _right, int _top, int _bottom) { left = _left; right = _right; top = _top; bottom = _bottom; }

		public int horizontal { get { return left + right; } }
		public int vertical { get { return top + bottom; } }

		public override string ToString() { return string.Format("RectOffset (l:{0} r:{1} t:{2} b:{3})", left, right, top, bottom); }
	}

	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor = Color.black;

		public GUIStyleState() { }
		public GUIStyleState(GUIStyleState _source) { background = _source.background; textColor = _source.textColor; }
	}

	public class GUIContent
	{
		public string text = string.Empty;
		public Texture image;
		public string tooltip = string.Empty;

		public static GUIContent none = new GUIContent();

		public GUIContent() { }
		public GUIContent(string _text) { text = _text; }
		public GUIContent(Texture _image) { image = _image; }
		public GUIContent(string _text, Texture _image) { text = _text; image = _image; }
		public GUIContent(string _text, string _tooltip) { text = _text; tooltip = _tooltip; }
		public GUIContent(Texture _image, string _tooltip) { image = _image; tooltip = _tooltip; }
		public GUIContent(string _text, Texture _image, string _tooltip) { text = _text; image = _image; tooltip = _tooltip; }
		public GUIContent(GUIContent _source) { text = _source.text; image = _source.image; tooltip = _source.tooltip; }
	}

	public class GUISettings
	{
		public Color cursorColor = Color.white;
	}

	public class GUISkin : Object
	{
		public GUIStyle box = new GUIStyle();
		public GUIStyle label = new GUIStyle();
		public GUIStyle textField = new GUIStyle();
		public GUIStyle textArea = new GUIStyle();
		public GUIStyle button = new GUIStyle();
		public GUIStyle toggle = new GUIStyle();
		public GUIStyle horizontalSlider = new GUIStyle();
		public GUIStyle horizontalSliderThumb = new GUIStyle();
		public GUIStyle verticalSlider = new GUIStyle();
		public GUIStyle verticalSliderThumb = new GUIStyle();
		public GUISettings settings = new GUISettings();

		public GUISkin()
		{
			name = "DefaultSkin";
			box.name = "box"; label.name = "label"; textField.name = "textfield"; textArea.name = "textarea";
			button.name = "button"; toggle.name = "toggle";
			horizontalSlider.name = "horizontalslider"; horizontalSliderThumb.name = "horizontalsliderthumb";
			verticalSlider.name = "verticalslider"; verticalSliderThumb.name = "verticalsliderthumb";
			label.wordWrap = true;
			textArea.wordWrap = true;
			box.alignment = TextAnchor.UpperCenter;
			button.alignment = TextAnchor.MiddleCenter;
			button.padding = new RectOffset(6, 6, 3, 3);
			box.padding = new RectOffset(4, 4, 4, 4);
			textField.padding = new RectOffset(3, 3, 3, 3);
			textArea.padding = new RectOffset(3, 3, 3, 3);
			toggle.padding = new RectOffset(15, 0, 3, 0);
			horizontalSliderThumb.fixedWidth = 12f;
			verticalSliderThumb.fixedHeight = 12f;
		}
	}

	public class GUIStyle
	{
		public string name = string.Empty;
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyleState hover = new GUIStyleState();
		public GUIStyleState active = new GUIStyleState();
		public GUIStyleState focused = new GUIStyleState();
		public GUIStyleState onNormal = new GUIStyleState();
		public GUIStyleState onHover = new GUIStyleState();
		public GUIStyleState onActive = new GUIStyleState();
		public GUIStyleState onFocused = new GUIStyleState();
		public RectOffset border = new RectOffset();
		public RectOffset margin = new RectOffset();
		public RectOffset padding = new RectOffset();
		public RectOffset overflow = new RectOffset();
		/// <summary>
		/// The font and fontStyle are copied but never read when measuring here, so another font or
		/// a bold or italic style measures the same as the default. In Unity both change the
		/// measured size, because real glyph metrics are used.
		/// </summary>
		public Font font;
		public int fontSize;
		public FontStyle fontStyle;
		public TextAnchor alignment;
		public bool wordWrap;
		public bool richText;
		public TextClipping clipping;
		public ImagePosition imagePosition;
		public Vector2 contentOffset;
		public float fixedWidth;
		public float fixedHeight;
		public bool stretchWidth = true;
		public bool stretchHeight;

		public static GUIStyle none = new GUIStyle();

		public GUIStyle() { }

		/// <summary>
		/// A full copy: states and offsets are new objects, so changing the copy leaves the source alone.
		/// </summary>
		public GUIStyle(GUIStyle _other)
		{
			name = _other.name;
			normal = new GUIStyleState(_other.normal);
			hover = new GUIStyleState(_other.hover);
			active = new GUIStyleState(_other.active);
			focused = new GUIStyleState(_other.focused);
			onNormal = new GUIStyleState(_other.onNormal);
			onHover = new GUIStyleState(_other.onHover);
			onActive = new GUIStyleState(_other.onActive);
			onFocused = new GUIStyleState(_other.onFocused);
			border = Copy(_other.border);
			margin = Copy(_other.margin);
			padding = Copy(_other.padding);
			overflow = Copy(_other.overflow);
			font = _other.font;
			fontSize = _other.fontSize;
			fontStyle = _other.fontStyle;
			alignment = _other.alignment;
			wordWrap = _other.wordWrap;
			richText = _other.richText;
			clipping = _other.clipping;
			imagePosition = _other.imagePosition;
			contentOffset = _other.contentOffset;
			fixedWidth = _other.fixedWidth;
			fixedHeight = _other.fixedHeight;
			stretchWidth = _other.stretchWidth;
			stretchHeight = _other.stretchHeight;
		}

		static RectOffset Copy(RectOffset _source)
		{
			return _source == null ? new RectOffset() : new RectOffset(_source.left, _source.right, _source.top, _source.bottom);
		}

		/// <summary>Size in points of the font used (0 means the default, 13).</summary>
		float EffectiveFontSize { get { return fontSize > 0 ? fontSize : 13f; } }

		public float lineHeight { get { return 1.2f * EffectiveFontSize; } }

		int PaddingH { get { return padding == null ? 0 : padding.horizontal; } }
		int PaddingV { get { return padding == null ? 0 : padding.vertical; } }

		static readonly Regex richTag = new Regex("<(/?)(b|i|size|color|material|quad)(=[^>]*)?>", RegexOptions.IgnoreCase);

		/// <summary>The text as shown: rich-text tags removed when richText is on.</summary>
		internal string ShownText(string _text)
		{
			if (_text == null) return string.Empty;
			return richText ? richTag.Replace(_text, string.Empty) : _text;
		}

		/// <summary>One shown character and the font size it is set in (a rich-text size tag changes it).</summary>
		struct Glyph
		{
			public char c;
			public float size;
			public float width { get { return 0.55f * size; } }
		}

		List<Glyph> Glyphs(GUIContent _content)
		{
			List<Glyph> glyphs = new List<Glyph>();
			if (imagePosition == ImagePosition.ImageOnly || _content == null || _content.text == null) return glyphs;
			string text = _content.text.Replace("\r\n", "\n").Replace('\r', '\n');
			List<float> sizes = new List<float>();
			sizes.Add(EffectiveFontSize);
			int i = 0;
			while (i < text.Length)
			{
				if (richText && text[i] == '<')
				{
					Match m = richTag.Match(text, i);
					if (m.Success && m.Index == i)
					{
						if (string.Equals(m.Groups[2].Value, "size", StringComparison.OrdinalIgnoreCase))
						{
							float size;
							if (m.Groups[1].Value == "/") { if (sizes.Count > 1) sizes.RemoveAt(sizes.Count - 1); }
							else if (float.TryParse(m.Groups[3].Value.TrimStart('='), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out size)) sizes.Add(size);
							else sizes.Add(sizes[sizes.Count - 1]);
						}
						i += m.Length;
						continue;
					}
				}
				Glyph g = new Glyph();
				g.c = text[i];
				g.size = sizes[sizes.Count - 1];
				glyphs.Add(g);
				i++;
			}
			return glyphs;
		}

		static float Width(List<Glyph> _glyphs)
		{
			float w = 0f;
			foreach (Glyph g in _glyphs) w += g.width;
			return w;
		}

		/// <summary>Splits the glyphs into the lines they take, wrapping words against the width when _wrapWidth > 0.</summary>
		static List<List<Glyph>> Lines(List<Glyph> _glyphs, float _wrapWidth)
		{
			List<List<Glyph>> paragraphs = new List<List<Glyph>>();
			paragraphs.Add(new List<Glyph>());
			foreach (Glyph g in _glyphs)
			{
				if (g.c == '\n') paragraphs.Add(new List<Glyph>());
				else paragraphs[paragraphs.Count - 1].Add(g);
			}
			if (_wrapWidth <= 0f) return paragraphs;
			List<List<Glyph>> lines = new List<List<Glyph>>();
			foreach (List<Glyph> para in paragraphs)
			{
				List<Glyph> line = new List<Glyph>();
				float lineWidth = 0f;
				int start = 0;
				while (start <= para.Count)
				{
					// the next word and the space before it
					int end = start;
					while (end < para.Count && para[end].c != ' ') end++;
					List<Glyph> word = para.GetRange(start, end - start);
					float wordWidth = Width(word);
					float spaceWidth = line.Count > 0 && start > 0 ? para[start - 1].width : 0f;
					if (line.Count > 0 && lineWidth + spaceWidth + wordWidth > _wrapWidth)
					{
						lines.Add(line);
						line = new List<Glyph>();
						lineWidth = 0f;
						spaceWidth = 0f;
					}
					if (line.Count > 0 && start > 0) line.Add(para[start - 1]);
					lineWidth += spaceWidth;
					foreach (Glyph g in word)
					{
						// a word longer than the line is broken between characters
						if (line.Count > 0 && lineWidth + g.width > _wrapWidth)
						{
							lines.Add(line);
							line = new List<Glyph>();
							lineWidth = 0f;
						}
						line.Add(g);
						lineWidth += g.width;
					}
					start = end + 1;
				}
				lines.Add(line);
			}
			return lines;
		}

		float LineHeight(List<Glyph> _line)
		{
			float size = _line.Count == 0 ? EffectiveFontSize : 0f;
			foreach (Glyph g in _line) size = Math.Max(size, g.size);
			return 1.2f * size;
		}

		float TextHeight(List<List<Glyph>> _lines)
		{
			float h = 0f;
			foreach (List<Glyph> l in _lines) h += LineHeight(l);
			return h;
		}

		Vector2 ImageSize(GUIContent _content)
		{
			if (_content == null || _content.image == null || imagePosition == ImagePosition.TextOnly) return Vector2.zero;
			return new Vector2(_content.image.width, _content.image.height);
		}

		/// <summary>Size the content takes with this style, without wrapping.</summary>
		public Vector2 CalcSize(GUIContent _content)
		{
			List<Glyph> glyphs = Glyphs(_content);
			List<List<Glyph>> lines = Lines(glyphs, 0f);
			float w = 0f;
			foreach (List<Glyph> l in lines) w = Math.Max(w, Width(l));
			Vector2 img = ImageSize(_content);
			float h = glyphs.Count == 0 && img != Vector2.zero ? 0f : TextHeight(lines);
			if (imagePosition == ImagePosition.ImageAbove)
			{
				w = Math.Max(w, img.x);
				h += img.y;
			}
			else
			{
				w += img.x;
				h = Math.Max(h, img.y);
			}
			Vector2 size = new Vector2(w + PaddingH, h + PaddingV);
			if (fixedWidth > 0f) size.x = fixedWidth;
			if (fixedHeight > 0f) size.y = fixedHeight;
			return size;
		}

		/// <summary>Height the content takes at the given width (text wrapped against it when wordWrap is on).</summary>
		public float CalcHeight(GUIContent _content, float _width)
		{
			if (fixedHeight > 0f) return fixedHeight;
			List<Glyph> glyphs = Glyphs(_content);
			Vector2 img = ImageSize(_content);
			float textWidth = _width - PaddingH - (imagePosition == ImagePosition.ImageLeft ? img.x : 0f);
			List<List<Glyph>> lines = Lines(glyphs, wordWrap ? Math.Max(textWidth, 1f) : 0f);
			float h = glyphs.Count == 0 && img != Vector2.zero ? 0f : TextHeight(lines);
			if (imagePosition == ImagePosition.ImageAbove) h += img.y;
			else h = Math.Max(h, img.y);
			return h + PaddingV;
		}

		/// <summary>Narrowest width (the longest word when wrapping) and widest width (unwrapped) of the content.</summary>
		public void CalcMinMaxWidth(GUIContent _content, out float _minWidth, out float _maxWidth)
		{
			_maxWidth = CalcSize(_content).x;
			if (fixedWidth > 0f)
			{
				_minWidth = fixedWidth;
				return;
			}
			float longest = 0f;
			List<List<Glyph>> lines = Lines(Glyphs(_content), 0f);
			foreach (List<Glyph> l in lines)
			{
				if (!wordWrap)
				{
					longest = Math.Max(longest, Width(l));
					continue;
				}
				float word = 0f;
				foreach (Glyph g in l)
				{
					if (g.c == ' ') word = 0f;
					else word += g.width;
					longest = Math.Max(longest, word);
				}
			}
			_minWidth = longest + ImageSize(_content).x + PaddingH;
		}

		public override string ToString() { return "GUIStyle '" + name + "'"; }
	}
}
