/*
 * Tests that drive the app in PC mode with the player's own commands, save and load projects
 * through its windows, and check both the saver's state and the files on disk: the zip for each
 * save and the SavesList.txt lines. Each test begins with StartPc, and Run.Start gives every start
 * a fresh user data folder, so the saves folder starts out empty. SaveAs and Load wrap the window
 * steps and then wait on frames until the work is done. Describe turns the room, tiles, fixtures
 * and budget into text, so a snapshot taken before saving can be compared with one taken after
 * loading.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Saving and loading a project in PC mode through its windows, the saves list and the folder
/// picker that chooses the saves folder.
/// </summary>
public class SaveTests
{
	/// <summary>
	/// The third case saves with an empty field and expects a name made of digits in the pattern
	/// dd-dd-dddd_dd-dd-dd; the second expects the colon and the dot to be gone.
	/// </summary>
	[Theory]
	[InlineData("Мой проект", "^Мой проект$")]
	[InlineData("эскиз: 1.2", "^эскиз 12$")]
	[InlineData("", @"^\d\d-\d\d-\d{4}_\d\d-\d\d-\d\d$")]
	public void SaveWritesAZipAndAListLineNamedFromTheField(string _typed, string _expectedName)
	{
		Scene scene = StartPc();

		SaveAs(scene, _typed);

		string folder = scene.saver.savesFolderUri;
		Assert.StartsWith(scene.dataDir, folder);
		// Single holds because the folder of a fresh start has only this one save.
		string zip = Directory.GetFiles(folder, "*.zip").Single();
		string name = Path.GetFileNameWithoutExtension(zip);
		Assert.Matches(_expectedName, name);
		// A list line begins with the save name followed by the _-_ separator.
		Assert.StartsWith(name + "_-_", File.ReadAllText(folder + "SavesList.txt"));
		Run.NoErrors();
	}

	[Fact]
	public void LoadBringsBackTheSavedRoomTilesAndBudget()
	{
		Scene scene = StartPc();
		// A bath brings mini walls; the floor gets its own joint (per-wall values are saved by wall).
		Run.Click("Сантехника");
		GUIRecord bath = Control("Box", "Ванна");
		// The drag starts 40 px above the top of the Ванна box and ends at (700, 500).
		Run.Command(string.Format(CultureInfo.InvariantCulture, "drag {0} {1} 700 500", bath.rect.center.x, bath.rect.yMin - 40));
		Run.Click("Сохранить и закрыть");
		PlayerLoop.Frames(30);
		Assert.NotEmpty(scene.roomCreator.GetWalls(GetWallsMode.Mini));
		// Set directly so the floor carries a joint that differs from the walls'; Describe prints
		// it with four decimals, so 0.004 appears as 0.0040.
		scene.roomCreator.floor.SetTilesIntervalWidth(0.004f);
		string saved = Describe(scene);
		SaveAs(scene, "Ванная");

		// Another collection laid anew, then another room.
		ClickControl("Button", "Классика");
		ClickControl("Button", "Модерн");
		PlayerLoop.Frames(30);
		Run.Click("Сброс раскладки");
		Run.Click("Сбросить");
		Run.Click("Планировка");
		GUIRecord[] rooms = GUIRecorder.lastRepaint.Where(r => r.kind == "Button" && string.IsNullOrEmpty(r.text) && r.rect.height == 140).ToArray();
		Run.Command(string.Format(CultureInfo.InvariantCulture, "click {0} {1}", rooms[1].rect.center.x, rooms[1].rect.center.y));
		Run.Click("Сохранить и закрыть");
		PlayerLoop.Frames(30);
		// This proves the changes reached the snapshot, so the equality after Load is a real
		// check.
		Assert.NotEqual(saved, Describe(scene));

		Load(scene, "Ванная");

		Assert.Equal(saved, Describe(scene));
		Run.NoErrors();
	}

	[Fact]
	public void LoadWindowFiltersSortsAndDeletes()
	{
		Scene scene = StartPc();
		SaveAs(scene, "Кухня");
		SaveAs(scene, "ванная Б");
		SaveAs(scene, "Ванная А");
		// The list is rewritten with known times in day-month-year form. Newest first, that gives
		// Б (2021), then А (31-12-2020), then Кухня (02-01-2020), which is the order the next
		// assert expects.
		File.WriteAllText(scene.saver.savesFolderUri + "SavesList.txt",
			"Кухня_-_02-01-2020_10-00-00_-_\r\nванная Б_-_01-01-2021_10-00-00_-_\r\nВанная А_-_31-12-2020_10-00-00_-_\r\n");

		Run.Click("Загрузить проект");
		Assert.Equal(new[] { "ванная Б", "Ванная А", "Кухня" }, Displayed(scene));
		Run.Click("По имени");
		Assert.Equal(new[] { "Ванная А", "ванная Б", "Кухня" }, Displayed(scene));
		// The search field is the enabled TextField with empty text; Control counts a null text as
		// empty.
		ClickControl("TextField", string.Empty);
		Run.Command("type \"ВАНН\"");
		// ВАНН also matches ванная Б, so the filter ignores case.
		Assert.Equal(new[] { "Ванная А", "ванная Б" }, Displayed(scene));
		Assert.False(Run.Drawn("Кухня"));

		Run.Click("ванная Б");
		ClickControl("Button", "Удалить");

		Assert.Equal(new[] { "Ванная А" }, Displayed(scene));
		Assert.False(File.Exists(scene.saver.savesFolderUri + "ванная Б.zip"));
		Assert.DoesNotContain("ванная Б", File.ReadAllText(scene.saver.savesFolderUri + "SavesList.txt"));
		Run.NoErrors();
	}

	[Fact]
	public void SavesListIsRebuiltFromTheZipsInTheFolder()
	{
		Scene scene = StartPc();
		SaveAs(scene, "Кухня");
		string folder = scene.saver.savesFolderUri;
		// The time is taken before the list is tampered with, so the rebuilt entry can be checked
		// against it.
		string time = scene.saver.saves.Single().saveTime;
		// The list lost the save's line and keeps one of a save that is gone; a zip that does not
		// open lies beside.
		File.WriteAllText(folder + "SavesList.txt", "Старый_-_01-01-2020_10-00-00_-_\r\nстрока без частей\r\n");
		File.WriteAllText(folder + "битый.zip", "не архив");

		Run.Click("Загрузить проект");

		// Старый has no zip and is dropped. The line without separators is ignored, and both zips
		// are listed.
		Assert.Equal(new[] { "Кухня", "битый" }, Displayed(scene));
		Assert.Equal(time, scene.saver.saves.Single(s => s.saveName == "Кухня").saveTime);
		Assert.True(Run.Drawn("битый   неизвестно"));
		string[] lines = File.ReadAllText(folder + "SavesList.txt").Split(new[] { "\r\n" }, System.StringSplitOptions.RemoveEmptyEntries);
		// Sorted ordinally so the check does not depend on the order of lines in the file. The
		// broken zip's line has an empty time part and неизвестно in the third part.
		Assert.Equal(new[] { "Кухня_-_" + time + "_-_", "битый_-__-_неизвестно" }, lines.OrderBy(l => l, System.StringComparer.Ordinal));
		Run.NoErrors();
	}

	[Fact]
	public void LoadOfASaveWhoseZipIsGoneReopensTheLoadWindow()
	{
		Scene scene = StartPc();
		SaveAs(scene, "Кухня");
		Run.Click("Загрузить проект");
		// The zip is deleted after the window lists it, so the entry is still there to be loaded.
		File.Delete(scene.saver.savesFolderUri + "Кухня.zip");

		ClickControl("Button", "Загрузить");
		Run.FramesUntil(() => !scene.guiManager.onShowWaitWindow);

		Assert.True(scene.guiManager.onShowLoadProjectWindow);
		Assert.Empty(Displayed(scene));
		Run.NoErrors();
	}

	[Fact]
	public void FolderPickerChoosesTheSavesFolderAndSavingWritesThere()
	{
		Scene scene = StartPc();
		string chosen = Path.Combine(scene.dataDir, "Мои проекты");
		Directory.CreateDirectory(chosen);

		Run.Click("Сохранить проект");
		Run.Click("В папку");
		// The test expects one step up from where the picker opens to reach the data folder that
		// holds Мои проекты.
		Run.Click("к предыдущей папке");
		ClickControl("Button", "Мои проекты");
		Run.Click("Выбрать открытую папку");
		// The folder ends with a slash because file names are appended to it directly, as in
		// folder + SavesList.txt.
		Assert.Equal(chosen + "/", scene.saver.savesFolderUri);
		Assert.True(Run.Drawn("В папку " + chosen + "/"));
		ClickControl("Button", "Сохранить");
		Run.FramesUntil(() => scene.saver.saves.Count > 0);

		string zip = Directory.GetFiles(chosen, "*.zip").Single();
		Assert.True(File.Exists(Path.Combine(chosen, "SavesList.txt")));
		// The default Сохранения folder gets no zip once another folder is chosen.
		Assert.Empty(Directory.GetFiles(Path.Combine(scene.dataDir, "Сохранения"), "*.zip"));
		Run.Click("Загрузить проект");
		Assert.True(Run.Drawn("Из папки " + chosen + "/"));
		Assert.Equal(new[] { Path.GetFileNameWithoutExtension(zip) }, Displayed(scene));
		Run.NoErrors();
	}

	static Scene StartPc()
	{
		Scene scene = Run.Start(GUIMode.PC);
		Run.PassLicenceGate();
		return scene;
	}

	/// <summary>
	/// Opens the save window, types the name over the prepared one and saves.
	/// </summary>
	static void SaveAs(Scene _scene, string _name)
	{
		// Zips are counted first so the wait below can see a new one appear; the count is 0 when
		// the folder does not exist yet.
		int count = Directory.Exists(_scene.saver.savesFolderUri) ? Directory.GetFiles(_scene.saver.savesFolderUri, "*.zip").Length : 0;
		Run.Click("Сохранить проект");
		GUIRecord field = Control("TextField", _scene.saver.saveName);
		Run.Command(string.Format(CultureInfo.InvariantCulture, "click {0} {1}", field.rect.center.x, field.rect.center.y));
		// One backspace for each character of the prepared name, written as \b escapes for the
		// type command, then the new name. For example, a 19-character name gets 19 of them.
		Run.Command("type \"" + new string('\b', _scene.saver.saveName.Length).Replace("\b", "\\b") + _name + "\"");
		ClickControl("Button", "Сохранить");
		// FramesUntil gives up after 60 s without failing, so a save that never finishes shows up
		// in the asserts that follow.
		Run.FramesUntil(() => !_scene.guiManager.onShowWaitWindow && Directory.GetFiles(_scene.saver.savesFolderUri, "*.zip").Length > count);
	}

	static void Load(Scene _scene, string _name)
	{
		Run.Click("Загрузить проект");
		Run.Click(_name);
		ClickControl("Button", "Загрузить");
		// Without these frames, a load that has not yet set onLoad or shown the wait window would
		// let FramesUntil return at once.
		PlayerLoop.Frames(2);
		Run.FramesUntil(() => !_scene.saver.onLoad && !_scene.guiManager.onShowWaitWindow);
		PlayerLoop.Frames(10);
	}

	static string[] Displayed(Scene _scene)
	{
		return _scene.saver.displayedSaves.Select(s => s.saveName).ToArray();
	}

	/// <summary>
	/// The last enabled control of a kind whose text is exactly the given one (the window drawn last
	/// lies on top).
	/// </summary>
	static GUIRecord Control(string _kind, string _text)
	{
		// The last match is taken because the window drawn last lies on top.
		GUIRecord record = GUIRecorder.lastRepaint.LastOrDefault(r => r.kind == _kind && r.enabled && (r.text ?? string.Empty) == _text);
		Assert.True(record != null, "nothing drawn: " + _kind + " " + _text);
		return record;
	}

	static void ClickControl(string _kind, string _text)
	{
		GUIRecord record = Control(_kind, _text);
		Run.Command(string.Format(CultureInfo.InvariantCulture, "click {0} {1}", record.rect.center.x, record.rect.center.y));
	}

	/// <summary>
	/// The selected collection, every wall with its per-wall values and its tiles, the fixtures and
	/// the budget.
	/// </summary>
	static string Describe(Scene _scene)
	{
		StringBuilder sb = new StringBuilder();
		sb.AppendLine(_scene.parser.selectedCollection.brandName + " / " + _scene.parser.selectedCollection.collectionName);
		// AllPlusMini takes in the bath's mini walls as well.
		foreach (Wall wall in _scene.roomCreator.GetWalls(GetWallsMode.AllPlusMini))
		{
			// Values are printed with a fixed number of decimals, so float noise below that
			// precision does not break the comparison.
			sb.AppendLine(wall.name + " " + wall.transform.position.ToString("F3") + " " + wall.layoutOrientation + " " + wall.tilesInterval.ToString("F4") + " " + wall.tilesIntervalColor + " " + wall.specialHeight.ToString("F3"));
			// Null slots in a wall's tile list are skipped.
			foreach (Tile tile in wall.tiles.Where(t => t != null))
			{
				sb.AppendLine("  " + tile.name + " " + tile.tic.ticName + " " + tile.transform.position.ToString("F3") + " " + tile.transform.localScale.ToString("F3"));
			}
		}
		foreach (Item item in _scene.roomCreator.items)
		{
			sb.AppendLine(item.roomItem_01.roomItemType + " " + item.transform.position.ToString("F3"));
		}
		foreach (UsedTic used in _scene.budgeter.budgetTics)
		{
			sb.AppendLine(used.tic.ticName + " " + used.countTiles_withReserve + " " + used.areaTiles_withReserve.ToString("F3") + " " + used.costTiles_withReserve.ToString("F2"));
		}
		return sb.ToString();
	}
}
