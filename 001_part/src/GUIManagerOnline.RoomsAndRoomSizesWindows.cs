/*
 * Draws two immediate-mode setup windows for a room: a grid of the enabled preset layouts to pick
 * from, and a sizes editor with a camera preview, numeric fields and window and door buttons; it
 * also nudges the camera scrollbars. Every layout rect is rebuilt on each GUI pass. Some results
 * are written to links.guiManager: the window rect, the zoom-panel rect and each size field's
 * screen rect. ShowRoomSizesBlock reads roomSizesWindow_rect, so ShowRoomSizesWindow must set it
 * earlier in the same pass. Typed size text is cached per field in textfieldvalue_roomsizes, and
 * the needReset flags control when that cache is rebuilt from the stored sizes.
 */
using System.Collections.Generic;
using UnityEngine;
using HtmlAgilityPack;
using System;
using Ionic.Zip;
using TouchScript;
using System.Security.Cryptography;

public partial class GUIManagerOnline : MonoBehaviour{
	/// <summary>
	/// Multiplying by Time.deltaTime makes _diff a rate per second rather than per call; for
	/// example, (10, 0) at a 0.02 s frame adds 0.2 to the horizontal value. Both values are then
	/// clamped to their min/max fields.
	/// </summary>
	public void TuneCameraScrolls(Vector2 _diff){
		_diff *= Time.deltaTime;
		
		links.guiManager.cameraHorizontalScrollbarValue += _diff.x;
		links.guiManager.cameraVerticalScrollbarValue += _diff.y;
		
		links.guiManager.cameraHorizontalScrollbarValue = Mathf.Clamp(links.guiManager.cameraHorizontalScrollbarValue,
		                                              	  cameraHorizontal_scrollValue_min,
		                                              	  cameraHorizontal_scrollValue_max);
		links.guiManager.cameraVerticalScrollbarValue = Mathf.Clamp(links.guiManager.cameraVerticalScrollbarValue,
		                                            	  cameraVertical_scrollValue_min,
		                                            	  cameraVertical_scrollValue_max);
	}

	private void ShowRoomsWindow(){
		List<StandartRoom> sRooms = new List<StandartRoom>();
		// Only enabled presets are listed, and they are sorted by display index, so a list
		// position is not a room index.
		foreach(StandartRoom sr in links.roomCreator.standartRooms) if(sr.enabled) sRooms.Add(sr);
		sRooms.Sort(new RoomsComparerByRoomDisplayIndex());

		float roomsWindow_width = 800;
		float roomsWindow_height = 560;
		// Centres a fixed 800x560 window; on a 1920x1080 screen its origin is (560, 260).
		Rect roomsWindow_rect = new Rect(Screen.width / 2 - roomsWindow_width / 2, Screen.height / 2 - roomsWindow_height / 2, roomsWindow_width, roomsWindow_height);
		Rect label_01_rect = new Rect(50, 20, roomsWindow_rect.width - 100, 45);
		Rect okButton_rect = new Rect(roomsWindow_rect.width - mainButton_width - 5, roomsWindow_rect.height - mainButton_height - 5, mainButton_width, mainButton_height);
		Rect createButton_rect = new Rect(5, okButton_rect.yMin, 330, mainButton_height);
		Rect createKitchenButton_rect = new Rect(createButton_rect.xMax + 5, okButton_rect.yMin, 160, mainButton_height);

		float roomIcon_height = 140;
		// Icons keep a 1:1.3 aspect, so each is about 107.7 px wide.
		float roomIcon_width = roomIcon_height / 1.3f;
		float horisontalSpase = 40;
		float verticalSpase = 50;
		// The width covers five icons plus five gaps, about 738.5 px, which puts the first column
		// at x ≈ 30.8 inside the 800 px window.
		float roomIcons_blockWidth = roomIcon_width * 5 + horisontalSpase * 5;
		float roomIcons_startX = roomsWindow_width / 2 - roomIcons_blockWidth / 2;
		List<Rect> iconRects = new List<Rect>();
		Rect roomSelectionFrames_rect = new Rect();
		for(int i = 0; i < sRooms.Count; i++){
			Rect iconRect = new Rect();
			int index = 0;
			// The first five presets fill the top row; later ones go to a second row 190 px lower
			// (icon height plus vertical gap), restarting their column at i - 5.
			if(i >= 5){
				index = i - 5;
				iconRect = new Rect(roomIcons_startX + roomIcon_width * index + horisontalSpase * index, label_01_rect.yMax + 50 + roomIcon_height + verticalSpase, roomIcon_width, roomIcon_height);
			}else{
				index = i;
				iconRect = new Rect(roomIcons_startX + roomIcon_width * index + horisontalSpase * index, label_01_rect.yMax + 50, roomIcon_width, roomIcon_height);
			}
			iconRects.Add(iconRect);
			// Only the icon whose roomIndex matches the current selection gets a frame, 20 px
			// larger on every side. If nothing matches, the rect stays zero-width and the check
			// before drawing it skips the frame.
			if(links.roomCreator.selectedStandartRoom == sRooms[i].roomIndex){
				float frameMargin = 20;
				roomSelectionFrames_rect = new Rect(iconRect.xMin - frameMargin, iconRect.yMin - frameMargin, iconRect.width + frameMargin * 2, iconRect.height + frameMargin * 2);
			}
		}


		// Rects inside the group are relative to the window's top-left corner.
		GUI.BeginGroup(roomsWindow_rect, string.Empty, styles.window);
		GUI.Box(label_01_rect, Translator.GetString("Выберите планировку, наиболее похожую на вашу, либо нажмите кнопку «Нарисовать» для создания более сложных решений"), styles.label_02);
		for(int i = 0; i < sRooms.Count; i++){
			// The texture is looked up by roomIndex, not by position in the sorted list.
			GUI.DrawTexture(iconRects[i], guitextures.rooms[sRooms[i].roomIndex], ScaleMode.ScaleToFit);
			// An invisible button over each icon makes the whole picture clickable; a click
			// records the selection and calls ChangeStandartRoom(false).
			if(GUI.Button(iconRects[i], string.Empty, GUIStyle.none)){
				links.roomCreator.selectedStandartRoom = sRooms[i].roomIndex;
				links.general.ChangeStandartRoom(false);
			}
		}
		if(roomSelectionFrames_rect.width != 0) GUI.Box(roomSelectionFrames_rect, string.Empty, styles.selectionFrame_orangeGradient);
		// Clears the current room, enters drawing mode, then switches state to EditRoomSizes, in
		// that order.
		if(GUI.Button(createButton_rect, Translator.GetString("Я не нашёл нужный тип планировки\nи хочу НАРИСОВАТЬ её"), styles.standartBlueButton_02)){
			links.roomCreator.ClearRoom();
			links.guiManager.StartDrawRoom();
			links.general.ChangeState(PrinevelState.EditRoomSizes);
		}
		// Because the condition short-circuits, the second drawing button is not even drawn unless
		// the measurement system is metric.
		if(General.measurementSystem == MeasurementSystem.Metric && GUI.Button(createKitchenButton_rect, Translator.GetString("Нарисовать\nфартук"), styles.standartBlueButton_02)) RoomsWindow_CreateKitchen_Click();
		if(GUI.Button(okButton_rect, Translator.GetString("Сохранить и закрыть"), styles.standartOrangeButton_02)){
			links.guiManager.OpenCloseChangeRoomWindow(false);
		}
		GUI.EndGroup();
	}

	private void ShowRoomSizesWindow(){
		string roomSizesWindow_label_text = string.Empty;
		// The instruction text follows a fixed priority: adding a window, then adding a door, then
		// free drawing, then the default sizes prompt.
		if(links.guiManager.onAddWindow) roomSizesWindow_label_text = Translator.GetString("Нажмите на стену, в которую хотите установить окно, либо нажмите «Отменить»");
		else if(links.guiManager.onAddDoor) roomSizesWindow_label_text = Translator.GetString("Нажмите на стену, в которую хотите установить дверь, либо нажмите «Отменить»");
		else if(links.guiManager.onDrawRoom) roomSizesWindow_label_text = Translator.GetString("Нарисуйте планировку. Нажимайте справа, чтобы установить точку планировки. Точки можно перетаскивать. «Выравнивание точек» позволяет строить прямые углы. Размеры стен изменяются перетаскиванием точек, отступы окон и дверей — изменением значений в полях ввода");
		else roomSizesWindow_label_text = Translator.GetString("Введите размеры стен и двери, установите окна");
		// Controls are disabled while any item-size or warning dialog is open. The saved state is
		// restored only after the group ends, so the dialogs drawn afterwards stay interactive.
		GUIState guistate = links.guiManager.DisableGUI(links.guiManager.onShowItemSizesWindow ||
		                                                links.guiManager.onShowBadSizeWindowWarningWindow_window ||
		                                                links.guiManager.onShowExistsOneWindowWarningWindow_window ||
		                                                links.guiManager.onShowExistsOneDoorWarningWindow_window ||
		                                                links.guiManager.onShowBadSizeDoorWarningWindow_door ||
		                                                links.guiManager.onShowExistsOneWindowWarningWindow_door ||
		                                                links.guiManager.onShowExistsOneDoorWarningWindow_door ||
		                                                links.guiManager.onShowRoomSelfIntersectWarningWindow);
		if(!links.guiManager.onShowWaitWindow) links.guiManager.FadeGUI();

		// The window fills the screen except for a 100 px margin left and right and a 20 px margin
		// top and bottom.
		float roomSizesWindow_width = Screen.width - 200;
		float roomSizesWindow_height = Screen.height - 40;
		roomSizesWindow_rect = new Rect(Screen.width / 2 - roomSizesWindow_width / 2, Screen.height / 2 - roomSizesWindow_height / 2, roomSizesWindow_width, roomSizesWindow_height);
		links.guiManager.rectRoomSizesWindow = roomSizesWindow_rect;

		// True only while drawing, with at least two points and before the room is built. It shows
		// the remove-last-point button and shifts the align button below it.
		bool showDataConfirmation = links.guiManager.onDrawRoom && links.roomCreator.roomPoints.Count > 1 && !links.roomCreator.roomCreated;

		// Drawing mode needs a taller label for its longer instruction.
		float mainLabel_height = links.guiManager.onDrawRoom ? 65 : 25;
		Rect label_01_rect = new Rect(50, 20, roomSizesWindow_rect.width - 70, mainLabel_height);

		float block_height = 65;
		// In the terminal version each block is 1.5 times taller, 97.5 px instead of 65.
		if(links.settingsManager.isQuavirixTerminalVersion) block_height *= 1.5f;
		Rect block_01_rect = new Rect(50, label_01_rect.yMax + 20, 190, block_height);
		Rect block_02_rect = new Rect(block_01_rect.xMin, block_01_rect.yMax + 20, block_01_rect.width, block_01_rect.height);
		Rect block_03_rect = new Rect(block_01_rect.xMin, block_02_rect.yMax + 20, block_01_rect.width, block_01_rect.height);
		// In drawing mode only the ceiling-height block is shown, so the button column starts
		// under the first block instead of the third.
		Rect addWindow_rect = new Rect(block_03_rect.xMin, links.guiManager.onDrawRoom ? block_01_rect.yMax + 15 : block_03_rect.yMax + 15, block_01_rect.width, 30);
		Rect removeAllWindows_rect = new Rect(addWindow_rect.xMin, addWindow_rect.yMax + 2, addWindow_rect.width, addWindow_rect.height);
		Rect addDoor_rect = new Rect(addWindow_rect.xMin, removeAllWindows_rect.yMax + 2, addWindow_rect.width, addWindow_rect.height);
		Rect removeAllDoors_rect = new Rect(addWindow_rect.xMin, addDoor_rect.yMax + 2, addWindow_rect.width, addWindow_rect.height);
		Rect removeLastPoint_rect = new Rect(addWindow_rect.xMin, removeAllDoors_rect.yMax + 2, addWindow_rect.width, addWindow_rect.height);
		// When the remove-last-point button is hidden, the align button takes its slot (same yMin)
		// instead of leaving a gap.
		Rect drawRoom_alignPoints_rect = new Rect(addWindow_rect.xMin, showDataConfirmation ? removeLastPoint_rect.yMax + 2 : removeLastPoint_rect.yMin, addWindow_rect.width, addWindow_rect.height);

		Rect banner_rect = new Rect(addWindow_rect.xMin, label_01_rect.yMax + 20, addWindow_rect.width, mainButton_height);
		Rect okButton_rect = new Rect(roomSizesWindow_rect.width - mainButton_width - 5, roomSizesWindow_rect.height - mainButton_height - 5, mainButton_width, mainButton_height);
		Rect resetButton_rect = new Rect(okButton_rect.xMin - mainButton_width - 2, okButton_rect.yMin, okButton_rect.width, okButton_rect.height);

		float cameraArea_yMin = label_01_rect.yMax + 10;
		// The preview sits right of the left column with 20 px margins, and its height works out
		// to okButton_rect.yMin - cameraArea_yMin - 10, so it ends 10 px above the bottom button
		// row.
		cameraArea_rect = new Rect(block_01_rect.xMax + 20, cameraArea_yMin, roomSizesWindow_rect.width - block_01_rect.xMax - 40, roomSizesWindow_rect.height - cameraArea_yMin - (roomSizesWindow_rect.height - okButton_rect.yMin) - 10);

		Rect zoomIn_rect = new Rect(cameraArea_rect.xMax - 32 - 2, cameraArea_rect.yMin + 2, 32, 32);
		Rect zoomOut_rect = new Rect(zoomIn_rect.xMin, zoomIn_rect.yMax + 1, zoomIn_rect.width, zoomIn_rect.height);
		// The zoom panel rect is shifted by the window origin into screen space and spans both
		// zoom buttons (32 + 1 + 32 = 65 px tall).
		links.guiManager.rectDrawRoomZoomPanel = new Rect(roomSizesWindow_rect.xMin + zoomIn_rect.xMin,
		                                                  roomSizesWindow_rect.yMin + zoomIn_rect.yMin,
		                                                  zoomIn_rect.width,
		                                                  (zoomOut_rect.yMax - zoomIn_rect.yMin));

		GUI.BeginGroup(roomSizesWindow_rect, string.Empty, styles.window);
		// The render texture is created lazily when missing or lost, but not while creation is
		// disabled or the preview area has zero width. The camera view and visual sizes are
		// refreshed right after, so the new texture matches.
		if(links.guiManager.roomRT == null || !links.guiManager.roomRT.IsCreated()){
			if(!links.guiManager.disableCreateRT && cameraArea_rect.width != 0){
				links.general.CreateRenderTexture(ref links.guiManager.roomRT, links.cameraManager.camera_in, cameraArea_rect);
				links.cameraManager.UpdateCameraView(true);
				links.cameraManager.UpdateAllVisualSizes(true);
			}
		}

		// While placing a window or door, only the prompt, the live preview and a cancel button
		// are shown.
		if(links.guiManager.onAddWindow){
			GUI.Box(label_01_rect, roomSizesWindow_label_text, styles.label_02);
			if(links.guiManager.roomRT) GUI.DrawTexture(cameraArea_rect, links.guiManager.roomRT, ScaleMode.ScaleToFit);
			if(GUI.Button(banner_rect, Translator.GetString("Отменить"), styles.standartBlueButton_02)) links.guiManager.CancelAddWindow();
		}else if(links.guiManager.onAddDoor){
			GUI.Box(label_01_rect, roomSizesWindow_label_text, styles.label_02);
			if(links.guiManager.roomRT) GUI.DrawTexture(cameraArea_rect, links.guiManager.roomRT, ScaleMode.ScaleToFit);
			if(GUI.Button(banner_rect, Translator.GetString("Отменить"), styles.standartBlueButton_02)) links.guiManager.CancelAddDoor();
		}else{
			GUI.Box(label_01_rect, roomSizesWindow_label_text, styles.label_02);

			// Indices 0–2 select the roomSizes entry and the rectsRoomSizesFields slot for each
			// block; door height and width are hidden in drawing mode.
			ShowRoomSizesBlock(block_01_rect, Translator.GetString("Высота потолка"), 0);
			if(!links.guiManager.onDrawRoom) ShowRoomSizesBlock(block_02_rect, Translator.GetString("Высота двери"), 1);
			if(!links.guiManager.onDrawRoom) ShowRoomSizesBlock(block_03_rect, Translator.GetString("Ширина двери"), 2);

			// Window and door buttons stay disabled until a room exists; guistate2 is restored
			// right after them, so later buttons are unaffected.
			GUIState guistate2 = links.guiManager.DisableGUI(!links.roomCreator.roomCreated);
				if(GUI.Button(addWindow_rect, Translator.GetString("Добавить окно"), styles.standartBlueButton_02)){
					links.guiManager.OpenCloseItemSizesWindow(true, links.roomCreator.roomItems[9]);
				}
				if(GUI.Button(removeAllWindows_rect, Translator.GetString("Удалить все окна"), styles.standartBlueButton_02)){
					links.roomCreator.ClearWindows();
					links.general.UpdateSizes();
				}
				if(GUI.Button(addDoor_rect, Translator.GetString("Добавить дверь"), styles.standartBlueButton_02)){
					links.guiManager.OpenCloseItemSizesWindow(true, links.roomCreator.roomItems[10]);
				}
				if(GUI.Button(removeAllDoors_rect, Translator.GetString("Удалить все двери"), styles.standartBlueButton_02)){
					links.roomCreator.ClearDoors();
					links.general.UpdateSizes();
				}
				// When disabled, one fade covers the four stacked buttons: 4 × 30 px plus 3 × 2 px
				// gaps, 126 px in all.
				if(!GUI.enabled) links.guiManager.FadeGUI(new Rect(addWindow_rect.xMin, addWindow_rect.yMin, addWindow_rect.width, removeAllDoors_rect.yMax - addWindow_rect.yMin));
			links.guiManager.EnableGUI(guistate2);
			if(showDataConfirmation){
				if(GUI.Button(removeLastPoint_rect, Translator.GetString("Убрать посл. точку"), styles.standartBlueButton_02)) links.roomCreator.RemoveLastPoint();
			}
			if(links.guiManager.onDrawRoom){
				// The orange style marks point alignment as on; each click flips the flag.
				if(GUI.Button(drawRoom_alignPoints_rect, Translator.GetString("Выравнивание точек"), links.roomCreator.allowAlignPointToPoint ? styles.standartOrangeButton_02 : styles.standartBlueButton_02)){
					links.roomCreator.allowAlignPointToPoint = !links.roomCreator.allowAlignPointToPoint;
				}
			}

			if(links.guiManager.roomRT) GUI.DrawTexture(cameraArea_rect, links.guiManager.roomRT, ScaleMode.ScaleToFit);
			// Zoom is offered only while drawing with no placement or item-size window active.
			// RepeatButton fires on every pass while held, so zoom continues as long as the button
			// is pressed.
			if(links.guiManager.onDrawRoom && !links.guiManager.onAddDoor && !links.guiManager.onAddWindow && !links.guiManager.onShowItemSizesWindow){
				if(GUI.RepeatButton(zoomIn_rect, string.Empty, styles.cameraControlZoomOut)) links.cameraManager.ZoomCamera(1, links.cameraManager.camera_in);
				if(GUI.RepeatButton(zoomOut_rect, string.Empty, styles.cameraControlZoomIn)) links.cameraManager.ZoomCamera(-1, links.cameraManager.camera_in);
			}

			// Resetting the room alone would leave stale text in the fields, so both text caches
			// are reset too.
			if(GUI.Button(resetButton_rect, Translator.GetString("Сбросить"), styles.standartBlueButton_02)){
				links.roomCreator.ResetRoom();
				ResetTextfields_roomSizes();
				ResetTextfields_wallSizes();
			}
			// If no room has been built yet, drawing mode is ended and a preset room is created
			// before the window closes, so closing always leaves a room in place.
			if(GUI.Button(okButton_rect, Translator.GetString("Сохранить и закрыть"), styles.standartOrangeButton_02)){
				if(!links.roomCreator.roomCreated){
					links.guiManager.onDrawRoom = false;
					links.roomCreator.CreateStandartRoom(links.roomCreator.standartRooms[9]);
				}
				links.guiManager.OpenCloseRoomSizesWindow(false);
			}
		}
		GUI.EndGroup();
		
		// Sizes are drawn after the group ends and are skipped while placing a window or door.
		if(!links.guiManager.onAddWindow && !links.guiManager.onAddDoor) links.guiManager.ShowSizes();


		// Restores the state saved before the window, so the dialogs below are drawn enabled.
		links.guiManager.EnableGUI(guistate);
		if(links.guiManager.onShowItemSizesWindow) ShowItemSizesWindow();
		if(links.guiManager.onShowBadSizeWindowWarningWindow_window ||
		   links.guiManager.onShowExistsOneWindowWarningWindow_window ||
		   links.guiManager.onShowExistsOneDoorWarningWindow_window ||
		   links.guiManager.onShowBadSizeDoorWarningWindow_door ||
		   links.guiManager.onShowExistsOneWindowWarningWindow_door ||
		   links.guiManager.onShowExistsOneDoorWarningWindow_door ||
		   links.guiManager.onShowRoomSelfIntersectWarningWindow ||
		   links.guiManager.onShowRoomSelfIntersectWarningWindow)
		{
			// Each warning flag is checked on its own, so several dialogs can be drawn in the same
			// pass.
			if(links.guiManager.onShowBadSizeWindowWarningWindow_window) links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.BadSizeWindowWarning_window);
			if(links.guiManager.onShowExistsOneWindowWarningWindow_window) links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.ExistsOneWindowWarning_window);
			if(links.guiManager.onShowExistsOneDoorWarningWindow_window) links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.ExistsOneDoorWarning_window);
			if(links.guiManager.onShowBadSizeDoorWarningWindow_door) links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.BadSizeDoorWarning_door);
			if(links.guiManager.onShowExistsOneWindowWarningWindow_door) links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.ExistsOneWindowWarning_door);
			if(links.guiManager.onShowExistsOneDoorWarningWindow_door) links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.ExistsOneDoorWarning_door);
			if(links.guiManager.onShowRoomSelfIntersectWarningWindow) links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.RoomSelfIntersectWarning);
		}
	}

	/// <summary>
	/// Draws one labelled size field with decrement and increment arrows.
	/// links.guiManager.roomSizes[_index] holds the stored size as a string in centimetres; the
	/// field shows it converted with UnitsManager and writes it back in centimetres on commit. It
	/// must run inside ShowRoomSizesWindow's group, after roomSizesWindow_rect is set for this
	/// pass.
	/// </summary>
	private void ShowRoomSizesBlock(Rect _rectBlock, string _text, int _index){
		GUI.BeginGroup(_rectBlock, string.Empty);
		Rect label_01_rect = new Rect(0, 5, 120, 25);
		float textFieldHeight = 33;
		float textFieldWidth = 33;
		float textFieldArrowsWidth = 14;
		if(links.settingsManager.isQuavirixTerminalVersion){
			textFieldHeight *= 1;
			textFieldWidth *= 2;
			textFieldArrowsWidth *= 2;
		}
		Rect textField_left_button_rect = new Rect(label_01_rect.xMin, label_01_rect.yMax, textFieldArrowsWidth, textFieldWidth);
		Rect textField_rect = new Rect(textField_left_button_rect.xMax, textField_left_button_rect.yMin + textField_left_button_rect.height / 2 - textFieldHeight / 2, 130, textFieldHeight);
		Rect textField_right_button_rect = new Rect(textField_rect.xMax, textField_left_button_rect.yMin, textFieldArrowsWidth, textFieldWidth);
		Rect label_02_rect = new Rect(textField_right_button_rect.xMax + 5, textField_left_button_rect.yMin + 6, 25, textFieldHeight);
		// The field's screen rect is the window origin plus the block origin plus the field
		// offset, stored per index on links.guiManager.
		links.guiManager.rectsRoomSizesFields[_index] = new Rect(roomSizesWindow_rect.xMin + _rectBlock.xMin + textField_rect.xMin, roomSizesWindow_rect.yMin + _rectBlock.yMin + textField_rect.yMin, textField_rect.width, textField_rect.height);

		GUI.Label(label_01_rect, _text, styles.label_01);

		bool releaseResult = false;
		string textFieldValue = string.Empty;
		// In the terminal version the display text is rebuilt from the stored size on every pass.
		// Otherwise it is rebuilt only when flagged, so partly typed text survives between passes.
		if(links.settingsManager.isQuavirixTerminalVersion || textfieldvalue_roomsizes_needReset[_index]){
			float convert_roomSizeFloat = UnitsManager.GetLength_from_cm(Tools.TrimStringToFloat_float(links.guiManager.roomSizes[_index]), Units.inch);
			textFieldValue = UnitsManager.GetStringFromFloat(convert_roomSizeFloat, 0, 2, 32);
			textfieldvalue_roomsizes[_index] = textFieldValue;
			textfieldvalue_roomsizes_needReset[_index] = false;
		}
		// In the terminal version the field is a button that opens an on-screen keyboard keyed
		// "roomSize_" + _index and positioned from the field's world rect. The check call writes
		// the edited text back into the cache, and a closed keyboard counts as a commit.
		if(links.settingsManager.isQuavirixTerminalVersion){
			bool closed = false;
			if(GUI.Button(textField_rect, textfieldvalue_roomsizes[_index], styles.textField)){
				Rect virtualKeyboard_parentRect = roomSizesWindow_rect;
				Rect virtualKeyboard_parentRect2 = _rectBlock;
				Rect virtualKeyboard_parentRect3 = textField_rect;
				Rect virtualKeyboard_rect = GetWorldRect(new Rect[]{virtualKeyboard_parentRect, virtualKeyboard_parentRect2}, virtualKeyboard_parentRect3);
				this.virtualKeyboard_parentRect = virtualKeyboard_rect;
				links.guiManagerGeneral.OpenTouchScreenKeyboard("roomSize_" + _index, textfieldvalue_roomsizes[_index], UnitsManager.ChangeUnitsBetween(Units.cm, Units.inch), 1, false, false, false, false, string.Empty, "размер");
			}
			closed = links.guiManagerGeneral.CheckTouchScreenKeyboard("roomSize_" + _index, ref textfieldvalue_roomsizes[_index], false);
			if(closed) releaseResult = true;
		}else{
			textfieldvalue_roomsizes[_index] = GUI.TextField(textField_rect, textfieldvalue_roomsizes[_index], styles.textField);
			Rect textfield_rect = GetWorldRect(new Rect[]{roomSizesWindow_rect, _rectBlock}, textField_rect);
			// On desktop, a mouse press outside the field commits it. The field rect is converted
			// with GetWorldRect so it is tested in the same space as eventMousePosition.
			if(eventType == EventType.MouseDown && !textfield_rect.Contains(eventMousePosition)) releaseResult = true;
		}
		// The typed value is converted back to centimetres and compared with the stored size using
		// Tools.Apr and a 0.5 tolerance, so no update or wall deselection happens unless Apr
		// reports a difference.
		if(releaseResult && !Tools.Apr(UnitsManager.GetLength_from_inch(Tools.TrimStringToFloat_float(textfieldvalue_roomsizes[_index]), Units.cm), Tools.TrimStringToFloat_float(links.guiManager.roomSizes[_index]), 0.5f)){
			links.guiManager.roomSizes[_index] = UnitsManager.GetLength_from_inch(Tools.TrimStringToFloat_float(textfieldvalue_roomsizes[_index]), Units.cm).ToString(SettingsManager.measurementSystemFormatToString);
			links.guiManager.ApplyRoomSizes(_index);
			links.roomCreator.SelectWallSize(null);
			// Flags the field so the next pass shows the newly stored size in its formatted form.
			textfieldvalue_roomsizes_needReset[_index] = true;
		}
		// RepeatButton calls IncreaseRoomSize on every pass while held, -1 on the left arrow and
		// +1 on the right.
		if(GUI.RepeatButton(textField_left_button_rect, string.Empty, styles.textFieldArrowLeft_01)) links.guiManager.IncreaseRoomSize(_index, -1);
		if(GUI.RepeatButton(textField_right_button_rect, string.Empty, styles.textFieldArrowRight_01)) links.guiManager.IncreaseRoomSize(_index, 1);
		GUI.Label(label_02_rect, UnitsManager.ChangeUnitsBetween(Units.cm, Units.inch), styles.label_01);

		GUI.EndGroup();
	}
}
