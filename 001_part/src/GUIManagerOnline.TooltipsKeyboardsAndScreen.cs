/*
 * Draws and supports the online main screen's immediate-mode GUI: delayed hover popups, two
 * virtual keyboard panels, a scrollbar, a drawn hand cursor and a blinking caret. The drawing
 * methods call GUI functions, so they must run inside Unity's OnGUI, and they keep timing state
 * across frames in fields such as startTimeTooltip and the caret timestamps. Most sizes scale by
 * links.guiManager.ratio; SaveDefaultFontSizes records unscaled style sizes that SetScreen and
 * SetFontSizes later rescale. Touch and mouse-wheel input go to whichever list or camera area is
 * under the pointer, and the Reset methods only raise flags for text fields to act on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class GUIManagerOnline : MonoBehaviour {

	/// <summary>
	/// Shows the text of the first enabled tooltip under the mouse, after the mouse has stayed over
	/// tooltip areas for more than half a second; a held left button hides it until the mouse
	/// leaves every tooltip area.
	/// </summary>
	void ShowTooltips () {

		// Input.mousePosition has its origin at the bottom left and GUI coordinates at the top
		// left, so y is flipped.
		Vector2 mousePosition_inGUI = new Vector2 (Input.mousePosition.x, Screen.height - Input.mousePosition.y); 
		bool mouseInTooltip = false;
		foreach (Tooltip tooltip in links.guiManager.tooltips) {

			if (tooltip.parentRect.Contains (mousePosition_inGUI)) {
				if (tooltip.enabled == true) {

					mouseInTooltip = true;
					// Zero means no hover is being timed, so the start time is set only on the
					// first hovered frame and kept while the hover lasts.
					if (startTimeTooltip == 0f) { 
						startTimeTooltip = Time.realtimeSinceStartup;
					}

					if (Input.GetMouseButton (0) == true) {
						tooltipClicked = true;
					}

					float timePassed = Time.realtimeSinceStartup - startTimeTooltip;

					// A click stops the tooltip from showing for the rest of this hover, because
					// tooltipClicked stays true until the mouse leaves all tooltip areas.
					if (timePassed > 0.5f && tooltipClicked == false) {
						float x = tooltip.onCursour == true ? mousePosition_inGUI.x : tooltip.parentRect.xMin;
						float tooltipWidth = 140f;
						// Keeps the 140-pixel box on screen; for example, with a 1920-wide screen
						// and a cursor at x 1850 only 70 pixels remain, so the box moves to start
						// at 1710.
						if (Screen.width - x < tooltipWidth) {
							x = tooltip.onCursour == true ? mousePosition_inGUI.x - tooltipWidth : tooltip.parentRect.xMax - tooltipWidth;
						}

						// The height is measured with a button style at the fixed width, and 20
						// pixels are added for the box's margins; the box then sits 5 pixels above
						// the cursor or above the area.
						float tooltipHeight = styles.standartBlueButton_01.CalcHeight (new GUIContent (tooltip.tooltipText), tooltipWidth) + 20f;
						float y = tooltip.onCursour == true ? mousePosition_inGUI.y - tooltipHeight - 5f : tooltip.parentRect.yMin - tooltipHeight - 5f;

						Rect tooltipRect = new Rect (x, y, tooltipWidth, tooltipHeight);
						GUI.Box (tooltipRect, tooltip.tooltipText, styles.tooltip);
					}
					// Only the first matching enabled tooltip is handled in each frame.
					break;
				} 
			} 
		} 

		// Leaving every tooltip area restarts the delay and allows the next hover to show. This
		// method and ShowTicCellFullName share tooltipClicked, and either one clears it when the
		// mouse is outside its own targets.
		if (mouseInTooltip == false) {
			startTimeTooltip = 0f;
			tooltipClicked = false;
		}
	}

	/// <summary>
	/// Shows a tic's full name over a shortened name cell after the mouse has hovered it for half a
	/// second, and sets links.guiManager.ticCellForFullName to the hovered cell.
	/// </summary>
	void ShowTicCellFullName() {

		bool mouseInTooltip = false;
		// Cleared at the start of every call, so the field is non-null only in a frame where a
		// visible short-named cell is under the mouse in the MainOnline state.
		links.guiManager.ticCellForFullName = null;

		if (links.general.currentState == PrinevelState.MainOnline) {
			// Walks a copy of the palette; null entries, hidden cells and cells that already show
			// their full name are skipped.
			TicCell[] ticCell_arr = links.guiManager.ticCellsPalette_all.ToArray ();
			for (int i = 0; i < ticCell_arr.Length; i++) {

				if (ticCell_arr [i] != null) {
					if (ticCell_arr [i].isTicCellWithShortName == true && ticCell_arr [i].isTicCellHidden == false) {
						if (ticCell_arr [i].ticCellNameRect.Contains (new Vector2 (Input.mousePosition.x, Screen.height - Input.mousePosition.y))) {

							mouseInTooltip = true;
							links.guiManager.ticCellForFullName = ticCell_arr [i]; 
							TicCell ticCell = ticCell_arr [i]; 
							if (startTimeFullName == 0f) {
								startTimeFullName = Time.realtimeSinceStartup;
							}

							if (Input.GetMouseButton (0) == true) {
								tooltipClicked = true;
							}

							float timePassed = Time.realtimeSinceStartup - startTimeFullName;

							if (timePassed > 0.5f && tooltipClicked == false) {
								// The label is 250 pixels wide and exactly as tall as the wrapped
								// name. It is drawn from the cell's top-left corner, so it covers
								// the shortened name.
								float tooltipHeight = styles.ticFullName.CalcHeight (new GUIContent (ticCell.tic.ticName), 250f);
								Rect nameLabelRect = new Rect (ticCell.ticCellNameRect.xMin, ticCell.ticCellNameRect.yMin, 250f, tooltipHeight);
								GUI.Label (nameLabelRect, ticCell.tic.ticName, styles.ticFullName);
							}
							break;
						} 
					}
				} 
			}		
		}

		if (mouseInTooltip == false) {
			startTimeFullName = 0f;
			tooltipClicked = false;
		}
	}

	/// <summary>
	/// Draws a compact numeric keypad window next to virtual_keyboard_parentRect, containing an
	/// input display, the number keys and a close button.
	/// </summary>
	private void ShowVirtualKeyboard_Quavirix() {

		// The background is faded only when no wait window is shown.
		if (links.guiManager.onShowWaitWindow == false) {
			links.guiManager.FadeGUI ();
		}

		float parentRectWidth = 260f;
		// The total height is 350 pixels for the display and keys, plus the button height and 30
		// pixels of margin.
		float parentRectHeight = 350f + mainButton_height + 30f;

		// The window's first position is just right of and below the anchor rectangle's
		// bottom-right corner.
		float parentRect_xMin = virtualKeyboard_parentRect.xMax; 
		float parentRect_yMin = virtualKeyboard_parentRect.yMax;

		float parentRect_xMax = parentRect_xMin + parentRectWidth;
		float parentRect_yMax = parentRect_yMin + parentRectHeight;

		// Any side that would pass the screen edge flips to the anchor's other side, and the clamp
		// then keeps the top-left corner on screen. The far edge can still overflow when the
		// screen is smaller than the window.
		if (parentRect_xMax > Screen.width) {
			parentRect_xMin = virtualKeyboard_parentRect.xMin - parentRectWidth;
		}

		if (parentRect_yMax > Screen.height) {
			parentRect_yMin = virtualKeyboard_parentRect.yMin - parentRectHeight;
		}

		parentRect_xMin = Mathf.Clamp (parentRect_xMin, 0f, Screen.width);
		parentRect_yMin = Mathf.Clamp (parentRect_yMin, 0f, Screen.height);

		Rect parentRect = new Rect (parentRect_xMin, parentRect_yMin, parentRectWidth, parentRectHeight);

		// The display and the button share a width that leaves 30-pixel side margins inside the
		// 260-pixel window.
		float textFieldWidth = parentRect.width - 60f;

		//первый прямоугольник = текстобокс
		Rect textFieldRect = new Rect (parentRectWidth / 2f - textFieldWidth / 2f, 15f, textFieldWidth, 60f);
		//второй прямоугольник = кнопка
		Rect buttonRect = new Rect (textFieldRect.xMin, parentRectHeight - mainButton_height - 15f, textFieldRect.width, mainButton_height);

		GUI.BeginGroup (parentRect, string.Empty, styles.window);
		{
			GUI.DrawTexture (new Rect (0f, 0f, parentRectWidth, parentRectHeight), guitextures.virtualKeyboard_background, ScaleMode.StretchToFill);

			// The text field is drawn through ShowButton with no action, so it only shows
			// virtual_keyboard_text; the last rect indents the text by 30 pixels.
			links.guiManagerGeneral.ShowButton (textFieldRect, null, links.guiManager.virtualKeyboard_text, styles.textField_02, "646464", 30,
				TextAnchor.MiddleLeft, false, new Rect(0f,0f,textFieldRect.width, textFieldRect.height), new Rect(30f,0f,textFieldRect.width - 30f, textFieldRect.height), false, false);
			// Closing counts as confirming: the done flag is set before the keyboard closes, as
			// the Done button of the full keyboard does.
			if (links.guiManagerGeneral.ShowButton (buttonRect, Translator.GetString("Закрыть"), styles.standartButton_04, "ffffff", 30, TextAnchor.MiddleCenter)) {
				links.guiManager.SetVirtualKeyboardDone (true);
				links.guiManager.OpenCloseVirtualKeyboard (false);
			}

			ShowVirtualKeys_Quavirix(parentRect, textFieldRect.xMin, textFieldRect.yMax + 10f);

		}
		GUI.EndGroup ();
	}

	/// <summary>
	/// Lays out the characters of keys in a grid of three columns, 60-pixel keys with 10-pixel
	/// gaps, starting at the given point inside the window group; a click on a key appends its
	/// character.
	/// </summary>
	private void ShowVirtualKeys_Quavirix (Rect _windowRect, float _xMin, float _yMin) {


		string keys = @"1234567890.";

		float buttonHeight = 60f;
		float buttonWith = 60f;
		float offset = 10f;

		List<Rect> keys_rects = new List<Rect> ();

		for (int i = 0; i < keys.Length; i++) {

			// The integer division makes the row i / 3 and the column i mod 3; for example the
			// eleventh key ('.', i = 10) lands in row 3, column 1.
			int row = Mathf.CeilToInt (i / 3);
			int column = i - row * 3;

			keys_rects.Add (new Rect(_xMin + column * buttonWith + column * offset, _yMin + row * buttonHeight + row * offset, buttonWith, buttonHeight)); 

		}

		//спецкнопка: delete

		Rect lastKeyRect = keys_rects [keys_rects.Count - 1];
		// The backspace key goes right after the last key in the same row; with eleven keys this
		// is the free third column of the fourth row.
		Rect deleteKeyRect = new Rect (lastKeyRect.xMax + offset, lastKeyRect.yMin, buttonWith, buttonHeight);

		//отображение цифровых клавиш
		for (int i = 0; i < keys_rects.Count; i++) {
			if (links.guiManagerGeneral.ShowButton (keys_rects [i], keys [i].ToString (), styles.standartButton_01, "ffffff", 33,
				TextAnchor.MiddleCenter, false)) {
				links.guiManager.AddStringToVirtualKeyboard (keys [i].ToString ());
			}
		} 
		//отображение спецкнопок
		if (links.guiManagerGeneral.ShowButton (deleteKeyRect, guitextures.virtualKeyboard_backspaceIcon, styles.standartButton_01)) {
			links.guiManager.RemoveLastCharFromVirtualKeyboard ();
		}

	}	

	/// <summary>
	/// Draws the full-width virtual keyboard docked at the bottom of the screen, with a text
	/// display, a units label, Done and Cancel buttons and the keys drawn by guiManagerGeneral.
	/// </summary>
	private void ShowVirtualKeyboard() {

		if (links.guiManager.onShowWaitWindow == false) {
			links.guiManager.FadeGUI ();
		}

		float parentRectWidth = Screen.width;
		float parentRectHeight = Screen.height;
		if (links.guiManager.virtualKeyboardType == VirtualKeyboardType.Standart) {
			// The panel spans the full screen width, docked at the bottom. Standart letters get 500 times
			// ratio and numbers 400 times ratio; any other type gets the full screen height.
			parentRectHeight = 500f * links.guiManager.ratio;
		} else if (links.guiManager.virtualKeyboardType == VirtualKeyboardType.Numbers) {
			parentRectHeight = 400f * links.guiManager.ratio;
		}

		// The panel's top is its height above the screen bottom; for any other keyboard type the
		// height is the full screen, so the panel covers everything.
		Rect parentRect = new Rect (Screen.width / 2f - parentRectWidth / 2f, Screen.height - parentRectHeight, 
			parentRectWidth, parentRectHeight);

		Rect underlineRect = new Rect (0f, 0f, parentRectWidth, 3f);

		//первый прямоугольник = текстбокс
		float textFieldWidth = 1100f * links.guiManager.ratio;
		// The display is 1100 * ratio wide and centred, and the units label takes the space to its
		// right minus one standard offset on each side.
		Rect textFieldRect = new Rect (parentRectWidth / 2f - textFieldWidth / 2f, 25f * links.guiManager.ratio, 
			textFieldWidth, 60f * links.guiManager.ratio);
		Rect unitsLabelRect = new Rect (textFieldRect.xMax + links.guiManagerGeneral.standartOffset_02, textFieldRect.yMin, 
			parentRectWidth - textFieldRect.xMax - links.guiManagerGeneral.standartOffset_02 * 2f, textFieldRect.height);
		//второй прямоугольник = кнопка 
		Rect acceptButtonRect = new Rect (textFieldRect.xMax - 240f * links.guiManager.ratio, 
			parentRectHeight - 80f * links.guiManager.ratio - 30f * links.guiManager.ratio, 
			240f * links.guiManager.ratio, 80f * links.guiManager.ratio);
		// Both buttons share a row 30 * ratio above the panel bottom: Done is right-aligned with
		// the display and Cancel is left-aligned with it.
		Rect cancelButtonRect = new Rect (textFieldRect.xMin, acceptButtonRect.yMin, acceptButtonRect.width, acceptButtonRect.height);

		GUI.BeginGroup (parentRect, string.Empty, styles.window);
		{
			GUI.DrawTexture (new Rect (0f, 0f, parentRectWidth, parentRectHeight), guitextures.virtualKeyboard_background, ScaleMode.StretchToFill);
			GUI.DrawTexture (underlineRect, guitextures.underline);

			links.guiManagerGeneral.ShowButton (textFieldRect, null, links.guiManager.virtualKeyboard_text, styles.textField_02, "646464", 30,
				TextAnchor.MiddleLeft, false, new Rect(0f,0f,textFieldRect.width, textFieldRect.height), 
				new Rect(30f * links.guiManager.ratio,0f,textFieldRect.width - 30f * links.guiManager.ratio, textFieldRect.height), false, false);
			links.guiManagerGeneral.ShowLabel (unitsLabelRect, links.guiManager.virtualKeyboard_units, "646464", 30, TextAnchor.MiddleLeft);
			if (links.guiManagerGeneral.ShowButton (acceptButtonRect, Translator.GetString("Готово"), styles.standartButton_04, "ffffff", 30, TextAnchor.MiddleCenter)) {
				links.guiManager.SetVirtualKeyboardDone (true);
				links.guiManager.OpenCloseVirtualKeyboard (false);
			}
			// Cancel closes the keyboard without setting the done flag, which is what tells it
			// apart from Done.
			if (links.guiManagerGeneral.ShowButton (cancelButtonRect, Translator.GetString("Отменить"), styles.standartButton_01, "ffffff", 30, TextAnchor.MiddleCenter)) {
				links.guiManager.OpenCloseVirtualKeyboard (false);
			}

			// The key area starts 25 * ratio below the text display.
			links.guiManagerGeneral.ShowVirtualKeys (parentRect, textFieldRect.yMax + 25f * links.guiManager.ratio);
		}
		GUI.EndGroup ();
	}

	/// <summary>
	/// Draws a vertical slider with an arrow button above and below it, and writes the changed
	/// position back through _value.
	/// </summary>
	private void ShowVerticalScrollbar(Rect _rect, ref float _value, float _minValue, float _maxValue) {

		// The slider track is the given rect minus one button square at the top and one at the
		// bottom.
		Rect sliderRect = new Rect(_rect.xMin, _rect.yMin + standartScrollbar_width, _rect.width, _rect.height - standartScrollbar_width * 2f);
		Rect buttonUpRect = new Rect(_rect.xMin, _rect.yMin, standartScrollbar_width, standartScrollbar_width);
		Rect buttonDownRect = new Rect(_rect.xMin, _rect.yMax - standartScrollbar_width, standartScrollbar_width, standartScrollbar_width);

		_value = GUI.VerticalSlider (sliderRect, _value, _minValue, _maxValue, styles.verticalScrollbar, styles.verticalScrollbar_thumb);

		// A held arrow moves the value by 0.3 per second, so on a 0..1 range it takes about 3.3
		// seconds to travel from one end to the other.
		if (GUI.RepeatButton (buttonUpRect, string.Empty, styles.verticalScrollbar_buttonUp) == true) {
			_value = _value - 0.3f * Time.deltaTime;
		}
		if (GUI.RepeatButton (buttonDownRect, string.Empty, styles.verticalScrollbar_buttonDown) == true) {
			_value = _value + 0.3f * Time.deltaTime;
		}

		// The clamp keeps the arrow steps inside the range, which the slider alone would not do
		// for them.
		_value = Mathf.Clamp (_value, _minValue, _maxValue);
	}

	//устанавливает размеры шрифтов для style контролов
	void SetScreen() {
		// Font sizes are rescaled only after SaveDefaultFontSizes(true) has stored the baseline
		// values, because SetFontSizes reads those lists by index.
		links.guiManagerGeneral.SetScreen ();
		if (startFontSizesForStyles.Count > 0) {
			SetFontSizes ();
		}
	}

	/// <summary>
	/// Registers the styles to be scaled, and when _updateSizes is true records their current font
	/// sizes and paddings as unscaled baselines.
	/// </summary>
	void SaveDefaultFontSizes(bool _updateSizes) {
		// The list order must match the baseline lists, since SetFontSizes pairs them by position.
		listStyles.Clear ();
		listStyles.Add (styles.label_ul_48);
		listStyles.Add (styles.label_ml_40);
		listStyles.Add (styles.virtualKeyboard_textField);

		if (_updateSizes == true) {
			startFontSizesForStyles.Clear ();
			startPaddingsForStyles.Clear ();
			for (int i = 0; i < listStyles.Count; i++) {
				startFontSizesForStyles.Add (listStyles [i].fontSize);
			}
			for (int i = 0; i < listStyles.Count; i++) {
				// The padding is copied into a new RectOffset so that later changes to the style's
				// padding do not alter the stored baseline.
				startPaddingsForStyles.Add (new RectOffset (listStyles [i].padding.left, listStyles [i].padding.right,
					listStyles [i].padding.top, listStyles [i].padding.bottom));
			}
		}
	}

	/// <summary>
	/// Scales every registered style from its baseline rather than from its current size, so
	/// repeated calls never compound; for example font 40 at ratio 0.75 becomes 30, and padding 10
	/// becomes ceil(7.5) = 8.
	/// </summary>
	void SetFontSizes() {
		for (int i = 0; i < listStyles.Count; i++) {
			listStyles[i].fontSize = Mathf.FloorToInt (startFontSizesForStyles[i] * links.guiManager.ratio);
			listStyles[i].padding = new RectOffset (Mathf.CeilToInt (startPaddingsForStyles [i].left * links.guiManager.ratio), 
				Mathf.CeilToInt (startPaddingsForStyles [i].right * links.guiManager.ratio),
				Mathf.CeilToInt (startPaddingsForStyles [i].top * links.guiManager.ratio),
				Mathf.CeilToInt (startPaddingsForStyles [i].bottom * links.guiManager.ratio));
		}
	}

	/// <summary>
	/// Measures a single-line rich-text label in label_ul after scaling the requested font size by
	/// ratio; for example 30 at ratio 0.5 measures "&lt;size=15&gt;text&lt;/size&gt;".
	/// </summary>
	Vector2 CalcSize_richText (string _label_text, int _label_fontSize) {
		GUIStyle customStyle = styles.label_ul;
		_label_fontSize = Mathf.RoundToInt (_label_fontSize * links.guiManager.ratio);
		// When the scaled size rounds to 0, no size tag is added and the style's own font size
		// applies.
		if (_label_fontSize != 0) {
			_label_text = "<size=" + _label_fontSize + ">" + _label_text + "</size>";
		}
		Vector2 size = customStyle.CalcSize (new GUIContent (_label_text));
		return size;
	}	

	/// <summary>
	/// Measures the wrapped or unwrapped height of a rich-text label at a given width, using the
	/// label style that matches the anchor and the wrap setting.
	/// </summary>
	float CalcHeight_richText (string _label_text, int _label_fontSize, TextAnchor _label_textAnchor, float _targetWidth, bool _wordWrap = true) {
		GUIStyle style = null;
		if (style == null) {
			if (_wordWrap == true) {
				if (_label_textAnchor == TextAnchor.UpperLeft) {
					style = styles.label_wordWrap_ul; }
				if (_label_textAnchor == TextAnchor.UpperCenter) {
					style = styles.label_wordWrap_uc; }
				if (_label_textAnchor == TextAnchor.UpperRight) {
					style = styles.label_wordWrap_ur; }
				if (_label_textAnchor == TextAnchor.MiddleLeft) {
					style = styles.label_wordWrap_ml; }
				if (_label_textAnchor == TextAnchor.MiddleCenter) {
					style = styles.label_wordWrap_mc; }
				if (_label_textAnchor == TextAnchor.MiddleRight) {
					style = styles.label_wordWrap_mr; }
				if (_label_textAnchor == TextAnchor.LowerLeft) {
					style = styles.label_wordWrap_ll; }
				if (_label_textAnchor == TextAnchor.LowerCenter) {
					style = styles.label_wordWrap_lc; }
				if (_label_textAnchor == TextAnchor.LowerRight) {
					style = styles.label_wordWrap_lr; }
			} else {
				if (_label_textAnchor == TextAnchor.UpperLeft) {
					style = styles.label_ul; }
				if (_label_textAnchor == TextAnchor.UpperCenter) {
					style = styles.label_uc; }
				if (_label_textAnchor == TextAnchor.UpperRight) {
					style = styles.label_ur; }
				if (_label_textAnchor == TextAnchor.MiddleLeft) {
					style = styles.label_ml; }
				if (_label_textAnchor == TextAnchor.MiddleCenter) {
					style = styles.label_mc; }
				if (_label_textAnchor == TextAnchor.MiddleRight) {
					style = styles.label_mr; }
				if (_label_textAnchor == TextAnchor.LowerLeft) {
					style = styles.label_ll; }
				if (_label_textAnchor == TextAnchor.LowerCenter) {
					style = styles.label_lc; }
				if (_label_textAnchor == TextAnchor.LowerRight) {
					style = styles.label_lr; }
			}
		}
		// The font size is scaled and wrapped in a size tag, as in CalcSize_richText, so the two
		// measurements agree.
		_label_fontSize = Mathf.RoundToInt (_label_fontSize * links.guiManager.ratio);
		if (_label_fontSize != 0) {
			_label_text = "<size=" + _label_fontSize + ">" + _label_text + "</size>";
		}
		float height = style.CalcHeight (new GUIContent (_label_text), _targetWidth);
		return height;
	}	

	/// <summary>
	/// Returns where a texture sits when it is fitted inside _rect: it is shrunk to fit, keeping
	/// its aspect ratio, when it is larger in either dimension, otherwise it keeps its pixel size,
	/// and either way it is centred.
	/// </summary>
	Rect GetRealIconRect (Rect _rect, Texture2D _tex) {

		Rect realTileRect = new Rect (_rect);
		float iconWidth;
		float iconHeight;

		float widthDif = _tex.width - _rect.width;
		float heightrDif = _tex.height - _rect.height;
		if (widthDif > 0f || heightrDif > 0f) {
			// The side that overflows more is fitted exactly; for example a 200x100 texture in a
			// 100x100 rect overflows 100 in width and 0 in height, so it becomes 100x50 and is
			// placed 25 pixels down.
			if (widthDif > heightrDif) {
				iconWidth = _rect.width;
				iconHeight = _tex.height / (_tex.width / _rect.width);
			} else if (widthDif < heightrDif) {
				iconHeight = _rect.height;
				iconWidth = _tex.width / (_tex.height / _rect.height);
			} else {
				iconWidth = _rect.width;
				iconHeight = _rect.height;
			}
		} else {
			iconWidth = _tex.width;
			iconHeight = _tex.height;
		}
		realTileRect = new Rect (_rect.xMin + _rect.width/2f - iconWidth/2f, _rect.yMin + _rect.height/2f - iconHeight/2f, iconWidth, iconHeight);
		return realTileRect;		
	}

	/// <summary>
	/// Turns a rect given relative to nested GUI groups into screen coordinates by adding each
	/// parent's top-left offset; the size is unchanged. For example parents at (100,50) and (10,20)
	/// move a rect at (5,5) to (115,75).
	/// </summary>
	public Rect GetWorldRect (Rect[] _parentRects, Rect _rect) {
		float rectXMin = 0;
		float rectYMin = 0;

		float rectWidth = _rect.width;
		float rectHeight = _rect.height;

		for (int i = 0; i < _parentRects.Length; i++) {
			rectXMin = rectXMin + _parentRects [i].xMin;
			rectYMin = rectYMin + _parentRects [i].yMin;
		}
		rectXMin = rectXMin + _rect.xMin;
		rectYMin = rectYMin + _rect.yMin;

		Rect fullRect = new Rect (rectXMin, rectYMin, rectWidth, rectHeight);
		return fullRect;
	}

	/// <summary>
	/// While _value is true, hides the system cursor and draws the hand texture at the mouse
	/// instead; it must therefore be called every GUI frame to keep the hand visible.
	/// </summary>
	void ShowCursourAsHand(bool _value) {
		if (_value == true) {
			if (Cursor.visible == true) {
				Cursor.visible = false;
			}
			// The 8-pixel left shift and the flipped y place the texture's top left relative to
			// the GUI mouse position.
			GUI.DrawTexture (new Rect (Input.mousePosition.x - 8f, Screen.height - Input.mousePosition.y, 22f, 22f), 
				guitextures.cursourHand, ScaleMode.ScaleToFit);
		} else {
			if (Cursor.visible == false) {
				Cursor.visible = true;
			}
		}
	}

	/// <summary>
	/// Draws a blinking text caret after the text of a field that shows centred text, placing it
	/// before a trailing centimetre unit if the text contains one.
	/// </summary>
	public void ShowCursourOnFakeTextField(Rect _rectField, string _text, GUIStyle _style) {
		bool cm = false;
		if (_text.Contains (UnitsManager.GetUnitStringByEnum(Units.cm))) {
			cm = true;
		} 
		float xCm = 0f;
		if (cm == true) {
			xCm = _style.CalcSize(new GUIContent(" " + UnitsManager.GetUnitStringByEnum(Units.cm))).x;
		}
		float xText = _style.CalcSize(new GUIContent(_text)).x;

		// Centred text ends at the centre plus half its width; subtracting the width of " " plus
		// the unit puts the caret before the unit, and 4 pixels of gap are added.
		float cursourXMin = _rectField.xMin + _rectField.width / 2f - xText / 2f + (xText - xCm) + 4f;
		Rect cursourRect = new Rect(cursourXMin, _rectField.yMin + 7f, 2f, _rectField.height - 11f);

		float cursourFrequency = 0.5f; 
		// The caret stays hidden for 0.5 seconds after the last end time, then is drawn for 0.5
		// seconds from the recorded start time, after which a new end time starts the next hidden
		// phase.
		if (Time.realtimeSinceStartup - lastEndTimeTextFieldCursour > cursourFrequency) {
			if (textFieldCursour_started == false) {
				lastStartTimeTextFieldCursour = Time.realtimeSinceStartup;
			}
			textFieldCursour_started = true;
			GUI.DrawTexture (cursourRect, guitextures.underline_black);
			if (Time.realtimeSinceStartup - lastStartTimeTextFieldCursour > cursourFrequency) {
				textFieldCursour_started = false;
				lastEndTimeTextFieldCursour = Time.realtimeSinceStartup;
			}
		}
	}

	/// <summary>
	/// Fades two alpha values towards zero, one for the camera side controls and one for the help
	/// arrow, but only after the first auto layout has finished and while no learntip is shown.
	/// </summary>
	void SetAlphaForCameraArrowsAndHelpArrow() {
		if (links.layouter.isFirstAutoLayout == false && links.guiManager.currentLearntip == Learntip.None) {
			// During the first fade process the start time is recorded once, when Tools.Apr_00
			// holds for it against 0, and the fading then waits 10 seconds after it.
			if (alphaForCameraSidesControls_firstProcess == true) {
				if (Tools.Apr_00 (alphaForCameraSidesControls_firstProcess_startTime, 0f) == true) {
					alphaForCameraSidesControls_firstProcess_startTime = Time.realtimeSinceStartup;
				}
			}
			if (Tools.More_01 (alphaForCameraSidesControls, 0f)) {
				if (alphaForCameraSidesControls_firstProcess == false || Time.realtimeSinceStartup - alphaForCameraSidesControls_firstProcess_startTime > 10f) {
					// At 0.5 per second a full fade from 1 takes 2 seconds; the help arrow below
					// uses 0.4 per second, so 2.5 seconds.
					alphaForCameraSidesControls = alphaForCameraSidesControls - 0.5f * Time.deltaTime;
				}
			} else {
				// Once Tools.More_01 no longer holds for the alpha against 0, the process flags
				// are cleared, so later fades skip the 10-second wait.
				if (alphaForCameraSidesControls_onProcess == true) {
					alphaForCameraSidesControls_onProcess = false;
					alphaForCameraSidesControls_firstProcess = false;
				}
			}
		}
		// The clamp runs even when fading is paused, so an alpha set elsewhere always stays within
		// 0..1.
		alphaForCameraSidesControls = Mathf.Clamp (alphaForCameraSidesControls, 0f, 1f);

		if (links.layouter.isFirstAutoLayout == false && links.guiManager.currentLearntip == Learntip.None) {
			if (alphaForHelpArrow_firstProcess == true) {
				if (Tools.Apr_00 (startTimeAlphaForHelpArrow_firstProcess, 0f) == true) {
					startTimeAlphaForHelpArrow_firstProcess = Time.realtimeSinceStartup;
				}
			}
			if (Tools.More_01 (alphaForHelpArrow, 0f)) {
				if (alphaForHelpArrow_firstProcess == false || Time.realtimeSinceStartup - startTimeAlphaForHelpArrow_firstProcess > 10f) {
					alphaForHelpArrow = alphaForHelpArrow - 0.4f * Time.deltaTime;
				}
			} else {
				if (alphaForHelpArrow_onProcess == true) {
					alphaForHelpArrow_onProcess = false;
					alphaForHelpArrow_firstProcess = false;
				}
			}
		}
		alphaForHelpArrow = Mathf.Clamp (alphaForHelpArrow, 0f, 1f);
	}

	/// <summary>
	/// Scrolls a list by dragging with one touch, only in the MainOnline state while no virtual
	/// keyboard is shown and while inputManager reports leftStay.
	/// </summary>
	void Scroll() {
		if (links.inputManager.touches.Count != 1 || links.inputManager.leftStay == false || 
			links.general.currentState != PrinevelState.MainOnline || links.guiManager.onShowVirtualKeyboard == true) {
			return;
		}
		Vector2 touchDeltaPos = links.inputManager.touches [0].touchDeltaPosition;
		float delta = touchDeltaPos.y;
		float sign = Mathf.Sign (delta);
		// The raw vertical drag delta and its opposite sign are passed to ScrollList; how they
		// become a scroll offset is decided there.
		float value = (delta);
		float invertValue = -sign;

		// Movements of 3 pixels or less in a frame are ignored, so a steady finger does not jitter
		// the list.
		if (Mathf.Abs(delta) > 3f) {
			// Only the first list whose press flag is set scrolls; the combobox lists are skipped
			// while their actions window is open.
			if (links.inputManager.leftDown_fileBrowser_directoriesList == true) {
				links.guiManagerGeneral.ScrollList (ref links.guiManager.fileBrowser_directories_scrollValue, value, invertValue, links.guiManager.fileBrowser_directories_scrollHeight);
			} else if (links.inputManager.leftDown_fileBrowser_filesList) {
				links.guiManagerGeneral.ScrollList (ref links.guiManager.fileBrowser_files_scrollValue, value, invertValue, links.guiManager.fileBrowser_files_scrollHeight);
			} else if (links.inputManager.leftDown_editCollection_table) {
				links.guiManagerGeneral.ScrollList (ref editCollection_table_scrollValue, value, invertValue, editCollection_table_scrollHeight);
			} else if (links.inputManager.leftDown_editCollection_brandsComboboxList && links.guiManager.onShowActionsForBrandWindow == false) {
				links.guiManagerGeneral.ScrollList (ref editCollections_brands_scrollValue, value, invertValue, links.guiManagerGeneral.editCollections_brands_scrollHeight);
			} else if (links.inputManager.leftDown_editCollection_collectionsComboboxList && links.guiManager.onShowActionsForCollectionWindow == false) {
				links.guiManagerGeneral.ScrollList (ref editCollections_collections_scrollValue, value, invertValue, editCollections_collections_scrollHeight);
			} else if (links.inputManager.leftDown_zipsBrowserList) {
				links.guiManagerGeneral.ScrollList (ref zipsBrowser_list_scrollValue, value, invertValue, zipsBrowser_list_scrollHeight);
			} else if (links.inputManager.leftDown_validateImagesWindow) {
				links.guiManagerGeneral.ScrollList (ref validateImages_list_scrollValue, value, invertValue, validateImages_scrollHeight);
			}
		}
	}

	/// <summary>
	/// Sends mouse-wheel movement to the first GUI region under the mouse in a fixed priority
	/// order: open comboboxes, dialog lists, the palette, then camera zoom.
	/// </summary>
	void ScrollByMouseWheel() {
		Vector2 mousePos = links.inputManager.mousePositionInGUI;
		float delta = Input.GetAxis("Mouse ScrollWheel");
		float sign = Mathf.Sign (delta);

		// Returns early outside MainOnline or when Tools.Apr_01 holds for the wheel delta against
		// 0.
		if (links.general.currentState != PrinevelState.MainOnline ||
			Tools.Apr_01(delta, 0f) == true) {
			return;
		}

		if (links.guiManager.openedComboboxBrands_palette == true && brandsCombobox_rect.Contains(mousePos) == true) {
			// The sign is subtracted, so rolling the wheel forward lowers the scroll value; the
			// step is time-based, and its speed differs per list (1, 3 or 5 per second).
			palette_changeBrand_list_scrollValue -= 1f * Time.deltaTime * sign;
		} else if (links.guiManager.openedComboboxCollections_palette == true && collectionsCombobox_rect.Contains(mousePos) == true) {
			palette_changeCollection_list_scrollValue -= 1f * Time.deltaTime * sign;
		} else if (links.guiManager.onShowEditCollectionWindow == true && editCollectionRowsArea_rect.Contains (mousePos) == true) {
			// Inside the collection editor an open brands or collections combobox takes the wheel
			// before the table, and these three values are clamped to 0..1.
			if (links.guiManager.openedComboboxBrands_editCollection == true) {
				editCollections_brands_scrollValue -= 3f * Time.deltaTime * sign;
				editCollections_brands_scrollValue = Mathf.Clamp (editCollections_brands_scrollValue, 0f, 1f); //костыль
			} else if (links.guiManager.openedComboboxCollections_editCollection == true) {
				editCollections_collections_scrollValue -= 3f * Time.deltaTime * sign; 
				editCollections_collections_scrollValue = Mathf.Clamp (editCollections_collections_scrollValue, 0f, 1f); //костыль
			} else {
				editCollection_table_scrollValue -= 3f * Time.deltaTime * sign;
				editCollection_table_scrollValue = Mathf.Clamp (editCollection_table_scrollValue, 0f, 1f);
			}
		} else if (links.guiManager.onShowFileBrowser == true && links.fileBrowser.fileBrowserMode == FileBrowserMode.TilesImages && fileBrowserImages_rect.Contains (mousePos) == true) {
			links.guiManager.fileBrowser_files_scrollValue -= 3f * Time.deltaTime * sign;
		} else if (links.guiManager.onShowFileBrowser == true && fileBrowserItems_rect.Contains (mousePos) == true) {
			if (links.fileBrowser.onChangeComputer == true) {
				links.guiManager.fileBrowser_computers_scrollValue -= 3f * Time.deltaTime * sign;
			} else 
			if (links.fileBrowser.onChangeDrive == true) {
				links.guiManager.fileBrowser_drives_scrollValue -= 3f * Time.deltaTime * sign;
			} else {
				links.guiManager.fileBrowser_directories_scrollValue -= 3f * Time.deltaTime * sign;
			}
		} else if (links.guiManager.onShowPrintersWindow == true && printerwWindowPrinters_rect.Contains (mousePos) == true) {
			links.guiManager.printersBrowser_printers_scrollValue -= 3f * Time.deltaTime * sign;
		} else if (palette_rect.Contains (mousePos) == true) {
			palette_tics_scrollValue -= 3f * Time.deltaTime * sign;
		} else if (links.guiManager.onShowBudgetWindow == true && budgetRowsArea_rect.Contains (mousePos)) {
			budget_table_scrollValue -= 5f * Time.deltaTime * sign;
		} else if (links.settingsManager.isWelrivexVersion == true && collectionImages_rect.Contains (mousePos) == true) {
			collectionImages_scrollValue -= 3f * Time.deltaTime * sign;
		} else if (links.guiManager.onShowEditWallLayoutWindow == true && cameraArea_rect.Contains (mousePos) == true) {
			links.cameraManager.ZoomCamera (-5f * sign, links.cameraManager.camera_wall);
		} else if (links.guiManager.onShowIntervalsSettingsWindow == false && cameraArea_rect.Contains (mousePos) == true) {
			links.cameraManager.ZoomCamera (-2f * sign, links.cameraManager.camera_in);
		}
	}

	/// <summary>
	/// Computes the screen area used by the main 3D view: the whole screen in fullscreen clear
	/// mode, otherwise the screen minus the side panels and margins, and records when this
	/// happened.
	/// </summary>
	public void SetRectCameraForMainState() {
		if (Screen.fullScreen == true && links.guiManager.isFullscreenClearMode == true) {
			cameraArea_rect = new Rect(0f, 0f, Screen.width, Screen.height);
		} else {
			float camerArea_distanceBetweenCameraAndRightPanel = 60f;
			float camerArea_distanceBetweenCameraAndLeftPanel = 320f;
			// The area keeps 320 pixels on the left, 140 on top, 10 at the bottom and the right
			// panel width plus 60 on the right; for example 1920x1080 with a 300-pixel panel gives
			// a 1240x930 area at (320,140).
			cameraArea_rect = new Rect(camerArea_distanceBetweenCameraAndLeftPanel, 140f, Screen.width - rightPanel_width - camerArea_distanceBetweenCameraAndLeftPanel - camerArea_distanceBetweenCameraAndRightPanel, Screen.height - 140f - 10f);
		}
		lastTimeSetRectCamera = Time.realtimeSinceStartup;
	}

	/// <summary>
	/// A coroutine, to be started with StartCoroutine, that waits for five frames to end and then
	/// recomputes the camera area from the Screen size at that time.
	/// </summary>
	public IEnumerator SetRectCameraForMainStateWithWaiting() {
		int frameOffset = 5;
		int iteration = 0;
		while (iteration < frameOffset) {
			yield return new WaitForEndOfFrame ();
			iteration++;
		}
		SetRectCameraForMainState ();
	}

	public void ResetTextfields_moveRow() {
		// Only raises a flag; the move-row text field is reset where that flag is read.
		textfieldvalue_moverow_needReset = true;
	}

	public void ResetTextfields_roomSizes() {
		// A new array is made on each call, with one true flag per room-size field (three).
		textfieldvalue_roomsizes_needReset = new bool [] {true, true, true};
	}

	public void ResetTextfields_wallHeights_kitchen() {
		// Every wall returned by GetWalls with the Walls mode is marked, so each of their height
		// fields is reset.
		List<Wall> walls = links.roomCreator.GetWalls (GetWallsMode.Walls);
		for (int i = 0; i < walls.Count; i++) {
			walls [i].enteredHeight_needReset = true;
		}
	}

	public void ResetTextfields_itemSizes() {
		// A new array with four true flags, one for each item-size field.
		textfieldvalue_itemsizes_needReset = new bool [] {true, true, true, true};
	}

	public void ResetTextfields_hollowSizes() {
		// A new array with three true flags, one for each hollow-size field.
		textfieldvalue_hollowsizes_kitchen_needReset = new bool [] {true, true, true};
	}

	public void ResetTextfields_wallSizes() {
		// Each size currently on the room is told to reset its text field value.
		List<Size> sizesOnRoom = links.roomCreator.GetSizes ();
		for (int i = 0; i < sizesOnRoom.Count; i++) {
			sizesOnRoom [i].SetTexfieldvalue_size_needReset (true);
		}
	}
}
