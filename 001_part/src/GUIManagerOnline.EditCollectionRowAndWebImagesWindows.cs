/*
 * Draws two immediate-mode GUI screens of the collection editor, and both are redrawn on every GUI
 * pass. ShowEditCollectionTableRow draws one tile's row in three column blocks: name and actions,
 * price and box data, and size editing. Edits collect in local strings during the pass, and at the
 * end of the same call they are parsed back into the TileInCollection unless
 * parser.onApplyCollections is set. Size text fields keep their own per-tile string buffers, which
 * are rebuilt whenever a needReset flag is raised. ShowValidateImagesFromWebWindow lays
 * webParser.images out in a scrolling grid and stores the scroll range in
 * validateImages_scrollHeight for the arrow buttons.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public partial class GUIManagerOnline : MonoBehaviour
{
	/// <summary>
	/// Called once per displayed row. _rowIndex is zero-based and shown one-based. _displayedTics
	/// is only passed on to the apply-to-type handlers.
	/// </summary>
	void ShowEditCollectionTableRow(float _row_yMin, TileInCollection _tic, Rect _area_rect, float _row_height, List <TileInCollection> _displayedTics, float _rowIndex)
	{
		// Returning here means a null tile draws nothing, not even its separator, and adds no
		// combobox rects for that pass.
		if (_tic == null)
			return;
		float ticApplying_width;
		float ticReordering_width;
		// Only the two right-hand columns have fixed widths, and the name column gets the rest.
		// Example: horizontal, ratio 1 and an area 1600 wide give a main column of 1600-320-510 =
		// 770.
		if(links.guiManager.orientation == Orientation.Horizontal)
		{
			ticApplying_width = 320*links.guiManager.ratio;
			ticReordering_width = 510*links.guiManager.ratio;
		}
		else
		{
			ticApplying_width = 260*links.guiManager.ratio;
			ticReordering_width = 445*links.guiManager.ratio;
		}
		float main_width = _area_rect.width - ticApplying_width - ticReordering_width;
		string nameStr = string.Empty;
		// ticSize is scaled by 1000 to whole millimetres, so a ticSize.y of 0.3 gives "300". These
		// strings are the pass's working values for the size write-back at the end.
		string heightStr = (_tic.ticSize.y*1000).ToString("f0");
		string widthStr = (_tic.ticSize.x*1000).ToString("f0");
		string priceStr = string.Empty;
		string countStr = string.Empty;
		string areaStr = string.Empty;
		// Minimum gap in seconds between two size steps made with the plus and minus buttons. The
		// last-step time is the lastTimeSizeChangedByButton field, shared by every row and both
		// axes.
		float dtm_hold_threshold = 0.2f;
		// One button step in ticSize units, which is 10 mm after the ×1000 scaling.
		float ticSizeModifyingStep = 0.01f;
		float heightOffset = 23*links.guiManager.ratio;
		float widthOffset = 13*links.guiManager.ratio;

		Rect rowBorder_rect = new Rect(0, _row_yMin, main_width, _row_height);
		Rect ticParams_rect = new Rect(rowBorder_rect.xMax, _row_yMin, ticApplying_width, _row_height);
		Rect ticModifying_rect = new Rect(ticParams_rect.xMax, _row_yMin, ticReordering_width, _row_height);
		// A 1-pixel line along the row's bottom edge that spans all three columns.
		Rect rowsSeparator_rect = new Rect(rowBorder_rect.xMin, rowBorder_rect.yMax-1, ticModifying_rect.xMax-rowBorder_rect.xMin, 1);
		GUI.DrawTexture (rowsSeparator_rect, guitextures.underline_black);

		float ticIcon_height = _row_height-heightOffset*2;
		float ticIcon_width = links.guiManager.orientation == Orientation.Horizontal? 195*links.guiManager.ratio:150*links.guiManager.ratio;
		Rect ticIcon_rect = new Rect(rowBorder_rect.xMin, _row_yMin+heightOffset, ticIcon_width ,ticIcon_height);
		// The null check is always true here because of the early return. A tile without a
		// vertical texture shows the parser's default texture.
		Texture2D ticTexture = _tic!=null && _tic.ticTexture_vertical!=null?_tic.ticTexture_vertical:links.parser.tileTextureDefault;
		GUI.DrawTexture(ticIcon_rect, ticTexture, ScaleMode.ScaleToFit);
		// The corner buttons are anchored to the rect GetRealIconRect returns for this texture
		// inside ticIcon_rect, not to the full icon slot.
		Rect ticIcon_realRect = GetRealIconRect(ticIcon_rect, ticTexture);
		Rect editIcon_rect = new Rect(ticIcon_realRect.xMin, ticIcon_realRect.yMin, 45*links.guiManager.ratio,45*links.guiManager.ratio);
		// The GUI is disabled while the dalrodor version is active and the entered password does
		// not match. The returned state must be handed back to EnableGUI right after the button,
		// so each guarded button is wrapped in its own Disable/Enable pair.
		GUIState ticEdit_GUIState = links.guiManager.DisableGUI(links.general.version_dalrodor && links.settingsManager.enteredDalrodorPassword!=links.general.dalrodor_password, links.guiManager.fadeColor_02);
		if(links.guiManagerGeneral.ShowButton(editIcon_rect, guitextures.editCollection_deleteIcon, styles.standartButton_06))
		{
			EditCollectionTableRow_DeleteButton_Click(_tic);
		}
		links.guiManager.EnableGUI(ticEdit_GUIState);


		GUIState ticDeleting_GUIState = links.guiManager.DisableGUI(links.general.version_dalrodor && links.settingsManager.enteredDalrodorPassword!=links.general.dalrodor_password, links.guiManager.fadeColor_02);
		Rect changePhotoIcon_rect = new Rect(ticIcon_realRect.xMax-45*links.guiManager.ratio, ticIcon_realRect.yMax-45*links.guiManager.ratio, 45*links.guiManager.ratio,45*links.guiManager.ratio);
		// The activation check comes first, so the change-photo button is not drawn at all unless
		// mobile activation is Activated.
		if(links.general.activationState_mobile == ActivationState.Activated && links.guiManagerGeneral.ShowButton(changePhotoIcon_rect, guitextures.editCollection_editIcon, styles.standartButton_01))
		{
			EditCollectionTableRow_ChangePhotoButton_Click(_tic);
		}
		links.guiManager.EnableGUI(ticDeleting_GUIState);


		//main info
		float labelsWidth = links.guiManager.orientation == Orientation.Horizontal?195*links.guiManager.ratio:90*links.guiManager.ratio;
		Rect mainInfo_rect = new Rect(ticIcon_rect.xMax+widthOffset, _row_yMin+heightOffset, rowBorder_rect.xMax-ticIcon_rect.xMax-widthOffset, _row_height-heightOffset*2);
		Rect ticNumber_rect = new Rect(mainInfo_rect.xMin + links.guiManagerGeneral.standartOffset_01, mainInfo_rect.yMin, 100*links.guiManager.ratio,60*links.guiManager.ratio);
		Rect ticType_rect = new Rect(mainInfo_rect.xMin+links.guiManagerGeneral.standartOffset_02, mainInfo_rect.yMax-75*links.guiManager.ratio, 100*links.guiManager.ratio,65*links.guiManager.ratio);
		Rect ticType_combobox_rect = new Rect(ticType_rect.xMax, ticType_rect.yMin, Mathf.Clamp(330*links.guiManager.ratio, 0, rowBorder_rect.xMax-ticType_rect.xMax-links.guiManagerGeneral.standartOffset_03*2-labelsWidth), ticType_rect.height);
		Rect ticName_rect = new Rect(mainInfo_rect.xMin, mainInfo_rect.yMin,mainInfo_rect.width, ticType_rect.yMin-mainInfo_rect.yMin);
		Rect ticCopy_rect = new Rect(ticType_combobox_rect.xMax + links.guiManagerGeneral.standartOffset_03, ticType_combobox_rect.yMin, labelsWidth,ticType_rect.height);
		nameStr = _tic.ticName;
		GUI.DrawTexture(mainInfo_rect, guitextures.editCollection_ticName_background);
		// The field shows the stored name. Any "N. " prefix matching this row's one-based number
		// is stripped from the result, e.g. "3. " for _rowIndex 2.
		nameStr = GUI.TextField(ticName_rect, _tic.ticName, styles.textField);
		nameStr = nameStr.Replace((_rowIndex+1).ToString()+". ", string.Empty);
		// While the edited text differs from the stored name, the tile is marked image-edited and
		// its vertical texture is saved as PNG to a fresh path from GetPathTicImage. The name
		// itself is only stored in the write-back block below.
		if(_tic.ticName != nameStr)
		{
			_tic.imageEdited = true;
			_tic.ticImageUri = links.parser.GetPathTicImage(_tic, true);
			// This uses Unity's object-to-bool conversion, so a missing or destroyed texture skips
			// the file write.
			if(_tic.ticTexture_vertical)
			{
				Tools.WriteAllBytes(_tic.ticImageUri, _tic.ticTexture_vertical.EncodeToPNG());
			}
		}
		links.guiManagerGeneral.ShowLabel(ticNumber_rect, (_rowIndex+1).ToString()+". ", null, null, "646464", 50, TextAnchor.UpperLeft, false);
		links.guiManagerGeneral.ShowLabel(ticType_rect, Translator.GetString("Тип")+":", "434343", 40, TextAnchor.MiddleLeft);

		GUIState ticDuplicating_GUIState = links.guiManager.DisableGUI(links.general.version_dalrodor && links.settingsManager.enteredDalrodorPassword!=links.general.dalrodor_password, links.guiManager.fadeColor_02);
		if(links.guiManagerGeneral.ShowButton(ticCopy_rect, (links.guiManager.orientation == Orientation.Horizontal?Translator.GetString("Дублировать"):Translator.GetString("Дубл.")), styles.standartButton_01, "ffffff", links.guiManager.orientation == Orientation.Horizontal?30:24, TextAnchor.MiddleCenter))
		{
			EditCollectionTableRow_TicCopyButton_Click(_tic);
		}
		links.guiManager.EnableGUI(ticDuplicating_GUIState);

		// Only the rect of the type combobox is recorded here. The combobox is not drawn by this
		// method. The list gains one entry per drawn row each pass.
		comboboxes_editCollection_01_rects.Add(ticType_combobox_rect);
		//ticPrice
		Rect priceLabel_rect = new Rect(ticParams_rect.xMin +widthOffset, _row_yMin+heightOffset, ticParams_rect.width -widthOffset*2-80*links.guiManager.ratio, 60*links.guiManager.ratio);
		Rect priceUnits_combobox_rect = new Rect(priceLabel_rect.xMin,priceLabel_rect.yMax+widthOffset, priceLabel_rect.width+80*links.guiManager.ratio, 50*links.guiManager.ratio);
		Rect priceUnitsLabel_rect = new Rect(priceLabel_rect.xMax, priceLabel_rect.yMin, 80*links.guiManager.ratio, priceLabel_rect.height);
		// Price is shown with two decimals. The returned text is parsed into ticPrice in the
		// write-back block.
		priceStr = GUI.TextField(priceLabel_rect, _tic.ticPrice.ToString("f2"), styles.textField);
		links.guiManagerGeneral.ShowLabel(priceUnitsLabel_rect, UnitsManager.GetUnitsMoneyStringByEnum(links.general.currentUnits_money, Translator.language), null, null, "919191", 36, TextAnchor.UpperCenter, false);
		comboboxes_editCollection_02_rects.Add(priceUnits_combobox_rect);
		Rect tilesInBoxNumberLabel_rect = new Rect(priceUnits_combobox_rect.xMin, priceUnits_combobox_rect.yMax+widthOffset, priceUnits_combobox_rect.width, 40*links.guiManager.ratio);

		Rect countValue_rect = new Rect(tilesInBoxNumberLabel_rect.xMin, tilesInBoxNumberLabel_rect.yMax+widthOffset, priceLabel_rect.width, priceUnits_combobox_rect.height);
		Rect countUnits_rect = new Rect(countValue_rect.xMax, countValue_rect.yMin, priceUnitsLabel_rect.width, countValue_rect.height);
		Rect areaValue_rect = new Rect(countValue_rect.xMin, countValue_rect.yMax+widthOffset, countValue_rect.width, countValue_rect.height);
		Rect areaUnits_rect = new Rect(areaValue_rect.xMax, areaValue_rect.yMin, priceUnitsLabel_rect.width, areaValue_rect.height);

		// Count-in-box and area-in-box fields exist only for tiles sold by the box. For other
		// units countStr and areaStr stay empty when they reach the write-back, and any conversion
		// exception there is caught and printed.
		if(string.Equals(_tic.ticUnits, UnitsManager.GetUnitStringByEnum(Units.box)))
		{
			links.guiManagerGeneral.ShowLabel(tilesInBoxNumberLabel_rect, Translator.GetString("Кол-во в кор."), null, null, "646464", 30, TextAnchor.UpperLeft, false);
			countStr = GUI.TextField(countValue_rect, _tic.ticCountInBox.ToString(), styles.textField);
			areaStr = GUI.TextField(areaValue_rect, _tic.ticAreaInBox.ToString("f2"), styles.textField);
			links.guiManagerGeneral.ShowLabel(countUnits_rect, UnitsManager.GetUnitStringByEnum(Units.pcs), null, null, "919191", 36, TextAnchor.UpperCenter, false);
			links.guiManagerGeneral.ShowLabel(areaUnits_rect, UnitsManager.ChangeUnitsBetween(Units.sqm, Units.sqft), null, null, "919191", 36, TextAnchor.UpperCenter, false);
		}
		else
		{
			// With no box fields, the area rect takes the price-units combobox slot, so the
			// apply-price button moves up to sit just below it.
			areaValue_rect = new Rect(priceUnits_combobox_rect);
		}

		Rect applyPriceToType_button_rect = new Rect(priceUnits_combobox_rect.xMin, areaValue_rect.yMax+widthOffset, priceUnits_combobox_rect.width,70*links.guiManager.ratio);
		if(links.guiManagerGeneral.ShowButton(applyPriceToType_button_rect, (links.guiManager.orientation == Orientation.Horizontal?Translator.GetString("Применить цену ко всем\nплиткам такого типа"):Translator.GetString("Применить ко всем\nплиткам такого типа")), styles.standartButton_01, "ffffff", 24, TextAnchor.MiddleCenter))
		{
			EditCollectionTableRow_ApplyPriceToTypeButton_Click(_tic,_displayedTics);
		}

		float editingBtn_width = 75*links.guiManager.ratio;

		Rect ticY_label_rect;
		Rect ticY_minus_rect;
		Rect ticY_plus_rect;
		Rect ticY_unitsLabel_rect;
		Rect ticX_minus_rect;
		Rect ticX_plus_rect;
		Rect ticX_unitsLabel_rect;
		Rect ticX_label_rect;
		// In horizontal layout the Y and X editors sit side by side, each with its plus and minus
		// buttons on the line below. In vertical layout Y is stacked above X, with the buttons to
		// the right of each field.
		if(links.guiManager.orientation == Orientation.Horizontal)
		{
			ticY_label_rect = new Rect(ticModifying_rect.xMin+widthOffset, _row_yMin+heightOffset, ticModifying_rect.width/2-editingBtn_width, priceLabel_rect.height);
			ticY_unitsLabel_rect = new Rect(ticY_label_rect.xMax+links.guiManagerGeneral.standartOffset_01, ticY_label_rect.yMin+5*links.guiManager.ratio, editingBtn_width, ticY_label_rect.height);
			ticY_minus_rect = new Rect(ticY_label_rect.xMin, priceUnits_combobox_rect.yMin, 50*links.guiManager.ratio,50*links.guiManager.ratio);
			ticY_plus_rect = new Rect(ticY_minus_rect.xMax+widthOffset, ticY_minus_rect.yMin, ticY_minus_rect.width, ticY_minus_rect.height);

			ticX_label_rect = new Rect(ticY_unitsLabel_rect.xMax, ticY_label_rect.yMin,  ticModifying_rect.width/2-editingBtn_width, priceLabel_rect.height);
			ticX_unitsLabel_rect = new Rect(ticX_label_rect.xMax+links.guiManagerGeneral.standartOffset_01, ticY_unitsLabel_rect.yMin, editingBtn_width, ticX_label_rect.height);
			ticX_minus_rect = new Rect(ticX_label_rect.xMin, ticY_minus_rect.yMin, ticY_minus_rect.width,ticY_minus_rect.height);
			ticX_plus_rect = new Rect(ticX_minus_rect.xMax+widthOffset, ticX_minus_rect.yMin,ticY_minus_rect.width,ticY_minus_rect.height);
		}
		else
		{
			ticY_label_rect = new Rect(ticModifying_rect.xMin, _row_yMin+heightOffset, 95*links.guiManager.ratio, priceLabel_rect.height);
			ticY_unitsLabel_rect = new Rect(ticY_label_rect.xMin, ticY_label_rect.yMax, editingBtn_width, 40*links.guiManager.ratio);
			ticY_minus_rect = new Rect(ticY_label_rect.xMax+links.guiManagerGeneral.standartOffset_01, ticY_label_rect.yMin, 60*links.guiManager.ratio,60*links.guiManager.ratio);
			ticY_plus_rect = new Rect(ticY_minus_rect.xMax+widthOffset, ticY_minus_rect.yMin, ticY_minus_rect.width, ticY_minus_rect.height);

			ticX_label_rect = new Rect(ticY_label_rect.xMin, ticY_label_rect.yMax+links.guiManagerGeneral.standartOffset_01, ticY_label_rect.width, priceLabel_rect.height);
			ticX_unitsLabel_rect = new Rect(ticX_label_rect.xMin,  ticX_label_rect.yMax, editingBtn_width, ticY_unitsLabel_rect.height);
			ticX_minus_rect = new Rect(ticX_label_rect.xMax+links.guiManagerGeneral.standartOffset_01, ticX_label_rect.yMin, ticY_minus_rect.width,ticY_minus_rect.height);
			ticX_plus_rect = new Rect(ticX_minus_rect.xMax+widthOffset, ticX_minus_rect.yMin,ticY_minus_rect.width,ticY_minus_rect.height);
		}


		// The buffer keeps the user's typed text across passes. It is rebuilt from ticSize,
		// converted from mm to inches with two decimals, only when the flag was raised by a button
		// step or by a size change in the write-back.
		if(_tic.textfieldvalue_editcollection_ticSizeY_needReset)
		{
			float ticSizeY_inInch = UnitsManager.GetLength_from_mm(_tic.ticSize.y*1000, Units.inch);
			string textfieldvalue_editcollection_ticSizeY = UnitsManager.GetStringFromFloat(ticSizeY_inInch, 0, 2);
			_tic.textfieldvalue_editcollection_ticSizeY = textfieldvalue_editcollection_ticSizeY;
			_tic.textfieldvalue_editcollection_ticSizeY_needReset = false;
		}
		_tic.textfieldvalue_editcollection_ticSizeY = GUI.TextField(ticY_label_rect, _tic.textfieldvalue_editcollection_ticSizeY, styles.textField);
		Rect textField_worldRect = GetWorldRect(new Rect[2]{editCollectionWindow_rect, editCollectionRowsArea_rect}, ticY_label_rect);
		// Typed text is committed only on a mouse-down outside the field. The field rect is mapped
		// to screen space through the window rect and the rows-area rect, so it can be compared
		// with eventMousePosition.
		if(eventType == EventType.MouseDown && ! textField_worldRect.Contains(eventMousePosition))
		{
			float ticSizeY_inMM = UnitsManager.GetLength_from_inch(Tools.TrimStringToFloat_float(_tic.textfieldvalue_editcollection_ticSizeY), Units.mm);
			// heightStr is replaced only when Tools.Apr(…, 0.5f) does not hold between the typed
			// value converted back to mm and the current value. Example: ticSize.y 0.3 gives
			// heightStr "300"; a typed value converting to 250 mm makes heightStr "250", and the
			// write-back then stores 0.25.
			if(! Tools.Apr(ticSizeY_inMM, Tools.TrimStringToFloat_float(heightStr), 0.5f))
			{
				heightStr = ticSizeY_inMM.ToString("f0");
			}
		}
		if(links.guiManager.orientation == Orientation.Horizontal)
		{
			links.guiManagerGeneral.ShowLabel(ticY_unitsLabel_rect, UnitsManager.ChangeUnitsBetween(Units.mm, Units.inch), "919191", 36, TextAnchor.UpperLeft);
		}
		// A press applies only when more than 0.2 s have passed since the last step. Example:
		// ticSize.y 0.3 gives heightStr "290". This check runs after the mouse-down commit, so a
		// button step in the same pass wins over it.
		if(links.guiManagerGeneral.ShowButton(ticY_minus_rect, guitextures.minusIcon, styles.standartButton_01, true)
		   && Time.realtimeSinceStartup-lastTimeSizeChangedByButton > dtm_hold_threshold)
		{
			lastTimeSizeChangedByButton = Time.realtimeSinceStartup;
			heightStr = ((_tic.ticSize.y-ticSizeModifyingStep)*1000).ToString("f0");
			// The buffer was already drawn this pass, so raising the flag shows the new size in
			// the field on the next pass.
			_tic.textfieldvalue_editcollection_ticSizeY_needReset = true;
		}
		
		if(links.guiManagerGeneral.ShowButton(ticY_plus_rect, guitextures.plusIcon, styles.standartButton_01, true)
		   && Time.realtimeSinceStartup-lastTimeSizeChangedByButton > dtm_hold_threshold)
		{
			lastTimeSizeChangedByButton = Time.realtimeSinceStartup;
			heightStr = ((_tic.ticSize.y+ticSizeModifyingStep)*1000).ToString("f0");
			_tic.textfieldvalue_editcollection_ticSizeY_needReset = true;
		}

		// The width axis repeats the height logic above, reading ticSize.x and writing widthStr.
		if(_tic.textfieldvalue_editcollection_ticSizeX_needReset)
		{
			float ticSizeX_inInch = UnitsManager.GetLength_from_mm(_tic.ticSize.x*1000, Units.inch);
			string textfieldvalue_editcollection_ticSizeX = UnitsManager.GetStringFromFloat(ticSizeX_inInch, 0, 2);
			_tic.textfieldvalue_editcollection_ticSizeX = textfieldvalue_editcollection_ticSizeX;
			_tic.textfieldvalue_editcollection_ticSizeX_needReset = false;
		}
		_tic.textfieldvalue_editcollection_ticSizeX = GUI.TextField(ticX_label_rect, _tic.textfieldvalue_editcollection_ticSizeX, styles.textField);
		textField_worldRect = GetWorldRect(new Rect[2]{editCollectionWindow_rect, editCollectionRowsArea_rect}, ticX_label_rect);
		if(eventType == EventType.MouseDown && ! textField_worldRect.Contains(eventMousePosition))
		{
			float ticSizeX_inMM = UnitsManager.GetLength_from_inch(Tools.TrimStringToFloat_float(_tic.textfieldvalue_editcollection_ticSizeX), Units.mm);
			if(! Tools.Apr(ticSizeX_inMM, Tools.TrimStringToFloat_float(widthStr), 0.5f))
			{
				widthStr = ticSizeX_inMM.ToString("f0");
			}
		}
		if(links.guiManager.orientation == Orientation.Horizontal)
		{
			links.guiManagerGeneral.ShowLabel(ticX_unitsLabel_rect, UnitsManager.ChangeUnitsBetween(Units.mm, Units.inch), "919191", 36, TextAnchor.UpperLeft);
		}
		if(links.guiManagerGeneral.ShowButton(ticX_minus_rect, guitextures.minusIcon, styles.standartButton_01, true)
		   && Time.realtimeSinceStartup-lastTimeSizeChangedByButton > dtm_hold_threshold)
		{
			lastTimeSizeChangedByButton = Time.realtimeSinceStartup;
			widthStr = ((_tic.ticSize.x-ticSizeModifyingStep)*1000).ToString("f0");
			_tic.textfieldvalue_editcollection_ticSizeX_needReset = true;
		}
		
		if(links.guiManagerGeneral.ShowButton(ticX_plus_rect, guitextures.plusIcon, styles.standartButton_01, true)
		   && Time.realtimeSinceStartup-lastTimeSizeChangedByButton > dtm_hold_threshold)
		{
			lastTimeSizeChangedByButton = Time.realtimeSinceStartup;
			widthStr = ((_tic.ticSize.x+ticSizeModifyingStep)*1000).ToString("f0");
			_tic.textfieldvalue_editcollection_ticSizeX_needReset = true;
		}

		// In horizontal layout the apply-size button goes below the Y buttons. In vertical layout
		// it goes below the X field, and it spans the rest of the size column.
		Rect applyByType_button_rect = new Rect(ticY_label_rect.xMin, links.guiManager.orientation == Orientation.Horizontal? ticY_minus_rect.yMax+widthOffset:ticX_label_rect.yMax+widthOffset, ticModifying_rect.xMax-ticY_label_rect.xMin, applyPriceToType_button_rect.height);
		if(links.guiManagerGeneral.ShowButton(applyByType_button_rect, (links.guiManager.orientation == Orientation.Horizontal?Translator.GetString("Применить размер ко всем\nплиткам такого типа"):Translator.GetString("Применить ко всем\nплиткам такого типа")), styles.standartButton_01, "ffffff", 24, TextAnchor.MiddleCenter))
		{
			EditCollectionTableRow_ApplySizeToTypeButton_Click(_tic,_displayedTics);
		}

		// Write-back runs only while parser.onApplyCollections is false. The strings are first
		// normalised by Tools.TrimStringToFloat with the same formats they were shown in.
		if(!links.parser.onApplyCollections && _tic!=null)
		{
			heightStr = Tools.TrimStringToFloat(heightStr, "f0");
			widthStr = Tools.TrimStringToFloat(widthStr, "f0");
			priceStr = Tools.TrimStringToFloat(priceStr, "f2");
			countStr = Tools.TrimStringToFloat(countStr, "f0");
			areaStr = Tools.TrimStringToFloat(areaStr, "f2");
			try
			{
				// Leading spaces are removed, and ticID is set to the same text as the name.
				_tic.ticName = nameStr.TrimStart();
				_tic.ticID = _tic.ticName;
			}
			catch{}
			// For imperial systems a changed size snaps to another tile's existing dimension. For
			// height, y is checked before x; for width, x before y. The tile itself is skipped by
			// reference, and the first match in collection order wins.
			if(General.measurementSystem == MeasurementSystem.ImperialDecimal || General.measurementSystem == MeasurementSystem.ImperialFractal)
			{
				float checkMismatchOffset = 0.005f;
				try
				{
					// Rounds to whole millimetres and divides by 1000 back to ticSize units.
					// Example: heightStr "305" gives 0.305; if another tile's ticSize.y of 0.3048
					// passes Tools.Apr with 0.005f, 0.3048 is stored instead.
					float tempResult = (Mathf.Round(Convert.ToSingle(heightStr)))/1000;
					if(!Tools.Apr_01(tempResult, _tic.ticSize.y))
					{
						foreach(TileInCollection ticC in links.collectionEditor.collectionForEditCollectionWindow.tics)
						{
							if((object)ticC == (object)_tic)
								continue;
							if(Tools.Apr(tempResult, ticC.ticSize.y, checkMismatchOffset))
							{
								tempResult = ticC.ticSize.y;
								break;
							}
							else if(Tools.Apr(tempResult, ticC.ticSize.x, checkMismatchOffset))
							{
								tempResult = ticC.ticSize.x;
								break;
							}
						}
						_tic.ticSize.y = tempResult;
						// Raising the flag makes the inch buffer rebuild from the stored size on
						// the next pass.
						_tic.textfieldvalue_editcollection_ticSizeY_needReset = true;
					}
				}
				catch{}
				try
				{
					float tempResult = (Mathf.Round(Convert.ToSingle(widthStr)))/1000;
					if(!Tools.Apr_01(tempResult, _tic.ticSize.x))
					{
						foreach(TileInCollection ticC in links.collectionEditor.collectionForEditCollectionWindow.tics)
						{
							if((object)ticC == (object)_tic)
								continue;
							if(Tools.Apr(tempResult, ticC.ticSize.x, checkMismatchOffset))
							{
								tempResult = ticC.ticSize.x;
								break;
							}
							else if(Tools.Apr(tempResult, ticC.ticSize.y, checkMismatchOffset))
							{
								tempResult = ticC.ticSize.y;
								break;
							}
						}
						_tic.ticSize.x = tempResult;
						_tic.textfieldvalue_editcollection_ticSizeX_needReset = true;
					}
				}
				catch{}
			}
			else
			{
				// Metric systems store the rounded value directly. These conversions are outside a
				// try block, so an exception here leaves the method before price, count and area
				// are updated.
				float tempResult = (Mathf.Round(Convert.ToSingle(heightStr)))/1000;
				if(!Tools.Apr_01(tempResult, _tic.ticSize.y))
				{
					_tic.ticSize.y = tempResult;
					_tic.textfieldvalue_editcollection_ticSizeY_needReset = true;
				}
				tempResult = (Mathf.Round(Convert.ToSingle(widthStr)))/1000;
				if(!Tools.Apr_01(tempResult, _tic.ticSize.x))
				{
					_tic.ticSize.x = tempResult;
					_tic.textfieldvalue_editcollection_ticSizeX_needReset = true;
				}
			}
			// A failed price conversion is printed, and the old price stays.
			try
			{
				_tic.ticPrice = Convert.ToSingle(priceStr);
			}
			catch(Exception e)
			{
				print ("Exception on convert: "+e.Message);
			}
			try
			{
				// Count and area share one try block, so if the count conversion throws, the area
				// is not updated either.
				_tic.ticCountInBox = Mathf.RoundToInt(Convert.ToSingle(countStr));
				_tic.ticAreaInBox = Convert.ToSingle(areaStr);
			}
			catch(Exception e)
			{
				print ("Exception on convert: "+e.Message);
			}
		}
	}

	/// <summary>
	/// Draws a centred window with a grid of the downloaded images. Clicks on an image, on its crop
	/// icon, on Done or on Cancel go to their handlers or to the crop window.
	/// </summary>
	void ShowValidateImagesFromWebWindow()
	{
		float x_border = 70*links.guiManager.ratio;

		float y_border = 50*links.guiManager.ratio;
		float widthOffset = 12*links.guiManager.ratio;
		// The window is inset by the borders on each side and centred on the screen.
		float validateImagesWindow_width = Screen.width-x_border*2;
		float validateImagesWindow_height = Screen.height-y_border*2;
		validateImagesWindow_rect = new Rect(Screen.width/2f-validateImagesWindow_width/2, Screen.height/2f-validateImagesWindow_height/2, validateImagesWindow_width, validateImagesWindow_height);
	
		Rect title_rect = new Rect(0, 0, validateImagesWindow_width, links.guiManager.orientation == Orientation.Horizontal ? 150 * links.guiManager.ratio : 200 * links.guiManager.ratio);
		Rect done_rect = new Rect(validateImagesWindow_width-links.guiManagerGeneral.standartButton_width_01-x_border, validateImagesWindow_height-y_border-links.guiManagerGeneral.standartButton_height_01, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);
		Rect cancel_rect = new Rect(x_border, done_rect.yMin, done_rect.width, done_rect.height);

		float imageWidth = 210*links.guiManager.ratio;
		float imageHeitht = 210*links.guiManager.ratio;
		float trashOffsetSide = 45*links.guiManager.ratio;
		float uploadArrowWidth = 85*links.guiManager.ratio;
		Rect scrollingUpArrow_rect = new Rect(x_border, title_rect.yMax+links.guiManagerGeneral.standartOffset_02, validateImagesWindow_width-x_border*2, uploadArrowWidth);
		Rect scrollingDownArrow_rect = new Rect(scrollingUpArrow_rect.xMin, done_rect.yMin-uploadArrowWidth-links.guiManagerGeneral.standartOffset_02, scrollingUpArrow_rect.width, scrollingUpArrow_rect.height);
		float chunksHeight = title_rect.yMax+y_border;
		Rect chunks_area_rect = new Rect(x_border, chunksHeight, validateImagesWindow_width-x_border*2, done_rect.yMin-chunksHeight-links.guiManagerGeneral.standartOffset_02);

		int chunksPerRow = 0;
		float widthSum = 0;
		// Counts the image cells that fit across: the first cell adds widthOffset and each later
		// cell adds a trashOffsetSide gap. Example at ratio 1 with a 1000-wide area: 222, 477, 732
		// and 987 fit, and 1242 does not, so chunksPerRow is 4.
		while(widthSum < chunks_area_rect.width)
		{
			if(chunksPerRow == 0)
			{
				widthSum+=widthOffset;
			}
			else
			{
				widthSum+=trashOffsetSide;
			}
			widthSum+=imageWidth;
			if(widthSum < chunks_area_rect.width)
			{
				chunksPerRow+=1;
			}
		}
		int chunksPerColumn = 0;
		float heightSum = 0;
		// Same count for rows, with no leading offset. Example: a 700-high area fits 210 and 465
		// but not 720, so chunksPerColumn is 2.
		while(heightSum < chunks_area_rect.height)
		{
			if(chunksPerColumn != 0)
			{
				heightSum+=trashOffsetSide;
			}
			heightSum+=imageHeitht;
			if(heightSum < chunks_area_rect.height)
			{
				chunksPerColumn+=1;
			}
		}
		// Example: 9 images at 4 per row give 3 rows, so scrollHeight is 3×210 + 2×45 = 720.
		int rowsCount = Mathf.CeilToInt((float)links.webParser.images.Count/(float)chunksPerRow);
		float scrollHeight = 0;
		for(int i = 0; i < rowsCount; i++)
		{
			scrollHeight+=imageHeitht;
			if(i != rowsCount-1)
			{
				scrollHeight += trashOffsetSide;
			}
		}
		// The stored value is how far the content extends past the visible area, and the scroll
		// buttons pass it to ScrollList as the range.
		float stepScrollHeight = scrollHeight-chunks_area_rect.height;
		validateImages_scrollHeight = stepScrollHeight;
		// validateImages_list_scrollValue is used as a fraction of that overflow. It is applied
		// only when there are more rows than fit. Example: an overflow of 20 and a value of 0.5
		// give an offset of 10.
		float scrollPos = (rowsCount > chunksPerColumn ? Mathf.Clamp(stepScrollHeight*validateImages_list_scrollValue, 0, stepScrollHeight) : 0);
		List<Rect> drawChunk_rects = new List<Rect>();
		for(int rowIndex = 0; rowIndex < rowsCount; rowIndex++)
		{
			for(int chunkIndex = 0; chunkIndex < chunksPerRow; chunkIndex++)
			{
				// Rects are in the chunk group's coordinates and shifted up by the scroll offset.
				// Rects are made for every slot of every row, so the last row may have more rects
				// than images.
				drawChunk_rects.Add(new Rect(widthOffset+(imageWidth)*chunkIndex+trashOffsetSide*chunkIndex, 
				                             widthOffset+imageHeitht*rowIndex+trashOffsetSide*rowIndex-scrollPos, 
				                             imageWidth, 
				                             imageHeitht));
			}
		}
		// The whole window is disabled while the crop window is open.
		GUIState validateImages_GUIState = links.guiManager.DisableGUI(links.guiManager.onShowCropImageWindow, links.guiManager.fadeColor_02);
		GUI.BeginGroup(validateImagesWindow_rect, string.Empty, styles.window);
		// The down arrow passes -1 to ScrollList and the up arrow passes +1, with a step of
		// scrollSpeed times the frame time.
		if(links.guiManagerGeneral.ShowButton(scrollingDownArrow_rect, guitextures.scrollArrow_down, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, new Rect(scrollingDownArrow_rect.width/2-400*links.guiManager.ratio/2, scrollingDownArrow_rect.height/2-48*links.guiManager.ratio/2, 400*links.guiManager.ratio, 48*links.guiManager.ratio)))
		{
			links.guiManagerGeneral.ScrollList(ref validateImages_list_scrollValue, links.guiManagerGeneral.scrollSpeed*Time.deltaTime, -1, validateImages_scrollHeight);
		}
		
		if(links.guiManagerGeneral.ShowButton(scrollingUpArrow_rect, guitextures.scrollArrow_up, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, new Rect(scrollingUpArrow_rect.width/2-400*links.guiManager.ratio/2, scrollingUpArrow_rect.height/2-48*links.guiManager.ratio/2, 400*links.guiManager.ratio, 48*links.guiManager.ratio)))
		{
			links.guiManagerGeneral.ScrollList(ref validateImages_list_scrollValue, links.guiManagerGeneral.scrollSpeed*Time.deltaTime, 1, validateImages_scrollHeight);
		}
		
		GUI.DrawTexture(title_rect, guitextures.window_title_background);
		links.guiManagerGeneral.ShowLabel(title_rect, 
		                                  (links.collectionEditor.onChangeTilePhoto ? 
		                                   Translator.GetString("Ниже показаны изображения, загруженные с введенного вами адреса.\nВыберите новое изображение для плитки.") : 
		                                   	Translator.GetString("Ниже показаны изображения, загруженные с введенного вами адреса.\nВыберите необходимые. На основе выбранных изображений будут созданы текстуры плитки.")),
		                                  "434343", 36, TextAnchor.MiddleCenter);
		
		// This group clips the images to the area between the title and the buttons, so
		// scrolled-off cells are cut off.
		GUI.BeginGroup(chunks_area_rect, string.Empty);
		for(int iter = 0; iter < drawChunk_rects.Count; iter++)
		{
			// Stops at the last image, because the grid holds whole rows of slots.
			if(links.webParser.images.Count <= iter)
			{
				break;
			}
			Texture2D image = links.webParser.images[iter];
			// A small edit icon sits in the top-right corner of each cell.
			Rect editImageCropSize_rect = new Rect(drawChunk_rects[iter].xMax-trashOffsetSide, drawChunk_rects[iter].yMin, trashOffsetSide,trashOffsetSide);

			GUI.DrawTexture(drawChunk_rects[iter], image, ScaleMode.ScaleToFit);
			if(links.webParser.imagesSelected.Contains(image))
			{
				links.guiManager.DrawOutline(drawChunk_rects[iter], widthOffset, guitextures.underline_orange);
			}
			// Opens the crop window for this image and records its index in the list, so the
			// cropped result can be matched back to it.
			if(links.guiManagerGeneral.ShowButton(editImageCropSize_rect, guitextures.editCollection_editIcon, styles.standartButton_01))
			{
				links.guiManager.OpenCloseCropImageWindow(true, image);
				links.collectionEditor.onCropWebImage = true;
				links.collectionEditor.indexCroppedWebImage = iter;
			}
			// The whole cell is also a button and is drawn after the edit icon. A click there is
			// handled by ValidateImagesFromWebWindow_Image_Click.
			if(links.guiManagerGeneral.ShowButton(drawChunk_rects[iter]))
			{
				ValidateImagesFromWebWindow_Image_Click(image);
			}
		}
		GUI.EndGroup();
		// When a tile photo is being changed, no Done button is drawn. The title then asks for a
		// single new image, and only Cancel is offered.
		if(!links.collectionEditor.onChangeTilePhoto && links.guiManagerGeneral.ShowButton(done_rect, Translator.GetString("Сохранить и закрыть"), styles.standartButton_04, "ffffff", 44, TextAnchor.MiddleCenter))
		{
			ValidateImagesFromWebWindow_DoneButton_Click();
		}
		if(links.guiManagerGeneral.ShowButton(cancel_rect, Translator.GetString("Отменить"), styles.standartButton_01, "ffffff", 44, TextAnchor.MiddleCenter))
		{
			ValidateImagesFromWebWindow_CancelButton_Click();
		}
		GUI.EndGroup();
		
		// Restores the GUI state saved before the window was drawn, after both groups are closed.
		links.guiManager.EnableGUI(validateImages_GUIState);
	}
}
