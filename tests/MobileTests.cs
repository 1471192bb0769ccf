using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The Mobile and Terminal windows (GUIManagerMobile) over the main screen: the application menu,
/// the settings, the send-design-project dialogs, the shop, the change collection window, the file
/// browser, the changelog and the budget page.
/// </summary>
public class MobileTests
{
	[Theory]
	[InlineData("Сохранить", "Сохранить проект")]
	[InlineData("Загрузить", "Загрузить проект")]
	[InlineData("Редактор коллекций", "Упорядочить плитки")]
	[InlineData("Настройки", "Настройки СанВиза")]
	public void MenuOpensOnEscapeAndItsRowsOpenTheirWindows(string _row, string _windowText)
	{
		Scene scene = Run.Start(GUIMode.Mobile, 90);

		Run.Command("key Escape");
		Assert.True(scene.guiManager.onShowApplicationMenuWindow);
		ClickLast(_row);

		Assert.False(scene.guiManager.onShowApplicationMenuWindow);
		Assert.True(Run.Drawn(_windowText));
		Run.NoErrors();
	}

	[Fact]
	public void MenuSwitchesTheLearntipsAndEscapeClosesIt()
	{
		Scene scene = Run.Start(GUIMode.Mobile, 90);
		Run.Command("key Escape");

		ClickLast("Подсказки\n<color=#e77e23>вкл.</color>");
		Assert.False(scene.settingsManager.allowLearntips);
		Assert.True(Run.Drawn("Подсказки\n<color=#e77e23>выкл.</color>"));

		Run.Command("key Escape");
		Assert.False(scene.guiManager.onShowApplicationMenuWindow);
		Assert.False(Run.Drawn("Редактор коллекций"));
	}

	[Fact]
	public void EscapeThatClosesTheDeviceKeyboardLeavesTheMenuShut()
	{
		Scene scene = Run.Start(GUIMode.Mobile, 90);
		OpenSendDialog();
		ClickField(0);
		Run.Command("type \"a@b\"");
		Assert.Equal("a@b", scene.social.mailsToSendDesignProject[0]);

		Run.Command("key Escape");

		Assert.False(scene.guiManager.onShowApplicationMenuWindow);
		Assert.Equal(string.Empty, scene.social.mailsToSendDesignProject[0]);
		Run.Command("key Escape");
		Assert.True(scene.guiManager.onShowApplicationMenuWindow);
	}

	[Fact]
	public void MobileSettingsSaveToTheFileAndCancelGoesBackToIt()
	{
		Scene scene = Run.Start(GUIMode.Mobile, 90);
		OpenSettings();
		ClickToggleOf("Графика. Тени:");
		ClickLast("Сохранить\nи закрыть");

		Assert.False(scene.guiManager.onShowApplicationSettingsWindow);
		Assert.Contains("Графика. Тени - выключено", File.ReadAllText(scene.parser.settingsFileUri));

		OpenSettings();
		ClickToggleOf("Графика. Тени:");
		Assert.True(scene.settingsManager.shadows_allow);
		ClickLast("Отменить");
		Assert.False(scene.settingsManager.shadows_allow);
		Run.NoErrors();
	}

	[Fact]
	public void MobileSettingsSectionsOpenAndTakeTypedValues()
	{
		Scene scene = Run.Start(GUIMode.Mobile, 90);
		OpenSettings();
		scene.guiManagerGeneral.applicationSettings_main_scrollValue = 1f;
		PlayerLoop.Frames(1);
		ClickButtonOfRow("Настройка почтового сервера:");
		Assert.True(Run.Drawn("Настройки почты"));

		ClickButtonOfRow("Порт:");
		Run.Command("type \"2525\\n\"");
		Assert.Equal("2525", scene.settingsManager.customMailServer_port);
		ClickLast("Закрыть");
		Assert.False(scene.guiManager.onShowMailSendingSettingsWindow);

		ClickButtonOfRow("Настройка дизайн-проекта:");
		ClickButtonOfRow("Качество дизайн-проекта,\nпроценты от 1 до 60:");
		Run.Command("type \"150\\n\"");
		ClickLast("Закрыть");
		// Done keeps the quality a whole percent up to 100, as the PC settings do.
		Assert.Equal("100", scene.settingsManager.qualityDesignProject);
	}

	[Fact]
	public void TerminalSettingsShowTheRecordedStatistics()
	{
		Scene scene = Run.Start(GUIMode.Terminal, 90);
		Run.PassLicenceGate();
		scene.statisticsManager.statistics.countDesignProjects = 7;
		OpenSettings();
		Assert.True(Run.Drawn("Проверять обновления:"));

		scene.guiManagerGeneral.applicationSettings_main_scrollValue = 0.6f;
		PlayerLoop.Frames(1);
		ClickButtonOfRow("Статистика СанВиза:");

		Assert.True(Run.Drawn("Количество дизайн-проектов:"));
		Assert.Equal("7", Next(Run.Find("Количество дизайн-проектов:"), "Label").text);
		ClickLast("Закрыть");
		Assert.False(scene.guiManager.onShowApplicationStatisticsWindow);
		Run.NoErrors();
	}

	[Fact]
	public void SendDialogTakesAddressesAndSendsThePages()
	{
		Scene scene = Run.Start(GUIMode.Mobile, 90);
		OpenSendDialog();
		ClickField(0);
		Run.Command("type \"user@mail.example\\n\"");
		// The plus button adds a second address field.
		Run.Command(ClickAt(Run.Find("Отправка проекта").rect.xMin + 491f + 34f, FieldRect(0).center.y));
		Assert.Equal(2, scene.social.countMails);

		ClickLast("Отправить");
		Run.FramesUntil(() => scene.guiManager.onShowSendDesignProjectPostInfo);

		Assert.Equal("user@mail.example", scene.social.mailsToSendDesignProject[0]);
		Assert.True(Run.Drawn("Дизайн-проект не отправлен") || Run.Drawn("Дизайн-проект отправлен на e-mail"));
	}

	[Fact]
	public void TerminalPrintDialogTurnsToTheMailForm()
	{
		Scene scene = Run.Start(GUIMode.Terminal, 90);
		Run.PassLicenceGate();
		scene.settingsManager.allowSendDesignProjectToMail = true;
		OpenSendDialog();
		Assert.True(Run.Drawn("Печать и сохранение дизайн-проекта"));

		ClickLast("Отправить\nна e-mail");

		Assert.True(Run.Drawn("Отправка проекта на вашу почту"));
		ClickLast("Отменить");
		Assert.False(scene.guiManager.onShowSendDesignProjectWindow);
	}

	[Fact]
	public void ShopCountsAddedTilesAndThePurchaseStaysUnpaid()
	{
		Scene scene = Run.Start(GUIMode.Mobile, 90);
		OpenShopFromTheEditor();
		Assert.True(Run.Drawn("Доступно плиток для добавления: 0"));

		ClickField(-1);
		Run.Command("type \"buyer@mail.example\\n\"");
		ClickLast("Купить плитки");

		Assert.True(Run.Drawn("Не удалось узнать состояние покупки"));
		Assert.Equal(0, scene.general.additionTilesLimit_current);
		Assert.Equal(ActivationState.None, scene.general.activationState_mobile);
	}

	[Theory]
	[InlineData("", "Введите правильный e-mail")]
	[InlineData("buyer@mail", "Введите правильный e-mail")]
	[InlineData("buyer@mail.example", "Не удалось узнать состояние покупки")]
	public void ShopAsksForACorrectMail(string _mail, string _answer)
	{
		Scene scene = Run.Start(GUIMode.Mobile, 90);
		OpenShopFromTheEditor();
		scene.guiManagerMobile.mailToShop = _mail;
		ClickLast("Купить плитки");
		Assert.True(Run.Drawn(_answer));
	}

	[Fact]
	public void ProVersionSavesTheEditorWithoutTheLimitAndShowsTheAccount()
	{
		Scene scene = Run.Start(GUIMode.Mobile, 90);
		scene.general.activationState_mobile = ActivationState.Activated;
		Run.Command("key Escape");
		ClickLast("Редактор коллекций");
		Run.Click("Дублировать");
		ClickLast("Сохранить\nи закрыть");
		Run.FramesUntil(() => !scene.guiManager.onShowEditCollectionWindow);

		Assert.False(scene.guiManager.onShowShopStatus_03);
		scene.guiManager.onShowShopWindow = true;
		PlayerLoop.Frames(1);
		Assert.True(Run.Drawn("У вас Pro-версия"));
		Assert.False(Run.Drawn("Купить плитки"));
	}

	[Fact]
	public void ChangeCollectionWindowSelectsACollectionOfABrand()
	{
		Scene scene = Run.Start(GUIMode.Mobile, 90);
		Run.Click("Классика");
		Assert.True(Run.Drawn("Выберите коллекцию из списка"));

		ClickLast("Образцовая керамика");
		GUIRecord modern = Run.Find("Модерн");
		Run.Command(ClickAt(Next(modern, "Label", "Выбрать").rect.center.x, modern.rect.center.y));
		PlayerLoop.Frames(30);

		Assert.False(scene.guiManager.onShowChangeCollectionWindow);
		Assert.Equal("Модерн", scene.parser.selectedCollection.collectionName);
		Run.NoErrors();
	}

	[Fact]
	public void FileBrowserChoosesTheSavesFolder()
	{
		Scene scene = Run.Start(GUIMode.Mobile, 90);
		Run.Command("key Escape");
		ClickLast("Сохранить");
		Run.Click("В папку");
		Assert.True(Run.Drawn("Выберите папку с сохранениями"));

		ClickLast("Разное");
		ClickLast("Сохранить и закрыть");

		Assert.False(scene.guiManager.onShowFileBrowser);
		Assert.Contains("Разное", Run.Find("В папку").text);
	}

	[Fact]
	public void ChangelogOpensOnANewVersionAndCloses()
	{
		Scene scene = Run.Start(GUIMode.Mobile, 0);
		PlayerPrefs.SetString("lastVersion", "01.01.2015");
		PlayerLoop.Frames(90);
		Assert.True(scene.guiManager.onShowChangelogWindow);

		ClickLast("Закрыть");

		Assert.False(scene.guiManager.onShowChangelogWindow);
	}

	[Fact]
	public void BudgetPageShowsARowForEachUsedTileAndItsReserveArrows()
	{
		Scene scene = Run.Start(GUIMode.Terminal, 90);
		Run.PassLicenceGate();
		Run.Click("Смета");
		Assert.NotEmpty(scene.budgeter.budgetTics);
		UsedTic first = scene.budgeter.budgetTics[0];
		Assert.True(Run.Drawn("1. " + first.tic.ticBrandName));
		int count = first.countTiles_withReserve;

		GUIRecord amount = Run.Find("это " + count);
		Run.Command(ClickAt(amount.rect.xMax + 5f, amount.rect.yMin - 5f));
		PlayerLoop.Frames(3);

		Assert.True(first.countTiles_withReserve > count);
		ClickLast("Закрыть");
		Assert.False(scene.guiManager.onShowBudgetWindow);
		Run.NoErrors();
	}

	//------ Helpers ------//

	static string ClickAt(float _x, float _y)
	{
		return string.Format(CultureInfo.InvariantCulture, "click {0} {1}", _x, _y);
	}

	/// <summary>
	/// Clicks the middle of the last control drawn with exactly this text: the Mobile windows are
	/// drawn over the main screen.
	/// </summary>
	static void ClickLast(string _text)
	{
		GUIRecord record = GUIRecorder.lastRepaint.LastOrDefault(r => r.text == _text);
		Assert.True(record != null, "nothing drawn with the text " + _text);
		Run.Command(ClickAt(record.rect.center.x, record.rect.center.y));
		PlayerLoop.Frames(1);
	}

	/// <summary>
	/// The first control of the kind drawn after the given one (with the text, when given).
	/// </summary>
	static GUIRecord Next(GUIRecord _after, string _kind, string _text = null)
	{
		int index = GUIRecorder.lastRepaint.IndexOf(_after);
		return GUIRecorder.lastRepaint.Skip(index + 1).First(r => r.kind == _kind && (_text == null || r.text == _text));
	}

	static void ClickToggleOf(string _rowLabel)
	{
		GUIRecord toggle = Next(GUIRecorder.lastRepaint.Last(r => r.text == _rowLabel), "Button");
		Run.Command(ClickAt(toggle.rect.center.x, toggle.rect.center.y));
		PlayerLoop.Frames(1);
	}

	static void ClickButtonOfRow(string _rowLabel)
	{
		ClickToggleOf(_rowLabel);
	}

	static void OpenSettings()
	{
		Run.Command("key Escape");
		ClickLast("Настройки");
	}

	static void OpenSendDialog()
	{
		GUIRecord button = Run.Find("Распечатать\nдизайн-проект");
		Run.Command(ClickAt(button.rect.center.x, button.rect.center.y));
		PlayerLoop.Frames(1);
	}

	/// <summary>
	/// The address field _index of the send dialog (the text-field buttons drawn in its window);
	/// -1 is the last text field drawn.
	/// </summary>
	static Rect FieldRect(int _index)
	{
		GUIRecord title = GUIRecorder.lastRepaint.Last(r => r.kind == "Group");
		var fields = GUIRecorder.lastRepaint.Skip(GUIRecorder.lastRepaint.IndexOf(title)).Where(r => r.kind == "Button" && r.rect.height > r.rect.width / 10f && r.rect.width > 300f).ToList();
		return (_index < 0 ? fields.Last() : fields[_index]).rect;
	}

	static void ClickField(int _index)
	{
		Rect field = FieldRect(_index);
		Run.Command(ClickAt(field.center.x, field.center.y));
		PlayerLoop.Frames(1);
	}

	static void OpenShopFromTheEditor()
	{
		Run.Command("key Escape");
		ClickLast("Редактор коллекций");
		Run.Click("Дублировать");
		ClickLast("Сохранить\nи закрыть");
		Assert.True(Run.Drawn("Удалите лишние плитки или купите дополнительные."));
		ClickLast("Купить плитки");
		Assert.True(Run.Drawn("Управление счётом"));
	}
}
