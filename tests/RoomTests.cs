using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The room in PC mode (behind the licence gate): choosing, drawing and sizing it, the kitchen
/// apron, windows, doors and fixtures, and the camera of the main screen.
/// </summary>
public class RoomTests
{
	[Fact]
	public void ChoosingAStandardRoomRebuildsTheWallsAndTheirSizes()
	{
		Scene scene = StartPc();
		Run.Click("Планировка");

		// The first thumbnail is room 0, 1.5 m by 1.7 m.
		Run.Command("click 324 305");
		Run.Click("Сохранить и закрыть");

		Assert.Equal(PrinevelState.MainOnline, scene.general.currentState);
		Assert.Equal(0, scene.roomCreator.selectedStandartRoom);
		Assert.Equal(new[] { 1.7f, 1.5f, 1.7f, 1.5f }, Lengths(scene));
		Run.Click("Размеры");
		Assert.Equal(new[] { "170", "150", "170", "150" }, scene.roomCreator.GetWalls(GetWallsMode.Walls).Select(w => Field(w.wallSize).text));
		Run.NoErrors();
	}

	[Fact]
	public void ClicksOnThePlanDrawARoomThatClosesOnItsFirstPoint()
	{
		Scene scene = StartPc();
		Run.Click("Планировка");
		Run.Click("НАРИСОВАТЬ");

		DrawPoints(400, 150, 1000, 150, 1000, 650, 400, 650, 400, 150);

		Assert.True(scene.roomCreator.roomCreated);
		Assert.Equal(4, Lengths(scene).Length);
		Assert.Equal(Lengths(scene)[0], Lengths(scene)[2], 3);
		Assert.NotNull(scene.roomCreator.floor);
		Assert.True(scene.roomCreator.floor.tiles.Count > 0);
		Run.NoErrors();
	}

	[Fact]
	public void ClosingTheSizesWindowOnAnOpenOutlineLaysOutTheFallbackRoom()
	{
		Scene scene = StartPc();
		Run.Click("Планировка");
		Run.Click("НАРИСОВАТЬ");

		DrawPoints(400, 150, 1000, 150);
		Run.Click("Сохранить и закрыть");
		PlayerLoop.Frames(3);

		Assert.Equal(PrinevelState.MainOnline, scene.general.currentState);
		Assert.Equal(new[] { 2f, 2f, 2f, 2f }, Lengths(scene));
		Assert.All(scene.roomCreator.GetWalls(GetWallsMode.All), w => Assert.NotEmpty(w.tiles));
		Run.NoErrors();
	}

	[Theory]
	// The fourth point's wall would cross the first wall: the point is refused.
	[InlineData(3, 400, 150, 1000, 650, 1000, 150, 400, 650)]
	// Four points are taken, but the wall that closes on the first point crosses the second.
	[InlineData(4, 400, 150, 1000, 150, 400, 650, 1000, 650, 400, 150)]
	public void AnOutlineCrossingItselfIsRefusedWithTheWarning(int _points, params float[] _clicks)
	{
		Scene scene = StartPc();
		Run.Click("Планировка");
		Run.Click("НАРИСОВАТЬ");

		DrawPoints(_clicks);

		Assert.False(scene.roomCreator.roomCreated);
		Assert.Equal(_points, scene.roomCreator.roomPoints.Count);
		Assert.True(scene.guiManager.onShowRoomSelfIntersectWarningWindow);
		Assert.True(Run.Drawn("Стены комнаты пересекаются"));
		Run.Click("Закрыть");
		Assert.False(scene.guiManager.onShowRoomSelfIntersectWarningWindow);
	}

	[Fact]
	public void KitchenApronWallsGetTheirOwnHeightAndASection()
	{
		Scene scene = StartPc();
		Run.Click("Планировка");
		Run.Click("фартук");
		DrawPoints(500, 200, 500, 500, 800, 500);
		Run.Click("Далее");
		Wall first = scene.roomCreator.GetWalls(GetWallsMode.Walls)[0];

		// The first wall's height field: typed, then taken by a press outside it.
		GUIRecord height = Run.Find("Высота");
		ClickCenter(Control("TextField", "270"));
		Run.Command("type \"\\b\\b\\b200\"");
		Run.Command("click 1000 600");
		Assert.Equal(2f, first.GetWallHeight_base(), 3);

		// A section (600 x 300 mm) on the first wall: the wall picture is above its fields.
		Run.Click("Добавить участок");
		Run.Command("click " + F(height.rect.xMin + 87) + " 300");
		Assert.True(scene.guiManager.onShowHollowSizesWindow);
		ClickCenter(LastEnabled("Сохранить и закрыть"));

		Assert.Single(first.hollows);
		Assert.Equal(2.3f, first.GetWallHeight_full(), 3);
		Assert.Equal(2.7f, scene.roomCreator.GetWalls(GetWallsMode.Walls)[1].GetWallHeight_full(), 3);
		Run.Click("Сохранить и закрыть");
		Assert.Equal(PrinevelState.MainOnline, scene.general.currentState);
		Run.NoErrors();
	}

	[Fact]
	public void RoomSizesChangeTheWallsAndAWindowGoesIntoTheClickedWall()
	{
		Scene scene = StartPc();
		Run.Click("Размеры");
		Wall left = scene.roomCreator.GetWalls(GetWallsMode.Walls)[0];

		// The left wall's length: the opposite wall follows, the other two keep theirs.
		ClickCenter(Field(left.wallSize));
		Run.Command("type \"\\b\\b\\b250\\n\"");
		Assert.Equal(new[] { 2.5f, 2f, 2.5f, 2f }, Lengths(scene));

		// The arrow right of the ceiling height adds a centimetre.
		GUIRecord ceiling = Control("TextField", "270");
		Run.Command("click " + F(ceiling.rect.xMax + 7) + " " + F(ceiling.rect.center.y));
		Assert.Equal(2.71f, left.GetWallHeight_base(), 3);

		Run.Click("Добавить окно");
		ChooseItemColor("Продолжить", 7);
		Run.Click("Продолжить");
		Wall right = scene.roomCreator.GetWalls(GetWallsMode.Walls)[2];
		ClickPlan(scene, right.GetFacePoint(1.25f, 0));

		Item window = Assert.Single(right.windows);
		Assert.Equal(new Vector2(1.2f, 1.4f), new Vector2(window.windowWidth, window.windowHeight));
		Assert.Equal(scene.roomCreator.roomItemsColors[7], window.renderersForChangeColor[0].material.color);
		Assert.False(scene.guiManager.onAddWindow);
		Run.NoErrors();
	}

	[Theory]
	// A window wider than its wall less the space kept at both ends.
	[InlineData("Добавить окно", 2, "1900", "BadSizeWindow")]
	[InlineData("Добавить окно", 3, "1200", "ExistsOneDoor_window")]
	[InlineData("Добавить дверь", 3, "800", "ExistsOneDoor_door")]
	// A door wider than its wall.
	[InlineData("Добавить дверь", 1, "2100", "BadSizeDoor")]
	public void AWindowOrDoorThatDoesNotFitItsWallGivesItsWarning(string _button, int _wall, string _length, string _warning)
	{
		Scene scene = StartPc();
		Run.Click("Размеры");
		int items = scene.roomCreator.items.Count;

		Run.Click(_button);
		ClickCenter(Control("TextField", _button == "Добавить окно" ? "1200" : "800"));
		Run.Command("type \"\\b\\b\\b\\b" + _length + "\"");
		Run.Command("click 600 500");
		Run.Click("Продолжить");
		Wall wall = scene.roomCreator.GetWalls(GetWallsMode.Walls)[_wall];
		ClickPlan(scene, wall.GetFacePoint(1f, 0));

		GUIManager gui = scene.guiManager;
		bool[] warnings = { gui.onShowBadSizeWindowWarningWindow_window, gui.onShowExistsOneDoorWarningWindow_window, gui.onShowExistsOneDoorWarningWindow_door, gui.onShowBadSizeDoorWarningWindow_door };
		string[] names = { "BadSizeWindow", "ExistsOneDoor_window", "ExistsOneDoor_door", "BadSizeDoor" };
		Assert.Equal(names.Select(n => n == _warning), warnings);
		Assert.Equal(items, scene.roomCreator.items.Count);
		Run.Click("Закрыть");
		Assert.DoesNotContain(true, new[] { gui.onShowBadSizeWindowWarningWindow_window, gui.onShowExistsOneDoorWarningWindow_window, gui.onShowExistsOneDoorWarningWindow_door, gui.onShowBadSizeDoorWarningWindow_door });
	}

	[Theory]
	// Typed in centimetres: too small and too large are taken to the nearest allowed length.
	[InlineData("5", 0.1f)]
	[InlineData("3000", 20f)]
	[InlineData("320", 3.2f)]
	public void AWallLengthIsKeptBetweenTheShortestAndLongestSide(string _typed, float _expected)
	{
		Scene scene = StartPc();
		Run.Click("Размеры");
		Wall wall = scene.roomCreator.GetWalls(GetWallsMode.Walls)[1];

		ClickCenter(Field(wall.wallSize));
		Run.Command("type \"\\b\\b\\b" + _typed + "\\n\"");

		Assert.Equal(_expected, wall.GetWallLength_base(), 3);
		Assert.Equal(_expected, scene.roomCreator.GetWalls(GetWallsMode.Walls)[3].GetWallLength_base(), 3);
	}

	[Theory]
	// The window (1.2 m) on a 2 m wall keeps 10 cm to both ends: from 0.1 to 0.7 m.
	[InlineData("5", 0.1f)]
	[InlineData("150", 0.7f)]
	[InlineData("30", 0.3f)]
	public void AWindowPositionKeepsTheSpaceToTheWallEnds(string _typed, float _expected)
	{
		Scene scene = StartPc();
		Run.Click("Размеры");
		Run.Click("Добавить окно");
		Run.Click("Продолжить");
		Wall wall = scene.roomCreator.GetWalls(GetWallsMode.Walls)[1];
		ClickPlan(scene, wall.GetFacePoint(1f, 0));
		Item window = Assert.Single(wall.windows);
		WindowSize size = scene.roomCreator.GetSizes().OfType<WindowSize>().Single();

		ClickCenter(Field(size));
		Run.Command("type \"\\b\\b\\b" + _typed + "\\n\"");

		Assert.Equal(_expected, window.windowPosition, 3);
		Assert.Equal(Mathf.RoundToInt(_expected * 100).ToString(), Field(size).text);
	}

	[Fact]
	public void FixturesArePlacedByDragSizedColouredAndCleared()
	{
		Scene scene = StartPc();
		Run.Click("Сантехника");
		RoomCreator room = scene.roomCreator;
		Wall back = room.GetWalls(GetWallsMode.Walls)[1];
		Item door = room.items.Single(i => i.roomItem_01.roomItemType == ItemType.Door);
		Color doorColor = door.renderersForChangeColor[0].material.color;

		// The bath's size: 1500 mm long instead of 1700.
		Rect bathLabel = Control("Box", "Ванна").rect;
		ClickCenter(GUIRecorder.lastRepaint.First(r => r.text == "Задать размеры" && r.rect.y > bathLabel.y && Mathf.Abs(r.rect.x - bathLabel.x) < 5));
		ClickCenter(Control("TextField", "1700"));
		Run.Command("type \"\\b\\b\\b\\b1500\"");
		Run.Command("click 600 500");
		ChooseItemColor("Сохранить и закрыть", 7);
		ClickCenter(LastEnabled("Сохранить и закрыть"));
		Assert.False(scene.guiManager.onShowItemSizesWindow);

		Rect bathIcon = scene.inputManager.itemIconRects.Single(i => i.roomItem == room.roomItems[0]).iconRect;
		Vector2 drop = Plan(scene, back.GetFacePoint(1f, 0) + back.wall_tr.right * 0.2f);
		Run.Command("drag " + F(bathIcon.center.x) + " " + F(bathIcon.center.y) + " " + F(drop.x) + " " + F(drop.y));

		Item bath = room.items.Single(i => i.roomItem_01 == room.roomItems[0]);
		Assert.Equal(back, bath.alignWall_01);
		Assert.Equal(1.5f, bath.itemSize.x, 3);
		Assert.Equal(room.roomItemsColors[7], bath.renderersForChangeColor[0].material.color);
		// The colour is the bath's own: the door placed before keeps its colour.
		Assert.Equal(doorColor, door.renderersForChangeColor[0].material.color);
		Assert.Equal(4, bath.miniWalls.Count);
		Assert.Equal(4, room.GetWalls(GetWallsMode.Mini).Count);
		PlayerLoop.Frames(5);
		Assert.Contains(room.floor.tiles, t => t.isTileHidden);

		// Clearing lays the room again: the floor under the bath is whole.
		Run.Click("Удалить всё");
		PlayerLoop.Frames(5);
		Assert.DoesNotContain(room.items, i => i.roomItem_01.roomItemType == ItemType.Bath);
		Assert.Empty(room.GetWalls(GetWallsMode.Mini));
		Assert.Single(room.items, i => i.roomItem_01.roomItemType == ItemType.Door);
		Assert.DoesNotContain(room.floor.tiles, t => t.isTileHidden);
		Run.NoErrors();
	}

	[Fact]
	public void RemovingAllWindowsAndDoorsLaysTheWallsWhole()
	{
		Scene scene = StartPc();
		Run.Click("Размеры");
		Run.Click("Добавить окно");
		Run.Click("Продолжить");
		Wall back = scene.roomCreator.GetWalls(GetWallsMode.Walls)[1];
		ClickPlan(scene, back.GetFacePoint(1f, 0));
		PlayerLoop.Frames(5);
		Assert.Contains(back.tiles, t => t.isTileHidden);

		Run.Click("Удалить все окна");
		PlayerLoop.Frames(5);
		Assert.DoesNotContain(back.tiles, t => t.isTileHidden);
		Run.Click("Удалить все двери");
		PlayerLoop.Frames(5);

		Assert.All(scene.roomCreator.GetWalls(GetWallsMode.Walls), w => Assert.DoesNotContain(w.tiles, t => t.isTileHidden));
		// 10 x 9 tiles on each of the four walls.
		Assert.Equal(360, scene.budgeter.budgetTics.Single(l => l.tic.ticName == "Классика белая").countTiles_withoutReserve);
		Run.NoErrors();
	}

	[Fact]
	public void CameraButtonsZoomRotateAndToggleFullscreen()
	{
		Scene scene = StartPc();
		Camera camera = scene.cameraManager.camera_in;
		Vector3 target = scene.roomCreator.roomCenter + new Vector3(0, scene.roomCreator.wallsHeight / 2, 0);
		float distance = Vector3.Distance(camera.transform.position, target);

		// Zoom out, then in: the first two buttons over the view, then the fullscreen button.
		Rect view = scene.guiManagerOnline.cameraArea_rect;
		Run.Command("click " + F(view.xMin + 17) + " " + F(view.yMin + 23));
		float zoomedOut = Vector3.Distance(camera.transform.position, target);
		Assert.True(zoomedOut > distance);
		Run.Command("click " + F(view.xMin + 50) + " " + F(view.yMin + 23));
		Assert.True(Vector3.Distance(camera.transform.position, target) < zoomedOut);

		// The left edge of the view turns the camera round the room at the same distance.
		float yaw = camera.transform.eulerAngles.y;
		float before = Vector3.Distance(camera.transform.position, target);
		Run.Command("click " + F(view.xMin + 20) + " " + F(view.yMax - 100));
		Assert.True(Mathf.DeltaAngle(yaw, camera.transform.eulerAngles.y) < -1f);
		Assert.Equal(before, Vector3.Distance(camera.transform.position, target), 3);
		Assert.Contains(scene.roomCreator.GetWalls(GetWallsMode.Walls), w => w.isInvisible);

		bool fullscreen = Screen.fullScreen;
		Run.Command("click " + F(view.xMin + 83) + " " + F(view.yMin + 23));
		Run.Click("Да");
		Assert.Equal(!fullscreen, Screen.fullScreen);
		Run.NoErrors();
	}

	static Scene StartPc()
	{
		Scene scene = Run.Start(GUIMode.PC);
		Run.PassLicenceGate();
		// The learning tip lies over the middle of the view; it is switched off.
		Run.Click("отключить подсказки");
		return scene;
	}

	static float[] Lengths(Scene _scene)
	{
		return _scene.roomCreator.GetWalls(GetWallsMode.Walls).Select(w => (float)System.Math.Round(w.GetWallLength_base(), 3)).ToArray();
	}

	static void DrawPoints(params float[] _xy)
	{
		for (int i = 0; i + 1 < _xy.Length; i += 2)
		{
			Run.Command("click " + F(_xy[i]) + " " + F(_xy[i + 1]));
		}
	}

	/// <summary>
	/// The text field drawn for a size label.
	/// </summary>
	static GUIRecord Field(Size _size)
	{
		return GUIRecorder.lastRepaint.Last(r => r.kind.StartsWith("TextField") && r.rect.x == _size.guiSizeRect.x && r.rect.y == _size.guiSizeRect.y);
	}

	static GUIRecord Control(string _kind, string _text)
	{
		GUIRecord record = GUIRecorder.lastRepaint.FirstOrDefault(r => r.kind.StartsWith(_kind) && r.enabled && r.text == _text);
		Assert.True(record != null, _kind + " " + _text + " not drawn in\n" + GUIRecorder.Dump());
		return record;
	}

	static GUIRecord LastEnabled(string _text)
	{
		return GUIRecorder.lastRepaint.Last(r => r.enabled && r.text.Contains(_text));
	}

	/// <summary>
	/// A click on the item's preview, drawn right after the window's last button, opens the colour
	/// choice; the swatch _index of its first row is chosen and the choice closed.
	/// </summary>
	static void ChooseItemColor(string _lastButton, int _index)
	{
		ClickCenter(GUIRecorder.lastRepaint[GUIRecorder.lastRepaint.IndexOf(LastEnabled(_lastButton)) + 1]);
		GUIRecord title = Run.Find("Выберите цвет для предмета");
		Run.Command("click " + F(title.rect.xMin - 120 + 67 + 73 * _index + 29) + " " + F(title.rect.yMax + 34 + 29));
		ClickCenter(LastEnabled("Сохранить и закрыть"));
	}

	static void ClickCenter(GUIRecord _record)
	{
		Run.Command("click " + F(_record.rect.center.x) + " " + F(_record.rect.center.y));
	}

	/// <summary>
	/// Where a point of the floor plan is drawn in the room sizes or fixtures window.
	/// </summary>
	static Vector2 Plan(Scene _scene, Vector3 _world)
	{
		Rect window = _scene.general.currentState == PrinevelState.PlaceRoomItems ? _scene.guiManager.roomItemsWindow_rect : _scene.guiManager.rectRoomSizesWindow;
		Rect area = _scene.guiManagerOnline.cameraArea_rect;
		Vector3 viewport = _scene.cameraManager.camera_in.WorldToViewportPoint(_world);
		return new Vector2(window.xMin + area.xMin + viewport.x * area.width, window.yMin + area.yMin + (1 - viewport.y) * area.height);
	}

	static void ClickPlan(Scene _scene, Vector3 _world)
	{
		Vector2 point = Plan(_scene, _world);
		Run.Command("click " + F(point.x) + " " + F(point.y));
	}

	static string F(float _value)
	{
		return _value.ToString(CultureInfo.InvariantCulture);
	}
}
