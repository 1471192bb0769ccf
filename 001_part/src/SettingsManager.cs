/*
 * Holds the application's settings as public fields and moves them between three stores: a
 * CRLF-separated "key - value" text file in the content folder, a remote "key: value" config.conf
 * read by a coroutine, and PlayerPrefs. CheckSettings first applies SetDefaultSettings, moves a
 * legacy settings file if one exists, overlays the values found in the file, and then calls
 * SaveSettings so the file is rewritten with the full key set. LoadOnlineConfig fills store
 * contacts and edition flags from config.conf, then chooses GUI styles and expense defaults from
 * those flags before calling links.general.FirstLaunch. CheckQuavirixStore builds store addresses
 * from the page URL. UpdateOldRegistryKeys moves values from a registry key into encrypted
 * PlayerPrefs entries.
 */
using System;
using System.Collections;
using UnityEngine;
using Microsoft.Win32;

/// <summary>
/// MonoBehaviour whose state is plain public fields. Its methods fill, persist and derive those
/// fields and check nothing beyond what the parsers below do, so any component that writes a field
/// directly is not checked either.
/// </summary>
public class SettingsManager : MonoBehaviour
{
    /// <summary>
    /// Entry point to parser, guiManager, general, graphicsSettingsManager, saver and the other
    /// components used below. Every method except CheckQuavirixStore dereferences it, so it must be
    /// assigned before those methods run.
    /// </summary>
    public Links links;

    public bool menuLocked = false;
    public bool printLocked = false;
    /// <summary>
    /// Most bool flags down to allowResetApplication start false here. SetDefaultSettings gives the
    /// persisted ones their real defaults, and CheckSettings then overlays the values from the
    /// file.
    /// </summary>
    public bool allowPrint = false;
    public bool allowSendDesignProjectToMail = false;
    public bool printOnlyToFile = false;
    public bool allowShowBudget = false;
    public bool allowCheckUpdate = false;
    public bool allowLearntips = false;
    /// <summary>
    /// The three page flags are never read from the file. CheckSettings derives them from
    /// pagesForPrint, and SetDefaultSettings sets them directly.
    /// </summary>
    public bool allowPrintPage_01 = false;
    public bool allowPrintPage_02 = false;
    public bool allowPrintPage_03 = false;
    public bool alternativePrint = false;
    public bool alternativeInstallWebZipCollections = false;
    public bool allowSaveAndLoadProjectForOnline = false;
    public bool customMailServer_defaultMailServer = false;
    public bool customMailServer_allowSSL = false;
    public bool tabletsSync_allowCheckApkFiles = false;
    public bool tabletsSync_allowCheckInstalledCollections = false;
    public bool localCollectionsAsDefaultSource = false;
    public bool allowBlockSleep = false;
    public bool allowScreenshots = false;
    public bool hiddenHud = false;
    public bool forceFullscreen = false;
    public bool allowSaveStatistics = false;
    public bool allowExtraTextForPrint = false;
    public bool allowResetApplication = false;

    // Демоверсии.
    public bool isbelletroVersion = false;
    /// <summary>
    /// The edition flags in this group are set only by LoadOnlineConfig from config.conf.
    /// isQuavirixTerminalVersion is instead derived there from the data path. None of them is
    /// written to the settings file.
    /// </summary>
    public bool isPrivanixVersion = false;
    public bool isWelrivexVersion = false;
    public bool isCallaTixVersion = false;
    public bool isCeramicVersion = false;
    public bool isTalraniaVersion = false;
    public bool isTorrizaVersion = false;
    public bool isQuavirixVersion = false;
    public bool isQuavirixTerminalVersion = false;
    public bool isOnlineDemoVersion = false;

    public bool allowFastSaveFullProject = false;
    public bool contactsDisabled = false;
    public bool allowSendPennyInOrder = false;
    public bool allowCheckDuplicatesForDesignProjects = false;
    public bool allowCeilAreaAndCost = false;
    public int minimumCostOrder = 0;
    public bool allowLoadFakeOnlineBase = false;
    public bool allowRequestStoreContacts = false;
    public bool allowRequestMinimumCostOrder = false;

    /// <summary>
    /// SaveSettings writes these graphics flags. In the shown code, the reading and defaulting
    /// paths pass their values to links.graphicsSettingsManager setters and do not assign these
    /// fields.
    /// </summary>
    public bool postEffects_allow = false;
    public bool shadows_allow = false;
    public bool antiAliasing_allow = false;
    public bool pixelLights_allow = false;

    public string applicationPassword = string.Empty;
    public string unit_money = string.Empty;
    /// <summary>
    /// Expenses are kept as strings. The *Default trio holds the values that SetDefaultSettings, or
    /// the isPrivanixVersion branch, copies into the current trio. CheckSettings rewrites the
    /// decimal marks of the current trio to Tools.floatSeparator.
    /// </summary>
    public string primerExpense = string.Empty;
    public string groutExpense = string.Empty;
    public string glueExpense = string.Empty;
    public string primerExpenseDefault = string.Empty;
    public string groutExpenseDefault = string.Empty;
    public string glueExpenseDefault = string.Empty;
    /// <summary>
    /// Digits that name the printable pages: "123" enables all three. When the page flags are
    /// derived, any character other than 1, 2 or 3 is ignored.
    /// </summary>
    public string pagesForPrint = "123";
    public string qualityDesignProject = string.Empty;
    public string senderMailDesignProject = string.Empty;
    public string subjectMailDesignProject = string.Empty;
    public string bodyMailDesignProject = string.Empty;
    public string defaultMailDesignProject = string.Empty;
    public string customMailServer_adress = string.Empty;
    public string customMailServer_port = string.Empty;
    public string customMailServer_login = string.Empty;
    public string customMailServer_password = string.Empty;
    public string tabletsSync_adressInstalledCollections = string.Empty;
    public string tabletsSync_adressApkFiles = string.Empty;
    public string extraTextForPrint = string.Empty;
    /// <summary>
    /// Static, so it is shared by every instance. Nothing in this class changes it.
    /// </summary>
    public static string measurementSystemFormatToString = "f0";

    // Строки, определяющие размещение веб-магазина.
    public string storeScriptUri = string.Empty;
    /// <summary>
    /// The store fields down to pricesVersion are filled from config.conf by LoadOnlineConfig.
    /// storeDomain and storeScriptUri are also built by CheckQuavirixStore.
    /// </summary>
    public string storeDomain = string.Empty;
    public string supportMail = string.Empty;
    public string storePhone = string.Empty;
    public string storeMail = string.Empty;
    public string storeShedule = string.Empty;
    public string postPageUri = string.Empty;
    public string welrivexHelpUri = string.Empty;
    public string pricesVersion = string.Empty;

    /// <summary>
    /// Written to the settings file as it stands. When the file is read, the value goes to
    /// links.general.ChangeMeasurementSystem and is not assigned here.
    /// </summary>
    public string measurementSystem = string.Empty;

    public string enteredDalrodorPassword = string.Empty;

    /// <summary>
    /// Subdomain taken from the page URL by CheckQuavirixStore. It keeps its previous value when
    /// the URL holds too few dots.
    /// </summary>
    public string quavirixStore = string.Empty;
    public string userLocation = string.Empty;

    /// <summary>
    /// Loads the settings file into the fields in a fixed order: defaults, legacy file move, parse,
    /// save, graphics check, done flag. Any key missing from the file keeps its default, and the
    /// file on disk always ends up rewritten in the current format.
    /// </summary>
    public void CheckSettings()
    {
        print("CheckSettings");
        // Defaults must come first. Otherwise a key absent from the file, or every key on first
        // launch, would keep whatever value an earlier call left behind.
        SetDefaultSettings();

        // Legacy location at a fixed drive root. The new location sits under the content folder
        // known to links.parser.
        string uri_old = "C:" + General.directorySeparator + "Prinevel" + General.directorySeparator + "Welledex" + General.directorySeparator + "settings.txt";
        string uri_new = links.parser.contentFolderUri + "Разное" + General.directorySeparator + "settings.txt";

        // The legacy file is copied only when no new file exists, so a newer file is never
        // overwritten. The legacy file is deleted in both cases, so this branch runs at most once
        // per legacy file.
        if (Tools.FileExists(uri_old))
        {
            if (!Tools.FileExists(uri_new))
            {
                Tools.CopyFile(uri_old, uri_new, false);
            }

            Tools.DeleteFile(uri_old);
        }

        // SaveSettings writes to this path, so it has to be set before the save at the end of this
        // method.
        links.parser.settingsFileUri = uri_new;

        if (Tools.FileExists(links.parser.settingsFileUri))
        {
            string text = Tools.ReadAllText(links.parser.settingsFileUri);
            // Only CRLF separates entries, and blank lines are dropped. A value that itself
            // contains CRLF would be split into separate entries when read back.
            string[] values = text.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < values.Length; i++)
            {
                values[i] = values[i].Trim();
                // Restores the separator on keys whose value was empty. For example, "Пароль
                // приложения - " is trimmed to "Пароль приложения -"; adding a space makes " - "
                // findable again, so the value becomes an empty string instead of the line being
                // skipped.
                if (values[i].EndsWith(" -")) values[i] += " ";
            }
            foreach (string value in values)
            {
                // The split is at the first " - " only, so a value may contain " - " (the default
                // extraTextForPrint does) but a key may not. Lines without the separator are
                // skipped. index2 is computed before that check but is used only after it.
                int index = value.IndexOf(" - ");
                int index2 = index + 3;
                if (index == -1) continue;
                string setting = value.Substring(0, index).Trim();
                string selected = value.Substring(index2, value.Length - index2);
                // Only "выключено" (trimmed, case-insensitive) gives false. An empty value,
                // "включено" or any misspelling counts as enabled. For example, "Печать -
                // выключено" gives index 6, setting "Печать", and allowPrint = false.
                bool enabled = (selected.Trim().Equals("выключено", System.StringComparison.OrdinalIgnoreCase)) ? false : true;
                if (setting == "Печать") this.allowPrint = enabled;
                if (setting == "Отправка дизайн-проекта на почту") this.allowSendDesignProjectToMail = enabled;
                if (setting == "Предварительная смета") this.allowShowBudget = enabled;
                // Parsed with Russian unit names because SetUnitMoney stores the Russian name in
                // unit_money, and SaveSettings writes that name back out.
                if (setting == "Денежные единицы") SetUnitMoney(UnitsManager.GetUnitsMoneyEnumByString(selected, Language.Ru));
                if (setting == "Печать только в файл") this.printOnlyToFile = enabled;
                if (setting == "Альтернативная печать") this.alternativePrint = enabled;
                if (setting == "Альтернативная загрузка коллекций из нашей базы") this.alternativeInstallWebZipCollections = enabled;
                if (setting == "Проверка обновлений") this.allowCheckUpdate = enabled;
                if (setting == "Страницы для печати") this.pagesForPrint = selected;
                // Only the password is trimmed here. Other string values keep any extra spaces
                // after the separator, because only the whole line was trimmed.
                if (setting == "Пароль приложения") this.applicationPassword = selected.Trim();
                if (setting == "Меню СанВиза под паролем") this.menuLocked = enabled;
                if (setting == "Печать под паролем") this.printLocked = enabled;
                if (setting == "Расход грунтовки") this.primerExpense = selected;
                if (setting == "Расход затирки") this.groutExpense = selected;
                if (setting == "Расход клея") this.glueExpense = selected;

                // Normalises to backslashes with one trailing backslash. For example, "D:/Content"
                // becomes "D:\Content\". The result is stored on links.parser and not on this
                // class.
                if (setting == "Общий Prinevel_Content")
                {
                    links.parser.sharedContentFolderUri = selected.Trim().Replace("/", "\\");
                    if (!links.parser.sharedContentFolderUri.EndsWith("\\")) links.parser.sharedContentFolderUri += "\\";
                }

                // The design-project quality is taken from the file only in Mobile and PC modes.
                // In other modes the default from SetDefaultSettings stays and is then written
                // back by SaveSettings.
                if (links.guiManager.guiMode == GUIMode.Mobile || links.guiManager.guiMode == GUIMode.PC)
                {
                    if (setting == "Качество дизайн-проекта")
                    {
                        this.qualityDesignProject = selected;
                    }
                }

                if (setting == "Отправитель письма дизайн-проекта")
                {
                    this.senderMailDesignProject = selected;
                }

                if (setting == "Тема письма дизайн-проекта")
                {
                    this.subjectMailDesignProject = selected;
                }

                if (setting == "Текст письма дизайн-проекта")
                {
                    this.bodyMailDesignProject = selected;
                }

                if (setting == "Адрес по умолчанию письма дизайн-проекта")
                {
                    this.defaultMailDesignProject = selected;
                }

                // Проверка коллекций-образцов.
                if (setting == "Демонстрационные коллекции установлены (01.04.2014)")
                {
                    // Stored on links.parser. SaveSettings reads it back from there under the same
                    // key.
                    links.parser.demoZipCollectionsInstalled = enabled;
                }

                // Разрешить блокировку спящего режима.
                if (setting.Equals("Блокировка спящего режима"))
                {
                    this.allowBlockSleep = enabled;
                }

                // Использовать стандартный почтовый сервер
                if (setting.Equals("Использовать стандартный почтовый сервер"))
                {
                    this.customMailServer_defaultMailServer = enabled;
                }

                // Адрес своего почтового сервера
                if (setting.Equals("Адрес своего почтового сервера"))
                {
                    this.customMailServer_adress = selected;
                }

                // Порт своего почтового сервера
                if (setting.Equals("Порт своего почтового сервера"))
                {
                    this.customMailServer_port = selected;
                }

                // Логин своего почтового сервера
                if (setting.Equals("Логин своего почтового сервера"))
                {
                    this.customMailServer_login = selected;
                }

                // Пароль своего почтового сервера
                if (setting.Equals("Пароль своего почтового сервера"))
                {
                    this.customMailServer_password = selected;
                }

                // SSL своего почтового сервера
                if (setting.Equals("SSL своего почтового сервера"))
                {
                    this.customMailServer_allowSSL = enabled;
                }

                // Адреса папок для синхронизации с планшетом.
                if (setting == "Адрес установленных коллекций для синхронизации")
                {
                    this.tabletsSync_adressInstalledCollections = selected;
                }

                if (setting == "Адрес apk-файлов для синхронизации")
                {
                    this.tabletsSync_adressApkFiles = selected;
                }

                // Проверять установленные коллекции для синхронизации при запуске
                if (setting == "Проверять установленные коллекции для синхронизации при запуске")
                {
                    this.tabletsSync_allowCheckInstalledCollections = enabled;
                }

                // Проверять apk-файлы для синхронизации при запуске
                if (setting == "Проверять apk-файлы для синхронизации при запуске")
                {
                    this.tabletsSync_allowCheckApkFiles = enabled;
                }

                // Локальные коллекции по умолчанию
                if (setting == "Локальные коллекции по умолчанию")
                {
                    this.localCollectionsAsDefaultSource = enabled;
                }

                // Разрешить скриншоты
                if (setting == "Разрешить скриншоты")
                {
                    this.allowScreenshots = enabled;
                }

                // Полноэкранный режим
                if (setting == "Полноэкранный режим")
                {
                    this.forceFullscreen = enabled;
                }

                // Собирать статистику
                if (setting == "Собирать статистику")
                {
                    this.allowSaveStatistics = enabled;
                }

                // Дополнительное сообщение при печати
                if (setting == "Дополнительное сообщение при печати")
                {
                    this.extraTextForPrint = selected;
                }

                // Разрешить дополнительное сообщение при печати
                if (setting == "Разрешить дополнительное сообщение при печати")
                {
                    this.allowExtraTextForPrint = enabled;
                }

                // Разрешить сброс СанВиза при бездействии
                if (setting == "Разрешить сброс СанВиза при бездействии")
                {
                    this.allowResetApplication = enabled;
                }

                // Система измерений
                if (setting == "Система измерений")
                {
                    // Applied through links.general and not stored in measurementSystem here.
                    links.general.ChangeMeasurementSystem(UnitsManager.GetMeasurementSystemEnumByString(selected, Language.Ru));
                }

                // Введённый пароль MELRITRA.
                if (setting == "Введённый пароль MELRITRA")
                {
                    this.enteredDalrodorPassword = selected;
                }

                // Пиксельное освещение.
                if (setting == "Графика. Пиксельное освещение")
                {
                    // Graphics options go to graphicsSettingsManager setters with false as the
                    // second argument. The effects are applied later, when SaveSettings calls
                    // ApplyEffects.
                    links.graphicsSettingsManager.SetPixelLights_allow(enabled, false);
                }

                // Тени.
                if (setting == "Графика. Тени")
                {
                    links.graphicsSettingsManager.SetShadows_allow(enabled, false);
                }

                // Сглаживание.
                if (setting == "Графика. Сглаживание")
                {
                    links.graphicsSettingsManager.SetAntiAliasing_allow(enabled, false);
                }

                // Постэффекты.
                if (setting == "Графика. Постэффекты")
                {
                    links.graphicsSettingsManager.SetPostEffects_allow(enabled, false);
                }
            }

            // Runs after the loop, so the expense keys are normalised wherever they appear in the
            // file. With Tools.floatSeparator ",", "0.3" becomes "0,3". This happens only when a
            // file was read; on first launch the defaults keep ".".
            this.primerExpense = this.primerExpense.Replace(".", Tools.floatSeparator).Replace(",", Tools.floatSeparator);
            this.groutExpense = this.groutExpense.Replace(".", Tools.floatSeparator).Replace(",", Tools.floatSeparator);
            this.glueExpense = this.glueExpense.Replace(".", Tools.floatSeparator).Replace(",", Tools.floatSeparator);

            // Page flags are derived from the final pagesForPrint. For example, "13" enables pages
            // 1 and 3 and disables page 2.
            this.allowPrintPage_01 = this.pagesForPrint.Contains("1");
            this.allowPrintPage_02 = this.pagesForPrint.Contains("2");
            this.allowPrintPage_03 = this.pagesForPrint.Contains("3");
        }
        else
        {
            // Reached only when no settings file exists after the legacy move. The defaults
            // already applied are then saved as the first file.
            links.general.FirstLaunch();
        }

        // Always saves. Keys this class no longer knows disappear from the file, and new keys are
        // added with their current values.
        SaveSettings();
        links.general.CheckOldGraphic();

        // Set last, after the save and the graphics check have run.
        links.parser.settingsCheked = true;
    }

    /// <summary>
    /// Resets every setting the file persists, plus allowLearntips. Besides assigning fields, it
    /// changes the measurement system through links.general and the graphics options through
    /// links.graphicsSettingsManager. Edition flags and store fields are left unchanged.
    /// </summary>
    public void SetDefaultSettings()
    {
        print("SetDefaultSettings");
        this.applicationPassword = string.Empty;
        this.menuLocked = false;
        this.printLocked = false;
        this.allowPrint = true;

        if (links.guiManager.guiMode == GUIMode.Mobile) this.allowSendDesignProjectToMail = true;
        else this.allowSendDesignProjectToMail = false;

        this.allowShowBudget = true;

        // Languages other than Ru and En leave unit_money and the current unit as they were, which
        // is empty on a fresh instance.
        if (Translator.language == Language.Ru) links.settingsManager.SetUnitMoney(MoneyUnits.Rub);
        else if (Translator.language == Language.En) links.settingsManager.SetUnitMoney(MoneyUnits.Usd);

        this.printOnlyToFile = false;
        this.alternativePrint = false;
        this.alternativeInstallWebZipCollections = false;

        if (links.guiManager.guiMode == GUIMode.PC) this.allowCheckUpdate = true;
        else this.allowCheckUpdate = false;

        // Default expenses are written with "." as the decimal mark. CheckSettings converts the
        // current values only after a file is read.
        this.primerExpenseDefault = "0.3";
        this.groutExpenseDefault = "0.5";
        this.glueExpenseDefault = "10";

        this.pagesForPrint = "123";
        // Set directly to match "123", because the derivation from pagesForPrint happens only in
        // CheckSettings.
        this.allowPrintPage_01 = true;
        this.allowPrintPage_02 = true;
        this.allowPrintPage_03 = true;

        this.primerExpense = this.primerExpenseDefault;
        this.groutExpense = this.groutExpenseDefault;
        this.glueExpense = this.glueExpenseDefault;

        // Online and Mobile modes use "50"; PC and any other mode use "100".
        if (links.guiManager.guiMode == GUIMode.Online) this.qualityDesignProject = "50";
        else if (links.guiManager.guiMode == GUIMode.Mobile) this.qualityDesignProject = "50";
        else this.qualityDesignProject = "100";

        this.senderMailDesignProject = "support@mail.example";
        this.subjectMailDesignProject = Translator.GetString("Дизайн-проект ванной комнаты. WelleDex");
        this.bodyMailDesignProject = Translator.GetString("Был сформирован дизайн-проект для вашей ванной комнаты — он прикреплён к письму.");
        this.defaultMailDesignProject = string.Empty;

        // Не блокировать спящий режим.
        this.allowBlockSleep = false;

        // Использовать стандатный почтовый сервер.
        this.customMailServer_defaultMailServer = true;
        this.customMailServer_adress = string.Empty;
        this.customMailServer_port = string.Empty;
        this.customMailServer_login = string.Empty;
        this.customMailServer_password = string.Empty;
        this.customMailServer_allowSSL = false;

        this.tabletsSync_adressInstalledCollections = string.Empty;
        this.tabletsSync_adressApkFiles = string.Empty;
        this.tabletsSync_allowCheckInstalledCollections = false;
        this.tabletsSync_allowCheckApkFiles = false;

        this.localCollectionsAsDefaultSource = false;

        this.allowScreenshots = false;
        this.forceFullscreen = false;
        this.allowSaveStatistics = false;
        // Read from PlayerPrefs and not from the settings file. A missing key gives an empty
        // string, which is not "false", so learning tips default to on; only the exact string
        // "false" turns them off.
        this.allowLearntips = PlayerPrefs.GetString("settings_allowLearntips") != "false";
        this.extraTextForPrint = Translator.GetString("Если проект не напечатался - ВЫКЛЮЧИТЕ И ВКЛЮЧИТЕ ПРИНТЕР или обратитесь к персоналу");
        this.allowExtraTextForPrint = false;
        this.allowResetApplication = true;
        
        // English selects ImperialFractal; every other language selects Metric.
        if (Translator.language == Language.En) links.general.ChangeMeasurementSystem(MeasurementSystem.ImperialFractal);
        else links.general.ChangeMeasurementSystem(MeasurementSystem.Metric);

        this.enteredDalrodorPassword = string.Empty;

        // All four graphics options start enabled. The second argument is false here as well, and
        // the effects are applied when SaveSettings runs.
        links.graphicsSettingsManager.SetPixelLights_allow(true, false);
        links.graphicsSettingsManager.SetAntiAliasing_allow(true, false);
        links.graphicsSettingsManager.SetShadows_allow(true, false);
        links.graphicsSettingsManager.SetPostEffects_allow(true, false);
    }

    /// <summary>
    /// Builds the whole settings file in memory and overwrites it. Each line has the form "key -
    /// value\r\n", using the same keys CheckSettings matches. That match is what lets the file
    /// round-trip through the two methods.
    /// </summary>
    public void SaveSettings()
    {
        string settingsData = string.Empty;
        // Booleans are written as "включено"/"выключено". The reader treats only "выключено" as
        // false, so both states read back unchanged.
        settingsData += "Печать - " + (this.allowPrint ? "включено" : "выключено") + "\r\n";
        settingsData += "Отправка дизайн-проекта на почту - " + (this.allowSendDesignProjectToMail ? "включено" : "выключено") + "\r\n";
        settingsData += "Предварительная смета - " + (this.allowShowBudget ? "включено" : "выключено") + "\r\n";
        settingsData += "Денежные единицы - " + this.unit_money + "\r\n";
        settingsData += "Печать только в файл - " + (this.printOnlyToFile ? "включено" : "выключено") + "\r\n";
        settingsData += "Альтернативная печать - " + (this.alternativePrint ? "включено" : "выключено") + "\r\n";
        settingsData += "Альтернативная загрузка коллекций из нашей базы - " + (this.alternativeInstallWebZipCollections ? "включено" : "выключено") + "\r\n";
        settingsData += "Проверка обновлений - " + (this.allowCheckUpdate ? "включено" : "выключено") + "\r\n";
        settingsData += "Страницы для печати - " + this.pagesForPrint + "\r\n";
        settingsData += "Пароль приложения - " + this.applicationPassword + "\r\n";
        settingsData += "Меню СанВиза под паролем - " + (this.menuLocked ? "включено" : "выключено") + "\r\n";
        settingsData += "Печать под паролем - " + (this.printLocked ? "включено" : "выключено") + "\r\n";
        settingsData += "Расход грунтовки - " + this.primerExpense + "\r\n";
        settingsData += "Расход затирки - " + this.groutExpense + "\r\n";
        settingsData += "Расход клея - " + this.glueExpense + "\r\n";
        // Written from links.parser, including the trailing backslash the reader adds.
        settingsData += "Общий Prinevel_Content - " + links.parser.sharedContentFolderUri + "\r\n";

        // Written in every GUI mode, although CheckSettings reads it back only in Mobile and PC
        // modes.
        settingsData += "Качество дизайн-проекта - " + this.qualityDesignProject + "\r\n";

        settingsData += "Отправитель письма дизайн-проекта - " + this.senderMailDesignProject + "\r\n";
        settingsData += "Тема письма дизайн-проекта - " + this.subjectMailDesignProject + "\r\n";
        settingsData += "Текст письма дизайн-проекта - " + this.bodyMailDesignProject + "\r\n";
        settingsData += "Адрес по умолчанию письма дизайн-проекта - " + this.defaultMailDesignProject + "\r\n";
        settingsData += "Демонстрационные коллекции установлены (01.04.2014) - " + (links.parser.demoZipCollectionsInstalled ? "включено" : "выключено") + "\r\n";
        settingsData += "Блокировка спящего режима - " + (this.allowBlockSleep ? "включено" : "выключено") + "\r\n";

        // Собственный почтовый сервер.
        settingsData += "Использовать стандартный почтовый сервер - " + (this.customMailServer_defaultMailServer ? "включено" : "выключено") + "\r\n";
        settingsData += "Адрес своего почтового сервера - " + this.customMailServer_adress + "\r\n";
        settingsData += "Порт своего почтового сервера - " + this.customMailServer_port + "\r\n";
        settingsData += "Логин своего почтового сервера - " + this.customMailServer_login + "\r\n";
        settingsData += "Пароль своего почтового сервера - " + this.customMailServer_password + "\r\n";
        settingsData += "SSL своего почтового сервера - " + (this.customMailServer_allowSSL ? "включено" : "выключено") + "\r\n";

        // Папки для синхронизации с планшетом.
        settingsData += "Адрес установленных коллекций для синхронизации - " + this.tabletsSync_adressInstalledCollections + "\r\n";
        settingsData += "Адрес apk-файлов для синхронизации - " + this.tabletsSync_adressApkFiles + "\r\n";

        settingsData += "Проверять установленные коллекции для синхронизации при запуске - " + (this.tabletsSync_allowCheckInstalledCollections ? "включено" : "выключено") + "\r\n";
        settingsData += "Проверять apk-файлы для синхронизации при запуске - " + (this.tabletsSync_allowCheckApkFiles ? "включено" : "выключено") + "\r\n";

        settingsData += "Локальные коллекции по умолчанию - " + (this.localCollectionsAsDefaultSource ? "включено" : "выключено") + "\r\n";

        settingsData += "Разрешить скриншоты - " + (this.allowScreenshots ? "включено" : "выключено") + "\r\n";
        settingsData += "Полноэкранный режим - " + (this.forceFullscreen ? "включено" : "выключено") + "\r\n";
        settingsData += "Собирать статистику - " + (this.allowSaveStatistics ? "включено" : "выключено") + "\r\n";
        settingsData += "Дополнительное сообщение при печати - " + this.extraTextForPrint + "\r\n";
        settingsData += "Разрешить дополнительное сообщение при печати - " + (this.allowExtraTextForPrint ? "включено" : "выключено") + "\r\n";
        settingsData += "Разрешить сброс СанВиза при бездействии - " + (this.allowResetApplication ? "включено" : "выключено") + "\r\n";

        // The measurement system and the four graphics flags are written from this class's fields,
        // while CheckSettings sends the values it reads to other components.
        settingsData += "Система измерений - " + this.measurementSystem + "\r\n";

        settingsData += "Введённый пароль MELRITRA - " + this.enteredDalrodorPassword + "\r\n";

        settingsData += "Графика. Пиксельное освещение - " + (this.pixelLights_allow ? "включено" : "выключено") + "\r\n";
        settingsData += "Графика. Тени - " + (this.shadows_allow ? "включено" : "выключено") + "\r\n";
        settingsData += "Графика. Сглаживание - " + (this.antiAliasing_allow ? "включено" : "выключено") + "\r\n";
        settingsData += "Графика. Постэффекты - " + (this.postEffects_allow ? "включено" : "выключено") + "\r\n";

        // ApplyEffects runs after the write. This is the point where graphics settings passed with
        // false by the reader or the defaults take effect.
        Tools.WriteAllText(links.parser.settingsFileUri, settingsData);
        links.graphicsSettingsManager.ApplyEffects();
    }

    /// <summary>
    /// Keeps the stored string (the Russian name, as CheckSettings expects) and
    /// links.general.currentUnits_money in step. Call this instead of setting either one alone.
    /// </summary>
    public void SetUnitMoney(MoneyUnits _moneyUnits)
    {
        this.unit_money = UnitsManager.GetUnitsMoneyStringByEnum(_moneyUnits, Language.Ru);
        links.general.currentUnits_money = _moneyUnits;
    }

    /// <summary>
    /// Coroutine that must be started with StartCoroutine. It yields once while WWW loads the file.
    /// A failed or empty load skips parsing, but the mail, style, user name and expense steps and
    /// FirstLaunch still run.
    /// </summary>
    public IEnumerator LoadOnlineConfig()
    {
        print("LoadOnlineConfig");

        string configUri = string.Empty;

        // In the editor a fixed local file URL is used. Elsewhere the file is read from a folder
        // under Application.dataPath named by links.parser.onlineDataFolderName.
        if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            configUri = "file:///D:/Work/Prinevel/config.conf";
        }
        else
        {
            configUri = Application.dataPath + "/" + links.parser.onlineDataFolderName + "/config.conf";
        }

        print("Путь к config.conf: " + configUri);
        string configText = string.Empty;
        WWW wwwConfig = new WWW(configUri);
        yield return wwwConfig;
        // An error that is null or empty counts as success.
        if (wwwConfig.error == null || wwwConfig.error == string.Empty)
        {
            configText = wwwConfig.text;
        }
        else
        {
            print("Error:" + "\r\n" + wwwConfig.error);
        }

        if (configText != string.Empty)
        {
            bool contactsFounded = false;
            print("Содержание config.conf:" + "\r\n" + configText);
            // CRLF is first turned into LF, so files with either line ending split the same way.
            // Empty lines are dropped.
            string[] lines = configText.Replace("\r\n", "\n").Split(new string[] { "\n" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string line in lines)
            {
                int indexSeparator = line.IndexOf(":");
                if (indexSeparator == -1) continue;
                string[] parts = new string[] { string.Empty, string.Empty };
                parts[0] = line.Substring(0, indexSeparator).Trim();
                parts[1] = line.Substring(indexSeparator + 1, line.Length - indexSeparator - 1).Trim();

                if (parts[0] == "storeScript") this.storeScriptUri = parts[1];
                if (parts[0] == "domain") this.storeDomain = parts[1];
                // The contact keys on these four lines are first-wins: a value is taken only while
                // the field is still empty. All other keys are last-wins.
                if (parts[0] == "supportMail" && this.supportMail == string.Empty) this.supportMail = parts[1];
                // contactsFounded is set whenever a storePhone or storeMail line is accepted, even
                // one with an empty value. For example, "storePhone:" with no storeMail line
                // leaves both empty and later disables contacts.
                if (parts[0] == "storePhone" && this.storePhone == string.Empty) { contactsFounded = true; this.storePhone = parts[1]; }
                if (parts[0] == "storeMail" && this.storeMail == string.Empty) { contactsFounded = true; this.storeMail = parts[1]; }
                // The two-character sequence "|n" in the value becomes a real newline.
                if (parts[0] == "storeShedule" && this.storeShedule == string.Empty) this.storeShedule = parts[1].Replace("|n", "\n");
                if (parts[0] == "postPageUri") this.postPageUri = parts[1];

                if (parts[0] == "helpPageUri") this.welrivexHelpUri = parts[1];

                // Демоверсии.
                if (parts[0] == "belletroVersion") this.isbelletroVersion = (parts[1].Equals("True", StringComparison.OrdinalIgnoreCase)) ? true : false;
                // Only a case-insensitive "True" turns a flag on; "1" or "yes" give false. This is
                // stricter than the settings file, where anything but "выключено" is on.
                if (parts[0] == "privanixVersion") this.isPrivanixVersion = (parts[1].Equals("True", StringComparison.OrdinalIgnoreCase)) ? true : false;
                if (parts[0] == "welrivexVersion") this.isWelrivexVersion = (parts[1].Equals("True", StringComparison.OrdinalIgnoreCase)) ? true : false;
                if (parts[0] == "isTorrizaVersion") this.isTorrizaVersion = (parts[1].Equals("True", StringComparison.OrdinalIgnoreCase)) ? true : false;
                if (parts[0] == "callatixVersion") this.isCallaTixVersion = (parts[1].Equals("True", StringComparison.OrdinalIgnoreCase)) ? true : false;
                if (parts[0] == "ceramicVersion") this.isCeramicVersion = (parts[1].Equals("True", StringComparison.OrdinalIgnoreCase)) ? true : false;
                if (parts[0] == "talraniaVersion") this.isTalraniaVersion = (parts[1].Equals("True", StringComparison.OrdinalIgnoreCase)) ? true : false;
                if (parts[0] == "quavirixVersion") this.isQuavirixVersion = (parts[1].Equals("True", StringComparison.OrdinalIgnoreCase)) ? true : false;
                if (parts[0] == "isOnlineDemoVersion") this.isOnlineDemoVersion = (parts[1].Equals("True", StringComparison.OrdinalIgnoreCase)) ? true : false;

                if (parts[0] == "allowSaveAndLoadProjectForOnline") links.settingsManager.allowSaveAndLoadProjectForOnline = (parts[1].Equals("True", StringComparison.OrdinalIgnoreCase)) ? true : false;

                if (parts[0] == "pricesVersion") this.pricesVersion = parts[1];
                if (parts[0] == "allowFastSaveFullProject") this.allowFastSaveFullProject = (parts[1].Equals("True", StringComparison.OrdinalIgnoreCase)) ? true : false;
                if (parts[0] == "allowSendPennyInOrder") this.allowSendPennyInOrder = (parts[1].Equals("True", StringComparison.OrdinalIgnoreCase)) ? true : false;
                if (parts[0] == "allowCheckDuplicatesForDesignProjects") this.allowCheckDuplicatesForDesignProjects = (parts[1].Equals("True", StringComparison.OrdinalIgnoreCase)) ? true : false;
                if (parts[0] == "allowCeilAreaAndCost") this.allowCeilAreaAndCost = (parts[1].Equals("True", StringComparison.OrdinalIgnoreCase)) ? true : false;
                if (parts[0] == "allowLoadFakeOnlineBase") this.allowLoadFakeOnlineBase = (parts[1].Equals("True", StringComparison.OrdinalIgnoreCase)) ? true : false;
                if (parts[0] == "allowRequestStoreContacts") this.allowRequestStoreContacts = (parts[1].Equals("True", StringComparison.OrdinalIgnoreCase)) ? true : false;
                if (parts[0] == "allowRequestMinimumCostOrder") this.allowRequestMinimumCostOrder = (parts[1].Equals("True", StringComparison.OrdinalIgnoreCase)) ? true : false;

                // Checked after every line, so it takes effect from the line that sets the flag
                // onwards. The terminal flag is set when the data path contains "/t" or "\t", or
                // in the editor, and nothing here sets it back to false.
                if (this.isQuavirixVersion)
                {
                    if (Application.dataPath.Contains("/t") || Application.dataPath.Contains("\\t") || Application.platform == RuntimePlatform.WindowsEditor) this.isQuavirixTerminalVersion = true;
                    links.guiManagerOnline.styles.buyButton.padding = new RectOffset(22, 0, 0, 0);
                }

                // Overwrites the contacts after every line once the flag is on. Because the fixed
                // values are non-empty, the first-wins checks then block later storePhone and
                // storeMail lines, and contactsDisabled cannot become true.
                if (this.isOnlineDemoVersion)
                {
                    this.storeShedule = string.Empty;
                    this.storeMail = "sales@mail.example";
                    this.storePhone = "+7 (900) 000-00-00";
                }

                if (this.storeDomain.EndsWith("/")) this.storeDomain = this.storeDomain.Remove(this.storeDomain.Length - 1, 1);
            }

            // Only ever set to true here, never reset.
            if (contactsFounded && this.storePhone == string.Empty && this.storeMail == string.Empty) this.contactsDisabled = true;
        }

        // Cleared whatever the config outcome was.
        links.guiManager.customerMail = string.Empty;

        // Fallback used when the config failed to load or lacked supportMail.
        if (supportMail == string.Empty) this.supportMail = "support@mail.example";

        if (this.isWelrivexVersion)
        {
            links.guiManager.customerMail_default = string.Empty;
            links.guiManager.customerMail = string.Empty;
        }

        // The style set is chosen after parsing, so the version flag decides the styles. The
        // CallaTix build also forces roubles.
        if (this.isCallaTixVersion)
        {
            links.guiManagerOnline.styles = links.guiManagerOnline.styles_callatix;
            links.settingsManager.SetUnitMoney(MoneyUnits.Rub);
        }
        else
        {
            links.guiManagerOnline.styles = links.guiManagerOnline.styles_belletro;
        }

        // The saved user name comes from PlayerPrefs, with an empty default, and is reused as the
        // mail for fast full-project saves.
        links.saver.userName = PlayerPrefs.GetString("userName_online", string.Empty);
        links.guiManager.fastsavefullproject_userMail = links.saver.userName;

        // Privanix uses a glue default of 5 instead of 10 and resets the current expenses to these
        // defaults.
        if (this.isPrivanixVersion)
        {
            this.primerExpenseDefault = "0.3";
            this.groutExpenseDefault = "0.5";
            this.glueExpenseDefault = "5";
            this.primerExpense = this.primerExpenseDefault;
            this.groutExpense = this.groutExpenseDefault;
            this.glueExpense = this.glueExpenseDefault;
        }

        // Always called at the end, including when config.conf could not be read.
        links.general.FirstLaunch();
    }

    public void CheckQuavirixStore()
    {
        string _url = Application.absoluteURL;

        if (!_url.Contains("http://") && !_url.Contains("https://")) _url = "http://city.shop.example/prinevel/WebPlayer.unity3d";
        string[] _urls = _url.Split(new string[] { "." }, System.StringSplitOptions.None);
        print("CheckQuavirixStore: " + _url + " / " + _urls.Length);
        // With 2 parts or fewer, quavirixStore keeps its previous value, and the addresses below
        // are built from that value.
        if (_urls.Length > 2) this.quavirixStore = _urls[0];
        // The scheme is stripped after the split because the first part still carries it.
        this.quavirixStore = this.quavirixStore.Replace("http://", string.Empty).Replace("https://", string.Empty);
        print("quavirixStore: " + this.quavirixStore);
        this.storeDomain = "http://" + this.quavirixStore + ".shop.example/";
        this.storeScriptUri = "http://" + this.quavirixStore + ".shop.example/prinevel/prinevel_script.php";
    }

    /// <summary>
    /// Copies five known values from a fixed HKEY_CURRENT_USER subkey into PlayerPrefs and then
    /// deletes the subkey. CreateSubKey opens the key or creates it, so the key exists after this
    /// call even when nothing was stored there before.
    /// </summary>
    private void UpdateOldRegistryKeys()
    {
        string[] registryKeyName = Registry.CurrentUser.CreateSubKey("SOFTWARE\\РЎР°РЅР’РёР·\\РЎР°РЅР’РёР·").GetValueNames();
        // With no values under the key, nothing else happens and the key is left in place.
        if (registryKeyName.Length > 0)
        {
            string activationKey = string.Empty;
            string enteredCompanyName = string.Empty;
            string enteredCompanyEmail = string.Empty;
            string enteredCompanyLogin = string.Empty;
            string enteredCompanyPassword = string.Empty;
            foreach (string s in registryKeyName)
            {
                // Value names are matched by substring. If several names contain the same text,
                // the last one enumerated wins.
                if (s.Contains(Activator.activationPrefsName)) activationKey = (string)Registry.CurrentUser.CreateSubKey("SOFTWARE\\РЎР°РЅР’РёР·\\РЎР°РЅР’РёР·").GetValue(s, string.Empty);
                if (s.Contains("enteredCompanyName")) enteredCompanyName = (string)Registry.CurrentUser.CreateSubKey("SOFTWARE\\РЎР°РЅР’РёР·\\РЎР°РЅР’РёР·").GetValue(s, string.Empty);
                if (s.Contains("enteredCompanyEmail")) enteredCompanyEmail = (string)Registry.CurrentUser.CreateSubKey("SOFTWARE\\РЎР°РЅР’РёР·\\РЎР°РЅР’РёР·").GetValue(s, string.Empty);
                if (s.Contains("enteredCompanyLogin")) enteredCompanyLogin = (string)Registry.CurrentUser.CreateSubKey("SOFTWARE\\РЎР°РЅР’РёР·\\РЎР°РЅР’РёР·").GetValue(s, string.Empty);
                if (s.Contains("enteredCompanyPassword")) enteredCompanyPassword = (string)Registry.CurrentUser.CreateSubKey("SOFTWARE\\РЎР°РЅР’РёР·\\РЎР°РЅР’РёР·").GetValue(s, string.Empty);
            }

            // The whole subtree is deleted before PlayerPrefs are written, so a second call finds
            // no values and does nothing more.
            Registry.CurrentUser.DeleteSubKeyTree("SOFTWARE\\РЎР°РЅР’РёР·\\РЎР°РЅР’РёР·");

            // Each value is stored through Tools.GetEncryptedString_AES with
            // links.parser.errorText as its second argument. Names that were not found are still
            // written, from their initial empty strings.
            PlayerPrefs.SetString(Activator.activationPrefsName, Tools.GetEncryptedString_AES(activationKey, links.parser.errorText));
            PlayerPrefs.SetString("enteredCompanyName", Tools.GetEncryptedString_AES(enteredCompanyName, links.parser.errorText));
            PlayerPrefs.SetString("enteredCompanyEmail", Tools.GetEncryptedString_AES(enteredCompanyEmail, links.parser.errorText));
            PlayerPrefs.SetString("enteredCompanyLogin", Tools.GetEncryptedString_AES(enteredCompanyLogin, links.parser.errorText));
            PlayerPrefs.SetString("enteredCompanyPassword", Tools.GetEncryptedString_AES(enteredCompanyPassword, links.parser.errorText));
        }
    }
}
