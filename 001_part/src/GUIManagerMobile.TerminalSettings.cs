/*
 * Draws the kiosk settings window with Unity's immediate-mode GUI once per call and writes each
 * edited value straight back into the settings manager. The main window method works out a
 * centered, scrollable layout, then calls ShowApplicationSettingsRow once per setting; each call
 * draws a label plus toggles, a text field, a button or a pair of arrows and moves a shared y
 * cursor down one row. Text rows pair OpenTouchScreenKeyboard with CheckTouchScreenKeyboard under
 * one string key to get edited text back on later frames. While the statistics flag is set, the
 * main window's controls are disabled and the statistics window is drawn over it inside the same
 * group.
 */
using System;
using UnityEngine;
#pragma warning disable 168
#pragma warning disable 219
public partial class GUIManagerMobile : MonoBehaviour
{
	/// <summary>
	/// Builds every frame: sizes and centers the window, applies the scroll offset, draws the 28
	/// setting rows inside a clipped content group, and then draws the fixed Cancel and Save
	/// buttons. Changes to fullscreen and print pages are applied after the rows, and the
	/// statistics overlay is drawn last so that it sits on top.
	/// </summary>
	private void ShowApplicationSettingsWindow_Main_Terminal()
	{
		// The design size is scaled by the GUI ratio and capped by the general manager's maximum
		// window size. The lower bound of 1 keeps the rect from collapsing to zero or going
		// negative.
		float windowWidth = Mathf.Clamp(1270f * this.links.guiManager.ratio, 1f, this.links.guiManagerGeneral.windows_maxWidth);
		float windowHeight = Mathf.Clamp(1320f * this.links.guiManager.ratio, 1f, this.links.guiManagerGeneral.windows_maxHeight);
		// Centers the window on screen. For example, on a 1920-wide screen with windowWidth 1270
		// the left edge is 960 - 635 = 325.
		Rect _window_rect = new Rect(Screen.width / 2f - windowWidth / 2f, Screen.height / 2f - windowHeight / 2f, windowWidth, windowHeight);
		Rect titleRect = new Rect(0f, 0f, windowWidth, 90f * this.links.guiManager.ratio);
		float buttonOffset = 55f * this.links.guiManager.ratio;
		float rowHeight = 100f * this.links.guiManager.ratio;
		float sideOffset = 50f * this.links.guiManager.ratio;
		// Places the Done button in the bottom-right corner, inset by buttonOffset from both
		// edges, in coordinates local to the window group.
		Rect doneButtonRect = new Rect(_window_rect.width - this.links.guiManagerGeneral.standartButton_width_01 - buttonOffset, _window_rect.height - this.links.guiManagerGeneral.standartButton_height_01 - buttonOffset, this.links.guiManagerGeneral.standartButton_width_01, this.links.guiManagerGeneral.standartButton_height_01);
		// Cancel sits in the bottom-left corner, level with Done.
		Rect cancelButtonRect = new Rect(buttonOffset, doneButtonRect.yMin, this.links.guiManagerGeneral.standartButton_width_01, this.links.guiManagerGeneral.standartButton_height_01);
		float scrollArrowHeight = 85f * this.links.guiManager.ratio;
		// The up arrow sits under the title bar, and the down arrow sits just above the bottom
		// buttons. The content area fills the gap between the two arrows, less standartOffset_01
		// on each side.
		Rect scrollUpRect = new Rect(sideOffset, titleRect.yMax + this.links.guiManagerGeneral.standartOffset_02, windowWidth - sideOffset * 2f, scrollArrowHeight);
		Rect scrollDownRect = new Rect(scrollUpRect.xMin, doneButtonRect.yMin - scrollArrowHeight - this.links.guiManagerGeneral.standartOffset_02, scrollUpRect.width, scrollUpRect.height);
		Rect contentRect = new Rect(sideOffset, scrollUpRect.yMax + this.links.guiManagerGeneral.standartOffset_01, scrollUpRect.width, scrollDownRect.yMin - scrollUpRect.yMax - this.links.guiManagerGeneral.standartOffset_01 * 2f);
		// Must equal the number of ShowApplicationSettingsRow calls below (currently 28), because
		// it sets the scroll range. A row added without updating this count would be unreachable
		// by scrolling.
		float rowsCount = 28f;
		// Counts only whole rows that fit. If all 28 fit, needScroll is false and the offset stays
		// 0.
		int visibleRowsCount = Mathf.FloorToInt(contentRect.height / rowHeight);
		bool needScroll = rowsCount > visibleRowsCount;
		float scrollOffset = 0f;
		if (needScroll)
		{
			// The scrollable distance is the total height of the rows minus the visible height. It
			// is stored so ScrollList can limit the shared scroll value, and it is left unchanged
			// when no scroll is needed.
			float scrollHeight = (rowHeight + this.links.guiManagerGeneral.standartOffset_03) * rowsCount - contentRect.height;
			this.links.guiManagerGeneral.applicationSettings_main_scrollHeight = scrollHeight;
			// applicationSettings_main_scrollValue scales the scroll range into a pixel offset.
			// The clamp keeps the offset between 0 and scrollHeight.
			scrollOffset = Mathf.Clamp(scrollHeight * this.links.guiManagerGeneral.applicationSettings_main_scrollValue, 0f, scrollHeight);
		}
		// Passes the statistics-window flag so the main window's controls are disabled while that
		// overlay is open. The returned state must be handed back to EnableGUI before the overlay
		// is drawn.
		GUIState guiState = this.links.guiManager.DisableGUI(this.links.guiManager.onShowApplicationStatisticsWindow, this.links.guiManager.fadeColor_02);
		this.links.guiManagerGeneral.DrawFadeBackground();
		this.links.guiManagerGeneral.DrawShadowForWindow(_window_rect);
		// Every rect drawn from here until the final EndGroup is relative to the window's top-left
		// corner.
		GUI.BeginGroup(_window_rect, string.Empty, this.styles.window);
		GUI.DrawTexture(titleRect, this.guitextures.window_title_background, ScaleMode.StretchToFill);
		this.links.guiManagerGeneral.ShowLabel(titleRect, Translator.GetString("Настройки СанВиза"), "434343", 50, TextAnchor.MiddleCenter);
		// The window rect is passed with both scroll arrows as content_exceptionArea_share.
		Rect[] content_exceptionArea_share = new Rect[]
		{
			_window_rect
		};
		// The arrows use the mouse-input button variant and move the scroll value by scrollSpeed
		// times Time.deltaTime. The step depends on frame time, so it scrolls at the same speed
		// regardless of frame rate; the down arrow passes -1 and the up arrow passes 1.
		if (this.links.guiManagerGeneral.ShowButton_InputMouse(scrollDownRect, this.guitextures.scrollArrow_down, string.Empty, this.styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, new Rect(scrollDownRect.width / 2f - 400f * this.links.guiManager.ratio / 2f, scrollDownRect.height / 2f - 48f * this.links.guiManager.ratio / 2f, 400f * this.links.guiManager.ratio, 48f * this.links.guiManager.ratio), default(Rect), true, content_exceptionArea_share))
		{
			this.links.guiManagerGeneral.ScrollList(ref this.links.guiManagerGeneral.applicationSettings_main_scrollValue, this.links.guiManagerGeneral.scrollSpeed * Time.deltaTime, -1f, this.links.guiManagerGeneral.applicationSettings_main_scrollHeight);
		}
		if (this.links.guiManagerGeneral.ShowButton_InputMouse(scrollUpRect, this.guitextures.scrollArrow_up, string.Empty, this.styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, new Rect(scrollUpRect.width / 2f - 400f * this.links.guiManager.ratio / 2f, scrollUpRect.height / 2f - 48f * this.links.guiManager.ratio / 2f, 400f * this.links.guiManager.ratio, 48f * this.links.guiManager.ratio), default(Rect), true, content_exceptionArea_share))
		{
			this.links.guiManagerGeneral.ScrollList(ref this.links.guiManagerGeneral.applicationSettings_main_scrollValue, this.links.guiManagerGeneral.scrollSpeed * Time.deltaTime, 1f, this.links.guiManagerGeneral.applicationSettings_main_scrollHeight);
		}
		// The nested group clips the rows to contentRect. Row coordinates start at the top of the
		// content area.
		GUI.BeginGroup(contentRect);
		// Starting the cursor at minus the offset shifts every row up. Rows above the visible area
		// are clipped by the group.
		float _yMin = 0f - scrollOffset;
		bool[] rowResult = new bool[0];
		// Each toggle row passes its current value in a one-element array and assigns the returned
		// element back. An unclicked toggle therefore returns its old value unchanged.
		rowResult = this.ShowApplicationSettingsRow(0, Translator.GetString("Проверять обновления") + ":", ref _yMin, new bool[]
		{
			this.links.settingsManager.allowCheckUpdate
		}, new string[0], _window_rect);
		this.links.settingsManager.allowCheckUpdate = rowResult[0];
		rowResult = this.ShowApplicationSettingsRow(0, Translator.GetString("Разрешить печать") + ":", ref _yMin, new bool[]
		{
			this.links.settingsManager.allowPrint
		}, new string[0], _window_rect);
		this.links.settingsManager.allowPrint = rowResult[0];
		rowResult = this.ShowApplicationSettingsRow(0, Translator.GetString("Разрешить отправку на email") + ":", ref _yMin, new bool[]
		{
			this.links.settingsManager.allowSendDesignProjectToMail
		}, new string[0], _window_rect);
		this.links.settingsManager.allowSendDesignProjectToMail = rowResult[0];
		rowResult = this.ShowApplicationSettingsRow(0, Translator.GetString("Печать только в файл") + ":", ref _yMin, new bool[]
		{
			this.links.settingsManager.printOnlyToFile
		}, new string[0], _window_rect);
		this.links.settingsManager.printOnlyToFile = rowResult[0];
		rowResult = this.ShowApplicationSettingsRow(0, Translator.GetString("Альтернативная печать") + ":", ref _yMin, new bool[]
		{
			this.links.settingsManager.alternativePrint
		}, new string[0], _window_rect);
		this.links.settingsManager.alternativePrint = rowResult[0];
		rowResult = this.ShowApplicationSettingsRow(0, Translator.GetString("Альтернативная загрузка коллекций из нашей базы") + ":", ref _yMin, new bool[]
		{
			this.links.settingsManager.alternativeInstallWebZipCollections
		}, new string[0], _window_rect);
		this.links.settingsManager.alternativeInstallWebZipCollections = rowResult[0];
		rowResult = this.ShowApplicationSettingsRow(0, Translator.GetString("Графика. Постэффекты") + ":", ref _yMin, new bool[]
		{
			this.links.settingsManager.postEffects_allow
		}, new string[0], _window_rect);
		// The graphics rows do not assign the field directly. The matching graphicsSettingsManager
		// setter is called only when the value changed, so it runs once per click rather than
		// every frame.
		if (rowResult[0] != this.links.settingsManager.postEffects_allow)
		{
			this.links.graphicsSettingsManager.SetPostEffects_allow(rowResult[0], false);
		}
		rowResult = this.ShowApplicationSettingsRow(0, Translator.GetString("Графика. Тени") + ":", ref _yMin, new bool[]
		{
			this.links.settingsManager.shadows_allow
		}, new string[0], _window_rect);
		if (rowResult[0] != this.links.settingsManager.shadows_allow)
		{
			this.links.graphicsSettingsManager.SetShadows_allow(rowResult[0], false);
		}
		rowResult = this.ShowApplicationSettingsRow(0, Translator.GetString("Графика. Сглаживание") + ":", ref _yMin, new bool[]
		{
			this.links.settingsManager.antiAliasing_allow
		}, new string[0], _window_rect);
		if (rowResult[0] != this.links.settingsManager.antiAliasing_allow)
		{
			this.links.graphicsSettingsManager.SetAntiAliasing_allow(rowResult[0], false);
		}
		rowResult = this.ShowApplicationSettingsRow(0, Translator.GetString("Графика. Пиксельное освещение") + ":", ref _yMin, new bool[]
		{
			this.links.settingsManager.pixelLights_allow
		}, new string[0], _window_rect);
		if (rowResult[0] != this.links.settingsManager.pixelLights_allow)
		{
			this.links.graphicsSettingsManager.SetPixelLights_allow(rowResult[0], false);
		}
		rowResult = this.ShowApplicationSettingsRow(0, Translator.GetString("Разрешить просмотр сметы") + ":", ref _yMin, new bool[]
		{
			this.links.settingsManager.allowShowBudget
		}, new string[0], _window_rect);
		this.links.settingsManager.allowShowBudget = rowResult[0];
		// Three toggles share one row. The labels "1", "2" and "3" are drawn to the left of each
		// toggle, and the results map back to the page flags in order.
		rowResult = this.ShowApplicationSettingsRow(0, Translator.GetString("Печатать страницы") + ":", ref _yMin, new bool[]
		{
			this.links.settingsManager.allowPrintPage_01,
			this.links.settingsManager.allowPrintPage_02,
			this.links.settingsManager.allowPrintPage_03
		}, new string[]
		{
			"1",
			"2",
			"3"
		}, _window_rect);
		this.links.settingsManager.allowPrintPage_01 = rowResult[0];
		this.links.settingsManager.allowPrintPage_02 = rowResult[1];
		this.links.settingsManager.allowPrintPage_03 = rowResult[2];
		// For text rows, a click opens the touch keyboard under a string key.
		// CheckTouchScreenKeyboard is called every frame with the same key so that fieldText can
		// pick up edited text after the frame of the click. The result is written back to the
		// setting each frame, whether or not the text changed.
		string fieldText = this.links.settingsManager.applicationPassword;
		rowResult = this.ShowApplicationSettingsRow(1, Translator.GetString("Пароль для меню и печати") + ":", ref _yMin, new bool[1], new string[]
		{
			fieldText
		}, _window_rect);
		if (rowResult[0])
		{
			this.links.guiManagerGeneral.OpenTouchScreenKeyboard("applicationPassword", this.links.settingsManager.applicationPassword, Translator.GetString("пароль"), 1, false, false, false, false, string.Empty, Translator.GetString("пароль"));
		}
		this.links.guiManagerGeneral.CheckTouchScreenKeyboard("applicationPassword", ref fieldText, false);
		this.links.settingsManager.applicationPassword = fieldText;
		rowResult = this.ShowApplicationSettingsRow(0, Translator.GetString("Запрашивать пароль для открытия меню") + ":", ref _yMin, new bool[]
		{
			this.links.settingsManager.menuLocked
		}, new string[0], _window_rect);
		this.links.settingsManager.menuLocked = rowResult[0];
		rowResult = this.ShowApplicationSettingsRow(0, Translator.GetString("Запрашивать пароль для печати") + ":", ref _yMin, new bool[]
		{
			this.links.settingsManager.printLocked
		}, new string[0], _window_rect);
		this.links.settingsManager.printLocked = rowResult[0];
		// An arrow row returns two flags, left click and right click, so it needs a two-element
		// array. The middle shows the current money unit's name in the current language.
		rowResult = this.ShowApplicationSettingsRow(3, Translator.GetString("Денежные единицы") + ":", ref _yMin, new bool[2], new string[]
		{
			UnitsManager.GetUnitsMoneyStringByEnum(this.links.general.currentUnits_money, Translator.language)
		}, _window_rect);
		// With else-if, only one arrow handler runs per frame, and a left click takes precedence.
		if (rowResult[0])
		{
			this.ApplicationSettingsWindow_MoneyUnitsLeftArrowButton_Click();
		}
		else if (rowResult[1])
		{
			this.ApplicationSettingsWindow_MoneyUnitsRightArrowButton_Click();
		}
		fieldText = this.links.settingsManager.primerExpense;
		// The unit part of the label comes from UnitsManager.ChangeUnitsBetween for volume (or
		// mass) and area.
		rowResult = this.ShowApplicationSettingsRow(1, string.Concat(new string[]
		{
			Translator.GetString("Расход грунтовки"),
			", ",
			UnitsManager.ChangeUnitsBetween(Units.l, Units.gal),
			"/",
			UnitsManager.ChangeUnitsBetween(Units.sqm, Units.sqft),
			":"
		}), ref _yMin, new bool[1], new string[]
		{
			fieldText
		}, _window_rect);
		if (rowResult[0])
		{
			this.links.guiManagerGeneral.OpenTouchScreenKeyboard("primerExpense", this.links.settingsManager.primerExpense, Translator.GetString("л/м2"), 1, false, false, false, false, string.Empty, Translator.GetString("количество"));
		}
		this.links.guiManagerGeneral.CheckTouchScreenKeyboard("primerExpense", ref fieldText, false);
		this.links.settingsManager.primerExpense = fieldText;
		fieldText = this.links.settingsManager.groutExpense;
		rowResult = this.ShowApplicationSettingsRow(1, string.Concat(new string[]
		{
			Translator.GetString("Расход затирки"),
			", ",
			UnitsManager.ChangeUnitsBetween(Units.kg, Units.lb),
			"/",
			UnitsManager.ChangeUnitsBetween(Units.sqm, Units.sqft),
			":"
		}), ref _yMin, new bool[1], new string[]
		{
			fieldText
		}, _window_rect);
		if (rowResult[0])
		{
			this.links.guiManagerGeneral.OpenTouchScreenKeyboard("groutExpense", this.links.settingsManager.groutExpense, Translator.GetString("кг/м2"), 1, false, false, false, false, string.Empty, Translator.GetString("количество"));
		}
		this.links.guiManagerGeneral.CheckTouchScreenKeyboard("groutExpense", ref fieldText, false);
		this.links.settingsManager.groutExpense = fieldText;
		fieldText = this.links.settingsManager.glueExpense;
		rowResult = this.ShowApplicationSettingsRow(1, string.Concat(new string[]
		{
			Translator.GetString("Расход клея"),
			", ",
			UnitsManager.ChangeUnitsBetween(Units.kg, Units.lb),
			"/",
			UnitsManager.ChangeUnitsBetween(Units.sqm, Units.sqft),
			":"
		}), ref _yMin, new bool[1], new string[]
		{
			fieldText
		}, _window_rect);
		if (rowResult[0])
		{
			this.links.guiManagerGeneral.OpenTouchScreenKeyboard("glueExpense", this.links.settingsManager.glueExpense, Translator.GetString("кг/м2"), 1, false, false, false, false, string.Empty, Translator.GetString("количество"));
		}
		this.links.guiManagerGeneral.CheckTouchScreenKeyboard("glueExpense", ref fieldText, false);
		this.links.settingsManager.glueExpense = fieldText;
		// A button row returns true on the frame its button is pressed, which opens the statistics
		// window through its click handler.
		rowResult = this.ShowApplicationSettingsRow(2, Translator.GetString("Статистика СанВиза") + ":", ref _yMin, new bool[1], new string[]
		{
			Translator.GetString("Открыть")
		}, _window_rect);
		if (rowResult[0])
		{
			this.ApplicationSettingsWindow_OpenApplicationStatistics_Click();
		}
		// The value before the row is kept so the fullscreen change can be detected after the
		// content group closes.
		bool forceFullscreen = this.links.settingsManager.forceFullscreen;
		rowResult = this.ShowApplicationSettingsRow(0, Translator.GetString("Полноэкранный режим") + ":", ref _yMin, new bool[]
		{
			this.links.settingsManager.forceFullscreen
		}, new string[0], _window_rect);
		this.links.settingsManager.forceFullscreen = rowResult[0];
		rowResult = this.ShowApplicationSettingsRow(0, Translator.GetString("Собирать статистику") + ":", ref _yMin, new bool[]
		{
			this.links.settingsManager.allowSaveStatistics
		}, new string[0], _window_rect);
		this.links.settingsManager.allowSaveStatistics = rowResult[0];
		fieldText = this.links.settingsManager.extraTextForPrint;
		rowResult = this.ShowApplicationSettingsRow(1, Translator.GetString("Дополнительное сообщение при печати") + ":", ref _yMin, new bool[1], new string[]
		{
			fieldText
		}, _window_rect);
		if (rowResult[0])
		{
			this.links.guiManagerGeneral.OpenTouchScreenKeyboard("extraTextForPrint", this.links.settingsManager.extraTextForPrint, Translator.GetString("кг/м2"), 0, false, false, false, false, string.Empty, Translator.GetString("количество"));
		}
		this.links.guiManagerGeneral.CheckTouchScreenKeyboard("extraTextForPrint", ref fieldText, false);
		this.links.settingsManager.extraTextForPrint = fieldText;
		rowResult = this.ShowApplicationSettingsRow(0, Translator.GetString("Разрешить дополнительное сообщение\nпри печати") + ":", ref _yMin, new bool[]
		{
			this.links.settingsManager.allowExtraTextForPrint
		}, new string[0], _window_rect);
		this.links.settingsManager.allowExtraTextForPrint = rowResult[0];
		rowResult = this.ShowApplicationSettingsRow(0, Translator.GetString("Разрешить сброс СанВиза при бездействии") + ":", ref _yMin, new bool[]
		{
			this.links.settingsManager.allowResetApplication
		}, new string[0], _window_rect);
		this.links.settingsManager.allowResetApplication = rowResult[0];
		rowResult = this.ShowApplicationSettingsRow(2, Translator.GetString("Создание стикеров") + " (" + Translator.GetString("ЧБ") + "):", ref _yMin, new bool[1], new string[]
		{
			Translator.GetString("Создать")
		}, _window_rect);
		if (rowResult[0])
		{
			this.ApplicationSettingsWindow_CreateBlackStickersButton_Click();
		}
		rowResult = this.ShowApplicationSettingsRow(2, Translator.GetString("Создание стикеров") + " (" + Translator.GetString("цветные") + "):", ref _yMin, new bool[1], new string[]
		{
			Translator.GetString("Создать")
		}, _window_rect);
		if (rowResult[0])
		{
			this.ApplicationSettingsWindow_CreateColorStickersButton_Click();
		}
		rowResult = this.ShowApplicationSettingsRow(2, Translator.GetString("Расшифровка коллекций") + ":", ref _yMin, new bool[1], new string[]
		{
			Translator.GetString("Расшифровать")
		}, _window_rect);
		if (rowResult[0])
		{
			this.ApplicationSettingsWindow_ExportCollectionsAsTableWithImagesButton_Click();
		}
		// Closes the scrolling content group. Everything after this point is placed in window
		// coordinates and does not scroll.
		GUI.EndGroup();
		// SetFullscreen is called only on the frame the toggle changes, not every frame.
		if (forceFullscreen != this.links.settingsManager.forceFullscreen)
		{
			if (this.links.settingsManager.forceFullscreen)
			{
				this.links.general.SetFullscreen(true);
			}
			else
			{
				this.links.general.SetFullscreen(false);
			}
		}
		// pagesForPrint is rebuilt every frame from the three page flags. For example, pages 1 and
		// 3 on gives "13", and no pages gives an empty string.
		this.links.settingsManager.pagesForPrint = string.Empty;
		if (this.links.settingsManager.allowPrintPage_01)
		{
			this.links.settingsManager.pagesForPrint += "1";
		}
		if (this.links.settingsManager.allowPrintPage_02)
		{
			this.links.settingsManager.pagesForPrint += "2";
		}
		if (this.links.settingsManager.allowPrintPage_03)
		{
			this.links.settingsManager.pagesForPrint += "3";
		}
		// The buttons are drawn after the content group, so they stay fixed and are not clipped by
		// the scroll area.
		if (this.links.guiManagerGeneral.ShowButton(cancelButtonRect, Translator.GetString("Отменить"), this.styles.standartButton_01, "ffffff", 50, TextAnchor.MiddleCenter))
		{
			this.ApplicationSettingsWindow_CancelButton_Click();
		}
		if (this.links.guiManagerGeneral.ShowButton(doneButtonRect, Translator.GetString("Сохранить\nи закрыть"), this.styles.standartButton_04, "ffffff", 50, TextAnchor.MiddleCenter))
		{
			this.ApplicationSettingsWindow_DoneButton_Click();
		}
		// Restores the GUI state saved by DisableGUI before the overlay is drawn, so the overlay's
		// own controls are not disabled.
		this.links.guiManager.EnableGUI(guiState);
		if (this.links.guiManager.onShowApplicationStatisticsWindow)
		{
			// Drawn inside the outer window group, so the overlay uses the window's local
			// coordinates and covers the whole window.
			this.ShowApplicationSettingsWindow_ApplicationStatistics_Terminal(_window_rect);
		}
		GUI.EndGroup();
	}
	/// <summary>
	/// Draws the statistics overlay at the size of the settings window. It must be called inside
	/// the settings window's group, because it places itself at 0,0. Values are shown read-only in
	/// text-field rows, and the Close button clears the window flag through
	/// OpenCloseApplicationsStatisticsWindow(false).
	/// </summary>
	private void ShowApplicationSettingsWindow_ApplicationStatistics_Terminal(Rect _window_rect)
	{
		float width = _window_rect.width;
		float height = _window_rect.height;
		float buttonOffset = 55f * this.links.guiManager.ratio;
		// The origin is (0,0) because the caller's group has already moved drawing to the window's
		// position; only the width and height of _window_rect are used.
		Rect windowRect = new Rect(0f, 0f, width, height);
		float yMin = 0f;
		Rect closeButtonRect = new Rect(windowRect.width - this.links.guiManagerGeneral.standartButton_width_01 - buttonOffset, windowRect.height - this.links.guiManagerGeneral.standartButton_height_01 - buttonOffset, this.links.guiManagerGeneral.standartButton_width_01, this.links.guiManagerGeneral.standartButton_height_01);
		this.links.guiManagerGeneral.DrawFadeBackground();
		this.links.guiManagerGeneral.DrawShadowForWindow(windowRect);
		GUI.BeginGroup(windowRect, string.Empty, this.styles.window);
		// When no statistics object exists, only the empty window and the Close button are shown.
		if (this.links.statisticsManager.statistics != null)
		{
			// The row results are ignored, so clicking a statistics value does nothing. workTime
			// and activityTime use format "f0" (no decimals) and activityPercent uses "f2" (two
			// decimals).
			this.ShowApplicationSettingsRow(1, Translator.GetString("Количество дизайн-проектов") + ":", ref yMin, new bool[1], new string[]
			{
				this.links.statisticsManager.statistics.countDesignProjects.ToString()
			}, windowRect);
			this.ShowApplicationSettingsRow(1, Translator.GetString("Время работы") + ":", ref yMin, new bool[1], new string[]
			{
				this.links.statisticsManager.statistics.workTime.ToString("f0")
			}, windowRect);
			this.ShowApplicationSettingsRow(1, Translator.GetString("Время активности") + ":", ref yMin, new bool[1], new string[]
			{
				this.links.statisticsManager.statistics.activityTime.ToString("f0")
			}, windowRect);
			this.ShowApplicationSettingsRow(1, Translator.GetString("Доля активности") + ":", ref yMin, new bool[1], new string[]
			{
				this.links.statisticsManager.statistics.activityPercent.ToString("f2")
			}, windowRect);
		}
		// Close sits in the bottom-right corner, inset by buttonOffset from both edges, like the
		// main window's Done button.
		if (this.links.guiManagerGeneral.ShowButton(closeButtonRect, Translator.GetString("Закрыть"), this.styles.standartButton_04, "ffffff", 50, TextAnchor.MiddleCenter))
		{
			this.links.guiManager.OpenCloseApplicationsStatisticsWindow(false);
		}
		GUI.EndGroup();
	}
	/// <summary>
	/// Draws one labeled row at _yMin and advances _yMin past it. The return value depends on
	/// _row_type. Type 0 returns the toggle values, with clicked ones flipped. Type 1 returns true
	/// if the text field was pressed. Type 2 returns true if the button was pressed. Type 3 returns
	/// left and right arrow presses in elements 0 and 1. Types 1 and 2 read _labels[i], so _labels
	/// needs at least as many entries as _values.
	/// </summary>
	private bool[] ShowApplicationSettingsRow(int _row_type, string _rowLabel, ref float _yMin, bool[] _values, string[] _labels, Rect _window_rect)
	{
		// Starting from a copy of the inputs means only clicked toggles change. For types 1 to 3,
		// the all-false input means "not pressed" unless a press sets an element.
		bool[] result = new bool[_values.Length];
		_values.CopyTo(result, 0);
		int count = _values.Length;
		// An arrow row draws both arrows in one pass, so it loops once even though it reports two
		// results. The caller must still pass a _values array of at least two elements, or
		// result[1] is out of range.
		if (_row_type == 3)
		{
			count = 1;
		}
		float xOffset = 0f * this.links.guiManager.ratio;
		float rowHeight = 90f * this.links.guiManager.ratio;
		// The label takes half the window width, and the control area takes the rest minus
		// 100*ratio. At ratio 1 and width 1270 that gives 635 + 535 = 1170, the same as the main
		// content width of 1270 - 2*50.
		float labelWidth = _window_rect.width / 2f;
		float controlWidth = _window_rect.width - labelWidth - 100f * this.links.guiManager.ratio;
		float rowWidth = labelWidth + controlWidth;
		float toggleSize = 50f * this.links.guiManager.ratio;
		// Centers the 50*ratio toggle and button vertically in the 90*ratio row, with a top margin
		// of 20*ratio at ratio 1.
		float toggleOffset = (rowHeight - toggleSize) / 2f;
		float toggleSpacing = 80f * this.links.guiManager.ratio;
		float buttonWidth = 250f * this.links.guiManager.ratio;
		Rect rowRect = new Rect(xOffset, _yMin, rowWidth, rowHeight);
		Rect labelRect = new Rect(xOffset, rowRect.yMin, labelWidth, rowRect.height);
		Rect toggleRect = new Rect(labelRect.xMax, labelRect.yMin + toggleOffset, toggleSize, toggleSize);
		Rect textFieldRect = new Rect(labelRect.xMax, labelRect.yMin, controlWidth, rowHeight);
		Rect buttonRect = new Rect(labelRect.xMax, labelRect.yMin + toggleOffset, buttonWidth, toggleSize);
		// The arrow layout is a left arrow 0.72 of the row height wide (64.8 at ratio 1), then a
		// 160-wide value, then a right arrow the same size as the left.
		Rect leftArrowRect = new Rect(labelRect.xMax, labelRect.yMin, rowHeight * 0.72f, rowHeight);
		Rect valueRect = new Rect(leftArrowRect.xMax, labelRect.yMin, 160f * this.links.guiManager.ratio, rowHeight);
		Rect rightArrowRect = new Rect(valueRect.xMax, labelRect.yMin, leftArrowRect.width, leftArrowRect.height);
		// Moves the cursor before anything is drawn, by the row height plus a 10*ratio gap (100 in
		// total at ratio 1), so the caller's next row starts below this one.
		_yMin = rowRect.yMax + 10f * this.links.guiManager.ratio;
		this.links.guiManagerGeneral.ShowLabel(labelRect, _rowLabel, "434343", 36, TextAnchor.MiddleLeft);
		for (int i = 0; i < count; i++)
		{
			if (_row_type == 0)
			{
				if (_labels.Length > i)
				{
					// A toggle's caption fills the 80*ratio gap to its left. For the first toggle
					// this gap falls inside the label column.
					this.links.guiManagerGeneral.ShowLabel(new Rect(toggleRect.xMin - toggleSpacing, toggleRect.yMin, toggleSpacing, toggleRect.height), _labels[i], "646464", 36, TextAnchor.MiddleCenter);
				}
				// Clicking shows the flipped value in the result. The toggle image reflects the
				// incoming value, so the change appears from the next frame on.
				if (this.links.guiManagerGeneral.ShowButton(toggleRect, _values[i] ? this.guitextures.toggle_01_on : this.guitextures.toggle_01_off, (GUIStyle)null, false))
				{
					result[i] = !_values[i];
				}
				// Each later toggle shifts right by its width plus the spacing. At ratio 1 the
				// three page toggles start at x 635, 765 and 895.
				toggleRect = new Rect(toggleRect.xMax + toggleSpacing, toggleRect.yMin, toggleRect.width, toggleRect.height);
			}
			if (_row_type == 1)
			{
				// The text is drawn as a button with the text-field style. The row reports a tap
				// rather than editing the text itself; the caller does the editing through the
				// touch keyboard.
				result[i] = this.links.guiManagerGeneral.ShowButton(textFieldRect, _labels[i], this.styles.textField_01, "2a80b9", 36, TextAnchor.MiddleCenter);
			}
			if (_row_type == 2)
			{
				result[i] = this.links.guiManagerGeneral.ShowButton(buttonRect, _labels[i], this.styles.standartButton_01, "ffffff", 24, TextAnchor.MiddleCenter, false);
			}
			if (_row_type == 3)
			{
				result[0] = this.links.guiManagerGeneral.ShowButton(leftArrowRect, (Texture2D)null, this.styles.textfieldArrow_01_left, false);
				// The value display is a styled button, and its click result is discarded.
				this.links.guiManagerGeneral.ShowButton(valueRect, _labels[0], (GUIStyle)null, "2a80b9", 36, TextAnchor.MiddleCenter);
				result[1] = this.links.guiManagerGeneral.ShowButton(rightArrowRect, (Texture2D)null, this.styles.textfieldArrow_01_right, false);
			}
		}
		return result;
	}
}
