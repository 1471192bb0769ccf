/*
 * Draws two modal windows with Unity's immediate-mode GUI: an application settings window and a
 * two-step activation window. Each method rebuilds every rectangle from fixed pixel sizes centred
 * on Screen each time it runs, so a resolution change is picked up on the next pass; the GUI calls
 * inside only work within an OnGUI pass, so both must be called from one. Every control writes its
 * value straight back into managers reached through links (settingsManager,
 * graphicsSettingsManager, general, activator), and the settings window validates and saves only
 * from its apply button. The settings list scrolls through applicationSettings_main_scrollValue
 * and applicationSettings_main_scrollHeight, which persist between calls. The activation window
 * draws whichever screen links.activator.activationStep selects, and its buttons move that step or
 * start the activator's coroutine.
 */
using UnityEngine;
using System;
using System.Text;

public partial class GUIManagerOnline : MonoBehaviour
{

	#region - GUIManagerHome //

	/// <summary>
	/// Runs on every GUI pass while the settings window is open. Rectangles for the window itself
	/// are in screen space, while everything drawn inside GUI.BeginGroup is relative to the group's
	/// top-left corner, which is why the buttons and rows below start from 0 or from
	/// rect_main_window.width rather than xMin. The method reads and writes
	/// applicationSettings_main_scrollValue and applicationSettings_main_scrollHeight, the only
	/// state it keeps between passes; settings themselves live in links.settingsManager.
	/// </summary>
	private void ShowApplicationSettingsWindow()
	{
		// блокировка остального примитивного ГУИ или вывод окошка ожидания
		if(!links.guiManager.onShowWaitWindow) links.guiManager.FadeGUI();

		// блок размеров и позиции окна
		float w                              = 650.0f;
		// Centring example: on a 1920x1080 screen the 650x580 window starts at x = 960 - 325 = 635
		// and y = 540 - 290 = 250.
		float h                              = 580.0f;

		Rect rect_main_window                = new Rect(Screen.width/2 - w/2, Screen.height/2 - h/2, w, h);

		// offset_01 is the left and right margin of the list and arrow buttons; offset_02 doubles
		// as the square size of every toggle (30x30); element_02_width is the gap between a row
		// label and its control.
		float offset_01                      = 30;
		float offset_02                      = 30;
		float element_01_size                = 180f;
		float element_01_height              = 33;
		float element_02_width               = 20;
		float blockSpace                     = 15;

		// блок кнопок управления
		float rect_mainButtonUp_height       = 85 * links.guiManager.ratio;

		// Nominal pitch of one list row, 33 + 15 = 48, used when estimating how tall the
		// scrollable content is.
		float delta_mainScroll_y             = element_01_height + blockSpace;

		// The main button is anchored 5 pixels in from the bottom-right corner of the window,
		// measured with width and height because these coordinates are inside the window group.
		Rect rect_closeApplicationSettingWindow_01 = new Rect(rect_main_window.width - mainButton_width - 5,
		                                                      rect_main_window.height - mainButton_height - 5,
		                                                      mainButton_width,
		                                                      mainButton_height);

		// The second button sits directly to the left of the first with a 5 pixel gap and the same
		// size and top edge.
		Rect rect_closeApplicationSettingWindow_02 = new Rect(rect_closeApplicationSettingWindow_01.xMin - 5 - mainButton_width,
		                                                      rect_closeApplicationSettingWindow_01.yMin,
		                                                      mainButton_width,
		                                                      mainButton_height);

		// блок кнопок управления списком
		Rect rect_scrollArrowDown            = new Rect(offset_01,
		                                                links.guiManagerGeneral.standartOffset_02,
		                                                rect_main_window.width - offset_01 * 2,
		                                                rect_mainButtonUp_height);

		// rect_scrollArrowDown sits at the top of the window and this one at the bottom, just
		// above the two main buttons with standartOffset_02 between them; both share the same x
		// and width.
		Rect rect_scrollArrowUp              = new Rect(rect_scrollArrowDown.xMin,
		                                                rect_closeApplicationSettingWindow_01.yMin
		                                                - rect_mainButtonUp_height
		                                                - links.guiManagerGeneral.standartOffset_02,
		                                                rect_scrollArrowDown.width,
		                                                rect_scrollArrowDown.height);

		// блок основной информации
		Rect rect_main_mainList              = new Rect(offset_01,
		                                                rect_scrollArrowDown.yMax + links.guiManagerGeneral.standartOffset_01,
		                                                rect_scrollArrowDown.width,
		                                                rect_scrollArrowUp.yMin - rect_scrollArrowDown.yMax - links.guiManagerGeneral.standartOffset_01*2);

		// СЧИТАЕМ ВЫСОТУ ОКОШКА SCROLL И ТЕКУЩИЙ СДВИГ	
		float mainListLengthMinimum          = 16;

		// How many 48-pixel rows fit in the visible list. Example: a list area 300 pixels high
		// gives floor(300 / 48) = 6 rows.
		int mainListLength                   = Mathf.FloorToInt(rect_main_mainList.height
		                                                        / (element_01_height + blockSpace));

		// Stays 0 when the list is tall enough, so the rows are then drawn unshifted.
		float offsetScrool                   = 0;

		// Scrolling is set up only when fewer than 16 rows fit. Otherwise
		// applicationSettings_main_scrollHeight is left as it was and offsetScrool stays 0.
		if(mainListLengthMinimum > mainListLength)
		{
			// Scrollable distance = estimated content height minus visible height. Example with a
			// 300-pixel list and standartOffset_03 of 2: (48 + 2) * 16 - 300 = 500 pixels.
			applicationSettings_main_scrollHeight = (delta_mainScroll_y + links.guiManagerGeneral.standartOffset_03) * mainListLengthMinimum - rect_main_mainList.height;

			float mainScrollSize             = applicationSettings_main_scrollHeight;
			// applicationSettings_main_scrollValue is treated as a fraction of the scrollable
			// distance. Continuing the example, a value of 0.5 gives 250, and anything outside
			// 0..1 is clamped to 0..500.
			offsetScrool                     = Mathf.Clamp(mainScrollSize * applicationSettings_main_scrollValue, 0, mainScrollSize);
		}

		// Смешаем контенты
		Rect rect_main_update                = new Rect(0,
		                                                0 - offsetScrool,
		                                                300,
		                                                38);

		// Each toggle sits 20 pixels right of its 300-wide label, at x = 320, as a 30x30 square on
		// the row's top edge.
		Rect rect_main_update_toggle         = new Rect(rect_main_update.xMax + element_02_width,
		                                                rect_main_update.yMin,
		                                                offset_02,
		                                                offset_02);

		// Each row starts below the previous row's yMax plus blockSpace, so with 38-pixel rows the
		// pitch is 53. Because the first row begins at -offsetScrool, the whole column moves up
		// together when scrolled.
		Rect rect_main_alternativePrint      = new Rect(rect_main_update.xMin,
		                                                rect_main_update.yMax + blockSpace,
		                                                rect_main_update.width,
		                                                38);

		Rect rect_main_alternativePrint_toggle
		                                     = new Rect(rect_main_alternativePrint.xMax + element_02_width,
		                                                rect_main_alternativePrint.yMin,
		                                                offset_02,
		                                                offset_02);

		Rect rect_main_alternativeCollections = new Rect(rect_main_alternativePrint.xMin,
		                                                rect_main_alternativePrint.yMax + blockSpace,
		                                                rect_main_alternativePrint.width,
		                                                38);

		Rect rect_main_alternativeCollections_toggle
		                                     = new Rect(rect_main_alternativeCollections.xMax + element_02_width,
		                                                rect_main_alternativeCollections.yMin,
		                                                offset_02,
		                                                offset_02);

		Rect rect_main_postEffects           = new Rect(rect_main_alternativeCollections.xMin,
		                                                rect_main_alternativeCollections.yMax + blockSpace,
		                                                rect_main_alternativeCollections.width,
		                                                38);
		Rect rect_main_postEffects_toggle    = new Rect(rect_main_postEffects.xMax + element_02_width,
		                                                rect_main_postEffects.yMin,
		                                                offset_02,
		                                                offset_02);
		// This and the following rows reuse the x and width of rect_main_alternativeCollections
		// but chain their y from the row directly above, so inserting a row means updating the y
		// reference of the row after it.
		Rect rect_main_shadows               = new Rect(rect_main_alternativeCollections.xMin,
		                                                rect_main_postEffects.yMax + blockSpace,
		                                                rect_main_alternativeCollections.width,
		                                                38);
		Rect rect_main_shadows_toggle        = new Rect(rect_main_shadows.xMax + element_02_width,
		                                                rect_main_shadows.yMin,
		                                                offset_02,
		                                                offset_02);
		Rect rect_main_antiAliasingLabel     = new Rect(rect_main_alternativeCollections.xMin,
		                                                rect_main_shadows.yMax + blockSpace,
		                                                rect_main_alternativeCollections.width,
		                                                38);
		Rect rect_main_antiAliasingLabel_toggle 	
		                                     = new Rect(rect_main_antiAliasingLabel.xMax + element_02_width,
		                                                rect_main_antiAliasingLabel.yMin,
		                                                offset_02,
		                                                offset_02);
		Rect rect_main_pixelLights           = new Rect(rect_main_alternativeCollections.xMin,
		                                                rect_main_antiAliasingLabel.yMax + blockSpace,
		                                                rect_main_alternativeCollections.width,
		                                                38);
		Rect rect_main_pixelLights_toggle    = new Rect(rect_main_pixelLights.xMax + element_02_width,
		                                                rect_main_pixelLights.yMin,
		                                                offset_02,
		                                                offset_02);
		Rect rect_main_decryption            = new Rect(rect_main_alternativeCollections.xMin,
		                                                rect_main_pixelLights.yMax + blockSpace,
		                                                rect_main_alternativeCollections.width,
		                                                38);
		// Unlike the toggles, the decryption button is 200 pixels wide, still starting 20 pixels
		// after the label.
		Rect rect_main_decryptionButton      = new Rect(rect_main_decryption.xMax + element_02_width,
		                                                rect_main_decryption.yMin,
		                                                200,
		                                                offset_02);
		Rect rect_main_pagesToPrint          = new Rect(rect_main_alternativeCollections.xMin,
		                                                rect_main_decryption.yMax + blockSpace,
		                                                rect_main_alternativeCollections.width,
		                                                rect_main_alternativeCollections.height);
		// The three page-number labels are 15 pixels wide and pushed 7 pixels down to line up with
		// the 30-pixel toggles. Traced across: label 1 at 320..335, toggle 1 at 335..365, label 2
		// at 385..400, toggle 2 at 400..430, label 3 at 450..465, toggle 3 at 465..495.
		Rect rect_main_pagesToPrintLabel_01  = new Rect(rect_main_pagesToPrint.xMax + element_02_width,
		                                                rect_main_pagesToPrint.yMin + 7,
		                                                15,
		                                                rect_main_alternativeCollections.height);
		Rect rect_main_pagesToPrintToggle_01 = new Rect(rect_main_pagesToPrintLabel_01.xMax,
		                                                rect_main_pagesToPrint.yMin,
		                                                offset_02,
		                                                offset_02);
		Rect rect_main_pagesToPrintLabel_02  = new Rect(rect_main_pagesToPrintToggle_01.xMax + element_02_width,
		                                                rect_main_pagesToPrintLabel_01.yMin,
		                                                rect_main_pagesToPrintLabel_01.width,
		                                                rect_main_alternativeCollections.height);
		Rect rect_main_pagesToPrintToggle_02 = new Rect(rect_main_pagesToPrintLabel_02.xMax,
		                                                rect_main_pagesToPrint.yMin,
		                                                offset_02,
		                                                offset_02);
		Rect rect_main_pagesToPrintLabel_03  = new Rect(rect_main_pagesToPrintToggle_02.xMax + element_02_width,
		                                                rect_main_pagesToPrintLabel_01.yMin,
		                                                rect_main_pagesToPrintLabel_01.width,
		                                                rect_main_alternativeCollections.height);
		Rect rect_main_pagesToPrintToggle_03 = new Rect(rect_main_pagesToPrintLabel_03.xMax,
		                                                rect_main_pagesToPrint.yMin,
		                                                offset_02,
		                                                offset_02);
		Rect rect_main_unitsMoney            = new Rect(rect_main_alternativeCollections.xMin,
		                                                rect_main_pagesToPrint.yMax + blockSpace,
		                                                rect_main_alternativeCollections.width,
		                                                rect_main_alternativeCollections.height);
		// The money selector is a left arrow (14 wide) at 320..334, a 180-wide value box at
		// 334..514 and a right arrow at 514..528; the measurement system row below uses the same
		// layout.
		Rect rect_main_unitsMoney_arrow_l    = new Rect(rect_main_unitsMoney.xMax + element_02_width,
		                                                rect_main_unitsMoney.yMin,
		                                                14,
		                                                33);
		Rect rect_main_unitsMoney_label      = new Rect(rect_main_unitsMoney_arrow_l.xMax,
		                                                rect_main_unitsMoney.yMin,
		                                                element_01_size,
		                                                element_01_height);
		Rect rect_main_unitsMoney_arrow_r    = new Rect(rect_main_unitsMoney_label.xMax,
		                                                rect_main_unitsMoney.yMin,
		                                                rect_main_unitsMoney_arrow_l.width,
		                                                rect_main_unitsMoney_arrow_l.height);
		Rect rect_main_measurementSystem     = new Rect(rect_main_alternativeCollections.xMin,
		                                                rect_main_unitsMoney.yMax + blockSpace,
		                                                rect_main_alternativeCollections.width,
		                                                rect_main_alternativeCollections.height);
		Rect rect_main_measurementSystem_arrow_l
		                                     = new Rect(rect_main_measurementSystem.xMax + element_02_width,
		                                                rect_main_measurementSystem.yMin,
		                                                14,
		                                                33);
		Rect rect_main_measurementSystem_label
		                                     = new Rect(rect_main_measurementSystem_arrow_l.xMax,
		                                                rect_main_measurementSystem.yMin,
		                                                element_01_size,
		                                                element_01_height);
		Rect rect_main_measurementSystem_arrow_r
		                                     = new Rect(rect_main_measurementSystem_label.xMax,
		                                                rect_main_measurementSystem.yMin,
		                                                rect_main_measurementSystem_arrow_l.width,
		                                                rect_main_measurementSystem_arrow_l.height);
		Rect rect_main_qualityDesignProject  = new Rect(rect_main_alternativeCollections.xMin,
		                                                rect_main_measurementSystem.yMax + blockSpace,
		                                                rect_main_alternativeCollections.width,
		                                                rect_main_alternativeCollections.height);
		// The four numeric fields in the last rows are 180x33 text boxes starting 20 pixels after
		// their labels.
		Rect rect_main_qualityDesignProject_edit
		                                     = new Rect(rect_main_qualityDesignProject.xMax + element_02_width,
		                                                rect_main_qualityDesignProject.yMin,
		                                                element_01_size,
		                                                element_01_height);
		Rect rect_main_primerExpense          = new Rect(rect_main_alternativeCollections.xMin,
		                                                rect_main_qualityDesignProject.yMax + blockSpace,
		                                                rect_main_alternativeCollections.width,
		                                                rect_main_alternativeCollections.height);
		Rect rect_main_primerExpense_edit    = new Rect(rect_main_primerExpense.xMax + element_02_width,
		                                                rect_main_primerExpense.yMin,
		                                                element_01_size,
		                                                element_01_height);
		Rect rect_main_groutExpense          = new Rect(rect_main_alternativeCollections.xMin,
		                                                rect_main_primerExpense.yMax + blockSpace,
		                                                rect_main_alternativeCollections.width,
		                                                rect_main_alternativeCollections.height);
		Rect rect_main_groutExpense_edit     = new Rect(rect_main_groutExpense.xMax + element_02_width,
		                                                rect_main_groutExpense.yMin,
		                                                element_01_size,
		                                                element_01_height);
		Rect rect_main_glueExpense           = new Rect(rect_main_alternativeCollections.xMin,
		                                                rect_main_groutExpense.yMax + blockSpace,
		                                                rect_main_alternativeCollections.width,
		                                                rect_main_alternativeCollections.height);
		Rect rect_main_glueExpense_edit      = new Rect(rect_main_glueExpense.xMax + element_02_width,
		                                                rect_main_glueExpense.yMin,
		                                                element_01_size,
		                                                element_01_height);

		// СТИЛИ
		GUIStyle main_label_01               = styles.label_01;

		// РИСОВАНИЕ //
		GUI.BeginGroup(rect_main_window, string.Empty, styles.window);
		{
			// СПИСОК ВЕЩЕЙ//
			#region - ОБРАБОТКА, РИСОВАНИЕ И ПОИСК НАЖАТИЙ НА СПИСОК - //

			if(links.guiManagerGeneral.ShowButton(rect_scrollArrowUp,
			                                      guitextures.scrollArrow_down,
			                                      string.Empty,
			                                      styles.scrollArrow,
			                                      string.Empty,
			                                      0,
			                                      TextAnchor.UpperLeft,
			                                      new Rect(rect_scrollArrowUp.width/2 - 400 * links.guiManager.ratio/2,
			                                               rect_scrollArrowUp.height/2 - 48 * links.guiManager.ratio/2,
			                                               400 * links.guiManager.ratio,
			                                               48 * links.guiManager.ratio),
			                                      new Rect(),
			                                      true))
			{
				// rect_scrollArrowUp is the bottom button; it passes direction -1 and the current
				// scrollable height to ScrollList, which updates
				// applicationSettings_main_scrollValue by reference. The step is scrollSpeed times
				// Time.deltaTime, so it depends on frame time rather than on the number of
				// presses.
				links.guiManagerGeneral.ScrollList(ref applicationSettings_main_scrollValue,
				                                   links.guiManagerGeneral.scrollSpeed * Time.deltaTime,
				                                   -1,
				                                   applicationSettings_main_scrollHeight);
			}

			// The top button, rect_scrollArrowDown, draws the scrollArrow_up texture and its
			// handler passes direction +1. In both buttons the icon rectangle is 400x48 scaled by
			// ratio and centred inside the button.
			if(links.guiManagerGeneral.ShowButton(rect_scrollArrowDown,
			                                      guitextures.scrollArrow_up,
			                                      string.Empty,
			                                      styles.scrollArrow,
			                                      string.Empty,
			                                      0,
			                                      TextAnchor.UpperLeft,
			                                      new Rect(rect_scrollArrowDown.width/2 - 400 * links.guiManager.ratio/2,
			                                               rect_scrollArrowDown.height/2 - 48 * links.guiManager.ratio/2,
			                                               400 * links.guiManager.ratio,
			                                               48 * links.guiManager.ratio),
			                                      new Rect(),
			                                      true))
			{
				// Same call as the bottom button but with direction +1.
				links.guiManagerGeneral.ScrollList(ref applicationSettings_main_scrollValue,
				                                   links.guiManagerGeneral.scrollSpeed  * Time.deltaTime,
				                                   1,
				                                   applicationSettings_main_scrollHeight);
			}
			#endregion

			// This inner group clips to the visible list area, so rows shifted above or below it
			// by offsetScrool are not drawn. Row rectangles are relative to this group's corner,
			// not the window's.
			GUI.BeginGroup(rect_main_mainList);
			{
				// ЭЛЕМЕНТЫ //
				GUI.Label(rect_main_update,
				          Translator.GetString("Проверять обновления при запуске"),
				          main_label_01);

				GUI.Label(rect_main_alternativePrint,
				          Translator.GetString("Альтернативная печать"),
				          main_label_01);

				GUI.Label(rect_main_alternativeCollections,
				          Translator.GetString("Альтернативная загрузка коллекций из нашей базы"),
				          main_label_01);

				GUI.Label(rect_main_postEffects,
				          Translator.GetString("Графика. Постэффекты"),
				          main_label_01);

				GUI.Label(rect_main_shadows,
				          Translator.GetString("Графика. Тени"),
				          main_label_01);

				GUI.Label(rect_main_antiAliasingLabel,
				          Translator.GetString("Графика. Сглаживание"),
				          main_label_01);

				GUI.Label(rect_main_pixelLights,
				          Translator.GetString("Графика. Пиксельное освещение"),
				          main_label_01);

				GUI.Label(rect_main_decryption,
				          Translator.GetString("Расшифровка коллекций"),
				          main_label_01);

				GUI.Label(rect_main_pagesToPrint,
				          Translator.GetString("Страницы для печати"),
				          main_label_01);

				GUI.Label(rect_main_unitsMoney,
				          Translator.GetString("Денежные единицы"),
				          main_label_01);

				GUI.Label(rect_main_measurementSystem,
				          Translator.GetString("Система измерений"),
				          main_label_01);

				// The range text shown to the user is assembled from translated pieces around
				// fixed numbers.
				GUI.Label(rect_main_qualityDesignProject,
				          Translator.GetString("Качество дизайн-проекта,\nпроценты") + " " + Translator.GetString("от") + " 30 " + Translator.GetString("до") + " 100",
				          main_label_01);

				// Unit names are chosen by UnitsManager.ChangeUnitsBetween from a metric and an
				// imperial pair, so these labels follow the current measurement system. The grout
				// and glue rows below do the same with kg and lb.
				GUI.Label(rect_main_primerExpense,
				          Translator.GetString("Расход грунтовки")  + " " + UnitsManager.ChangeUnitsBetween(     Units.l,
				                                                                                              Units.gal)
				                                                    + "/" +
				                                                    UnitsManager.ChangeUnitsBetween(Units.sqm, Units.sqft),
				          main_label_01);

				GUI.Label(rect_main_groutExpense,
				          Translator.GetString("Расход затирки") + " " + UnitsManager.ChangeUnitsBetween(    Units.kg,
				                                                                                             Units.lb)
				                                                    + "/" +
				                                                    UnitsManager.ChangeUnitsBetween(Units.sqm, Units.sqft),
				          main_label_01);

				GUI.Label(rect_main_glueExpense,
				          Translator.GetString("Расход клея")  + " " + UnitsManager.ChangeUnitsBetween(     Units.kg,
				                                                                                            Units.lb)
				                                                    + "/" +
				                                                    UnitsManager.ChangeUnitsBetween(Units.sqm, Units.sqft),
				          main_label_01);

				// GUI.Toggle returns the possibly changed state on every pass, so assigning it
				// back is how a click is kept; these three flags change only in settingsManager
				// and nothing else is called here.
				links.settingsManager.allowCheckUpdate = GUI.Toggle(rect_main_update_toggle,
				                                                    links.settingsManager.allowCheckUpdate,
				                                                    string.Empty,
				                                                    styles.toggle_01);

				links.settingsManager.alternativePrint = GUI.Toggle(rect_main_alternativePrint_toggle,
				                                                    links.settingsManager.alternativePrint,
				                                                    string.Empty,
				                                                    styles.toggle_01);

				links.settingsManager.alternativeInstallWebZipCollections
				                                       = GUI.Toggle(rect_main_alternativeCollections_toggle,
				                                                    links.settingsManager.alternativeInstallWebZipCollections,
				                                                    string.Empty,
				                                                    styles.toggle_01);
				// The graphics toggles go through a temporary instead of assigning directly, so
				// that a graphicsSettingsManager setter runs only on the pass where the user
				// actually flips the toggle, not on every GUI pass.
				bool newState                          = false;

				newState = GUI.Toggle(rect_main_postEffects_toggle,
				                      links.settingsManager.postEffects_allow,
				                      string.Empty,
				                      styles.toggle_01);
				// The setter receives the new state and is the only place these flags change from
				// this window; shadows, anti-aliasing and pixel lights below follow the same
				// pattern.
				if(newState != links.settingsManager.postEffects_allow) links.graphicsSettingsManager.SetPostEffects_allow(newState, false);

				newState = GUI.Toggle(rect_main_shadows_toggle,
				                      links.settingsManager.shadows_allow,
				                      string.Empty,
				                      styles.toggle_01);
				if(newState != links.settingsManager.shadows_allow) links.graphicsSettingsManager.SetShadows_allow(newState, false);

				newState = GUI.Toggle(rect_main_antiAliasingLabel_toggle,
				                      links.settingsManager.antiAliasing_allow,
				                      string.Empty,
				                      styles.toggle_01);
				if(newState != links.settingsManager.antiAliasing_allow) links.graphicsSettingsManager.SetAntiAliasing_allow(newState, false);

				newState = GUI.Toggle(                   rect_main_pixelLights_toggle,
				                      links.settingsManager.pixelLights_allow,
				                      string.Empty,
				                      styles.toggle_01);
				if(newState != links.settingsManager.pixelLights_allow) links.graphicsSettingsManager.SetPixelLights_allow(newState, false);

				if(GUI.Button(rect_main_decryptionButton,
				              Translator.GetString("Расшифровать"),
				              styles.standartBlueButton_01))
				{
					// The export runs as a coroutine on this component, so it progresses over
					// frames while the window keeps drawing and is tied to this component's
					// lifetime.
					StartCoroutine(links.parser.ExportCollectionsAsTableWithImages());
				}

				GUI.Label(rect_main_pagesToPrintLabel_01,
				          "1",
				          main_label_01);

				GUI.Label(rect_main_pagesToPrintLabel_02,
				          "2",
				          main_label_01);

				GUI.Label(rect_main_pagesToPrintLabel_03,
				          "3",
				          main_label_01);

				// The three page flags are stored individually, and pagesForPrint is derived from
				// them just below.
				links.settingsManager.allowPrintPage_01 = GUI.Toggle(rect_main_pagesToPrintToggle_01,
				                                                     links.settingsManager.allowPrintPage_01,
				                                                     string.Empty,
				                                                     styles.toggle_01);
				links.settingsManager.allowPrintPage_02 = GUI.Toggle(rect_main_pagesToPrintToggle_02,
				                                                     links.settingsManager.allowPrintPage_02,
				                                                     string.Empty,
				                                                     styles.toggle_01);
				links.settingsManager.allowPrintPage_03 = GUI.Toggle(rect_main_pagesToPrintToggle_03,
				                                                     links.settingsManager.allowPrintPage_03,
				                                                     string.Empty,
				                                                     styles.toggle_01);
				// pagesForPrint is rebuilt from scratch on every pass in ascending order. Example:
				// pages 1 and 3 checked gives "13"; none checked gives an empty string.
				links.settingsManager.pagesForPrint     = string.Empty;
				if(links.settingsManager.allowPrintPage_01) links.settingsManager.pagesForPrint += "1";
				if(links.settingsManager.allowPrintPage_02) links.settingsManager.pagesForPrint += "2";
				if(links.settingsManager.allowPrintPage_03) links.settingsManager.pagesForPrint += "3";

				// The box only displays the current money unit in the current language; the arrow
				// buttons beside it are the only way to change it.
				GUI.Box(rect_main_unitsMoney_label,
				        UnitsManager.GetUnitsMoneyStringByEnum(links.general.currentUnits_money, Translator.language),
				        styles.textField);

				// Left arrow steps to the previous MoneyUnits value and wraps from the first to
				// the last.
				if(GUI.Button(rect_main_unitsMoney_arrow_l, string.Empty, styles.textFieldArrowLeft_01))
				{
					int id = (int)links.general.currentUnits_money;
					      id--;
					// Wrapping uses the number of enum names, so it lines up with the enum only
					// while its values run from 0 to count - 1. Example with three names: from 0
					// the left arrow gives 2.
					if(id < 0) id = System.Enum.GetNames(typeof(MoneyUnits)).Length - 1;
					links.settingsManager.SetUnitMoney((MoneyUnits)(id));
				}
				// Right arrow steps forward and wraps from the last value back to 0; with three
				// names, 2 becomes 0.
				if(GUI.Button(rect_main_unitsMoney_arrow_r, string.Empty, styles.textFieldArrowRight_01))
				{
					int id = (int)links.general.currentUnits_money;
					      id++;
					if(id >= System.Enum.GetNames(typeof(MoneyUnits)).Length) id = 0;
					links.settingsManager.SetUnitMoney((MoneyUnits)(id));
				}

				// The value shown comes from the static General.measurementSystem, while changes
				// go through links.general.ChangeMeasurementSystem.
				GUI.Box(rect_main_measurementSystem_label,
				        UnitsManager.GetMeasurementSystemStringByEnum_02(General.measurementSystem),
				        styles.textField);

				if(GUI.Button(rect_main_measurementSystem_arrow_l, string.Empty, styles.textFieldArrowLeft_01))
				{
					// Left cycles Metric to ImperialFractal to ImperialDecimal and back to Metric;
					// any other value leaves the system unchanged.
					if(     General.measurementSystem == MeasurementSystem.Metric)
							links.general.ChangeMeasurementSystem(MeasurementSystem.ImperialFractal);
					else if(General.measurementSystem == MeasurementSystem.ImperialFractal)
							links.general.ChangeMeasurementSystem(MeasurementSystem.ImperialDecimal);
					else if(General.measurementSystem == MeasurementSystem.ImperialDecimal)
							links.general.ChangeMeasurementSystem(MeasurementSystem.Metric);
				}

				// Right cycles the same three systems in the opposite order: Metric to
				// ImperialDecimal to ImperialFractal and back to Metric.
				if(GUI.Button(rect_main_measurementSystem_arrow_r, string.Empty, styles.textFieldArrowRight_01))
				{
					if(     General.measurementSystem == MeasurementSystem.Metric)
							links.general.ChangeMeasurementSystem(MeasurementSystem.ImperialDecimal);
					else if(General.measurementSystem == MeasurementSystem.ImperialDecimal)
							links.general.ChangeMeasurementSystem(MeasurementSystem.ImperialFractal);
					else if(General.measurementSystem == MeasurementSystem.ImperialFractal)
							links.general.ChangeMeasurementSystem(MeasurementSystem.Metric);
				}

				// The four text fields store raw text in settingsManager on every keystroke; they
				// are checked and corrected only by the apply button below.
				links.settingsManager.qualityDesignProject = GUI.TextField(rect_main_qualityDesignProject_edit,
				                                                           links.settingsManager.qualityDesignProject,
				                                                           styles.textField);

				links.settingsManager.primerExpense = GUI.TextField(rect_main_primerExpense_edit,
				                                                    links.settingsManager.primerExpense,
				                                                    styles.textField);

				links.settingsManager.groutExpense = GUI.TextField(rect_main_groutExpense_edit,
				                                                   links.settingsManager.groutExpense,
				                                                   styles.textField);

				links.settingsManager.glueExpense = GUI.TextField(rect_main_glueExpense_edit,
				                                                  links.settingsManager.glueExpense,
				                                                  styles.textField);
			}	
			// Closes the list group and must pair with the BeginGroup above it; the buttons that
			// follow are again positioned relative to the window group.
			GUI.EndGroup();

			// ЗАКРЫТИЕ ПАНЕЛИ НАСТРОЕК
			if(GUI.Button(rect_closeApplicationSettingWindow_02,
			              Translator.GetString("Отменить"),
			              styles.standartBlueButton_02))
			{
				// Перепроверяем и сохраняем настройки
				links.settingsManager.CheckSettings();
				// Закрываем окошко настроек
				links.guiManager.OpenCloseApplicationSettingWindow(false);
			}

			// Every control above has already written into settingsManager as the user went along,
			// so this method keeps no separate copy of the old values. The apply path below first
			// fixes the text fields and then saves.
			if(GUI.Button(rect_closeApplicationSettingWindow_01,
			              Translator.GetString("Применить и закрыть"),
			              styles.standartOrangeButton_02))
			{
				// Коррекция поля "Качество дизайн-проекта, процентов от 30 до 100"
				try
				{
					// Convert.ToSingle parses with the current culture, and any parse failure
					// lands in the catch below. Examples: "150" becomes 100, "-5" becomes 0, and
					// "45.6" is rounded by "f0" to "46" where the culture uses a dot as the
					// decimal separator.
					float q = Convert.ToSingle(links.settingsManager.qualityDesignProject);
							q = Mathf.Clamp(q, 0, 100);

					links.settingsManager.qualityDesignProject = q.ToString("f0");
				}
				catch
				{
					// Text that cannot be parsed as a number falls back to "100".
					links.settingsManager.qualityDesignProject = "100";
				}

				// Коррекция поля "Расход грунтовки л/кв.м."
				try
				{
					// The parsed value is discarded; the call only tests that the text is a
					// number. Valid text is kept exactly as typed, and only unparseable text is
					// replaced by its default. Grout and glue below follow the same rule.
					float q = Convert.ToSingle(links.settingsManager.primerExpense);
				}
				catch
				{
					links.settingsManager.primerExpense = links.settingsManager.primerExpenseDefault;
				}

				// Коррекция поля "Расход затирки кг/кв.м."
				try
				{
					float q = Convert.ToSingle(links.settingsManager.groutExpense);
				}
				catch
				{
					links.settingsManager.groutExpense = links.settingsManager.groutExpenseDefault;
				}

				// Коррекция поля "Расход клея кг/кв.м."
				try
				{
					float q = Convert.ToSingle(links.settingsManager.glueExpense);
				}
				catch
				{
					links.settingsManager.glueExpense = links.settingsManager.glueExpenseDefault;
				}

				// Перепроверяем и сохраняем настройки
				links.settingsManager.SaveSettings();
				// Закрываем окошко настроек
				links.guiManager.OpenCloseApplicationSettingWindow(false);
			}
		}
		// Closes the window group opened before the list; every BeginGroup must be matched before
		// the GUI pass ends.
		GUI.EndGroup();
	}

    #endregion GUIManagerHome - //

    #region - GUIManagerStart - //

	/// <summary>
	/// Draws one of two screens chosen by links.activator.activationStep; for any other step
	/// nothing is drawn. Unlike the settings window, it uses GUI.Box instead of a group, so every
	/// rectangle here is in screen coordinates built from rect_main_window.xMin and yMin, and
	/// nothing is clipped to the window.
	/// </summary>
	private void ShowActivationWindow()
	{
		// БЛОК АКТИВАЦИИ //
		if(links.activator.activationStep == ActivationStep.InputData)
		{
			// БЛОКИРОВКА ОСТАЛЬНОГО ПРИМИТИВНОГО ГУИ ИЛИ ВЫВОД ОКОШКА ОЖИДАНИЯ
			if(!links.guiManager.onShowWaitWindow) links.guiManager.FadeGUI();

			// БЛОК РАЗМЕРОВ И ПОЗИЦИИ ОКНА
			float w                            = 850.0f;
			// Same height as the settings window but 850 wide. Example: on a 1920x1080 screen the
			// window spans x 535..1385 and y 250..830.
			float h                            = 580.0f;

			Rect rect_main_window              = new Rect(Screen.width/2 - w/2,
			                                              Screen.height/2 - h/2,
			                                              w,
			                                              h);

			// Header text area, 50 pixels in from each side and 20 from the top, 110 pixels high
			// on this screen.
			Rect rect_main_about               = new Rect(rect_main_window.xMin + 50,
			                                              rect_main_window.yMin + 20,
			                                              rect_main_window.width - 100,
			                                              110);

			// Labels are 200 pixels wide starting 30 pixels in; the rows below step down by 38 +
			// 15 = 53 pixels.
			Rect rect_main_login               = new Rect(rect_main_window.xMin + 30,
			                                              rect_main_about.yMax + 30,
			                                              200,
			                                              38);

			// Edit box starts 20 pixels after the label at xMin + 250 and is 850 - 260 = 590 wide,
			// so it ends at xMin + 840, 10 pixels inside the right edge.
			Rect rect_main_login_edit          = new Rect(rect_main_login.xMax + 20,
			                                              rect_main_login.yMin,
			                                              w - 200 - 60,
			                                              33);

			Rect rect_main_password            = new Rect(rect_main_login.xMin,
			                                              rect_main_login.yMax + 15,
			                                              200,
			                                              rect_main_login.height);

			Rect rect_main_password_edit       = new Rect(rect_main_password.xMax + 20,
			                                              rect_main_password.yMin,
			                                              w - 200 - 60,
			                                              33);

			Rect rect_main_instructionRus      = new Rect(rect_main_login.xMin,
			                                              rect_main_password.yMax + 15,
			                                              200,
			                                              rect_main_login.height);

			// The button that opens the instructions sits beside its label, 200x33, in the same
			// column as the edit boxes.
			Rect rect_main_instruction_button  = new Rect(rect_main_instructionRus.xMax + 20,
			                                              rect_main_instructionRus.yMin,
			                                              200,
			                                              33);

			// Кнопки снизу
			Rect rect_closeActivationWindow_01 = new Rect(rect_main_window.xMax - mainButton_width - 5,
			                                              rect_main_window.yMax - mainButton_height - 5,
			                                              mainButton_width,
			                                              mainButton_height);

			// Bottom buttons use xMax and yMax because these rectangles are in screen space; the
			// second sits 5 pixels to the left of the first.
			Rect rect_closeActivationWindow_02 = new Rect(rect_closeActivationWindow_01.xMin - 5 - mainButton_width,
			                                              rect_closeActivationWindow_01.yMin,
			                                              mainButton_width,
			                                              mainButton_height);

			// СТИЛИ
			GUIStyle main_label_01                 = styles.label_01;

			// РИСОВАНИЕ //
			GUI.Box(rect_main_window, string.Empty, styles.window);
			{
				// The window box is drawn first so the labels and fields that follow appear on top
				// of it; the braces after it only group code and do not form a GUI scope.
				GUI.Box(rect_main_about,
				        Translator.GetString("Активация СанВиза\nВведите логин и пароль, используемые вами для входа в личный кабинет prinevel.ru\nЕсли у вас их нет, то обратитесь к техподдержке по адресу support@prinevel.ru"),
				        styles.label_02);

				// ЛОГИН КОМПАНИИ
				GUI.Label(rect_main_login,
				          Translator.GetString("Логин")
				
				                    + ":",
				          main_label_01);

				// Login and password are written into the activator on every keystroke, so
				// CheckActivation reads whatever the fields hold when Next is pressed.
				links.activator.enteredCompanyLogin = GUI.TextField(rect_main_login_edit,
				                                                    links.activator.enteredCompanyLogin,
				                                                    styles.textField);

				// ПАРОЛЬ КОМПАНИИ
				GUI.Label(rect_main_password,
				          Translator.GetString("Пароль")
				
				                    + ":",
				          main_label_01);

				links.activator.enteredCompanyPassword = GUI.TextField(rect_main_password_edit,
				                                                       links.activator.enteredCompanyPassword,
				                                                       styles.textField);

				// ИНСТРУКЦИЯ //
				GUI.Label(rect_main_instructionRus,
				          Translator.GetString("Инструкция по активации")
				
				          + ":",
				          main_label_01);

				if(GUI.Button(rect_main_instruction_button,
				              Translator.GetString("Посмотреть"),
                              styles.standartBlueButton_01))
				{
					// Opens one of two fixed pages: one when the language is Ru, the other for
					// every other language.
					if(Translator.language == Language.Ru)
					{
						Application.OpenURL("http://www.youtube.com/watch?v=qXPOopWBHE4");
					}
					else
					{
						Application.OpenURL("https://www.youtube.com/watch?v=XbCcz7fLjok");
					}
				}

				if(GUI.Button(rect_closeActivationWindow_02,
				              Translator.GetString("Выйти"),
				              styles.standartBlueButton_02))
				{
					// Quits through a coroutine on this component rather than a direct call.
					StartCoroutine(links.general.QuitPrinevel(true));
				}

				if(GUI.Button(rect_closeActivationWindow_01,
				              Translator.GetString("Далее"),
				              styles.standartOrangeButton_02))
				{
					// Starts the activation check as a coroutine; this screen stays as long as
					// activationStep remains InputData, and the switch to the summary screen is
					// left to the activator.
					StartCoroutine(links.activator.CheckActivation(false));
				}
			}
		}
		else if(links.activator.activationStep == ActivationStep.SubmitData)
		{
			// БЛОКИРОВКА ОСТАЛЬНОГО ПРИМИТИВНОГО ГУИ ИЛИ ВЫВОД ОКОШКА ОЖИДАНИЯ
			if(!links.guiManager.onShowWaitWindow) links.guiManager.FadeGUI();

			// БЛОК РАЗМЕРОВ И ПОЗИЦИИ ОКНА
			float w                            = 850.0f;
			float h                            = 580.0f;

			// The summary screen reuses the same 850x580 centred window; its header is 60 pixels
			// high instead of 110.
			Rect rect_main_window              = new Rect(Screen.width/2 - w/2,
			                                              Screen.height/2 - h/2,
			                                              w,
			                                              h);

			Rect rect_main_about               = new Rect(rect_main_window.xMin + 50,
			                                              rect_main_window.yMin + 20,
			                                              rect_main_window.width - 100,
			                                              60);

			// The window background is drawn before the row rectangles are computed; since it
			// needs only rect_main_window, the order does not affect the result.
			GUI.Box(rect_main_window, string.Empty, styles.window);
			float element                      = 33;
			float space_element                = 20;
			float space_block                  = 15;
			// block_rightWidth (380) sizes the left label column and block_leftWidth (850 - 380 -
			// 60 = 410) sizes the right value column.
			float block_rightWidth             = 380;
			float block_leftWidth              = w - block_rightWidth - 60;

			// First row starts 10 pixels below the header, at yMin + 20 + 60 + 10 = yMin + 90, and
			// 30 pixels in from the left.
			Rect rect_main_block_01_left       = new Rect(rect_main_window.xMin + 30,
			                                              rect_main_about.yMax + 10,
			                                              block_rightWidth,
			                                              38);

			// Value boxes start 20 pixels after the labels, at xMin + 30 + 380 + 20 = xMin + 430,
			// and end at xMin + 840.
			Rect rect_main_block_01_right      = new Rect(rect_main_block_01_left.xMax + space_element,
			                                              rect_main_block_01_left.yMin,
			                                              block_leftWidth,
			                                              element);

			// Each following row is 53 pixels lower (38 + 15). The eighth row starts at yMin + 90
			// + 7 * 53 = yMin + 461 and ends at yMin + 499, above the bottom buttons.
			Rect rect_main_block_02_left       = new Rect(rect_main_block_01_left.xMin,
			                                              rect_main_block_01_left.yMax + space_block,
			                                              block_rightWidth,
			                                              rect_main_block_01_left.height);

			Rect rect_main_block_02_right      = new Rect(rect_main_block_02_left.xMax + space_element,
			                                              rect_main_block_02_left.yMin,
			                                              block_leftWidth,
			                                              element);
			Rect rect_main_block_03_left       = new Rect(rect_main_block_01_left.xMin,
			                                              rect_main_block_02_left.yMax + space_block,
			                                              block_rightWidth,
			                                              rect_main_block_01_left.height);

			Rect rect_main_block_03_right      = new Rect(rect_main_block_03_left.xMax + space_element,
			                                              rect_main_block_03_left.yMin,
			                                              block_leftWidth,
			                                              element);
			Rect rect_main_block_04_left       = new Rect(rect_main_block_01_left.xMin,
			                                              rect_main_block_03_left.yMax + space_block,
			                                              block_rightWidth,
			                                              rect_main_block_01_left.height);

			Rect rect_main_block_04_right      = new Rect(rect_main_block_04_left.xMax + space_element,
			                                              rect_main_block_04_left.yMin,
			                                              block_leftWidth,
			                                              element);
			Rect rect_main_block_05_left       = new Rect(rect_main_block_01_left.xMin,
			                                              rect_main_block_04_left.yMax + space_block,
			                                              block_rightWidth,
			                                              rect_main_block_01_left.height);

			Rect rect_main_block_05_right      = new Rect(rect_main_block_05_left.xMax + space_element,
			                                              rect_main_block_05_left.yMin,
			                                              block_leftWidth,
			                                              element);
			Rect rect_main_block_06_left       = new Rect(rect_main_block_01_left.xMin,
			                                              rect_main_block_05_left.yMax + space_block,
			                                              block_rightWidth,
			                                              rect_main_block_01_left.height);

			Rect rect_main_block_06_right      = new Rect(rect_main_block_06_left.xMax + space_element,
			                                              rect_main_block_06_left.yMin,
			                                              block_leftWidth,
			                                              element);
			Rect rect_main_block_07_left       = new Rect(rect_main_block_01_left.xMin,
			                                              rect_main_block_06_left.yMax + space_block,
			                                              block_rightWidth,
			                                              rect_main_block_01_left.height);

			Rect rect_main_block_07_right      = new Rect(rect_main_block_07_left.xMax + space_element,
			                                              rect_main_block_07_left.yMin,
			                                              block_leftWidth,
			                                              element);
			Rect rect_main_block_08_left       = new Rect(rect_main_block_01_left.xMin,
			                                              rect_main_block_07_left.yMax + space_block,
			                                              block_rightWidth,
			                                              rect_main_block_01_left.height);

			Rect rect_main_block_08_right      = new Rect(rect_main_block_08_left.xMax + space_element,
			                                              rect_main_block_08_left.yMin,
			                                              block_leftWidth,
			                                              element);

			// Кнопки снизу
			Rect rect_closeActivationWindow_01 = new Rect(rect_main_window.xMax - mainButton_width - 5,
			                                              rect_main_window.yMax - mainButton_height - 5,
			                                              mainButton_width,
			                                              mainButton_height);

			// Same bottom button layout as the input screen: the main button 5 pixels from the
			// corner, the other to its left.
			Rect rect_closeActivationWindow_02 = new Rect(rect_closeActivationWindow_01.xMin - 5 - mainButton_width,
			                                              rect_closeActivationWindow_01.yMin,
			                                              mainButton_width,
			                                              mainButton_height);

			// СТИЛИ
			GUIStyle main_label_01             = styles.label_01;

			// РИСОВАНИЕ //
			{
				// Labels in the left column pair by row with values in the right: total,
				// activated, cancelled and remaining, each given first for Terminal and then for
				// PC.
				GUI.Box(rect_main_about,
				        Translator.GetString("Активация СанВиза\nИнформация о количестве лицензий"),
				        styles.label_02);

				GUI.Label(rect_main_block_01_left,  
				          Translator.GetString("Всего лицензий (терминал)") + ":",
				          main_label_01);

				GUI.Label(rect_main_block_02_left,
				          Translator.GetString("Всего лицензий (PC)") + ":",
				          main_label_01);

				GUI.Label(rect_main_block_03_left,
                          Translator.GetString("Активировано лицензий (терминал)") + ":",
				          main_label_01);

				GUI.Label(rect_main_block_04_left,
						  Translator.GetString("Активировано лицензий (PC)") + ":",
				          main_label_01);

				GUI.Label(rect_main_block_05_left,
				          Translator.GetString("Отменено активаций (терминал)") + ":",
				          main_label_01);

				GUI.Label(rect_main_block_06_left,
				          Translator.GetString("Отменено активаций (PC)") + ":",
				          main_label_01);

				GUI.Label(rect_main_block_07_left,
				          Translator.GetString("Осталось лицензий (терминал)") + ":",
				          main_label_01);

				GUI.Label(rect_main_block_08_left,
				          Translator.GetString("Осталось лицензий (PC)") + ":",
				          main_label_01);

				// Every value is read from links.activator.foundedUser on every pass and shown as
				// a plain number; this screen has no editing.
				GUI.Label(rect_main_block_01_right,
				          links.activator.foundedUser.GetLicensesCount(Platform.Terminal)        .ToString(),
				          styles.textField);

				GUI.Label(rect_main_block_02_right,
				          links.activator.foundedUser.GetLicensesCount(Platform.PC)              .ToString(),
				          styles.textField);

				GUI.Label(rect_main_block_03_right,
				          links.activator.foundedUser.GetActivationsCount(Platform.Terminal)     .ToString(),
				          styles.textField);

				GUI.Label(rect_main_block_04_right,
						  links.activator.foundedUser.GetActivationsCount(Platform.PC)     .ToString(),
				          styles.textField);

				GUI.Label(rect_main_block_05_right,
				          links.activator.foundedUser.GetCancelsCount(Platform.Terminal)           .ToString(),
				          styles.textField);

				GUI.Label(rect_main_block_06_right,
				          links.activator.foundedUser.GetCancelsCount(Platform.PC)                 .ToString(),
				          styles.textField);

				// Remaining licences come from GetAvailableLicensesCount rather than being
				// computed here from the other counts.
				GUI.Label(rect_main_block_07_right,
				          links.activator.foundedUser.GetAvailableLicensesCount(Platform.Terminal).ToString(),
				          styles.textField);

				GUI.Label(rect_main_block_08_right,
				          links.activator.foundedUser.GetAvailableLicensesCount(Platform.PC)       .ToString(),
				          styles.textField);

				if(GUI.Button(rect_closeActivationWindow_02,
				              Translator.GetString("Назад"),
                              styles.standartBlueButton_02))
				{
					// Going back only resets the step, so the next pass draws the input screen
					// again with the login and password still filled in.
					links.activator.SetActivationStep(ActivationStep.InputData);
				}

				if(GUI.Button(rect_closeActivationWindow_01,
				              Translator.GetString("Активировать"),
				              styles.standartOrangeButton_02))
				{
					// The window is closed before the coroutine is started, so this screen is gone
					// from the next pass while the check runs.
					links.guiManager.OpenCloseActivationWindow(false);
					// Same coroutine and argument as the Next button on the input screen.
					StartCoroutine(links.activator.CheckActivation(false));
				}
			}
		}
	}

	#endregion Start //
} 
