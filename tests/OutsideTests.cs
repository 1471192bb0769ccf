/*
 * Drives the program's GUI and checks what it does with the outside world. Clicks and typing are
 * aimed at controls found in GUIRecorder's last repaint and sent as Run commands; the tests then
 * check files the servers wrote under Run.serversRoot, mail they received, and calls recorded in
 * Application.externalCalls. The activation, order and upload reply handlers are also exercised on
 * their own, either by invoking private activator methods through reflection or by running
 * requester coroutines to their end. Tests that need the servers call Run.UseServers before
 * Run.Start, as StartOnline does, and Dispose stops them after every test.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The outside world against the servers' stand-in: the licence check (PC), print and export to the
/// prints folder, the CUPS-PDF printer and the printing utility (PC, behind the licence gate), and
/// the Online store: orders, uploaded and shared design projects, full projects saved, listed,
/// loaded and deleted, bug reports; then the replies these rest on.
/// </summary>
public class OutsideTests : IDisposable
{

	/// <summary>
	/// xUnit makes a new instance for each test and disposes it afterwards, so servers started by
	/// one test are stopped before the next; the call is made even for tests that never used them.
	/// </summary>
	public void Dispose()
	{
		Run.StopUsingServers();
	}

	// ---- 1. Activation (PC) ----

	[Fact]
	public void ActivationWindowAsksTheLicenceServerAndShowsItsRefusal()
	{
		// Servers are switched on before Run.Start so that the activator's requests made from the
		// start reach them.
		Run.UseServers();
		Scene scene = Run.Start(GUIMode.PC);
		Assert.True(Run.Drawn("Активация для этого компьютера не найдена"));

		Run.Click("Активировать");
		// Index 0 takes the topmost field at or below the label, so login and password each go
		// into the field under their own label.
		TypeInto(FieldBelow("Логин:", 0), "company");
		TypeInto(FieldBelow("Пароль:", 0), "secret");
		ClickControl("Button", "Далее");
		// isProcess is polled until the activator's request finishes, so the assertions below read
		// its final error and status.
		Run.FramesUntil(() => !scene.activator.isProcess);

		// The reply cannot be read as a users list, so the error ends as ListError and the status
		// stays not activated.
		Assert.Equal(ActivationError.ListError, scene.activator.activationError);
		Assert.Equal(ActivationStatus.NotActivated, scene.activator.activationStatus);
		Assert.True(Run.Drawn("Не удалось прочитать список пользователей"));
		// The layout button stays disabled while there is no activation.
		Assert.False(Run.Find("Планировка").enabled);
		// Nothing is kept as an activation.
		Assert.Equal(string.Empty, Tools.GetDecryptedString_AES(PlayerPrefs.GetString(Activator.activationPrefsName, string.Empty), scene.parser.errorText));
		Run.NoErrors();
	}

	// ---- 3. Print and export (PC) ----

	[Fact]
	public void PrintToTheFolderWritesThePagesAsPng()
	{
		Scene scene = StartPc();

		Run.Click("Распечатать");
		GUIRecord option = Run.Find("Печать в файл");
		// The option's toggle lies right of its label: the click goes half a row height past the
		// label's right edge at the row's centre, e.g. a label ending at x 300 with height 20
		// gives x 310.
		ClickAt(option.rect.xMax + option.rect.height / 2f, option.rect.center.y);
		// The confirmation naming the prints folder shows the file option took effect.
		Assert.True(Run.Drawn("В папку " + scene.parser.printsFolderUri));
		ClickControl("Label", "Да");
		Run.FramesUntil(() => !scene.exporter.onPrint);

		// Single throws unless the export left exactly one subfolder in the prints folder.
		string folder = Directory.GetDirectories(scene.parser.printsFolderUri).Single();
		// The names are sorted so the comparison does not depend on the order the file system
		// lists them; three pages are expected.
		Assert.Equal(new[] { "print0.png", "print1.png", "print2.png" }, Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n).ToArray());
		// The landscape pages are turned to portrait, as they are printed.
		using (Image page = Image.FromFile(Path.Combine(folder, "print0.png")))
		{
			// The using block disposes the image, which releases the file.
			Assert.True(page.Height > page.Width);
		}
		Assert.True(Run.Drawn("Дизайн-проект сохранён в папку"));
		Run.NoErrors();
	}

	[Fact]
	public void PrintGoesToThePrinterChosenInThePrintersWindow()
	{
		Scene scene = StartPc();

		Run.Click("Распечатать");
		Run.Click("На принтере");
		Assert.True(Run.Drawn("Выбор принтера"));
		// Choosing a printer in the window sets currentPrinter, and the print dialog then shows
		// its name.
		ClickControl("Button", "PDF");
		Assert.Equal("PDF", scene.exporter.currentPrinter);
		Assert.True(Run.Drawn("На принтере PDF"));

		// Confirmation and the wait for the job's end both run inside the counting call, so only
		// this job's output is counted.
		int printed = Run.CountPdfsPrintedBy(() =>
		{
			ClickControl("Label", "Да");
			Run.FramesUntil(() => !scene.exporter.onPrint);
		});

		// One PDF per page, matching the three pages of the folder test.
		Assert.Equal(3, printed);
		Run.NoErrors();
	}

	[Fact]
	public void AlternativePrintHandsThePagesToThePrintingUtility()
	{
		// Three Parent steps climb from the data folder, e.g. data folder X/A/B/C gives X/A as the
		// base of the utility folder.
		Scene scene = StartPc();
		// The utility lies where the program's installation keeps it: Утилиты/Принтер three folders
		// above the data folder.
		string printerFolder = Path.Combine(new DirectoryInfo(scene.dataDir).Parent.Parent.Parent.FullName, "Утилиты", "Принтер");
		Directory.CreateDirectory(printerFolder);
		// Overwrite is true, so a copy left by an earlier run does not make File.Copy throw.
		File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AldaRio.exe"), Path.Combine(printerFolder, "AldaRio.exe"), true);
		// This setting routes printing to the utility instead of the printers window, so no
		// printer is chosen here.
		scene.settingsManager.alternativePrint = true;

		Run.Click("Распечатать");
		int printed = Run.CountPdfsPrintedBy(() =>
		{
			ClickControl("Label", "Да");
			Run.FramesUntil(() => !scene.exporter.onPrint);
		});

		// The utility receives the pages as PNG files in images_temp inside its own folder.
		Assert.Equal(new[] { "print0.png", "print1.png", "print2.png" }, Directory.GetFiles(Path.Combine(printerFolder, "images_temp")).Select(Path.GetFileName).OrderBy(n => n).ToArray());
		Assert.Equal(3, printed);
		Run.NoErrors();
	}

	// ---- 4. Online ----

	[Fact]
	public void OrderIsSentWithItsDesignProjectUploadedAndLinked()
	{
		Scene scene = StartOnline();
		// Eight hex digits of a new Guid make the address unique, so WaitForMail finds this run's
		// letter and not an older one in the mail folder.
		string mail = "buyer" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@mail.example";

		SendOrder(scene, mail);

		// orderIndex holds the order number taken from the store's reply.
		string number = scene.parser.orderIndex;
		Assert.True(Run.Drawn("Номер заказа: " + number));
		// The servers keep each order as a text file named by its number under orders.
		string order = File.ReadAllText(Path.Combine(Run.serversRoot, "orders", number + ".txt"));
		Assert.Contains("Имя: Иван", order);
		Assert.Contains("MD-001;Образцовая керамика;Модерн;Модерн серая;1800;м2;", order);
		string link = scene.social.createdProjectUri_full;
		Assert.StartsWith("http://store.shop.example/prinevel/projects/", link);
		// The order text carries the link only up to the '#'; the link must contain one, or
		// Substring with -1 throws.
		Assert.Contains("Дизайн-проект: " + link.Substring(0, link.IndexOf('#')), order);
		// Exactly one external call is expected: opening the full link, fragment included.
		Assert.Contains("OpenURL(\"" + link + "\"", Application.externalCalls.Single());
		string letter = WaitForMail(mail);
		Assert.Contains(link, letter);
		Run.NoErrors();
	}

	[Fact]
	public void OrderThatNeverReachesTheStoreIsNotSent()
	{
		Scene scene = StartOnline();
		// The store's address leads to a closed port of this machine.
		TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
		closed.Start();
		int port = ((IPEndPoint)closed.LocalEndpoint).Port;
		closed.Stop();
		// Requests using the default proxy now go to the closed port and fail to connect.
		WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:" + port);

		SendOrder(scene, "buyer@mail.example");

		Assert.False(scene.requester.orderAccepted);
		Assert.True(Run.Drawn("Заказ не отправлен: Error:"));
		// A failed order does not go on to the upload status window.
		Assert.False(scene.guiManager.onShowUploadDesignProjectStatusWindow);
	}

	[Fact]
	public void SharedDesignProjectIsUploadedAndItsShareAddressOpened()
	{
		Scene scene = StartOnline();

		ClickControl("Button", "Сохранить");
		GUIRecord title = Run.Find("Опубликовать дизайн проект в:");
		GUIRecord vkontakte = GUIRecorder.lastRepaint.First(r => r.kind == "Button" && r.enabled && r.rect.xMin >= title.rect.xMin && r.rect.yMin > title.rect.yMax && r.rect.width == 36f);
		ClickAt(vkontakte.rect.center.x, vkontakte.rect.center.y);
		// Waits until an external call has been recorded and the wait window has closed.
		Run.FramesUntil(() => Application.externalCalls.Count > 0 && !scene.guiManager.onShowWaitWindow);

		string link = scene.social.createdProjectUri_full;
		// For project number 5 the link ends in projects/5/#project5: the number appears in the
		// path and again after '#project'.
		Assert.Equal("http://store.shop.example/prinevel/projects/" + scene.social.createdProjectIndex + "/#project" + scene.social.createdProjectIndex, link);
		// The servers stored three page images in the project's folder.
		Assert.Equal(3, Directory.GetFiles(Path.Combine(Run.serversRoot, "projects", scene.social.createdProjectIndex), "page*.jpg").Length);
		// The share call opens the link, with the escaped link and the escaped first-page
		// thumbnail address as query parameters.
		Assert.StartsWith("OpenURL(\"" + link + "\", \"http://vkontakte.ru/share.php?url=" + WWW.EscapeURL(link) + "&image=" + WWW.EscapeURL(scene.social.firstPageThumbUri_full), Application.externalCalls.Single());
		Run.NoErrors();
	}

	[Theory]
	[InlineData(0, "http://vkontakte.ru/share.php?")]
	[InlineData(1, "http://www.facebook.com/dialog/feed?")]
	[InlineData(2, "http://twitter.com/intent/tweet?")]
	public void ShareButtonsOpenTheirSites(int _button, string _address)
	{
		StartOnline();

		GUIRecord label = Run.Find("Поделиться:");
		// Buttons right of the label whose centres lie within 10 px of its row, sorted left to
		// right, so _button 0, 1 and 2 index them in drawn order.
		GUIRecord[] buttons = GUIRecorder.lastRepaint.Where(r => r.kind == "Button" && r.rect.xMin > label.rect.xMax && Mathf.Abs(r.rect.center.y - label.rect.center.y) < 10f).OrderBy(r => r.rect.xMin).ToArray();
		ClickAt(buttons[_button].rect.center.x, buttons[_button].rect.center.y);
		// Two frames let the click be handled and the call recorded.
		PlayerLoop.Frames(2);

		Assert.StartsWith("OpenURL(\"" + _address, Application.externalCalls.Single());
		Run.NoErrors();
	}

	[Fact]
	public void FullProjectIsSavedToTheStoreThenListedLoadedAndDeleted()
	{
		Scene scene = StartOnline();
		// A unique name keeps this run's saves apart from earlier ones on the store.
		string mail = "user" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@mail.example";
		// The store's configuration: saving and loading of projects, the fast save of the full
		// project with its name.
		scene.settingsManager.allowSaveAndLoadProjectForOnline = true;
		scene.settingsManager.allowFastSaveFullProject = true;
		scene.settingsManager.isTorrizaVersion = true;
		// Two frames let the GUI redraw with the buttons these settings enable.
		PlayerLoop.Frames(2);

		Run.Click("Сохранить 3D проект");
		Run.FramesUntil(() => !scene.saver.onCheck);
		// A new user gives a name first: the store keeps the saved projects per user.
		TypeInto(FieldBelow("Имя пользователя", 0), mail);
		ClickControl("Button", "Готово");
		Run.FramesUntil(() => !scene.saver.onCheck);
		// The field holds a default name; one backspace per character clears it, e.g. a
		// 9-character name gets nine, then the new name is typed.
		TypeInto(FieldBelow("Название проекта", 0), new string('\b', scene.saver.saveName.Length) + "Ванная");
		ClickControl("Button", "Сохранить");
		// The save is finished when its zip is in the saves folder and the wait window has closed.
		Run.FramesUntil(() => File.Exists(scene.saver.savesFolderUri + "Ванная.zip") && !scene.guiManager.onShowWaitWindow);
		Run.Click("Сохранить и распечатать");
		TypeInto(FieldBelow("Укажите Ваш e-mail", 0), mail);
		TypeInto(FieldBelow("Имя проекта", 0), "Ванная");
		ClickControl("Button", "Отправить");
		Run.FramesUntil(() => Application.externalCalls.Count > 0 && !scene.guiManager.onShowWaitWindow);

		// EscapeDataString percent-encodes '@' as %40 and the Cyrillic name as UTF-8 bytes, as in
		// the address the program opens.
		string address = "http://store.shop.example/prinevel/saved/" + Uri.EscapeDataString(mail) + "/" + Uri.EscapeDataString("Ванная") + "/";
		Assert.StartsWith("OpenURL(\"" + address + "\"", Application.externalCalls.Single());
		// The servers keep a saved project under saved, then the user, then the project name.
		string saved = Path.Combine(Run.serversRoot, "saved", mail, "Ванная");
		Assert.True(File.Exists(Path.Combine(saved, "saveData.xml")), "no saved project on the store");
		Assert.Equal(3, Directory.GetFiles(saved, "page*.jpg").Length);

		// Another collection, then the saved project back from the list the store gives.
		ClickControl("Button", "Модерн");
		// Switching to another collection lets the load prove that the saved collection comes
		// back.
		ClickControl("Button", "Классика");
		Run.FramesUntil(() => scene.parser.selectedCollection.collectionName == "Классика" && !scene.guiManager.onShowWaitWindow);
		OpenTheLoadWindow(scene, mail);
		Assert.Equal(new[] { "Ванная" }, scene.saver.displayedSaves.Select(s => s.saveName).ToArray());
		// A list entry's text is the save name followed by three spaces.
		Run.Click("Ванная   ");
		ClickControl("Button", "Загрузить");
		PlayerLoop.Frames(2);
		Run.FramesUntil(() => !scene.saver.onLoad && !scene.guiManager.onShowWaitWindow);
		// Loading restores the collection that was current when the project was saved.
		Assert.Equal("Модерн", scene.parser.selectedCollection.collectionName);

		OpenTheLoadWindow(scene, mail);
		Run.Click("Ванная   ");
		ClickControl("Button", "Удалить");
		// Deleting empties the list and removes the project's folder on the servers.
		Run.FramesUntil(() => scene.saver.displayedSaves.Count == 0 && !scene.guiManager.onShowWaitWindow);
		Assert.Empty(scene.saver.displayedSaves);
		Assert.False(Directory.Exists(saved));
		Run.NoErrors();
	}

	[Fact]
	public void NewUserGivesANameAndTheLoadWindowListsTheUsersSavesOfTheStore()
	{
		Scene scene = StartOnline();
		string user = "user" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@mail.example";
		// A project the user saved to the store before (the store's record of it).
		string saved = Path.Combine(Run.serversRoot, "saved", user, "Кухня");
		Directory.CreateDirectory(saved);
		// The record is the name, date and user separated by semicolons.
		File.WriteAllText(Path.Combine(saved, "info.txt"), "Кухня;01.02.2020 10:00:00;" + user);
		scene.settingsManager.allowSaveAndLoadProjectForOnline = true;
		PlayerLoop.Frames(2);

		Run.Click("Загрузить 3D проект");
		Run.FramesUntil(() => !scene.saver.onCheck);
		// No saves are listed until a user name is given.
		Assert.True(Run.Drawn("Сохранений нет"));
		// An empty name keeps the window open.
		ClickControl("Button", "Готово");
		Assert.True(Run.Drawn("Имя пользователя"));
		TypeInto(FieldBelow("Имя пользователя", 0), user);
		ClickControl("Button", "Готово");
		Run.FramesUntil(() => !scene.saver.onCheck);
		// One more frame so the list drawn after the name is recorded.
		PlayerLoop.Frames(1);

		Assert.False(Run.Drawn("Имя пользователя"));
		Assert.Equal(user, scene.saver.userName);
		// The entry joins name, date and user with three spaces between each.
		Assert.True(Run.Drawn("Кухня   01.02.2020 10:00:00   " + user));
		Run.NoErrors();
	}

	[Fact]
	public void BugReportIsMailedToTheStoresSupport()
	{
		Scene scene = StartOnline();
		// A unique comment lets WaitForMail tell this report's letter from others.
		string comment = "Плитка не ложится " + Guid.NewGuid().ToString("N");

		ClickControl("Button", "здесь");
		TypeInto(FieldBelow("Представьтесь", 0), "Пётр");
		TypeInto(FieldBelow("Опишите ошибку", 0), comment);
		ClickControl("Button", "Отправить");

		Assert.True(Run.Drawn("Сообщение отправлено"));
		string letter = WaitForMail(comment);
		// The letter is addressed to the support mail from the settings.
		Assert.Contains("To: " + scene.settingsManager.supportMail, letter);
		Assert.Contains("Subject: Сообщение об ошибке", letter);
		Assert.Contains("Имя: Пётр", letter);
		Run.NoErrors();
	}

	// ---- the replies the jobs rest on ----

	[Theory]
	// the licence stand-in's refusal: a reply that does not decrypt
	[InlineData(null, "company", "secret", ActivationError.ListError, "")]
	[InlineData("<users></users>", "company", "secret", ActivationError.ListError, "")]
	// an empty login matches no account
	[InlineData("<users><user><companyLogin>other</companyLogin><companyPassword>x</companyPassword></user></users>", "", "", ActivationError.None, "")]
	[InlineData("<users><user><companyLogin>company</companyLogin><companyPassword>secret</companyPassword></user></users>", "company", "wrong", ActivationError.None, "")]
	[InlineData("<users><user><companyLogin>company</companyLogin><companyPassword>secret</companyPassword></user></users>", "company", "secret", ActivationError.None, "company")]
	public void UsersListReplyFindsOnlyTheAccountOfLoginAndPassword(string _list, string _login, string _password, ActivationError _error, string _found)
	{
		// The servers are not used; the activator's methods are called directly on canned replies.
		Scene scene = Run.Start(GUIMode.PC);
		Activator activator = scene.activator;
		// The error is reset first, so only these calls decide it.
		activator.SetActivationError(ActivationError.None);
		// A null list stands for a reply that is not encrypted text; otherwise the list is
		// encrypted with scene.parser.errorText as the key, then decrypted below with the same
		// key.
		string reply = _list == null ? "refused" : Tools.GetEncryptedString_AES(_list, scene.parser.errorText);

		object users = Call(activator, "GetUsersFromUsersList", Tools.GetDecryptedString_AES(reply, scene.parser.errorText));
		// Only the unreadable reply and the empty list set ListError; a blank login or wrong
		// password returns a user with an empty companyLogin.
		UserForActivation user = (UserForActivation)Call(activator, "GetUserFromUsersList", _login, _password, users);

		Assert.Equal(_error, activator.activationError);
		// The result is read without a null check, so every case must return a user object.
		Assert.Equal(_found, user.companyLogin);
	}

	[Fact]
	public void ActivationsReplyLeavesTheLicencesNotTaken()
	{
		Scene scene = Run.Start(GUIMode.PC);
		Activator activator = scene.activator;
		activator.enteredCompanyLogin = "company";
		activator.enteredCompanyPassword = "secret";
		// The user has three PC licences.
		UserForActivation user = new UserForActivation("company", "secret");
		user.licensesCount_pc = 3;
		// The reply records three PC activations and one cancel.
		string activations = "<UserForActivation><companyLogin>company</companyLogin><companyPassword>secret</companyPassword>" +
			"<activations_pc>3</activations_pc><cancels_pc>1</cancels_pc><activations_terminal>1</activations_terminal></UserForActivation>";

		object[] args = new object[] { user, Tools.GetDecryptedString_AES(Tools.GetEncryptedString_AES(activations, scene.parser.errorText), scene.parser.errorText) };
		// This goes through reflection directly because the args array must pass both the user and
		// the decrypted reply.
		activator.GetType().GetMethod("GetCountActivationsForUser", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(activator, args);

		Assert.True(activator.webFound_activations);
		// The expected 1 is three licences less three activations plus one cancel.
		Assert.Equal(1, user.GetAvailableLicensesCount(Platform.PC));
	}

	[Fact]
	public void FailedOrderKeepsTheStoresReason()
	{
		Scene scene = StartOnline();
		WWWForm form = new WWWForm();
		form.AddField("reason", "createOrder");
		form.AddField("tiles", string.Empty);
		// An order with no tiles and a zero total, which the store refuses.
		form.AddField("totalCost", "0");

		RunToEnd(scene.requester.SendRequest(form, "createOrder"));

		Assert.False(scene.requester.orderAccepted);
		// The store's reason is kept word for word, and no order number is set.
		Assert.Equal("В заказе нет плиток", scene.requester.orderServerAnswer);
		Assert.Equal(string.Empty, scene.parser.orderIndex);

		// The order's dialog shows the store's reason.
		scene.guiManager.OpenCloseOrderPostInfoWindow(true);
		PlayerLoop.Frames(2);
		Assert.True(Run.Drawn("Заказ не отправлен: В заказе нет плиток"));
	}

	[Theory]
	// a new project: its number and addresses relative to the store
	[InlineData("", true, "{domain}/prinevel/projects/{n}/#project{n}", "")]
	// a project uploaded before: the addresses it has
	[InlineData("http://store.shop.example/prinevel/projects/1/", true, "http://store.shop.example/prinevel/projects/1/", "")]
	// no pages: refused
	[InlineData(null, false, "", "Нет страниц дизайн-проекта")]
	public void UploadReplyGivesTheProjectsAddressOrTheRefusal(string _knownUri, bool _accepted, string _uri, string _answer)
	{
		Scene scene = StartOnline();
		WWWForm form = new WWWForm();
		form.AddField("reason", "uploadProgect");
		form.AddField("ids", "[MD-001]");
		// Only the new-project case attaches a page (JPEG, quality 80); the null case sends no
		// page and is refused.
		if (_knownUri == string.Empty) form.AddBinaryData("image1", scene.exporter.dummyPrints[0].EncodeToJPG(80), null, "image/jpeg");
		form.AddField("orderIndex", string.Empty);
		// A null address is sent as an empty field.
		form.AddField("designProjectUri", _knownUri ?? string.Empty);
		// The thumbnail is the known address plus page1.jpg, and empty for null.
		form.AddField("designProjectThumbnailUri", _knownUri == null ? string.Empty : _knownUri + "page1.jpg");

		RunToEnd(scene.requester.SendRequest(form, "uploadProgect"));

		Assert.Equal(_accepted, scene.requester.uploadDesignProjectAccepted);
		Assert.Equal(_answer, scene.requester.uploadDesignProjectServerAnswer);
		// {domain} and {n} become the store domain and the project number; the other cases have no
		// placeholders, so a known address must come back unchanged and a refusal leaves it empty.
		Assert.Equal(_uri.Replace("{domain}", scene.settingsManager.storeDomain).Replace("{n}", scene.social.createdProjectIndex), scene.social.createdProjectUri_full);
	}

	[Fact]
	public void ErrorReplyOfTheStoreChangesNoStoreFacts()
	{
		Scene scene = StartOnline();
		string phone = scene.settingsManager.storePhone;
		// A script that does not exist, so each request gets an error reply.
		scene.settingsManager.storeScriptUri = "http://store.shop.example/prinevel/missing_script.php";

		RunToEnd(scene.requester.GetStoreContacts());
		// The error response starts with "Error:", a line break, then the 404 status.
		Assert.StartsWith("Error:\r\n404", scene.requester.response);
		// The stored phone is left as it was before the request.
		Assert.Equal(phone, scene.settingsManager.storePhone);

		RunToEnd(scene.requester.GetMinimumCostOrder());
		Assert.StartsWith("Error:", scene.requester.response);
		// The minimum order cost stays at 0.
		Assert.Equal(0, scene.settingsManager.minimumCostOrder);
	}

	// ---- helpers ----

	static Scene StartPc()
	{
		Scene scene = Run.Start(GUIMode.PC);
		Run.PassLicenceGate();
		return scene;
	}

	/// <summary>
	/// The Online start against the stand-in, then past the refused domain list, as for a job behind a
	/// gate: the test itself allows the domain.
	/// </summary>
	static Scene StartOnline()
	{
		Run.UseServers();
		Scene scene = Run.Start(GUIMode.Online);
		// Waits until the main online state is reached and the wait window has closed.
		Run.FramesUntil(() => scene.general.currentState == PrinevelState.MainOnline && !scene.guiManager.onShowWaitWindow);
		// The test allows the domain itself and closes the refusal window that would cover the
		// screen.
		scene.parser.isAllowedDomain = true;
		scene.guiManager.OpenCloseCrackedWindow(false);
		PlayerLoop.Frames(2);
		// Both lists are cleared so each test's Single sees only its own calls.
		Application.openedURLs.Clear();
		Application.externalCalls.Clear();
		return scene;
	}

	/// <summary>
	/// Fills the order form of the design project's window and sends it, then waits for the order's
	/// dialog.
	/// </summary>
	static void SendOrder(Scene _scene, string _mail)
	{
		Run.Click("Отправить дизайн-проект");
		ClickControl("Button", "Оформить заказ");
		TypeInto(FieldBelow("Куда доставить", 0), "Москва, ул. Тестовая, 1");
		TypeInto(FieldBelow("Ваш e-mail", 0), _mail);
		TypeInto(FieldBelow("Представьтесь", 0), "Иван");
		TypeInto(FieldBelow("Ваш номер телефона", 0), "+7 900 123-45-67");
		ClickControl("Button", "Готово");
		// Waits until the order's dialog is shown and no wait window remains.
		Run.FramesUntil(() => _scene.guiManager.onShowOrderPostInfoWindow && !_scene.guiManager.onShowWaitWindow);
	}

	/// <summary>
	/// Opens the load window and waits for the store's list of the user's saves.
	/// </summary>
	static void OpenTheLoadWindow(Scene _scene, string _user)
	{
		Run.Click("Загрузить 3D проект");
		// The list the store gives (its saves are the user's) replaces the one of the saves folder.
		Run.FramesUntil(() => _scene.saver.displayedSaves.Count > 0 && _scene.saver.displayedSaves.All(s => s.userName == _user) && !_scene.guiManager.onShowWaitWindow);
		// One more frame so the received list is drawn before it is clicked.
		PlayerLoop.Frames(1);
	}

	static void ClickAt(float _x, float _y)
	{
		// The invariant culture keeps '.' as the decimal sign, e.g. "310.5" rather than "310,5"
		// under a comma culture.
		Run.Command(string.Format(CultureInfo.InvariantCulture, "click {0} {1}", _x, _y));
	}

	/// <summary>
	/// The last enabled control of a kind whose text is exactly the given one (the window drawn last
	/// lies on top).
	/// </summary>
	static void ClickControl(string _kind, string _text)
	{
		// The last match is taken because windows drawn later lie on top; a null text counts as
		// empty.
		GUIRecord record = GUIRecorder.lastRepaint.LastOrDefault(r => r.kind == _kind && r.enabled && (r.text ?? string.Empty) == _text);
		Assert.True(record != null, "nothing drawn: " + _kind + " " + _text);
		ClickAt(record.rect.center.x, record.rect.center.y);
	}

	/// <summary>
	/// The text field or area drawn first below a label (or to its right, on the same row).
	/// </summary>
	static GUIRecord FieldBelow(string _label, int _index)
	{
		GUIRecord label = Run.Find(_label);
		Assert.True(label != null, "no label " + _label);
		// A field qualifies if its top is at or below the label's top and its right edge passes
		// the label's left edge, so one on the label's row also counts; ElementAt throws when
		// there are fewer than _index + 1.
		return GUIRecorder.lastRepaint.Where(r => (r.kind.StartsWith("TextField") || r.kind.StartsWith("TextArea")) && r.enabled && r.rect.yMin >= label.rect.yMin && r.rect.xMax > label.rect.xMin)
			.OrderBy(r => r.rect.yMin).ElementAt(_index);
	}

	static void TypeInto(GUIRecord _field, string _text)
	{
		ClickAt(_field.rect.center.x, _field.rect.center.y);
		// Backspace characters are written as \b escapes inside the quoted command.
		Run.Command("type \"" + _text.Replace("\b", "\\b") + "\"");
	}

	static object Call(object _target, string _method, params object[] _args)
	{
		// Only non-public instance methods are searched; an unmatched name gives null and the
		// Invoke call then throws.
		return _target.GetType().GetMethod(_method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(_target, _args);
	}

	/// <summary>
	/// Runs a coroutine of the app on its requester to its end.
	/// </summary>
	static void RunToEnd(IEnumerator _routine)
	{
		bool done = false;
		// Then sets the flag after the routine ends; the requester starts it so Unity steps it
		// each frame.
		Run.scene.requester.StartCoroutine(Then(_routine, () => done = true));
		Run.FramesUntil(() => done);
		Assert.True(done);
	}

	static IEnumerator Then(IEnumerator _routine, Action _then)
	{
		// Yielding the routine runs it as a nested coroutine, so _then runs only after it has
		// finished.
		yield return _routine;
		_then();
	}

	/// <summary>
	/// The mail the stand-in received that holds the given text (waits for it up to 30 s).
	/// </summary>
	static string WaitForMail(string _text)
	{
		string folder = Path.Combine(Run.serversRoot, "mail");
		// 300 tries of one frame plus 100 ms sleep give about 30 seconds.
		for (int i = 0; i < 300; i++)
		{
			// The mail folder may not exist until the first letter arrives.
			if (Directory.Exists(folder))
			{
				foreach (string file in Directory.GetFiles(folder, "*.eml"))
				{
					string mail = File.ReadAllText(file);
					if (mail.Contains(_text)) return mail;
				}
			}
			PlayerLoop.Frame();
			Thread.Sleep(100);
		}
		// Assert throws here, so the return after it is never reached.
		Assert.True(false, "no mail with " + _text);
		return null;
	}
}
