/*
 * Checks that settings.txt is read, applied and rewritten, that room sizes convert between
 * centimetres and inches, and how the Terminal counts statistics, guards its menu and printing
 * with a password and types on its on-screen keyboard. Each test starts the program through Run,
 * optionally with a settings.txt written before the first frame. It then acts by clicking what the
 * last repaint drew, found by text, kind or position. The program's state, the files in its data
 * folder and the ~/PDF queue are read back to check the result. Static values the tests change,
 * the language and the measurement system, are put back in finally blocks so later tests see the
 * defaults.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Settings in settings.txt (first launch, the PC settings window, the file's rules), the units the
/// room sizes are shown in, the Terminal's usage statistics, its password and its on-screen keyboard.
/// </summary>
public class SettingsTests
{
	static string SettingsFile(Scene _scene)
	{
		// Both files live in the "Разное" folder of the scene's own user data folder, so each
		// start on a fresh folder begins without them.
		return Path.Combine(_scene.dataDir, "Разное", "settings.txt");
	}

	static string StatisticsFile(Scene _scene)
	{
		return Path.Combine(_scene.dataDir, "Разное", "statistics.xml");
	}

	/// <summary>
	/// Starts with settings.txt holding these lines (written before the first frame, as a file left by an
	/// earlier session).
	/// </summary>
	static Scene StartWithSettings(GUIMode _mode, string _lines)
	{
		// Zero frames: the scene and its data folder exist, but nothing has read settings.txt yet,
		// so the file written next is what the program finds on its first frame.
		Scene scene = Run.Start(_mode, 0);
		File.WriteAllText(SettingsFile(scene), _lines);
		PlayerLoop.Frames(60);
		return scene;
	}

	static GUIRecord Last(string _kind, string _text)
	{
		// The last match is the one drawn on top, such as a dialog over the window below it; null
		// when nothing matches both kind and exact text.
		return GUIRecorder.lastRepaint.LastOrDefault(r => r.kind == _kind && r.text == _text);
	}

	static void ClickAt(float _x, float _y)
	{
		// The invariant culture keeps a decimal point in the coordinates whatever the machine's
		// locale is.
		Run.Command("click " + _x.ToString(CultureInfo.InvariantCulture) + " " + _y.ToString(CultureInfo.InvariantCulture));
	}

	/// <summary>
	/// Scrolls the PC settings window's list down (the arrow above the bottom buttons) until both
	/// boxes are fully shown.
	/// </summary>
	static void ScrollSettingsTo(string _box1, string _box2)
	{
		// Each pass clicks 40 px above the top of the "Отменить" button, where the scroll-down
		// arrow is drawn. A box under 33 px high is clipped by the list's edge. After 40 passes
		// the loop gives up without failing, and the caller's lookups then meet whatever is drawn.
		GUIRecord cancel = Run.Find("Отменить");
		for (int i = 0; i < 40; i++)
		{
			GUIRecord box1 = Last("Box", _box1);
			GUIRecord box2 = Last("Box", _box2);
			if (box1 != null && box1.rect.height >= 33 && box2 != null && box2.rect.height >= 33) return;
			ClickAt(cancel.rect.center.x, cancel.rect.yMin - 40);
		}
	}

	[Fact]
	public void FirstLaunchWritesTheDefaultsAndTheNextStartReadsThemBack()
	{
		// An English interface: the first launch asks for the measurement system.
		Translator.language = Language.En;
		try
		{
			Scene scene = Run.Start(GUIMode.PC);
			Run.PassLicenceGate();
			// With the English interface and no settings.txt, the first launch writes dollars and
			// the fractional imperial system as defaults before the question is answered.
			Assert.Contains("Денежные единицы - долл.\r\n", File.ReadAllText(SettingsFile(scene)));
			Assert.Contains("Система измерений - Имперская (дроби)\r\n", File.ReadAllText(SettingsFile(scene)));

			// Answering the first-launch question rewrites the file at once, before any settings
			// window is used.
			Run.Click("Дюймы (десятичные)");
			Assert.Contains("Система измерений - Имперская (десятичные)\r\n", File.ReadAllText(SettingsFile(scene)));

			// The second start on the same folder reads the file: no question, the chosen system.
			Run.Start(GUIMode.PC, 60, scene.dataDir);
			Run.PassLicenceGate();
			Assert.False(Run.Drawn("Дюймы (десятичные)"));
			Assert.Equal(MeasurementSystem.ImperialDecimal, General.measurementSystem);
			Assert.Equal(MoneyUnits.Usd, Run.scene.general.currentUnits_money);
			Run.NoErrors();
		}
		finally
		{
			// Translator.language is static and tests run one after another, so leaving English
			// here would change every later test.
			Translator.language = Language.Ru;
		}
	}

	[Fact]
	public void SettingsWindowAppliesUnitsAndGraphicsToTheFileAndTheProgram()
	{
		Scene scene = Run.Start(GUIMode.PC);
		Run.PassLicenceGate();
		// Two is the anti-aliasing the program starts with; the toggle below turns it to zero.
		Assert.Equal(2, QualitySettings.antiAliasing);

		Run.Click("Настройки");
		GUIRecord antiAliasing = Run.Find("Графика. Сглаживание");
		// The toggle of the anti-aliasing row is found by sharing its label's top edge, yMin.
		GUIRecord toggle = GUIRecorder.lastRepaint.First(r => r.kind == "Toggle" && r.rect.yMin == antiAliasing.rect.yMin);
		ClickAt(toggle.rect.center.x, toggle.rect.center.y);
		ScrollSettingsTo("руб.", "Метрическая");
		GUIRecord roubles = Last("Box", "руб.");
		GUIRecord metric = Last("Box", "Метрическая");
		// The money unit's right arrow and the measurement system's left arrow.
		ClickAt(roubles.rect.xMax + 7, roubles.rect.center.y);
		ClickAt(metric.rect.xMin - 7, metric.rect.center.y);
		Run.Click("Применить и закрыть");

		string text = File.ReadAllText(SettingsFile(scene));
		Assert.Contains("Денежные единицы - евро\r\n", text);
		Assert.Contains("Система измерений - Имперская (дроби)\r\n", text);
		Assert.Contains("Графика. Сглаживание - выключено\r\n", text);
		Assert.Equal(0, QualitySettings.antiAliasing);

		// The room's sizes in inches (the 2.7 m ceiling), the budget in euros.
		Run.Click("Размеры");
		// The 2.7 m ceiling is 270 / 2.54 = 106.30 inches, and 0.30 inch is about 9.6/32, so it
		// rounds to 10/32, shown as 106 5/16.
		Assert.True(Run.Drawn("106 5/16"));
		Assert.Equal("дюйм", Run.Find("дюйм").text);
		Run.Click("Сохранить и закрыть");
		Run.Click("Смета");
		Assert.EndsWith(" евро", Run.Find("Итого").text);
		Run.NoErrors();
	}

	[Fact]
	public void SettingsWindowCancelRestoresTheFilesValues()
	{
		Scene scene = StartWithSettings(GUIMode.PC, "Денежные единицы - евро\r\n");
		Run.PassLicenceGate();
		Run.Click("Настройки");
		ScrollSettingsTo("евро", "Метрическая");
		GUIRecord euros = Last("Box", "евро");
		GUIRecord metric = Last("Box", "Метрическая");
		// From euros the right arrow gives dollars, asserted next; the window shows the change and
		// applies the system before any Apply.
		ClickAt(euros.rect.xMax + 7, euros.rect.center.y);
		ClickAt(metric.rect.xMin - 7, metric.rect.center.y);
		Assert.NotNull(Last("Box", "долл."));
		Assert.Equal(MeasurementSystem.ImperialFractal, General.measurementSystem);

		// Cancel puts back both the program's values and the file to what they were when the
		// window opened.
		Run.Click("Отменить");
		Assert.Equal(MoneyUnits.Euro, scene.general.currentUnits_money);
		Assert.Equal(MeasurementSystem.Metric, General.measurementSystem);
		string text = File.ReadAllText(SettingsFile(scene));
		Assert.Contains("Денежные единицы - евро\r\n", text);
		Assert.Contains("Система измерений - Метрическая\r\n", text);
		Assert.False(scene.guiManager.onShowApplicationSettingsWindow);
		Run.NoErrors();
	}

	/// <summary>
	/// Only the word "выключено", in any letter case, turns a setting off. Any other word, "нет"
	/// included, reads as on, and the file is rewritten with the canonical word.
	/// </summary>
	[Theory]
	[InlineData("выключено", false)]
	[InlineData("ВЫКЛЮЧЕНО", false)]
	[InlineData("нет", true)]
	[InlineData("включено", true)]
	public void OnlyTheWordOffSwitchesASettingOff(string _value, bool _allowPrint)
	{
		Scene scene = StartWithSettings(GUIMode.PC, "Печать - " + _value + "\r\n");

		Assert.Equal(_allowPrint, scene.settingsManager.allowPrint);
		Assert.Contains("Печать - " + (_allowPrint ? "включено" : "выключено") + "\r\n", File.ReadAllText(SettingsFile(scene)));
	}

	[Fact]
	public void AMissingKeyKeepsItsDefaultAndTheFileIsWrittenWhole()
	{
		// No budget key, no measurement key; an unknown key, a line without the separator and an
		// empty value.
		Scene scene = StartWithSettings(GUIMode.PC, "Неизвестный ключ - выключено\r\nстрока без разделителя\r\nРасход клея - 7\r\nДополнительное сообщение при печати - \r\n");

		// Keys absent from the file keep their defaults: budget shown, quality "100", metric
		// system, roubles.
		Assert.True(scene.settingsManager.allowShowBudget);
		Assert.Equal("100", scene.settingsManager.qualityDesignProject);
		Assert.Equal(MeasurementSystem.Metric, General.measurementSystem);
		Assert.Equal(MoneyUnits.Rub, scene.general.currentUnits_money);
		Assert.Equal("7", scene.settingsManager.glueExpense);
		// A line ending in "- " gives an empty value, not the default.
		Assert.Equal(string.Empty, scene.settingsManager.extraTextForPrint);

		// The rewritten file holds every known key, including the ones that were missing. Unknown
		// keys and lines without the " - " separator are dropped.
		string text = File.ReadAllText(SettingsFile(scene));
		Assert.Contains("Предварительная смета - включено\r\n", text);
		Assert.Contains("Система измерений - Метрическая\r\n", text);
		Assert.DoesNotContain("Неизвестный ключ", text);
		Assert.DoesNotContain("без разделителя", text);
		Run.NoErrors();
	}

	/// <summary>
	/// A room size is kept in cm: shown converted (fractions of 1/32 inch in the fractional system)
	/// and read back from the typed text, a change of less than 0.5 cm being no change.
	/// </summary>
	[Theory]
	[InlineData(MeasurementSystem.Metric, 270f, "270", "см", 1f)]
	[InlineData(MeasurementSystem.ImperialFractal, 270f, "106 5/16", "дюйм", 10.7639f)]
	[InlineData(MeasurementSystem.ImperialDecimal, 254f, "100", "дюйм", 10.7639f)]
	[InlineData(MeasurementSystem.ImperialFractal, 1f, "13/32", "дюйм", 10.7639f)]
	public void RoomSizesAreShownAndReadInTheActiveSystem(MeasurementSystem _system, float _cm, string _shown, string _label, float _squarePerSqm)
	{
		MeasurementSystem before = General.measurementSystem;
		General.measurementSystem = _system;
		try
		{
			// The length is drawn with up to 2 decimals, or in 1/32 inch steps in the fractional
			// system. For example, 1 cm is 0.394 inch, and 0.394 × 32 = 12.6 rounds to 13/32. 254
			// cm is exactly 100 inches.
			string shown = UnitsManager.GetStringFromFloat(UnitsManager.GetLength_from_cm(_cm, Units.inch), 0, 2, 32);
			Assert.Equal(_shown, shown);
			Assert.Equal(_label, UnitsManager.ChangeUnitsBetween(Units.cm, Units.inch));
			// Reading the shown text back must land within 0.5 cm of the stored value, so a
			// rounding of the display never counts as a change.
			Assert.True(Tools.Apr(UnitsManager.GetLength_from_inch(Tools.TrimStringToFloat_float(shown), Units.cm), _cm, 0.5f));
			// In metric, square metres stay as they are (factor 1); in both imperial systems, 1 m²
			// is 10.7639 sq ft.
			Assert.Equal(_squarePerSqm, UnitsManager.GetSquare_from_sqm(1f, Units.sqft), 3);
			Assert.Equal(_system, UnitsManager.GetMeasurementSystemEnumByString(UnitsManager.GetMeasurementSystemStringByEnum(_system, Language.Ru), Language.Ru));
			// An empty stored system leaves the active one.
			Assert.Equal(_system, UnitsManager.GetMeasurementSystemEnumByString(string.Empty, Language.Ru));
		}
		finally
		{
			General.measurementSystem = before;
		}
	}

	/// <summary>
	/// Picks a collection in the Terminal's collection window (opened from the left panel's
	/// collection button).
	/// </summary>
	static void PickCollection(string _name)
	{
		// The button drawn right after the "Выберите коллекцию" label is the one that opens the
		// collection window.
		int index = GUIRecorder.lastRepaint.FindIndex(r => r.text == "Выберите коллекцию");
		GUIRecord button = GUIRecorder.lastRepaint[index + 1];
		ClickAt(button.rect.center.x, button.rect.center.y);
		// When the collection's label isn't drawn, its brand is still folded, so the brand is
		// clicked first to show its collections.
		if (Last("Label", _name) == null)
		{
			GUIRecord brand = Last("Label", "Образцовая керамика");
			ClickAt(brand.rect.center.x, brand.rect.center.y);
		}
		GUIRecord row = Last("Label", _name);
		// The "Выбрать" label on the same row as the collection, matched by equal yMin, is the one
		// that picks it.
		GUIRecord select = GUIRecorder.lastRepaint.Last(r => r.kind == "Label" && r.text == "Выбрать" && r.rect.yMin == row.rect.yMin);
		ClickAt(select.rect.center.x, select.rect.center.y);
		PlayerLoop.Frames(30);
	}

	static int Views(Statistics _statistics, string _collection)
	{
		// Single throws when the collection is missing from the statistics or appears twice in
		// them.
		return _statistics.collections.Single(c => c.collectionName == _collection).countViews;
	}

	[Fact]
	public void TerminalStatisticsAreSavedEveryTenSecondsAndANewStartContinuesThem()
	{
		Scene scene = StartWithSettings(GUIMode.Terminal, "Собирать статистику - включено\r\n");
		Run.PassLicenceGate();
		// The first view of a session is not counted.
		PickCollection("Модерн");
		PickCollection("Классика");
		Assert.Equal("Классика", scene.parser.selectedCollection.collectionName);
		// A design project of the room laid with the start collection.
		Run.Click("Распечатать");
		Run.Click("на диск");
		// 310 frames give the periodic save time to write statistics.xml; the work time of at
		// least ten seconds asserted below shows that it ran.
		PlayerLoop.Frames(310);

		Statistics saved = (Statistics)Tools.LoadXml(typeof(Statistics), StatisticsFile(scene));
		Assert.True(saved.workTime >= 10f);
		// With the Terminal driven all through the session, the work time and the activity time
		// come out equal.
		Assert.Equal(saved.workTime, saved.activityTime);
		Assert.Equal(1, Views(saved, "Классика"));
		Assert.Equal(0, Views(saved, "Модерн"));
		Assert.Equal(1, saved.countDesignProjects);
		Assert.Equal(1, saved.days[0].countDesignProjects);
		Assert.Equal(1, saved.collections.Single(c => c.collectionName == "Классика").countDesignProjects);

		Run.Start(GUIMode.Terminal, 60, scene.dataDir);
		PlayerLoop.Frames(310);
		Statistics next = (Statistics)Tools.LoadXml(typeof(Statistics), StatisticsFile(scene));
		Assert.True(next.workTime >= saved.workTime + 10f);
		// The second session on the same day adds to that day's entry instead of opening a new
		// one.
		Assert.Single(next.days);
		Assert.Equal(1, Views(next, "Классика"));
		Run.NoErrors();
	}

	[Fact]
	public void ANewStartCountsTheCollectionsAddedToTheBaseSince()
	{
		Scene scene = StartWithSettings(GUIMode.Terminal, "Собирать статистику - включено\r\n");
		PlayerLoop.Frames(310);
		// The shipped base gives two collections in the statistics of the first session.
		Assert.Equal(2, ((Statistics)Tools.LoadXml(typeof(Statistics), StatisticsFile(scene))).collections.Count);

		// A collection installed between the sessions.
		string brand = Path.Combine(scene.dataDir, "Коллекции", "Образцовая керамика");
		// Copying the files of "Модерн" into a new folder gives the base a third, valid collection
		// before the next start.
		Directory.CreateDirectory(Path.Combine(brand, "Новая"));
		foreach (string file in Directory.GetFiles(Path.Combine(brand, "Модерн")))
		{
			File.Copy(file, Path.Combine(brand, "Новая", Path.GetFileName(file)));
		}

		Run.Start(GUIMode.Terminal, 60, scene.dataDir);
		Run.PassLicenceGate();
		// Picking "Модерн" first spends the session's uncounted first view, so the view of "Новая"
		// is counted.
		PickCollection("Модерн");
		PickCollection("Новая");
		PlayerLoop.Frames(310);
		Assert.Equal(1, Views((Statistics)Tools.LoadXml(typeof(Statistics), StatisticsFile(scene)), "Новая"));
		Run.NoErrors();
	}

	/// <summary>
	/// Presses the keys of the Terminal's on-screen keyboard, then Done.
	/// </summary>
	static void TypeOnKeys(string _text)
	{
		foreach (char key in _text)
		{
			// Each character is pressed as the key whose text is exactly that character, taken
			// from the topmost drawing, since the keyboard lies over the window that opened it.
			Run.ClickLast(key.ToString());
		}
		Run.ClickLast("Готово");
		PlayerLoop.Frames(1);
	}

	[Fact]
	public void TerminalMenuOpensOnlyWithThePassword()
	{
		Scene scene = Run.Start(GUIMode.Terminal, 90);
		Run.PassLicenceGate();
		Run.Command("key Escape");
		Run.ClickLast("Настройки");
		// The scroll value is set directly, so the password rows are in view before their buttons
		// are looked up.
		scene.guiManagerGeneral.applicationSettings_main_scrollValue = 0.4f;
		PlayerLoop.Frames(1);
		Run.ClickButtonOfRow("Пароль для меню и печати:");
		TypeOnKeys("12");
		Run.ClickButtonOfRow("Запрашивать пароль для открытия меню:");
		Run.ClickLast("Сохранить\nи закрыть");

		Run.Command("key Escape");
		// With the request switched on, Escape asks for the password instead of opening the menu.
		Assert.True(Run.Drawn("пароль"));
		TypeOnKeys("13");
		Assert.True(Run.Drawn("Неверный пароль"));
		// Closing the wrong-password message leaves the menu shut; the next Escape asks again.
		Run.ClickLast("Закрыть");
		PlayerLoop.Frames(1);
		Assert.False(Run.Drawn("Неверный пароль"));
		Assert.False(scene.guiManager.onShowApplicationMenuWindow);

		Run.Command("key Escape");
		TypeOnKeys("12");
		Assert.True(scene.guiManager.onShowApplicationMenuWindow);
		Run.NoErrors();
	}

	[Fact]
	public void TerminalPrintsOnlyWithThePassword()
	{
		Scene scene = StartWithSettings(GUIMode.Terminal, "Пароль приложения - 12\r\nПечать под паролем - включено\r\nСобирать статистику - включено\r\n");
		Run.PassLicenceGate();

		Run.Click("Распечатать\nдизайн-проект");
		Run.ClickLast("Распечатать");
		// A wrong password prints nothing: only the error message appears.
		TypeOnKeys("1");
		Assert.True(Run.Drawn("Неверный пароль"));
		Run.ClickLast("Закрыть");

		Run.Click("Распечатать\nдизайн-проект");
		Run.ClickLast("Распечатать");
		int printed = Run.CountPdfsPrintedBy(() =>
		{
			TypeOnKeys("12");
			Run.FramesUntil(() => !scene.exporter.onPrint);
		});
		// The design project printed on paper leaves three PDF files in the queue's folder.
		Assert.Equal(3, printed);
		// The statistics count the one design project printed.
		Assert.Equal(1, scene.statisticsManager.statistics.countDesignProjects);
		Run.NoErrors();
	}

	[Fact]
	public void TerminalPrintOnPaperEndsWithTheExtraMessage()
	{
		Scene scene = StartWithSettings(GUIMode.Terminal, "Дополнительное сообщение при печати - Заберите листы\r\nРазрешить дополнительное сообщение при печати - включено\r\n");
		Run.PassLicenceGate();

		Run.Click("Распечатать\nдизайн-проект");
		int printed = Run.CountPdfsPrintedBy(() =>
		{
			Run.ClickLast("Распечатать");
			// The print warning window opens when printing ends, and it carries the extra message
			// from settings.txt.
			Run.FramesUntil(() => scene.guiManager.onShowPrintWarningWindow);
		});
		Assert.Equal(3, printed);
		PlayerLoop.Frames(1);
		Assert.True(Run.Drawn("Заберите листы"));
		Run.ClickLast("Закрыть");

		// After the message closes, the main panel's "Планировка" control is enabled again.
		Assert.True(Run.Find("Планировка").enabled);
		Run.NoErrors();
	}

	[Fact]
	public void TerminalMailKeyboardHasLatinLettersInRussian()
	{
		Scene scene = StartWithSettings(GUIMode.Terminal, "Отправка дизайн-проекта на почту - включено\r\n");
		Run.PassLicenceGate();
		Run.Click("Распечатать\nдизайн-проект");
		Run.ClickLast("Отправить\nна e-mail");

		GUIRecord title = Run.Find("Отправка проекта на вашу почту");
		// The e-mail field is the first button drawn after the window's title.
		GUIRecord field = GUIRecorder.lastRepaint.Skip(GUIRecorder.lastRepaint.IndexOf(title) + 1).First(r => r.kind == "Button");
		ClickAt(field.rect.center.x, field.rect.center.y);
		// With the Russian interface, the mail keyboard draws no Cyrillic letter such as "й", only
		// Latin letters and signs like "@".
		Assert.DoesNotContain(GUIRecorder.lastRepaint, r => r.text == "й");
		TypeOnKeys("q@w");
		// The typed address becomes the first entry of the list the design project is mailed to.
		Assert.Equal("q@w", scene.social.mailsToSendDesignProject[0]);
		Run.NoErrors();
	}
}
