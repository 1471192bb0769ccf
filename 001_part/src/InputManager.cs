using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Reads the mouse and touches every frame and keeps what the GUI and the room need from them: the
/// pointer in GUI coordinates, the state of the left button and the list it was pressed over, the
/// tile under the pointer, and where the pointer lies on the floor plan of the room windows. It
/// also starts the drags that begin outside IMGUI controls (a tile from the palette, a fixture from
/// its icon), places drawn room points, windows and doors with a click on the plan, and opens the
/// tile context menu with the right button.
/// </summary>
public class InputManager : MonoBehaviour
{
	public Links links;

	/// <summary>
	/// The pointer with y counted from the top of the screen, as IMGUI counts it.
	/// </summary>
	public Vector2 mousePositionInGUI;
	public bool leftDown;
	public bool leftStay;
	public bool leftUp;
	/// <summary>
	/// The right button was released this frame (the context menu opens on release, so the press
	/// does not land on the menu that opens under the pointer).
	/// </summary>
	public bool rightUp;

	// Set when the left button went down over the list, cleared when it is released.
	public bool leftDown_fileBrowser_directoriesList;
	public bool leftDown_fileBrowser_filesList;
	public bool leftDown_editCollection_table;
	public bool leftDown_editCollection_brandsComboboxList;
	public bool leftDown_editCollection_collectionsComboboxList;
	public bool leftDown_zipsBrowserList;
	public bool leftDown_validateImagesWindow;

	public List<Touch> touches = new List<Touch>();

	/// <summary>
	/// Screen rects of the fixture icons drawn in the last GUI pass.
	/// </summary>
	public List<RoomItemIcon> itemIconRects = new List<RoomItemIcon>();

	/// <summary>
	/// The tile under the pointer in the 3D view (or the wall layout window), null if none.
	/// </summary>
	public Tile hitTile_global;
	public Wall hitWall_global;

	/// <summary>
	/// Where the pointer lies on the floor plane (y = 0) of the top view in the room sizes and
	/// fixtures windows; mouseOnPlan tells whether the pointer is over that view.
	/// </summary>
	public Vector3 mousePositionOnPlan;
	public bool mouseOnPlan;

	/// <summary>
	/// A click closer than this (metres on the plan) to a wall places a window or door on it.
	/// </summary>
	public float maxDistanceToWallForInsert = 0.5f;
	/// <summary>
	/// A click closer than this (pixels) to the first drawn point closes the drawn room.
	/// </summary>
	public float closeRoomDistance_pixels = 15f;

	void Update()
	{
		mousePositionInGUI = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		leftDown = Input.GetMouseButtonDown(0);
		leftStay = Input.GetMouseButton(0);
		leftUp = Input.GetMouseButtonUp(0);
		rightUp = Input.GetMouseButtonUp(1);

		touches.Clear();
		for (int i = 0; i < Input.touchCount; i++)
		{
			touches.Add(Input.GetTouch(i));
		}

		if (leftDown)
		{
			SetLeftDownLists();
		}
		if (!leftStay)
		{
			ClearLeftDownLists();
		}

		// While the context menu or a dialog about the chosen tile is open, that tile stays in
		// hitTile_global: the dialog acts on it when its button is clicked.
		GUIManager gui = links.guiManager;
		if (!(gui.onShowContextMenu || gui.onShowChangeBorderLayoutModeWindow || gui.onShowChangeBorderReplaceModeWindow || gui.onShowChangeBorderWallsCountWindow
			|| gui.onShowChangeRemoveBorderWallsCountWindow || gui.onShowChangeReplaceBorderWallsCountWindow || gui.onShowOverDecorWindow || gui.onShowEstrellaWindow))
		{
			FindHitTile();
		}
		FindMousePositionOnPlan();

		if (links.general.currentState == PrinevelState.MainOnline)
		{
			ProcessMainScreen();
		}
		else if (links.general.currentState == PrinevelState.EditRoomSizes)
		{
			ProcessRoomSizes();
		}
		else if (links.general.currentState == PrinevelState.PlaceRoomItems)
		{
			ProcessRoomItems();
		}
	}

	void SetLeftDownLists()
	{
		GUIManagerOnline online = links.guiManagerOnline;
		GUIManager gui = links.guiManager;
		if (gui.onShowFileBrowser)
		{
			leftDown_fileBrowser_directoriesList = online.fileBrowser_directoriesArea_rect_world.Contains(mousePositionInGUI);
			leftDown_fileBrowser_filesList = online.fileBrowser_filesArea_rect_world.Contains(mousePositionInGUI);
		}
		if (gui.onShowEditCollectionWindow)
		{
			leftDown_editCollection_brandsComboboxList = gui.openedComboboxBrands_editCollection && online.brandsCombobox_editCollectionList_rect.Contains(mousePositionInGUI);
			leftDown_editCollection_collectionsComboboxList = gui.openedComboboxCollections_editCollection && online.collectionsCombobox_editCollectionList_rect.Contains(mousePositionInGUI);
			leftDown_editCollection_table = !leftDown_editCollection_brandsComboboxList && !leftDown_editCollection_collectionsComboboxList && online.editCollectionRowsArea_rect.Contains(mousePositionInGUI);
		}
		if (gui.onShowZipsBrowser)
		{
			leftDown_zipsBrowserList = online.zipsBrowserList_rect.Contains(mousePositionInGUI);
		}
		if (gui.onShowValidateImagesFromWebWindow)
		{
			leftDown_validateImagesWindow = online.validateImagesWindow_rect.Contains(mousePositionInGUI);
		}
	}

	void ClearLeftDownLists()
	{
		leftDown_fileBrowser_directoriesList = false;
		leftDown_fileBrowser_filesList = false;
		leftDown_editCollection_table = false;
		leftDown_editCollection_brandsComboboxList = false;
		leftDown_editCollection_collectionsComboboxList = false;
		leftDown_zipsBrowserList = false;
		leftDown_validateImagesWindow = false;
	}

	/// <summary>
	/// Casts a ray from the camera of the view under the pointer and keeps the tile (or wall) it hits.
	/// </summary>
	void FindHitTile()
	{
		hitTile_global = null;
		hitWall_global = null;
		if (links.general.currentState != PrinevelState.MainOnline)
		{
			return;
		}

		Camera camera;
		Rect area;
		if (links.guiManager.onShowEditWallLayoutWindow)
		{
			camera = links.cameraManager.camera_wall;
			Rect windowRect = links.guiManager.editWallLayoutWindow_rect;
			Rect wallArea = links.guiManager.cameraWallArea_rect;
			area = new Rect(windowRect.xMin + wallArea.xMin, windowRect.yMin + wallArea.yMin, wallArea.width, wallArea.height);
		}
		else
		{
			camera = links.cameraManager.camera_in;
			area = links.guiManager.GetCameraRect();
		}
		if (camera == null || area.width <= 0f || area.height <= 0f || !area.Contains(mousePositionInGUI))
		{
			return;
		}

		// The tiles are looked for first (they lie on the faces of the walls); without a tile under
		// the pointer, the visible wall or floor there is taken.
		Ray ray = camera.ViewportPointToRay(GetViewportPoint(area));
		RaycastHit hit;
		int tilesMask = 1 << LayerMask.NameToLayer("Tile");
		int wallsMask = 1 << LayerMask.NameToLayer("Wall") | 1 << LayerMask.NameToLayer("Floor");
		if (Physics.Raycast(ray, out hit, camera.farClipPlane, tilesMask))
		{
			hitTile_global = hit.collider.GetComponent<Tile>();
		}
		if (hitTile_global != null)
		{
			hitWall_global = hitTile_global.tileWall;
		}
		else if (Physics.Raycast(ray, out hit, camera.farClipPlane, wallsMask))
		{
			hitWall_global = hit.collider.GetComponent<Wall>();
		}
	}

	/// <summary>
	/// The pointer inside _area as a viewport point of the camera drawn there (0..1, y up).
	/// </summary>
	Vector3 GetViewportPoint(Rect _area)
	{
		return new Vector3((mousePositionInGUI.x - _area.xMin) / _area.width, 1f - (mousePositionInGUI.y - _area.yMin) / _area.height, 0f);
	}

	/// <summary>
	/// The room sizes and fixtures windows draw camera_in's top view into cameraArea_rect, inside
	/// their window rect; the pointer's ray is cut with the floor plane.
	/// </summary>
	void FindMousePositionOnPlan()
	{
		mouseOnPlan = false;
		Rect windowRect;
		if (links.general.currentState == PrinevelState.EditRoomSizes)
		{
			windowRect = links.guiManager.rectRoomSizesWindow;
		}
		else if (links.general.currentState == PrinevelState.PlaceRoomItems)
		{
			windowRect = links.guiManager.roomItemsWindow_rect;
		}
		else
		{
			return;
		}
		Rect cameraRect = links.guiManagerOnline.cameraArea_rect;
		Rect area = new Rect(windowRect.xMin + cameraRect.xMin, windowRect.yMin + cameraRect.yMin, cameraRect.width, cameraRect.height);
		Camera camera = links.cameraManager.camera_in;
		if (camera == null || area.width <= 0f || area.height <= 0f || !area.Contains(mousePositionInGUI))
		{
			return;
		}

		Ray ray = camera.ViewportPointToRay(GetViewportPoint(area));
		if (Mathf.Abs(ray.direction.y) < 0.0001f)
		{
			return;
		}
		float distance = -ray.origin.y / ray.direction.y;
		if (distance < 0f)
		{
			return;
		}
		mousePositionOnPlan = ray.origin + ray.direction * distance;
		mouseOnPlan = true;
	}

	/// <summary>
	/// On the main screen: a left press on a palette cell starts dragging its tile (GUIManager.MoveTIC
	/// draws and drops it), a left press outside an open context menu closes it, and a right
	/// release over the view opens the context menu for the tile (or wall) under the pointer.
	/// </summary>
	void ProcessMainScreen()
	{
		GUIManager gui = links.guiManager;

		if (leftDown)
		{
			if (gui.onShowContextMenu)
			{
				bool inMenu = false;
				foreach (Rect rowRect in gui.contextMenuRects)
				{
					if (rowRect.Contains(mousePositionInGUI))
					{
						inMenu = true;
						break;
					}
				}
				if (!inMenu)
				{
					gui.OpenCloseContextMenu(false);
				}
				return;
			}

			if (IsPaletteEnabled())
			{
				foreach (TicCell ticCell in gui.ticCellsPalette_all)
				{
					if (!ticCell.isTicCellHidden && ticCell.ticCellRect.Contains(mousePositionInGUI) && !ticCell.ticCellRotateRect.Contains(mousePositionInGUI))
					{
						links.layouter.movedTic = ticCell.tic;
						break;
					}
				}
			}
		}

		if (rightUp && !gui.onShowContextMenu && !TileInCollection.Exists(links.layouter.movedTic) && (!links.guiManagerOnline.anyDialogOpened || gui.onShowEditWallLayoutWindow) && hitWall_global != null)
		{
			links.layouter.selectedTile = hitTile_global;
			links.layouter.selectedWall = hitWall_global;
			gui.tileContextMenu = hitTile_global;
			gui.contextMenuGuiPoint = mousePositionInGUI;
			gui.OpenCloseContextMenu(true);
		}
	}

	/// <summary>
	/// The palette takes drags under the same conditions it is drawn enabled in
	/// GUIManagerOnline.ShowLeftPanel_Palette: no dialog over it, no open drop-down, and on PC an
	/// activated copy.
	/// </summary>
	bool IsPaletteEnabled()
	{
		GUIManager gui = links.guiManager;
		if (links.guiManagerOnline.anyDialogOpened && !gui.onShowEditWallLayoutWindow)
		{
			return false;
		}
		if (gui.openedComboboxBrands_palette || gui.openedComboboxCollections_palette)
		{
			return false;
		}
		if (gui.guiMode == GUIMode.PC && links.activator.activationStatus == ActivationStatus.NotActivated)
		{
			return false;
		}
		return links.guiManagerOnline.palette_rect.Contains(mousePositionInGUI);
	}

	/// <summary>
	/// In the room sizes window a left press on the plan places a drawn room point (a press near the
	/// first point closes a drawn bathroom), or inserts the window or door being added into the
	/// nearest wall.
	/// </summary>
	void ProcessRoomSizes()
	{
		GUIManager gui = links.guiManager;
		if (!leftDown || !mouseOnPlan || IsRoomSizesInputBlocked())
		{
			return;
		}

		if (gui.onAddWindow || gui.onAddDoor)
		{
			InsertItemIntoNearestWall(gui.onAddWindow);
			return;
		}

		if (gui.onDrawRoom && !links.roomCreator.roomCreated)
		{
			List<Point> points = links.roomCreator.roomPoints;
			if (links.roomCreator.roomMode == RoomMode.Bathroom && points.Count > 3)
			{
				Vector3 firstOnScreen = links.cameraManager.camera_in.WorldToViewportPoint(points[0].transform.position);
				Rect windowRect = gui.rectRoomSizesWindow;
				Rect cameraRect = links.guiManagerOnline.cameraArea_rect;
				Vector2 firstInGUI = new Vector2(windowRect.xMin + cameraRect.xMin + firstOnScreen.x * cameraRect.width, windowRect.yMin + cameraRect.yMin + (1f - firstOnScreen.y) * cameraRect.height);
				if (Vector2.Distance(firstInGUI, mousePositionInGUI) < closeRoomDistance_pixels)
				{
					// A closing wall that crosses the outline opens the self-intersection warning.
					links.roomCreator.CloseWall(true);
					links.general.UpdateSizes();
					return;
				}
			}
			links.roomCreator.CreatePoint(new Vector3(mousePositionOnPlan.x, 0f, mousePositionOnPlan.z), string.Empty);
			links.general.UpdateSizes();
		}
	}

	/// <summary>
	/// Presses over the size fields, the zoom buttons or an open dialog belong to the GUI.
	/// </summary>
	bool IsRoomSizesInputBlocked()
	{
		GUIManager gui = links.guiManager;
		if (gui.onShowItemSizesWindow || gui.onShowWaitWindow || gui.onShowRoomSelfIntersectWarningWindow || gui.onShowHollowSizesWindow
			|| gui.onShowBadSizeWindowWarningWindow_window || gui.onShowExistsOneWindowWarningWindow_window || gui.onShowExistsOneDoorWarningWindow_window
			|| gui.onShowBadSizeDoorWarningWindow_door || gui.onShowExistsOneWindowWarningWindow_door || gui.onShowExistsOneDoorWarningWindow_door)
		{
			return true;
		}
		if (gui.rectDrawRoomZoomPanel.Contains(mousePositionInGUI))
		{
			return true;
		}
		foreach (Size size in links.roomCreator.GetSizes())
		{
			if (size != null && size.guiSizeRect.Contains(mousePositionInGUI))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Inserts a window (roomItems[9]) or a door (roomItems[10]) with the catalogue's sizes into the
	/// side wall nearest to the click, centred on the click along the wall.
	/// </summary>
	void InsertItemIntoNearestWall(bool _window)
	{
		Wall nearestWall = null;
		float nearestDistance = maxDistanceToWallForInsert;
		float nearestPosition = 0f;
		foreach (Wall wall in links.roomCreator.GetWalls(GetWallsMode.Walls))
		{
			Transform wall_tr = wall.transform;
			Vector3 local = mousePositionOnPlan - wall_tr.position;
			local.y = 0f;
			Vector3 forward = new Vector3(wall_tr.forward.x, 0f, wall_tr.forward.z).normalized;
			float along = Vector3.Dot(local, forward);
			float across = Mathf.Abs(Vector3.Dot(local, new Vector3(wall_tr.right.x, 0f, wall_tr.right.z).normalized));
			if (along < 0f || along > wall.GetWallLength_base())
			{
				continue;
			}
			if (across < nearestDistance)
			{
				nearestDistance = across;
				nearestWall = wall;
				nearestPosition = along;
			}
		}
		if (nearestWall == null)
		{
			return;
		}

		RoomItem roomItem = links.roomCreator.roomItems[_window ? 9 : 10];
		float width = roomItem.roomItemSize[0];
		float height = roomItem.roomItemSize[1];
		float position = Mathf.Clamp(nearestPosition - width / 2f, 0f, Mathf.Max(0f, nearestWall.GetWallLength_base() - width));

		// A wall takes one window or one door; a refused one opens the room sizes window's warning.
		GUIManager gui = links.guiManager;
		links.general.SetNeedResetLayout(true, true);
		if (_window)
		{
			if (nearestWall.windows.Count > 0)
			{
				gui.onShowExistsOneWindowWarningWindow_window = true;
			}
			else if (nearestWall.doors.Count > 0)
			{
				gui.onShowExistsOneDoorWarningWindow_window = true;
			}
			else if (links.roomCreator.InsertWindow(nearestWall, position, roomItem.roomItemSize[3], new Vector2(width, height)) == null)
			{
				gui.onShowBadSizeWindowWarningWindow_window = true;
			}
			gui.CancelAddWindow();
		}
		else
		{
			if (nearestWall.doors.Count > 0)
			{
				gui.onShowExistsOneDoorWarningWindow_door = true;
			}
			else if (nearestWall.windows.Count > 0)
			{
				gui.onShowExistsOneWindowWarningWindow_door = true;
			}
			else if (links.roomCreator.InsertDoor(nearestWall, position, new Vector2(width, height), false) == null)
			{
				gui.onShowBadSizeDoorWarningWindow_door = true;
			}
			gui.CancelAddDoor();
		}
		links.roomCreator.UpdateRoom();
		links.general.OnUpdateRoom();
	}

	/// <summary>
	/// In the fixtures window a left press on a fixture's icon creates that fixture; its icon follows
	/// the pointer (GUIManager.MoveItemIcon) until the button is released over the plan, where the
	/// fixture is stood against the nearest wall.
	/// </summary>
	void ProcessRoomItems()
	{
		GUIManager gui = links.guiManager;
		if (gui.onShowItemSizesWindow || gui.onShowWaitWindow)
		{
			return;
		}
		Item movedItem = links.roomCreator.selectedItem;
		if (movedItem && movedItem.alignWall_01 == null)
		{
			if (leftUp && mouseOnPlan)
			{
				links.general.SetNeedResetLayout(true, true);
				links.roomCreator.PlaceItem(movedItem, mousePositionOnPlan);
				links.general.OnUpdateRoom();
			}
			return;
		}
		if (!leftDown)
		{
			return;
		}
		foreach (RoomItemIcon icon in itemIconRects)
		{
			if (icon.iconRect.Contains(mousePositionInGUI) && gui.roomItemsGroup_rect.Contains(mousePositionInGUI))
			{
				links.roomCreator.selectedItem = links.roomCreator.CreateItem(icon.roomItem);
				break;
			}
		}
	}
}
