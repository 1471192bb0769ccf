/*
 * Draws the mobile application-settings dialog with Unity's immediate-mode GUI and copies each
 * row's result back into links.settingsManager on every pass. The main method sizes and centres a
 * window, then lays out a title strip, two scroll arrows, a clipped scroll area between them and
 * two bottom buttons. It emits the rows through ShowApplicationSettingsRow, sharing a running rowY
 * between calls. Text rows are edited on the on-screen keyboard through paired Open/Check calls
 * keyed by a field name. Secondary windows are flagged on links.guiManager and drawn last, inside
 * the main window's group; the design-project one, defined here, reuses the same scroll scheme and
 * trims its strings.
 */
using UnityEngine;

public partial class GUIManagerMobile : MonoBehaviour
{
    #region Region

    /// <summary>
    /// Recomputes all layout from links.guiManager.ratio on each call, so nothing is cached between
    /// passes. Geometry is built top-down: title strip, top arrow under it, bottom arrow above the
    /// bottom buttons, and the scroll area filling the gap between the two arrows.
    /// </summary>
    private void ShowApplicationSettingsWindow_Main_Mobile()
    {
        // размеры окна
        float window_width = Mathf.Clamp(1600 * links.guiManager.ratio, 1, links.guiManagerGeneral.windows_maxWidth);
        // Each side scales a base size by ratio and is clamped to between 1 and the window
        // maximum; e.g. with ratio 0.5 the window is 800 x 660 unless the maxima are smaller.
        // window_rect then centres it by subtracting half of each side from the screen centre.
        float window_height = Mathf.Clamp(1320 * links.guiManager.ratio, 1, links.guiManagerGeneral.windows_maxHeight);
        // позиция окна
        Rect window_rect = new Rect(Screen.width / 2f - window_width / 2f, Screen.height / 2f - window_height / 2f, window_width, window_height);

        // прямоугольник заголовка окна
        Rect windowTitle_rect = new Rect(0, 0, window_width, 90 * links.guiManager.ratio);
        // высота строк
        float rowHeight = 55 * links.guiManager.ratio;
        // periodHeight is the per-row slot used for the visibility and scroll maths below, while
        // rowHeight also serves as the margin between the bottom buttons and the window edges.
        float periodHeight = 100 * links.guiManager.ratio;
        float periodX = 50 * links.guiManager.ratio;
        // прямоугольник кнопки "отменить"
        Rect cancelButton_rect = new Rect(window_rect.width - links.guiManagerGeneral.standartButton_width_01 - rowHeight, window_rect.height - links.guiManagerGeneral.standartButton_height_01 - rowHeight, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);
        // прямоугольник кнопки "сохранить"
        Rect submitButton_rect = new Rect(rowHeight, cancelButton_rect.yMin, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);
        // высота кнопок скроллинга
        float scrollButtonHeight = 85 * links.guiManager.ratio;
        // развернутые кнопки для скроллинга
        Rect scrollButtonTop_rect = new Rect(periodX, windowTitle_rect.yMax + links.guiManagerGeneral.standartOffset_02, window_width - periodX * 2, scrollButtonHeight);
        // The bottom arrow sits standartOffset_02 above the bottom buttons and shares the top
        // arrow's x and width, so both arrows span the window minus periodX on each side.
        Rect scrollButtonBottom_rect = new Rect(scrollButtonTop_rect.xMin, submitButton_rect.yMin - scrollButtonHeight - links.guiManagerGeneral.standartOffset_02, scrollButtonTop_rect.width, scrollButtonTop_rect.height);
        // прямоугольник окна с прокруткой, высчитываем, чтобы не залезать за кнопки скроллинга
        Rect periodScroll_rect = new Rect(periodX, scrollButtonTop_rect.yMax + links.guiManagerGeneral.standartOffset_01, scrollButtonTop_rect.width, scrollButtonBottom_rect.yMin - scrollButtonTop_rect.yMax - links.guiManagerGeneral.standartOffset_01 * 2);

        // количество строчек
        float rowsCount = 22;
        // The floor counts a partly visible row as hidden; e.g. a 750-high area with 100-high rows
        // gives 7, and with the fixed count of 22 the list becomes scrollable.
        int maxVisibleRows = Mathf.FloorToInt(periodScroll_rect.height / periodHeight);
        bool showRowsScroll = rowsCount > maxVisibleRows;
        // смещение прокрутки
        float scrollValue = 0;
        // The stored applicationSettings_main_scrollValue is used as a fraction of the scroll
        // range. scrollHeight is the whole row stack (slot plus standartOffset_03 per row) minus
        // the visible height, and the pixel offset is that fraction of it, clamped. E.g. 22 x 110
        // = 2420 minus a 750 area gives 1670, and a fraction of 0.5 yields 835. When nothing needs
        // scrolling the offset stays 0 and the saved scrollHeight keeps its earlier value.
        if (showRowsScroll)
        {
            // максимальная высота окна с прокруткой
            float scrollHeight = (periodHeight + links.guiManagerGeneral.standartOffset_03) * rowsCount - periodScroll_rect.height;
            // сохраняем
            links.guiManagerGeneral.applicationSettings_main_scrollHeight = scrollHeight;
            // высчитываем высоту прокрутки
            scrollValue = Mathf.Clamp(scrollHeight * links.guiManagerGeneral.applicationSettings_main_scrollValue, 0, scrollHeight);
        }

        // отключаем интерфейс, если открыто стороннее окно
        GUIState lastGUIState = links.guiManager.DisableGUI(links.guiManager.onShowDesignProjectSettingsWindow || links.guiManager.onShowMailSendingSettingsWindow || links.guiManager.onShowTabletsSyncSettingsWindow || links.guiManager.onShowCollectionEditorSettingsWindow || links.guiManager.onShowOtherSettingsWindow || links.guiManager.onShowApplicationStatisticsWindow, links.guiManager.fadeColor_02);

        // фон
        links.guiManagerGeneral.DrawFadeBackground();
        // тень
        links.guiManagerGeneral.DrawShadowForWindow(window_rect);

        // начало окна
        GUI.BeginGroup(window_rect, string.Empty, styles.window);

        // рисуем прямоугольник названия окна
        GUI.DrawTexture(windowTitle_rect, guitextures.window_title_background);
        links.guiManagerGeneral.ShowLabel(windowTitle_rect, Translator.GetString("Настройки СанВиза"), "434343", 50, TextAnchor.MiddleCenter);

        // прокрутка вниз
        if (links.guiManagerGeneral.ShowButton(scrollButtonBottom_rect, guitextures.scrollArrow_down, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, new Rect(scrollButtonBottom_rect.width / 2 - 400 * links.guiManager.ratio / 2, scrollButtonBottom_rect.height / 2 - 48 * links.guiManager.ratio / 2, 400 * links.guiManager.ratio, 48 * links.guiManager.ratio)))
        {
            // The down arrow passes -1 and the up arrow +1, each with scrollSpeed times
            // Time.deltaTime, so the step depends on frame time rather than frame count. The range
            // passed is the scrollHeight saved above, which is why that value is kept on
            // guiManagerGeneral.
            links.guiManagerGeneral.ScrollList(ref links.guiManagerGeneral.applicationSettings_main_scrollValue, links.guiManagerGeneral.scrollSpeed * Time.deltaTime, -1f, links.guiManagerGeneral.applicationSettings_main_scrollHeight);
        }
        // прокрутка вверх
        if (links.guiManagerGeneral.ShowButton(scrollButtonTop_rect, guitextures.scrollArrow_up, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, new Rect(scrollButtonTop_rect.width / 2 - 400 * links.guiManager.ratio / 2, scrollButtonTop_rect.height / 2 - 48 * links.guiManager.ratio / 2, 400 * links.guiManager.ratio, 48 * links.guiManager.ratio)))
        {
            // Same call as the down arrow with the direction flipped. Both arrows are drawn even
            // when the list fits; then the computed offset stays 0 whatever the stored fraction
            // says.
            links.guiManagerGeneral.ScrollList(ref links.guiManagerGeneral.applicationSettings_main_scrollValue, links.guiManagerGeneral.scrollSpeed * Time.deltaTime, 1f, links.guiManagerGeneral.applicationSettings_main_scrollHeight);
        }

        // начало окна с прокруткой
        GUI.BeginGroup(periodScroll_rect);

        // Y координата строчки
        float rowY = 0 - scrollValue;
        // rowY starts negative by the scroll offset, so the first rows land above the group's clip
        // rect. It is passed by ref to every row call, so each row's position depends on the calls
        // before it and rows must be emitted in display order. The empty array is only a
        // placeholder that the first row replaces.
        bool[] rowResult = new bool[0];

        // помещаем страницы в печать
        rowResult = ShowApplicationSettingsRow(0, Translator.GetString("Печатать страницы") + ":", ref rowY, new bool[3] { links.settingsManager.allowPrintPage_01, links.settingsManager.allowPrintPage_02, links.settingsManager.allowPrintPage_03 }, new string[3] { "1", "2", "3" }, window_rect);
        // заносим выбранные страницы
        links.settingsManager.allowPrintPage_01 = rowResult[0];
        // Kind 0 rows get one flag per option and are read back by the same index, so index 1 maps
        // to page 2 here, paired with the label "2".
        links.settingsManager.allowPrintPage_02 = rowResult[1];
        links.settingsManager.allowPrintPage_03 = rowResult[2];

        // Графика. Постэффекты
        rowResult = ShowApplicationSettingsRow(0, Translator.GetString("Графика. Постэффекты") + ":", ref rowY, new bool[1] { links.settingsManager.postEffects_allow }, new string[0], window_rect);
        // The setter runs only when the returned flag differs from the stored one, so an unchanged
        // toggle causes no graphics call on repeated passes. Shadows, anti-aliasing and pixel
        // lights below follow the same compare-then-set pattern.
        if (rowResult[0] != links.settingsManager.postEffects_allow)
        {
            links.graphicsSettingsManager.SetPostEffects_allow(rowResult[0], false);
        }
        
        // Графика. Тени
        rowResult = ShowApplicationSettingsRow(0, Translator.GetString("Графика. Тени") + ":", ref rowY, new bool[1] { links.settingsManager.shadows_allow }, new string[0], window_rect);
        if (rowResult[0] != links.settingsManager.shadows_allow)
        {
            links.graphicsSettingsManager.SetShadows_allow(rowResult[0], false);
        }
        
        // Графика. Сглаживание
        rowResult = ShowApplicationSettingsRow(0, Translator.GetString("Графика. Сглаживание") + ":", ref rowY, new bool[1] { links.settingsManager.antiAliasing_allow }, new string[0], window_rect);
        if (rowResult[0] != links.settingsManager.antiAliasing_allow)
        {
            links.graphicsSettingsManager.SetAntiAliasing_allow(rowResult[0], false);
        }

        // Графика. Пиксельное освещение
        rowResult = ShowApplicationSettingsRow(0, Translator.GetString("Графика. Пиксельное освещение") + ":", ref rowY, new bool[1] { links.settingsManager.pixelLights_allow }, new string[0], window_rect);
        if (rowResult[0] != links.settingsManager.pixelLights_allow)
        {
            links.graphicsSettingsManager.SetPixelLights_allow(rowResult[0], false);
        }

        // денежные единицы
        rowResult = ShowApplicationSettingsRow(3, Translator.GetString("Денежные единицы") + ":", ref rowY, new bool[2], new string[1] { UnitsManager.GetUnitsMoneyStringByEnum(links.general.currentUnits_money, Translator.language) }, window_rect);
        // Kind 3 rows receive two empty flags and one caption, here the current money unit text.
        // Index 0 is handled as the left arrow and index 1 as the right; the else-if means at most
        // one handler runs per pass even if both come back true.
        if (rowResult[0])
        {
            ApplicationSettingsWindow_MoneyUnitsLeftArrowButton_Click();
        }
        else if (rowResult[1])
        {
            ApplicationSettingsWindow_MoneyUnitsRightArrowButton_Click();
        }

        // система измерений
        rowResult = ShowApplicationSettingsRow(3, Translator.GetString("Система измерений") + ":", ref rowY, new bool[2], new string[1] { UnitsManager.GetMeasurementSystemStringByEnum_02(General.measurementSystem) }, window_rect);
        // Same two-arrow pattern, captioned with the text for the current
        // General.measurementSystem.
        if (rowResult[0])
        {
            ApplicationSettingsWindow_MeasurementSystemLeftArrowButton_Click();
        }
        else if (rowResult[1])
        {
            ApplicationSettingsWindow_MeasurementSystemRightArrowButton_Click();
        }

        // расход грунтовки
        string tmp = links.settingsManager.primerExpense;
        // The label's units come from UnitsManager.ChangeUnitsBetween, so the caption follows
        // whichever unit that call returns; the row shows tmp, a copy of the stored string.
        rowResult = ShowApplicationSettingsRow(1, Translator.GetString("Расход грунтовки") + ", " + UnitsManager.ChangeUnitsBetween(Units.l, Units.gal) + "/" + UnitsManager.ChangeUnitsBetween(Units.sqm, Units.sqft) + ":", ref rowY, new bool[1], new string[1] { tmp }, window_rect);
        if (rowResult[0])
        {
            links.guiManagerGeneral.OpenTouchScreenKeyboard("primerExpense", links.settingsManager.primerExpense, Translator.GetString("л/м2"), 1, false, false, false, false, string.Empty, Translator.GetString("количество"));
        }
        // Runs on every pass, not only after the tap that opened the keyboard, with the same
        // "primerExpense" key as the Open call. tmp is passed by ref and then copied back into
        // settingsManager unconditionally.
        links.guiManagerGeneral.CheckTouchScreenKeyboard("primerExpense", ref tmp, false);
        links.settingsManager.primerExpense = tmp;

        // расход затирки
        tmp = links.settingsManager.groutExpense;
        // Grout and glue repeat the primer pattern, each with its own key used in one Open call
        // and one Check call.
        rowResult = ShowApplicationSettingsRow(1, Translator.GetString("Расход затирки") + ", " + UnitsManager.ChangeUnitsBetween(Units.kg, Units.lb) + "/" + UnitsManager.ChangeUnitsBetween(Units.sqm, Units.sqft) + ":", ref rowY, new bool[1], new string[1] { tmp }, window_rect);
        if (rowResult[0])
        {
            links.guiManagerGeneral.OpenTouchScreenKeyboard("groutExpense", links.settingsManager.groutExpense, Translator.GetString("кг/м2"), 1, false, false, false, false, string.Empty, Translator.GetString("количество"));
        }
        links.guiManagerGeneral.CheckTouchScreenKeyboard("groutExpense", ref tmp, false);
        links.settingsManager.groutExpense = tmp;

        // расход клея
        tmp = links.settingsManager.glueExpense;
        rowResult = ShowApplicationSettingsRow(1, Translator.GetString("Расход клея") + ", " + UnitsManager.ChangeUnitsBetween(Units.kg, Units.lb) + "/" + UnitsManager.ChangeUnitsBetween(Units.sqm, Units.sqft) + ":", ref rowY, new bool[1], new string[1] { tmp }, window_rect);
        if (rowResult[0])
        {
            links.guiManagerGeneral.OpenTouchScreenKeyboard("glueExpense", links.settingsManager.glueExpense, Translator.GetString("кг/м2"), 1, false, false, false, false, string.Empty, Translator.GetString("количество"));
        }
        links.guiManagerGeneral.CheckTouchScreenKeyboard("glueExpense", ref tmp, false);
        links.settingsManager.glueExpense = tmp;

        // открытие статистики приложения
        rowResult = ShowApplicationSettingsRow(2, Translator.GetString("Статистика СанВиза") + ":", ref rowY, new bool[1], new string[1] { Translator.GetString("Открыть") }, window_rect);
        if (rowResult[0])
        {
            // Kind 2 rows are single buttons captioned "Открыть". The row only calls the handler
            // here; the statistics window is drawn near the end of this method whenever
            // onShowApplicationStatisticsWindow is set.
            ApplicationSettingsWindow_OpenApplicationStatistics_Click();
        }

        // собирать статистику
        rowResult = ShowApplicationSettingsRow(0, Translator.GetString("Собирать статистику") + ":", ref rowY, new bool[1] { links.settingsManager.allowSaveStatistics }, new string[0], window_rect);
        // Plain toggles from here on copy the returned flag straight back, with no change check,
        // unlike the graphics rows.
        links.settingsManager.allowSaveStatistics = rowResult[0];

        // дополнительное сообщение при печати
        tmp = links.settingsManager.extraTextForPrint;
        rowResult = ShowApplicationSettingsRow(1, Translator.GetString("Дополнительное сообщение при печати") + ":", ref rowY, new bool[1], new string[1] { tmp }, window_rect);
        if (rowResult[0])
        {
            // Uses the "extraTextForPrint" key for both Open and Check. Unlike the design-project
            // window, this method applies no length trimming to the value.
            links.guiManagerGeneral.OpenTouchScreenKeyboard("extraTextForPrint", links.settingsManager.extraTextForPrint, Translator.GetString("кг/м2"), 0, false, false, false, false, string.Empty, Translator.GetString("количество"));
        }
        links.guiManagerGeneral.CheckTouchScreenKeyboard("extraTextForPrint", ref tmp, false);
        links.settingsManager.extraTextForPrint = tmp;

        // разрешить дополнительное сообщение при печати
        rowResult = ShowApplicationSettingsRow(0, Translator.GetString("Разрешить дополнительное сообщение\nпри печати") + ":", ref rowY, new bool[1] { links.settingsManager.allowExtraTextForPrint }, new string[0], window_rect);
        links.settingsManager.allowExtraTextForPrint = rowResult[0];

        // разрешить скриншоты
        rowResult = ShowApplicationSettingsRow(0, Translator.GetString("Разрешить скриншоты") + ":", ref rowY, new bool[1] { links.settingsManager.allowScreenshots }, new string[0], window_rect);
        links.settingsManager.allowScreenshots = rowResult[0];

        // скрыть интерфейс
        rowResult = ShowApplicationSettingsRow(0, Translator.GetString("Скрыть интерфейс") + ":", ref rowY, new bool[1] { links.settingsManager.hiddenHud }, new string[0], window_rect);
        links.settingsManager.hiddenHud = rowResult[0];

        // локальные сборники по умолчанию
        rowResult = ShowApplicationSettingsRow(0, Translator.GetString("Локальные коллекции по умолчанию") + ":", ref rowY, new bool[1] { links.settingsManager.localCollectionsAsDefaultSource }, new string[0], window_rect);
        links.settingsManager.localCollectionsAsDefaultSource = rowResult[0];
        // Recomputed every pass from the flag: 1 when local collections are the default source,
        // otherwise 0. The collection editor's browser mode therefore follows this toggle while
        // the dialog is open.
        links.collectionEditor.zipsBrowserMode = links.settingsManager.localCollectionsAsDefaultSource ? 1 : 0; // сразу переключаем список с сборниками на предпочитаемый тип

        // блокировка спящего режима
        rowResult = ShowApplicationSettingsRow(0, Translator.GetString("Блокировка спящего режима") + ":", ref rowY, new bool[1] { links.settingsManager.allowBlockSleep }, new string[0], window_rect);
        links.settingsManager.allowBlockSleep = rowResult[0];

        // настройка дизайн-проекта
        rowResult = ShowApplicationSettingsRow(2, Translator.GetString("Настройка дизайн-проекта") + ":", ref rowY, new bool[1], new string[1] { Translator.GetString("Открыть") }, window_rect);
        if (rowResult[0])
        {
            // The row only calls the handler here; the design-project window is drawn near the end
            // of this method whenever onShowDesignProjectSettingsWindow is set.
            ApplicationSettingsWindow_DesignProjectSettingsButton_Click();
        }

        // настройка почтового сервера
        rowResult = ShowApplicationSettingsRow(2, Translator.GetString("Настройка почтового сервера") + ":", ref rowY, new bool[1], new string[1] { Translator.GetString("Открыть") }, window_rect);
        if (rowResult[0])
        {
            ApplicationSettingsWindow_MailSendingSettingsButton_Click();
        }

        // настройка прогресса синхронизации
        rowResult = ShowApplicationSettingsRow(2, Translator.GetString("Настройка синхронизации") + ":", ref rowY, new bool[1], new string[1] { Translator.GetString("Открыть") }, window_rect);
        if (rowResult[0])
        {
            ApplicationSettingsWindow_TabletsSyncSettingsButton_Click();
        }

        // конец окна с прокруткой
        GUI.EndGroup();

        // печатываем страницы в текст
        links.settingsManager.pagesForPrint = string.Empty;
        // pagesForPrint is rebuilt from scratch on each pass as the ascending digits of the
        // enabled pages; e.g. pages 1 and 3 give "13", and no pages give an empty string.
        if (links.settingsManager.allowPrintPage_01) links.settingsManager.pagesForPrint += "1";
        if (links.settingsManager.allowPrintPage_02) links.settingsManager.pagesForPrint += "2";
        if (links.settingsManager.allowPrintPage_03) links.settingsManager.pagesForPrint += "3";

        // кнопка отменить
        if (links.guiManagerGeneral.ShowButton(submitButton_rect, Translator.GetString("Отменить"), styles.standartButton_01, "ffffff", 50, TextAnchor.MiddleCenter))
        {
            // Cancel is drawn in submitButton_rect at the bottom-left (x = rowHeight), and "Save
            // and close" below in cancelButton_rect at the bottom-right. Both use the shared
            // standard button size.
            ApplicationSettingsWindow_CancelButton_Click();
        }
        // кнопка сохранить
        if (links.guiManagerGeneral.ShowButton(cancelButton_rect, Translator.GetString("Сохранить\nи закрыть"), styles.standartButton_04, "ffffff", 50, TextAnchor.MiddleCenter))
        {
            // Drawn after the scroll group has ended, so this button is in window coordinates and
            // does not move with the scroll offset.
            ApplicationSettingsWindow_DoneButton_Click();
        }

        // включаем интерфейс
        links.guiManager.EnableGUI(lastGUIState);

        // показываем окно статистики приложения
        if (links.guiManager.onShowApplicationStatisticsWindow)
        {
            // EnableGUI has already restored the state saved by DisableGUI, so whenever one of the
            // flags given to DisableGUI was set, the main controls above were drawn disabled.
            // Secondary windows are drawn before the outer EndGroup, so they sit in the main
            // window's coordinates.
            ShowApplicationSettingsWindow_ApplicationStatistics_Terminal(window_rect);
        }

        // показываем окно с настройками дизайн-проекта
        if (links.guiManager.onShowDesignProjectSettingsWindow)
        {
            // These checks are independent; if several flags were set, each window would be drawn
            // in this order, with later ones on top.
            ShowApplicationSettingsWindow_DesignProject_Mobile(window_rect);
        }

        // показываем окно с настройками почтового сервера
        if (links.guiManager.onShowMailSendingSettingsWindow)
        {
            ShowApplicationSettingsWindow_MailSending_Mobile(window_rect);
        }

        // показываем настройки синхронизации
        if (links.guiManager.onShowTabletsSyncSettingsWindow)
        {
            ShowApplicationSettingsWindow_TabletsSync_Mobile(window_rect);
        }

        // конец окна
        GUI.EndGroup();
    }

    /// <summary>
    /// Takes only the width and height of _window_rect and places itself at (0,0). Because the
    /// caller has not yet ended its outer group, it overlays the main settings window exactly. It
    /// repeats the main dialog's layout and scroll scheme with its own stored fraction and range,
    /// and has a single Close button.
    /// </summary>
    private void ShowApplicationSettingsWindow_DesignProject_Mobile(Rect _window_rect)
    {
        // размеры окна
        float window_width = _window_rect.width;
        float window_height = _window_rect.height;
        // позиция окна
        Rect window_rect = new Rect(0, 0, window_width, window_height);

        // прямоугольник заголовка окна
        Rect windowTitle_rect = new Rect(0, 0, window_width, 90 * links.guiManager.ratio);
        // высота строк
        float rowHeight = 55 * links.guiManager.ratio;
        // Rows here use a 90 slot instead of 100 and a fixed count of 17 below, so the scroll
        // range differs from the main list's even on the same screen.
        float periodHeight = 90 * links.guiManager.ratio;
        float periodX = 50 * links.guiManager.ratio;
        // прямоугольник кнопки "закрыть"
        Rect closeButton_rect = new Rect(window_rect.width - links.guiManagerGeneral.standartButton_width_01 - rowHeight, window_rect.height - links.guiManagerGeneral.standartButton_height_01 - rowHeight, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);
        // высота кнопок скроллинга
        float scrollButtonHeight = 85 * links.guiManager.ratio;
        // развернутые кнопки для скроллинга
        Rect scrollButtonTop_rect = new Rect(periodX, windowTitle_rect.yMax + links.guiManagerGeneral.standartOffset_02, window_width - periodX * 2, scrollButtonHeight);
        // With no Save/Cancel pair, the bottom arrow is anchored to the Close button, which takes
        // the bottom-right spot of the main dialog's save button.
        Rect scrollButtonBottom_rect = new Rect(scrollButtonTop_rect.xMin, closeButton_rect.yMin - scrollButtonHeight - links.guiManagerGeneral.standartOffset_02, scrollButtonTop_rect.width, scrollButtonTop_rect.height);
        // прямоугольник окна с прокруткой, высчитываем, чтобы не залезать за кнопки скроллинга
        Rect periodScroll_rect = new Rect(periodX, scrollButtonTop_rect.yMax + links.guiManagerGeneral.standartOffset_01, scrollButtonTop_rect.width, scrollButtonBottom_rect.yMin - scrollButtonTop_rect.yMax - links.guiManagerGeneral.standartOffset_01 * 2);

        // количество строчек
        float rowsCount = 17;
        // Same floor-based visibility test as the main list.
        int maxVisibleRows = Mathf.FloorToInt(periodScroll_rect.height / periodHeight);
        bool showRowsScroll = rowsCount > maxVisibleRows;
        // смещение прокрутки
        float scrollValue = 0;
        // Same fraction-to-pixels conversion, stored in the designProject fields so this list
        // keeps its scroll position separately from the main one.
        if (showRowsScroll)
        {
            // максимальная высота окна с прокруткой
            float scrollHeight = (periodHeight + links.guiManagerGeneral.standartOffset_03) * rowsCount - periodScroll_rect.height;
            // сохраняем
            links.guiManagerGeneral.applicationSettings_designProject_scrollHeight = scrollHeight;
            // высчитываем высоту прокрутки
            scrollValue = Mathf.Clamp(scrollHeight * links.guiManagerGeneral.applicationSettings_designProject_scrollValue, 0, scrollHeight);
        }

        // фон
        links.guiManagerGeneral.DrawFadeBackground();
        // тень
        links.guiManagerGeneral.DrawShadowForWindow(window_rect);

        // начало окна
        GUI.BeginGroup(window_rect, string.Empty, styles.window);

        // рисуем прямоугольник названия окна
        GUI.DrawTexture(windowTitle_rect, guitextures.window_title_background);
        links.guiManagerGeneral.ShowLabel(windowTitle_rect, Translator.GetString("Настройки дизайн-проекта"), "434343", 50, TextAnchor.MiddleCenter);

        // прокрутка вниз
        if (links.guiManagerGeneral.ShowButton(scrollButtonBottom_rect, guitextures.scrollArrow_down, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, new Rect(scrollButtonBottom_rect.width / 2 - 400 * links.guiManager.ratio / 2, scrollButtonBottom_rect.height / 2 - 48 * links.guiManager.ratio / 2, 400 * links.guiManager.ratio, 48 * links.guiManager.ratio)))
        {
            // Down is -1 and up is +1, scaled by frame time and bounded by the designProject
            // scroll height saved above.
            links.guiManagerGeneral.ScrollList(ref links.guiManagerGeneral.applicationSettings_designProject_scrollValue, links.guiManagerGeneral.scrollSpeed * Time.deltaTime, -1f, links.guiManagerGeneral.applicationSettings_designProject_scrollHeight);
        }
        // прокрутка вверх
        if (links.guiManagerGeneral.ShowButton(scrollButtonTop_rect, guitextures.scrollArrow_up, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, new Rect(scrollButtonTop_rect.width / 2 - 400 * links.guiManager.ratio / 2, scrollButtonTop_rect.height / 2 - 48 * links.guiManager.ratio / 2, 400 * links.guiManager.ratio, 48 * links.guiManager.ratio)))
        {
            links.guiManagerGeneral.ScrollList(ref links.guiManagerGeneral.applicationSettings_designProject_scrollValue, links.guiManagerGeneral.scrollSpeed * Time.deltaTime, 1f, links.guiManagerGeneral.applicationSettings_designProject_scrollHeight);
        }

        // начало окна с прокруткой
        GUI.BeginGroup(periodScroll_rect);

        // Y координата строчки
        float rowY = 0 - scrollValue;
        bool[] rowResult = new bool[0];

        // качество дизайн-проекта
        string tmp = links.settingsManager.qualityDesignProject;
        // The caption states a 1 to 60 range, but this row takes and returns the text as is; only
        // its length is limited further down.
        rowResult = ShowApplicationSettingsRow(1, Translator.GetString("Качество дизайн-проекта,\nпроценты") + " " + Translator.GetString("от") + " 1 " + Translator.GetString("до") + " 60:", ref rowY, new bool[1], new string[1] { links.settingsManager.qualityDesignProject }, window_rect);
        if (rowResult[0])
        {
            // The keyboard key here is the field name and matches the Check call below; the other
            // four rows use their own names the same way.
            links.guiManagerGeneral.OpenTouchScreenKeyboard("qualityDesignProject", links.settingsManager.qualityDesignProject, "%", 1, false, false, false, false, string.Empty, "показатель");
        }
        // закрываем клавиатуру
        links.guiManagerGeneral.CheckTouchScreenKeyboard("qualityDesignProject", ref tmp, false);
        // Written back on every pass, including passes where the keyboard was never opened.
        links.settingsManager.qualityDesignProject = tmp;

        // отправитель письма
        tmp = links.settingsManager.senderMailDesignProject;
        rowResult = ShowApplicationSettingsRow(1, Translator.GetString("Отправитель письма") + ":", ref rowY, new bool[1], new string[1] { links.settingsManager.senderMailDesignProject }, window_rect);
        if (rowResult[0])
        {
            links.guiManagerGeneral.OpenTouchScreenKeyboard("senderMailDesignProject", links.settingsManager.senderMailDesignProject, "e-mail", 3, false, false, false, false, string.Empty, "e-mail");
        }
        // закрываем клавиатуру
        links.guiManagerGeneral.CheckTouchScreenKeyboard("senderMailDesignProject", ref tmp, false);
        links.settingsManager.senderMailDesignProject = tmp;

        // тема письма
        tmp = links.settingsManager.subjectMailDesignProject;
        rowResult = ShowApplicationSettingsRow(1, Translator.GetString("Тема письма") + ":", ref rowY, new bool[1], new string[1] { links.settingsManager.subjectMailDesignProject }, window_rect);
        if (rowResult[0])
        {
            links.guiManagerGeneral.OpenTouchScreenKeyboard("subjectMailDesignProject", links.settingsManager.subjectMailDesignProject, "тема письма", 0, false, false, false, false, string.Empty, "тему письма");
        }
        // закрываем клавиатуру
        links.guiManagerGeneral.CheckTouchScreenKeyboard("subjectMailDesignProject", ref tmp, false);
        links.settingsManager.subjectMailDesignProject = tmp;

        // текст письма
        tmp = links.settingsManager.bodyMailDesignProject;
        rowResult = ShowApplicationSettingsRow(1, Translator.GetString("Текст письма") + ":", ref rowY, new bool[1], new string[1] { links.settingsManager.bodyMailDesignProject }, window_rect);
        if (rowResult[0])
        {
            links.guiManagerGeneral.OpenTouchScreenKeyboard("bodyMailDesignProject", links.settingsManager.bodyMailDesignProject, "текст письма", 0, false, false, false, false, string.Empty, "текст письма");
        }
        // закрываем клавиатуру
        links.guiManagerGeneral.CheckTouchScreenKeyboard("bodyMailDesignProject", ref tmp, false);
        links.settingsManager.bodyMailDesignProject = tmp;

        // адрес по умолчанию
        tmp = links.settingsManager.defaultMailDesignProject;
        rowResult = ShowApplicationSettingsRow(1, Translator.GetString("Адрес по умолчанию") + ":", ref rowY, new bool[1], new string[1] { links.settingsManager.defaultMailDesignProject }, window_rect);
        if (rowResult[0])
        {
            links.guiManagerGeneral.OpenTouchScreenKeyboard("defaultMailDesignProject", links.settingsManager.defaultMailDesignProject, "адрес", 3, false, false, false, false, string.Empty, "адрес");
        }
        // закрываем клавиатуру
        links.guiManagerGeneral.CheckTouchScreenKeyboard("defaultMailDesignProject", ref tmp, false);
        links.settingsManager.defaultMailDesignProject = tmp;

        // обрезаем строки слишком длинные
        if (links.settingsManager.qualityDesignProject.Length > maxStringLength_01) links.settingsManager.qualityDesignProject = links.settingsManager.qualityDesignProject.Remove(maxStringLength_01 - 1, links.settingsManager.qualityDesignProject.Length - maxStringLength_01);
        if (links.settingsManager.senderMailDesignProject.Length > maxStringLength_01) links.settingsManager.senderMailDesignProject = links.settingsManager.senderMailDesignProject.Remove(maxStringLength_01 - 1, links.settingsManager.senderMailDesignProject.Length - maxStringLength_01);
        if (links.settingsManager.subjectMailDesignProject.Length > maxStringLength_01) links.settingsManager.subjectMailDesignProject = links.settingsManager.subjectMailDesignProject.Remove(maxStringLength_01 - 1, links.settingsManager.subjectMailDesignProject.Length - maxStringLength_01);
        if (links.settingsManager.bodyMailDesignProject.Length > maxStringLength_01) links.settingsManager.bodyMailDesignProject = links.settingsManager.bodyMailDesignProject.Remove(maxStringLength_01 - 1, links.settingsManager.bodyMailDesignProject.Length - maxStringLength_01);
        if (links.settingsManager.defaultMailDesignProject.Length > maxStringLength_01) links.settingsManager.defaultMailDesignProject = links.settingsManager.defaultMailDesignProject.Remove(maxStringLength_01 - 1, links.settingsManager.defaultMailDesignProject.Length - maxStringLength_01);

        // конец окна с прокруткой
        GUI.EndGroup();

        // кнопка закрыть
        if (links.guiManagerGeneral.ShowButton(closeButton_rect, Translator.GetString("Закрыть"), styles.standartButton_04, "ffffff", 50, TextAnchor.MiddleCenter))
        {
            // The only exit button; it is drawn after the scroll group closes, so the scroll
            // offset does not move it.
            DesignProjectSettingsWindow_DoneButton_Click();
        }

        // конец окна
        GUI.EndGroup();
    }

    #endregion
}
