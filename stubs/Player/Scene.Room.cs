// Stand-in for the scene's inspector values of RoomCreator and CameraManager: what the scene file
// would hold for them (the layer names, the standard rooms, the fixtures catalogue with its
// models and icons, the item colours, the cameras and their layer masks).
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public partial class Scene
{
	partial void FillRoom()
	{
		// The project's layers, after the engine's built-in ones.
		string[] roomLayers = new string[] { "Wall", "Floor", "Tile", "Door", "Item", "InvisibleWall", "InvisibleTile", "InvisibleDoor", "InvisibleItem" };
		for (int i = 0; i < roomLayers.Length; i++)
		{
			// Unity has no writable list of layer names: it takes them from the project's Tags and
			// Layers settings, where user layers start at index 8 after the built-in ones. This
			// stub reads them from this array instead, so "Wall" becomes layer 8 and
			// "InvisibleItem" layer 16.
			LayerMask.layerNames[8 + i] = roomLayers[i];
		}

		// Room: heights and thicknesses in metres.
		roomCreator.wallsHeight = 2.7f;
		roomCreator.wallsWidth = 0.12f;
		roomCreator.wallsWidth_slim = 0.02f;
		roomCreator.floorThickness = 0.05f;
		roomCreator.maxLengthOfSide = 20f;
		roomCreator.minLengthOfSide = 0.1f;
		roomCreator.minWindowSpace = 0.1f;
		roomCreator.allowAlignPointToPoint = true;
		roomCreator.alignPointDistance = 0.15f;
		roomCreator.hollowSize = new string[] { "600", "300", "0" };
		roomCreator.wallMaterial = new Material(Shader.Find("Standard"));
		roomCreator.itemMaterial = new Material(Shader.Find("Standard"));

		FillStandartRooms();
		FillRoomItems();

		roomCreator.roomItemsColors = new List<Color>
		{
			Color.white, new Color(0.95f, 0.93f, 0.88f), new Color(0.8f, 0.8f, 0.8f), new Color(0.5f, 0.5f, 0.5f), new Color(0.2f, 0.2f, 0.2f),
			new Color(0.55f, 0.4f, 0.3f), new Color(0.75f, 0.6f, 0.45f), new Color(0.3f, 0.45f, 0.65f), new Color(0.4f, 0.6f, 0.4f), new Color(0.85f, 0.75f, 0.5f),
			new Color(0.7f, 0.3f, 0.3f), Color.black
		};
		roomCreator.roomItemsColorIcons = new List<Texture2D>();
		foreach (Color color in roomCreator.roomItemsColors)
		{
			roomCreator.roomItemsColorIcons.Add(Blank(58, 58));
		}

		roomCreator.changedRoomItem = roomCreator.roomItems[0];
		roomCreator.previewedItem = CreateItemModel("PreviewItem", new Vector3(1.7f, 0.6f, 0.75f), null);

		FillCameras();
	}

	/// <summary>
	/// Ten standard rooms (index 9 is the fallback the code builds); corners on the floor in
	/// metres, clockwise seen from above, the door in the bottom wall.
	/// </summary>
	void FillStandartRooms()
	{
		roomCreator.standartRooms = new List<StandartRoom>
		{
			RectangleRoom(0, 1.5f, 1.7f),
			RectangleRoom(1, 1.7f, 2.0f),
			RectangleRoom(2, 2.0f, 2.5f),
			RectangleRoom(3, 2.5f, 2.0f),
			RectangleRoom(4, 3.0f, 2.5f),
			RectangleRoom(5, 1.2f, 1.6f),
			MakeRoom(6, 5, 0, 0, 0, 2.5f, 2.5f, 2.5f, 2.5f, 1.2f, 1.5f, 1.2f, 1.5f, 0),
			RectangleRoom(7, 2.0f, 3.0f),
			MakeRoom(8, 5, 0, 0, 0, 1.2f, 1.0f, 1.2f, 1.0f, 2.5f, 2.5f, 2.5f, 2.5f, 0),
			RectangleRoom(9, 2.0f, 2.0f)
		};
		roomCreator.selectedStandartRoom = 9;
	}

	static StandartRoom RectangleRoom(int _index, float _width, float _depth)
	{
		return MakeRoom(_index, 3, 0, 0, 0, _depth, _width, _depth, _width, 0);
	}

	/// <summary>
	/// A room from x, z pairs; _doorWallIndex is the wall from point i to point i + 1.
	/// </summary>
	static StandartRoom MakeRoom(int _index, int _doorWallIndex, params float[] _xz)
	{
		StandartRoom room = new StandartRoom();
		room.roomIndex = _index;
		room.roomDisplayIndex = _index;
		room.enabled = true;
		room.doorWallIndex = _doorWallIndex;
		room.startFloorLayoutPoint = 0;
		for (int i = 0; i + 1 < _xz.Length; i += 2)
		{
			room.points.Add(new Vector3(_xz[i], 0, _xz[i + 1]));
		}
		return room;
	}

	/// <summary>
	/// The fixtures catalogue at the indexes the fixtures window reads (9 the window, 10 the door,
	/// 0 the bath, up to 37). Sizes: length, height, width, height above the floor (metres).
	/// </summary>
	void FillRoomItems()
	{
		List<RoomItem> items = new List<RoomItem>();
		items.Add(CatalogueItem(ItemType.Bath, ItemAlighMode.Standart, "Bath_standart_standart", 1.7f, 0.6f, 0.75f, 0));
		items.Add(CatalogueItem(ItemType.Shower, ItemAlighMode.Standart, "Shower_cabin_standart", 0.9f, 2.1f, 0.9f, 0));
		items.Add(CatalogueItem(ItemType.Shower, ItemAlighMode.Corner, "Shower_corner_glassAndPallet_01", 0.9f, 2.0f, 0.9f, 0));
		items.Add(CatalogueItem(ItemType.Toilet, ItemAlighMode.Standart, "Toilet_standart", 0.38f, 0.8f, 0.65f, 0));
		items.Add(CatalogueItem(ItemType.Toilet, ItemAlighMode.Standart, "Toilet_hiddenTank", 0.38f, 0.4f, 0.55f, 0));
		items.Add(CatalogueItem(ItemType.Sink, ItemAlighMode.Standart, "Sink_withStandAndMirror", 0.6f, 0.85f, 0.45f, 0));
		items.Add(CatalogueItem(ItemType.Bath, ItemAlighMode.Corner, "Bath_corner_halfCircle", 1.5f, 0.6f, 1.5f, 0));
		items.Add(CatalogueItem(ItemType.Washing, ItemAlighMode.Standart, "Washing_standart", 0.6f, 0.85f, 0.6f, 0));
		items.Add(CatalogueItem(ItemType.Towel, ItemAlighMode.Standart, "Towel_coil", 0.5f, 0.6f, 0.1f, 0.9f));
		items.Add(CatalogueItem(ItemType.Window, ItemAlighMode.Standart, "Window", 1.2f, 1.4f, 0.1f, 0.9f));
		items.Add(CatalogueItem(ItemType.Door, ItemAlighMode.Standart, "Door", 0.8f, 2.0f, 0.1f, 0));
		items.Add(CatalogueItem(ItemType.HorizontalBox, ItemAlighMode.Standart, "HorizontalBox", 1.0f, 0.3f, 0.3f, 0));
		items.Add(CatalogueItem(ItemType.Sink, ItemAlighMode.Standart, "Sink_separate", 0.5f, 0.2f, 0.4f, 0.8f));
		items.Add(CatalogueItem(ItemType.Sink, ItemAlighMode.Standart, "Sink_withWorktop", 1.0f, 0.85f, 0.5f, 0));
		items.Add(CatalogueItem(ItemType.Sink, ItemAlighMode.Standart, "Sink_withPedestal", 0.55f, 0.85f, 0.45f, 0));
		items.Add(CatalogueItem(ItemType.Sink, ItemAlighMode.Standart, "Sink_standart", 0.5f, 0.2f, 0.4f, 0.8f));
		items.Add(CatalogueItem(ItemType.Toilet, ItemAlighMode.Corner, "Toilet_corner", 0.45f, 0.8f, 0.65f, 0));
		items.Add(CatalogueItem(ItemType.Toilet, ItemAlighMode.Standart, "Toilet_hanging", 0.36f, 0.4f, 0.55f, 0.4f));
		items.Add(CatalogueItem(ItemType.Bath, ItemAlighMode.Standart, "Bath_onLegs", 1.7f, 0.65f, 0.75f, 0));
		items.Add(CatalogueItem(ItemType.Bath, ItemAlighMode.Standart, "Bath_round", 1.6f, 0.6f, 1.6f, 0));
		items.Add(CatalogueItem(ItemType.Bath, ItemAlighMode.Corner, "Bath_corner_roundWithCorner", 1.5f, 0.6f, 1.5f, 0));
		items.Add(CatalogueItem(ItemType.Shower, ItemAlighMode.Corner, "Shower_glassFence_01", 0.9f, 2.0f, 0.9f, 0));
		items.Add(CatalogueItem(ItemType.Shower, ItemAlighMode.Corner, "Shower_glassFence_02", 1.0f, 2.0f, 0.8f, 0));
		items.Add(CatalogueItem(ItemType.Shower, ItemAlighMode.Standart, "Shower_box", 1.0f, 2.2f, 0.8f, 0));
		items.Add(CatalogueItem(ItemType.Shower, ItemAlighMode.Standart, "Shower_glassFence", 0.9f, 2.0f, 0.9f, 0));
		items.Add(CatalogueItem(ItemType.Shower, ItemAlighMode.Standart, "Shower_inNiche", 0.9f, 2.0f, 0.9f, 0));
		items.Add(CatalogueItem(ItemType.Shower, ItemAlighMode.Standart, "Shower_pallet", 0.9f, 0.15f, 0.9f, 0));
		items.Add(CatalogueItem(ItemType.Shower, ItemAlighMode.Standart, "Shower_cabin_02", 1.0f, 2.2f, 1.0f, 0));
		items.Add(CatalogueItem(ItemType.Towel, ItemAlighMode.Standart, "Towel_ladder", 0.5f, 0.8f, 0.1f, 0.6f));
		items.Add(CatalogueItem(ItemType.Other, ItemAlighMode.Standart, "Cabinet", 0.6f, 1.8f, 0.4f, 0));
		items.Add(CatalogueItem(ItemType.Other, ItemAlighMode.Standart, "Cabinet_tall", 0.4f, 1.8f, 0.35f, 0));
		items.Add(CatalogueItem(ItemType.Other, ItemAlighMode.Standart, "Cabinet_hanging", 0.6f, 0.7f, 0.3f, 1.4f));
		items.Add(CatalogueItem(ItemType.Other, ItemAlighMode.Standart, "Radiator", 0.8f, 0.5f, 0.1f, 0.2f));
		items.Add(CatalogueItem(ItemType.Shower, ItemAlighMode.Standart, "Shower_rack", 0.3f, 2.0f, 0.15f, 0));
		items.Add(CatalogueItem(ItemType.Stand, ItemAlighMode.Standart, "Stand", 0.6f, 0.8f, 0.45f, 0));
		items.Add(CatalogueItem(ItemType.Toilet, ItemAlighMode.Standart, "Toilet_urinal", 0.4f, 0.6f, 0.35f, 0.5f));
		items.Add(CatalogueItem(ItemType.Other, ItemAlighMode.Standart, "Boiler", 0.45f, 0.8f, 0.45f, 1.2f));
		items.Add(CatalogueItem(ItemType.Mirror, ItemAlighMode.Standart, "Mirror", 0.6f, 0.8f, 0.03f, 1.1f));

		// Baths and boxes carry tiles: their faces may be tiled, and the wall behind and the
		// floor under them too.
		foreach (RoomItem item in items)
		{
			if (item.roomItemType == ItemType.Bath || item.roomItemType == ItemType.HorizontalBox)
			{
				item.allowLayoutOptions = true;
				item.allowLayoutOnThisRoomItem = true;
				item.allowLayoutForItem = true;
				item.allowLayoutBehindItem = true;
				item.allowLayoutUnderItem = false;
			}
			// Items hung on the wall have a height above the floor.
			if (item.roomItemSize.w > 0 || item.roomItemType == ItemType.HorizontalBox)
			{
				item.allowOverHeight = true;
			}
		}
		// The window: its sill height can go up to the ceiling; the door: its height can reach the
		// ceiling (an arch) and it has no thickness of its own.
		items[9].allowOverHeightToCeilButton = true;
		items[10].allowHeightToCeilButton = true;
		items[10].disableThickness = true;
		items[9].disableThickness = true;

		roomCreator.roomItems = items;
	}

	RoomItem CatalogueItem(ItemType _type, ItemAlighMode _alignMode, string _bundleName, float _length, float _height, float _width, float _overHeight)
	{
		RoomItem item = new RoomItem();
		item.roomItemType = _type;
		item.roomItemAlignMode = _alignMode;
		item.assetBundleName = _bundleName;
		item.roomItemSize = new Vector4(_length, _height, _width, _overHeight);
		item.roomItemDefaultSize = item.roomItemSize;
		item.roomItemEnteredSize = new string[] { Millimetres(_length), Millimetres(_height), Millimetres(_width), Millimetres(_overHeight) };
		item.guiIcon_01 = Blank(130, 75);
		item.model = CreateItemModel("Model_" + _bundleName, new Vector3(_length, _height, _width), item);
		return item;
	}

	static string Millimetres(float _metres)
	{
		return Mathf.RoundToInt(_metres * 1000).ToString();
	}

	/// <summary>
	/// A catalogue model: a box of the item's size with an Item whose renderer takes the colour
	/// chosen in the colour window. Kept inactive under the misc root.
	/// </summary>
	GameObject CreateItemModel(string _name, Vector3 _size, RoomItem _roomItem)
	{
		GameObject model = new GameObject(_name);
		model.transform.parent = links.miscRoot;
		model.AddComponent<MeshFilter>().mesh = RoomCreator.CreateBoxMesh(Vector3.zero, new Vector3(_size.z, _size.y, _size.x));
		MeshRenderer modelRenderer = model.AddComponent<MeshRenderer>();
		modelRenderer.material = new Material(Shader.Find("Standard"));
		BoxCollider modelCollider = model.AddComponent<BoxCollider>();
		modelCollider.center = new Vector3(_size.z / 2, _size.y / 2, _size.x / 2);
		modelCollider.size = new Vector3(_size.z, _size.y, _size.x);

		Item item = model.AddComponent<Item>();
		item.links = links;
		item.roomItem_01 = _roomItem;
		item.itemSize = _size;
		item.itemSize_half = _size / 2;
		item.renderersForChangeColor.Add(modelRenderer);

		model.SetActive(false);
		return model;
	}

	/// <summary>
	/// The cameras the CameraManager drives and the layers each view shows.
	/// </summary>
	void FillCameras()
	{
		cameraManager.camera_in = CreateCamera("Camera_in", false);
		cameraManager.camera_in.fieldOfView = 60;
		cameraManager.camera_in.orthographicSize = 3;
		cameraManager.camera_in.transform.position = new Vector3(1, 50, 1);
		cameraManager.camera_in.transform.eulerAngles = new Vector3(90, 0, 0);
		cameraManager.postEffect_ssao = cameraManager.camera_in.gameObject.AddComponent<ScreenSpaceAmbientOcclusion>();
		cameraManager.postEffect_motionBlur = cameraManager.camera_in.gameObject.AddComponent<MotionBlur>();

		cameraManager.camera_wall = CreateCamera("Camera_wall", true);
		cameraManager.camera_wall.orthographicSize = 1.5f;
		cameraManager.camera_gui = CreateCamera("Camera_gui", true);
		cameraManager.camera_gui.cullingMask = LayerMask.GetMask("UI");
		cameraManager.camera_previewItem = CreateCamera("Camera_previewItem", false);
		cameraManager.camera_previewItem.fieldOfView = 40;
		cameraManager.camera_previewItem.transform.position = new Vector3(-100, 1.5f, -103);
		cameraManager.camera_previewItem.cullingMask = LayerMask.GetMask("Item");
		cameraManager.camera_items = CreateCamera("Camera_items", false);
		cameraManager.camera_items.cullingMask = LayerMask.GetMask("Item", "Door");

		cameraManager.layerMask_forCamera_editRoomSizes = LayerMask.GetMask("Default", "Wall", "Floor", "Door", "Item");
		cameraManager.layerMask_forCamera_placeRoomItems = LayerMask.GetMask("Default", "Wall", "Floor", "Door", "Item");
		cameraManager.layerMask_forCamera_panoram = LayerMask.GetMask("Wall", "Floor", "Tile", "Door", "Item");
		cameraManager.layerMask_forCamera_export = LayerMask.GetMask("Wall", "Floor", "Tile", "Door", "Item", "InvisibleWall", "InvisibleTile", "InvisibleDoor", "InvisibleItem");
		cameraManager.camera_in.cullingMask = cameraManager.layerMask_forCamera_editRoomSizes;
	}

	Camera CreateCamera(string _name, bool _orthographic)
	{
		GameObject cameraObject = new GameObject(_name);
		cameraObject.transform.parent = links.miscRoot;
		Camera camera = cameraObject.AddComponent<Camera>();
		camera.orthographic = _orthographic;
		camera.nearClipPlane = 0.05f;
		camera.farClipPlane = 200f;
		return camera;
	}
}
