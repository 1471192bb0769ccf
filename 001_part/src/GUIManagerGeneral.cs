using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The widget toolkit shared by the GUI managers: labels and buttons drawn with rich text scaled by
/// the screen ratio, scroll arrows and lists, comboboxes, the touch keyboard fields and the common
/// dialog window. Its look comes from StylesGeneral and GUITexturesGeneral.
/// </summary>
public class GUIManagerGeneral : MonoBehaviour
{
	public Links links;

	public StylesGeneral styles;

	public GUITexturesGeneral guitextures;

	//------ Прокрутка ------//

	/// <summary>
	/// Every scroll value is a fraction of its list's overflow, kept between these two.
	/// </summary>
	public float scrollValue_min = 0f;
	public float scrollValue_max = 1f;

	/// <summary>
	/// Pixels per second the scroll arrows move a list.
	/// </summary>
	public float scrollSpeed = 600f;

	/// <summary>
	/// Set while the current press scrolls a list, so the press releasing over a row selects
	/// nothing. A new press clears it.
	/// </summary>
	[HideInInspector]
	public bool onScroll;

	//------ Размеры (в инспекторе при ratio = 1, SetScreen масштабирует) ------//

	public float standartButton_width_01 = 400f;
	public float standartButton_height_01 = 110f;
	public float standartOffset_01 = 10f;
	public float standartOffset_02 = 20f;
	public float standartOffset_03 = 10f;

	/// <summary>
	/// The largest window that fits the screen, set by SetScreen.
	/// </summary>
	[HideInInspector]
	public float windows_maxWidth;
	[HideInInspector]
	public float windows_maxHeight;

	//------ Списки окон ------//

	[HideInInspector]
	public float editCollections_brands_scrollHeight;

	[HideInInspector]
	public float applicationSettings_main_scrollHeight;
	[HideInInspector]
	public float applicationSettings_main_scrollValue;
	[HideInInspector]
	public float applicationSettings_designProject_scrollHeight;
	[HideInInspector]
	public float applicationSettings_designProject_scrollValue;
	[HideInInspector]
	public float applicationSettings_mailSending_scrollHeight;
	[HideInInspector]
	public float applicationSettings_mailSending_scrollValue;
	[HideInInspector]
	public float applicationSettings_tabletSync_scrollHeight;
	[HideInInspector]
	public float applicationSettings_tabletSync_scrollValue;
	[HideInInspector]
	public float changeBrand_list_scrollHeight;
	[HideInInspector]
	public float changeBrand_list_scrollValue;
	[HideInInspector]
	public float changeCollection_list_scrollHeight;
	[HideInInspector]
	public float changeCollection_list_scrollValue;
	[HideInInspector]
	public float changelog_scrollHeight;
	[HideInInspector]
	public float changelog_scrollValue;

	// Sizes from the inspector, saved by the first SetScreen so repeated calls do not compound.
	private bool startSizesSaved;
	private float startButton_width_01;
	private float startButton_height_01;
	private float startOffset_01;
	private float startOffset_02;
	private float startOffset_03;

	// The field the touch keyboard is open for, and its text before the keyboard opened.
	private string touchScreenKeyboard_key = string.Empty;
	private string touchScreenKeyboard_startText = string.Empty;
	private TouchScreenKeyboard touchScreenKeyboard;
	// An e-mail or an address is typed in Latin letters whatever the language.
	private bool virtualKeyboard_latin;
	// What the password window lets through on the right password, and whether a wrong one was typed.
	private System.Action applicationPassword_onRight;
	private bool applicationPassword_wrong;

	// The text field of the dialog window, filled once each time a dialog with a field opens.
	private string dialog_textField = string.Empty;
	private bool dialog_textFieldFilled;
	private DialogWindowReason dialog_textFieldReason;

	void Update()
	{
		// Each new press starts without a scroll, so only a drag of this press can block the rows.
		if (Input.GetMouseButtonDown(0))
		{
			onScroll = false;
		}
	}

	#region Screen

	/// <summary>
	/// Scales the standard sizes by the screen ratio and sets the largest window size. Called at
	/// the start of every GUI pass.
	/// </summary>
	public void SetScreen()
	{
		if (!startSizesSaved)
		{
			startButton_width_01 = standartButton_width_01;
			startButton_height_01 = standartButton_height_01;
			startOffset_01 = standartOffset_01;
			startOffset_02 = standartOffset_02;
			startOffset_03 = standartOffset_03;
			startSizesSaved = true;
		}

		float ratio = links.guiManager.ratio;

		standartButton_width_01 = startButton_width_01 * ratio;
		standartButton_height_01 = startButton_height_01 * ratio;
		standartOffset_01 = startOffset_01 * ratio;
		standartOffset_02 = startOffset_02 * ratio;
		standartOffset_03 = startOffset_03 * ratio;

		// A window keeps one offset free on every side of the screen.
		windows_maxWidth = Mathf.Max(1f, Screen.width - standartOffset_02 * 2f);
		windows_maxHeight = Mathf.Max(1f, Screen.height - standartOffset_02 * 2f);
	}

	/// <summary>
	/// Draws the fade over the whole screen behind a window.
	/// </summary>
	public void DrawFadeBackground()
	{
		GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), guitextures.dialogFadeBackground, ScaleMode.StretchToFill);
	}

	/// <summary>
	/// Draws the shadow around a window; called before the window itself.
	/// </summary>
	public void DrawShadowForWindow(Rect _windowRect)
	{
		float shadowSize = 20f * links.guiManager.ratio;
		GUI.DrawTexture(new Rect(_windowRect.xMin - shadowSize, _windowRect.yMin - shadowSize, _windowRect.width + shadowSize * 2f, _windowRect.height + shadowSize * 2f), guitextures.window_shadow, ScaleMode.StretchToFill);
	}

	#endregion

	#region Labels

	/// <summary>
	/// One line of text in the colour and size given (size at ratio 1).
	/// </summary>
	public void ShowLabel(Rect _rect, string _text, string _colorHex, int _fontSize, TextAnchor _textAnchor = TextAnchor.UpperLeft)
	{
		ShowLabel(_rect, _text, null, null, _colorHex, _fontSize, _textAnchor, false);
	}

	/// <summary>
	/// Text in the colour and size given. The style for the current orientation is used when set,
	/// otherwise the label style for the anchor, wrapped when _wordWrap is set.
	/// </summary>
	public void ShowLabel(Rect _rect, string _text, GUIStyle _style_horizontal, GUIStyle _style_vertical, string _colorHex, int _fontSize, TextAnchor _textAnchor, bool _wordWrap)
	{
		GUIStyle style = (links.guiManager.orientation == Orientation.Horizontal) ? _style_horizontal : _style_vertical;
		if (style == null)
		{
			style = GetLabelStyle(_textAnchor, _wordWrap);
		}
		GUI.Label(_rect, GetRichText(_text, _colorHex, _fontSize), style);
	}

	/// <summary>
	/// The label style of StylesGeneral for an anchor, from the word-wrap family when asked.
	/// </summary>
	private GUIStyle GetLabelStyle(TextAnchor _textAnchor, bool _wordWrap)
	{
		if (_wordWrap)
		{
			switch (_textAnchor)
			{
				case TextAnchor.UpperCenter: return styles.label_wordWrap_uc;
				case TextAnchor.UpperRight: return styles.label_wordWrap_ur;
				case TextAnchor.MiddleLeft: return styles.label_wordWrap_ml;
				case TextAnchor.MiddleCenter: return styles.label_wordWrap_mc;
				case TextAnchor.MiddleRight: return styles.label_wordWrap_mr;
				case TextAnchor.LowerLeft: return styles.label_wordWrap_ll;
				case TextAnchor.LowerCenter: return styles.label_wordWrap_lc;
				case TextAnchor.LowerRight: return styles.label_wordWrap_lr;
				default: return styles.label_wordWrap_ul;
			}
		}
		switch (_textAnchor)
		{
			case TextAnchor.UpperCenter: return styles.label_uc;
			case TextAnchor.UpperRight: return styles.label_ur;
			case TextAnchor.MiddleLeft: return styles.label_ml;
			case TextAnchor.MiddleCenter: return styles.label_mc;
			case TextAnchor.MiddleRight: return styles.label_mr;
			case TextAnchor.LowerLeft: return styles.label_ll;
			case TextAnchor.LowerCenter: return styles.label_lc;
			case TextAnchor.LowerRight: return styles.label_lr;
			default: return styles.label_ul;
		}
	}

	/// <summary>
	/// Wraps the text in size and colour tags. The size is scaled by the ratio; a size of 0 or an
	/// empty colour leaves that tag out. For example, 30 at ratio 0.5 gives "&lt;size=15&gt;".
	/// </summary>
	private string GetRichText(string _text, string _colorHex, int _fontSize)
	{
		string text = (_text == null) ? string.Empty : _text;
		int fontSize = Mathf.RoundToInt(_fontSize * links.guiManager.ratio);
		if (fontSize != 0)
		{
			text = "<size=" + fontSize + ">" + text + "</size>";
		}
		if (!string.IsNullOrEmpty(_colorHex))
		{
			text = "<color=#" + _colorHex + ">" + text + "</color>";
		}
		return text;
	}

	#endregion

	#region Buttons

	/// <summary>
	/// An invisible button over the rect.
	/// </summary>
	public bool ShowButton(Rect _rect)
	{
		return GUI.Button(_rect, GUIContent.none, GUIStyle.none);
	}

	/// <summary>
	/// A button that is only its image.
	/// </summary>
	public bool ShowButton(Rect _rect, Texture2D _icon)
	{
		return ShowButton(_rect, _icon, (GUIStyle)null, false);
	}

	/// <summary>
	/// A button in the style with the image centred on it. With acceptOnMouseExit it also reports
	/// every frame the pointer is held on it.
	/// </summary>
	public bool ShowButton(Rect _rect, Texture2D _icon, GUIStyle _style, bool acceptOnMouseExit = false)
	{
		return DrawButton(_rect, _icon, string.Empty, _style, string.Empty, 0, TextAnchor.MiddleCenter, default(Rect), default(Rect), acceptOnMouseExit, false, false);
	}

	/// <summary>
	/// A text button in the style, the text in the colour and size given.
	/// </summary>
	public bool ShowButton(Rect _rect, string _text, GUIStyle _style, string _colorHex, int _fontSize, TextAnchor _textAnchor = TextAnchor.MiddleCenter, bool acceptOnMouseExit = false)
	{
		return DrawButton(_rect, null, _text, _style, _colorHex, _fontSize, _textAnchor, default(Rect), default(Rect), acceptOnMouseExit, false, false);
	}

	/// <summary>
	/// A button with an image and a text, each in its own rect inside the button (an empty rect
	/// means the whole button).
	/// </summary>
	public bool ShowButton(Rect _rect, Texture2D _icon, string _text, GUIStyle _style, string _colorHex, int _fontSize, TextAnchor _textAnchor, Rect _iconRect, Rect _textRect = default(Rect), bool acceptOnMouseExit = false)
	{
		return DrawButton(_rect, _icon, _text, _style, _colorHex, _fontSize, _textAnchor, _iconRect, _textRect, acceptOnMouseExit, false, false);
	}

	/// <summary>
	/// A button drawn as a text field: the text is wrapped when multiline and hidden when secure,
	/// as the touch keyboard of the field shows it.
	/// </summary>
	public bool ShowButton(Rect _rect, Texture2D _icon, string _text, GUIStyle _style, string _colorHex, int _fontSize, TextAnchor _textAnchor, bool acceptOnMouseExit, Rect _iconRect, Rect _textRect, bool multiline = false, bool secure = false)
	{
		return DrawButton(_rect, _icon, _text, _style, _colorHex, _fontSize, _textAnchor, _iconRect, _textRect, acceptOnMouseExit, multiline, secure);
	}

	/// <summary>
	/// A button that reports every frame the left mouse button is held on it, read from the input
	/// rather than from the GUI event. The pointer must also be inside one of the areas given
	/// (screen rects of the window the button sits in).
	/// </summary>
	public bool ShowButton_InputMouse(Rect _rect, Texture2D _icon, string _text, GUIStyle _style, string _colorHex, int _fontSize, TextAnchor _textAnchor, Rect _iconRect, Rect _textRect, bool acceptOnMouseExit, Rect[] _exceptionAreas)
	{
		bool clicked = DrawButton(_rect, _icon, _text, _style, _colorHex, _fontSize, _textAnchor, _iconRect, _textRect, false, false, false);

		// Reported once a frame, in the repaint pass.
		if (!acceptOnMouseExit || !GUI.enabled || Event.current.type != EventType.Repaint || !Input.GetMouseButton(0))
		{
			return clicked;
		}

		Vector2 mousePosition = Event.current.mousePosition;
		if (!_rect.Contains(mousePosition))
		{
			return clicked;
		}

		if (_exceptionAreas != null && _exceptionAreas.Length > 0)
		{
			Vector2 screenPoint = GUIUtility.GUIToScreenPoint(mousePosition);
			bool inArea = false;
			for (int i = 0; i < _exceptionAreas.Length; i++)
			{
				if (_exceptionAreas[i].Contains(screenPoint))
				{
					inArea = true;
				}
			}
			if (!inArea)
			{
				return clicked;
			}
		}

		return true;
	}

	/// <summary>
	/// Draws the button background, then its image and its text over it. Reports the click, and
	/// with acceptOnMouseExit also each repaint while the left button is held on it.
	/// </summary>
	private bool DrawButton(Rect _rect, Texture2D _icon, string _text, GUIStyle _style, string _colorHex, int _fontSize, TextAnchor _textAnchor, Rect _iconRect, Rect _textRect, bool acceptOnMouseExit, bool _multiline, bool _secure)
	{
		bool clicked = GUI.Button(_rect, GUIContent.none, (_style == null) ? GUIStyle.none : _style);

		if (_icon != null)
		{
			Rect iconRect = (_iconRect.width > 0f && _iconRect.height > 0f)
				? new Rect(_rect.xMin + _iconRect.xMin, _rect.yMin + _iconRect.yMin, _iconRect.width, _iconRect.height)
				: _rect;
			GUI.DrawTexture(GetFitRect(iconRect, _icon), _icon, ScaleMode.ScaleToFit);
		}

		string text = (_text == null) ? string.Empty : _text;
		if (_secure)
		{
			text = new string('*', text.Length);
		}
		if (text != string.Empty)
		{
			Rect textRect = (_textRect.width > 0f && _textRect.height > 0f)
				? new Rect(_rect.xMin + _textRect.xMin, _rect.yMin + _textRect.yMin, _textRect.width, _textRect.height)
				: _rect;
			GUI.Label(textRect, GetRichText(text, _colorHex, _fontSize), GetLabelStyle(_textAnchor, _multiline));
		}

		if (acceptOnMouseExit && GUI.enabled && Event.current.type == EventType.Repaint && Input.GetMouseButton(0) && _rect.Contains(Event.current.mousePosition))
		{
			clicked = true;
		}

		return clicked;
	}

	/// <summary>
	/// The rect an image takes when centred in the area: shrunk to fit keeping its proportions,
	/// never enlarged. For example, 200x100 in a 100x100 area becomes 100x50, 25 px down.
	/// </summary>
	private Rect GetFitRect(Rect _area, Texture2D _texture)
	{
		float width = _texture.width;
		float height = _texture.height;
		if (width <= 0f || height <= 0f)
		{
			return _area;
		}
		float scale = Mathf.Min(1f, Mathf.Min(_area.width / width, _area.height / height));
		width *= scale;
		height *= scale;
		return new Rect(_area.xMin + _area.width / 2f - width / 2f, _area.yMin + _area.height / 2f - height / 2f, width, height);
	}

	#endregion

	#region Scrolling

	/// <summary>
	/// Moves a list by _delta pixels: direction -1 towards its end, 1 towards its start. The value
	/// is a fraction of the overflow _scrollHeight and stays within scrollValue_min..max. For
	/// example, 10 px on an overflow of 1000 moves the value by 0.01.
	/// </summary>
	public void ScrollList(ref float _scrollValue, float _delta, float _direction, float _scrollHeight)
	{
		if (_scrollHeight <= 0f)
		{
			_scrollValue = scrollValue_min;
			return;
		}
		_scrollValue = Mathf.Clamp(_scrollValue - _direction * Mathf.Abs(_delta) / _scrollHeight, scrollValue_min, scrollValue_max);
		onScroll = true;
	}

	#endregion

	#region Combobox

	/// <summary>
	/// Draws the open list of a combobox under its head row (the head itself is drawn by the
	/// caller). A picked item goes to its handler and closes the list, as does a press outside it.
	/// _comboboxRect and _listRect receive the screen rects of the whole combobox and of its list,
	/// _headRectFinal being the head row on screen.
	/// </summary>
	public void ShowCombobox(Rect _headRect, ComboboxReason _reason, ref bool _opened, ref float _scrollValue, ref Rect _comboboxRect, ref Rect _listRect, TileInCollection _tic, Rect _headRectFinal, string _title)
	{
		List<string> items = GetComboboxItems(_reason, _tic);
		// The brand and collection lists end with an item that adds a new one.
		bool withAddItem = (_reason == ComboboxReason.Brands_editCollection || _reason == ComboboxReason.Collections_editCollection);
		int itemsCount = items.Count + (withAddItem ? 1 : 0) + 1;

		float itemHeight = _headRect.height;
		int visibleCount = Mathf.Clamp(itemsCount, 1, 6);
		float contentHeight = itemHeight * itemsCount;
		float listHeight = itemHeight * visibleCount;
		float scrollHeight = Mathf.Max(0f, contentHeight - listHeight);
		if (_reason == ComboboxReason.Brands_editCollection)
		{
			editCollections_brands_scrollHeight = scrollHeight;
		}

		Rect listRect = new Rect(_headRect.xMin, _headRect.yMax, _headRect.width, listHeight);
		_listRect = new Rect(_headRectFinal.xMin, _headRectFinal.yMax, _headRectFinal.width, listHeight);
		_comboboxRect = new Rect(_headRectFinal.xMin, _headRectFinal.yMin, _headRectFinal.width, _headRectFinal.height + listHeight);

		float scrollOffset = Mathf.Clamp(scrollHeight * _scrollValue, 0f, scrollHeight);

		GUI.Box(listRect, string.Empty, styles.comboboxHeadItem);
		GUI.BeginGroup(listRect);
		float yMin = -scrollOffset;

		// The title heads the list and is not an item.
		ShowLabel(new Rect(standartOffset_02, yMin, listRect.width - standartOffset_02 * 2f, itemHeight), _title, "919191", 36, TextAnchor.MiddleLeft);
		yMin += itemHeight;

		string pickedItem = null;
		bool pickedAdd = false;
		string editedItem = null;
		for (int i = 0; i < items.Count; i++)
		{
			Rect itemRect = new Rect(0f, yMin, listRect.width, itemHeight);
			// Each brand or collection being edited has an edit button for its actions (rename,
			// move, delete).
			if (withAddItem)
			{
				itemRect.width -= itemHeight;
				if (ShowButton(new Rect(itemRect.xMax, yMin, itemHeight, itemHeight), guitextures.editCollection_editIcon, styles.standartButton_02) && !onScroll)
				{
					editedItem = items[i];
				}
			}
			if (ShowButton(itemRect, null, items[i], styles.standartButton_02, "434343", 36, TextAnchor.MiddleLeft, default(Rect), new Rect(standartOffset_02, 0f, itemRect.width - standartOffset_02 * 2f, itemRect.height)) && !onScroll)
			{
				pickedItem = items[i];
			}
			yMin += itemHeight;
		}
		if (withAddItem)
		{
			Rect addRect = new Rect(0f, yMin, listRect.width, itemHeight);
			if (ShowButton(addRect, null, Translator.GetString("Добавить") + "...", styles.standartButton_02, "2a80b9", 36, TextAnchor.MiddleLeft, default(Rect), new Rect(standartOffset_02, 0f, addRect.width - standartOffset_02 * 2f, addRect.height)) && !onScroll)
			{
				pickedAdd = true;
			}
		}
		GUI.EndGroup();

		if (pickedItem != null || pickedAdd)
		{
			_opened = false;
			OnComboboxItemClick(_reason, pickedItem, pickedAdd, _tic);
			return;
		}
		if (editedItem != null)
		{
			_opened = false;
			OnComboboxItemEdit(_reason, editedItem);
			return;
		}

		// A press outside the head and the list closes it without a choice.
		Event current = Event.current;
		if (current.type == EventType.MouseDown)
		{
			Rect localCombobox = new Rect(_headRect.xMin, _headRect.yMin, _headRect.width, _headRect.height + listHeight);
			if (!localCombobox.Contains(current.mousePosition))
			{
				_opened = false;
			}
		}
	}

	/// <summary>
	/// The items a combobox lists: the brands or the collections being edited, the tile types a
	/// tile can take, or the price units.
	/// </summary>
	private List<string> GetComboboxItems(ComboboxReason _reason, TileInCollection _tic)
	{
		List<string> items = new List<string>();
		if (_reason == ComboboxReason.Brands_editCollection)
		{
			for (int i = 0; i < links.parser.brandsTemp_01.Count; i++)
			{
				items.Add(links.parser.brandsTemp_01[i].brandName);
			}
		}
		else if (_reason == ComboboxReason.Collections_editCollection)
		{
			Brand brand = links.collectionEditor.brandForEditCollectionWindow;
			if (brand != null)
			{
				for (int i = 0; i < brand.collections.Count; i++)
				{
					items.Add(brand.collections[i].collectionName);
				}
			}
		}
		else if (_reason == ComboboxReason.Type_editCollection)
		{
			// Other is not a type a tile can be given, and the dummy border is made by the program.
			items.Add(links.parser.GetTicTypeRussianName(TicType.Face));
			items.Add(links.parser.GetTicTypeRussianName(TicType.Decor));
			items.Add(links.parser.GetTicTypeRussianName(TicType.Floor));
			items.Add(links.parser.GetTicTypeRussianName(TicType.Border));
		}
		else if (_reason == ComboboxReason.Units_editCollection || _reason == ComboboxReason.Units_budget)
		{
			items.Add(UnitsManager.GetUnitStringByEnum(Units.sqm));
			items.Add(UnitsManager.GetUnitStringByEnum(Units.pcs));
			items.Add(UnitsManager.GetUnitStringByEnum(Units.box));
		}
		return items;
	}

	/// <summary>
	/// Hands a picked combobox item to the edit collection window's handler.
	/// </summary>
	private void OnComboboxItemClick(ComboboxReason _reason, string _item, bool _add, TileInCollection _tic)
	{
		GUIManagerOnline online = links.guiManagerOnline;
		if (_reason == ComboboxReason.Brands_editCollection)
		{
			if (_add) online.Combobox_BrandsEditCollection_AddItem_Click();
			else online.Combobox_BrandsEditCollection_Item_Click(_item);
		}
		else if (_reason == ComboboxReason.Collections_editCollection)
		{
			if (_add) online.Combobox_CollectionsEditCollection_AddItem_Click();
			else online.Combobox_CollectionsEditCollection_Item_Click(_item);
		}
		else if (_reason == ComboboxReason.Type_editCollection)
		{
			online.Combobox_TypeEditCollection_Item_Click(_item, _tic);
		}
		else if (_reason == ComboboxReason.Units_editCollection)
		{
			online.Combobox_UnitsEditCollection_Item_Click(_item, _tic);
		}
	}

	/// <summary>
	/// Opens the actions of a brand or a collection being edited: the brand becomes the one the
	/// edit window shows, the collection the one its actions are about.
	/// </summary>
	private void OnComboboxItemEdit(ComboboxReason _reason, string _item)
	{
		if (_reason == ComboboxReason.Brands_editCollection)
		{
			links.guiManagerOnline.Combobox_BrandsEditCollection_Item_Click(_item);
			links.guiManager.onShowActionsForBrandWindow = true;
		}
		else
		{
			Brand brand = links.collectionEditor.brandForEditCollectionWindow;
			links.collectionEditor.collectionForActions_editCollection = brand != null ? links.parser.GetCollectionByNameAndBrand(_item, brand.brandName, brand.collections) : null;
			links.guiManager.onShowActionsForCollectionWindow = true;
		}
	}

	#endregion

	#region Keyboards

	/// <summary>
	/// Draws the keys of the on-screen keyboard under its text field: digits for the number
	/// keyboard, otherwise digits, the letters of the current language (Latin for an e-mail or an
	/// address) and a space. Each key adds its text; the last key removes the last character.
	/// </summary>
	public void ShowVirtualKeys(Rect _parentRect, float _yMin)
	{
		float ratio = links.guiManager.ratio;
		float keySize = 80f * ratio;
		float offset = 10f * ratio;

		List<string> rows = new List<string>();
		if (links.guiManager.virtualKeyboardType == VirtualKeyboardType.Numbers)
		{
			rows.Add("123");
			rows.Add("456");
			rows.Add("789");
			rows.Add(".0");
		}
		else
		{
			rows.Add("1234567890");
			if (Translator.language == Language.Ru && !virtualKeyboard_latin)
			{
				rows.Add("йцукенгшщзхъ");
				rows.Add("фывапролджэ");
				rows.Add("ячсмитьбю.");
			}
			else
			{
				rows.Add("qwertyuiop");
				rows.Add("asdfghjkl");
				rows.Add("zxcvbnm.");
			}
			rows.Add("@-_ ");
		}

		// The keys fill the panel under the field down to its bottom margin, between the two
		// 240-wide buttons at the ends of the 1100-wide field, and are at most 80 wide.
		int maxKeys = 1;
		for (int r = 0; r < rows.Count; r++)
		{
			maxKeys = Mathf.Max(maxKeys, rows[r].Length + ((r == rows.Count - 1) ? 1 : 0));
		}
		float availableHeight = _parentRect.height - _yMin - 20f * ratio;
		float availableWidth = (1100f - 2f * 250f) * ratio;
		keySize = Mathf.Min(keySize, (availableHeight - (rows.Count - 1) * offset) / rows.Count, (availableWidth - (maxKeys - 1) * offset) / maxKeys);

		float yMin = _yMin;
		for (int r = 0; r < rows.Count; r++)
		{
			string row = rows[r];
			// The last row also holds the backspace key.
			bool lastRow = (r == rows.Count - 1);
			int keysCount = row.Length + (lastRow ? 1 : 0);
			float rowWidth = keysCount * keySize + (keysCount - 1) * offset;
			float xMin = _parentRect.width / 2f - rowWidth / 2f;

			for (int k = 0; k < row.Length; k++)
			{
				string key = row[k].ToString();
				Rect keyRect = new Rect(xMin, yMin, keySize, keySize);
				if (ShowButton(keyRect, (key == " ") ? Translator.GetString("пробел") : key, styles.standartButton_01, "ffffff", 33, TextAnchor.MiddleCenter, false))
				{
					links.guiManager.AddStringToVirtualKeyboard(key);
				}
				xMin += keySize + offset;
			}
			if (lastRow)
			{
				Rect deleteRect = new Rect(xMin, yMin, keySize, keySize);
				if (ShowButton(deleteRect, guitextures.virtualKeyboard_backspaceIcon, styles.standartButton_01))
				{
					links.guiManager.RemoveLastCharFromVirtualKeyboard();
				}
			}
			yMin += keySize + offset;
		}
	}

	/// <summary>
	/// Whether the device's keyboard or the program's on-screen keyboard is open.
	/// </summary>
	public bool IsTouchScreenKeyboardOpened()
	{
		return (touchScreenKeyboard != null) ? touchScreenKeyboard.active : links.guiManager.onShowVirtualKeyboard;
	}

	/// <summary>
	/// Opens the on-screen keyboard for the field named _key with its current text: the device's
	/// own keyboard on a tablet, the program's keyboard elsewhere (its field shows the units; the
	/// number pad gives the number keys).
	/// </summary>
	public void OpenTouchScreenKeyboard(string _key, string _text, string _units, int _keyboardType, bool multiline, bool secure, bool alert, bool autocorrection, string textPlaceholder, string _title)
	{
		touchScreenKeyboard_key = _key;
		touchScreenKeyboard_startText = (_text == null) ? string.Empty : _text;

		if (links.guiManager.guiMode == GUIMode.Mobile)
		{
			TouchScreenKeyboardType type = TouchScreenKeyboardType.Default;
			if (_keyboardType == (int)STouchScreenKeyboardType.NUMBER_PAD) type = TouchScreenKeyboardType.NumberPad;
			else if (_keyboardType == (int)STouchScreenKeyboardType.URL) type = TouchScreenKeyboardType.URL;
			else if (_keyboardType == (int)STouchScreenKeyboardType.EMAIL) type = TouchScreenKeyboardType.EmailAddress;
			touchScreenKeyboard = TouchScreenKeyboard.Open(touchScreenKeyboard_startText, type, autocorrection, multiline, secure, alert, textPlaceholder);
			return;
		}

		touchScreenKeyboard = null;
		links.guiManager.virtualKeyboard_text = touchScreenKeyboard_startText;
		links.guiManager.virtualKeyboard_units = (_units == null) ? string.Empty : _units;
		links.guiManager.virtualKeyboardType = (_keyboardType == (int)STouchScreenKeyboardType.NUMBER_PAD) ? VirtualKeyboardType.Numbers : VirtualKeyboardType.Standart;
		virtualKeyboard_latin = (_keyboardType == (int)STouchScreenKeyboardType.EMAIL || _keyboardType == (int)STouchScreenKeyboardType.URL);
		links.guiManager.OpenCloseVirtualKeyboard(true);
	}

	/// <summary>
	/// Passes the keyboard's text to the field named _key. While the keyboard is open the text
	/// follows the typing (unless _onlyOnDone); when it closes with Done the final text is given
	/// and true returned once, and when it is cancelled the text from before it opened comes back.
	/// </summary>
	public bool CheckTouchScreenKeyboard(string _key, ref string _text, bool _onlyOnDone = false)
	{
		if (touchScreenKeyboard_key == string.Empty || _key != touchScreenKeyboard_key)
		{
			return false;
		}

		bool open = (touchScreenKeyboard != null) ? touchScreenKeyboard.active : links.guiManager.onShowVirtualKeyboard;
		string text = (touchScreenKeyboard != null) ? touchScreenKeyboard.text : links.guiManager.virtualKeyboard_text;
		if (open)
		{
			if (!_onlyOnDone)
			{
				_text = text;
			}
			return false;
		}

		bool done = (touchScreenKeyboard != null) ? touchScreenKeyboard.done : links.guiManager.virtualKeyboard_done;
		touchScreenKeyboard_key = string.Empty;
		touchScreenKeyboard = null;
		if (done)
		{
			_text = text;
			return true;
		}
		_text = touchScreenKeyboard_startText;
		return false;
	}

	/// <summary>
	/// A field edited on the on-screen keyboard: drawn as a button showing the text and the units;
	/// a press opens the keyboard. Returns true in the frame the keyboard closes with Done, with
	/// _text holding the new value.
	/// </summary>
	public bool ShowTextfield_Terminal(Rect _rect, Rect _textRect, GUIStyle _style, string _colorHex, int _fontSize, TextAnchor _textAnchor, bool _isNumber, ref string _text, string _units, string _key, string _title, int documentationLinkNumber = 0)
	{
		GUIStyle style = (_style == null) ? styles.textField_01 : _style;
		Rect textRect = (_textRect.width > 0f && _textRect.height > 0f) ? _textRect : new Rect(standartOffset_01, 0f, _rect.width - standartOffset_01 * 2f, _rect.height);

		if (ShowButton(_rect, null, _text + " " + _units, style, _colorHex, _fontSize, _textAnchor, false, default(Rect), textRect))
		{
			OpenTouchScreenKeyboard(_key, _text, _units, (int)(_isNumber ? STouchScreenKeyboardType.NUMBER_PAD : STouchScreenKeyboardType.DEFAULT), false, false, false, false, string.Empty, _title);
		}
		return CheckTouchScreenKeyboard(_key, ref _text, false);
	}

	/// <summary>
	/// Runs _onRight at once, or, when _locked and the application password is set, opens the
	/// password window (the on-screen keyboard under its own key) and runs it on the right password.
	/// </summary>
	public void AskApplicationPassword(bool _locked, System.Action _onRight)
	{
		if (!_locked || links.settingsManager.applicationPassword == string.Empty)
		{
			_onRight();
			return;
		}
		applicationPassword_onRight = _onRight;
		applicationPassword_wrong = false;
		links.guiManager.onShowApplicationPasswordWindow = true;
		OpenTouchScreenKeyboard("applicationPasswordWindow", string.Empty, Translator.GetString("пароль"), (int)STouchScreenKeyboardType.NUMBER_PAD, false, true, false, false, string.Empty, Translator.GetString("пароль"));
	}

	/// <summary>
	/// The password window: when its keyboard closes with Done the right password runs what was
	/// asked and a wrong one shows the dialog that says so; a cancel closes the window.
	/// </summary>
	public void ShowApplicationPasswordWindow()
	{
		if (applicationPassword_wrong)
		{
			ShowDialogWindow_01(DialogWindowReason.ApplicationPassword);
			return;
		}
		string password = string.Empty;
		if (CheckTouchScreenKeyboard("applicationPasswordWindow", ref password, true))
		{
			applicationPassword_wrong = (password != links.settingsManager.applicationPassword);
			if (!applicationPassword_wrong)
			{
				links.guiManager.onShowApplicationPasswordWindow = false;
				applicationPassword_onRight();
			}
		}
		else if (touchScreenKeyboard_key != "applicationPasswordWindow")
		{
			links.guiManager.onShowApplicationPasswordWindow = false;
		}
	}

	#endregion
	#region Dialog window

	/// <summary>
	/// Draws the dialog window for the reason, over the screen: its title, its text and its
	/// buttons, and runs what the pressed button stands for (closing the dialog included).
	/// </summary>
	public void ShowDialogWindow_01(DialogWindowReason _reason)
	{
		GUIManager gm = links.guiManager;
		int button;

		switch (_reason)
		{
			//------ Ожидание и сообщения программы ------//

			case DialogWindowReason.Wait:
				button = ShowDialog(Translator.GetString("Подождите"), gm.waitWindow_text,
					gm.waitWindow_allowCancel ? new string[] { Translator.GetString("Отменить") } : new string[0], false);
				if (button == 0)
				{
					// Stopping a download of images from the web is the one wait that can be broken off.
					if (gm.waitWindow_reason == WaitReason.LoadImagesFromWeb)
					{
						General.onStopLoadImagesFromWeb = true;
					}
					gm.CloseWaitWindow();
				}
				break;

			case DialogWindowReason.Update:
				button = ShowDialog(Translator.GetString("Обновление"), Translator.GetString("Доступна новая версия программы. Скачать её с сайта?"),
					new string[] { Translator.GetString("Позже"), Translator.GetString("Скачать") }, false);
				if (button == 0)
				{
					gm.onShowUpdaterWindow = false;
				}
				else if (button == 1)
				{
					Application.OpenURL("http://www.prinevel.ru");
					gm.onShowUpdaterWindow = false;
				}
				break;

			case DialogWindowReason.SelectMeasurementSystem:
				button = ShowDialog(Translator.GetString("Система измерения"), Translator.GetString("Выберите систему измерения, в которой будут указываться размеры"),
					new string[] { Translator.GetString("Метрическая"), Translator.GetString("Дюймы (дроби)"), Translator.GetString("Дюймы (десятичные)") }, false);
				if (button >= 0)
				{
					MeasurementSystem[] systems = new MeasurementSystem[] { MeasurementSystem.Metric, MeasurementSystem.ImperialFractal, MeasurementSystem.ImperialDecimal };
					links.general.ChangeMeasurementSystem(systems[button]);
					links.settingsManager.SaveSettings();
					gm.onShowSelectMeasurementSystemWindow = false;
				}
				break;

			case DialogWindowReason.FullVersionInfo:
				button = ShowDialog(Translator.GetString("Полная версия"), Translator.GetString("Эта возможность доступна в полной версии программы"),
					new string[] { Translator.GetString("Закрыть"), Translator.GetString("Купить") }, false);
				if (button == 0)
				{
					gm.onShowFullVersionWindow = false;
				}
				else if (button == 1)
				{
					Application.OpenURL("http://prinevel.ru/buy.html");
					gm.onShowFullVersionWindow = false;
				}
				break;

			case DialogWindowReason.ActivationStatus:
				ShowDialog_ActivationStatus(_reason);
				break;

			case DialogWindowReason.CrackWarning:
				// The program on a domain it is not allowed on stays blocked: the warning has no button.
				ShowDialog(Translator.GetString("Внимание"), Translator.GetString("Эта копия программы запущена на сайте, которому её использование не разрешено."), new string[0], false);
				break;

			case DialogWindowReason.ResourceUnavailable:
				if (ShowDialog(Translator.GetString("Внимание"), Translator.GetString("Ресурс недоступен"), new string[] { Translator.GetString("Закрыть") }, false) == 0)
				{
					gm.onShowResourceUnavailableWindow = false;
				}
				break;

			case DialogWindowReason.ApplicationPassword:
				if (ShowDialog(Translator.GetString("Пароль"), Translator.GetString("Неверный пароль"), new string[] { Translator.GetString("Закрыть") }, false) == 0)
				{
					applicationPassword_wrong = false;
					gm.onShowApplicationPasswordWindow = false;
				}
				break;

			case DialogWindowReason.ContentObsolete:
				if (ShowDialog(Translator.GetString("Внимание"), Translator.GetString("База коллекций устарела. Обновите программу."), new string[] { Translator.GetString("Закрыть") }, false) == 0)
				{
					gm.onShowContentObsoleteWindow = false;
				}
				break;

			case DialogWindowReason.BaseEditor:
				button = ShowDialog(Translator.GetString("Редактор коллекций"), Translator.GetString("Для редактирования коллекций откроется редактор коллекций, а программа будет закрыта. Продолжить?"),
					new string[] { Translator.GetString("Отменить"), Translator.GetString("Открыть") }, false);
				if (button == 0)
				{
					gm.onShowBaseEditorWindow = false;
				}
				else if (button == 1)
				{
					gm.onShowBaseEditorWindow = false;
					links.guiManagerOnline.OpenEditCollectionWindow();
				}
				break;

			case DialogWindowReason.SaveForExit:
				button = ShowDialog(Translator.GetString("Выход"), Translator.GetString("Сохранить проект перед выходом?"),
					new string[] { Translator.GetString("Отменить"), Translator.GetString("Не сохранять"), Translator.GetString("Сохранить") }, false);
				if (button == 0)
				{
					gm.onShowSaveForExitWindow = false;
				}
				else if (button == 1)
				{
					gm.onShowSaveForExitWindow = false;
					StartCoroutine(links.general.QuitPrinevel(true));
				}
				else if (button == 2)
				{
					gm.onShowSaveForExitWindow = false;
					gm.OpenCloseSaveProjectWindow(true);
				}
				break;

			//------ Вид и раскладка ------//

			case DialogWindowReason.TurnOrientation:
				button = ShowDialog(Translator.GetString("Ориентация раскладки"), Translator.GetString("Раскладка будет пересоздана с другой ориентацией плиток. Продолжить?"),
					new string[] { Translator.GetString("Отменить"), Translator.GetString("Продолжить") }, false);
				if (button == 0)
				{
					// The button that opened this dialog cleared resetLayoutFull; a cancel restores it.
					links.layouter.resetLayoutFull = true;
					gm.OpenCloseWarningTurnOrientationWindow(false);
				}
				else if (button == 1)
				{
					// resetLayoutFull was cleared by the button that opened this dialog, so only the
					// orientation changes.
					gm.OpenCloseWarningTurnOrientationWindow(false);
					links.general.SetNeedResetLayout(true, true);
				}
				break;

			case DialogWindowReason.ResetLayout:
				button = ShowDialog(Translator.GetString("Сброс раскладки"), Translator.GetString("Раскладка плитки будет сброшена. Продолжить?"),
					new string[] { Translator.GetString("Отменить"), Translator.GetString("Сбросить") }, false);
				if (button == 0)
				{
					gm.OpenCloseWarningResetLayout(false);
				}
				else if (button == 1)
				{
					gm.OpenCloseWarningResetLayout(false);
					links.general.SetNeedResetLayout(true, true);
				}
				break;

			case DialogWindowReason.CreateNewLayout:
				button = ShowDialog(Translator.GetString("Новая раскладка"), Translator.GetString("Текущая раскладка будет удалена и создана новая. Продолжить?"),
					new string[] { Translator.GetString("Отменить"), Translator.GetString("Продолжить") }, false);
				if (button == 0)
				{
					gm.onShowWarningCreateNewLayout = false;
				}
				else if (button == 1)
				{
					gm.onShowWarningCreateNewLayout = false;
					links.layouter.resetLayoutFull = true;
					links.general.SetNeedResetLayout(true, true);
				}
				break;

			case DialogWindowReason.Fullscreen:
				button = ShowDialog(Translator.GetString("Полноэкранный режим"), Screen.fullScreen ? Translator.GetString("Выйти из полноэкранного режима?") : Translator.GetString("Перейти в полноэкранный режим?"),
					new string[] { Translator.GetString("Нет"), Translator.GetString("Да") }, false);
				if (button == 0)
				{
					gm.OpenCloseAskFullscreenWarningWindow(false);
				}
				else if (button == 1)
				{
					gm.OpenCloseAskFullscreenWarningWindow(false);
					links.general.SetFullscreen(!Screen.fullScreen);
				}
				break;

			case DialogWindowReason.ChangeBorderWallsCount:
				button = ShowDialog(Translator.GetString("Бордюр"), Translator.GetString("Уложить бордюр только на этой стене или на всех стенах?"),
					new string[] { Translator.GetString("Отменить"), Translator.GetString("На этой стене"), Translator.GetString("На всех стенах") }, false);
				if (button >= 0)
				{
					gm.onShowChangeBorderWallsCountWindow = false;
					Tile borderTile = links.inputManager.hitTile_global;
					if (button == 1 && borderTile != null)
					{
						links.layouter.FillRowByExample(borderTile);
					}
					else if (button == 2 && borderTile != null)
					{
						links.layouter.FillRowByExampleForAllWalls(borderTile);
					}
				}
				break;

			case DialogWindowReason.ChangeRemoveBorderWallsCount:
				button = ShowDialog(Translator.GetString("Удаление бордюра"), Translator.GetString("Удалить бордюр только с этой стены или со всех стен?"),
					new string[] { Translator.GetString("Отменить"), Translator.GetString("С этой стены"), Translator.GetString("Со всех стен") }, false);
				if (button >= 0)
				{
					gm.OpenCloseChangeRemoveBorderWallsCountWindow(false);
					Tile borderTile = links.inputManager.hitTile_global;
					if (button == 1 && borderTile != null && borderTile.borderRow != null)
					{
						links.layouter.RemoveBorderRow(borderTile.tileWall, borderTile.borderRow);
					}
					else if (button == 2 && borderTile != null && borderTile.borderRow != null)
					{
						RemoveBorderRowsOnAllWalls(borderTile.borderRow);
					}
				}
				break;

			// The tile the dialog is about is the one under the pointer when it opened
			// (InputManager.hitTile_global); the choices extend it with the layouter's fill tools.
			case DialogWindowReason.BorderLayoutMode:
				button = ShowDialog(Translator.GetString("Бордюр"), Translator.GetString("Уложить бордюр только здесь, по всему ряду или по всему столбцу?"),
					new string[] { Translator.GetString("Только здесь"), Translator.GetString("Весь ряд"), Translator.GetString("Весь столбец") }, false);
				if (button >= 0)
				{
					gm.onShowChangeBorderLayoutModeWindow = false;
					FillByExample(button == 1, button == 2);
				}
				break;

			case DialogWindowReason.BorderReplaceMode:
				button = ShowDialog(Translator.GetString("Бордюр"), Translator.GetString("Заменить только эту плитку бордюра или весь ряд?"),
					new string[] { Translator.GetString("Только эту"), Translator.GetString("Весь ряд") }, false);
				if (button >= 0)
				{
					gm.onShowChangeBorderReplaceModeWindow = false;
					FillByExample(button == 1, false);
				}
				break;

			case DialogWindowReason.ChangeReplaceBorderWallsCount:
				button = ShowDialog(Translator.GetString("Замена бордюра"), Translator.GetString("Заменить бордюр только на этой стене или на всех стенах?"),
					new string[] { Translator.GetString("На этой стене"), Translator.GetString("На всех стенах") }, false);
				if (button >= 0)
				{
					gm.onShowChangeReplaceBorderWallsCountWindow = false;
					Tile borderTile = links.inputManager.hitTile_global;
					if (button == 1 && borderTile != null)
					{
						links.layouter.FillRowByExampleForAllWalls(borderTile);
					}
				}
				break;

			case DialogWindowReason.OverDecor:
				button = ShowDialog(Translator.GetString("Декор"), Translator.GetString("Положить декор поверх плитки только здесь, по всему ряду или по всему столбцу?"),
					new string[] { Translator.GetString("Только здесь"), Translator.GetString("Весь ряд"), Translator.GetString("Весь столбец") }, false);
				if (button >= 0)
				{
					gm.onShowOverDecorWindow = false;
					Tile decorTile = links.inputManager.hitTile_global;
					if (button == 1 && decorTile != null)
					{
						links.layouter.FillRowByExample_OverDecor(decorTile);
					}
					else if (button == 2 && decorTile != null)
					{
						links.layouter.FillColumnByExample_OverDecor(decorTile);
					}
				}
				break;

			case DialogWindowReason.Estrella:
				button = ShowDialog(Translator.GetString("Вставка"), Translator.GetString("Положить вставку только здесь, по всему ряду или по всему столбцу?"),
					new string[] { Translator.GetString("Только здесь"), Translator.GetString("Весь ряд"), Translator.GetString("Весь столбец") }, false);
				if (button >= 0)
				{
					gm.onShowEstrellaWindow = false;
					Tile estrellaTile = links.inputManager.hitTile_global;
					if (button == 1 && estrellaTile != null)
					{
						links.layouter.FillRowByExample_Estrella(estrellaTile);
					}
					else if (button == 2 && estrellaTile != null)
					{
						links.layouter.FillColumnByExample_Estrella(estrellaTile);
					}
				}
				break;

			case DialogWindowReason.PannoTilesDeficit:
				if (ShowDialog(Translator.GetString("Панно"), Translator.GetString("Для панно не хватает плиток в коллекции"), new string[] { Translator.GetString("Закрыть") }, false) == 0)
				{
					gm.onShowPannoTilesDeficit = false;
				}
				break;

			case DialogWindowReason.BadSizePanno:
				if (ShowDialog(Translator.GetString("Панно"), Translator.GetString("Панно не помещается на стене"), new string[] { Translator.GetString("Закрыть") }, false) == 0)
				{
					gm.onShowBadSizePanno = false;
				}
				break;

			case DialogWindowReason.BadSizeTileReplace:
				if (ShowDialog(Translator.GetString("Замена плитки"), Translator.GetString("Плитку нельзя заменить плиткой другого размера"), new string[] { Translator.GetString("Закрыть") }, false) == 0)
				{
					gm.onShowBadSizeTileReplaceWarningWindow = false;
				}
				break;

			//------ Окна и двери ------//

			case DialogWindowReason.BadSizeWindowWarning_window:
				if (ShowDialog(Translator.GetString("Окно"), Translator.GetString("Окно такого размера не помещается на стене"), new string[] { Translator.GetString("Закрыть") }, false) == 0)
				{
					gm.onShowBadSizeWindowWarningWindow_window = false;
				}
				break;

			case DialogWindowReason.ExistsOneWindowWarning_window:
				if (ShowDialog(Translator.GetString("Окно"), Translator.GetString("На этой стене уже есть окно"), new string[] { Translator.GetString("Закрыть") }, false) == 0)
				{
					gm.onShowExistsOneWindowWarningWindow_window = false;
				}
				break;

			case DialogWindowReason.ExistsOneDoorWarning_window:
				if (ShowDialog(Translator.GetString("Окно"), Translator.GetString("На этой стене уже есть дверь, окно не поместится"), new string[] { Translator.GetString("Закрыть") }, false) == 0)
				{
					gm.onShowExistsOneDoorWarningWindow_window = false;
				}
				break;

			case DialogWindowReason.BadSizeDoorWarning_door:
				if (ShowDialog(Translator.GetString("Дверь"), Translator.GetString("Дверь такого размера не помещается на стене"), new string[] { Translator.GetString("Закрыть") }, false) == 0)
				{
					gm.onShowBadSizeDoorWarningWindow_door = false;
				}
				break;

			case DialogWindowReason.ExistsOneWindowWarning_door:
				if (ShowDialog(Translator.GetString("Дверь"), Translator.GetString("На этой стене уже есть окно, дверь не поместится"), new string[] { Translator.GetString("Закрыть") }, false) == 0)
				{
					gm.onShowExistsOneWindowWarningWindow_door = false;
				}
				break;

			case DialogWindowReason.ExistsOneDoorWarning_door:
				if (ShowDialog(Translator.GetString("Дверь"), Translator.GetString("На этой стене уже есть дверь"), new string[] { Translator.GetString("Закрыть") }, false) == 0)
				{
					gm.onShowExistsOneDoorWarningWindow_door = false;
				}
				break;

			case DialogWindowReason.RoomSelfIntersectWarning:
				if (ShowDialog(Translator.GetString("Комната"), Translator.GetString("Стены комнаты пересекаются. Измените размеры или форму комнаты."), new string[] { Translator.GetString("Закрыть") }, false) == 0)
				{
					gm.OpenCloseRoomSelfIntersectWarningWindow(false);
				}
				break;

			//------ Заказ, дизайн-проект, обратная связь ------//

			case DialogWindowReason.OrderPostInfo:
				string orderText = links.requester.orderAccepted ? Translator.GetString("Ваш заказ отправлен. Номер заказа") + ": " + links.parser.orderIndex : Translator.GetString("Заказ не отправлен") + ": " + links.requester.orderServerAnswer;
				if (ShowDialog(Translator.GetString("Заказ"), orderText, new string[] { Translator.GetString("Закрыть") }, false) == 0)
				{
					gm.OpenCloseOrderPostInfoWindow(false);
				}
				break;

			case DialogWindowReason.UploadDesignProjectStatus:
				// Opened when the upload was refused: the store's reason is shown.
				if (ShowDialog(Translator.GetString("Дизайн-проект"), Translator.GetString("Дизайн-проект не загружен на сервер") + ": " + links.requester.uploadDesignProjectServerAnswer, new string[] { Translator.GetString("Закрыть") }, false) == 0)
				{
					gm.OpenCloseUploadDesignProjectStatusWindow(false);
				}
				break;

			case DialogWindowReason.DesignProjectLink:
				if (ShowDialog(Translator.GetString("Дизайн-проект"), Translator.GetString("Дизайн-проект сохранён. Ссылка на него отправлена на указанный e-mail."), new string[] { Translator.GetString("Закрыть") }, false) == 0)
				{
					gm.onShowDesignProjectLinkWindow = false;
				}
				break;

			case DialogWindowReason.SendDesignProjectPostInfo:
				// The mail is sent, or the mail server's answer says why not.
				if (ShowDialog(Translator.GetString("Дизайн-проект"), links.social.mailSendDone ? Translator.GetString("Дизайн-проект отправлен на e-mail") : Translator.GetString("Дизайн-проект не отправлен") + "\n" + links.social.mailSendStatus, new string[] { Translator.GetString("Закрыть") }, false) == 0)
				{
					gm.OpenCloseSendDesignProjectPostInfo(false);
				}
				break;

			case DialogWindowReason.PrintWarning:
				// After a Terminal print on paper: the extra message of the settings.
				if (ShowDialog(Translator.GetString("Печать"), links.settingsManager.extraTextForPrint, new string[] { Translator.GetString("Закрыть") }, false) == 0)
				{
					gm.OpenClosePrintWarningWindow(false);
				}
				break;

			case DialogWindowReason.SaveDesignProjectPostInfo:
				if (ShowDialog(Translator.GetString("Дизайн-проект"), Translator.GetString("Дизайн-проект сохранён в папку") + "\n" + links.parser.printsFolderUri, new string[] { Translator.GetString("Закрыть") }, false) == 0)
				{
					gm.OpenCloseSaveDesignProjectPostInfo(false);
				}
				break;

			case DialogWindowReason.EmptyOrder:
				if (ShowDialog(Translator.GetString("Заказ"), Translator.GetString("В смете нет плиток для заказа"), new string[] { Translator.GetString("Закрыть") }, false) == 0)
				{
					gm.OpenCloseEmptyOrderWindow(false);
				}
				break;

			case DialogWindowReason.EmptyCustomer:
				if (ShowDialog(Translator.GetString("Заказ"), Translator.GetString("Заполните контактные данные: имя и телефон или e-mail"), new string[] { Translator.GetString("Закрыть") }, false) == 0)
				{
					gm.OpenCloseEmptyCustomerWindow(false);
				}
				break;

			case DialogWindowReason.MinimumCostOrderWarning:
				if (ShowDialog(Translator.GetString("Заказ"), Translator.GetString("Сумма заказа меньше минимальной"), new string[] { Translator.GetString("Закрыть") }, false) == 0)
				{
					gm.OpenCloseMinimumCostOrderWarningWindow(false);
				}
				break;

			case DialogWindowReason.BugReportPostInfo:
				if (ShowDialog(Translator.GetString("Сообщение об ошибке"), Translator.GetString("Сообщение отправлено. Спасибо!"), new string[] { Translator.GetString("Закрыть") }, false) == 0)
				{
					gm.OpenCloseBugReportPostInfoWindow(false);
				}
				break;

			//------ Редактор коллекций ------//

			case DialogWindowReason.AddTilesFromExternalBrowser:
				links.guiManagerOnline.ShowDialogWindow_AddTilesFromExternalBrowser();
				break;

			case DialogWindowReason.ChangeAddTilesMode:
				ShowDialog_ChangeAddTilesMode(_reason);
				break;

			case DialogWindowReason.DeleteTiles:
				ShowDialog_DeleteTiles(_reason);
				break;

			case DialogWindowReason.ActionsForBrand:
			case DialogWindowReason.ActionsForCollection:
				ShowDialog_Actions(_reason);
				break;

			case DialogWindowReason.RenameBrand:
			case DialogWindowReason.RenameCollection:
			case DialogWindowReason.RenameCreatedBrand:
			case DialogWindowReason.RenameCreatedCollection:
				ShowDialog_Rename(_reason);
				break;

			case DialogWindowReason.DeleteBrand:
			case DialogWindowReason.DeleteCollection:
				ShowDialog_Delete(_reason);
				break;

			//------ Покупка плиток ------//

			case DialogWindowReason.ShopStatus_02:
				button = ShowDialog(Translator.GetString("Сохранение коллекций"), Translator.GetString("Добавлено плиток") + ": " + links.general.countAdditionTilesForApplyBase + ". " + Translator.GetString("Доступно для добавления") + ": " + links.general.additionTilesLimit_current + ".\n" + Translator.GetString("Сохранить изменения?"),
					new string[] { Translator.GetString("Отменить"), Translator.GetString("Сохранить") }, false);
				if (button == 0)
				{
					gm.OpenCloseShopStatus_02(false);
				}
				else if (button == 1)
				{
					// The added tiles are counted off the limit when the base is applied.
					gm.OpenCloseShopStatus_02(false);
					links.general.additionTilesLimit_current -= links.general.countAdditionTilesForApplyBase;
					StartCoroutine(links.parser.ApplyBase());
				}
				break;

			case DialogWindowReason.ShopStatus_03:
				button = ShowDialog(Translator.GetString("Сохранение коллекций"), Translator.GetString("Добавлено плиток") + ": " + links.general.countAdditionTilesForApplyBase + ". " + Translator.GetString("Доступно для добавления") + ": " + links.general.additionTilesLimit_current + ".\n" + Translator.GetString("Удалите лишние плитки или купите дополнительные."),
					new string[] { Translator.GetString("Закрыть"), Translator.GetString("Купить плитки") }, false);
				if (button == 0)
				{
					gm.OpenCloseShopStatus_03(false);
				}
				else if (button == 1)
				{
					gm.OpenCloseShopStatus_03(false);
					gm.onShowShopWindow = true;
				}
				break;

			case DialogWindowReason.ShopMailWarning:
				if (ShowDialog(Translator.GetString("Покупка"), Translator.GetString("Введите правильный e-mail"), new string[] { Translator.GetString("Закрыть") }, false) == 0)
				{
					gm.onShowShopMailWarning = false;
				}
				break;

			case DialogWindowReason.ShopStatusUnknownWarning:
				if (ShowDialog(Translator.GetString("Покупка"), Translator.GetString("Не удалось узнать состояние покупки. Проверьте подключение к интернету."), new string[] { Translator.GetString("Закрыть") }, false) == 0)
				{
					gm.onShowShopStatusUnknownWarning = false;
				}
				break;

			default:
				// Reasons no window passes have no dialog.
				break;
		}
	}

	/// <summary>
	/// The activation result: activated, or the reason it failed with the way back to the
	/// activation window and the way out of the program.
	/// </summary>
	private void ShowDialog_ActivationStatus(DialogWindowReason _reason)
	{
		GUIManager gm = links.guiManager;
		Activator activator = links.activator;

		if (activator.activationStatus == ActivationStatus.Activated)
		{
			if (ShowDialog(Translator.GetString("Активация"), Translator.GetString("Программа активирована"), new string[] { Translator.GetString("Закрыть") }, false) == 0)
			{
				gm.OpenCloseActivationStatusWindow(false);
			}
			return;
		}

		string text = Translator.GetString("Программа не активирована");
		switch (activator.activationError)
		{
			case ActivationError.ActivationNotFound: text += "\n" + Translator.GetString("Активация для этого компьютера не найдена"); break;
			case ActivationError.ListError: text += "\n" + Translator.GetString("Не удалось прочитать список пользователей"); break;
			case ActivationError.ServerError: text += "\n" + Translator.GetString("Сервер активации недоступен"); break;
			case ActivationError.UserNotFound: text += "\n" + Translator.GetString("Пользователь с таким логином и паролем не найден"); break;
			case ActivationError.NoAvailableLicenses: text += "\n" + Translator.GetString("Нет свободных лицензий"); break;
		}

		int button = ShowDialog(Translator.GetString("Активация"), text, new string[] { Translator.GetString("Выйти"), Translator.GetString("Активировать") }, false);
		if (button == 0)
		{
			StartCoroutine(links.general.QuitPrinevel(true));
		}
		else if (button == 1)
		{
			activator.SetActivationError(ActivationError.None);
			activator.SetActivationStep(ActivationStep.InputData);
			gm.OpenCloseActivationStatusWindow(false);
			gm.OpenCloseActivationWindow(true);
		}
	}

	/// <summary>
	/// How new tiles are added: from image files, from a photo, from a web page or from the tile
	/// archives. A new collection is named first.
	/// </summary>
	private void ShowDialog_ChangeAddTilesMode(DialogWindowReason _reason)
	{
		GUIManager gm = links.guiManager;
		CollectionEditor editor = links.collectionEditor;

		string text = editor.onChangeTilePhoto ? Translator.GetString("Откуда взять новое изображение плитки?") : Translator.GetString("Откуда добавить плитки?");
		int button = ShowDialog(Translator.GetString("Добавление плиток"), text,
			new string[] { Translator.GetString("Отменить"), Translator.GetString("Из файлов"), Translator.GetString("Фото"), Translator.GetString("Из интернета"), Translator.GetString("Архивы") }, false);
		if (button < 0)
		{
			return;
		}

		gm.OpenCloseChangeAddTilesModeWindow(false);

		if (button == 0)
		{
			editor.onAddBrand = false;
			editor.onAddCollection = false;
			editor.onAddTile = false;
			editor.onChangeTilePhoto = false;
			editor.addCollectionToCurrentBrand = false;
			return;
		}
		if (button == 1)
		{
			gm.OpenCloseFileBrowser(true, FileBrowserMode.TilesImages);
		}
		else if (button == 2)
		{
			gm.OpenClosePhotoWindow(true);
		}
		else if (button == 3)
		{
			gm.OpenCloseAddTilesFromExternalBrowserWindow(true);
		}
		else if (button == 4)
		{
			gm.OpenCloseZipsBrowser(true);
		}

		// A new collection needs a brand and a name before tiles go into it: into the current
		// brand it is named at once, otherwise its brand is chosen (or a new one made) first.
		if (editor.onAddCollection)
		{
			if (editor.addCollectionToCurrentBrand)
			{
				gm.OpenCloseRenameCreatedCollectionWindow(true);
			}
			else if (editor.onAddBrand)
			{
				gm.OpenCloseRenameCreatedBrandWindow(true);
			}
			else
			{
				gm.OpenCloseChangeBrandWindow(true);
			}
		}
	}

	/// <summary>
	/// Asks before a tile is removed from the collection being edited.
	/// </summary>
	private void ShowDialog_DeleteTiles(DialogWindowReason _reason)
	{
		CollectionEditor editor = links.collectionEditor;
		TileInCollection tic = editor.ticForDelete_editCollection;

		int button = ShowDialog(Translator.GetString("Удаление плитки"), Translator.GetString("Удалить плитку") + " \"" + ((tic != null) ? tic.ticName : string.Empty) + "\"?",
			new string[] { Translator.GetString("Отменить"), Translator.GetString("Удалить") }, false);
		if (button == 0)
		{
			editor.ticForDelete_editCollection = null;
			links.guiManager.OpenCloseDeleteTilesWindow(false);
		}
		else if (button == 1)
		{
			if (tic != null)
			{
				editor.collectionForEditCollectionWindow.tics.Remove(tic);
			}
			editor.ticForDelete_editCollection = null;
			links.guiManager.OpenCloseDeleteTilesWindow(false);
		}
	}

	/// <summary>
	/// What to do with the brand or the collection being edited: rename, move (a collection to
	/// another brand) or delete it.
	/// </summary>
	private void ShowDialog_Actions(DialogWindowReason _reason)
	{
		GUIManager gm = links.guiManager;
		CollectionEditor editor = links.collectionEditor;

		if (_reason == DialogWindowReason.ActionsForBrand)
		{
			Brand brand = editor.brandForEditCollectionWindow;
			int button = ShowDialog(Translator.GetString("Фабрика") + " \"" + ((brand != null) ? brand.brandName : string.Empty) + "\"", Translator.GetString("Выберите действие"),
				new string[] { Translator.GetString("Отменить"), Translator.GetString("Переименовать"), Translator.GetString("Удалить") }, false);
			if (button >= 0)
			{
				gm.onShowActionsForBrandWindow = false;
			}
			if (button == 1)
			{
				gm.onShowRenameBrandWindow = true;
			}
			else if (button == 2)
			{
				gm.onShowDeleteBrandWindow = true;
			}
		}
		else
		{
			Collection collection = editor.collectionForActions_editCollection;
			int button = ShowDialog(Translator.GetString("Коллекция") + " \"" + ((collection != null) ? collection.collectionName : string.Empty) + "\"", Translator.GetString("Выберите действие"),
				new string[] { Translator.GetString("Отменить"), Translator.GetString("Переименовать"), Translator.GetString("Переместить"), Translator.GetString("Удалить") }, false);
			if (button >= 0)
			{
				gm.onShowActionsForCollectionWindow = false;
			}
			if (button == 1)
			{
				gm.onShowRenameCollectionWindow = true;
			}
			else if (button == 2)
			{
				// The brand picked in the change brand window receives the collection.
				editor.onMoveCollection = true;
				gm.OpenCloseChangeBrandWindow(true);
			}
			else if (button == 3)
			{
				gm.onShowDeleteCollectionWindow = true;
			}
		}
	}

	/// <summary>
	/// Names a brand or a collection: renames the one being edited, or names the one being
	/// created. A name that is empty or already taken is not accepted.
	/// </summary>
	private void ShowDialog_Rename(DialogWindowReason _reason)
	{
		GUIManager gm = links.guiManager;
		CollectionEditor editor = links.collectionEditor;
		Brand brand = editor.brandForEditCollectionWindow;
		Collection collection = (_reason == DialogWindowReason.RenameCollection) ? editor.collectionForActions_editCollection : editor.collectionForEditCollectionWindow;

		string title = string.Empty;
		string text = string.Empty;
		string startName = string.Empty;
		bool forBrand = (_reason == DialogWindowReason.RenameBrand || _reason == DialogWindowReason.RenameCreatedBrand);
		bool created = (_reason == DialogWindowReason.RenameCreatedBrand || _reason == DialogWindowReason.RenameCreatedCollection);

		if (_reason == DialogWindowReason.RenameBrand)
		{
			title = Translator.GetString("Переименование фабрики");
			text = Translator.GetString("Введите новое название фабрики");
			startName = (brand != null) ? brand.brandName : string.Empty;
		}
		else if (_reason == DialogWindowReason.RenameCollection)
		{
			title = Translator.GetString("Переименование коллекции");
			text = Translator.GetString("Введите новое название коллекции");
			startName = (collection != null) ? collection.collectionName : string.Empty;
		}
		else if (_reason == DialogWindowReason.RenameCreatedBrand)
		{
			title = Translator.GetString("Новая фабрика");
			text = Translator.GetString("Введите название новой фабрики");
		}
		else
		{
			title = Translator.GetString("Новая коллекция");
			text = Translator.GetString("Введите название новой коллекции") + ((brand != null) ? " (" + brand.brandName + ")" : string.Empty);
		}

		if (!dialog_textFieldFilled || dialog_textFieldReason != _reason)
		{
			dialog_textField = startName;
			dialog_textFieldReason = _reason;
			dialog_textFieldFilled = true;
		}

		int button = ShowDialog(title, text, new string[] { Translator.GetString("Отменить"), created ? Translator.GetString("Далее") : Translator.GetString("Сохранить") }, true);
		if (button == 0)
		{
			dialog_textFieldFilled = false;
			if (created)
			{
				// Creating stops here: no brand, collection or tiles are added.
				editor.onAddBrand = false;
				editor.onAddCollection = false;
				editor.onAddTile = false;
				editor.addCollectionToCurrentBrand = false;
			}
			CloseRenameDialog(_reason);
			return;
		}
		if (button != 1)
		{
			return;
		}

		string newName = dialog_textField.Trim();
		if (newName == string.Empty)
		{
			return;
		}

		if (forBrand)
		{
			if (links.parser.GetBrandByName(newName, links.parser.brandsTemp_01) != null)
			{
				return;
			}
			if (_reason == DialogWindowReason.RenameBrand)
			{
				if (brand != null)
				{
					SetBrandName(brand, newName);
				}
			}
			else
			{
				// The new brand becomes the brand of the edit window, and its collection is named next.
				Brand newBrand = new Brand();
				newBrand.brandName = newName;
				links.parser.brandsTemp_01.Add(newBrand);
				editor.brandForEditCollectionWindow = newBrand;
				editor.onAddBrand = false;
				editor.addCollectionToCurrentBrand = true;
				gm.OpenCloseRenameCreatedCollectionWindow(true);
			}
		}
		else
		{
			if (brand != null && brand.collections.Exists(c => c.collectionName == newName))
			{
				return;
			}
			if (_reason == DialogWindowReason.RenameCollection)
			{
				if (collection != null)
				{
					SetCollectionName(collection, newName);
				}
			}
			else if (brand != null)
			{
				Collection newCollection = new Collection();
				newCollection.brandName = brand.brandName;
				newCollection.collectionName = newName;
				brand.collections.Add(newCollection);
				editor.ChangeCollectionForEditCollectionWindow(newCollection);
				editor.onAddCollection = false;
				editor.addCollectionToCurrentBrand = false;
			}
		}

		dialog_textFieldFilled = false;
		CloseRenameDialog(_reason);
	}

	private void CloseRenameDialog(DialogWindowReason _reason)
	{
		GUIManager gm = links.guiManager;
		if (_reason == DialogWindowReason.RenameBrand) gm.onShowRenameBrandWindow = false;
		else if (_reason == DialogWindowReason.RenameCollection) gm.onShowRenameCollectionWindow = false;
		else if (_reason == DialogWindowReason.RenameCreatedBrand) gm.OpenCloseRenameCreatedBrandWindow(false);
		else if (_reason == DialogWindowReason.RenameCreatedCollection) gm.OpenCloseRenameCreatedCollectionWindow(false);
	}

	/// <summary>
	/// A brand's new name goes to the brand, its collections and their tiles.
	/// </summary>
	private void SetBrandName(Brand _brand, string _name)
	{
		_brand.brandName = _name;
		for (int i = 0; i < _brand.collections.Count; i++)
		{
			_brand.collections[i].brandName = _name;
			for (int j = 0; j < _brand.collections[i].tics.Count; j++)
			{
				_brand.collections[i].tics[j].ticBrandName = _name;
			}
		}
	}

	/// <summary>
	/// A collection's new name goes to the collection and its tiles.
	/// </summary>
	private void SetCollectionName(Collection _collection, string _name)
	{
		_collection.collectionName = _name;
		for (int i = 0; i < _collection.tics.Count; i++)
		{
			_collection.tics[i].ticCollectionName = _name;
		}
	}

	/// <summary>
	/// Asks before the brand or collection being edited is deleted. The edit window then moves to
	/// the brand's next collection, or to the next brand, or to a new empty brand when none is
	/// left, so it always has something to edit.
	/// </summary>
	private void ShowDialog_Delete(DialogWindowReason _reason)
	{
		GUIManager gm = links.guiManager;
		CollectionEditor editor = links.collectionEditor;
		Brand brand = editor.brandForEditCollectionWindow;
		Collection collection = editor.collectionForActions_editCollection;

		bool forBrand = (_reason == DialogWindowReason.DeleteBrand);
		string text = forBrand
			? Translator.GetString("Удалить фабрику") + " \"" + ((brand != null) ? brand.brandName : string.Empty) + "\" " + Translator.GetString("со всеми её коллекциями?")
			: Translator.GetString("Удалить коллекцию") + " \"" + ((collection != null) ? collection.collectionName : string.Empty) + "\"?";

		int button = ShowDialog(Translator.GetString("Удаление"), text, new string[] { Translator.GetString("Отменить"), Translator.GetString("Удалить") }, false);
		if (button < 0)
		{
			return;
		}
		if (forBrand) gm.onShowDeleteBrandWindow = false;
		else gm.onShowDeleteCollectionWindow = false;
		if (button == 0)
		{
			return;
		}

		if (!forBrand && collection != null)
		{
			Brand collectionBrand = links.parser.GetBrandByName(collection.brandName, links.parser.brandsTemp_01);
			if (collectionBrand != null)
			{
				collectionBrand.collections.Remove(collection);
				if (collectionBrand.collections.Count > 0)
				{
					editor.ChangeCollectionForEditCollectionWindow(collectionBrand.collections[0]);
					return;
				}
				brand = collectionBrand;
			}
		}

		if (brand != null)
		{
			links.parser.DeleteBrand(brand, links.parser.brandsTemp_01);
		}
		if (links.parser.brandsTemp_01.Count > 0)
		{
			editor.ChangeBrandForEditCollectionWindow(links.parser.brandsTemp_01[0]);
		}
		else
		{
			editor.AddBrand(false, true, true, links.parser.brandsTemp_01);
		}
	}

	/// <summary>
	/// Repeats the tile under the pointer along its row or its column.
	/// </summary>
	private void FillByExample(bool _row, bool _column)
	{
		Tile tile = links.inputManager.hitTile_global;
		if (tile == null)
		{
			return;
		}
		if (_row)
		{
			links.layouter.FillRowByExample(tile);
		}
		else if (_column)
		{
			links.layouter.FillColumnByExample(tile);
		}
	}

	/// <summary>
	/// Removes the border rows of every wall that lie at the height of the given row.
	/// </summary>
	private void RemoveBorderRowsOnAllWalls(BorderRow _row)
	{
		List<Wall> walls = links.roomCreator.GetWalls(GetWallsMode.Walls);
		for (int i = 0; i < walls.Count; i++)
		{
			List<BorderRow> rows = new List<BorderRow>(walls[i].borderRows);
			for (int j = 0; j < rows.Count; j++)
			{
				if (rows[j].tileType == _row.tileType && Mathf.Abs(rows[j].borderRowHeightFloor - _row.borderRowHeightFloor) < 0.001f)
				{
					links.layouter.RemoveBorderRow(walls[i], rows[j]);
				}
			}
		}
	}

	/// <summary>
	/// Draws a dialog over a faded screen: title, wrapped text, an optional text field and a row of
	/// buttons, the last one in the accent style. Returns the index of the button pressed in this
	/// pass, or -1.
	/// </summary>
	private int ShowDialog(string _title, string _text, string[] _buttons, bool _withTextField)
	{
		float ratio = links.guiManager.ratio;
		float border = 50f * ratio;
		float windowWidth = Mathf.Clamp(1100f * ratio, 1f, windows_maxWidth);
		float titleHeight = 120f * ratio;
		float textWidth = windowWidth - border * 2f;
		string richText = GetRichText(_text, "646464", 40);
		// Measured at the drawn size, set on a copy of the style.
		GUIStyle measureStyle = new GUIStyle(styles.label_wordWrap_uc);
		measureStyle.fontSize = Mathf.RoundToInt(40 * ratio);
		float textHeight = Mathf.Max(60f * ratio, measureStyle.CalcHeight(new GUIContent(_text), textWidth));
		float fieldHeight = 90f * ratio;
		float windowHeight = titleHeight + standartOffset_02 + textHeight + standartOffset_02
			+ (_withTextField ? fieldHeight + standartOffset_02 : 0f)
			+ ((_buttons.Length > 0) ? standartButton_height_01 : 0f) + border;
		windowHeight = Mathf.Clamp(windowHeight, 1f, windows_maxHeight);

		Rect windowRect = new Rect(Screen.width / 2f - windowWidth / 2f, Screen.height / 2f - windowHeight / 2f, windowWidth, windowHeight);
		Rect titleRect = new Rect(0f, 0f, windowWidth, titleHeight);
		Rect textRect = new Rect(border, titleRect.yMax + standartOffset_02, textWidth, textHeight);
		Rect fieldRect = new Rect(border, textRect.yMax + standartOffset_02, textWidth, fieldHeight);

		DrawFadeBackground();
		DrawShadowForWindow(windowRect);

		GUI.BeginGroup(windowRect, string.Empty, styles.window);

		GUI.DrawTexture(titleRect, guitextures.window_title_background, ScaleMode.StretchToFill);
		ShowLabel(titleRect, _title, "434343", 50, TextAnchor.MiddleCenter);
		GUI.Label(textRect, richText, styles.label_wordWrap_uc);

		if (_withTextField)
		{
			ShowDialogTextField(fieldRect);
		}

		int pressed = -1;
		if (_buttons.Length > 0)
		{
			float buttonWidth = Mathf.Min(standartButton_width_01, (textWidth - standartOffset_02 * (_buttons.Length - 1)) / _buttons.Length);
			float rowWidth = buttonWidth * _buttons.Length + standartOffset_02 * (_buttons.Length - 1);
			float xMin = windowWidth / 2f - rowWidth / 2f;
			float yMin = windowHeight - border - standartButton_height_01;
			for (int i = 0; i < _buttons.Length; i++)
			{
				Rect buttonRect = new Rect(xMin + i * (buttonWidth + standartOffset_02), yMin, buttonWidth, standartButton_height_01);
				GUIStyle style = (i == _buttons.Length - 1) ? styles.standartButton_04 : styles.standartButton_01;
				if (ShowButton(buttonRect, _buttons[i], style, "ffffff", 36, TextAnchor.MiddleCenter))
				{
					pressed = i;
				}
			}
		}

		GUI.EndGroup();

		return pressed;
	}

	/// <summary>
	/// The dialog's text field: typed into directly on the computer, edited on the on-screen
	/// keyboard in the touch modes.
	/// </summary>
	private void ShowDialogTextField(Rect _rect)
	{
		GUIMode mode = links.guiManager.guiMode;
		if (mode == GUIMode.Mobile || mode == GUIMode.Terminal)
		{
			if (ShowButton(_rect, null, dialog_textField, styles.textField_01, "646464", 40, TextAnchor.MiddleLeft, false, default(Rect), new Rect(standartOffset_02, 0f, _rect.width - standartOffset_02 * 2f, _rect.height)))
			{
				OpenTouchScreenKeyboard("dialogTextField", dialog_textField, string.Empty, (int)STouchScreenKeyboardType.DEFAULT, false, false, false, false, string.Empty, string.Empty);
			}
			CheckTouchScreenKeyboard("dialogTextField", ref dialog_textField, false);
		}
		else
		{
			dialog_textField = GUI.TextField(_rect, dialog_textField, styles.textField);
		}
	}

	#endregion
}
