/*
 * Draws two immediate-mode GUI windows on each OnGUI pass. The first is a small scraps-usage
 * dialog whose toggles write flags on the budgeter straight away. The second is a full-screen
 * collection editor: a header with brand and collection comboboxes and sort buttons, up and down
 * scroll strips, a culled, scrollable table of tile rows, and bottom action buttons. Row
 * comboboxes and dropdown lists are drawn in later passes so they sit above the rows, and nested
 * DisableGUI/EnableGUI pairs grey out everything except the open combobox. Scroll values, per-row
 * combobox rect lists and dropdown rect fields on this class carry state between frames, and flags
 * on links.guiManager decide which dialogs are drawn on top.
 */
using UnityEngine;
using System.Text;
using Ionic.Zip;
using System.Collections.Generic;
using HtmlAgilityPack;
using System.Diagnostics;
using System.IO;
using TouchScript.Gestures;
using Debug = UnityEngine.Debug;
using Directory = System.IO.Directory;
using File = System.IO.File;

public partial class GUIManagerOnline : MonoBehaviour {

	//=============================================================
	
	// Отображает окошко настройки использования обрезков
	private void ShowScrapsSettingsWindow () {
		// FadeGUI runs on every frame this window is drawn, except while the wait window flag is
		// set.
		if (!links.guiManager.onShowWaitWindow) {
			links.guiManager.FadeGUI ();
		}

		// The window has a fixed 650x580 size and is centred on the screen, so on a 1920x1080
		// screen it starts at x 635, y 250.
		float window_width = 650;
		float window_height = 580;
		Rect window_rect = new Rect (Screen.width / 2 - window_width / 2, Screen.height / 2 - window_height / 2, window_width, window_height);
		// The title rect is relative to the window group opened below, not to the screen.
		Rect main_title_rect = new Rect (120, links.guiManagerGeneral.standartOffset_02, window_rect.width, 60);

		// Отступ по вертикали между строками
		float vertical_offset = 30;
		// Отступ по горизонтали между тоглами и текстом
		float horizontal_offset = 30;
		// Отступ по горизонтали между текстом и тоглом
		float text_toggle_hor_offset = 20;
		// Отступ по вертикали между строками
		float text_toggle_ver_offset = 15;

		// Кнопка "Сохранить и закрыть" в самом низу окагошка справа
		Rect button_done = new Rect (
			window_rect.width - mainButton_width-5,
			window_rect.height - mainButton_height-5,
			mainButton_width, 
			mainButton_height
		);
		
		// Область с содержимым (кроме элементов окошка "окно" и "название окошка внутри окошка")
		Rect rows_rect = new Rect (
			vertical_offset, 
			main_title_rect.yMax, 
			window_width - vertical_offset * 2, 
			button_done.yMin - main_title_rect.yMax - links.guiManagerGeneral.standartOffset_01 * 2
		);	

		//==========================================================
		
		// Прямоугольник с тоглом для первого тогла
		Rect rect_with_text_01 = new Rect (
			0, 
			0, 
			500,
			38
		);
		
		// Расположение тогла для первого тогла в первой строке
		Rect rect_with_toggle_01 = new Rect (
			rect_with_text_01.xMax + text_toggle_hor_offset, 
			rect_with_text_01.yMin, 
			horizontal_offset, 
			horizontal_offset
		);

		// Прямоугольник с тоглом для второго тогла
		Rect rect_with_text_02 = new Rect (
			rect_with_text_01.xMin, 
			rect_with_text_01.yMax + text_toggle_ver_offset, 
			rect_with_text_01.width,
			38
		);

		// Расположение тогла для второго тогла во первой строке
		Rect rect_with_toggle_02 = new Rect (
			rect_with_text_02.xMax + text_toggle_hor_offset, 
			rect_with_text_02.yMin, 
			horizontal_offset, 
			horizontal_offset
		);

		// Прямоугольник с тоглом для третьего тогла
		Rect rect_with_text_03 = new Rect (
			rect_with_text_01.xMin, 
			rect_with_text_02.yMax + text_toggle_ver_offset, 
			rect_with_text_01.width,
			38
		);

		// Расположение тогла для третьего тогла во первой строке
		Rect rect_with_toggle_03 = new Rect (
			rect_with_text_03.xMax + text_toggle_hor_offset, 
			rect_with_text_03.yMin, 
			horizontal_offset, 
			horizontal_offset
		);

		// All three labels share this style. The rows laid out above stack at y 0, 53 and 106
		// inside rows_rect (38 high plus a 15 gap). Each 30x30 toggle starts at x 520, which is
		// the 500-wide label plus the 20 gap.
		GUIStyle rect_with_text_style = styles.label_01;

		//==========================================================
		
		GUI.BeginGroup (window_rect, string.Empty, styles.window);

		// Labels are passed through Translator.GetString, so the Russian strings act as lookup
		// keys.
		GUI.Box (main_title_rect, Translator.GetString ("Настройка использования обрезков"), styles.label_02);

		// The nested group makes the label and toggle rects relative to rows_rect, which itself is
		// relative to the window group.
		GUI.BeginGroup (rows_rect);

		// Текст для тогла первого в первой строке
		GUI.Label (rect_with_text_01, Translator.GetString ("Использовать для настенных и напольных плиток"), rect_with_text_style);
		// Текст для тогла второго в первой строке
		GUI.Label (rect_with_text_02, Translator.GetString ("Использовать для декоров"), rect_with_text_style);
		// Текст для тогла третьего в первой строке
		GUI.Label (rect_with_text_03, Translator.GetString ("Использовать для бордюров"), rect_with_text_style);

		// Тогл первый в первой строке
		bool state = false;
		// GUI.Toggle returns the value shown after this frame's input, so comparing it with the
		// stored flag detects a click.
		state = GUI.Toggle (rect_with_toggle_01, links.budgeter.allowScrapsForFaces, string.Empty, styles.toggle_01); 
		if (state != links.budgeter.allowScrapsForFaces) {
			links.budgeter.allowScrapsForFaces = state;
			// The recalculation request is raised only when the value actually changes, not on
			// every OnGUI call while the window is open.
			links.budgeter.TurnNeedCalculateBudget (true);
		}
		// Тогл второй в первой строке
		state = GUI.Toggle (rect_with_toggle_02, links.budgeter.allowScrapsForDecors, string.Empty, styles.toggle_01); 
		if (state != links.budgeter.allowScrapsForDecors) {
			links.budgeter.allowScrapsForDecors = state;
			links.budgeter.TurnNeedCalculateBudget (true);
		}
		// Тогл третий в первой строке
		state = GUI.Toggle (rect_with_toggle_03, links.budgeter.allowScrapsForBorders, string.Empty, styles.toggle_01); 
		if (state != links.budgeter.allowScrapsForBorders) {
			links.budgeter.allowScrapsForBorders = state;
			links.budgeter.TurnNeedCalculateBudget (true);
		}

		// The rows group is closed before the button is drawn, so button_done is placed in window
		// coordinates (bottom-right, 5 pixels in).
		GUI.EndGroup ();	

		// Отображаем кнопку "Сохранить и закрыть" и зыкрываем окошко
		if (GUI.Button (button_done, Translator.GetString ("Сохранить и закрыть"), styles.standartOrangeButton_02)) {	
			// The toggles have already written their values, so this button only closes the
			// window.
			links.guiManager.OpenCloseScrapsSettingsWindow (false);
		}

		// Closes the window group; every BeginGroup in this method must be matched before
		// returning.
		GUI.EndGroup ();

	}

	/// <summary>
	/// Draws the collection editor each frame. The draw order matters: background table first, then
	/// combobox buttons, then dropdown lists, then dialogs, so that later items overlay earlier
	/// ones.
	/// </summary>
	private void ShowEditCollectionWindow () {
		if (!links.guiManager.onShowWaitWindow) {
			links.guiManager.FadeGUI ();
		}

		// The loops below work over this separate list rather than the collection's own list. When
		// no collection is selected it stays empty and the table has no rows.
		List<TileInCollection> tileWrappers = new List <TileInCollection>();
		if (links.collectionEditor.collectionForEditCollectionWindow != null) {
			tileWrappers.AddRange (links.collectionEditor.collectionForEditCollectionWindow.tics);
		}
		
		// These three flags are recomputed from scratch every frame from the per-row combobox
		// flags.
		links.guiManager.editCollectionWindow_anyTicComboboxOpened = false;
		links.guiManager.editCollectionWindow_anyTicTypeComboboxOpened = false;
		links.guiManager.editCollectionWindow_anyTicUnitsComboboxOpened = false;
		// The scan stops at the first row with an open combobox. Only that row is stored as
		// editCollection_ticWithCombobox; when no row has one open, that field is not touched
		// here.
		foreach (TileInCollection wrapper in tileWrappers) {
			if (wrapper.opened_comboboxType_editCollection || wrapper.opened_comboboxUnits_editCollection) {
				if (wrapper.opened_comboboxType_editCollection) {
					links.guiManager.editCollectionWindow_anyTicTypeComboboxOpened = true;
				}
				if (wrapper.opened_comboboxUnits_editCollection) {
					links.guiManager.editCollectionWindow_anyTicUnitsComboboxOpened = true;
				}
				links.collectionEditor.editCollection_ticWithCombobox = wrapper;
				links.guiManager.editCollectionWindow_anyTicComboboxOpened = true;
				break;
			}
		}

		//==========================================================

		// Отступ снизу между строками в таблице
		float rowsArea_bottom_offset = 50 * links.guiManager.ratio;
		// This height is used for the up and down scroll strips, not for table rows.
		float rowsArea_bottom_offset_per_Row = 85 * links.guiManager.ratio;

		//==========================================================

		float window_width = Screen.width;
		float window_height = Screen.height;
		// The window fills the screen, so both centring terms come out as 0 and the rect starts at
		// the origin.
		editCollectionWindow_rect = new Rect (Screen.width / 2 - window_width / 2, Screen.height / 2 - window_height / 2, window_width, window_height);

		// Заголовок окошка
		Rect mainTitle_rect = new Rect (0, 0, window_width, 150 * links.guiManager.ratio);
		
		// Кнопка "Добавить плитку" в самом низу окошка слева
		float buttonAddTile_width = 425 * links.guiManager.ratio;

		// Мелкая кнопка "Отменить"
		float button_cancel_width = 280 * links.guiManager.ratio;
		// Мелкая кнопка "Добавить коллекцию"
		float button_addCollection_width = 305 * links.guiManager.ratio;

		// Мелкая кнопка "Таблица" для переключения варианта отображения таблицы вертикально/горизонтально
		float button_table_switchOrientation_width = 220 * links.guiManager.ratio;

		// This is the width left for the two header combobox heads after the margins, the brand
		// label (add-collection width), the collection label (switch width), two sort buttons
		// (cancel width each) and their gaps. At ratio 1 on a 1920-wide screen it is
		// 1920-150-305-220-560 = 685, minus twice standartOffset_02.
		float brandsComboboxes_spaceForUnits = window_width - rowsArea_bottom_offset * 2 - button_addCollection_width - rowsArea_bottom_offset * 1 - button_table_switchOrientation_width - links.guiManagerGeneral.standartOffset_02 * 2 - button_cancel_width*2;

		// When nothing is selected, the heads show a translated placeholder instead of a name.
		string brandNameString = links.collectionEditor.brandForEditCollectionWindow != null ? links.collectionEditor.brandForEditCollectionWindow.brandName : Translator.GetString ("Не выбрано");
		string collectionNameString = links.collectionEditor.collectionForEditCollectionWindow != null ? links.collectionEditor.collectionForEditCollectionWindow.collectionName : Translator.GetString ("Не выбрано");

		// Each head is sized to its text at font size 40 plus 75*ratio. That extra space matches
		// the arrow icon placed 60*ratio from the right edge and the text area, which stops
		// 75*ratio short of it.
		float brandsComboboxes_brands_RectWidth = CalcSize_richText (brandNameString, 40).x + 75 * links.guiManager.ratio;
		float brandsComboboxes_collections_RectWidth = CalcSize_richText (collectionNameString, 40).x + 75 * links.guiManager.ratio;

		// The brand head may take at most half the free space, and the collection head gets what
		// is left. With 685 free, a 500 brand width is clamped to 342.5, leaving 342.5 for the
		// collection. A 200 brand width leaves up to 485.
		brandsComboboxes_brands_RectWidth = Mathf.Clamp (brandsComboboxes_brands_RectWidth, 1, brandsComboboxes_spaceForUnits/2);
		brandsComboboxes_collections_RectWidth = Mathf.Clamp (brandsComboboxes_collections_RectWidth, 1, brandsComboboxes_spaceForUnits - brandsComboboxes_brands_RectWidth);

		brandsComboboxHeadRow_editCollection_rect = new Rect (brandsComboboxHeadRow_editCollection_rect.xMin, brandsComboboxHeadRow_editCollection_rect.yMin, brandsComboboxes_brands_RectWidth, brandsComboboxHeadRow_editCollection_rect.height);
		collectionsComboboxHeadRow_editCollection_rect = new Rect (collectionsComboboxHeadRow_editCollection_rect.xMin, collectionsComboboxHeadRow_editCollection_rect.yMin, brandsComboboxes_collections_RectWidth, collectionsComboboxHeadRow_editCollection_rect.height);

		// Расположение элементов в заголовке
		Rect brandText_rect = new Rect (rowsArea_bottom_offset, mainTitle_rect.yMax, button_addCollection_width, 35);
		// The brand head sits right after its label and is 64*ratio high. It is a class field
		// because ShowCombobox later uses it for the dropdown.
		brandsComboboxHeadRow_editCollection_rect = new Rect (brandText_rect.xMax, brandText_rect.yMin, brandsComboboxes_brands_RectWidth, 64 * links.guiManager.ratio);
		// The collection label follows the brand head after a rowsArea_bottom_offset gap, so its
		// position shifts with the brand name's length.
		Rect collectionText_rect = new Rect (brandsComboboxHeadRow_editCollection_rect.xMax + rowsArea_bottom_offset, brandText_rect.yMin, button_table_switchOrientation_width, brandText_rect.height);
		// The collection head shares the brand head's y and height.
		collectionsComboboxHeadRow_editCollection_rect = new Rect (collectionText_rect.xMax, brandsComboboxHeadRow_editCollection_rect.yMin, brandsComboboxes_collections_RectWidth, brandsComboboxHeadRow_editCollection_rect.height);

		// Кнопки "Упорядочить плитки по алфавиту" и "Упорядочить плитки по типу"
		Rect button_sortByName = new Rect (collectionsComboboxHeadRow_editCollection_rect.xMax + links.guiManagerGeneral.standartOffset_02, collectionsComboboxHeadRow_editCollection_rect.yMin + links.guiManagerGeneral.standartOffset_01, button_cancel_width, collectionsComboboxHeadRow_editCollection_rect.height);
		// The two sort buttons sit right of the collection head, each button_cancel_width wide,
		// separated by standartOffset_02.
		Rect button_sortByType = new Rect (button_sortByName.xMax + links.guiManagerGeneral.standartOffset_02, button_sortByName.yMin, button_sortByName.width, button_sortByName.height);

		// Кнопка "Сохранить и закрыть" в самом низу окошка справа
		Rect button_done = new Rect (
			window_width - 335 * links.guiManager.ratio - rowsArea_bottom_offset,
			window_height - links.guiManagerGeneral.standartButton_height_01 - rowsArea_bottom_offset,
			335 * links.guiManager.ratio, 
			links.guiManagerGeneral.standartButton_height_01
		);

		// Кнопка "Отменить" в самом низу слева
		Rect button_cancel = new Rect (
			rowsArea_bottom_offset,
			button_done.yMin, 
			335 * links.guiManager.ratio,
			button_done.height
		);

		// Кнопка "Добавить плитку" в самом низу окошка слева
		Rect button_addTile;
		// It starts as an empty rect, so it stays zero-sized if the orientation matches neither
		// branch below.
		button_addTile = new Rect();
		// Кнопка "Добавить коллекцию" в самом низу окошка слева
		Rect button_addCollection;
		button_addCollection = new Rect();

		// In horizontal layout, Add tile and Add collection follow Cancel in one row along the
		// bottom edge.
		if (links.guiManager.orientation == Orientation.Horizontal) {
			button_addTile = new Rect (
				button_cancel.xMax + rowsArea_bottom_offset, 
				button_done.yMin, 
				buttonAddTile_width,
				links.guiManagerGeneral.standartButton_height_01
			);
			button_addCollection = new Rect (
				button_addTile.xMax + rowsArea_bottom_offset, 
				button_done.yMin,
				buttonAddTile_width, 
				links.guiManagerGeneral.standartButton_height_01
			);
		} else if (links.guiManager.orientation == Orientation.Vertical) {
			// In vertical layout, Add tile is centred. The add-collection rect only copies it,
			// because that button is drawn only in horizontal layout.
			button_addTile = new Rect (
				window_width/2 - buttonAddTile_width/2, 
				button_done.yMin, 
				buttonAddTile_width,
				links.guiManagerGeneral.standartButton_height_01
			);
			button_addCollection = new Rect (button_addTile);
		}

		//==========================================================

		Rect tableAreaSwitches_rect = new Rect (
			mainTitle_rect.xMax - 300 * links.guiManager.ratio - 20 * links.guiManager.ratio,
			mainTitle_rect.yMin + 20 * links.guiManager.ratio,
			300 * links.guiManager.ratio,
			70 * links.guiManager.ratio
		);

		//==========================================================

		// Кнопка для прокрутки таблицы вверх
		Rect rows_01_rect = new Rect (
			rowsArea_bottom_offset, 
			brandsComboboxHeadRow_editCollection_rect.yMax + links.guiManagerGeneral.standartOffset_02, 
			window_width - rowsArea_bottom_offset * 2, 
			rowsArea_bottom_offset_per_Row
		);

		// Кнопка для прокрутки таблицы вниз
		Rect scrollUp_button_offset_rect = new Rect (
			rows_01_rect.xMin, 
			button_done.yMin - rowsArea_bottom_offset_per_Row - links.guiManagerGeneral.standartOffset_02, 
			rows_01_rect.width, 
			rowsArea_bottom_offset_per_Row
		);

		// The table area lies between the top strip and the bottom strip, with standartOffset_01
		// gaps on both sides.
		float rows_includeOffset_top = rows_01_rect.yMax + links.guiManagerGeneral.standartOffset_01;
		float rows_height = scrollUp_button_offset_rect.yMin - rows_includeOffset_top - links.guiManagerGeneral.standartOffset_01;

		// Элемент для расчета высоты всей таблицы
		List <float> brand_heights = new List<float>();
		// Row heights are 250*ratio, or 420*ratio for rows whose units string is the box unit. At
		// ratio 1, three rows with the middle one in boxes total 250+420+250 = 920.
		float allrows_heights = 0;
		for (int i = 0; i < tileWrappers.Count; i++) {
			float height_rect01 = 250* links.guiManager.ratio;

			if (tileWrappers [i].ticUnits == UnitsManager.GetUnitStringByEnum(Units.box)) {
				height_rect01 = 420* links.guiManager.ratio;
			}
			brand_heights.Add (height_rect01);
			allrows_heights += height_rect01;
		}
		float scrollValue = 0;

		// Scrolling is used only when the rows overflow the area. If they don't, scrollValue stays
		// 0 and editCollection_table_scrollHeight keeps its previous value.
		bool drawedScrollLists = allrows_heights > rows_height;
		if (drawedScrollLists) {
			float difference = allrows_heights - rows_height;
			editCollection_table_scrollHeight = difference;
			// The stored scroll value is used as a fraction of the overflow. With 920 of rows in a
			// 600 area, the overflow is 320, and a value of 0.5 shifts the rows up by 160; the
			// result is clamped to 0..320.
			scrollValue = Mathf.Clamp (difference * editCollection_table_scrollValue, 0, difference);
		}

		//==========================================================
		
		Rect rows_rect = new Rect (
			rowsArea_bottom_offset, 
			rows_includeOffset_top, 
			window_width - rowsArea_bottom_offset * 2, 
			rows_height
		);
		// This is a screen-space copy of the table area, kept in a field. Because the window sits
		// at the origin, it equals rows_rect here.
		editCollectionRowsArea_rect = new Rect (
			editCollectionWindow_rect.xMin + rows_rect.xMin,
			editCollectionWindow_rect.yMin + rows_rect.yMin,
			rows_rect.width,
			rows_rect.height
		);
		
		//==========================================================
		
		comboboxes_editCollection_01_rects.Clear ();
		// Both rect lists are rebuilt every frame, one entry per row, in table order.
		comboboxes_editCollection_02_rects.Clear ();

		// This is the outermost disable level, on when any edit-collection dialog or any combobox
		// is open. Its saved state is restored last, after the window group closes, and the levels
		// inside it must be restored in reverse order.
		GUIState savedGUIState01 = links.guiManager.DisableGUI (links.guiManager.anyEditCollectionDialogOpened || links.guiManager.editCollectionWindow_anyTicComboboxOpened || links.guiManager.openedComboboxBrands_editCollection || links.guiManager.openedComboboxCollections_editCollection, links.guiManager.fadeColor_02);
		GUI.BeginGroup (editCollectionWindow_rect, string.Empty, styles.window);
		// The scroll strips get an inner level tied only to open comboboxes; it is restored right
		// after both strips.
		GUIState savedGUIState02 = links.guiManager.DisableGUI (links.guiManager.editCollectionWindow_anyTicComboboxOpened || links.guiManager.openedComboboxBrands_editCollection || links.guiManager.openedComboboxCollections_editCollection, links.guiManager.fadeColor_02);

		// The bottom strip scrolls with direction -1 and the top strip with +1. The step passed is
		// scrollSpeed times the frame time, bounded by the overflow stored above.
		if (links.guiManagerGeneral.ShowButton ( // Прокрутка вниз
			scrollUp_button_offset_rect, 
			guitextures.scrollArrow_down, 
			string.Empty, 
			styles.scrollArrow,
			string.Empty,
			0,
			TextAnchor.UpperLeft,
			new Rect (scrollUp_button_offset_rect.width / 2 - 400 * links.guiManager.ratio/2, scrollUp_button_offset_rect.height / 2 - 48 * links.guiManager.ratio/2, 400 * links.guiManager.ratio, 48 * links.guiManager.ratio),
			new Rect (0,0,0,0),
			true
		)) {
			links.guiManagerGeneral.ScrollList (
				ref editCollection_table_scrollValue, 
				links.guiManagerGeneral.scrollSpeed * Time.deltaTime, 
				-1,
				editCollection_table_scrollHeight
			);
		}
		
		if (links.guiManagerGeneral.ShowButton ( // Прокрутка вверх
			rows_01_rect, 
			guitextures.scrollArrow_up, 
			string.Empty, 
			styles.scrollArrow,
			string.Empty,
			0,
			TextAnchor.UpperLeft,
			new Rect (rows_01_rect.width / 2 - 400 * links.guiManager.ratio/2, rows_01_rect.height / 2 - 48 * links.guiManager.ratio/2, 400 * links.guiManager.ratio, 48 * links.guiManager.ratio),
			new Rect (0,0,0,0),
			true
		)) {
			links.guiManagerGeneral.ScrollList (
				ref editCollection_table_scrollValue, 
				links.guiManagerGeneral.scrollSpeed * Time.deltaTime, 
				1,
				editCollection_table_scrollHeight
			);
		}
		
		links.guiManager.EnableGUI (savedGUIState02);

		// The title and labels come after the inner level is restored, so only the outer level can
		// grey them.
		GUI.DrawTexture (mainTitle_rect, guitextures.window_title_background, ScaleMode.StretchToFill);
		links.guiManagerGeneral.ShowLabel (mainTitle_rect, Translator.GetString ("Редактор коллекций"), "434343", 48, TextAnchor.MiddleCenter);

		links.guiManagerGeneral.ShowLabel (brandText_rect, Translator.GetString ("Производитель") + ":", "434343", 40, TextAnchor.MiddleLeft);
		links.guiManagerGeneral.ShowLabel (collectionText_rect, Translator.GetString ("Коллекция") + ":", "434343", 40, TextAnchor.MiddleLeft);

		// The password field appears only in PC mode when version_dalrodor is set. Its text is
		// compared further down to enable the add buttons.
		if (links.guiManager.guiMode == GUIMode.PC && links.general.version_dalrodor) {
			links.settingsManager.enteredDalrodorPassword = GUI.TextField (
				tableAreaSwitches_rect,
				links.settingsManager.enteredDalrodorPassword,
				styles.textField
			);
		}

		// Sorting is handled by the click methods.
		if (links.guiManagerGeneral.ShowButton (button_sortByName, Translator.GetString ("Упорядочить плитки\nпо алфавиту"), styles.standartButton_01, "ffffff", 24, TextAnchor.MiddleCenter)) {
			EditCollectionWindowSortTilesByNameButton_Click ();
		}
		if (links.guiManagerGeneral.ShowButton (button_sortByType, Translator.GetString ("Упорядочить плитки\nпо типу"), styles.standartButton_01, "ffffff", 24, TextAnchor.MiddleCenter)) {
			EditCollectionWindowSortTilesByTypeButton_Click ();
		}

		//==========================================================

		GUI.BeginGroup (new Rect (rows_rect));
		
		//==========================================================

		GUIState savedGUIState03 = links.guiManager.DisableGUI (links.guiManager.editCollectionWindow_anyTicComboboxOpened || links.guiManager.openedComboboxBrands_editCollection || links.guiManager.openedComboboxCollections_editCollection, links.guiManager.fadeColor_02);

		// Starting at minus the scroll offset places rows scrolled past the top at negative y
		// inside the rows group.
		float current_offset = 0 - scrollValue;
		// Создаем таблицу
		for (int i = 0; i < tileWrappers.Count; i++) {
			float height_rect01 = brand_heights[i];

			// A row is culled if it starts below the area or ends above it. With offsets from
			// scroll 320 and heights 250, 420, 250, the first row spans -320..-70 and is skipped,
			// while the second spans -70..350 and is drawn.
			if (current_offset > rows_rect.height || current_offset + height_rect01 < 0) {
				// Culled rows still get empty rects so that entry i in each list matches row i.
				// Zero width marks them as having nothing to draw.
				comboboxes_editCollection_01_rects.Add (new Rect());
				comboboxes_editCollection_02_rects.Add (new Rect());
				current_offset += height_rect01;
			} else {
				// The row method receives its y offset, the area, its height and its index in the
				// full list.
				ShowEditCollectionTableRow (
					current_offset, 
					tileWrappers [i], 
					rows_rect,
					height_rect01,
					tileWrappers,
					i
				);
				
				// The offset advances by the same height in both branches, so the rows after a
				// culled one keep their places.
				current_offset += height_rect01;
			}
		}
		
		//==========================================================
		
		links.guiManager.EnableGUI (savedGUIState03);
		
		for (int i = 0; i < tileWrappers.Count; i++) {
			// Rows without entries in either rect list are skipped, which protects the indexing
			// below.
			if (comboboxes_editCollection_01_rects.Count - 1 < i) {
				continue;
			}
			if (comboboxes_editCollection_02_rects.Count - 1 < i) {
				continue;
			}

			TileInCollection wrapper = tileWrappers[i];
			
			// The scan is done per row: a row's own open combobox leaves its buttons enabled,
			// while one open on another row disables them.
			bool anotherComboboxIsOpened = false;
			foreach (TileInCollection ticWrapper in tileWrappers) {
				if (wrapper != ticWrapper) {
					if (ticWrapper.opened_comboboxType_editCollection || ticWrapper.opened_comboboxUnits_editCollection) {
						anotherComboboxIsOpened = true;
						break;
					}
				}
			}
			GUIState savedGUIState04 = links.guiManager.DisableGUI (anotherComboboxIsOpened || links.guiManager.openedComboboxBrands_editCollection || links.guiManager.openedComboboxCollections_editCollection, links.guiManager.fadeColor_02);
			
			Rect combobox_01_rect = comboboxes_editCollection_01_rects [i];
			// Zero width means the row was culled, so no combobox button is drawn for it.
			if (combobox_01_rect.width > 0) {
				// Комбобокс с выбором типа плитки (например настенная обычная)
				if (links.guiManagerGeneral.ShowButton (
					combobox_01_rect, 
					wrapper.opened_comboboxType_editCollection ? guitextures.combobox_arrow_on : guitextures.combobox_arrow_off, 
					links.parser.GetTicTypeRussianName (wrapper.ticType), 
					styles.combobox_02,
					"434343",
					36,
					TextAnchor.MiddleCenter,
					new Rect (combobox_01_rect.width - 60 * links.guiManager.ratio, combobox_01_rect.height / 2 - 29 * links.guiManager.ratio/2, 45 * links.guiManager.ratio, 29 * links.guiManager.ratio),
					new Rect (0, 0, combobox_01_rect.width - 75 * links.guiManager.ratio, combobox_01_rect.height)
				)) {
					// A click only opens the dropdown. The flag is passed by ref to ShowCombobox
					// in the later pass, which can change it.
					wrapper.opened_comboboxType_editCollection = true;
				}
			}

			Rect combobox_02_rect = comboboxes_editCollection_02_rects [i];
			// The unit label is prefixed with the translated "за" only in horizontal layout.
			string squareInMeters = UnitsManager.GetUnitsSquareForTile (wrapper);
			if (combobox_02_rect.width > 0) {
				// Комбобокс с выбором единиц измерения в приближении "Упаковка" (например если упаковках, то с количеством внутри упаковки)
				if (links.guiManagerGeneral.ShowButton (
					combobox_02_rect, 
					wrapper.opened_comboboxUnits_editCollection ? guitextures.combobox_arrow_on : guitextures.combobox_arrow_off, 
					(links.guiManager.orientation == Orientation.Horizontal ? Translator.GetString ("за") + " " : string.Empty) + squareInMeters, 
					styles.combobox_01,
					"434343",
					36,
					TextAnchor.MiddleCenter,
					new Rect (combobox_02_rect.width - 60 * links.guiManager.ratio, combobox_02_rect.height / 2 - 29 * links.guiManager.ratio/2, 45 * links.guiManager.ratio, 29 * links.guiManager.ratio),
					new Rect (0, 0, combobox_02_rect.width - 75 * links.guiManager.ratio, combobox_02_rect.height)
				)) {
					wrapper.opened_comboboxUnits_editCollection = true;
				}
			}
			
			// The open row's dropdown rect is copied into class fields. If more than one row had a
			// flag set, the last one in the list would win.
			if (wrapper.opened_comboboxType_editCollection) {
				typeCombobox_editCollection_rect = wrapper.rect_comboboxType_editCollection;
			}
			if (wrapper.opened_comboboxUnits_editCollection) {
				unitsCombobox_editCollection_rect = wrapper.rect_comboboxUnits_editCollection;
			}
			
			links.guiManager.EnableGUI (savedGUIState04);
		}

		// The rows group is closed so that the bottom buttons and header heads are placed in
		// window coordinates.
		GUI.EndGroup ();

		//==========================================================


		GUIState savedGUIState05 = links.guiManager.DisableGUI (links.guiManager.editCollectionWindow_anyTicComboboxOpened, links.guiManager.fadeColor_02);
		// Three nested levels: 05 for an open row combobox, 06 also for the header comboboxes, and
		// 07 while the entered password differs from the expected one under version_dalrodor. They
		// are restored as 07, 06, then 05.
		GUIState savedGUIState06 = links.guiManager.DisableGUI (links.guiManager.editCollectionWindow_anyTicComboboxOpened || links.guiManager.openedComboboxBrands_editCollection || links.guiManager.openedComboboxCollections_editCollection, links.guiManager.fadeColor_02);
		GUIState savedGUIState07 = links.guiManager.DisableGUI (links.general.version_dalrodor && links.settingsManager.enteredDalrodorPassword != links.general.dalrodor_password, links.guiManager.fadeColor_02);

		// Если нажата кнопка "Добавить плитку"
		if (links.guiManagerGeneral.ShowButton (button_addTile, Translator.GetString ("Добавить плитку"), styles.standartButton_01, "ffffff", 44, TextAnchor.MiddleCenter)) {
			// Adding a tile is gated by the password level as well as by open comboboxes.
			EditCollectionWindow_AddTileButton_Click ();
		}

		// Если нажата кнопка "Добавить коллекцию"
		if (links.guiManager.orientation == Orientation.Horizontal) {
			// Add collection is drawn only in horizontal layout.
			if (links.guiManagerGeneral.ShowButton (button_addCollection, Translator.GetString ("Добавить\nколлекцию"), styles.standartButton_01, "ffffff", 44, TextAnchor.MiddleCenter)) {
				EditCollectionWindow_AddCollectionButton_Click ();
			}
		}
		// Level 07 is restored here, so Done and Cancel do not depend on the password.
		links.guiManager.EnableGUI (savedGUIState07);

		// Если нажата кнопка "Сохранить и закрыть"
		if (links.guiManagerGeneral.ShowButton (button_done, Translator.GetString ("Сохранить\nи закрыть"), styles.standartButton_04, "ffffff", 44, TextAnchor.MiddleCenter)) {
			EditCollectionWindow_DoneButton_Click ();
		}

		// Если нажата кнопка "Отменить", то вернуться в каталог
		if (links.guiManagerGeneral.ShowButton (button_cancel, Translator.GetString ("Отменить"), styles.standartButton_01, "ffffff", 44, TextAnchor.MiddleCenter)) {
			EditCollectionWindow_CancelButton_Click ();
		}

		// Level 06 is restored before the header heads, so they are greyed only when a row
		// combobox is open and can still be clicked to open their own list.
		links.guiManager.EnableGUI (savedGUIState06);

		// The brand head is drawn with no style, just coloured text and an arrow icon. Clicking it
		// sets the open flag that the dropdown pass below reads.
		if (links.guiManagerGeneral.ShowButton (
			brandsComboboxHeadRow_editCollection_rect,
			links.guiManager.openedComboboxBrands_editCollection ? guitextures.combobox_arrow_on : guitextures.combobox_arrow_off, 
			brandNameString, 
			GUIStyle.none,
			"2a80b9",
			40,
			TextAnchor.MiddleLeft,
			new Rect (brandsComboboxHeadRow_editCollection_rect.width - 60 * links.guiManager.ratio, brandsComboboxHeadRow_editCollection_rect.height / 2 - 29 * links.guiManager.ratio/2, 45 * links.guiManager.ratio, 29 * links.guiManager.ratio),
			new Rect (0, 0, brandsComboboxHeadRow_editCollection_rect.width - 75 * links.guiManager.ratio, brandsComboboxHeadRow_editCollection_rect.height)
		)) {
			links.guiManager.openedComboboxBrands_editCollection = true;
		}

		if (links.guiManagerGeneral.ShowButton (
			collectionsComboboxHeadRow_editCollection_rect, 
			links.guiManager.openedComboboxCollections_editCollection ? guitextures.combobox_arrow_on : guitextures.combobox_arrow_off, 
			collectionNameString, 
			GUIStyle.none,
			"2a80b9",
			40,
			TextAnchor.MiddleLeft,
			new Rect (collectionsComboboxHeadRow_editCollection_rect.width - 60 * links.guiManager.ratio, collectionsComboboxHeadRow_editCollection_rect.height / 2 - 29 * links.guiManager.ratio/2, 45 * links.guiManager.ratio, 29 * links.guiManager.ratio),
			new Rect (0, 0, collectionsComboboxHeadRow_editCollection_rect.width - 75 * links.guiManager.ratio, collectionsComboboxHeadRow_editCollection_rect.height)
		)) {
			links.guiManager.openedComboboxCollections_editCollection = true;
		}

		links.guiManager.EnableGUI (savedGUIState05);

		bool wasDisabled = !GUI.enabled && (links.guiManager.openedComboboxBrands_editCollection || links.guiManager.openedComboboxCollections_editCollection);
		if (wasDisabled) {
			links.guiManager.EnableGUI_Temp ();
		}

		if (links.guiManager.openedComboboxBrands_editCollection) {
			// The list is drawn after all other window content so it overlays the table. The
			// screen rect adds the window origin to the head rect.
			links.guiManagerGeneral.ShowCombobox (
				brandsComboboxHeadRow_editCollection_rect,
				ComboboxReason.Brands_editCollection, 
				ref links.guiManager.openedComboboxBrands_editCollection, 
				ref editCollections_brands_scrollValue, 
				ref brandsCombobox_editCollection_rect, 
				ref brandsCombobox_editCollectionList_rect,
				null,	
				new Rect (editCollectionWindow_rect.xMin + brandsComboboxHeadRow_editCollection_rect.xMin, editCollectionWindow_rect.yMin + brandsComboboxHeadRow_editCollection_rect.yMin, brandsComboboxHeadRow_editCollection_rect.width, brandsComboboxHeadRow_editCollection_rect.height),
				Translator.GetString("Производитель")
			);
		}
		
		if (links.guiManager.openedComboboxCollections_editCollection) {
			// The collection list uses the same pattern as the brand list, with its own scroll
			// value and rect fields.
			links.guiManagerGeneral.ShowCombobox (
				collectionsComboboxHeadRow_editCollection_rect,
				ComboboxReason.Collections_editCollection, 
				ref links.guiManager.openedComboboxCollections_editCollection, 
				ref editCollections_collections_scrollValue, 
				ref collectionsCombobox_editCollection_rect, 
				ref collectionsCombobox_editCollectionList_rect,
				null,	
				new Rect (editCollectionWindow_rect.xMin + collectionsComboboxHeadRow_editCollection_rect.xMin, editCollectionWindow_rect.yMin + collectionsComboboxHeadRow_editCollection_rect.yMin, collectionsComboboxHeadRow_editCollection_rect.width, collectionsComboboxHeadRow_editCollection_rect.height),
				Translator.GetString("Коллекция")
			);
		}

		// This restores the disabled state that was lifted above, so the nested levels stay
		// balanced.
		if (wasDisabled) {
			links.guiManager.DisableGUI_Temp (links.guiManager.fadeColor_02);
		}

		// The rows group is reopened with the same rect, so the stored row combobox rects line up
		// again.
		GUI.BeginGroup (new Rect (rows_rect));
		
		//==========================================================

		wasDisabled = !GUI.enabled && links.guiManager.editCollectionWindow_anyTicComboboxOpened;
		if (wasDisabled) {
			links.guiManager.EnableGUI_Temp ();
		}
		
		for (int i = 0; i < tileWrappers.Count; i++) {
			if (comboboxes_editCollection_01_rects.Count - 1 < i) {
				continue;
			}
			if (comboboxes_editCollection_02_rects.Count - 1 < i) {
				continue;
			}

			TileInCollection wrapper = tileWrappers[i];

			Rect combobox_01_rect = comboboxes_editCollection_01_rects [i];
			// The final rect adds the window and rows origins to the row-relative rect, giving
			// screen coordinates for the list.
			Rect combobox_01_rect_final = new Rect (editCollectionWindow_rect.xMin + rows_rect.xMin + combobox_01_rect.xMin, editCollectionWindow_rect.yMin + rows_rect.yMin + combobox_01_rect.yMin, combobox_01_rect.width, combobox_01_rect.height);
			if (combobox_01_rect.width > 0) {
				if (wrapper.opened_comboboxType_editCollection) {
					// The wrapper's own rect field is passed by ref for both rect arguments, and
					// all rows share one scroll value for this list.
					links.guiManagerGeneral.ShowCombobox (
						combobox_01_rect,
						ComboboxReason.Type_editCollection, 
						ref wrapper.opened_comboboxType_editCollection, 
						ref editCollections_types_scrollValue, 
						ref wrapper.rect_comboboxType_editCollection, 
						ref wrapper.rect_comboboxType_editCollection,
						wrapper,
						combobox_01_rect_final,
						Translator.GetString("Тип плитки")
					);
				}
			}

			Rect combobox_02_rect = comboboxes_editCollection_02_rects [i];
			Rect combobox_02_rect_final = new Rect (editCollectionWindow_rect.xMin + rows_rect.xMin + combobox_02_rect.xMin, editCollectionWindow_rect.yMin + rows_rect.yMin + combobox_02_rect.yMin, combobox_02_rect.width, combobox_02_rect.height);
			if (combobox_02_rect.width > 0) {
				if (wrapper.opened_comboboxUnits_editCollection) {
					// The units list follows the same pattern, with its own shared scroll value.
					links.guiManagerGeneral.ShowCombobox (
						combobox_02_rect,
						ComboboxReason.Units_editCollection, 
						ref wrapper.opened_comboboxUnits_editCollection, 
						ref editCollections_units_scrollValue, 
						ref wrapper.rect_comboboxUnits_editCollection, 
						ref wrapper.rect_comboboxUnits_editCollection,
						wrapper,
						combobox_02_rect_final,
						Translator.GetString("Единицы измерения")
					);
				}
			}
		}

		// This undoes the temporary enable before the groups close.
		if (wasDisabled) {
			links.guiManager.DisableGUI_Temp (links.guiManager.fadeColor_02);
		}

		//==========================================================

		GUI.EndGroup ();

		// The window group is closed before the outer disable level is restored.
		GUI.EndGroup ();

		// This restores the outermost level taken at the start.
		links.guiManager.EnableGUI (savedGUIState01);


		//==========================================================

		if (links.guiManager.onShowDeleteTilesWindow) {
			// The dialogs below are drawn after the window so they appear on top, each driven by
			// its own guiManager flag.
			links.guiManagerGeneral.ShowDialogWindow_01 (DialogWindowReason.DeleteTiles);
		}
		if (links.guiManager.onShowAddTilesFromExtenralBrowserWindow) {
			links.guiManagerGeneral.ShowDialogWindow_01 (DialogWindowReason.AddTilesFromExternalBrowser);
		}

		if (links.guiManager.onShowValidateImagesFromWebWindow) {
			ShowValidateImagesFromWebWindow ();
		}

		if (links.guiManager.onShowChangeBrowserWindow) {
			ShowValidateImagesFromWebWindow ();
		}

		if (links.guiManager.onShowPhotoWindow) {
			ShowPhotoWindow ();
		}

		// The add-tiles-mode dialog is held back while the first shop status or the shop window is
		// showing.
		if (links.guiManager.onShowChangeAddTilesModeWindow && !links.guiManager.onShowShopStatus_01 && !links.guiManager.onShowShopWindow) {
			links.guiManagerGeneral.ShowDialogWindow_01 (DialogWindowReason.ChangeAddTilesMode);
		}

		// The zips browser lies under the brand window opened with it (in the Mobile and Terminal
		// modes one of the windows drawn by ShowMobileWindows).
		if (links.guiManager.onShowZipsBrowser) {
			ShowZipsBrowser ();
		}

		// The file browser is drawn only in PC and Online modes.
		if (links.guiManager.onShowFileBrowser && (links.guiManager.guiMode == GUIMode.PC || links.guiManager.guiMode == GUIMode.Online)) {
			ShowFileBrowserWindow ();
		}
		// ShowMobileWindows is called on every frame, whatever the flags.
		ShowMobileWindows ();
		if (links.guiManager.onShowCropImageWindow) {
			ShowCropImageWindow ();
		}

		// The brand and collection dialogs below are greyed while any shop status or the shop
		// window is shown.
		GUIState savedGUIState = links.guiManager.DisableGUI (links.guiManager.onShowShopStatus_01 || links.guiManager.onShowShopStatus_02 || links.guiManager.onShowShopStatus_03 || links.guiManager.onShowShopWindow, links.guiManager.fadeColor_02);
		if (links.guiManager.onShowChangeBrandWindow && (links.guiManager.guiMode == GUIMode.PC || links.guiManager.guiMode == GUIMode.Online)) {
			ShowChangeBrandWindow ();
		}
		if (links.guiManager.onShowRenameCreatedBrand) {
			links.guiManagerGeneral.ShowDialogWindow_01 (DialogWindowReason.RenameCreatedBrand);
		}
		if (links.guiManager.onShowRenameCreatedCollection) {
			links.guiManagerGeneral.ShowDialogWindow_01 (DialogWindowReason.RenameCreatedCollection);
		}
		if (links.guiManager.onShowRenameBrandWindow) {
			links.guiManagerGeneral.ShowDialogWindow_01 (DialogWindowReason.RenameBrand);
		}
		if (links.guiManager.onShowRenameCollectionWindow) {
			links.guiManagerGeneral.ShowDialogWindow_01 (DialogWindowReason.RenameCollection);
		}
		if (links.guiManager.onShowDeleteBrandWindow) {
			links.guiManagerGeneral.ShowDialogWindow_01 (DialogWindowReason.DeleteBrand);
		}
		if (links.guiManager.onShowDeleteCollectionWindow) {
			links.guiManagerGeneral.ShowDialogWindow_01 (DialogWindowReason.DeleteCollection);
		}
		if (links.guiManager.onShowActionsForBrandWindow) {
			links.guiManagerGeneral.ShowDialogWindow_01 (DialogWindowReason.ActionsForBrand);
		}
		if (links.guiManager.onShowActionsForCollectionWindow) {
			links.guiManagerGeneral.ShowDialogWindow_01 (DialogWindowReason.ActionsForCollection);
		}
		links.guiManager.EnableGUI (savedGUIState);

		// Shop statuses 02 and 03 are drawn after the disable level is restored, so they stay
		// interactive and lie above the other dialogs.
		if (links.guiManager.onShowShopStatus_02) {
			links.guiManagerGeneral.ShowDialogWindow_01 (DialogWindowReason.ShopStatus_02);
		}
		if (links.guiManager.onShowShopStatus_03) {
			links.guiManagerGeneral.ShowDialogWindow_01 (DialogWindowReason.ShopStatus_03);
		}
	}
}
