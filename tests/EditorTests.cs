using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The collection editor in PC mode: editing a collection's tiles, adding tiles from files, the
/// camera and web pages, brands and collections, and zip packages. Its Done is behind the Pro gate,
/// which the tests open themselves.
/// </summary>
public class EditorTests : IDisposable
{
	public void Dispose()
	{
		Run.StopUsingServers();
	}

	[Fact]
	public void EditedTilesGoIntoTheBaseOnDone()
	{
		Scene scene = StartEditor();
		Run.Click("по алфавиту");
		Assert.Equal(new[] { "Классика бежевая", "Классика белая", "Классика декор", "Классика пол" }, Names(scene));
		Run.Click("по типу");
		Assert.Equal(new[] { "Классика бежевая", "Классика белая", "Классика пол", "Классика декор" }, Names(scene));

		ClickAt(DeleteButton("Классика бежевая").rect);
		Run.ClickLast("Удалить");
		// Typing goes to the end of a field: the name gets a letter, the price a third decimal. The
		// copy gets a unique name, then the price and the size of its type.
		ClickAt(Field("Классика белая").rect);
		Run.Command("type \"Х\"");
		ClickAt(InRow("Классика белаяХ", "Label", "Дублировать").rect);
		ClickAt(InRow("Классика белаяХ", "TextField", "1250.50").rect);
		Run.Command("type \"9\"");
		GUIRecord height = InRow("Классика белаяХ", "TextField", "300");
		ClickAt(Control(r => r.kind == "Button" && r.rect.xMin == height.rect.xMin && r.rect.yMin > height.rect.yMax, true).rect);
		ClickAt(InRow("Классика белаяХ", "Label", "Применить цену ко всем\nплиткам такого типа").rect);
		ClickAt(InRow("Классика белаяХ", "Label", "Применить размер ко всем\nплиткам такого типа").rect);
		ClickAt(InRow("Классика белаяХ 2", "Label", "Настенная плитка").rect);
		Run.ClickLast("Декор");
		ClickAt(InRow("Классика белаяХ 2", "Label", "за м2").rect);
		Run.ClickLast("шт");
		Run.Click("Сохранить\nи закрыть");
		PlayerLoop.Frames(30);

		Assert.False(scene.guiManager.onShowEditCollectionWindow);
		Assert.True(Run.Drawn("Классика белаяХ 2"));
		string tiles = File.ReadAllText(Path.Combine(scene.dataDir, "Коллекции", "Образцовая керамика", "Классика", "tiles.txt"));
		Assert.Contains("Классика белаяХ;290;200;настенная плитка;1250.51;sqm;", tiles);
		Assert.Contains("Классика белаяХ 2;290;200;декор;1250.51;pcs;", tiles);
		Assert.DoesNotContain("Классика бежевая", tiles);
		// A new start reads the new base.
		scene = Run.Start(GUIMode.PC, 60, scene.dataDir);
		Assert.Equal(new[] { "Классика белаяХ", "Классика пол", "Классика белаяХ 2", "Классика декор" }, scene.parser.selectedCollection.tics.Select(t => t.ticName).Distinct());
		Run.NoErrors();
	}

	[Fact]
	public void CancelDropsTheEdits()
	{
		Scene scene = StartEditor();
		ClickAt(Field("Классика белая").rect);
		Run.Command("type \"Х\"");
		ClickAt(InRow("Классика белаяХ", "Label", "Дублировать").rect);
		Run.ClickLast("Отменить");
		PlayerLoop.Frames(10);

		Assert.False(scene.guiManager.onShowEditCollectionWindow);
		Assert.False(Run.Drawn("Классика белаяХ"));
		Run.Click("Редактор коллекций");
		Assert.Equal(new[] { "Классика белая", "Классика бежевая", "Классика пол", "Классика декор" }, Names(scene));
		Run.NoErrors();
	}

	[Fact]
	public void ShopOpensOverTheEditorAfterTheLimitAndClosesBackToIt()
	{
		Scene scene = Run.Start(GUIMode.PC);
		Run.PassLicenceGate();
		scene.general.additionTilesLimit_current = 0;
		Run.Click("Редактор коллекций");
		ClickAt(InRow("Классика белая", "Label", "Дублировать").rect);
		Run.Click("Сохранить\nи закрыть");
		Run.ClickLast("Купить плитки");

		Assert.True(Run.Drawn("Вам доступно для добавления 0 плиток"));
		// The keyboard of the e-mail field lies over the shop.
		List<GUIRecord> drawn = GUIRecorder.lastRepaint;
		ClickAt(drawn.Skip(drawn.IndexOf(Run.Find("Введите ваш e-mail"))).First(r => r.kind == "Button").rect);
		PlayerLoop.Frames(1);
		Assert.True(GUIRecorder.lastRepaint.FindLastIndex(r => r.text == "Готово") > GUIRecorder.lastRepaint.FindLastIndex(r => r.text == "Закрыть"), GUIRecorder.Dump());
		Run.ClickLast("b");
		PlayerLoop.Frames(1);
		Run.ClickLast("Готово");
		PlayerLoop.Frames(1);
		Assert.Equal("b", scene.guiManagerMobile.mailToShop);
		Run.ClickLast("Закрыть");

		Assert.False(scene.guiManager.onShowShopWindow);
		Assert.True(Run.Find("Сохранить\nи закрыть").enabled);
		Run.NoErrors();
	}

	[Fact]
	public void TilesAreAddedFromAFileWithCropAPhotoAndAWebPage()
	{
		Run.UseServers();
		Scene scene = StartEditor();
		Directory.CreateDirectory(Path.Combine(scene.dataDir, "Снимки"));
		File.WriteAllBytes(Path.Combine(scene.dataDir, "Снимки", "плитка.png"), Scene.Blank(300, 200).EncodeToPNG());
		Collection collection = scene.collectionEditor.collectionForEditCollectionWindow;

		// A file, its crop frame's right edge dragged to the middle.
		Run.Click("Добавить плитку");
		Run.ClickLast("Из файлов");
		Run.ClickLast("Снимки");
		GUIRecord file = Control(r => r.kind == "Button" && Mathf.Abs(r.rect.width - r.rect.height) < 1 && r.rect.width > 100);
		ClickAt(file.rect.xMax - 10, file.rect.yMin + 10);
		Rect image = scene.guiManager.cropPhoto_image_rect_world;
		Run.Command(string.Format(CultureInfo.InvariantCulture, "drag {0} {1} {2} {1}", image.xMax - 5, image.center.y, image.center.x));
		Run.ClickLast("Обрезать");
		ClickAt(file.rect.center.x, file.rect.center.y);
		Run.ClickLast("Сохранить и закрыть");
		Assert.Equal("Настенная плитка 1", collection.tics[0].ticName);
		Assert.Equal(150, collection.tics[0].ticTexture_vertical.width);
		Assert.Equal(200, collection.tics[0].ticTexture_vertical.height);

		// The camera's frame.
		Run.Click("Добавить плитку");
		Run.ClickLast("Фото");
		Run.ClickLast("Сделать снимок");
		Run.ClickLast("Обрезать");
		Assert.Equal("Настенная плитка 2", collection.tics[0].ticName);

		// The page of the servers' stand-in: of its two images the one kept by size.
		Run.Click("Добавить плитку");
		Run.ClickLast("Из интернета");
		ClickAt(Control(r => r.kind == "TextField").rect);
		Run.Command("type \"http://tile-catalog.example/index.html\"");
		Run.ClickLast("Обработать");
		Run.FramesUntil(() => scene.webParser.images.Count > 0 && !scene.guiManager.onShowWaitWindow);
		Assert.Single(scene.webParser.images);
		GUIRecord found = Control(r => r.kind == "Button" && Mathf.Abs(r.rect.width - r.rect.height) < 1 && r.rect.width > 100);
		ClickAt(found.rect.center.x, found.rect.center.y);
		Run.ClickLast("Сохранить и закрыть");

		Assert.Equal("Настенная плитка 3", collection.tics[0].ticName);
		Assert.Equal(7, collection.tics.Count);
		Run.NoErrors();
	}

	[Fact]
	public void TileImagesBrowserOpensTheChosenDriveAndGoesBackByTheRootCrumb()
	{
		Scene scene = StartEditor();
		Run.Click("Добавить плитку");
		Run.ClickLast("Из файлов");
		Run.ClickLast("Выбрать диск");
		Run.ClickLast("/");
		Assert.False(scene.fileBrowser.onChangeDrive);
		Assert.Equal("/", scene.fileBrowser.currentDirectory_fileBrowser_mobile);

		Run.ClickLast("etc");
		Run.ClickLast("<color=#2a80b9>/</color>");

		Assert.Equal("/", scene.fileBrowser.currentDirectory_fileBrowser_mobile);
		Run.NoErrors();
	}

	[Fact]
	public void BrandsAndCollectionsAreAddedRenamedMovedAndDeleted()
	{
		Scene scene = StartEditor();
		// A new brand: its name, its first collection's name, then the tiles' source (cancelled).
		Run.ClickLast("Образцовая керамика");
		Run.ClickLast("Добавить...");
		Run.ClickLast("Фото");
		TypeInDialog("Новая фабрика");
		Run.ClickLast("Далее");
		TypeInDialog("Первая");
		Run.ClickLast("Далее");
		Run.ClickLast("Отменить");
		Assert.Equal(new[] { "Образцовая керамика", "Новая фабрика" }, scene.parser.brandsTemp_01.Select(b => b.brandName));
		Assert.Equal("Первая", scene.collectionEditor.collectionForEditCollectionWindow.collectionName);

		// The collection's actions from its edit button in the drop-down: rename, then move.
		CollectionActions("Первая");
		Run.ClickLast("Переименовать");
		TypeInDialog("\\b\\b\\b\\b\\b\\bВторая");
		Run.ClickLast("Сохранить");
		CollectionActions("Вторая");
		Run.ClickLast("Переместить");
		Run.ClickLast("Образцовая керамика");
		Assert.Equal(new[] { "Классика", "Модерн", "Вторая" }, scene.parser.brandsTemp_01[0].collections.Select(c => c.collectionName));

		// The brand's actions: delete the empty brand, confirmed.
		Run.ClickLast("Образцовая керамика");
		GUIRecord brand = Control(r => r.kind == "Label" && r.text == "Новая фабрика");
		ClickAt(brand.rect.xMax + 30, brand.rect.center.y);
		Run.ClickLast("Удалить");
		Assert.True(Run.Drawn("Удалить фабрику \"Новая фабрика\""));
		Run.ClickLast("Удалить");
		Assert.Equal(new[] { "Образцовая керамика" }, scene.parser.brandsTemp_01.Select(b => b.brandName));

		Run.Click("Сохранить\nи закрыть");
		PlayerLoop.Frames(30);
		Assert.True(Directory.Exists(Path.Combine(scene.dataDir, "Коллекции", "Образцовая керамика", "Вторая")));
		Assert.False(Directory.Exists(Path.Combine(scene.dataDir, "Коллекции", "Новая фабрика")));
		Run.NoErrors();
	}

	[Fact]
	public void ZipPackagesInstallFromTheLocalFolderAndTheInternetAndAreDeleted()
	{
		Run.UseServers();
		Scene scene = StartEditor();
		Run.Click("Добавить плитку");
		Run.ClickLast("Архивы");
		WaitWhileBusy(scene);
		Run.ClickLast("Установить");
		WaitWhileBusy(scene);
		Assert.Equal("Лофт", scene.collectionEditor.collectionForEditCollectionWindow.collectionName);
		Assert.Equal(2, scene.collectionEditor.collectionForEditCollectionWindow.tics.Count);
		Run.ClickLast("Удалить");
		WaitWhileBusy(scene);
		Assert.Null(scene.parser.GetBrandByName("Пакетная керамика", scene.parser.brandsTemp_01));

		// The internet list: the brand opens to its packages, one is installed.
		Run.ClickLast("Интернет");
		WaitWhileBusy(scene);
		Run.ClickLast("Пакетная керамика");
		Run.FramesUntil(() => Run.Drawn("Лофт"));
		Run.ClickLast("Установить");
		WaitWhileBusy(scene);
		Assert.NotNull(scene.parser.GetBrandByName("Пакетная керамика", scene.parser.brandsTemp_01));
		Run.ClickLast("Сохранить и закрыть");
		Run.Click("Сохранить\nи закрыть");
		PlayerLoop.Frames(30);

		// The installed collection is in the palette's drop-downs.
		Run.ClickLast("Образцовая керамика");
		Run.ClickLast("Пакетная керамика");
		PlayerLoop.Frames(10);
		Assert.Equal("Лофт", scene.parser.selectedCollection.collectionName);
		Assert.True(Run.Drawn("Лофт кирпич"));
		Run.NoErrors();
	}

	/// <summary>
	/// The program's start, the licence and Pro gates opened by the test, and the editor opened.
	/// </summary>
	static Scene StartEditor()
	{
		Scene scene = Run.Start(GUIMode.PC);
		Run.PassLicenceGate();
		scene.general.activationState_mobile = ActivationState.Activated;
		Run.Click("Редактор коллекций");
		return scene;
	}

	/// <summary>
	/// The control drawn last (the topmost) that matches, or the first one.
	/// </summary>
	static GUIRecord Control(Func<GUIRecord, bool> _match, bool _first = false)
	{
		GUIRecord record = _first ? GUIRecorder.lastRepaint.FirstOrDefault(_match) : GUIRecorder.lastRepaint.LastOrDefault(_match);
		Assert.True(record != null, "not drawn; the screen:\n" + GUIRecorder.Dump());
		return record;
	}

	/// <summary>
	/// Frames until the wait window of a coroutine (reading a list, installing) is closed.
	/// </summary>
	static void WaitWhileBusy(Scene _scene)
	{
		Run.FramesUntil(() => !_scene.guiManager.onShowWaitWindow);
		PlayerLoop.Frames(2);
	}

	static string[] Names(Scene _scene)
	{
		return _scene.collectionEditor.collectionForEditCollectionWindow.tics.Select(t => t.ticName).ToArray();
	}

	static GUIRecord Field(string _text)
	{
		return Control(r => r.kind == "TextField" && r.text == _text);
	}

	/// <summary>
	/// A control of the table row of the tile named _name.
	/// </summary>
	static GUIRecord InRow(string _name, string _kind, string _text)
	{
		Rect name = Field(_name).rect;
		float rowHeight = 250 * Run.scene.guiManager.ratio;
		return Control(r => r.kind == _kind && r.text == _text && r.rect.center.y > name.yMin && r.rect.center.y < name.yMin + rowHeight, true);
	}

	/// <summary>
	/// The delete button of a row, at the top left of the tile's image.
	/// </summary>
	static GUIRecord DeleteButton(string _name)
	{
		Rect name = Field(_name).rect;
		return Control(r => r.kind == "Button" && r.text == string.Empty && r.rect.xMax < name.xMin && r.rect.center.y > name.yMin && r.rect.center.y < name.yMin + 250 * Run.scene.guiManager.ratio, true);
	}

	static void CollectionActions(string _collection)
	{
		Run.ClickLast(_collection);
		GUIRecord item = Control(r => r.kind == "Label" && r.text == _collection);
		ClickAt(item.rect.xMax + 30, item.rect.center.y);
	}

	static void TypeInDialog(string _text)
	{
		ClickAt(Control(r => r.kind == "TextField").rect);
		Run.Command("type \"" + _text + "\"");
	}

	static void ClickAt(Rect _rect)
	{
		ClickAt(_rect.center.x, _rect.center.y);
	}

	static void ClickAt(float _x, float _y)
	{
		Run.Command(string.Format(CultureInfo.InvariantCulture, "click {0} {1}", _x, _y));
	}
}
