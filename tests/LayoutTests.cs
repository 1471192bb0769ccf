using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Laying tiles on the walls and floor, editing the layout and the budget of the tiles, in PC mode
/// behind the licence gate. The start room is 2.0 x 2.0 m, 2.7 m high, laid with "Классика белая"
/// (0.2 x 0.3 m) and the floor with "Классика пол" (0.33 x 0.33 m); Wall_2 faces the view.
/// </summary>
public class LayoutTests
{
	[Fact]
	public void RoomsAreLaidAtTheStartAndOnChoiceAndAPaletteTileLaysTheWallItIsDroppedOn()
	{
		Scene scene = StartPc();
		// 10 x 9 tiles a wall; the door (0.8 x 2.0 m) covers 4 columns of 6 rows; 7 x 7 on the floor.
		Assert.All(Walls(scene), w => Assert.Equal(new[] { "Классика белая" }, Names(w)));
		Assert.Equal(new[] { 90, 90, 90, 90 }, Walls(scene).Select(w => w.tiles.Count));
		Assert.Equal(24, Walls(scene)[3].tiles.Count(t => t.isTileHidden));
		Assert.Equal(new[] { "Классика пол" }, Names(scene.roomCreator.floor));
		Assert.Equal(49, scene.roomCreator.floor.tiles.Count);

		ChooseRoom(7);
		// 2.0 x 3.0 m: 15 columns on the long walls, 10 on the short ones.
		Assert.Equal(new[] { 135, 90, 135, 90 }, Walls(scene).Select(w => w.tiles.Count));

		DragFromPalette(scene, "Классика бежевая", MiddleTile(Walls(scene)[2]));
		Assert.Equal(new[] { "Классика бежевая" }, Names(Walls(scene)[2]));
		Assert.Equal(135, Walls(scene)[2].tiles.Count);
		Assert.Equal(new[] { "Классика белая" }, Names(Walls(scene)[0]));
		Run.NoErrors();
	}

	[Fact]
	public void TheTileContextMenuFillsARowAllWallsAColumnRotatesAndDeletes()
	{
		Scene scene = StartPc();
		Wall wall = Walls(scene)[2];
		Tile tile = MiddleTile(wall);
		DragFromPalette(scene, "Классика декор", tile);
		Tile decor = TileAt(wall, tile.transform.localPosition);
		Assert.Equal("Классика декор", decor.tic.ticName);

		Menu(scene, decor, "Замостить ряд");
		Assert.All(Row(wall, decor), t => Assert.Equal("Классика декор", t.tic.ticName));
		Menu(scene, decor, "Замостить столбец");
		Assert.All(wall.tiles.Where(t => Near(t.transform.localPosition.x, decor.transform.localPosition.x)), t => Assert.Equal("Классика декор", t.tic.ticName));
		Assert.Equal(10 + 9 - 1, wall.tiles.Count(t => t.tic.ticName == "Классика декор"));
		Menu(scene, decor, "Замостить ряд на всех стенах");
		Assert.All(Row(Walls(scene)[0], decor), t => Assert.Equal("Классика декор", t.tic.ticName));

		Menu(scene, decor, "Повернуть плитку");
		Assert.Equal(90f, decor.textureAngle);
		Menu(scene, decor, "Удалить");
		Assert.Equal("Классика белая", TileAt(wall, tile.transform.localPosition).tic.ticName);
		Run.NoErrors();
	}

	[Fact]
	public void ARowSpreadToAllWallsLeavesTheWallsOfAnotherTileSize()
	{
		Scene scene = StartPc();
		Wall wall = Walls(scene)[2];
		ChooseModern(scene);
		DragFromPalette(scene, "Модерн серая", MiddleTile(wall));
		Tile tile = MiddleTile(wall);
		DragFromPalette(scene, "Модерн декор", tile);
		Tile decor = TileAt(wall, tile.transform.localPosition);

		Menu(scene, decor, "Замостить ряд на всех стенах");

		Assert.All(Row(wall, decor), t => Assert.Equal("Модерн декор", t.tic.ticName));
		// The other walls keep their 0.2 x 0.3 m tiles.
		Assert.Equal(new[] { "Классика белая" }, Names(Walls(scene)[0]));
		Run.NoErrors();
	}

	/// <summary>
	/// A border (added to the user's tile base) dropped on a wall lays a border row across it;
	/// "Удалить" in a border tile's menu asks for the walls and removes the row.
	/// </summary>
	[Fact]
	public void TheContextMenuDeletesABorderRowFromItsWall()
	{
		Scene scene = Run.Start(GUIMode.PC, 0);
		File.AppendAllText(Path.Combine(scene.dataDir, "Коллекции", "Образцовая керамика", "Классика", "tiles.txt"),
			"Классика бордюр;50;200;бордюр;300;pcs;klassika_dekor.png;KL-005;KL-005\r\n");
		PlayerLoop.Frames(60);
		Run.PassLicenceGate();
		Wall wall = Walls(scene)[2];
		DragFromPalette(scene, "Классика бордюр", MiddleTile(wall));
		Assert.Single(wall.borderRows);
		Assert.Contains(scene.budgeter.budgetTics, l => l.tic.ticName == "Классика бордюр");

		Menu(scene, wall.borderRows[0].tiles[1], "Удалить");
		Shown("Удалить бордюр только с этой стены или со всех стен?");
		ClickControl("С этой стены");
		PlayerLoop.Frames(5);
		Assert.Empty(wall.borderRows);
		Assert.DoesNotContain(wall.tiles, t => t.tic.ticName == "Классика бордюр");
		Assert.DoesNotContain(scene.budgeter.budgetTics, l => l.tic.ticName == "Классика бордюр");
		Run.NoErrors();
	}

	[Fact]
	public void ADecorOfAnotherSizeOnOneTileIsRefusedWithTheWarning()
	{
		Scene scene = StartPc();
		Wall wall = Walls(scene)[2];
		Tile tile = MiddleTile(wall);
		ChooseModern(scene);

		// "Модерн декор" (0.3 x 0.6 m) on a 0.2 x 0.3 m tile.
		DragFromPalette(scene, "Модерн декор", tile);
		Assert.True(scene.guiManager.onShowBadSizeTileReplaceWarningWindow);
		Shown("Плитку нельзя заменить плиткой другого размера");
		Assert.Equal(new[] { "Классика белая" }, Names(wall));
		Assert.Equal(90, wall.tiles.Count);
		Run.ClickLast("Закрыть");
		Assert.False(scene.guiManager.onShowBadSizeTileReplaceWarningWindow);
		Run.NoErrors();
	}

	[Fact]
	public void ASmallerDecorIsLaidOverTheTileAndTheDialogSpreadsItAlongTheRow()
	{
		Scene scene = StartPc();
		Wall wall = Walls(scene)[2];
		// "Классика декор" (0.2 x 0.3 m) kept in the palette, then the wall in "Модерн серая" (0.3 x 0.6 m).
		GUIRecord decor = GUIRecorder.lastRepaint.Where(r => r.text == "Сохранить в\nпалитре").ElementAt(3);
		ClickAt(decor.rect);
		ChooseModern(scene);
		DragFromPalette(scene, "Модерн серая", MiddleTile(wall));

		Tile cell = MiddleTile(wall);
		DragFromPalette(scene, "Классика декор", cell);
		Shown("Положить декор поверх плитки только здесь, по всему ряду или по всему столбцу?");
		Run.ClickLast("Весь ряд");

		float y = cell.transform.localPosition.y;
		Assert.Equal(wall.tiles.Count(t => !t.isOverDecor && Mathf.Abs(t.transform.localPosition.y - y) < 0.01f), wall.tiles.Count(t => t.isOverDecor));
		Assert.False(scene.guiManager.onShowOverDecorWindow);
		Run.NoErrors();
	}

	[Fact]
	public void MoveRowShiftsTheRowByTheTypedMillimetresAndTheWallEditorShiftsAndTurnsTheGrid()
	{
		Scene scene = StartPc();
		Wall wall = Walls(scene)[2];
		Tile tile = MiddleTile(wall);
		float y = tile.transform.localPosition.y;

		Menu(scene, tile, "Сместить ряд");
		ClickAt(GUIRecorder.lastRepaint.First(r => r.kind == "TextField").rect);
		Run.Command("type \"\\b100\"");
		Run.Click("Сместить");
		Run.Click("Закрыть");
		// The row starts 0.1 m further right: a cut tile fills the start, one sticks out at the end.
		Assert.Equal(new[] { 0f, 0.2f, 0.4f, 0.6f, 0.8f, 1f, 1.2f, 1.4f, 1.6f, 1.8f, 2f }, Xs(wall, y));
		Assert.Equal(0.1f, TileAt(wall, new Vector3(0, y, 0)).tileSize.x, 3);
		Assert.Equal(new[] { 0.1f, 0.3f, 0.5f, 0.7f, 0.9f, 1.1f, 1.3f, 1.5f, 1.7f, 1.9f }, Xs(wall, y + 0.3f));

		Menu(scene, MiddleTile(wall), "Редактировать стену");
		Vector3 origin = wall.tilesRoot.position;
		GUIRecord shifts = Run.Find("Смещение плиток");
		GUIRecord turn = Run.Find("Поворот плиток");
		// The shift arrows lie between the two labels; the rightmost one moves the grid right.
		ClickAt(GUIRecorder.lastRepaint.Where(r => r.kind == "RepeatButton" && r.rect.yMin > shifts.rect.yMin && r.rect.yMin < turn.rect.yMin).OrderByDescending(r => r.rect.xMin).First().rect);
		float moved = Vector3.Dot(wall.tilesRoot.position - origin, wall.tilesRoot.right);
		Assert.True(moved > 0 && WholeSteps(moved, scene.layouter.moveTilesStep), "shifted by " + moved);
		ClickAt(GUIRecorder.lastRepaint.Where(r => r.kind == "RepeatButton" && r.rect.yMin > turn.rect.yMin).OrderBy(r => r.rect.yMin).ThenByDescending(r => r.rect.xMin).First().rect);
		Assert.Equal(355f, wall.tilesRootCurrentAngle, 3);
		Shown("5°");
		Run.NoErrors();
	}

	[Fact]
	public void TheJointsWindowWidensTheJointsEvenlyAndColoursThem()
	{
		Scene scene = StartPc();
		Run.Click("Цвет и ширина швов");
		GUIRecord width = Run.Find("0.0 мм");
		ClickAt(new Rect(width.rect.xMax, width.rect.yMin, 30, width.rect.height));

		foreach (Wall wall in Walls(scene))
		{
			float joint = wall.tilesInterval;
			Assert.True(joint > 0 && WholeSteps(joint, scene.layouter.tilesIntervalStep), "joint " + joint);
			// Every tile of a row keeps its width and one joint between neighbours.
			float[] xs = Xs(wall, MiddleTile(wall).transform.localPosition.y);
			for (int i = 1; i < xs.Length; i++)
			{
				Assert.Equal(0.2f + joint, xs[i] - xs[i - 1], 4);
			}
		}
		Shown((Walls(scene)[0].tilesInterval * 1000).ToString("0.0", CultureInfo.InvariantCulture) + " мм");

		GUIRecord[] swatches = GUIRecorder.lastRepaint.Where(r => r.kind == "Button" && r.rect.width == 58 && r.rect.height == 58).ToArray();
		ClickAt(swatches[6].rect);
		Assert.All(scene.roomCreator.GetWalls(GetWallsMode.All), w => Assert.Equal(scene.layouter.tilesIntervalColors[6], w.tilesIntervalColor));

		// A colour of its own, typed in 0-255 into the field that shows the colour's R.
		Run.Click("Произвольный цвет");
		GUIRecord red = GUIRecorder.lastRepaint.First(r => r.kind == "TextField" && r.text == "255");
		ClickAt(red.rect);
		Run.Command("type \"\b\b\b200\"");
		ClickAt(new Rect(red.rect.x - 100, red.rect.y, 1, 1));
		Run.Click("Сохранить\nи закрыть");
		Assert.All(scene.roomCreator.GetWalls(GetWallsMode.All), w => Assert.Equal(new Color32(200, 255, 255, 255), (Color32)w.tilesIntervalColor));
		Run.NoErrors();
	}

	[Fact]
	public void TurningTheOrientationAndResettingTheLayoutAskFirst()
	{
		Scene scene = StartPc();
		DragFromPalette(scene, "Классика бежевая", MiddleTile(Walls(scene)[2]));

		Run.Click("Ориентация раскладки");
		ClickControl("Отменить");
		Assert.All(Walls(scene), w => Assert.Equal(LayoutOrientation.Vertical, w.layoutOrientation));
		Run.Click("Ориентация раскладки");
		ClickControl("Продолжить");
		PlayerLoop.Frames(5);
		// The other copy (0.3 x 0.2 m): 7 columns of 14 rows; each wall keeps its tile kind.
		Assert.All(Walls(scene), w => Assert.True(w.tiles.All(t => t.tic.ticOrientation == LayoutOrientation.Horizontal && t.tic.ticSize == new Vector2(0.3f, 0.2f))));
		Assert.Equal(new[] { 98, 98, 98, 98 }, Walls(scene).Select(w => w.tiles.Count));
		Assert.Equal(new[] { "Классика бежевая" }, Names(Walls(scene)[2]));

		Run.Click("Сброс раскладки");
		Shown("Раскладка плитки будет сброшена");
		ClickControl("Сбросить");
		PlayerLoop.Frames(5);
		Assert.All(Walls(scene), w => Assert.Equal(new[] { "Классика белая" }, Names(w)));
		Run.NoErrors();
	}

	/// <summary>
	/// The wall of 3.0 x 2.5 m laid with 0.3 x 0.6 m tiles, no joint: 10 columns of 5 rows, the top
	/// row cut to 0.1 m; 50 tiles bought, 50 x 0.18 = 9.00 m2 at 1800 a m2 = 16200.
	/// </summary>
	[Fact]
	public void TheBudgetWindowCountsTheTilesOfAWallOfKnownSize()
	{
		Scene scene = StartPc();
		Wall wall = LayGreyOn3x25Wall(scene);
		Assert.Equal(50, wall.tiles.Count);
		Assert.Equal(10, wall.tiles.Count(t => Near(t.tileSize.y, 0.1f)));

		Run.Click("Смета");
		Shown("Модерн серая\n300x600 мм\nКоллекция: Модерн\nФабрика: Образцовая керамика");
		Shown("1800.00 руб./м2");
		Shown("это 50 шт");
		Shown("16200.00 руб.");
		GUIRecord area = Run.Find("9.00 м2");
		Assert.NotNull(area);
		Shown("Итого: " + scene.budgeter.budgetTics.Sum(l => l.costTiles_withReserve).ToString("f2") + " руб.");

		// The arrow right of the quantity adds one tile of reserve.
		ClickAt(new Rect(area.rect.xMax, area.rect.yMin, 32, area.rect.height));
		PlayerLoop.Frames(5);
		Shown("9.18 м2");
		Shown("это 51 шт");
		Shown("16524.00 руб.");
		Run.NoErrors();
	}

	/// <summary>
	/// With scraps on, each cut strip of 0.3 x 0.1 m of the top row comes from the offcut
	/// (0.3 x 0.5 m) of another one: one tile gives its own strip and five more, so the ten strips
	/// need two tiles: 40 + 2 = 42 tiles, 7.56 m2.
	/// </summary>
	[Fact]
	public void ScrapsOfTheCutTopRowAreUsedForTheOtherStrips()
	{
		Scene scene = StartPc();
		LayGreyOn3x25Wall(scene);
		Run.Click("Смета");
		Run.Click("Настроить использование обрезков");
		ClickAt(GUIRecorder.lastRepaint.First(r => r.kind == "Toggle").rect);
		PlayerLoop.Frames(5);

		Assert.True(scene.budgeter.allowScrapsForFaces);
		UsedTic grey = Line(scene, "Модерн серая");
		Assert.Equal(42, grey.countTiles_withoutReserve);
		Assert.Equal(7.56f, grey.areaTiles_withReserve, 3);
		Run.NoErrors();
	}

	[Fact]
	public void TheMoneyUnitChosenInTheSettingsNamesTheBudgetFigures()
	{
		Scene scene = StartPc();
		Run.Click("Настройки");
		// The settings list scrolls with the arrow button at its bottom.
		for (int i = 0; i < 40 && (Control("Box", "руб.") == null || Control("Box", "руб.").rect.height < 30); i++)
		{
			ClickAt(GUIRecorder.lastRepaint.Where(r => r.kind == "Button" && string.IsNullOrEmpty(r.text) && r.rect.width > 500).OrderBy(r => r.rect.yMin).Last().rect);
		}
		GUIRecord money = Control("Box", "руб.");
		// The arrow left of the unit steps back: from the first unit to the last.
		ClickAt(GUIRecorder.lastRepaint.First(r => r.kind == "Button" && Mathf.Abs(r.rect.xMax - money.rect.xMin) < 1 && Mathf.Abs(r.rect.yMin - money.rect.yMin) < 1).rect);
		Run.Click("Применить и закрыть");
		Assert.Equal(MoneyUnits.Som, scene.general.currentUnits_money);

		Run.Click("Смета");
		Shown("990.00 сом/м2");
		Shown("Итого: " + scene.budgeter.GetTotalTilesCost().ToString("f2") + " сом");
		Run.NoErrors();
	}

	[Fact]
	public void BothOrientationsOfATileMakeOneBudgetLine()
	{
		Scene scene = StartPc();
		Wall wall = Walls(scene)[2];
		wall.layoutOrientation = LayoutOrientation.Horizontal;
		scene.layouter.ReplaceTiles(MiddleTile(wall), MiddleTile(wall).tic);
		PlayerLoop.Frames(5);

		Assert.Equal(2, scene.layouter.usedTics.Count(u => u.tic.ticName == "Классика белая"));
		// 90 + 90 + 66 (the door's 24 hidden) upright and 7 x 14 = 98 lying.
		UsedTic white = Line(scene, "Классика белая");
		Assert.Equal(90 + 90 + 66 + 98, white.countTiles_withoutReserve);
		Assert.Single(scene.budgeter.budgetTics, l => l.tic.ticName == "Классика белая");
	}

	/// <summary>
	/// "Модерн пол" (0.6 x 0.6 m, sold by box at 2100) on the 2 x 2 m floor: 4 x 4 = 16 tiles,
	/// 5.76 m2, with no reserve. Boxes come from the pieces in a box, or from the area of a box when
	/// that is 0, with the reserve and without it.
	/// </summary>
	[Theory]
	[InlineData(3, 1.44f, 6)]
	[InlineData(0, 2.0f, 3)]
	public void BoxesComeFromPiecesInABoxOrFromItsArea(int _countInBox, float _areaInBox, int _boxes)
	{
		Scene scene = StartPc();
		TileInCollection floorTic = scene.parser.brands.SelectMany(b => b.collections).SelectMany(c => c.tics).First(t => t.ticName == "Модерн пол");
		scene.layouter.ReplaceTiles(scene.roomCreator.floor.tiles[0], floorTic);
		PlayerLoop.Frames(5);
		// The box of the tile kind laid, as the tile base would give it.
		Line(scene, "Модерн пол").tic.ticCountInBox = _countInBox;
		Line(scene, "Модерн пол").tic.ticAreaInBox = _areaInBox;
		scene.budgeter.TurnNeedCalculateBudget(true);
		PlayerLoop.Frames(5);

		UsedTic line = Line(scene, "Модерн пол");
		Assert.Equal(16, line.countTiles_withReserve);
		Assert.Equal(_boxes, line.countBoxes_withReserve);
		Assert.Equal(_boxes * 2100f, line.costTiles_withReserve);
		Assert.Equal(_boxes * 2100f, line.costTiles_withoutReserve);
	}

	/// <summary>
	/// The reserve goes down to one tile bought in all and up to 10000.
	/// </summary>
	[Theory]
	[InlineData(-1000, 1 - 336, 1)]
	[InlineData(5, 5, 341)]
	[InlineData(20000, 10000, 10336)]
	public void TheReserveStaysBetweenOneTileInAllAndTenThousand(int _diff, int _reserve, int _withReserve)
	{
		Scene scene = StartPc();
		scene.budgeter.ChangeReserveCount(_diff, Line(scene, "Классика белая"));
		PlayerLoop.Frames(5);

		UsedTic white = Line(scene, "Классика белая");
		Assert.Equal(_reserve, white.countTiles_reserve);
		Assert.Equal(_withReserve, white.countTiles_withReserve);
	}

	//--------------------------------------------

	static Scene StartPc()
	{
		Scene scene = Run.Start(GUIMode.PC);
		Run.PassLicenceGate();
		return scene;
	}

	/// <summary>
	/// Room 7 (2.0 x 3.0 m) from the rooms window, 2.5 m high from the sizes window, then "Модерн
	/// серая" from the "Модерн" collection of the palette dropped on its 3.0 m Wall_2.
	/// </summary>
	static Wall LayGreyOn3x25Wall(Scene _scene)
	{
		ChooseRoom(7);
		Run.Click("Размеры");
		ClickAt(Control("TextField", "270").rect);
		Run.Command("type \"\\b\\b\\b250\\n\"");
		Run.Click("Сохранить и закрыть");
		PlayerLoop.Frames(10);

		ChooseModern(_scene);

		Wall wall = Walls(_scene)[2];
		Assert.Equal(3.0f, wall.GetWallLength_full(), 3);
		Assert.Equal(2.5f, wall.GetWallHeight_full(), 3);
		DragFromPalette(_scene, "Модерн серая", MiddleTile(wall));
		Assert.Equal(new[] { "Модерн серая" }, Names(wall));
		return wall;
	}

	/// <summary>
	/// The collection drop-down: "Модерн" in place of "Классика", once its tiles are read.
	/// </summary>
	static void ChooseModern(Scene _scene)
	{
		ClickControl("Классика");
		ClickControl("Модерн");
		Run.FramesUntil(() => !_scene.guiManager.onShowWaitWindow && _scene.parser.selectedCollection.collectionName == "Модерн");
		PlayerLoop.Frames(5);
	}

	static void ChooseRoom(int _displayIndex)
	{
		Run.Click("Планировка");
		GUIRecord[] rooms = GUIRecorder.lastRepaint.Where(r => r.kind == "Button" && string.IsNullOrEmpty(r.text) && r.rect.height == 140).ToArray();
		ClickAt(rooms[_displayIndex].rect);
		Run.Click("Сохранить и закрыть");
		PlayerLoop.Frames(10);
	}

	static void DragFromPalette(Scene _scene, string _ticName, Tile _target)
	{
		TicCell cell = _scene.guiManager.ticCellsPalette_all.First(c => c.tic.ticName == _ticName && !c.isTicCellHidden);
		Vector2 to = OnScreen(_scene, _target);
		Run.Command(string.Format(CultureInfo.InvariantCulture, "drag {0} {1} {2} {3}", cell.ticCellRect.center.x, cell.ticCellRect.center.y, to.x, to.y));
		PlayerLoop.Frames(5);
	}

	/// <summary>
	/// A right click on the tile in the view opens the context menu; a click on the item.
	/// </summary>
	static void Menu(Scene _scene, Tile _tile, string _item)
	{
		Vector2 point = OnScreen(_scene, _tile);
		Run.Command(string.Format(CultureInfo.InvariantCulture, "rightclick {0} {1}", point.x, point.y));
		Assert.Same(_tile, _scene.guiManager.tileContextMenu);
		ClickControl(_item);
		PlayerLoop.Frames(5);
	}

	static Vector2 OnScreen(Scene _scene, Tile _tile)
	{
		Rect area = _scene.guiManager.GetCameraRect();
		Vector3 viewport = _scene.cameraManager.camera_in.WorldToViewportPoint(_tile.transform.position);
		return new Vector2(area.xMin + viewport.x * area.width, area.yMin + (1 - viewport.y) * area.height);
	}

	static void Shown(string _text)
	{
		Assert.True(Run.Drawn(_text), "not drawn: " + _text);
	}

	static void ClickAt(Rect _rect)
	{
		Run.Command(string.Format(CultureInfo.InvariantCulture, "click {0} {1}", _rect.center.x, _rect.center.y));
	}

	static GUIRecord Control(string _kind, string _text)
	{
		return GUIRecorder.lastRepaint.FirstOrDefault(r => r.kind == _kind && r.text == _text);
	}

	/// <summary>
	/// A click on the control whose text is exactly _text (a dialog's button label, a list row).
	/// </summary>
	static void ClickControl(string _text)
	{
		GUIRecord control = GUIRecorder.lastRepaint.FirstOrDefault(r => r.text == _text);
		Assert.True(control != null, "nothing drawn with the text " + _text);
		ClickAt(control.rect);
	}

	static List<Wall> Walls(Scene _scene)
	{
		return _scene.roomCreator.GetWalls(GetWallsMode.Walls);
	}

	static string[] Names(Wall _wall)
	{
		return _wall.tiles.Select(t => t.tic.ticName).Distinct().ToArray();
	}

	static Tile MiddleTile(Wall _wall)
	{
		Vector3 middle = new Vector3(_wall.GetWallLength_full() / 2, _wall.GetWallHeight_full() / 2, 0);
		return _wall.tiles.Where(t => !t.isTileHidden).OrderBy(t => (t.transform.localPosition - middle).sqrMagnitude).First();
	}

	static Tile TileAt(Wall _wall, Vector3 _localPosition)
	{
		return _wall.tiles.First(t => Near(t.transform.localPosition.x, _localPosition.x) && Near(t.transform.localPosition.y, _localPosition.y));
	}

	static List<Tile> Row(Wall _wall, Tile _tile)
	{
		return _wall.tiles.Where(t => Near(t.transform.localPosition.y, _tile.transform.localPosition.y)).ToList();
	}

	static float[] Xs(Wall _wall, float _y)
	{
		return _wall.tiles.Where(t => Near(t.transform.localPosition.y, _y)).Select(t => Mathf.Round(t.transform.localPosition.x * 10000) / 10000).OrderBy(x => x).ToArray();
	}

	static bool WholeSteps(float _value, float _step)
	{
		return Mathf.Abs(_value / _step - Mathf.Round(_value / _step)) < 0.01f;
	}

	static bool Near(float _a, float _b)
	{
		return Mathf.Abs(_a - _b) < 0.0005f;
	}

	static UsedTic Line(Scene _scene, string _ticName)
	{
		return _scene.budgeter.budgetTics.First(l => l.tic.ticName == _ticName);
	}
}
