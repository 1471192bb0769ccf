/*
 * Draws four immediate-mode GUI panels for tiling a room: a millimetre stepper for one kitchen
 * hollow size, the wall-layout editing window, the grout ("intervals") settings window and a
 * custom grout-colour picker. Each method runs on every GUI pass and reads and writes shared model
 * state through links.roomCreator, links.layouter, links.general and links.guiManager. Editable
 * numbers use one pattern: a string buffer per field, a needReset flag that reloads the buffer
 * from the model, and a commit when a mouse-down lands outside the field. The windows wrap their
 * drawing in GUI.BeginGroup/EndGroup, and two of them also in DisableGUI/EnableGUI. While the
 * custom-colour flag is set, ShowSetIntervalsWindow draws the colour picker in place of its own
 * window.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using TouchScript.Gestures;

public partial class GUIManagerOnline : MonoBehaviour
{
	/// <summary>
	/// Draws one labelled stepper for links.roomCreator.hollowSize[_index], a millimetre value
	/// stored as a string. _index selects the entry in hollowSize and in both per-field arrays
	/// (text buffer and reset flag), so it must be valid for all three. The field is drawn in group
	/// coordinates, and the commit test needs its screen rect, which is why itemSizesWindow_rect is
	/// passed to GetWorldRect below.
	/// </summary>
	void ShowHollowSizesBlock_kitchen(Rect _rectBlock, string _text, int _index)
	{
		// Every rect that follows is relative to _rectBlock's top-left corner until EndGroup.
		GUI.BeginGroup(_rectBlock, string.Empty);

		#region rects

		// Controls sit left to right: label 150, left arrow 14, field 120, right arrow 14, then a
		// 5 px gap before the units label at x = 303.
		Rect labelRect = new Rect(0, 2, 150, _rectBlock.height);
		Rect textfieldArrowLeftRect = new Rect(labelRect.xMax, 0, 14, _rectBlock.height);
		Rect textfieldRect = new Rect(textfieldArrowLeftRect.xMax, 0, 120, _rectBlock.height);
		Rect textfieldArrowRightRect = new Rect(textfieldRect.xMax, 0, 14, _rectBlock.height);
		Rect unitsStringLabelRect = new Rect(textfieldArrowRightRect.xMax + 5, 5, 25, _rectBlock.height);

		#endregion

		GUI.Box(labelRect, _text, styles.label_01);

		// The buffer is reloaded from the model only when this flag is set, so typing is not
		// overwritten on later passes. The flag is cleared right after so the reload happens once.
		if(textfieldvalue_hollowsizes_kitchen_needReset[_index])
		{
			string valueStr = links.roomCreator.hollowSize[_index];
			textfieldvalue_hollowsizes_kitchen[_index] = valueStr;

			textfieldvalue_hollowsizes_kitchen_needReset[_index] = false;
		}

		// TextField only changes the string buffer; the model is written by the commit check below
		// or by the arrow buttons.
		textfieldvalue_hollowsizes_kitchen[_index] = GUI.TextField(textfieldRect, textfieldvalue_hollowsizes_kitchen[_index], styles.textField);

		// Turns the field's group-local rect into the same space as eventMousePosition by passing
		// the enclosing window and block rects.
		Rect boxRect = GetWorldRect(new Rect[]{itemSizesWindow_rect, _rectBlock}, textfieldRect);

		#region Apply value to field

		// A commit needs a mouse-down outside the field and the parsed buffer not matching the
		// stored value under Tools.Apr with a tolerance of 0.5. If the text still matches the
		// model, nothing is written.
		if(eventType == EventType.MouseDown && !boxRect.Contains(eventMousePosition) 
			&& !Tools.Apr(Tools.TrimStringToFloat_float(textfieldvalue_hollowsizes_kitchen[_index]), Tools.TrimStringToFloat_float(links.roomCreator.hollowSize[_index]), 0.5f))
		{
			links.roomCreator.hollowSize[_index] = textfieldvalue_hollowsizes_kitchen[_index];
		}

		#endregion

		// RepeatButton fires on every pass while it is held. The check against
		// lastTimeIncreaseRoomSize limits steps to one per intervalIncreaseRoomSize seconds, and
		// because that timestamp lives on links.guiManager, any other control that uses it shares
		// the same limit.
		if(GUI.RepeatButton(textfieldArrowLeftRect, string.Empty, styles.textFieldArrowLeft_01) && Time.realtimeSinceStartup - links.guiManager.lastTimeIncreaseRoomSize > links.guiManager.intervalIncreaseRoomSize)
		{
			// Steps the stored value, not the buffer: a stored "120" becomes 119 and is written
			// back as "119" through float.ToString.
			float hollowSize_mm = Tools.TrimStringToFloat_float(links.roomCreator.hollowSize[_index]);
			hollowSize_mm -= 1;
			links.roomCreator.hollowSize[_index] = hollowSize_mm.ToString();

			links.guiManager.lastTimeIncreaseRoomSize = Time.realtimeSinceStartup;

			// Called after each step; the buffer only picks up the new stored value once its
			// needReset flag is set.
			ResetTextfields_hollowSizes();
		}

		if(GUI.RepeatButton(textfieldArrowRightRect, string.Empty, styles.textFieldArrowRight_01) && Time.realtimeSinceStartup - links.guiManager.lastTimeIncreaseRoomSize > links.guiManager.intervalIncreaseRoomSize)
		{
			float hollowSize_mm = Tools.TrimStringToFloat_float(links.roomCreator.hollowSize[_index]);
			hollowSize_mm += 1;
			links.roomCreator.hollowSize[_index] = hollowSize_mm.ToString();

			links.guiManager.lastTimeIncreaseRoomSize = Time.realtimeSinceStartup;

			ResetTextfields_hollowSizes();
		}

		// The unit label is always millimetres, whatever the other windows display.
		GUI.Box(unitsStringLabelRect, UnitsManager.GetUnitStringByEnum(Units.mm), styles.label_01);

		GUI.EndGroup();
	}

	/// <summary>
	/// Draws the modal wall editor: a render-texture view from camera_wall, tile offset and
	/// rotation steppers, zoom buttons, and the choice between all walls and one wall for vertical
	/// offset. The window rect and camera area are written to links.guiManager each pass, so other
	/// code reading them sees the latest layout.
	/// </summary>
	void ShowEditWallLayoutWindow()
	{
		#region GuiFade

		// The fade is skipped while the wait window is up.
		if(!links.guiManager.onShowWaitWindow)
		{
			links.guiManager.FadeGUI();
		}

		#endregion

		ShowLeftPanel();

		if(links.guiManager.onShowLearntips)
		{
			ShowLearnTips();
		}

		// Controls are disabled while any of the listed overlay windows is open. The returned
		// state is handed back to EnableGUI at the end of the method, so every exit path must
		// reach that call.
		GUIState openedGuiState = links.guiManager.DisableGUI(links.guiManager.onShowRenderWindow || links.guiManager.onShowChangeBorderReplaceModeWindow
		 || links.guiManager.onShowChangeBorderLayoutModeWindow || links.guiManager.onShowChangeBorderWallsCountWindow || links.guiManager.onShowChangeRemoveBorderWallsCountWindow
		 || links.guiManager.onShowChangeReplaceBorderWallsCountWindow || links.guiManager.onShowOverDecorWindow || links.guiManager.onShowEstrellaWindow
		 || links.guiManager.onShowMoveRowWindow || links.guiManager.onShowBadSizeTileReplaceWarningWindow || links.guiManager.onShowPannoTilesDeficit || links.guiManager.onShowBadSizePanno);

		// Size: 350 px narrower than the screen and 10 px shorter, capped at 1000×700. On
		// 1920×1080 this gives 1000×700 at x = 460, y = 190.
		float width = Screen.width - 350;
		float height = Screen.height - 10;

		width = Mathf.Clamp(width, 1, 1000);
		height = Mathf.Clamp(height, 1, 700);

		#region rects

		Rect win1_rect = new Rect(Screen.width / 2f - width / 2, Screen.height / 2f - height / 2, width, height);

		// If the centred window would overlap the collection panel, it is moved to 10 px right of
		// the panel and keeps its width.
		if(win1_rect.xMin < collectionPanel_rect.xMax)
		{
			win1_rect.xMin = collectionPanel_rect.xMax + 10;
			win1_rect.xMax = win1_rect.xMin + width;
		}

		// Stored on links.guiManager so that code outside this method can read the window's
		// current rect.
		links.guiManager.editWallLayoutWindow_rect = win1_rect;

		GUI.BeginGroup(win1_rect, string.Empty, styles.window);

		Rect briefRect = new Rect(50, 20, 350, briefs_height);

		Rect button1Rect = new Rect(win1_rect.width - mainButton_width - 5, win1_rect.height - mainButton_height - 5, mainButton_width, mainButton_height);

		// The camera view takes the window width minus 280 px, which leaves room for the control
		// column on the right. With a 1000 px window it spans x 10–730.
		links.guiManager.cameraWallArea_rect = new Rect(10, briefRect.yMax + 10, (win1_rect.width - 280), win1_rect.height - briefRect.yMax - 46);

		// The render texture is created lazily, and only when creation isn't disabled and the
		// camera area has width. If it stays missing, DrawTexture below still gets a null texture.
		if(links.guiManager.roomRT == null || !links.guiManager.roomRT.IsCreated())
		{
			if(!links.guiManager.disableCreateRT && links.guiManager.cameraWallArea_rect.width != 0)
			{
				links.general.CreateRenderTexture(ref links.guiManager.roomRT, links.cameraManager.camera_wall, links.guiManager.cameraWallArea_rect);
			}
		}

		// The right column starts 40 px past the camera area. The four offset arrows form a cross
		// around a 71 px square, with rotation and zoom controls stacked under it.
		Rect offsetTileRect = new Rect(links.guiManager.cameraWallArea_rect.xMax + 40, links.guiManager.cameraWallArea_rect.yMin, 200, 30);
		Rect offsetTileArrowLeftRect = new Rect(offsetTileRect.xMin, offsetTileRect.yMax + 27, 27, 71);
		Rect offsetTileArrowDownRect = new Rect(offsetTileArrowLeftRect.xMax, offsetTileArrowLeftRect.yMax, 71, 27);
		Rect offsetTileArrowRightRect = new Rect(offsetTileArrowDownRect.xMax, offsetTileArrowLeftRect.yMin, 27, 71);
		Rect offsetTileArrowUpRect = new Rect(offsetTileArrowDownRect.xMin, offsetTileRect.yMax, 71, 27);

		Rect tileRotationRect = new Rect(offsetTileRect.xMin, offsetTileArrowDownRect.yMax + 20, 200, 30);
		Rect tileRotationArrowLeftRect = new Rect(tileRotationRect.xMin, tileRotationRect.yMax, 34, 35);
		Rect tileRotationLabelRect = new Rect(tileRotationArrowLeftRect.xMax, tileRotationArrowLeftRect.yMin, 90, 32);
		Rect tileRotationArrowRightRect = new Rect(tileRotationLabelRect.xMax, tileRotationLabelRect.yMin, 34, 35);

		Rect zoomCameraArrowMinusRect = new Rect(tileRotationArrowLeftRect.xMin, tileRotationArrowLeftRect.yMax + 20, 32, 36);
		Rect zoomCameraArrowPlustRect = new Rect(zoomCameraArrowMinusRect.xMax + 2, zoomCameraArrowMinusRect.yMin, 32, 36);

		Rect applyOffsetVerticalLabelRect = new Rect(links.guiManager.cameraWallArea_rect.xMax + 10, zoomCameraArrowMinusRect.yMax + 30, 190, 40);
		Rect applyOffsetVertical_forAllWallsToggleRect = new Rect(applyOffsetVerticalLabelRect.xMax, applyOffsetVerticalLabelRect.yMin, 40, 40);
		Rect applyOffsetVertical_forOneWallLabelRect = new Rect(applyOffsetVerticalLabelRect.xMin, applyOffsetVertical_forAllWallsToggleRect.yMax + 10, applyOffsetVerticalLabelRect.width, applyOffsetVerticalLabelRect.height);
		Rect applyOffsetVertical_forOneWallToggleRect = new Rect(applyOffsetVertical_forAllWallsToggleRect.xMin, applyOffsetVertical_forOneWallLabelRect.yMin - 5, 
		applyOffsetVertical_forAllWallsToggleRect.width, applyOffsetVertical_forAllWallsToggleRect.height);

		#endregion

		#region ShowGUIElements

		GUI.Label(offsetTileRect, Translator.GetString("Смещение плиток"), styles.label_01);

		GUI.Label(tileRotationRect, Translator.GetString("Поворот плиток"), styles.label_01);

		// Horizontal offset always moves only the selected wall, one unit per pass while the
		// button is held, with no time limit.
		if(GUI.RepeatButton(offsetTileArrowLeftRect, string.Empty, styles.intervalsArrowLeft))
		{
			links.layouter.MoveAllTiles(new Vector2(-1, 0), links.layouter.selectedWall, true);
		}

		if(GUI.RepeatButton(offsetTileArrowRightRect, string.Empty, styles.intervalsArrowRight))
		{
			links.layouter.MoveAllTiles(new Vector2(1, 0), links.layouter.selectedWall, true);
		}

		if(GUI.RepeatButton(offsetTileArrowDownRect, string.Empty, styles.intervalsArrowDown))
		{
			// Vertical offset applies to the selected wall only, unless the selection is a wall
			// (not the floor) and applyForAllWalls_moveTiles is set. In that case every wall from
			// GetWalls(WallsPlusMini) is moved.
			List<Wall> walls = new List<Wall>();

			if(links.layouter.selectedWall.isFloor)
			{
				walls.Add(links.layouter.selectedWall);
			}
			else
			{
				if(links.layouter.applyForAllWalls_moveTiles && !links.layouter.selectedWall.isFloor)
				{
					walls.AddRange(links.roomCreator.GetWalls(GetWallsMode.WallsPlusMini));
				}
				else
				{
					walls.Add(links.layouter.selectedWall);
				}
			}	

			foreach(Wall w in walls)
			{
				links.layouter.MoveAllTiles(new Vector2(0, -1), w, true);
			}
		}

		if(GUI.RepeatButton(offsetTileArrowUpRect, string.Empty, styles.intervalsArrowUp))
		{
			List<Wall> walls = new List<Wall>();

			if(links.layouter.selectedWall.isFloor)
			{
				walls.Add(links.layouter.selectedWall);
			}
			else
			{
				if(links.layouter.applyForAllWalls_moveTiles && !links.layouter.selectedWall.isFloor)
				{
					walls.AddRange(links.roomCreator.GetWalls(GetWallsMode.WallsPlusMini));
				}
				else
				{
					walls.Add(links.layouter.selectedWall);
				}
			}	

			foreach(Wall w in walls)
			{
				links.layouter.MoveAllTiles(new Vector2(0, 1), w, true);
			}
		}

		// Maps tilesRootCurrentAngle to a signed value for display. Floor: 300 → -60 and 30 → 30.
		// Wall: 300 → 60 and 30 → -30. Any angle outside (0, 90] and [270, 360), including exactly
		// 0, shows as 0.
		float windowCurrentRotationAngle = 0;

		if(links.layouter.selectedWall.isFloor)
		{
			if(Tools.Less_01(links.layouter.selectedWall.tilesRootCurrentAngle, 360) && Tools.MoreEqual_01(links.layouter.selectedWall.tilesRootCurrentAngle, 270))
			{
				windowCurrentRotationAngle = links.layouter.selectedWall.tilesRootCurrentAngle - 360;
			}
			else if(Tools.More_01(links.layouter.selectedWall.tilesRootCurrentAngle, 0) && Tools.LessEqual_01(links.layouter.selectedWall.tilesRootCurrentAngle, 90))
			{
				windowCurrentRotationAngle = links.layouter.selectedWall.tilesRootCurrentAngle;
			}
		}
		else
		{
			if(Tools.Less_01(links.layouter.selectedWall.tilesRootCurrentAngle, 360) && Tools.MoreEqual_01(links.layouter.selectedWall.tilesRootCurrentAngle, 270))
			{
				windowCurrentRotationAngle = (360 - links.layouter.selectedWall.tilesRootCurrentAngle);
			}
			else if(Tools.More_01(links.layouter.selectedWall.tilesRootCurrentAngle, 0) && Tools.LessEqual_01(links.layouter.selectedWall.tilesRootCurrentAngle, 90))
			{
				windowCurrentRotationAngle = links.layouter.selectedWall.tilesRootCurrentAngle * -1;
			}
		}

		// Each accepted press turns the tile root by ±5. A press is blocked when the displayed
		// angle matches ±90 under Tools.Apr_01, or when fewer than intervalPressRotateGridButton
		// seconds have passed since the last rotation.
		if(GUI.RepeatButton(tileRotationArrowLeftRect, string.Empty, styles.intervalsRotateLeft) && !Tools.Apr_01(windowCurrentRotationAngle, (-90)) 
		&& Time.realtimeSinceStartup - lastTimePressRotateGridButton > intervalPressRotateGridButton)
		{
			links.layouter.RotateTilesRoot(links.layouter.selectedWall, 5);

			lastTimePressRotateGridButton = Time.realtimeSinceStartup;
		}

		if(GUI.RepeatButton(tileRotationArrowRightRect, string.Empty, styles.intervalsRotateRight) && !Tools.Apr_01(windowCurrentRotationAngle, 90) 
		&& Time.realtimeSinceStartup - lastTimePressRotateGridButton > intervalPressRotateGridButton)
		{
			links.layouter.RotateTilesRoot(links.layouter.selectedWall, -5);

			lastTimePressRotateGridButton = Time.realtimeSinceStartup;
		}

		GUI.Label(tileRotationLabelRect, windowCurrentRotationAngle.ToString("f0") + "°", styles.textField);

		// ScaleToFit keeps the camera image's aspect ratio inside the camera area.
		GUI.DrawTexture(links.guiManager.cameraWallArea_rect, links.guiManager.roomRT, ScaleMode.ScaleToFit);

		GUI.Box(briefRect, Translator.GetString("Редактирование стены"), styles.label_02);

		if(GUI.Button(button1Rect, Translator.GetString("Сохранить и закрыть"), styles.standartOrangeButton_02))
		{
			links.guiManager.OpenCloseEditWallLayoutWindow(false);
		}

		/////////////  zoom arrows  /////////////
		if(GUI.RepeatButton(zoomCameraArrowMinusRect, string.Empty, styles.cameraControlZoomOut))
		{		
			// Zoom-out passes +1 and zoom-in passes -1 to ZoomCamera.
			links.cameraManager.ZoomCamera(1f, links.cameraManager.camera_wall);
		}

		if(GUI.RepeatButton(zoomCameraArrowPlustRect, string.Empty, styles.cameraControlZoomIn))
		{
			links.cameraManager.ZoomCamera(-1f, links.cameraManager.camera_wall);
		}
		//////////////////////////////////////

		if(!links.layouter.selectedWall.isFloor)
		{
			GUI.Label(applyOffsetVerticalLabelRect, Translator.GetString("Смещение по вертикали\nна всех стенах"), styles.label_01);

			if(GUI.Button(applyOffsetVertical_forAllWallsToggleRect, string.Empty, links.layouter.applyForAllWalls_moveTiles ? styles.toggle_01_on : styles.toggle_01_off))
			{
				links.layouter.applyForAllWalls_moveTiles = true;
			}

			GUI.Label(applyOffsetVertical_forOneWallLabelRect, Translator.GetString("Смещение по вертикали\nна выбранной стене"), styles.label_01);

			if(GUI.Button(applyOffsetVertical_forOneWallToggleRect, string.Empty, links.layouter.applyForAllWalls_moveTiles ? styles.toggle_01_off : styles.toggle_01_on))
			{
				links.layouter.applyForAllWalls_moveTiles = false;
			}
		}

		// Drawn after the render texture, so the scroll controls sit on top of the camera view.
		ShowCameraScrolls(links.guiManager.cameraWallArea_rect);

		#endregion

		GUI.EndGroup();

		// Restores the GUI state saved before drawing. This happens after EndGroup, unlike the
		// custom colour window.
		links.guiManager.EnableGUI(openedGuiState);
	}

	/// <summary>
	/// Draws the grout window: a grid of preset colour swatches, a custom-colour button, a width
	/// stepper shown in inches, and all-walls / selected-wall toggles. When the custom colour flag
	/// is set, the colour picker is drawn instead of all of this.
	/// </summary>
	void ShowSetIntervalsWindow()
	{
		// The early return skips the fade and this window entirely while the custom colour window
		// is open.
		if(links.guiManager.onShowIntervalsCustomColorWindow)
		{
			ShowCustomIntervalColorWindow();
			return;
		}

		#region GuiFade

		if(!links.guiManager.onShowWaitWindow)
		{
			links.guiManager.FadeGUI();
		}

		#endregion

		float win1_width = 850;

		#region rects

		// A fixed 850×640 window centred on the screen; it is not scaled by ratio.
		Rect win1_rect = new Rect(
			Screen.width / 2f - win1_width / 2,
			Screen.height / 2f - 320,
			win1_width,
			640);

		GUI.BeginGroup(win1_rect, string.Empty, styles.window);

		Rect briefRect = new Rect(120, 55, 505, briefs_height);

		// Swatches are 58 px squares 15 px apart. Index 0 starts row one at x = 67, indices 1–9
		// continue it, index 10 starts row two 34 px lower, and every later index continues row
		// two. A full row spans 67 + 10·58 + 9·15 = 782 px, inside the 850 px window.
		List<Rect> tilesIntervalButtonRects = new List<Rect>();
		for(int i = 0; i < links.layouter.tilesIntervalColors.Count; i++)
		{
			// For i == 0 the list is empty and this result is not used, since the first rect is
			// fixed.
			Rect lastRect = Tools.GetLastRect(tilesIntervalButtonRects);
			Rect curRect = new Rect();

			if(i == 0)
			{
				curRect = new Rect(67, briefRect.yMax + 34, 58, 58);
			}
			else if(i <= 9)
			{
				curRect = new Rect(lastRect.xMax + 15, lastRect.yMin, lastRect.width, lastRect.height);
			}
			else if(i == 10)
			{
				curRect = new Rect(67, lastRect.yMax + 34, 58, 58);
			}
			else
			{
				curRect = new Rect(lastRect.xMax + 15, lastRect.yMin, lastRect.width, lastRect.height);
			}

			tilesIntervalButtonRects.Add(curRect);
		}

		Rect setCustomColorSeamButtonRect = new Rect(67, Tools.GetLastRect(tilesIntervalButtonRects).yMax + 20, 200, 40);
		Rect s1Rect = new Rect(82, setCustomColorSeamButtonRect.yMax + 20, 670, 2);
		Rect line2Rect = new Rect(120, s1Rect.yMax + 20, 540, briefs_height);
		Rect intervalsWidthLabelRect = new Rect(win1_rect.width / 2 - 70, line2Rect.yMax + standartScrollbar_width, 140, 50);
		Rect intervalsWidthDecreaseRect = new Rect(intervalsWidthLabelRect.xMin - 35, intervalsWidthLabelRect.yMin, 35, intervalsWidthLabelRect.height);
		Rect intervalsWidthIncreaseRect = new Rect(intervalsWidthLabelRect.xMax, intervalsWidthLabelRect.yMin, intervalsWidthDecreaseRect.width, intervalsWidthLabelRect.height);

		Rect applyFor_allWallsLabelRect = new Rect(briefRect.xMin, intervalsWidthDecreaseRect.yMax + 30, 220, 30);
		Rect applyFor_allWallsToggle = new Rect(applyFor_allWallsLabelRect.xMax, applyFor_allWallsLabelRect.yMin - 5, 30, 30);

		Rect applyFor_selectedWallsLabelRect = new Rect(applyFor_allWallsLabelRect.xMin, applyFor_allWallsLabelRect.yMax + 5, applyFor_allWallsLabelRect.width, applyFor_allWallsLabelRect.height);
		Rect applyFor_selectedWallsToggle = new Rect(applyFor_allWallsToggle.xMin, applyFor_selectedWallsLabelRect.yMin - 5, applyFor_allWallsToggle.width, applyFor_allWallsToggle.height);

		Rect button1Rect = new Rect(win1_rect.width - mainButton_width - 5, win1_rect.height - mainButton_height - 5, mainButton_width, mainButton_height);

		#endregion

		#region ShowGUIElements

		GUI.Box(briefRect, Translator.GetString("Выберите цвет межплиточных швов"), styles.label_02);

		GUI.Box(line2Rect, Translator.GetString("Выберите ширину межплиточных швов"), styles.label_02);

		for(int i = 0; i < tilesIntervalButtonRects.Count; i++)
		{
			Color c = links.layouter.tilesIntervalColors[i];

			// tileColorIcons is indexed in parallel with tilesIntervalColors, so it needs at least
			// as many entries.
			GUI.DrawTexture(tilesIntervalButtonRects[i], links.layouter.tileColorIcons[i]);

			// An unstyled button over the icon makes the whole swatch clickable.
			if(GUI.Button(tilesIntervalButtonRects[i], string.Empty, GUIStyle.none))
			{
				links.layouter.ChangeTilesIntervalColor(c);
			}

			// A swatch gets the green frame when its colour equals the selected wall's grout
			// colour exactly. The frame extends 9 px left and right and 8 px up and down.
			if(c == links.layouter.selectedWall.tilesIntervalColor)
			{
				Rect selectedFrameRect = new Rect(tilesIntervalButtonRects[i].xMin - 9, tilesIntervalButtonRects[i].yMin - 8, tilesIntervalButtonRects[i].width + 18, tilesIntervalButtonRects[i].height + 16);

				GUI.Box(selectedFrameRect, string.Empty, styles.selectionFrame_green);
			}
		}

		if(GUI.Button(setCustomColorSeamButtonRect, Translator.GetString("Произвольный цвет"), styles.standartBlueButton_01))
		{
			links.guiManager.OpenCloseIntervalsCustomColorWindow(true);
		}

		// tilesInterval is multiplied by 1000 before being passed as a millimetre value and
		// converted to inches.
		GUI.Label(intervalsWidthLabelRect, UnitsManager.GetStringFromFloat(UnitsManager.GetLength_from_mm(links.layouter.selectedWall.tilesInterval * 1000, Units.inch), 1, 2, 32) + " " + UnitsManager.ChangeUnitsBetween(Units.mm, Units.inch), styles.textField);
		// No time limit here, so the width changes on every pass while an arrow is held.
		if(GUI.RepeatButton(intervalsWidthDecreaseRect, string.Empty, styles.textFieldArrowLeft_02))
		{
			links.layouter.IncreaseInvervalsSize(-1);
		}

		if(GUI.RepeatButton(intervalsWidthIncreaseRect, string.Empty, styles.textFieldArrowRight_02))
		{
			links.layouter.IncreaseInvervalsSize(1);
		}

		GUI.Label(applyFor_allWallsLabelRect, Translator.GetString("Применить ко всем стенам"), styles.label_01);

		// Besides setting the flag, the all-walls toggle copies the selected wall's grout colour to
		// every wall GetWalls(AllPlusMini) returns and repaints each one. The other only sets the
		// flag.
		if(GUI.Button(applyFor_allWallsToggle, string.Empty, links.layouter.applyForAllWalls_setTilesIntervals ? styles.toggle_01_on : styles.toggle_01_off))
		{
			links.layouter.applyForAllWalls_setTilesIntervals = true;

			foreach(Wall w in links.roomCreator.GetWalls(GetWallsMode.AllPlusMini))
			{
				w.tilesIntervalColor = links.layouter.selectedWall.tilesIntervalColor;
				w.SetWallColor(w.tilesIntervalColor);
			}
		}

		GUI.Label(applyFor_selectedWallsLabelRect, Translator.GetString("Применить к выбранной стене"), styles.label_01);

		// The selected-wall toggle only clears the flag; colours already copied to other walls
		// stay as they are.
		if(GUI.Button(applyFor_selectedWallsToggle, string.Empty, links.layouter.applyForAllWalls_setTilesIntervals ? styles.toggle_01_off : styles.toggle_01_on))
		{
			links.layouter.applyForAllWalls_setTilesIntervals = false;
		}

		GUI.Box(s1Rect, string.Empty, styles.horizontalSeparator);

		if(GUI.Button(button1Rect, Translator.GetString("Сохранить и закрыть"), styles.standartOrangeButton_02))
		{
			links.guiManager.OpenCloseIntervalsSettingsWindow(false);
		}
			
		#endregion

		GUI.EndGroup();
	}

	/// <summary>
	/// Draws the custom grout-colour editor. Clicking the picker texture or typing 0–255 channel
	/// values updates links.general.intervalsCustomColor. Each channel field follows the same
	/// reload/commit pattern as the hollow-size stepper.
	/// </summary>
	void ShowCustomIntervalColorWindow()
	{
		// Layout sizes scale with links.guiManager.ratio, and the window is clamped to the general
		// maximum width and height.
		float indent_01 = 55 * links.guiManager.ratio;
		float indent_02 = 20 * links.guiManager.ratio;
		float indent_03 = 30 * links.guiManager.ratio;

		float width = Mathf.Clamp(1270 * links.guiManager.ratio, 1, links.guiManagerGeneral.windows_maxWidth);
		float height = Mathf.Clamp(700 * links.guiManager.ratio, 1, links.guiManagerGeneral.windows_maxHeight);

		Rect win1_rect = new Rect(Screen.width / 2f - width / 2, Screen.height / 2f - height / 2, width, height);

		Rect titleRect = new Rect(0, 0, width, 90 * links.guiManager.ratio);
		// The picker is a fixed 300×300 and is not scaled by ratio, unlike the rest of the layout.
		Rect pickerRect = new Rect(titleRect.xMin + 30 * links.guiManager.ratio, titleRect.yMax + 100 * links.guiManager.ratio, 300, 300);
		Rect colorLabelRect = new Rect(pickerRect.xMax + 70 * links.guiManager.ratio, pickerRect.yMin, 230 * links.guiManager.ratio, 40 * links.guiManager.ratio);
		Rect colorRect = new Rect(colorLabelRect.xMax + indent_03, colorLabelRect.yMin, 40 * links.guiManager.ratio, 40 * links.guiManager.ratio);
		Rect rColorLabelRect = new Rect(colorLabelRect.xMin, colorLabelRect.yMax + indent_02, colorLabelRect.width, colorLabelRect.height);
		Rect rColorTextfieldRect = new Rect(rColorLabelRect.xMax + indent_03, rColorLabelRect.yMin, 200 * links.guiManager.ratio, colorLabelRect.height);
		Rect gColorLabelRect = new Rect(colorLabelRect.xMin, rColorTextfieldRect.yMax + indent_02, rColorLabelRect.width, colorLabelRect.height);
		Rect gColorTextfieldRect = new Rect(rColorTextfieldRect.xMin, gColorLabelRect.yMin, rColorTextfieldRect.width, rColorTextfieldRect.height);
		Rect bColorLabelRect = new Rect(colorLabelRect.xMin, gColorTextfieldRect.yMax + indent_02, rColorLabelRect.width, colorLabelRect.height);
		Rect bColorTextfieldRect = new Rect(rColorTextfieldRect.xMin, bColorLabelRect.yMin, rColorTextfieldRect.width, rColorTextfieldRect.height);
		Rect saveAndCloseButtonRect = new Rect(win1_rect.width - links.guiManagerGeneral.standartButton_width_01 - indent_01,
			win1_rect.height - links.guiManagerGeneral.standartButton_height_01 - indent_01, 
			links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);

		// Controls are disabled while the statistics window is shown. Here the state is restored
		// before EndGroup.
		GUIState openedGuiState = links.guiManager.DisableGUI(links.guiManager.onShowApplicationStatisticsWindow, links.guiManager.fadeColor_02);

		GUI.BeginGroup(win1_rect, string.Empty, styles.window);

		GUI.DrawTexture(titleRect, guitextures.window_title_background);
		links.guiManagerGeneral.ShowLabel(titleRect, Translator.GetString("Задание произвольного цвета межплиточных швов"), "434343", 50, TextAnchor.MiddleCenter);

		//Show colors picker
		if(GUI.RepeatButton(pickerRect, string.Empty, GUIStyle.none))
		{
			// Inside the group, mousePosition is already group-relative; subtracting the picker
			// origin gives a position inside the picker.
			Vector2 pixel = Event.current.mousePosition;
			pixel.x -= pickerRect.xMin;
			pixel.y -= pickerRect.yMin;

			// Scales picker pixels to texture pixels. With a 512 px wide texture in the 300 px
			// rect, a click at x = 150 samples column 256.
			float xProportion = pixel.x * ((float)links.general.colorPicker_01.width / pickerRect.width);
			float yProportion = pixel.y * ((float)links.general.colorPicker_01.height / pickerRect.height);

			// Y is flipped because GetPixel counts rows from the bottom of the texture while GUI
			// counts from the top.
			Color color = links.general.colorPicker_01.GetPixel((int)xProportion, links.general.colorPicker_01.height - (int)yProportion);

			// Transparent texels leave the current colour unchanged.
			if(color.a != 0)
			{
				links.general.intervalsCustomColor = color;
			}

			// All three channel fields reload on the next pass, whether or not the colour changed.
			textfieldvalue_intervalsCustomColor_rgb_r_needReset = true;
			textfieldvalue_intervalsCustomColor_rgb_g_needReset = true;
			textfieldvalue_intervalsCustomColor_rgb_b_needReset = true;
		}
		GUI.DrawTexture(pickerRect, links.general.colorPicker_01, ScaleMode.ScaleToFit);

		links.guiManagerGeneral.ShowLabel(colorLabelRect, Translator.GetString("Цвет") + ":", "434343", 30, TextAnchor.MiddleLeft);
		// GUI.color tints the icon with the chosen colour and is set back to white so that later
		// controls are not tinted.
		GUI.color = links.general.intervalsCustomColor;
		GUI.DrawTexture(colorRect, links.layouter.tileColorIcons[9]);
		GUI.color = Color.white;

		links.guiManagerGeneral.ShowLabel(rColorLabelRect, Translator.GetString("R (Red), 0-255") + ":", "434343", 30, TextAnchor.MiddleLeft);
		// Reloads the red buffer from the current colour, truncating the channel to an int.
		if(textfieldvalue_intervalsCustomColor_rgb_r_needReset)
		{
			int valueInt = (int)links.general.intervalsCustomColor.r;
			string valueStr = valueInt.ToString();
			textfieldvalue_intervalsCustomColor_rgb_r = valueStr;

			textfieldvalue_intervalsCustomColor_rgb_r_needReset = false;
		}
		textfieldvalue_intervalsCustomColor_rgb_r = GUI.TextField(rColorTextfieldRect, textfieldvalue_intervalsCustomColor_rgb_r, styles.textField);
		Rect boxRect = GetWorldRect(new Rect[]{win1_rect}, rColorTextfieldRect);
		// The commit fires on a mouse-down outside the red field when its parsed value does not
		// match the current channel under Tools.Apr with a tolerance of 0.5.
		if(eventType == EventType.MouseDown && !boxRect.Contains(eventMousePosition)
			&& !Tools.Apr(Tools.TrimStringToFloat_float(textfieldvalue_intervalsCustomColor_rgb_r), links.general.intervalsCustomColor.r, 0.5f))
		{
			// Input is rounded, then clamped to 0–255 before the byte cast: "12.6" gives 13 and
			// "300" gives 255.
			int tempValue = Mathf.RoundToInt(Tools.TrimStringToFloat_float(textfieldvalue_intervalsCustomColor_rgb_r));
			tempValue = Mathf.Clamp(tempValue, 0, 255);
			links.general.intervalsCustomColor.r = (byte)tempValue;

			// The reset makes the field show the stored value after the commit, so "300" is
			// redisplayed as "255".
			textfieldvalue_intervalsCustomColor_rgb_r_needReset = true;
		}

		links.guiManagerGeneral.ShowLabel(gColorLabelRect, Translator.GetString("G (Green), 0-255") + ":", "434343", 30, TextAnchor.MiddleLeft);
		if(textfieldvalue_intervalsCustomColor_rgb_g_needReset)
		{
			int valueInt = (int)links.general.intervalsCustomColor.g;
			string valueStr = valueInt.ToString();
			textfieldvalue_intervalsCustomColor_rgb_g = valueStr;

			textfieldvalue_intervalsCustomColor_rgb_g_needReset = false;
		}
		textfieldvalue_intervalsCustomColor_rgb_g = GUI.TextField(gColorTextfieldRect, textfieldvalue_intervalsCustomColor_rgb_g, styles.textField);
		// Green uses the same reload, commit and clamp steps as red.
		boxRect = GetWorldRect(new Rect[]{win1_rect}, gColorTextfieldRect);
		if(eventType == EventType.MouseDown && !boxRect.Contains(eventMousePosition)
			&& !Tools.Apr(Tools.TrimStringToFloat_float(textfieldvalue_intervalsCustomColor_rgb_g), links.general.intervalsCustomColor.g, 0.5f))
		{
			int tempValue = Mathf.RoundToInt(Tools.TrimStringToFloat_float(textfieldvalue_intervalsCustomColor_rgb_g));
			tempValue = Mathf.Clamp(tempValue, 0, 255);
			links.general.intervalsCustomColor.g = (byte)tempValue;

			textfieldvalue_intervalsCustomColor_rgb_g_needReset = true;
		}

		links.guiManagerGeneral.ShowLabel(bColorLabelRect, Translator.GetString("B (Blue), 0-255") + ":", "434343", 30, TextAnchor.MiddleLeft);
		if(textfieldvalue_intervalsCustomColor_rgb_b_needReset)
		{
			int valueInt = (int)links.general.intervalsCustomColor.b;
			string valueStr = valueInt.ToString();
			textfieldvalue_intervalsCustomColor_rgb_b = valueStr;

			textfieldvalue_intervalsCustomColor_rgb_b_needReset = false;
		}
		textfieldvalue_intervalsCustomColor_rgb_b = GUI.TextField(bColorTextfieldRect, textfieldvalue_intervalsCustomColor_rgb_b, styles.textField);
		// Blue uses the same reload, commit and clamp steps as red.
		boxRect = GetWorldRect(new Rect[]{win1_rect}, bColorTextfieldRect);
		if(eventType == EventType.MouseDown && !boxRect.Contains(eventMousePosition)
			&& !Tools.Apr(Tools.TrimStringToFloat_float(textfieldvalue_intervalsCustomColor_rgb_b), links.general.intervalsCustomColor.b, 0.5f))
		{
			int tempValue = Mathf.RoundToInt(Tools.TrimStringToFloat_float(textfieldvalue_intervalsCustomColor_rgb_b));
			tempValue = Mathf.Clamp(tempValue, 0, 255);
			links.general.intervalsCustomColor.b = (byte)tempValue;

			textfieldvalue_intervalsCustomColor_rgb_b_needReset = true;
		}

		// Closing clears the custom colour flag, so ShowSetIntervalsWindow draws its own window
		// again on the next pass.
		if(links.guiManagerGeneral.ShowButton(saveAndCloseButtonRect, Translator.GetString("Сохранить\nи закрыть"), styles.standartButton_04, "ffffff", 50, TextAnchor.MiddleCenter))
		{
			links.guiManager.OpenCloseIntervalsCustomColorWindow(false);
		}

		links.guiManager.EnableGUI(openedGuiState);

		GUI.EndGroup();
	}
}
