/*
 * Drives the application through Run's text commands ("key", "type", "click x y") and checks the
 * outcome in two ways: against what GUIRecorder captured in the last repaint, and against flags
 * and fields on the scene's managers. Each test starts a fresh scene with Run.Start in Mobile or
 * Terminal mode. Terminal tests pass the licence gate first. Windows are reached through the
 * Escape menu or main-screen buttons. Controls are located by their exact drawn text, or by their
 * position in the drawing order through Next, so these tests depend on the order in which the
 * windows draw their controls. xUnit builds one instance per test and disposes it afterwards, so
 * the servers are stopped after every test.
 */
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
public class MobileTests : System.IDisposable
{
	/// <summary>
	/// xUnit calls this after every test, including those that never called Run.UseServers.
	/// </summary>
	public void Dispose()
	{
		Run.StopUsingServers();
	}

	[Theory]
	[InlineData(GUIMode.Mobile, "Сохранить", "Сохранить проект")]
	[InlineData(GUIMode.Mobile, "Загрузить", "Загрузить проект")]
	[InlineData(GUIMode.Terminal, "Редактор коллекций", "Упорядочить плитки")]
	[InlineData(GUIMode.Terminal, "Настройки", "Проверять обновления:")]
	public void MenuOpensOnEscapeAndItsRowsOpenTheirWindows(GUIMode _mode, string _row, string _windowText)
	{
		Scene scene = Run.Start(_mode, 90);
		// Without PassLicenceGate the Terminal menu does not open, as
		// TerminalMenuWaitsForTheActivation checks.
		if (_mode == GUIMode.Terminal)
		{
			Run.PassLicenceGate();
		}
		// The tip is taken before Escape, so the final check compares it with the tip shown before
		// the menu was opened.
		Learntip tip = scene.guiManager.currentLearntip;

		Run.Command("key Escape");
		Assert.True(scene.guiManager.onShowApplicationMenuWindow);
		// ClickLast takes the last control drawn with the row's text, which is the menu's copy
		// rather than any control of the same name under it.
		ClickLast(_row);

		Assert.False(scene.guiManager.onShowApplicationMenuWindow);
		Assert.True(Run.Drawn(_windowText));
		// The learn tip drawn under the menu took none of its clicks.
		Assert.Equal(tip, scene.guiManager.currentLearntip);
		Run.NoErrors();
	}

	[Fact]
	public void TerminalMenuWaitsForTheActivation()
	{
		Scene scene = Run.Start(GUIMode.Terminal, 90);
		// The activation notice is on screen, and Escape then leaves the menu shut.
		Assert.True(Run.Drawn("не активирован"));

		Run.Command("key Escape");

		Assert.False(scene.guiManager.onShowApplicationMenuWindow);
	}

	[Fact]
	public void MenuSwitchesTheLearntipsAndEscapeClosesIt()
	{
		Scene scene = Run.Start(GUIMode.Mobile, 90);
		Run.Command("key Escape");

		// The row's label carries its state after a newline, so it must be matched in full; after
		// the click it is redrawn with the other state word.
		ClickLast("Подсказки\nвкл.");
		Assert.False(scene.settingsManager.allowLearntips);
		Assert.True(Run.Drawn("Подсказки\nвыкл."));

		Run.Command("key Escape");
		Assert.False(scene.guiManager.onShowApplicationMenuWindow);
		// The collection editor row is part of the menu, so its absence shows the menu is no
		// longer drawn.
		Assert.False(Run.Drawn("Редактор коллекций"));
	}

	[Fact]
	public void EscapeThatClosesTheDeviceKeyboardLeavesTheMenuShut()
	{
		Scene scene = Run.Start(GUIMode.Mobile, 90);
		OpenSendDialog();
		// The first address field is focused, and typed text goes into
		// mailsToSendDesignProject[0].
		ClickField(0);
		Run.Command("type \"a@b\"");
		Assert.Equal("a@b", scene.social.mailsToSendDesignProject[0]);

		// This Escape is taken by the device keyboard: the field's text is emptied and the menu
		// stays closed. Only the second Escape opens the menu.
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
		// Shadows start on. This toggle turns them off, and that is what gets saved; the second
		// toggle below turns them on again, and Отменить returns them to the saved off.
		Run.ClickButtonOfRow("Графика. Тени:");
		ClickLast("Сохранить\nи закрыть");

		Assert.False(scene.guiManager.onShowApplicationSettingsWindow);
		// The settings file is read back from disk, so this checks what was written, not only the
		// in-memory flag.
		Assert.Contains("Графика. Тени - выключено", File.ReadAllText(scene.parser.settingsFileUri));

		OpenSettings();
		// The PC and Online settings window is not drawn under the Mobile one.
		Assert.False(Run.Drawn("Применить и закрыть"));
		Run.ClickButtonOfRow("Графика. Тени:");
		Assert.True(scene.settingsManager.shadows_allow);
		ClickLast("Отменить");
		Assert.False(scene.settingsManager.shadows_allow);
		Run.NoErrors();
	}

	[Fact]
	public void MobileSettingsSectionsTakeTypedValues()
	{
		Scene scene = Run.Start(GUIMode.Mobile, 90);
		OpenSettings();
		// Scrolling the settings list to its end brings the sync and design-project rows into
		// view. The frame lets the scroll be drawn before the rows are clicked.
		scene.guiManagerGeneral.applicationSettings_main_scrollValue = 1f;
		PlayerLoop.Frames(1);

		Run.ClickButtonOfRow("Настройка синхронизации:");
		Run.ClickButtonOfRow("Адрес коллекций:");
		// The typed string ends with a newline, which finishes the entry before the sub-window is
		// closed.
		Run.Command("type \"http://tablets.example/\\n\"");
		ClickLast("Закрыть");
		Assert.Equal("http://tablets.example/", scene.settingsManager.tabletsSync_adressInstalledCollections);

		Run.ClickButtonOfRow("Настройка дизайн-проекта:");
		// The row's label gives 1 to 60, yet 150 typed here is expected to end as "100".
		Run.ClickButtonOfRow("Качество дизайн-проекта,\nпроценты от 1 до 60:");
		Run.Command("type \"150\\n\"");
		ClickLast("Закрыть");
		// Done keeps the quality a whole percent up to 100, as the PC settings do.
		Assert.Equal("100", scene.settingsManager.qualityDesignProject);
		Assert.False(scene.guiManager.onShowDesignProjectSettingsWindow);
		Run.NoErrors();
	}

	[Fact]
	public void TerminalSettingsCollectTheStatisticsAndShowThem()
	{
		Scene scene = Run.Start(GUIMode.Terminal, 90);
		Run.PassLicenceGate();
		OpenSettings();
		Assert.True(Run.Drawn("Проверять обновления:"));
		// A scroll of 0.6 brings the statistics row into view in the Terminal settings list.
		scene.guiManagerGeneral.applicationSettings_main_scrollValue = 0.6f;
		PlayerLoop.Frames(1);
		Run.ClickButtonOfRow("Собирать статистику:");
		ClickLast("Сохранить\nи закрыть");
		Assert.True(scene.settingsManager.allowSaveStatistics);

		// The statistics are written every ten seconds while they are collected.
		PlayerLoop.Frames(330);
		OpenSettings();
		// The button drawn right after the statistics label opens the statistics window.
		GUIRecord openStatistics = Next(Run.Find("Статистика "), "Button");
		Run.Command(ClickAt(openStatistics.rect.center.x, openStatistics.rect.center.y));
		PlayerLoop.Frames(1);

		Assert.True(File.Exists(scene.parser.statisticsFileUri));
		GUIRecord workTime = Next(Run.Find("Время работы:"), "Label");
		// The work time is parsed with the invariant culture; on failure, the assertion message
		// shows the raw text.
		Assert.True(float.Parse(workTime.text, CultureInfo.InvariantCulture) > 0f, workTime.text);
		ClickLast("Закрыть");
		Assert.False(scene.guiManager.onShowApplicationStatisticsWindow);
		Run.NoErrors();
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void SendDialogMailsThePagesToTheTypedAddress(bool _withAddress)
	{
		// The servers are started before the scene, and their SMTP port is then entered into the
		// mail settings.
		Run.UseServers();
		Scene scene = Run.Start(GUIMode.Mobile, 90);
		SetMailServer(Run.serversSmtpPort);
		// The 8 hex digits from the Guid make the address unique, so the letter can be picked out
		// among any other .eml files in the mail folder.
		string address = _withAddress ? "user" + System.Guid.NewGuid().ToString("N").Substring(0, 8) + "@mail.example" : string.Empty;
		OpenSendDialog();
		ClickField(0);
		Run.Command("type \"" + address + "\\n\"");
		// The plus button adds a second address field.
		GUIRecord plus = Next(Next(Next(Run.Find("Отправка проекта на вашу почту"), "Button"), "Button"), "Button");
		Run.Command(ClickAt(plus.rect.center.x, plus.rect.center.y));
		// With the plus clicked once, the dialog holds two address fields, the second left empty.
		Assert.Equal(2, scene.social.countMails);

		ClickLast("Отправить");
		// Sending finishes over several frames; the extra frame gets the result window into
		// lastRepaint before Drawn is checked.
		Run.FramesUntil(() => scene.guiManager.onShowSendDesignProjectPostInfo);
		PlayerLoop.Frames(1);

		if (_withAddress)
		{
			Assert.True(Run.Drawn("Дизайн-проект отправлен на e-mail"));
			// Single fails unless exactly one saved letter contains this address.
			string letter = Directory.GetFiles(Path.Combine(Run.serversRoot, "mail"), "*.eml").Select(File.ReadAllText).Single(m => m.Contains(address));
			Assert.Contains("Page 1.jpg", letter);
		}
		else
		{
			// No address is the mistake the mail server answers.
			Assert.True(Run.Drawn("Дизайн-проект не отправлен"), GUIRecorder.Dump());
		}
	}

	[Fact]
	public void SendDialogTellsOfAMalformedAddress()
	{
		Scene scene = Run.Start(GUIMode.Mobile, 90);
		OpenSendDialog();
		ClickField(0);
		// The doubled @ makes the address malformed. The dialog must still end in the not-sent
		// notice and leave no wait window open.
		Run.Command("type \"user@@mail.example\\n\"");

		ClickLast("Отправить");
		Run.FramesUntil(() => scene.guiManager.onShowSendDesignProjectPostInfo);
		PlayerLoop.Frames(1);
		Assert.True(Run.Drawn("Дизайн-проект не отправлен"));
		Assert.False(scene.guiManager.onShowWaitWindow);
	}

	[Fact]
	public void TerminalPrintDialogTurnsToTheMailForm()
	{
		Scene scene = Run.Start(GUIMode.Terminal, 90);
		Run.PassLicenceGate();
		OpenSendDialog();
		// Sending by email is off by default in Terminal mode, so the print dialog has no email
		// button until the setting below is enabled.
		Assert.False(Run.Drawn("Отправить\nна e-mail"));
		ClickLast("Отменить");
		OpenSettings();
		Run.ClickButtonOfRow("Разрешить отправку на email:");
		ClickLast("Сохранить\nи закрыть");

		OpenSendDialog();
		Assert.True(Run.Drawn("Печать и сохранение дизайн-проекта"));
		ClickLast("Отправить\nна e-mail");
		Assert.True(Run.Drawn("Отправка проекта на вашу почту"));

		// The terminal's address is typed on the program's keyboard.
		ClickField(0);
		// On the Terminal the keys of the program's own keyboard are clicked, and Готово ends the
		// input.
		ClickLast("1");
		ClickLast("Готово");
		Assert.Equal("1", scene.social.mailsToSendDesignProject[0]);
		ClickLast("Отменить");
		Assert.False(scene.guiManager.onShowSendDesignProjectWindow);
	}

	[Fact]
	public void ShopCountsAddedTilesAndThePurchaseStaysUnpaid()
	{
		Scene scene = Run.Start(GUIMode.Mobile, 90);
		OpenShopFromTheEditor();
		// With no purchase made, the shop offers zero extra tiles.
		Assert.True(Run.Drawn("Доступно плиток для добавления: 0"));

		GUIRecord field = Next(Run.Find("Введите ваш e-mail"), "Button");
		Run.Command(ClickAt(field.rect.center.x, field.rect.center.y));
		Run.Command("type \"buyer@mail.example\\n\"");
		Assert.Equal("buyer@mail.example", scene.guiManagerMobile.mailToShop);
		ClickLast("Купить плитки");

		// The purchase is never confirmed, so neither the tile limit nor the activation state
		// changes.
		Assert.True(Run.Drawn("Не удалось узнать состояние покупки"));
		Assert.Equal(0, scene.general.additionTilesLimit_current);
		Assert.Equal(ActivationState.None, scene.general.activationState_mobile);
	}

	[Theory]
	[InlineData("", "Введите правильный e-mail")]
	[InlineData("buyer@mail", "Введите правильный e-mail")]
	public void ShopAsksForACorrectMail(string _mail, string _answer)
	{
		Scene scene = Run.Start(GUIMode.Mobile, 90);
		OpenShopFromTheEditor();
		// The mail is set directly, bypassing the field; both the empty mail and one whose domain
		// has no dot get the same answer.
		scene.guiManagerMobile.mailToShop = _mail;
		ClickLast("Купить плитки");
		Assert.True(Run.Drawn(_answer));
	}

	[Fact]
	public void ProVersionSavesTheEditorWithoutTheLimitAndShowsTheAccount()
	{
		Scene scene = Run.Start(GUIMode.Mobile, 90);
		// Activation is set before the editor opens, so duplicating and saving must not reach the
		// tile-limit notice guarded by onShowShopStatus_03.
		scene.general.activationState_mobile = ActivationState.Activated;
		Run.Command("key Escape");
		ClickLast("Редактор коллекций");
		Run.Click("Дублировать");
		ClickLast("Сохранить\nи закрыть");
		Run.FramesUntil(() => !scene.guiManager.onShowEditCollectionWindow);

		Assert.False(scene.guiManager.onShowShopStatus_03);
		// The shop window is opened by setting its flag directly and drawing one frame.
		scene.guiManager.onShowShopWindow = true;
		PlayerLoop.Frames(1);
		Assert.True(Run.Drawn("У вас Pro-версия"));
		Assert.False(Run.Drawn("Купить плитки"));
	}

	[Fact]
	public void ChangeCollectionWindowSelectsACollectionOfABrand()
	{
		Scene scene = Run.Start(GUIMode.Mobile, 90);
		ClickLast("Классика");
		Assert.True(Run.Drawn("Выберите коллекцию из списка"));

		ClickLast("Образцовая керамика");
		GUIRecord modern = Run.Find("Модерн");
		// The click lands at the x of the "Выбрать" label drawn after the collection and at the
		// collection's own y, so it hits that collection's row.
		Run.Command(ClickAt(Next(modern, "Label", "Выбрать").rect.center.x, modern.rect.center.y));
		PlayerLoop.Frames(30);

		Assert.False(scene.guiManager.onShowChangeCollectionWindow);
		Assert.Equal("Модерн", scene.parser.selectedCollection.collectionName);
		Run.NoErrors();
	}

	[Theory]
	[InlineData("Из файлов", "Выберите папку, из которой")]
	[InlineData("Архивы", "Коллекции для установки")]
	public void ChangeBrandWindowTakesTheBrandOfANewCollection(string _source, string _sourceWindowTitle)
	{
		Scene scene = Run.Start(GUIMode.Mobile, 90);
		ClickLast("Классика");
		ClickLast("Добавить коллекцию");
		ClickLast(_source);
		// The brand picker must be drawn after the source window, that is, over it.
		AssertDrawnOver("Выберите фабрику, в которую хотите\nдобавить коллекцию", _sourceWindowTitle);

		ClickLast("Образцовая керамика");
		AssertDrawnOver("Новая коллекция", _sourceWindowTitle);

		Assert.False(scene.guiManager.onShowChangeBrandWindow);
		Assert.True(scene.guiManager.onShowRenameCreatedCollection);
		Assert.Equal("Образцовая керамика", scene.collectionEditor.brandForEditCollectionWindow.brandName);
		Run.NoErrors();
	}

	[Fact]
	public void CancelledMoveIsNotDoneWhenTheBrandOfANewCollectionIsPicked()
	{
		Scene scene = Run.Start(GUIMode.Mobile, 90);
		Run.Command("key Escape");
		ClickLast("Редактор коллекций");
		ClickLast("Классика");
		// The last label with this text belongs to the editor window. The point 30 units right of
		// it on the same row opens the row's actions.
		GUIRecord modern = GUIRecorder.lastRepaint.Last(r => r.kind == "Label" && r.text == "Модерн");
		Run.Command(ClickAt(modern.rect.xMax + 30, modern.rect.center.y));
		ClickLast("Переместить");
		// Both the move dialog and the window it came from are cancelled.
		ClickLast("Отменить");
		ClickLast("Отменить");

		ClickLast("Классика");
		ClickLast("Добавить коллекцию");
		ClickLast("Фото");
		ClickLast("Образцовая керамика");

		// The brand still holds its two collections in their first order, so the cancelled move
		// was not carried out later.
		Assert.Equal(new[] { "Классика", "Модерн" }, scene.collectionEditor.brandForEditCollectionWindow.collections.Select(c => c.collectionName));
		Run.NoErrors();
	}

	[Fact]
	public void TerminalKeyboardIsDrawnOverTheSettingsWindow()
	{
		Scene scene = Run.Start(GUIMode.Terminal, 90);
		Run.PassLicenceGate();
		OpenSettings();
		// A scroll of 0.4 brings the password row into view.
		scene.guiManagerGeneral.applicationSettings_main_scrollValue = 0.4f;
		PlayerLoop.Frames(1);
		Run.ClickButtonOfRow("Пароль для меню и печати:");

		Assert.True(scene.guiManager.onShowVirtualKeyboard);
		// The keyboard's Готово must be drawn after the password row, over the settings window.
		AssertDrawnOver("Готово", "Пароль для меню и печати:");
	}

	[Fact]
	public void TerminalEditorsDialogTakesTheNameTypedOnTheOnScreenKeyboard()
	{
		Scene scene = Run.Start(GUIMode.Terminal, 90);
		Run.PassLicenceGate();
		Run.Command("key Escape");
		ClickLast("Редактор коллекций");
		ClickLast("Классика");
		ClickLast("Добавить...");
		ClickLast("Из файлов");
		AssertDrawnOver("Новая коллекция", "Выберите папку, из которой");
		// The name field is the first button drawn after its prompt.
		GUIRecord field = Next(Run.Find("Введите название новой коллекции"), "Button");
		Run.Command(ClickAt(field.rect.center.x, field.rect.center.y));

		ClickLast("к");
		ClickLast("Готово");
		ClickLast("Далее");

		// The one letter typed on the on-screen keyboard becomes the new collection's name.
		Assert.Equal("к", scene.collectionEditor.collectionForEditCollectionWindow.collectionName);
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
		// It starts in the saves folder; "Разное" is chosen in the data folder above it.
		Assert.Equal(scene.saver.savesFolderUri.TrimEnd('/'), scene.fileBrowser.currentDirectory_fileBrowser_mobile.TrimEnd('/'));
		// Parent folders are drawn as crumbs with this colour tag around the folder name, so the
		// exact marked-up text has to be matched.
		ClickLast("<color=#2a80b9>" + Path.GetFileName(scene.dataDir) + "</color>");

		ClickLast("Разное");
		ClickLast("Сохранить и закрыть");

		Assert.False(scene.guiManager.onShowFileBrowser);
		// The "В папку" button now shows the chosen folder in its text.
		Assert.Contains("Разное", Run.Find("В папку").text);
	}

	[Fact]
	public void FolderBrowserOnAFolderWithImagesGoesBackByItsCrumbsToTheRoot()
	{
		Scene scene = Run.Start(GUIMode.Mobile, 90);
		// Two 8x8 PNG files are put into the saves folder before the browser opens on it.
		Directory.CreateDirectory(scene.saver.savesFolderUri);
		File.WriteAllBytes(Path.Combine(scene.saver.savesFolderUri, "1.png"), Scene.Blank(8, 8).EncodeToPNG());
		File.WriteAllBytes(Path.Combine(scene.saver.savesFolderUri, "2.png"), Scene.Blank(8, 8).EncodeToPNG());
		// A folder picker on a folder with images: folders alone, then the crumbs up to the root.
		OpenSavesFolderBrowser();

		ClickLast("<color=#2a80b9>" + Path.GetFileName(scene.dataDir) + "</color>");
		// Trailing slashes are trimmed, so paths that differ only by one still compare equal.
		Assert.Equal(scene.dataDir, scene.fileBrowser.currentDirectory_fileBrowser_mobile.TrimEnd('/'));
		ClickLast("<color=#2a80b9>/</color>");
		Assert.Equal("/", scene.fileBrowser.currentDirectory_fileBrowser_mobile);
		Run.NoErrors();
	}

	[Fact]
	public void FolderBrowserOpensTheChosenDrive()
	{
		Scene scene = Run.Start(GUIMode.Mobile, 90);
		OpenSavesFolderBrowser();
		ClickLast("Выбрать диск");

		// On this system the drive list offers "/".
		ClickLast("/");

		Assert.False(scene.fileBrowser.onChangeDrive);
		Assert.Equal("/", scene.fileBrowser.currentDirectory_fileBrowser_mobile);
		// The current folder's crumb uses a different colour tag from the clickable parent crumbs.
		Assert.True(Run.Drawn("<color=#919191>/</color>"));
	}

	[Fact]
	public void EachAddingOfTilesFromFilesStartsWithNothingSelected()
	{
		Scene scene = Run.Start(GUIMode.Mobile, 90);
		Run.Command("key Escape");
		ClickLast("Редактор коллекций");
		Collection collection = scene.collectionEditor.collectionForEditCollectionWindow;
		int count = collection.tics.Count;

		// The second opening shows both images; the one clicked there is its only tile.
		foreach (string file in new[] { "1.png", "2.png" })
		{
			// Each pass adds one more image to the data folder, so the second opening lists both.
			File.WriteAllBytes(Path.Combine(scene.dataDir, file), Scene.Blank(8, 8).EncodeToPNG());
			Run.Click("Добавить плитку");
			ClickLast("Из файлов");
			GUIRecord name = Run.Find(file);
			// The point is one label height above the top of the file's name, on the image drawn
			// above it.
			Run.Command(ClickAt(name.rect.center.x, name.rect.yMin - name.rect.height));
			PlayerLoop.Frames(1);
			ClickLast("Сохранить и закрыть");
		}

		// count + 2 holds only if each pass adds exactly one tile.
		Assert.Equal(count + 2, collection.tics.Count);
		Run.NoErrors();
	}

	[Fact]
	public void ChangelogOpensOnANewVersionAndCloses()
	{
		// The scene starts with no frames run, so the old version can be stored before the version
		// check sees it.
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
		// Budget rows are numbered from 1 and show the tile's brand name.
		Assert.True(Run.Drawn("1. " + first.tic.ticBrandName));
		int count = first.countTiles_withReserve;

		GUIRecord amount = Run.Find("это " + count);
		// The point 5 units right of and 5 above the amount label hits the arrow that raises the
		// reserve.
		Run.Command(ClickAt(amount.rect.xMax + 5f, amount.rect.yMin - 5f));
		PlayerLoop.Frames(3);

		// The first row's count with reserve must grow past the value read before the click.
		Assert.True(scene.budgeter.budgetTics[0].countTiles_withReserve > count);
		ClickLast("Закрыть");
		Assert.False(scene.guiManager.onShowBudgetWindow);
		Run.NoErrors();
	}

	//------ Helpers ------//

	static string ClickAt(float _x, float _y)
	{
		// The invariant culture writes the coordinates with a dot, so the command reads "click
		// 12.5 40" whatever the current culture.
		return string.Format(CultureInfo.InvariantCulture, "click {0} {1}", _x, _y);
	}

	/// <summary>
	/// Clicks the middle of the last control drawn with exactly this text: the Mobile windows are
	/// drawn over the main screen.
	/// </summary>
	static void ClickLast(string _text)
	{
		// Matching is exact, newlines included. When nothing matches, the message carries the
		// whole recorded GUI.
		GUIRecord record = GUIRecorder.lastRepaint.LastOrDefault(r => r.text == _text);
		Assert.True(record != null, "nothing drawn with the text " + _text + "\n" + GUIRecorder.Dump());
		Run.Command(ClickAt(record.rect.center.x, record.rect.center.y));
		// The frame lets the click be handled and a new repaint be recorded for the next lookup.
		PlayerLoop.Frames(1);
	}

	/// <summary>
	/// The first control of the kind drawn after the given one (with the text, when given).
	/// </summary>
	static GUIRecord Next(GUIRecord _after, string _kind, string _text = null)
	{
		// If _after is not in the list, IndexOf returns -1 and the search starts from the first
		// record. First throws when no matching control follows.
		int index = GUIRecorder.lastRepaint.IndexOf(_after);
		return GUIRecorder.lastRepaint.Skip(index + 1).First(r => r.kind == _kind && (_text == null || r.text == _text));
	}

	static void OpenSavesFolderBrowser()
	{
		Run.Command("key Escape");
		ClickLast("Сохранить");
		Run.Click("В папку");
		PlayerLoop.Frames(1);
	}

	/// <summary>
	/// A window opened from another is drawn after it, over it.
	/// </summary>
	static void AssertDrawnOver(string _over, string _under)
	{
		// Both texts are matched by prefix. The last record of the lower window must come before
		// the first record of the upper text.
		int under = GUIRecorder.lastRepaint.FindLastIndex(r => r.text.StartsWith(_under));
		Assert.True(under >= 0 && under < GUIRecorder.lastRepaint.FindIndex(r => r.text.StartsWith(_over)), GUIRecorder.Dump());
	}

	static void OpenSettings()
	{
		Run.Command("key Escape");
		ClickLast("Настройки");
	}

	/// <summary>
	/// Points the mail settings at the servers' stand-in on the loopback through the Mobile mail
	/// settings window.
	/// </summary>
	static void SetMailServer(int _port)
	{
		OpenSettings();
		// Scrolling to the end brings the mail server row into view.
		Run.scene.guiManagerGeneral.applicationSettings_main_scrollValue = 1f;
		PlayerLoop.Frames(1);
		Run.ClickButtonOfRow("Настройка почтового сервера:");
		Run.ClickButtonOfRow("Стандартный сервер:");
		Run.ClickButtonOfRow("Адрес:");
		Run.Command("type \"127.0.0.1\\n\"");
		Run.ClickButtonOfRow("Порт:");
		Run.Command("type \"" + _port + "\\n\"");
		ClickLast("Закрыть");
		// The first close shuts the mail sub-window; the second saves the main settings and closes
		// them.
		ClickLast("Сохранить\nи закрыть");
	}

	static void OpenSendDialog()
	{
		GUIRecord button = Run.Find("Распечатать\nдизайн-проект");
		Run.Command(ClickAt(button.rect.center.x, button.rect.center.y));
		PlayerLoop.Frames(1);
	}

	/// <summary>
	/// The address field _index of the send dialog: the field buttons come after its title.
	/// </summary>
	static Rect FieldRect(int _index)
	{
		GUIRecord field = Next(Run.Find("Отправка проекта на вашу почту"), "Button");
		for (int i = 0; i < _index; i++)
		{
			// Each address field row draws three buttons, so every step to the next field skips
			// three.
			field = Next(Next(Next(field, "Button"), "Button"), "Button");
		}
		return field.rect;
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
		// With no tiles left to add, saving a duplicated tile brings up this limit notice, whose
		// buy button opens the shop.
		Assert.True(Run.Drawn("Удалите лишние плитки или купите дополнительные."));
		ClickLast("Купить плитки");
		Assert.True(Run.Drawn("Управление счётом"));
	}
}
