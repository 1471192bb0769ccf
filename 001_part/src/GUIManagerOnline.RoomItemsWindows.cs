/*
 * Draws, through Unity's immediate-mode GUI, a catalogue window of room fixtures, a nested sizes
 * window for the fixture being edited, and the per-dimension editing rows inside it. As
 * OnGUI-style code, every method recomputes its layout and handles its input on each call.
 * ShowRoomItemsWindow lays out a scrollable three-column grid and hands each cell to
 * ShowRoomItemBlock, which also rebuilds the screen-space icon rectangles that links.inputManager
 * uses for dragging. When links.guiManager.onShowItemSizesWindow is set, the catalogue draws
 * ShowItemSizesWindow after itself; that window draws one ShowItemsizesBlock per dimension and,
 * when flagged, the colour window. The text of each dimension and its reset flag live in the
 * parallel arrays textfieldvalue_itemsizes and textfieldvalue_itemsizes_needReset, indexed by the
 * same slot number as roomItemEnteredSize.
 */
using UnityEngine;
using System;

public partial class GUIManagerOnline : MonoBehaviour {

	#region GUI
	/// <summary>
	/// Draws the catalogue on each GUI pass and draws the child sizes window last, so it appears
	/// over the catalogue.
	/// </summary>
	void ShowRoomItemsWindow () {
		// The fade is skipped while the wait window or the sizes window is open. In the latter
		// case ShowItemSizesWindow applies the fade itself, unless the wait window is showing.
		if (!links.guiManager.onShowWaitWindow && !links.guiManager.onShowItemSizesWindow) {
			links.guiManager.FadeGUI ();
		}
		// The previous GUI state is kept so that EnableGUI can restore it after the catalogue
		// group closes. DisableGUI is told whether the sizes window is open, and the restore
		// happens before that window is drawn.
		GUIState guiBefore = links.guiManager.DisableGUI (links.guiManager.onShowItemSizesWindow);
		// The window is 350 px narrower and 40 px shorter than the screen and is centred. Example:
		// a 1920 px screen gives width 1570 and a centred span of 175–1745; with rightPanel_width
		// 300 the limit is 1920 − 300 − 40 = 1580, so the block below shifts the window to xMin
		// 10, xMax 1580.
		float roomItemsWindow_width = Screen.width - 350;
		float roomItemsWindow_height = Screen.height - 40;
		roomItemsWindow_rect = new Rect (Screen.width / 2 - roomItemsWindow_width / 2, Screen.height / 2 - roomItemsWindow_height / 2, roomItemsWindow_width, roomItemsWindow_height);
		if (roomItemsWindow_rect.xMax > Screen.width - rightPanel_width - 40) {
			// Setting xMin alone stretches the rect while keeping xMax, so the next line sets xMax
			// from the new xMin to restore the width.
			roomItemsWindow_rect.xMin = Screen.width - rightPanel_width - roomItemsWindow_width - 40;
			roomItemsWindow_rect.xMax = roomItemsWindow_rect.xMin + roomItemsWindow_width;
		}
		links.guiManager.roomItemsWindow_rect = roomItemsWindow_rect;

		// Everything drawn until the matching EndGroup uses coordinates relative to the window's
		// top-left corner and is clipped to it.
		GUI.BeginGroup (roomItemsWindow_rect, string.Empty, styles.window);
			float itemsBlock_height = 160;
			float scrollListGroup_width = 450;
			float itemsBlock_offsetY = 5;
			Rect textDescription_rect = new Rect (50, 20, 330, briefs_height);
			// The scroll arrow height scales with links.guiManager.ratio.
			float scrollBtn_height = 80 * links.guiManager.ratio;
			Rect scrollUpBtn_rect = new Rect (50, textDescription_rect.yMax + 10, 450, scrollBtn_height);
			// Both bottom buttons are sized from mainButton_width and mainButton_height, and the
			// one at closeBtn_rect sits to the left. What each does is set by the buttons drawn
			// further down, not by these rect names.
			Rect closeBtn_rect = new Rect (roomItemsWindow_rect.width - mainButton_width * 2 - 10, roomItemsWindow_rect.height - mainButton_height - 5, mainButton_width, mainButton_height);
			Rect deleteBtn_rect = new Rect (closeBtn_rect.xMax + 5, closeBtn_rect.yMin, mainButton_width, mainButton_height);
			// The down arrow sits standartOffset_02 above the bottom buttons. The list group fills
			// the space between the two arrows, with a 5 px gap at each end.
			Rect scrollDownBtn_rect = new Rect (scrollUpBtn_rect.xMin, deleteBtn_rect.yMin - scrollBtn_height - links.guiManagerGeneral.standartOffset_02, scrollUpBtn_rect.width, scrollUpBtn_rect.height);
			Rect scrollListGroup_rect = new Rect (50, scrollUpBtn_rect.yMax + itemsBlock_offsetY, scrollListGroup_width, scrollDownBtn_rect.yMin - scrollUpBtn_rect.yMax - itemsBlock_offsetY * 2);
			// Counts the items that pass the same three visibility filters ShowRoomItemBlock
			// applies: disabled everywhere, disabled in Online GUI mode, and disabled on WebGL.
			float rowCount = 0;
			int tmpItemCount = 0;
			foreach (RoomItem loopItem in links.roomCreator.roomItems) {
				if (loopItem.roomItemDisabled) {
					continue;
				}
				if (links.guiManager.guiMode == GUIMode.Online && loopItem.roomItemDisabledInWeb) {
					continue;
				}
				if (links.general.isWebGL && loopItem.roomItemDisabledInWebGL) {
					continue;
				}
				tmpItemCount += 1;
			}
			// Three items fit per row, so the count is rounded up: 7 visible items give Ceil(7/3f)
			// = 3 rows. The scrollable overflow is the total content height minus the visible
			// group height; with a 300 px group that is 160·3 + 5·2 − 300 = 190.
			rowCount = Mathf.Ceil (tmpItemCount / 3f);
			float list_scrollHeight = itemsBlock_height * rowCount + itemsBlock_offsetY * (rowCount - 1) - scrollListGroup_rect.height;
			roomItems_list_scrollHeight = list_scrollHeight;
			// roomItems_list_scrollValue is used as a fraction of the overflow, clamped to [0,
			// overflow]. With an overflow of 190 and a value of 0.5, the content shifts up 95 px.
			// When the content fits (overflow ≤ 0), no offset is applied.
			float list_scrollOffset = (list_scrollHeight > 0 ? Mathf.Clamp (list_scrollHeight * links.guiManager.roomItems_list_scrollValue, 0, list_scrollHeight) : 0);
			// Six background stripes, one per row slot, are stacked at the same 160 px height and
			// 5 px spacing as the item rows. They are shifted by the same scroll offset so they
			// stay behind the rows.
			Rect list_sewBrick_rect = new Rect (0, 0 - list_scrollOffset, scrollListGroup_width, itemsBlock_height);
			Rect list_bath_rect = new Rect (list_sewBrick_rect.xMin, list_sewBrick_rect.yMax + itemsBlock_offsetY, list_sewBrick_rect.width, itemsBlock_height);
			Rect list_toilet_rect = new Rect (list_sewBrick_rect.xMin, list_bath_rect.yMax + itemsBlock_offsetY, list_sewBrick_rect.width, itemsBlock_height);
			Rect list_washBasin_rect = new Rect (list_sewBrick_rect.xMin, list_toilet_rect.yMax + itemsBlock_offsetY, list_sewBrick_rect.width, itemsBlock_height);
			Rect list_shower_rect = new Rect (list_sewBrick_rect.xMin, list_washBasin_rect.yMax + itemsBlock_offsetY, list_sewBrick_rect.width, itemsBlock_height);
			Rect list_commodity_rect = new Rect (list_sewBrick_rect.xMin, list_shower_rect.yMax + itemsBlock_offsetY, list_sewBrick_rect.width, itemsBlock_height);
			// The camera area takes the width to the right of the list, with a 20 px gap on each
			// side, and the same vertical span as the list including its gaps.
			cameraArea_rect = new Rect (scrollListGroup_rect.xMax + 20, scrollUpBtn_rect.yMax, roomItemsWindow_rect.width - scrollListGroup_rect.xMax - 40, scrollDownBtn_rect.yMin - scrollUpBtn_rect.yMax);

			// The room camera's render texture is created lazily, when it is missing or not yet
			// created. Creation is skipped while disableCreateRT is set or the area has zero
			// width. Once created, the camera view and visual sizes are refreshed with true.
			if (links.guiManager.roomRT == null || !links.guiManager.roomRT.IsCreated ()) {
				if (!links.guiManager.disableCreateRT && cameraArea_rect.width != 0) {
					links.general.CreateRenderTexture (ref links.guiManager.roomRT, links.cameraManager.camera_in, cameraArea_rect);
					links.cameraManager.UpdateCameraView (true);
					links.cameraManager.UpdateAllVisualSizes (true);
				}
			}
			// The list group's rect is passed through GetWorldRect with the window as its parent,
			// and the result is stored on links.guiManager.roomItemsGroup_rect.
			links.guiManager.roomItemsGroup_rect = GetWorldRect (new Rect[] { roomItemsWindow_rect }, scrollListGroup_rect);
			GUI.Box (textDescription_rect, Translator.GetString ("Перетащите сантехнику на планировку"), styles.label_02);
			GUI.BeginGroup (scrollListGroup_rect);
				GUI.DrawTexture (list_sewBrick_rect, guitextures.background_03);
				GUI.DrawTexture (list_bath_rect, guitextures.background_03);
				GUI.DrawTexture (list_toilet_rect, guitextures.background_03);
				GUI.DrawTexture (list_washBasin_rect, guitextures.background_03);
				GUI.DrawTexture (list_shower_rect, guitextures.background_03);
				GUI.DrawTexture (list_commodity_rect, guitextures.background_03);
				// The icon rects are rebuilt from scratch on each pass and every visible block
				// adds one, so the list matches what was drawn this pass, scroll offset included.
				links.inputManager.itemIconRects.Clear ();
				// Each call returns the next free slot. A hidden item returns the index unchanged,
				// so later items close the gap. The order of calls fixes the on-screen order, and
				// the roomItems index on each call ties a label to its item.
				int blockNumber = 0;
				blockNumber = ShowRoomItemBlock (blockNumber, list_scrollOffset, itemsBlock_height, roomItemsWindow_rect, scrollListGroup_rect, Translator.GetString ("Сантехнический\nкороб"), links.roomCreator.roomItems [11]);
				blockNumber = ShowRoomItemBlock (blockNumber, list_scrollOffset, itemsBlock_height, roomItemsWindow_rect, scrollListGroup_rect, Translator.GetString ("Ванна"), links.roomCreator.roomItems [0]);
				blockNumber = ShowRoomItemBlock (blockNumber, list_scrollOffset, itemsBlock_height, roomItemsWindow_rect, scrollListGroup_rect, Translator.GetString ("Раковина с пьедесталом"), links.roomCreator.roomItems [14]);
				blockNumber = ShowRoomItemBlock (blockNumber, list_scrollOffset, itemsBlock_height, roomItemsWindow_rect, scrollListGroup_rect, Translator.GetString ("Унитаз"), links.roomCreator.roomItems [3]);
				blockNumber = ShowRoomItemBlock (blockNumber, list_scrollOffset, itemsBlock_height, roomItemsWindow_rect, scrollListGroup_rect, Translator.GetString ("Угловая ванна"), links.roomCreator.roomItems [6]);
				blockNumber = ShowRoomItemBlock (blockNumber, list_scrollOffset, itemsBlock_height, roomItemsWindow_rect, scrollListGroup_rect, Translator.GetString ("Ванна на ножках"), links.roomCreator.roomItems [18]);
				blockNumber = ShowRoomItemBlock (blockNumber, list_scrollOffset, itemsBlock_height, roomItemsWindow_rect, scrollListGroup_rect, Translator.GetString ("Ванна круглая"), links.roomCreator.roomItems [19]);
				blockNumber = ShowRoomItemBlock (blockNumber, list_scrollOffset, itemsBlock_height, roomItemsWindow_rect, scrollListGroup_rect, Translator.GetString ("Ванна угловая круглая с уголком"), links.roomCreator.roomItems [20]);
				blockNumber = ShowRoomItemBlock (blockNumber, list_scrollOffset, itemsBlock_height, roomItemsWindow_rect, scrollListGroup_rect, Translator.GetString ("Душевая кабина"), links.roomCreator.roomItems [1]);
				blockNumber = ShowRoomItemBlock (blockNumber, list_scrollOffset, itemsBlock_height, roomItemsWindow_rect, scrollListGroup_rect, Translator.GetString ("Угловая душевая кабина"), links.roomCreator.roomItems [2]);
				blockNumber = ShowRoomItemBlock (blockNumber, list_scrollOffset, itemsBlock_height, roomItemsWindow_rect, scrollListGroup_rect, Translator.GetString ("Душ бокс"), links.roomCreator.roomItems [23]);
				blockNumber = ShowRoomItemBlock (blockNumber, list_scrollOffset, itemsBlock_height, roomItemsWindow_rect, scrollListGroup_rect, Translator.GetString ("Душ стеклянное ограждение"), links.roomCreator.roomItems [24]);
				blockNumber = ShowRoomItemBlock (blockNumber, list_scrollOffset, itemsBlock_height, roomItemsWindow_rect, scrollListGroup_rect, Translator.GetString ("Душ стеклянное ограждение 1"), links.roomCreator.roomItems [21]);
				blockNumber = ShowRoomItemBlock (blockNumber, list_scrollOffset, itemsBlock_height, roomItemsWindow_rect, scrollListGroup_rect, Translator.GetString ("Душ стеклянное ограждение 2"), links.roomCreator.roomItems [22]);
				blockNumber = ShowRoomItemBlock (blockNumber, list_scrollOffset, itemsBlock_height, roomItemsWindow_rect, scrollListGroup_rect, Translator.GetString ("Душ в нише"), links.roomCreator.roomItems [25]);
				blockNumber = ShowRoomItemBlock (blockNumber, list_scrollOffset, itemsBlock_height, roomItemsWindow_rect, scrollListGroup_rect, Translator.GetString ("Душ поддон"), links.roomCreator.roomItems [26]);
				blockNumber = ShowRoomItemBlock (blockNumber, list_scrollOffset, itemsBlock_height, roomItemsWindow_rect, scrollListGroup_rect, Translator.GetString ("Душевая кабина"), links.roomCreator.roomItems [27]);
				blockNumber = ShowRoomItemBlock (blockNumber, list_scrollOffset, itemsBlock_height, roomItemsWindow_rect, scrollListGroup_rect, Translator.GetString ("Душевая стойка"), links.roomCreator.roomItems [33]);
				blockNumber = ShowRoomItemBlock (blockNumber, list_scrollOffset, itemsBlock_height, roomItemsWindow_rect, scrollListGroup_rect, Translator.GetString ("Раковина отдельно"), links.roomCreator.roomItems [12]);
				blockNumber = ShowRoomItemBlock (blockNumber, list_scrollOffset, itemsBlock_height, roomItemsWindow_rect, scrollListGroup_rect, Translator.GetString ("Раковина со столешницей"), links.roomCreator.roomItems [13]);
				blockNumber = ShowRoomItemBlock (blockNumber, list_scrollOffset, itemsBlock_height, roomItemsWindow_rect, scrollListGroup_rect, Translator.GetString ("Раковина с тумбой\nи зеркалом"), links.roomCreator.roomItems [5]);
				blockNumber = ShowRoomItemBlock (blockNumber, list_scrollOffset, itemsBlock_height, roomItemsWindow_rect, scrollListGroup_rect, Translator.GetString ("Раковина"), links.roomCreator.roomItems [15]);
				blockNumber = ShowRoomItemBlock (blockNumber, list_scrollOffset, itemsBlock_height, roomItemsWindow_rect, scrollListGroup_rect, Translator.GetString ("Унитаз со скрытым бачком"), links.roomCreator.roomItems [4]);
				blockNumber = ShowRoomItemBlock (blockNumber, list_scrollOffset, itemsBlock_height, roomItemsWindow_rect, scrollListGroup_rect, Translator.GetString ("Унитаз в угол"), links.roomCreator.roomItems [16]);
				blockNumber = ShowRoomItemBlock (blockNumber, list_scrollOffset, itemsBlock_height, roomItemsWindow_rect, scrollListGroup_rect, Translator.GetString ("Подвесной унитаз"), links.roomCreator.roomItems [17]);
				blockNumber = ShowRoomItemBlock (blockNumber, list_scrollOffset, itemsBlock_height, roomItemsWindow_rect, scrollListGroup_rect, Translator.GetString ("Писсуар"), links.roomCreator.roomItems [35]);
				blockNumber = ShowRoomItemBlock (blockNumber, list_scrollOffset, itemsBlock_height, roomItemsWindow_rect, scrollListGroup_rect, Translator.GetString ("Полотенцесушитель"), links.roomCreator.roomItems [8]);
				blockNumber = ShowRoomItemBlock (blockNumber, list_scrollOffset, itemsBlock_height, roomItemsWindow_rect, scrollListGroup_rect, Translator.GetString ("Полотенцесушитель лесенка"), links.roomCreator.roomItems [28]);
				blockNumber = ShowRoomItemBlock (blockNumber, list_scrollOffset, itemsBlock_height, roomItemsWindow_rect, scrollListGroup_rect, Translator.GetString ("Радиатор"), links.roomCreator.roomItems [32]);
				blockNumber = ShowRoomItemBlock (blockNumber, list_scrollOffset, itemsBlock_height, roomItemsWindow_rect, scrollListGroup_rect, Translator.GetString ("Бойлер"), links.roomCreator.roomItems [36]);
				blockNumber = ShowRoomItemBlock (blockNumber, list_scrollOffset, itemsBlock_height, roomItemsWindow_rect, scrollListGroup_rect, Translator.GetString ("Стиральная машина"), links.roomCreator.roomItems [7]);
				blockNumber = ShowRoomItemBlock (blockNumber, list_scrollOffset, itemsBlock_height, roomItemsWindow_rect, scrollListGroup_rect, Translator.GetString ("Шкаф"), links.roomCreator.roomItems [29]);
				blockNumber = ShowRoomItemBlock (blockNumber, list_scrollOffset, itemsBlock_height, roomItemsWindow_rect, scrollListGroup_rect, Translator.GetString ("Пенал"), links.roomCreator.roomItems [30]);
				blockNumber = ShowRoomItemBlock (blockNumber, list_scrollOffset, itemsBlock_height, roomItemsWindow_rect, scrollListGroup_rect, Translator.GetString ("Тумба"), links.roomCreator.roomItems [34]);
				blockNumber = ShowRoomItemBlock (blockNumber, list_scrollOffset, itemsBlock_height, roomItemsWindow_rect, scrollListGroup_rect, Translator.GetString ("Шкаф навесной"), links.roomCreator.roomItems [31]);
				blockNumber = ShowRoomItemBlock (blockNumber, list_scrollOffset, itemsBlock_height, roomItemsWindow_rect, scrollListGroup_rect, Translator.GetString ("Зеркало"), links.roomCreator.roomItems [37]);
			GUI.EndGroup ();
			// The button at deleteBtn_rect closes the catalogue through
			// OpenCloseRoomItemsWindow(false). The button at closeBtn_rect removes all items
			// through ClearItems.
			if (GUI.Button (deleteBtn_rect, Translator.GetString ("Сохранить и закрыть"), styles.standartOrangeButton_02)) {
				links.guiManager.OpenCloseRoomItemsWindow (false);
			}
			if (GUI.Button (closeBtn_rect, Translator.GetString ("Удалить всё"), styles.standartBlueButton_02)) {
				links.roomCreator.ClearItems ();
			}
			// Each arrow scrolls while ShowButton_InputMouse reports it active. The step is
			// scrollSpeed × Time.deltaTime, so the scroll rate does not depend on frame rate. The
			// direction is −1 for down and +1 for up, and the overflow computed above bounds the
			// scroll. The inner icon rect (400×48 scaled by ratio, centred) is derived from the
			// down button's size, which the up button shares.
			if (links.guiManagerGeneral.ShowButton_InputMouse (scrollDownBtn_rect, guitextures.scrollArrow_down, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, new Rect (scrollDownBtn_rect.width / 2 - 400 * links.guiManager.ratio / 2, scrollDownBtn_rect.height / 2 - 48 * links.guiManager.ratio / 2, 400 * links.guiManager.ratio, 48 * links.guiManager.ratio), new Rect (), true, new Rect[] { roomItemsWindow_rect })) {
				links.guiManagerGeneral.ScrollList (ref links.guiManager.roomItems_list_scrollValue, links.guiManagerGeneral.scrollSpeed * Time.deltaTime, -1, roomItems_list_scrollHeight);
			}
			if (links.guiManagerGeneral.ShowButton_InputMouse (scrollUpBtn_rect, guitextures.scrollArrow_up, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, new Rect (scrollDownBtn_rect.width / 2 - 400 * links.guiManager.ratio / 2, scrollDownBtn_rect.height / 2 - 48 * links.guiManager.ratio / 2, 400 * links.guiManager.ratio, 48 * links.guiManager.ratio), new Rect (), true, new Rect[] { roomItemsWindow_rect })) {
				links.guiManagerGeneral.ScrollList (ref links.guiManager.roomItems_list_scrollValue, links.guiManagerGeneral.scrollSpeed * Time.deltaTime, 1, roomItems_list_scrollHeight);
			}
			// The texture is drawn with ScaleToFit so the room render keeps its aspect ratio
			// inside the camera area.
			if (links.guiManager.roomRT) {
				GUI.DrawTexture (cameraArea_rect, links.guiManager.roomRT, ScaleMode.ScaleToFit);
			}
		GUI.EndGroup ();
		// While the selected item has no alignWall_01, its catalogue icon is drawn following the
		// pointer. The icon is found by looking up roomItem_01 in roomItems. This runs after the
		// window group ends, so it works in screen coordinates and draws over the window.
		if (links.roomCreator.selectedItem && links.roomCreator.selectedItem.alignWall_01 == null) {
			links.guiManager.movedItemIcon = links.roomCreator.roomItems [links.roomCreator.roomItems.IndexOf (links.roomCreator.selectedItem.roomItem_01)].guiIcon_01;
			links.guiManager.MoveItemIcon ();
		}
		links.guiManager.EnableGUI (guiBefore);
		// The sizes window is drawn after the catalogue's GUI state is restored, so it is laid
		// over the catalogue in the same pass.
		if (links.guiManager.onShowItemSizesWindow) {
			ShowItemSizesWindow ();
		}
	}

	/// <summary>
	/// Draws one grid cell for _roomItem at slot _index and returns _index + 1. It returns _index
	/// unchanged when any of the three filters hides the item, so callers can chain calls without
	/// leaving gaps.
	/// </summary>
	int ShowRoomItemBlock (int _index, float _offset_scroll, float _itemsBlock_height, Rect _rectWindow, Rect _rectGroup, string _text, RoomItem _roomItem) {
		if (_roomItem.roomItemDisabled) {
			return _index;
		}
		if (links.guiManager.guiMode == GUIMode.Online && _roomItem.roomItemDisabledInWeb) {
			return _index;
		}
		if (links.general.isWebGL && _roomItem.roomItemDisabledInWebGL) {
			return _index;
		}
		// Cells are 140 px wide, in three columns 10 px apart (x = 0, 150, 300);
		// itemsBlock_offsetY (10) is the column gap. Rows are 160 px plus itemsBlock_offsetX (5)
		// apart, and a cell is 10 px shorter than its row. Example: _index 4 gives row Floor(4/3f)
		// = 1 and col Round(4 − 3) = 1, so x = 150 and y = 165 − scroll offset.
		int blockIndex = _index + 1;
		float itemsBlock_offsetX = 5;
		float itemsBlock_width = 140;
		float itemsBlock_height = _itemsBlock_height - 10;
		float itemsBlock_offsetY = 10;
		float row = Mathf.Floor (_index / 3f);
		float col = Mathf.Round (_index - row * 3);
		float _y = row * _itemsBlock_height + row * itemsBlock_offsetX - _offset_scroll;
		float _x = col * itemsBlock_width + col * itemsBlock_offsetY;
		Rect container_rect = new Rect (_x, _y, itemsBlock_width, itemsBlock_height);
		GUI.BeginGroup (container_rect);
			// Inside the 150 px cell, the image starts at y 5 and is 75 px tall, and the caption
			// sits at 85 and is 30 px tall. The button is 126 px wide, centred at x 7, and placed
			// at y 120, so it ends exactly at the cell's bottom.
			Rect itemImage_rect = new Rect (5, 5, container_rect.width - 10, container_rect.height - 15 - 30 - 30);
			Rect itemText_rect = new Rect (5, itemImage_rect.yMax + 5, container_rect.width - 10, 30);
			Rect itemBtn_rect = new Rect (container_rect.width / 2 - 63, itemText_rect.yMax + 5, 126, 30);
			if (_roomItem.guiIcon_01) {
				GUI.DrawTexture (itemImage_rect, _roomItem.guiIcon_01, ScaleMode.ScaleToFit);
			}
			GUI.Box (itemText_rect, _text, styles.label_07);
			// Clicking the size button opens the sizes window for this item through
			// OpenCloseItemSizesWindow(true, _roomItem).
			if (GUI.Button (itemBtn_rect, Translator.GetString ("Задать размеры"), styles.standartBlueButton_01)) {
				links.guiManager.OpenCloseItemSizesWindow (true, _roomItem);
			}
			// The image rect is turned into screen coordinates by summing the window, list group,
			// cell and image origins. The cell origin already includes the scroll offset, so drag
			// hit-testing follows the scrolled list.
			links.inputManager.itemIconRects.Add (new RoomItemIcon (new Rect (_rectWindow.xMin + _rectGroup.xMin + container_rect.xMin + itemImage_rect.xMin, _rectWindow.yMin + _rectGroup.yMin + container_rect.yMin + itemImage_rect.yMin, itemImage_rect.width, itemImage_rect.height), _roomItem));
		GUI.EndGroup ();
		return blockIndex;
	}

	/// <summary>
	/// Draws the sizes window for links.roomCreator.changedRoomItem and then, if
	/// onShowItemColorWindow is set, the colour window below its preview.
	/// </summary>
	void ShowItemSizesWindow () {
		if (!links.guiManager.onShowWaitWindow) {
			links.guiManager.FadeGUI ();
		}
		GUIState guiBefore = links.guiManager.DisableGUI (links.guiManager.onShowItemColorWindow);
		// The window is 800×600, widened to 1200 when isQuavirixTerminalVersion is set. It is
		// centred on the catalogue window in the PlaceRoomItems state and on roomSizesWindow_rect
		// otherwise.
		float itemSizesWindow_width = 800;
		float itemSizesWindow_height = 600;
		if (links.settingsManager.isQuavirixTerminalVersion) {
			itemSizesWindow_width = 1200;
		}
		if (links.general.currentState == PrinevelState.PlaceRoomItems) {
			itemSizesWindow_rect = new Rect (roomItemsWindow_rect.xMin + roomItemsWindow_rect.width / 2 - itemSizesWindow_width / 2, roomItemsWindow_rect.yMin + roomItemsWindow_rect.height / 2 - itemSizesWindow_height / 2, itemSizesWindow_width, itemSizesWindow_height);
		} else {
			itemSizesWindow_rect = new Rect (roomSizesWindow_rect.xMin + roomSizesWindow_rect.width / 2 - itemSizesWindow_width / 2, roomSizesWindow_rect.yMin + roomSizesWindow_rect.height / 2 - itemSizesWindow_height / 2, itemSizesWindow_width, itemSizesWindow_height);
		}
		GUI.BeginGroup (itemSizesWindow_rect, string.Empty, styles.window);
			Rect textDescription_rect = new Rect (30, 45, 435, 110);
			float itemSize_block_height = 37;
			float itemSize_block_width = 260;
			float itemSize_block_offsetY = 20;
			float widgetSettings_height = 33;
			// In the isQuavirixTerminalVersion layout, rows are twice as tall (74 px) and 15%
			// wider (299 px), and they are packed without vertical gaps.
			if (links.settingsManager.isQuavirixTerminalVersion) {
				itemSize_block_height *= 2;
				itemSize_block_width *= 1.15f;
				itemSize_block_offsetY = 0;
			}
			// Rows stack from the description's bottom edge at y 155. With the default sizes they
			// start at 175, 232, 289 and 346, each 37 px tall. When disableThickness is set, the
			// second row is not drawn and the height row moves up to 232.
			Rect itemWidthBlock_rect = new Rect (textDescription_rect.xMin, textDescription_rect.yMax + itemSize_block_offsetY, itemSize_block_width, itemSize_block_height);
			Rect itemLengthBlock_rect = new Rect (itemWidthBlock_rect.xMin, itemWidthBlock_rect.yMax + itemSize_block_offsetY, itemWidthBlock_rect.width, itemWidthBlock_rect.height);
			Rect itemHeightBlock_rect = new Rect (itemWidthBlock_rect.xMin, (!links.roomCreator.changedRoomItem.disableThickness ? (itemLengthBlock_rect.yMax + itemSize_block_offsetY) : (itemWidthBlock_rect.yMax + itemSize_block_offsetY)), itemWidthBlock_rect.width, itemWidthBlock_rect.height);
			Rect itemOverHeightBlock_rect = new Rect (itemWidthBlock_rect.xMin, itemHeightBlock_rect.yMax + itemSize_block_offsetY, itemWidthBlock_rect.width, itemWidthBlock_rect.height);
			// The ceiling buttons sit to the right of their rows and are vertically centred on
			// them: yMin + 37/2 − 33/2, which is 2 px below the row top with the default sizes.
			Rect heightToCeilBtn_rect = new Rect (itemHeightBlock_rect.xMax + links.guiManagerGeneral.standartOffset_02, itemHeightBlock_rect.yMin + itemSize_block_height / 2 - widgetSettings_height / 2, 180, widgetSettings_height);
			Rect overHeightToCeilBtn_rect = new Rect (itemOverHeightBlock_rect.xMax + links.guiManagerGeneral.standartOffset_02, itemOverHeightBlock_rect.yMin + itemSize_block_height / 2 - widgetSettings_height / 2, heightToCeilBtn_rect.width, widgetSettings_height);

			// The separator's height is the window height minus twice the description's top (45)
			// minus 200, so 600 − 90 − 200 = 310. The preview fills the same span, from 10 px
			// right of the separator to 20 px short of the window's right edge. The three layout
			// toggles stack in its top-left corner.
			Rect barSeparator_rect = new Rect (heightToCeilBtn_rect.xMax + 10, textDescription_rect.yMin, 2, itemSizesWindow_rect.height - textDescription_rect.yMin * 2 - 200);
			Rect itemPreview_rect = new Rect (barSeparator_rect.xMax + 10, barSeparator_rect.yMin, itemSizesWindow_rect.width - barSeparator_rect.xMax - 20, barSeparator_rect.yMax - barSeparator_rect.yMin);
			float buttonSizes = 200;
			Rect layoutBtnForItem_rect = new Rect (itemPreview_rect.xMin + links.guiManagerGeneral.standartOffset_02, itemPreview_rect.yMin + links.guiManagerGeneral.standartOffset_02, buttonSizes, 30);
			Rect layoutBtnBehindItem_rect = new Rect (layoutBtnForItem_rect.xMin, (layoutBtnForItem_rect.yMax + links.guiManagerGeneral.standartOffset_01), layoutBtnForItem_rect.width, layoutBtnForItem_rect.height);
			Rect layoutBtnUnderItem_rect = new Rect (layoutBtnForItem_rect.xMin, (layoutBtnBehindItem_rect.yMax + links.guiManagerGeneral.standartOffset_01), layoutBtnForItem_rect.width, layoutBtnForItem_rect.height);
			Rect nextBtn_rect = new Rect (50, itemSizesWindow_rect.height - 60 - 20, mainButton_width, 60);

			// The sentence is assembled before translation, so Translator.GetString looks up each
			// of the three complete sentences rather than the fragments.
			string descriptionOfItem = "Введите габаритные размеры ";
			if (links.roomCreator.changedRoomItem.roomItemType == ItemType.Door) {
				descriptionOfItem += "двери";
			} else if (links.roomCreator.changedRoomItem.roomItemType == ItemType.Window) {
				descriptionOfItem += "окна";
			} else {
				descriptionOfItem += "сантехники";
			}
			descriptionOfItem += ".";
			GUI.Label (textDescription_rect, Translator.GetString (descriptionOfItem) + "\n" + Translator.GetString ("На уже установленные предметы\nизменения не распостраняются."), styles.label_15);
			// The index passed here selects the same slot in roomItemEnteredSize and in both text
			// field arrays. It is 0 for the first row, 2 for the second (skipped when
			// disableThickness is set), 1 for the height row and 3 for the last row (drawn only
			// with allowOverHeight).
			ShowItemsizesBlock (itemWidthBlock_rect, Translator.GetString ("Длина"), 0);
			if (!links.roomCreator.changedRoomItem.disableThickness) {
				ShowItemsizesBlock (itemLengthBlock_rect, Translator.GetString ("Ширина"), 2);
			}
			ShowItemsizesBlock (itemHeightBlock_rect, Translator.GetString ("Высота"), 1);
			if (links.roomCreator.changedRoomItem.allowOverHeight) {
				ShowItemsizesBlock (itemOverHeightBlock_rect, Translator.GetString ("Высота над полом"), 3);
			}
			// Each ceiling button is drawn only when the item's flag allows it, and a click is
			// handed to its click handler.
			if (links.roomCreator.changedRoomItem.allowHeightToCeilButton) {
				if (GUI.Button (heightToCeilBtn_rect, Translator.GetString ("До потолка"), styles.standartBlueButton_02)) {
					ItemSizesWindow_HeightToCeilButton_Click ();
				}
			}
			if (links.roomCreator.changedRoomItem.allowOverHeightToCeilButton) {
				if (GUI.Button (overHeightToCeilBtn_rect, Translator.GetString ("Под потолок"), styles.standartBlueButton_02)) {
					ItemSizesWindow_OverHeightToCeilButton_Click ();
				}
			}
			// The preview camera's aspect ratio is matched to the preview rect on every pass,
			// because the texture is drawn with StretchToFill and would otherwise be distorted.
			links.cameraManager.camera_previewItem.aspect = itemPreview_rect.width / itemPreview_rect.height;
			// The preview texture is created lazily, like the room texture, under the same
			// disableCreateRT and non-zero-width conditions.
			if (links.guiManager.previewItemRT == null || !links.guiManager.previewItemRT.IsCreated ()) {
				if (!links.guiManager.disableCreateRT && itemPreview_rect.width != 0) {
					links.general.CreateRenderTexture (ref links.guiManager.previewItemRT, links.cameraManager.camera_previewItem, itemPreview_rect);
				}
			}
			if (links.guiManager.previewItemRT) {
				GUI.DrawTexture (itemPreview_rect, links.guiManager.previewItemRT, ScaleMode.StretchToFill, false);
			}
			GUI.Box (barSeparator_rect, string.Empty, styles.verticalSeparator);
			// The tile-layout toggles get captions only for the Bath and HorizontalBox types;
			// other types keep empty captions. Each click flips one flag, and the style shows its
			// state: orange when on, gray when off. The first toggle appears only when
			// allowLayoutOnThisRoomItem is set.
			if (links.roomCreator.changedRoomItem.allowLayoutOptions) {
				string allowLayout_onRoomItem = string.Empty;
				string allowLayout_behindRoomItem = string.Empty;
				string allowLayout_underRoomItem = string.Empty;
				if (links.roomCreator.changedRoomItem.roomItemType == ItemType.Bath) {
					allowLayout_onRoomItem = Translator.GetString ("Разрешить плитки на ванне");
					allowLayout_behindRoomItem = Translator.GetString ("Разрешить плитки за ванной");
					allowLayout_underRoomItem = Translator.GetString ("Разрешить плитки под ванной");
				}
				if (links.roomCreator.changedRoomItem.roomItemType == ItemType.HorizontalBox) {
					allowLayout_onRoomItem = Translator.GetString ("Разрешить плитки на коробе");
					allowLayout_behindRoomItem = Translator.GetString ("Разрешить плитки за коробом");
					allowLayout_underRoomItem = Translator.GetString ("Разрешить плитки под коробом");
				}
				if (links.roomCreator.changedRoomItem.allowLayoutOnThisRoomItem) {
					if (GUI.Button (layoutBtnForItem_rect, allowLayout_onRoomItem, (links.roomCreator.changedRoomItem.allowLayoutForItem ? styles.standartOrangeButton_01 : styles.standartGrayButton_02))) {
						links.roomCreator.changedRoomItem.allowLayoutForItem = !links.roomCreator.changedRoomItem.allowLayoutForItem;
					}
				}
				if (GUI.Button (layoutBtnBehindItem_rect, allowLayout_behindRoomItem, (links.roomCreator.changedRoomItem.allowLayoutBehindItem ? styles.standartOrangeButton_01 : styles.standartGrayButton_02))) {
					links.roomCreator.changedRoomItem.allowLayoutBehindItem = !links.roomCreator.changedRoomItem.allowLayoutBehindItem;
				}
				if (GUI.Button (layoutBtnUnderItem_rect, allowLayout_underRoomItem, (links.roomCreator.changedRoomItem.allowLayoutUnderItem ? styles.standartOrangeButton_01 : styles.standartGrayButton_02))) {
					links.roomCreator.changedRoomItem.allowLayoutUnderItem = !links.roomCreator.changedRoomItem.allowLayoutUnderItem;
				}
			}
			// For windows and doors, the button first starts placement through StartAddWindow or
			// StartAddDoor, then the sizes window closes; other types only close. The close call
			// passes roomItems[0] as its item argument.
			if (GUI.Button (nextBtn_rect, (links.roomCreator.changedRoomItem.roomItemType == ItemType.Window || links.roomCreator.changedRoomItem.roomItemType == ItemType.Door ? Translator.GetString ("Продолжить") : Translator.GetString ("Сохранить и закрыть")), styles.standartOrangeButton_02)) {
				if (links.roomCreator.changedRoomItem.roomItemType == ItemType.Window) {
					links.guiManager.StartAddWindow ();
				} else if (links.roomCreator.changedRoomItem.roomItemType == ItemType.Door) {
					links.guiManager.StartAddDoor ();
				}
				links.guiManager.OpenCloseItemSizesWindow (false, links.roomCreator.roomItems [0]);
			}
			// A click on the preview of an item that can be recoloured opens its colour window.
			if (GUI.Button (itemPreview_rect, string.Empty, GUIStyle.none) && links.roomCreator.changedRoomItem.model.GetComponent<Item> ().renderersForChangeColor.Count > 0) {
				links.guiManager.OpenCloseItemColorWindow (true);
			}
		GUI.EndGroup ();
		// The GUI state is restored before the colour window is drawn. That window is placed 10 px
		// below the preview's bottom edge, in screen coordinates.
		links.guiManager.EnableGUI (guiBefore);
		if (links.guiManager.onShowItemColorWindow) {
			ShowItemColorWindow (itemSizesWindow_rect.yMin + itemPreview_rect.yMax + 10);
		}
	}

	/// <summary>
	/// Draws one dimension row (label, minus arrow, text field, plus arrow and units label, from
	/// left to right) and commits edits to slot _index.
	/// </summary>
	void ShowItemsizesBlock (Rect _rectBlock, string _text, int _index) {
		GUI.BeginGroup (_rectBlock, string.Empty);
			// The label is 90 px wide and 20 px tall, or 35 px tall for slot 3. The field is 120
			// px wide and as tall as the row, or half as tall in the isQuavirixTerminalVersion
			// layout, where the arrows also double to 28 px.
			float textfieldLabel_width = 90;
			float itemsizesBlock_height = 20;
			float itemsizesBlock_height_max = 35;
			float itemsizes_block_offsetY = _rectBlock.height;
			float itemsizes_widget_width = 14;
			float groupELements_height = _rectBlock.height;
			if (links.settingsManager.isQuavirixTerminalVersion) {
				itemsizes_widget_width *= 2;
				itemsizes_block_offsetY = _rectBlock.height / 2;
			}
			Rect textfieldLabel_rect = new Rect (0, _rectBlock.height / 2 - (_index == 3 ? itemsizesBlock_height_max : itemsizesBlock_height) / 2, textfieldLabel_width, (_index == 3 ? itemsizesBlock_height_max : itemsizesBlock_height));
			Rect textfieldMinus_rect = new Rect (textfieldLabel_rect.xMax, 0, itemsizes_widget_width, groupELements_height);
			Rect textfieldMain_rect = new Rect (textfieldMinus_rect.xMax, _rectBlock.height / 2 - itemsizes_block_offsetY / 2, 120, itemsizes_block_offsetY);
			Rect textfieldPlus_rect = new Rect (textfieldMain_rect.xMax, 0, itemsizes_widget_width, groupELements_height);
			Rect textfieldLabel2_rect = new Rect (textfieldPlus_rect.xMax + 5, _rectBlock.height / 2 - itemsizesBlock_height / 2, 25, itemsizesBlock_height);

			GUI.Box (textfieldLabel_rect, _text, styles.label_01);
			// screenRect rebuilds the field's screen position by adding the sizes window and row
			// origins. A mouse press inside it while GUI is enabled calls ApplyItemSizes for this
			// slot.
			Rect screenRect = new Rect (itemSizesWindow_rect.xMin + _rectBlock.xMin + textfieldMain_rect.xMin, itemSizesWindow_rect.yMin + _rectBlock.yMin + textfieldMain_rect.yMin, textfieldMain_rect.width, textfieldMain_rect.height);
			if (links.guiManager.currentEventType == EventType.MouseDown && screenRect.Contains (links.inputManager.mousePositionInGUI) && GUI.enabled) {
				links.guiManager.ApplyItemSizes (_index);
			}
			bool needComplete = false;
			string _value = string.Empty;
			// The displayed text is regenerated from the stored size whenever the reset flag is
			// set, and on every pass in the terminal layout. The flag is then cleared, so typing
			// in the desktop field is not overwritten until the next commit.
			if (links.settingsManager.isQuavirixTerminalVersion || textfieldvalue_itemsizes_needReset [_index]) {
				float _valueFloat = UnitsManager.GetLength_from_mm (Tools.TrimStringToFloat_float (links.roomCreator.changedRoomItem.roomItemEnteredSize [_index]), Units.inch);
				_value = UnitsManager.GetStringFromFloat (_valueFloat, 0, 2, 32);
				textfieldvalue_itemsizes [_index] = _value;
				textfieldvalue_itemsizes_needReset [_index] = false;
			}
			if (links.settingsManager.isQuavirixTerminalVersion) {
				// In the terminal layout the field is a button that opens the on-screen keyboard
				// under the key "itemSize_" + _index. CheckTouchScreenKeyboard, called with the
				// same key, writes into the slot's text by ref and reports when input is finished.
				if (GUI.Button (textfieldMain_rect, textfieldvalue_itemsizes [_index], styles.textField)) {
					Rect _keyboardParentRect = GetWorldRect (new Rect[] { itemSizesWindow_rect, _rectBlock }, textfieldMain_rect);
					virtualKeyboard_parentRect = _keyboardParentRect;
					links.guiManagerGeneral.OpenTouchScreenKeyboard ("itemSize_" + _index, textfieldvalue_itemsizes [_index], UnitsManager.ChangeUnitsBetween (Units.mm, Units.inch), 1, false, false, false, false, string.Empty, "размер");
				}
				var _needComplete = links.guiManagerGeneral.CheckTouchScreenKeyboard ("itemSize_" + _index, ref textfieldvalue_itemsizes [_index], false);
				if(_needComplete) {
					needComplete = true;
				}
			} else {
				// On the desktop, an edit counts as finished when a mouse press lands outside the
				// field, judged by this class's eventType and eventMousePosition.
				textfieldvalue_itemsizes [_index] = GUI.TextField (textfieldMain_rect, textfieldvalue_itemsizes [_index], styles.textField);
				Rect _textfieldItemsizes_rect = GetWorldRect (new Rect[] { itemSizesWindow_rect, _rectBlock }, textfieldMain_rect);
				if (eventType == EventType.MouseDown && !_textfieldItemsizes_rect.Contains (eventMousePosition)) {
					needComplete = true;
				}
			}
			// A finished edit is converted through GetLength_from_inch with Units.mm and compared
			// with the stored size. Unless Tools.Apr with 0.5f accepts the two as matching, the
			// value is stored via ChangeEnteredSize in the measurementSystemFormatToString format
			// and applied. The reset flag is then set, so the next pass shows the stored,
			// reformatted value.
			if (needComplete && !Tools.Apr (UnitsManager.GetLength_from_inch (Tools.TrimStringToFloat_float (textfieldvalue_itemsizes [_index]), Units.mm), Tools.TrimStringToFloat_float (links.roomCreator.changedRoomItem.roomItemEnteredSize [_index]), 0.5f)) {
				links.roomCreator.changedRoomItem.ChangeEnteredSize (UnitsManager.GetLength_from_inch (Tools.TrimStringToFloat_float (textfieldvalue_itemsizes [_index]), Units.mm).ToString (SettingsManager.measurementSystemFormatToString), _index);
				links.guiManager.ApplyItemSizes (_index);
				textfieldvalue_itemsizes_needReset [_index] = true;
			}
			// RepeatButton returns true on each pass while it is held, so holding an arrow keeps
			// calling IncreaseItemSize with −1 or +1.
			if (GUI.RepeatButton (textfieldMinus_rect, string.Empty, styles.textFieldArrowLeft_01)) {
				links.guiManager.IncreaseItemSize (_index, -1);
			}
			if (GUI.RepeatButton (textfieldPlus_rect, string.Empty, styles.textFieldArrowRight_01)) {
				links.guiManager.IncreaseItemSize (_index, 1);
			}
			// The units label comes from UnitsManager.ChangeUnitsBetween(Units.mm, Units.inch),
			// the same string given to the on-screen keyboard.
			GUI.Box (textfieldLabel2_rect, UnitsManager.ChangeUnitsBetween (Units.mm, Units.inch), styles.label_01);
		GUI.EndGroup ();
	}
	#endregion
}
