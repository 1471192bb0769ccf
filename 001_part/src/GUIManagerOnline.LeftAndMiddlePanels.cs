/*
 * Draws the middle camera area and the left palette panel with Unity's immediate-mode GUI,
 * rebuilding each layout rect from the screen size whenever these methods run. ShowMiddlePanel
 * lays out the camera toolbar. It stores the toolbar's rects and the four edge rotation zones in
 * shared fields, draws the edge zones while they are hovered or still active, draws the toolbar
 * between DisableGUI and EnableGUI, and ends with a caption naming the top collection and, under a
 * settings flag, whether stock is enough. ShowLeftPanel sets the panel rects and draws the palette
 * before the collection panel. The palette merges pinned cells with the selected collection and
 * lays them out two per row. ShowTicBlock writes each cell's screen rects back to the cell.
 * ShowCameraScrolls turns the selected wall's size and the wall camera's view into slider ranges.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class GUIManagerOnline : MonoBehaviour {

	/// <summary>
	/// Lays out and draws the caption, the camera toolbar and the four edge rotation zones over
	/// cameraArea_rect. The rects it stores in cameraMovePanel_rect, the two extra panel rects and
	/// cameraSideControlsRects are also how the edge zones step aside when the mouse is over the
	/// toolbar.
	/// </summary>
	private void ShowMiddlePanel() {
		
		// GUI.color is changed below to fade and tint the edge arrows, and is put back from this
		// copy before the toolbar is drawn, so that later controls are not drawn translucent.
		Color tempColor = GUI.color;
		
		// Location of SELECTED TILE caption
		Rect selectedNameCaptionRect = new Rect(cameraArea_rect.xMin, cameraArea_rect.yMin - 47, Screen.width - 340 - rightPanel_width, 74);
		
		// ---------------------------------------------- MOVE CAMERA PANEL -----------------------------------------------------
		
		// Common properties (widths, distances)
		float move_interval = 1f;									// Равное расстояние между кнопками
		float move_buttonZoomWidth = 32;							// Ширина кнопок ZOOM IN/OUT
		float move_buttonFullscreenWidth = 32;						// Ширина кнопки FULLSCREEN
		float move_buttonRotateWidth = 32;							// Ширина кнопки RESER КАМЕРЫ
		
		// Button widths depend on the language index: index 0 gets its own widths and every other
		// language shares the second set.
		float move_buttonOrientationWidth = (int)Translator.language == 0 ? 180 : 130;		// Ширина кнопки ORIENTATION
		float move_buttonResetWidth = (int)Translator.language == 0 ? 135 : 125;			// Ширина кнопки RESET ALL
		float move_buttonRoomWidth = (int)Translator.language == 0 ? 160 : 165;				// Ширина кнопки ROOM MODE
		bool move_buttons_hasEnoghPlace = false;
		
		// The toolbar needs its six button widths plus six gaps. For language 0 this is 32*3 + 180
		// + 135 + 160 + 6 = 577 pixels, and for any other language it is 96 + 130 + 125 + 165 + 6
		// = 522.
		float move_fullWidth = move_buttonZoomWidth + move_buttonFullscreenWidth + move_buttonRotateWidth + move_buttonOrientationWidth + move_buttonResetWidth + move_buttonRoomWidth + move_interval * 6;
		
			if(cameraArea_rect.width > move_fullWidth) {
				move_buttons_hasEnoghPlace = true;
			}
		// When the camera area is not wider than that total, the three text buttons shrink by 38,
		// 20 and 30 pixels, 88 in all. The three icons are then not drawn further down, because
		// they would cover the narrower captions.
		if(!move_buttons_hasEnoghPlace) {
			move_buttonOrientationWidth = move_buttonOrientationWidth - 38;
			move_buttonResetWidth = move_buttonResetWidth - 20;
			move_buttonRoomWidth = move_buttonRoomWidth - 30;
		}
		
		// Location of CONTROLS
		Rect moveRect_buttonZoomOut = new Rect(cameraArea_rect.xMin + move_interval, cameraArea_rect.yMin + 5, move_buttonZoomWidth, 36);
		Rect moveRect_buttonZoomIn = new Rect(moveRect_buttonZoomOut.xMax + move_interval, moveRect_buttonZoomOut.yMin, move_buttonFullscreenWidth, moveRect_buttonZoomOut.height);
		Rect moveRect_buttonFullscreen = new Rect(moveRect_buttonZoomIn.xMax + move_interval, moveRect_buttonZoomOut.yMin, move_buttonRotateWidth, moveRect_buttonZoomOut.height);
		// Each button starts one gap after the previous button's right edge, so the buttons form
		// one row. The orientation button gets 18 pixels more than its computed width.
		Rect moveRect_buttonOrientation = new Rect(moveRect_buttonFullscreen.xMax + move_interval, moveRect_buttonZoomOut.yMin, move_buttonOrientationWidth + 18, moveRect_buttonZoomOut.height);
		Rect moveRect_buttonReset = new Rect(moveRect_buttonOrientation.xMax + move_interval, moveRect_buttonZoomOut.yMin, move_buttonResetWidth, moveRect_buttonZoomOut.height);
		// On screens 1100 pixels wide or less, the room button moves to a second row under the
		// reset button, shifted 130 pixels left of the reset button's right edge, instead of
		// staying at the end of the first row.
		Rect moveRect_buttonRoom = Screen.width > 1100 ? new Rect(moveRect_buttonReset.xMax + move_interval, moveRect_buttonZoomOut.yMin, move_buttonRoomWidth, moveRect_buttonZoomOut.height) : new Rect(moveRect_buttonReset.xMax - 130, moveRect_buttonReset.yMax + move_interval, move_buttonRoomWidth, moveRect_buttonZoomOut.height);
		
		// Icon rects sit a few pixels up and left of their buttons. The fourth one, 120 pixels
		// wide, is placed under the first row and is also the rect used for the room-mode switch
		// button.
		Rect moveRect_icon01 = new Rect(moveRect_buttonOrientation.xMin - 3, moveRect_buttonOrientation.yMin - 2, 36, 36);
		Rect moveRect_icon02 = new Rect(moveRect_buttonReset.xMin - 3, moveRect_buttonReset.yMin - 3, 36, 36);
		Rect moveRect_icon03 = new Rect(moveRect_buttonRoom.xMin, moveRect_buttonRoom.yMin - 2, 36, 36);
		Rect moveRect_icon04 = new Rect(moveRect_buttonZoomOut.xMin, moveRect_buttonZoomOut.yMax + 2, 120, 36);
		
		// Tooltips are registered again every time the panel is drawn. Each one carries
		// GUI.enabled as it is at that moment, so a tooltip registered while the GUI is disabled
		// is flagged that way.
		links.guiManager.tooltips.Add(new Tooltip("cameraZoomOut", Translator.GetString("Отдаление камеры"), moveRect_buttonZoomOut, GUI.enabled));
		links.guiManager.tooltips.Add(new Tooltip("cameraZoomIn", Translator.GetString("Приближение камеры"), moveRect_buttonZoomIn, GUI.enabled));
		links.guiManager.tooltips.Add(new Tooltip("fullscreen", Translator.GetString("Полноэкранный\nрежим"), moveRect_buttonFullscreen, GUI.enabled));
		links.guiManager.tooltips.Add(new Tooltip("turnOrientation", Translator.GetString("Смена ориентации\nраскладки"), moveRect_buttonOrientation, GUI.enabled));

		// This panel is for first click "behind" camera
		cameraMovePanel_rect = new Rect(moveRect_buttonZoomOut.xMin, moveRect_buttonZoomOut.yMin, moveRect_buttonRoom.xMax - moveRect_buttonZoomOut.xMin, moveRect_buttonZoomOut.yMax - moveRect_buttonZoomOut.yMin);
		
		// The toolbar strip spans from the zoom-out button to the room button's right edge, but it
		// is only as tall as the first row. The room button, which may be on a second row, and the
		// mode-switch rect are therefore stored separately so that the edge zones can also avoid
		// them.
		cameraMoveExtraPanel_01_rect = new Rect(moveRect_buttonRoom);
		cameraMoveExtraPanel_02_rect = new Rect(moveRect_icon04);

		// ---------------------------------------------- Rotate camera by clicking on 4 sides ---------------------------------------------
		float cameraControlSideRadius = 80 * (Screen.height / 600f);
		// The edge zone thickness scales with screen height from 80 pixels at a height of 600. For
		// example, a height of 900 gives 80 * 1.5 = 120 pixels.
		float cameraControlSideWidth = cameraControlSideRadius;
		
		// The zones overlap at the corners: left and right span the full height, and top and
		// bottom span the full width.
		Rect cameraControlSideLeft = new Rect(cameraArea_rect.xMin, cameraArea_rect.yMin, cameraControlSideWidth, cameraArea_rect.height);
		Rect cameraControlSideTop = new Rect(cameraArea_rect.xMin, cameraArea_rect.yMin, cameraArea_rect.width, cameraControlSideRadius);
		Rect cameraControlSideRight = new Rect(cameraArea_rect.xMax - cameraControlSideWidth, cameraArea_rect.yMin, cameraControlSideWidth, cameraArea_rect.height);
		Rect cameraControlSideBottom = new Rect(cameraArea_rect.xMin, cameraArea_rect.yMax - cameraControlSideRadius, cameraArea_rect.width, cameraControlSideRadius);
		
		// Index order is left, top, right, bottom. The hover loop and the four drawing blocks
		// below depend on this order.
		links.guiManager.cameraSideControlsRects[0] = cameraControlSideLeft;
		links.guiManager.cameraSideControlsRects[1] = cameraControlSideTop;
		links.guiManager.cameraSideControlsRects[2] = cameraControlSideRight;
		links.guiManager.cameraSideControlsRects[3] = cameraControlSideBottom;
		
		// Стрелки внутри боковых панелей
		float cameraControlSideArrowWidth = 230 * (cameraControlSideLeft.width / 111);
		// The arrow length scales from 230 pixels at a zone thickness of 111. For a 120-pixel zone
		// it is 230 * 120 / 111 ≈ 249 pixels, and each arrow is centred along its zone.
		Rect cameraControlSideLeftArrow = new Rect(cameraControlSideLeft.xMin, cameraControlSideLeft.yMin + cameraControlSideLeft.height / 2 - cameraControlSideArrowWidth / 2, cameraControlSideLeft.width, cameraControlSideArrowWidth);
		Rect cameraControlSideTopArrow = new Rect(cameraControlSideTop.xMin + cameraControlSideTop.width / 2 - cameraControlSideArrowWidth / 2, cameraControlSideTop.yMin, cameraControlSideArrowWidth, cameraControlSideTop.height);
		Rect cameraControlSideRightArrow = new Rect(cameraControlSideRight.xMin, cameraControlSideRight.yMin + cameraControlSideRight.height / 2 - cameraControlSideArrowWidth / 2, cameraControlSideRight.width, cameraControlSideArrowWidth);
		Rect cameraControlSideBottomArrow = new Rect(cameraControlSideBottom.xMin + cameraControlSideBottom.width / 2 - cameraControlSideArrowWidth / 2, cameraControlSideBottom.yMin, cameraControlSideArrowWidth, cameraControlSideBottom.height);
		
		// Определяем какие зоны контролов для смены углов поворота камеры
		Vector2 mousePosition = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		// Input.mousePosition counts y from the bottom while GUI rects count it from the top,
		// hence the flip. With a screen height of 800 and a mouse y of 100, the GUI y is 700. The
		// loop takes the first zone containing the mouse, so in a corner overlap the lower index
		// wins: left before top, top before right.
		int indexControlSideRect = -1;
		for(int i = 0; i < links.guiManager.cameraSideControlsRects.Length; i++) {
			Rect sideRect = links.guiManager.cameraSideControlsRects[i];
			if(sideRect.Contains(mousePosition)) {
				indexControlSideRect = i;
				
				// Запомнить индекс при котором сработало это окно - при повороте будет гореть контрол, с которого началось обновление
				cameraSideControlLastSelectedIndex = i;
				
				// Отменить первое обновление - будет который раз обновляться сама вкладка - не нужно будет обновлять все после перерисовки сцены
				alphaForCameraSidesControls_firstProcess = false;
				
				break;
			}
		}
		
		// Это первое условие появления backwards
		if(indexControlSideRect != -1) {
			// Hovering any zone resets the fade alpha to its start value and turns on the
			// in-process flag. That flag keeps the zones drawn after the mouse leaves them.
			alphaForCameraSidesControls = alphaForCameraSidesControls_startValue;
			alphaForCameraSidesControls_onProcess = true;
		}
		
		// Нет смысла в обновлении боковых панелей - они не нажаты, скрылся предыдущий - камера автоматически обновилась
		if( indexControlSideRect != -1 || alphaForCameraSidesControls_onProcess) {
			// Проверка на проваливание мышкой панелей - если да - то не надо показывать. Но в эти моменты все равно должно пройти обновление
			if(!cameraMovePanel_rect.Contains(mousePosition) && !cameraMoveExtraPanel_01_rect.Contains(mousePosition) && !cameraMoveExtraPanel_02_rect.Contains(mousePosition) && !links.guiManager.rectCurrentLearntip.Contains(mousePosition)
			   && !links.guiManager.onShowContextMenu && GUI.enabled) {
				
				// LEFT
				// ---------------------------------------------
				float alpha = alphaForCameraSidesControls;
				// The zone under the mouse is drawn at full alpha and the other three at half
				// alpha.
				if(indexControlSideRect == 0) {
					alpha = alphaForCameraSidesControls;
				}
				else {
					alpha = alphaForCameraSidesControls / 2;
				}
				GUI.color = new Color (1f, 1f, 1f, alpha);
				// A zone's repeat button exists only if the mouse is over it, if first-process
				// mode is still on (then all four exist), or if the zones are in process and this
				// zone was the last one hovered. The arrow texture is drawn in every case.
				if(indexControlSideRect == 0 || alphaForCameraSidesControls_firstProcess
				   || (alphaForCameraSidesControls_onProcess && cameraSideControlLastSelectedIndex == 0)) {
					// RepeatButton returns true on every pass while it is held, so the camera
					// keeps rotating by one step per pass. Here the step is -1 on x for the left
					// side.
					if(GUI.RepeatButton(cameraControlSideLeft, string.Empty, styles.cameraControlSideButton)){
						links.cameraManager.RotateCamera(new Vector2(-1f, 0f));
					}
				}
				// The hovered zone's arrow is tinted orange at the same alpha. The other arrows
				// keep the white tint set just above.
				if(indexControlSideRect == 0) {
					GUI.color = new Color(1f, 0.42f, 0f, alpha);
				}
				GUI.DrawTexture(cameraControlSideLeftArrow, guitextures.cameraSideControlsArrows[0], ScaleMode.ScaleToFit);
				
				// TOP
				// ---------------------------------------------
				if(indexControlSideRect == 1) {
					alpha = alphaForCameraSidesControls;
				}
				else {
					alpha = alphaForCameraSidesControls / 2;
				}
				GUI.color = new Color (1f, 1f, 1f, alpha);
				if(indexControlSideRect == 1 || alphaForCameraSidesControls_firstProcess
				   || (alphaForCameraSidesControls_onProcess && cameraSideControlLastSelectedIndex == 1)) {
					if(GUI.RepeatButton(cameraControlSideTop, string.Empty, styles.cameraControlSideButton)){
						links.cameraManager.RotateCamera(new Vector2(0f, 1f));
					}
				}
				if(indexControlSideRect == 1) {
					GUI.color = new Color(1f, 0.42f, 0f, alpha);
				}
				GUI.DrawTexture(cameraControlSideTopArrow, guitextures.cameraSideControlsArrows[1], ScaleMode.ScaleToFit);
				
				// RIGHT
				// ---------------------------------------------
				if(indexControlSideRect == 2) {
					alpha = alphaForCameraSidesControls;
				}
				else {
					alpha = alphaForCameraSidesControls / 2;
				}
				GUI.color = new Color (1f, 1f, 1f, alpha);
				if(indexControlSideRect == 2 || alphaForCameraSidesControls_firstProcess
				   || (alphaForCameraSidesControls_onProcess && cameraSideControlLastSelectedIndex == 2)) {
					if(GUI.RepeatButton(cameraControlSideRight, string.Empty, styles.cameraControlSideButton)){
						links.cameraManager.RotateCamera(new Vector2(1f, 0f));
					}
				}
				if(indexControlSideRect == 2) {
					GUI.color = new Color(1f, 0.42f, 0f, alpha);
				}
				GUI.DrawTexture(cameraControlSideRightArrow, guitextures.cameraSideControlsArrows[2], ScaleMode.ScaleToFit);
				
				// BOTTOM
				// ---------------------------------------------
				if(indexControlSideRect == 3) {
					alpha = alphaForCameraSidesControls;
				}
				else {
					alpha = alphaForCameraSidesControls / 2;
				}
				GUI.color = new Color (1f, 1f, 1f, alpha);
				if(indexControlSideRect == 3 || alphaForCameraSidesControls_firstProcess
				   || (alphaForCameraSidesControls_onProcess && cameraSideControlLastSelectedIndex == 3)) {
					if(GUI.RepeatButton(cameraControlSideBottom, string.Empty, styles.cameraControlSideButton)){
						links.cameraManager.RotateCamera(new Vector2(0f, -1f));
					}
				}
				if(indexControlSideRect == 3) {
					GUI.color = new Color(1f, 0.42f, 0f, alpha);
				}
				GUI.DrawTexture(cameraControlSideBottomArrow, guitextures.cameraSideControlsArrows[3], ScaleMode.ScaleToFit);
			}
			else {
				// When the mouse is over the toolbar, its extra rects, the current learn tip, an
				// open context menu, or the GUI is disabled, nothing is drawn, but the alpha still
				// returns to its start value.
				alphaForCameraSidesControls = alphaForCameraSidesControls_startValue;
			}
		}
		else {
			alphaForCameraSidesControls = alphaForCameraSidesControls_startValue;
		}

		// The saved color is restored before the toolbar so the toolbar buttons are not drawn with
		// the last arrow's alpha or orange tint.
		GUI.color = tempColor;
		
		// The toolbar is disabled during the room-change, room-size, room-item and design-project
		// learn tips, and in PC mode while the activator is not activated. The returned state is
		// handed back to EnableGUI after the toolbar.
		GUIState guistate = links.guiManager.DisableGUI(links.guiManager.currentLearntip == Learntip.ChangeRoom || links.guiManager.currentLearntip == Learntip.EditRoomSizes
			|| links.guiManager.currentLearntip == Learntip.PlaceRoomItems || links.guiManager.currentLearntip == Learntip.CreateDesignProject
			|| (links.guiManager.guiMode == GUIMode.PC && links.activator.activationStatus == ActivationStatus.NotActivated));

		// In fullscreen clear mode only zoom and fullscreen are offered. The text buttons, the
		// mode switch and the icons are left out.
		if(Screen.fullScreen && links.guiManager.isFullscreenClearMode) {
			if(GUI.RepeatButton(moveRect_buttonZoomOut, string.Empty, styles.cameraControlZoomOut)){
				links.cameraManager.ZoomCamera(1, links.cameraManager.camera_in);
			}
			if(GUI.RepeatButton(moveRect_buttonZoomIn, string.Empty, styles.cameraControlZoomIn)){
				links.cameraManager.ZoomCamera(-1, links.cameraManager.camera_in);
			}
			if(GUI.Button(moveRect_buttonFullscreen, string.Empty, styles.cameraControlFullscreen)){
				links.guiManager.OpenCloseAskFullscreenWarningWindow(true);
			}
		}
		else {
			// ZoomCamera takes +1 for zoom out and -1 for zoom in, each time with camera_in.
			// Holding either RepeatButton repeats the step on every pass.
			if(GUI.RepeatButton(moveRect_buttonZoomOut, string.Empty, styles.cameraControlZoomOut)){
				links.cameraManager.ZoomCamera(1, links.cameraManager.camera_in);
			}
			if(GUI.RepeatButton(moveRect_buttonZoomIn, string.Empty, styles.cameraControlZoomIn)){
				links.cameraManager.ZoomCamera(-1, links.cameraManager.camera_in);
			}
			if(GUI.Button(moveRect_buttonFullscreen, string.Empty, styles.cameraControlFullscreen)){
				links.guiManager.OpenCloseAskFullscreenWarningWindow(true);
			}
			// The orientation and reset buttons open different warning windows. They first set
			// resetLayoutFull to false or true, so whatever handles the window can tell which
			// action was chosen.
			if(GUI.Button(moveRect_buttonOrientation, Translator.GetString("Ориентация раскладки"), styles.turnOrientationButton)){
				links.layouter.resetLayoutFull = false;
				links.guiManager.OpenCloseWarningTurnOrientationWindow(true);
			}
			if(GUI.Button(moveRect_buttonReset, Translator.GetString("Сброс раскладки"), styles.turnOrientationButton)){
				links.layouter.resetLayoutFull = true;
				links.guiManager.OpenCloseWarningResetLayout(true);
			}
			if(GUI.Button(moveRect_buttonRoom, Translator.GetString("Цвет и ширина швов"), styles.turnOrientationButton)) {
				links.guiManager.OpenCloseIntervalsSettingsWindow(true);
			}
			// The bathroom and kitchen switch exists only in the metric system. Its caption names
			// the mode it switches to, which is the opposite of the current roomMode.
			if(General.measurementSystem == MeasurementSystem.Metric) {
				if(GUI.Button(moveRect_icon04, links.roomCreator.roomMode == RoomMode.Kitchen ? Translator.GetString("Ванная") : Translator.GetString("Кухонный фартук"), styles.roomModeButton)) {
					RightPanel_ChangeRoomModeButton_Click(links.roomCreator.roomMode == RoomMode.Kitchen ? RoomMode.Bathroom : RoomMode.Kitchen);
				}
			}
			
			if(move_buttons_hasEnoghPlace) {
				GUI.Box(moveRect_icon01, guitextures.cameraControlIcons[0], GUIStyle.none);
				GUI.Box(moveRect_icon02, guitextures.cameraControlIcons[1], GUIStyle.none);
				GUI.Box(moveRect_icon03, guitextures.cameraControlIcons[2], GUIStyle.none);
			}
		}

		// Restores the GUI state saved by DisableGUI so that the stock check and the caption below
		// are not affected by the toolbar's disabled state.
		links.guiManager.EnableGUI(guistate);

		// A tic is short when the store's remaining count is below the quantity needed with
		// reserve, measured in its own units. For example, a tic sold in boxes that needs 12 boxes
		// with only 10 in store makes the flag false. One short tic is enough for that, and an
		// empty budget leaves the flag true.
		bool tics_are_sufficient = true;
		foreach(UsedTic tic in links.budgeter.budgetTics) {
			float count = 0;
			// Count of sqm
			if(string.Equals(tic.tic.ticUnits, UnitsManager.GetUnitStringByEnum(Units.sqm))) {
				// The square-metre and box cases match the tic's unit string against the
				// UnitsManager strings. Any other unit string falls through to the piece count.
				count = tic.areaTiles_withReserve;
			}
			// Count of boxes
			else if(string.Equals(tic.tic.ticUnits, UnitsManager.GetUnitStringByEnum(Units.box))) {
				count = tic.countBoxes_withReserve;
			}
			// Count of pieces
			else {
				count = tic.countTiles_withReserve;
			}
			if(tic.tic.ticRemainingCountInStore < count) {
				tics_are_sufficient = false;
			}
		}
		
		// The caption is built from the collection and brand of the tic chosen by the exporter. It
		// is drawn only when such a tic exists, so with no tic the stock line is not shown even if
		// it was added.
		TileInCollection topTitleTic = links.exporter.GetTicForTopTitle();
		string title = topTitleTic != null ? Translator.GetString("Коллекция") + " «" + topTitleTic.ticCollectionName + "» " + Translator.GetString("фабрики") + " «" + topTitleTic.ticBrandName + "»\n" : string.Empty;
		// The stock line is added only under this settings flag and when the budget has at least
		// one tic.
		if(links.settingsManager.isQuavirixVersion && links.budgeter.budgetTics.Count > 0) {
			title += (tics_are_sufficient ? Translator.GetString("Плиток достаточно") : Translator.GetString("Плиток не хватает"));
		}
		
		if(topTitleTic != null) {
			GUI.Box(selectedNameCaptionRect, title, styles.label_02);
		}
	}
	
	
	
	
	
	
	/// <summary>
	/// The collection panel is fixed at y 90 with height 130, so it ends at y 220. The palette
	/// starts one pixel below it and fills the rest of the screen height. For example, a screen 900
	/// pixels tall gives the palette 900 - 221 = 679 pixels.
	/// </summary>
	private void ShowLeftPanel() {
		collectionPanel_rect = new Rect(0, 90, 315, 130);
		palette_rect = new Rect(0, collectionPanel_rect.yMax + 1, collectionPanel_rect.width, Screen.height - collectionPanel_rect.yMax - 1);
		// The palette is drawn before the collection panel. In immediate-mode GUI what is drawn
		// later lies on top, so the combobox lists opened from the collection panel can cover the
		// palette.
		ShowLeftPanel_Palette();
		ShowLeftPanel_CollectionPanel();
	}
	
	/// <summary>
	/// Draws the brand and collection comboboxes and the render button. Each ShowCombobox call gets
	/// its open flag, scroll value and list rect by ref so that it can change that shared state.
	/// </summary>
	private void ShowLeftPanel_CollectionPanel() {
		GUI.Box(collectionPanel_rect, string.Empty, styles.background_01);
		Rect title_rect = new Rect(30, 95, 170, 18);
		Rect brands_button_rect = new Rect(title_rect.xMin, title_rect.yMax + 5, 189, 25);
		Rect collections_title_rect = new Rect(title_rect.xMin, brands_button_rect.yMax + 10, 140, title_rect.height);
		Rect collections_button_rect = new Rect(title_rect.xMin, collections_title_rect.yMax + 5, brands_button_rect.width, brands_button_rect.height);
		Rect render_button_rect = new Rect(collections_button_rect.xMax + 10, collections_button_rect.yMin, 60, 25);
		
		GUI.Label(title_rect, Translator.GetString("Выберите производителя"), styles.label_01);
		ShowCombobox(brands_button_rect, ComboboxReason.Brands_palette, ref links.guiManager.openedComboboxBrands_palette, ref palette_changeBrand_list_scrollValue, ref brandsCombobox_rect);
		// While the brand list is open, the collections label and combobox are not drawn, so the
		// brand list can drop down over their space.
		if(!links.guiManager.openedComboboxBrands_palette) {
			GUI.Label(collections_title_rect, Translator.GetString("Выберите коллекцию"), styles.label_01);
			ShowCombobox(collections_button_rect, ComboboxReason.Collections_palette, ref links.guiManager.openedComboboxCollections_palette, ref palette_changeCollection_list_scrollValue, ref collectionsCombobox_rect);
		}
		
		// The render button is enabled only when a brand is selected and images exist for the
		// current mode: image URIs in Online mode, an existing image in PC mode. In any other
		// guiMode it stays disabled.
		bool renderButton_isEnabled = links.parser.selectedCollection.brandName != string.Empty
				&& ((links.guiManager.guiMode == GUIMode.Online && links.parser.selectedCollection.collectionImageUris.Count > 0) || (links.guiManager.guiMode == GUIMode.PC && links.parser.selectedCollection.collectionImageExists));
		
		GUIState guistate = links.guiManager.DisableGUI(!renderButton_isEnabled, links.guiManager.fadeColor_02);
		// The button toggles the render window, which opens and closes through a coroutine. The
		// English style is used for every language except Russian.
		if(GUI.Button(render_button_rect, string.Empty, Translator.language == Language.Ru ? styles.renderButton : styles.renderButton_en)){
			if(!links.guiManager.onShowRenderWindow) {
				StartCoroutine(links.guiManager.OpenCloseRenderWindow(true));
			}
			else {
				StartCoroutine(links.guiManager.OpenCloseRenderWindow(false));
			}
		}
		links.guiManager.EnableGUI(guistate);
		
		links.guiManager.tooltips.Add(new Tooltip("render", Translator.GetString("Открывает фотографию интерьера с этой коллекцией"), render_button_rect, GUI.enabled));
	}
	
	/// <summary>
	/// Merges pinned cells with the selected collection's cells, computes a two-column layout with
	/// a vertical scroll offset, and draws each cell through ShowTicBlock inside a group clipped to
	/// the list area.
	/// </summary>
	private void ShowLeftPanel_Palette() {
		
		// The whole palette is disabled while either combobox list is open, so a click meant for
		// the list cannot also reach a tile below it. It is also disabled in PC mode while the
		// activator is not activated.
		GUIState guistates = links.guiManager.DisableGUI(links.guiManager.openedComboboxBrands_palette || links.guiManager.openedComboboxCollections_palette ||
			(links.guiManager.guiMode == GUIMode.PC && links.activator.activationStatus == ActivationStatus.NotActivated));
		
		// The title and subtitle are narrowed by the scrollbar width so their text does not run
		// under the scrollbar. The list area starts below them, 25 + 35 = 60 pixels under the
		// palette top.
		Rect palette_title_rect = new Rect(palette_rect.xMin + 30, palette_rect.yMin + 8, palette_rect.width - standartScrollbar_width - 30, 25);
		Rect palette_subtitle_rect = new Rect(palette_title_rect.xMin, palette_title_rect.yMax, palette_title_rect.width, 35);
		Rect palette_list_rect = new Rect(palette_rect.xMin, palette_rect.yMin + palette_title_rect.height + palette_subtitle_rect.height, palette_rect.width, palette_rect.height - palette_title_rect.height - palette_subtitle_rect.height);
		GUI.Box(palette_rect, string.Empty, styles.background_02);
		GUI.Box(palette_title_rect, Translator.GetString("Палитра"), styles.label_02);
		GUI.Box(palette_subtitle_rect, Translator.GetString("Можно смешивать коллекции"), styles.label_04);

		List<TicCell> pinnedTics = new List<TicCell>();
		List<TicCell> ticCellsPalette_selectedCollection_clear = new List<TicCell>();
		
		// A cell of the selected collection that matches a pinned cell by collection index and tic
		// ID is replaced by the pinned instance. The palette then shows and changes the pinned
		// object itself rather than a duplicate.
		foreach(TicCell ticCell in links.guiManager.ticCellsPalette_selectedCollection) {
			bool ticCell_hasBeenMoved = false;
			foreach(TicCell ticCellPinned in links.guiManager.ticCellsPalette_pinned) {
				if(ticCell.tic.ticCollectionIndex == ticCellPinned.tic.ticCollectionIndex && ticCell.tic.ticID == ticCellPinned.tic.ticID) {
					ticCellsPalette_selectedCollection_clear.Add(ticCellPinned);
					ticCell_hasBeenMoved = true;
					break;
				}
			}
			if(!ticCell_hasBeenMoved) {
				ticCellsPalette_selectedCollection_clear.Add(ticCell);
			}
		}
		// Pinned cells that did not replace anything belong to other collections and go first. For
		// example, with pinned A and B and a collection of B' and C, where B' matches B, the
		// merged list becomes A, B, C.
		foreach(TicCell ticCellPinned in links.guiManager.ticCellsPalette_pinned) {
			if(ticCellsPalette_selectedCollection_clear.IndexOf(ticCellPinned) == -1) {
				pinnedTics.Add(ticCellPinned);
			}
		}

		pinnedTics.AddRange(ticCellsPalette_selectedCollection_clear);
		
		// With nothing to show and the settings flag on, a notice is drawn in place of the list.
		// Otherwise an empty list draws no cells and no scrollbar.
		if(pinnedTics.Count == 0 && links.settingsManager.isQuavirixVersion) {
			Rect tiles_notfound_rect = new Rect(palette_rect.xMin, palette_subtitle_rect.yMax + 20, palette_rect.width, 90);
			GUI.Box(tiles_notfound_rect, Translator.GetString("Плитки данной коллекции сейчас отсутствуют в продаже"), styles.label_03);
		}
		
		GUI.BeginGroup(palette_list_rect, string.Empty);

		// Two cells fit in a row, so 5 cells give ceil(2.5) = 3 rows.
		int tics_rows = Mathf.CeilToInt(pinnedTics.Count / 2.0f);
		// Tic props
		float ticCell_width = 225;
		float ticCell_height = 125;
		float ticCell_vert_space = 10;
		
		// Lines props;
		float lines_marginTop = 20;

		float list_maxscrollY = 0;
		// Content height is 225 per row, plus 10 between rows and 20 above and below, minus the
		// visible list height, and never below zero. For 3 rows in a 500-pixel area: 675 + 20 + 40
		// - 500 = 235 pixels of scroll.
		list_maxscrollY = Mathf.Clamp(ticCell_width * tics_rows + ticCell_vert_space * (tics_rows - 1) + lines_marginTop * 2 - palette_list_rect.height, 0, 1000000f);

		// The scrollbar value scales the maximum into a pixel offset, clamped to 0..max. Each cell
		// is shifted up by this offset.
		float list_scrollValueY = Mathf.Clamp(list_maxscrollY * palette_tics_scrollValue, 0, list_maxscrollY);
		
		List<Rect> tics_allrects = new List<Rect>();
		
		// Each rect is placed from the previous one. The first is at x 30 and y 10 minus the
		// offset, each odd index goes 5 pixels right of the previous cell, and each even index
		// starts a new row at x 30, 10 pixels below. Cells are 125 wide and 225 tall, so index 1
		// is at x 160 and index 2 at y 245 before scrolling.
		for(int i = 0; i < pinnedTics.Count; i++) {
			Rect prevTicRect = Tools.GetLastRect(tics_allrects);
			
			Rect ticRect = new Rect();
			
			if(i == 0) { // Первая плитка
				ticRect = new Rect(30, 10 - list_scrollValueY, ticCell_height, ticCell_width);
			}
			else if(i % 2 != 0f) { // Если плитка нечетная
				ticRect = new Rect(prevTicRect.xMax + 5, prevTicRect.yMin, ticCell_height, ticCell_width);
			}
			else { // Если четная
				ticRect = new Rect(30, prevTicRect.yMax + ticCell_vert_space, ticCell_height, ticCell_width);
			}
			
			tics_allrects.Add(ticRect);
		}

		// The scrollbar rect is local to the group opened above, at its right edge. It is drawn
		// only when there is something to scroll.
		Rect verticalScrollbar_rect = new Rect(palette_list_rect.width - standartScrollbar_width - 2, 0, standartScrollbar_width, palette_list_rect.height);
		
		if(list_maxscrollY > 0) {
			ShowVerticalScrollbar(verticalScrollbar_rect, ref palette_tics_scrollValue, links.guiManagerGeneral.scrollValue_min, links.guiManagerGeneral.scrollValue_max);
		}
		
		// ticCellsPalette_all is rebuilt on every GUI pass by ShowTicBlock, so it only ever holds
		// cells laid out in the current pass.
		links.guiManager.ticCellsPalette_all.Clear();
		// Rects and cells share indices, because exactly one rect was added per merged cell.
		for(int i = 0; i < tics_allrects.Count; i++) {
			ShowTicBlock(palette_list_rect, tics_allrects[i], pinnedTics[i]);
		}

		GUI.EndGroup();
		
		links.guiManager.EnableGUI(guistates);
	}
	
	/// <summary>
	/// Draws one palette cell inside _rectBlock, which is in the coordinates of the list group. The
	/// cell shows its picture, pin button, rotate button, name and size. The method also writes the
	/// cell's absolute screen rects, short-name flag and hidden flag back into _ticCell and adds
	/// the cell to ticCellsPalette_all.
	/// </summary>
	private void ShowTicBlock(Rect _rectGroup, Rect _rectBlock, TicCell _ticCell) {
		
		TileInCollection tic = _ticCell.tic;
		
		string name = tic.ticName;
		Vector2 size = tic.ticSize;
		string sizeOnPalette = string.Empty;
		
		// Size is divided by the parser scale to get millimetres, then shown with up to one decimal,
		// in inches in the imperial systems and in millimetres in Metric (UnitsManager).
		float width = size.x / links.parser.sizeScale;
		// For example, a size of 300 after dividing by the parser scale is converted to inches and
		// formatted with at most one decimal.
		float height = size.y / links.parser.sizeScale;
				
		width = UnitsManager.GetLength_from_mm(width, Units.inch);
		height = UnitsManager.GetLength_from_mm(height, Units.inch);
		
		string width_string = UnitsManager.GetStringFromFloat(width, 0, 1);
		string height_string = UnitsManager.GetStringFromFloat(height, 0, 1);
		
		sizeOnPalette = width_string + "x" + height_string;
		
		GUI.BeginGroup(_rectBlock);

		Rect ticCell_rect_blockPic = new Rect(0, 0, _rectBlock.width, 130);
		Rect ticCell_rect_spacePin = new Rect(ticCell_rect_blockPic.xMin, ticCell_rect_blockPic.yMax + 2, ticCell_rect_blockPic.width, 30);
		Rect ticCell_rect_buttonRotate = new Rect(ticCell_rect_blockPic.xMax - 24, ticCell_rect_blockPic.yMin, 24, 25);
		
		_ticCell.isTicCellWithShortName = false;
		// The space left for the name is the cell height minus the picture (130), the pin button
		// (30), a 2-pixel gap and 20 for the size line, which is 225 - 182 = 43 pixels. A name
		// that needs more is clipped to that height and the cell is flagged as having a short
		// name.
		float ticCell_nameInPalette_maxHeight = _rectBlock.height - ticCell_rect_blockPic.height - ticCell_rect_spacePin.height - 2 - 20;
		float ticCell_nameInPalette = styles.label_04.CalcHeight(new GUIContent(name), ticCell_rect_blockPic.width);
		if(ticCell_nameInPalette > ticCell_nameInPalette_maxHeight) {
			_ticCell.isTicCellWithShortName = true;
		}
		ticCell_nameInPalette = Mathf.Clamp(ticCell_nameInPalette, 0, ticCell_nameInPalette_maxHeight);
		
		Rect ticCell_rect_nameSize_name = new Rect(ticCell_rect_blockPic.xMin, ticCell_rect_spacePin.yMax, ticCell_rect_blockPic.width, ticCell_nameInPalette);
		Rect ticCell_rect_nameSize_size = new Rect(ticCell_rect_nameSize_name.xMin, ticCell_rect_nameSize_name.yMax, ticCell_rect_nameSize_name.width, 20);

		// The vertical texture decides the choice: when it exists, the texture follows the tic's
		// orientation, and when it is null the parser's default tile texture is used. An
		// orientation that is neither vertical nor horizontal leaves the texture null, and then no
		// picture is drawn.
		Texture2D ticCell_texture = null;
		if(tic.ticTexture_vertical != null) {
			if(tic.ticOrientation == LayoutOrientation.Vertical) {
				ticCell_texture = tic.ticTexture_vertical;
			}
			else if(tic.ticOrientation == LayoutOrientation.Horizontal) {
				ticCell_texture = tic.ticTexture_horizontal;
			}
		}
		else {
			ticCell_texture = links.parser.tileTextureDefault;
		}

		bool ticCell_isPinned = false;
		// The pin state is matched by brand name, collection name and ID. This key differs from
		// the collection index and ID used when merging in ShowLeftPanel_Palette.
		foreach(TicCell pinnedTic in links.guiManager.ticCellsPalette_pinned) {
			if(pinnedTic.tic.ticBrandName == _ticCell.tic.ticBrandName && pinnedTic.tic.ticCollectionName == _ticCell.tic.ticCollectionName && pinnedTic.tic.ticID == _ticCell.tic.ticID) {
				ticCell_isPinned = true;
				break;
			}
		}
		
		if(ticCell_texture != null) {
			GUI.DrawTexture(ticCell_rect_blockPic, ticCell_texture, ScaleMode.ScaleToFit);
		}
		GUI.Box(ticCell_rect_nameSize_name, name, styles.label_04);
		GUI.Label(ticCell_rect_nameSize_size, sizeOnPalette, styles.label_04);
		
		if(GUI.Button(ticCell_rect_spacePin, ticCell_isPinned ? Translator.GetString("Убрать из\nпалитры") : Translator.GetString("Сохранить в\nпалитре"), ticCell_isPinned ? styles.standartOrangeButton_01 : styles.standartBlueButton_01)) {
			links.guiManager.PinTicInPalette(_ticCell);
		}
		// Rotating flips the cell's vertical flag and replaces its tic with the parser's version
		// of the same tic in the new orientation. Earlier parts of this call still used the
		// previous tic.
		if(GUI.Button(ticCell_rect_buttonRotate, string.Empty, styles.rotateTileIconButton)) {
			_ticCell.isTicCellVertical = !_ticCell.isTicCellVertical;
			if(_ticCell.isTicCellVertical) {
				_ticCell.tic = links.parser.GetHorizontalVerticalTic(_ticCell.tic, LayoutOrientation.Vertical, tic.ticType);
			}
			else {
				_ticCell.tic = links.parser.GetHorizontalVerticalTic(_ticCell.tic, LayoutOrientation.Horizontal, tic.ticType);
			}
		}

		// Screen rects add the group origin to the block origin. The picture rect is then clamped
		// vertically to the palette. For a cell scrolled partly above the palette, its top is
		// pulled down to the palette top so that it covers only the visible part.
		_ticCell.ticCellRect = new Rect(_rectGroup.xMin + _rectBlock.xMin, _rectGroup.yMin + _rectBlock.yMin, ticCell_rect_blockPic.width, ticCell_rect_blockPic.height);

		// Будем использовать ТОЛЬКО БОКОВЫЕ КООРДИНАТЫ от окна, а координаты x (начало и конец окна) рассчитываем сами
		_ticCell.ticCellRect.yMin = Mathf.Clamp(_ticCell.ticCellRect.yMin, palette_rect.yMin, palette_rect.yMax);
		_ticCell.ticCellRect.yMax = Mathf.Clamp(_ticCell.ticCellRect.yMax, palette_rect.yMin, palette_rect.yMax);
		
		// The name rect covers both the name and the size line and is clamped to the palette in
		// the same way.
		_ticCell.ticCellNameRect = new Rect(_rectGroup.xMin + _rectBlock.xMin + ticCell_rect_nameSize_name.xMin, _rectGroup.yMin + _rectBlock.yMin + ticCell_rect_nameSize_name.yMin, ticCell_rect_nameSize_name.width, ticCell_rect_nameSize_size.yMax - ticCell_rect_nameSize_name.yMin);

		// Будем использовать ТОЛЬКО БОКОВЫЕ КООРДИНАТЫ от окна, а координаты x (начало и конец окна) рассчитываем сами
		_ticCell.ticCellNameRect.yMin = Mathf.Clamp(_ticCell.ticCellNameRect.yMin, palette_rect.yMin, palette_rect.yMax);
		_ticCell.ticCellNameRect.yMax = Mathf.Clamp(_ticCell.ticCellNameRect.yMax, palette_rect.yMin, palette_rect.yMax);
		
		_ticCell.ticCellRotateRect = new Rect(_rectGroup.xMin + _rectBlock.xMin + ticCell_rect_buttonRotate.xMin, _rectGroup.yMin + _rectBlock.yMin + ticCell_rect_buttonRotate.yMin, ticCell_rect_buttonRotate.width, ticCell_rect_buttonRotate.height);
		
		// Hidden is checked in group-local coordinates: a block whose bottom is above 5 or whose
		// top is within 5 pixels of the palette height counts as out of view. The comment above
		// says hidden cells may not be assigned or searched.
		_ticCell.isTicCellHidden = false;
		// Плитка находится за пределами окна, ее не видно - значит запрещено назначать плитку или искать рядом
		if(_rectBlock.yMax < 5 || _rectBlock.yMin > palette_rect.height - 5) {
			_ticCell.isTicCellHidden = true;
		}

		// Hidden cells are added as well, so the list holds every cell laid out in this pass along
		// with its hidden flag.
		links.guiManager.ticCellsPalette_all.Add(_ticCell);
		
		// Both tooltip rects are converted to screen coordinates because tooltips are stored
		// outside the groups. One rect variable is reused for the pin tooltip and then the rotate
		// tooltip.
		Rect tooltip_pinRect = new Rect(_rectGroup.xMin + _rectBlock.xMin + ticCell_rect_spacePin.xMin, _rectGroup.yMin + _rectBlock.yMin + ticCell_rect_spacePin.yMin, ticCell_rect_spacePin.width, ticCell_rect_spacePin.height);
		links.guiManager.tooltips.Add(new Tooltip("tilepin", Translator.GetString("Плитка не исчезнет из палитры при смене коллекции"), tooltip_pinRect, GUI.enabled));
		tooltip_pinRect = new Rect(_rectGroup.xMin + _rectBlock.xMin + ticCell_rect_buttonRotate.xMin, _rectGroup.yMin + _rectBlock.yMin + ticCell_rect_buttonRotate.yMin, ticCell_rect_buttonRotate.width, ticCell_rect_buttonRotate.height);
		links.guiManager.tooltips.Add(new Tooltip("tileIconRotate", Translator.GetString("Смена ориентации бордюра"), tooltip_pinRect, GUI.enabled));

		GUI.EndGroup();
	}

	/// <summary>
	/// Draws horizontal and vertical scrollbars along the bottom and right edges of _rectCamera for
	/// panning the wall camera over the selected wall. The slider ranges keep the visible area
	/// within the wall's scale. With no selected wall it draws nothing and changes no value.
	/// </summary>
	private void ShowCameraScrolls(Rect _rectCamera) {
		
		if(links.layouter.selectedWall == null) {
			return;
		}
		Transform wallTransform = links.layouter.selectedWall.transform;
		
		// Doubling the orthographic size gives the visible height in world units. The width is
		// that height times the pixel aspect. For example, a size of 1.5 on a 1600x900 camera
		// shows 3 units high and about 5.33 units wide.
		float camera_ortographicSize = links.cameraManager.camera_wall.orthographicSize * 2;
		
		float scrollbarHorizontal_realSize = camera_ortographicSize * (links.cameraManager.camera_wall.pixelRect.width / links.cameraManager.camera_wall.pixelRect.height); 	//in Unity units
		float scrollbarVertical_realSize = camera_ortographicSize; 	//in Unity units
		
		// The camera centre can move from half the visible extent to the wall's scale minus that
		// half. A wall with z scale 10 and the 5.33-unit view above gives a horizontal range of
		// about 2.67 to 7.33.
		cameraHorizontal_scrollValue_min = scrollbarHorizontal_realSize / 2;
		cameraHorizontal_scrollValue_max = wallTransform.localScale.z - scrollbarHorizontal_realSize / 2; 
		cameraVertical_scrollValue_min = scrollbarVertical_realSize / 2;
		cameraVertical_scrollValue_max = wallTransform.localScale.y - scrollbarVertical_realSize / 2; 	

		Rect horizontalScrollbar_rect = new Rect(_rectCamera.xMin, _rectCamera.yMax, _rectCamera.width, standartScrollbar_width);
		Rect verticalScrollbar_rect = new Rect(_rectCamera.xMax, _rectCamera.yMin, standartScrollbar_width, _rectCamera.height);
		
		// A slider is drawn only when its range spans more than 0.1 units. When the view already
		// covers the wall, the value is set to half the wall length so that the camera centres on
		// the wall.
		if(cameraHorizontal_scrollValue_max > cameraHorizontal_scrollValue_min && Mathf.Abs(cameraHorizontal_scrollValue_max - cameraHorizontal_scrollValue_min) > 0.1f) {
			GUI.BeginGroup(horizontalScrollbar_rect, string.Empty);
				
				Rect buttonLeft_rect = new Rect(0, 0, standartScrollbar_width, standartScrollbar_width);
				if(GUI.RepeatButton(buttonLeft_rect, string.Empty, styles.horizontalScrollbar_buttonLeft)){
					TuneCameraScrolls(new Vector2(-1f, 0f));
				}

				Rect buttonRight_rect = new Rect(horizontalScrollbar_rect.width - standartScrollbar_width, 0, standartScrollbar_width, standartScrollbar_width);
				if(GUI.RepeatButton(buttonRight_rect, string.Empty, styles.horizontalScrollbar_buttonRight)){
					TuneCameraScrolls(new Vector2(1f, 0f));
				}

				Rect rect = new Rect(buttonLeft_rect.xMax, 0, buttonRight_rect.xMin - buttonLeft_rect.xMax, standartScrollbar_width);
			
				// The end buttons call TuneCameraScrolls with unit directions while held. The
				// slider between them writes its value straight into the shared horizontal value.
				links.guiManager.cameraHorizontalScrollbarValue = GUI.HorizontalSlider(rect, links.guiManager.cameraHorizontalScrollbarValue, cameraHorizontal_scrollValue_min, cameraHorizontal_scrollValue_max, styles.horizontalScrollbar, styles.horizontalScrollbar_thumb);
			
			
			GUI.EndGroup();
		}
		else {
			links.guiManager.cameraHorizontalScrollbarValue = links.layouter.selectedWall.GetWallLength_full() * 0.5f;
		}
		
		// The vertical case follows the same rule and falls back to half the full wall height.
		if(cameraVertical_scrollValue_max > cameraVertical_scrollValue_min && Mathf.Abs(cameraVertical_scrollValue_max - cameraVertical_scrollValue_min) > 0.1f) {
			GUI.BeginGroup(verticalScrollbar_rect, string.Empty);
				
				Rect buttonLeft_rect = new Rect(0, 0, standartScrollbar_width, standartScrollbar_width);
				if(GUI.RepeatButton(buttonLeft_rect, string.Empty, styles.verticalScrollbar_buttonUp)){
					TuneCameraScrolls(new Vector2(0f, 1f));
				}
				
				Rect buttonRight_rect = new Rect(0, verticalScrollbar_rect.height - standartScrollbar_width, standartScrollbar_width, standartScrollbar_width);
				if(GUI.RepeatButton(buttonRight_rect, string.Empty, styles.verticalScrollbar_buttonDown)){
					TuneCameraScrolls(new Vector2(0f, -1f));
				}
			
				Rect rect = new Rect(0, buttonLeft_rect.yMax, standartScrollbar_width, buttonRight_rect.yMin - buttonLeft_rect.yMax);
			
				// The maximum is passed as the top value and the minimum as the bottom value, so
				// dragging the thumb up raises the camera along the wall's height.
				links.guiManager.cameraVerticalScrollbarValue = GUI.VerticalSlider(rect, links.guiManager.cameraVerticalScrollbarValue, cameraVertical_scrollValue_max, cameraVertical_scrollValue_min, styles.verticalScrollbar, styles.verticalScrollbar_thumb);
			
				
			GUI.EndGroup();
		}
		else {
			links.guiManager.cameraVerticalScrollbarValue = links.layouter.selectedWall.GetWallHeight_full() * 0.5f;
		}
	}
}
