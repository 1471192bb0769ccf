using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The application controller: the start-up sequence, the state machine of the screens
/// (PrinevelState), the selected collection and its palette, the standard room, the measurement
/// system and the per-frame upkeep (budget, statistics, idle time, fps).
/// </summary>
public class General : MonoBehaviour
{
	public Links links;

	public PrinevelState currentState;

	// Версии сборки. Все выключены: проверка активации работает всегда.
	public bool version_demo = false;
	public bool version_vkz = false;
	public bool version_dalrodor = false;
	public string dalrodor_password = string.Empty;
	public string currentVersion = string.Empty;

	// Мобильная версия: Pro-версия и лимит добавляемых плиток.
	public ActivationState activationState_mobile = ActivationState.None;
	public int additionTilesLimit_current = 0;
	public int additionTilesLimit_total = 0;
	public int countAdditionTilesForApplyBase = 0;
	public bool shopDisabled = false;
	public bool applicationBlocked = false;

	// Окружение.
	public bool isWebGL = false;
	public bool isOldGraphic = false;
	public float fps = 0f;
	public float lastAnyKeyDownTime = 0f;

	public static string directorySeparator = Path.DirectorySeparatorChar.ToString();
	public static MeasurementSystem measurementSystem = MeasurementSystem.Metric;
	public static bool onStopLoadImagesFromWeb = false;

	public MoneyUnits currentUnits_money = MoneyUnits.Rub;

	// Палитра произвольного цвета швов (читается по пикселям) и выбранный цвет.
	public Texture2D colorPicker_01;
	public Color32 intervalsCustomColor = Color.white;

	// Фотокамера редактора коллекций.
	public WebCamTexture webcamtexture;
	public Texture2D photo;

	public TextAsset changelog_ru;
	public TextAsset changelog_en;

	// After this many seconds without input the statistics delay timer starts (it then counts the
	// idle time, including these first seconds).
	public float delayTimerIdleTime = 240f;

	// Set by SetNeedResetLayout; the auto layout starts at the next Update (after the room changes
	// of this frame), unless the request is withdrawn before.
	private bool needResetLayout = false;
	private bool needResetLayoutFull = false;

	private float fps_intervalTime = 0f;
	private int fps_intervalFrames = 0;
	private float fps_updateInterval = 0.5f;
	private Vector3 lastMousePosition;

	#region Unity messages

	void Start()
	{
		print("General.Start");

		directorySeparator = Path.DirectorySeparatorChar.ToString();
		isWebGL = Application.platform == RuntimePlatform.WebGLPlayer;

		links.parser.contentFolderUri = Application.dataPath + directorySeparator;
		// Default folders inside the data folder; the file browser changes saves and prints later.
		links.parser.statisticsFileUri = links.parser.contentFolderUri + "Разное" + directorySeparator + "statistics.xml";
		links.parser.printsFolderUri = links.parser.contentFolderUri + "Дизайн-проекты" + directorySeparator;
		links.saver.savesFolderUri = links.parser.contentFolderUri + "Сохранения" + directorySeparator;

		lastAnyKeyDownTime = Time.realtimeSinceStartup;
		lastMousePosition = Input.mousePosition;

		links.exporter.ProcessStart();

		StartCoroutine(LaunchApplication());
	}

	void Update()
	{
		UpdateFPS();
		CheckUserActivity();
		UpdateWebcam();
		CheckNeedResetLayout();
	}

	void LateUpdate()
	{
		links.budgeter.ProcessLateUpdate();
		// The statistics are read with the tile base during the start (their collections come from
		// it), so they are counted and saved from the main screen on.
		if (currentState != PrinevelState.Back)
		{
			links.statisticsManager.ProcessLateUpdate();
		}
	}

	#endregion

	#region Start-up

	/// <summary>
	/// Settings, licence, tile base, room, then the main screen. The wait window stays open until
	/// the main screen is reached.
	/// </summary>
	IEnumerator LaunchApplication()
	{
		GUIMode guiMode = links.guiManager.guiMode;

		links.parser.finishParsing = false;
		links.guiManager.OpenWaitWindow(Translator.GetString("Идёт загрузка базы плиток"));
		yield return null;

		// Настройки.
		if (guiMode == GUIMode.Online)
		{
			links.settingsManager.SetDefaultSettings();
			yield return StartCoroutine(links.settingsManager.LoadOnlineConfig());
			// The config swaps the style set, so the cached font sizes are taken again.
			links.guiManagerOnline.ProcessStart();

			if (links.settingsManager.isQuavirixVersion)
			{
				links.settingsManager.CheckQuavirixStore();
			}
			links.parser.allowOnlineFakeBase = links.settingsManager.allowLoadFakeOnlineBase;

			yield return StartCoroutine(links.requester.LoadAllowedDomains());

			if (links.settingsManager.allowRequestStoreContacts)
			{
				yield return StartCoroutine(links.requester.GetStoreContacts());
			}
			yield return StartCoroutine(links.requester.GetUserLocation());
			if (links.settingsManager.allowRequestMinimumCostOrder)
			{
				yield return StartCoroutine(links.requester.GetMinimumCostOrder());
			}
		}
		else
		{
			links.settingsManager.CheckSettings();
		}

		if (guiMode == GUIMode.Terminal && links.settingsManager.forceFullscreen)
		{
			SetFullscreen(true);
		}

		// Активация.
		if (guiMode == GUIMode.PC || guiMode == GUIMode.Terminal)
		{
			yield return StartCoroutine(links.activator.CheckActivation(true));
		}

		// База плиток.
		links.guiManager.OpenWaitWindow(Translator.GetString("Идёт загрузка базы плиток"));
		Collection startCollection = null;
		if (guiMode == GUIMode.Online)
		{
			yield return StartCoroutine(links.requester.GetStartCollection());
			yield return StartCoroutine(links.requester.GetListOfBrands());

			Brand startBrand = links.parser.GetBrandByName(links.parser.startBrand, links.parser.brands);
			if (startBrand == null && links.parser.brands.Count > 0) startBrand = links.parser.brands[0];
			if (startBrand != null)
			{
				yield return StartCoroutine(links.requester.GetListOfCollectionsInBrand(startBrand.brandName));
				startCollection = GetStartCollection(startBrand.collections);
			}
		}
		else
		{
			yield return StartCoroutine(links.parser.LoadLocalBase());
			startCollection = GetStartCollection(Parser.GetAllCollectionsForBrands(links.parser.brands));
		}

		if (startCollection != null)
		{
			yield return StartCoroutine(ChangeCollectionWrapper_Online(startCollection, true, true, false));
		}
		SetTicCellsPalette_selectedCollection();
		SetTicCellsPalette_searchedExtraCollections();

		if (guiMode == GUIMode.Terminal && links.settingsManager.allowSaveStatistics)
		{
			links.statisticsManager.LoadStatistics();
		}

		// Комната.
		if (links.roomCreator.roomMode == RoomMode.None)
		{
			links.roomCreator.roomMode = RoomMode.Bathroom;
		}
		ChangeStandartRoom(true);

		// Главный экран.
		ChangeState(PrinevelState.MainOnline);
		links.guiManagerOnline.SetRectCameraForMainState();
		links.cameraManager.UpdateCameraView(true);

		if (links.settingsManager.allowLearntips)
		{
			links.guiManager.ChangeCurrentLearntip(Learntip.FirstMoveTile);
		}

		// The changelog opens once on the first start of a new version (not on the very first run).
		string lastVersion = PlayerPrefs.GetString("lastVersion", string.Empty);
		if (lastVersion != string.Empty && lastVersion != currentVersion)
		{
			links.guiManager.OpenCloseChangelogWindow(true);
		}
		PlayerPrefs.SetString("lastVersion", currentVersion);

		links.parser.finishParsing = true;
		links.guiManager.CloseWaitWindow();
		lastAnyKeyDownTime = Time.realtimeSinceStartup;
		print("General: start finished");
	}

	/// <summary>
	/// The start collection named by the parser (startBrand/startCollection), otherwise the first
	/// collection that is not a dummy.
	/// </summary>
	Collection GetStartCollection(List<Collection> _collections)
	{
		Collection collection = links.parser.GetCollectionByNameAndBrand(links.parser.startCollection, links.parser.startBrand, _collections);
		if (collection != null) return collection;

		foreach (Collection c in _collections)
		{
			if (!c.isDummyCollection) return c;
		}
		return null;
	}

	/// <summary>
	/// First-run defaults: runs when settings.txt is absent, and on every Online start once the
	/// config is read. An English interface starts imperial, so the user is asked which system to
	/// use.
	/// </summary>
	public void FirstLaunch()
	{
		print("FirstLaunch");
		if (Translator.language == Language.En)
		{
			links.guiManager.onShowSelectMeasurementSystemWindow = true;
		}
	}

	/// <summary>
	/// Old graphics (legacy tile material, no effects) for WebGL builds.
	/// </summary>
	public void CheckOldGraphic()
	{
		if (isWebGL)
		{
			links.graphicsSettingsManager.SetOldGraphic();
		}
	}

	#endregion

	#region State

	public void ChangeState(PrinevelState _state)
	{
		print("ChangeState: " + currentState + " -> " + _state);
		currentState = _state;

		// The dimension labels show only while editing sizes.
		UpdateSizes();
	}

	#endregion

	#region Per frame

	void UpdateFPS()
	{
		fps_intervalTime += Time.deltaTime;
		fps_intervalFrames++;
		if (fps_intervalTime >= fps_updateInterval)
		{
			fps = fps_intervalFrames / fps_intervalTime;
			fps_intervalTime = 0f;
			fps_intervalFrames = 0;
		}
	}

	/// <summary>
	/// Any key, button, wheel or mouse move counts as activity: it stamps lastAnyKeyDownTime and
	/// stops the statistics delay timer. After delayTimerIdleTime seconds without activity the
	/// delay timer starts.
	/// </summary>
	void CheckUserActivity()
	{
		Vector3 mousePosition = Input.mousePosition;
		bool activity = Input.anyKeyDown || Input.GetMouseButton(0) || Input.GetMouseButton(1) ||
			Input.GetAxis("Mouse ScrollWheel") != 0f || mousePosition != lastMousePosition;
		lastMousePosition = mousePosition;

		if (activity)
		{
			lastAnyKeyDownTime = Time.realtimeSinceStartup;
			if (links.statisticsManager.onDelayTimer)
			{
				links.statisticsManager.TurnDelayTimer(false);
			}
		}
		else if (!links.statisticsManager.onDelayTimer && Time.realtimeSinceStartup - lastAnyKeyDownTime > delayTimerIdleTime)
		{
			links.statisticsManager.TurnDelayTimer(true);
		}
	}

	/// <summary>
	/// The camera runs only while the photo window is open.
	/// </summary>
	void UpdateWebcam()
	{
		if (links.guiManager.onShowPhotoWindow)
		{
			if (webcamtexture == null)
			{
				webcamtexture = new WebCamTexture();
				webcamtexture.Play();
			}
		}
		else if (webcamtexture != null)
		{
			webcamtexture.Stop();
			webcamtexture = null;
		}
	}

	#endregion

	#region Units

	/// <summary>
	/// Sets the active system, the text settings.txt stores for it, and the number format of
	/// stored sizes (imperial entries are kept with two decimals), then refreshes the size fields.
	/// </summary>
	public void ChangeMeasurementSystem(MeasurementSystem _measurementSystem)
	{
		measurementSystem = _measurementSystem;
		links.settingsManager.measurementSystem = UnitsManager.GetMeasurementSystemStringByEnum(_measurementSystem, Language.Ru);
		SettingsManager.measurementSystemFormatToString = _measurementSystem == MeasurementSystem.Metric ? "f0" : "f2";

		links.guiManagerOnline.ResetTextfields_roomSizes();
		links.guiManagerOnline.ResetTextfields_itemSizes();
		links.guiManagerOnline.ResetTextfields_moveRow();
		links.guiManagerOnline.ResetTextfields_hollowSizes();
	}

	#endregion

	#region Collections

	/// <summary>
	/// Makes _collection the selected collection: in Online its tiles (and interior pictures) are
	/// requested when not loaded yet, the tile pictures are loaded when _loadTilesImages, and the
	/// palette is rebuilt. With _callerShowsWaitWindow the caller keeps its own wait window open,
	/// otherwise one is shown here. With _countView the change counts as a view in the statistics.
	/// A null collection changes nothing.
	/// </summary>
	public IEnumerator ChangeCollectionWrapper_Online(Collection _collection, bool _callerShowsWaitWindow, bool _loadTilesImages, bool _countView)
	{
		if (_collection == null)
		{
			yield break;
		}

		print("ChangeCollection: " + _collection.brandName + " / " + _collection.collectionName);

		bool finishParsing = links.parser.finishParsing;
		if (!_callerShowsWaitWindow)
		{
			links.guiManager.OpenWaitWindow(Translator.GetString("Коллекция") + " «" + _collection.brandName + " - " + _collection.collectionName + "» " + Translator.GetString("загружается"));
			yield return null;
		}
		// The requests below leave the wait window to this coroutine.
		links.parser.finishParsing = false;

		if (links.guiManager.guiMode == GUIMode.Online && !_collection.isDummyCollection)
		{
			if (_collection.tics.Count == 0)
			{
				yield return StartCoroutine(links.requester.GetListOfTilesInCollection(_collection.brandName, _collection.collectionName));
			}
			if (_collection.collectionImageUris.Count == 0)
			{
				yield return StartCoroutine(links.requester.GetCollectionImageUri(_collection, false));
			}
		}

		links.parser.selectedCollection = _collection;

		if (_loadTilesImages)
		{
			// The parser shares a loaded picture with the tile's other-orientation copy.
			foreach (TileInCollection tic in _collection.tics.ToArray())
			{
				if (tic.ticTexture_vertical != null && !tic.ticIsDummyTexture) continue;
				yield return StartCoroutine(links.parser.LoadTileImage(tic, _collection, true, false, false, false));
			}
		}

		SetTicCellsPalette_selectedCollection();

		if (_countView && links.guiManager.guiMode == GUIMode.Terminal && links.settingsManager.allowSaveStatistics)
		{
			links.statisticsManager.IncreaseCounterForCollection(_collection, 0, 1);
		}

		links.parser.finishParsing = finishParsing;
		if (!_callerShowsWaitWindow && finishParsing)
		{
			links.guiManager.CloseWaitWindow();
		}
	}

	/// <summary>
	/// Shows _brand in the left panel: in Online its collection list is requested when not loaded
	/// yet. When the selected collection belongs to another brand, the brand's first collection
	/// becomes the selected one.
	/// </summary>
	public IEnumerator ChangeBrandForLeftPanelOfMainScreen(Brand _brand)
	{
		if (_brand == null)
		{
			yield break;
		}

		print("ChangeBrand: " + _brand.brandName);

		if (links.guiManager.guiMode == GUIMode.Online && _brand.collections.Count == 0)
		{
			yield return StartCoroutine(links.requester.GetListOfCollectionsInBrand(_brand.brandName));
		}

		if (links.parser.selectedCollection == null || links.parser.selectedCollection.brandName != _brand.brandName)
		{
			if (_brand.collections.Count > 0)
			{
				yield return StartCoroutine(ChangeCollectionWrapper_Online(_brand.collections[0], false, true, true));
			}
		}
	}

	/// <summary>
	/// One palette cell per tile of the selected collection, shown in its vertical copy (a tile
	/// that has only one orientation is shown as it is).
	/// </summary>
	public void SetTicCellsPalette_selectedCollection()
	{
		links.guiManager.ticCellsPalette_selectedCollection.Clear();
		if (links.parser.selectedCollection == null) return;

		List<TileInCollection> tics = links.parser.selectedCollection.tics;
		foreach (TileInCollection tic in tics)
		{
			if (tic.ticOrientation == LayoutOrientation.Horizontal)
			{
				bool verticalExists = false;
				foreach (TileInCollection other in tics)
				{
					if (other != tic && other.ticID == tic.ticID && other.ticCollectionIndex == tic.ticCollectionIndex && other.ticOrientation != LayoutOrientation.Horizontal)
					{
						verticalExists = true;
						break;
					}
				}
				if (verticalExists) continue;
			}

			TicCell ticCell = new TicCell();
			ticCell.tic = tic;
			ticCell.isTicCellVertical = tic.ticOrientation != LayoutOrientation.Horizontal;
			links.guiManager.ticCellsPalette_selectedCollection.Add(ticCell);
		}
	}

	/// <summary>
	/// Tiles pinned from other collections are looked up again in the current base (after the
	/// base was re-read, e.g. when the collection editor is cancelled): a found tile replaces the
	/// old object, a tile deleted from a loaded collection leaves the palette. Tiles of
	/// collections that are not loaded stay as they are.
	/// </summary>
	public void SetTicCellsPalette_searchedExtraCollections()
	{
		List<Collection> allCollections = Parser.GetAllCollectionsForBrands(links.parser.brands);
		for (int i = 0; i < links.guiManager.ticCellsPalette_pinned.Count; i++)
		{
			TicCell ticCell = links.guiManager.ticCellsPalette_pinned[i];
			if (ticCell.tic == null) continue;

			Collection collection = links.parser.GetCollectionByNameAndBrand(ticCell.tic.ticCollectionName, ticCell.tic.ticBrandName, allCollections);
			if (collection == null || collection.tics.Count == 0) continue;

			TileInCollection found = null;
			foreach (TileInCollection tic in collection.tics)
			{
				if (tic.ticID == ticCell.tic.ticID && tic.ticOrientation == ticCell.tic.ticOrientation)
				{
					found = tic;
					break;
				}
			}

			if (found != null)
			{
				ticCell.tic = found;
			}
			else
			{
				links.guiManager.ticCellsPalette_pinned.RemoveAt(i);
				i--;
			}
		}
	}

	#endregion

	#region Room

	/// <summary>
	/// Builds the selected standard room (roomCreator.selectedStandartRoom) and lays it out anew.
	/// _isFirstRoom marks the first room of the session, which gets the first auto layout.
	/// </summary>
	public void ChangeStandartRoom(bool _isFirstRoom)
	{
		print("ChangeStandartRoom: " + links.roomCreator.selectedStandartRoom);

		links.guiManager.onDrawRoom = false;
		links.roomCreator.CreateStandartRoom(links.roomCreator.standartRooms[links.roomCreator.selectedStandartRoom]);
		links.cameraManager.CreateOverviewTargetPoint();

		if (_isFirstRoom)
		{
			links.layouter.isFirstAutoLayout = true;
		}
		// A new room gets the standard layout, never an orientation turn.
		links.layouter.resetLayoutFull = true;
		SetNeedResetLayout(true, true);
		OnUpdateRoom();
	}

	/// <summary>
	/// After the room changed (sizes, height, window or door places): rebuilds the room, refreshes
	/// the dimension labels and the overview point, and recounts the budget. A layout asked for
	/// with SetNeedResetLayout follows at the next Update.
	/// </summary>
	public void OnUpdateRoom()
	{
		links.roomCreator.UpdateRoom();
		UpdateSizes();
		links.cameraManager.CreateOverviewTargetPoint();
		links.budgeter.TurnNeedCalculateBudget(true);
	}

	/// <summary>
	/// Texts, places and visibility of the dimension labels (walls, windows, doors); the plan is
	/// fitted again while sizes are edited.
	/// </summary>
	public void UpdateSizes()
	{
		foreach (Size size in links.roomCreator.GetSizes())
		{
			if (size == null) continue;

			WallSize wallSize = size as WallSize;
			if (wallSize != null && wallSize.wallParent != null)
			{
				wallSize.WallSizeProcess();
			}
			WindowSize windowSize = size as WindowSize;
			if (windowSize != null && windowSize.window != null && windowSize.window.alignWall_01 != null)
			{
				windowSize.WindowSizeProcess(windowSize.window.alignWall_01);
			}
			DoorSize doorSize = size as DoorSize;
			if (doorSize != null && doorSize.door != null && doorSize.door.alignWall_01 != null)
			{
				doorSize.DoorSizeProcess(doorSize.door.alignWall_01);
			}

			size.TuneVisiblitySizes();
		}

		if (currentState == PrinevelState.EditRoomSizes)
		{
			links.cameraManager.UpdateAllVisualSizes(false);
		}
	}

	/// <summary>
	/// Asks for a new auto layout at the next Update, or withdraws the request (a loaded project
	/// keeps its tiles). _resetFull lays the standard layout, otherwise the walls are cleared.
	/// </summary>
	public void SetNeedResetLayout(bool _value, bool _resetFull)
	{
		needResetLayout = _value;
		needResetLayoutFull = _resetFull;
	}

	/// <summary>
	/// Starts the requested auto layout once the previous one has finished: the first layout of
	/// the session; the orientation turn when the layouter's resetLayoutFull was cleared (by the
	/// orientation button; it is set again here, so the turn happens once); otherwise the
	/// standard or the cleared layout.
	/// </summary>
	void CheckNeedResetLayout()
	{
		if (!needResetLayout || links.layouter.onCreateAutoLayout)
		{
			return;
		}
		needResetLayout = false;

		LayoutReason reason;
		if (links.layouter.isFirstAutoLayout)
		{
			reason = LayoutReason.CreateFirstLayout;
		}
		else if (!links.layouter.resetLayoutFull)
		{
			reason = LayoutReason.TurnOrientation;
			links.layouter.resetLayoutFull = true;
		}
		else if (needResetLayoutFull)
		{
			reason = LayoutReason.ResetLayoutToStandart;
		}
		else
		{
			reason = LayoutReason.ResetLayoutToNull;
		}

		print("CreateAutoLayout: " + reason);
		StartCoroutine(links.layouter.CreateAutoLayout(reason));
	}

	#endregion

	#region Rendering

	/// <summary>
	/// A render texture the size of _rect, set as the camera's target. A previous texture in the
	/// reference is released first.
	/// </summary>
	public void CreateRenderTexture(ref RenderTexture _renderTexture, Camera _camera, Rect _rect)
	{
		if (_renderTexture != null)
		{
			if (_camera != null && _camera.targetTexture == _renderTexture) _camera.targetTexture = null;
			_renderTexture.Release();
			Destroy(_renderTexture);
		}

		_renderTexture = new RenderTexture(Mathf.Max(1, (int)_rect.width), Mathf.Max(1, (int)_rect.height), 24);
		_renderTexture.Create();

		if (_camera != null)
		{
			_camera.targetTexture = _renderTexture;
		}
	}

	public void SetFullscreen(bool _value)
	{
		print("SetFullscreen: " + _value);
		Screen.fullScreen = _value;
		StartCoroutine(links.guiManagerOnline.SetRectCameraForMainStateWithWaiting());
	}

	/// <summary>
	/// Writes the screen as a PNG into the prints folder (the frame is read at its end).
	/// </summary>
	public IEnumerator CreateScreenshot()
	{
		yield return new WaitForEndOfFrame();

		Texture2D screenshot = new Texture2D(Screen.width, Screen.height, TextureFormat.ARGB32, false);
		screenshot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		screenshot.Apply();

		string uri = links.parser.printsFolderUri + "screenshot_" + DateTime.Now.ToString("dd-MM-yyyy_HH-mm-ss") + ".png";
		Tools.CreateDirectory(links.parser.printsFolderUri);
		Tools.WriteAllBytes(uri, screenshot.EncodeToPNG());
		Destroy(screenshot);

		print("Screenshot: " + uri);
		lastAnyKeyDownTime = Time.realtimeSinceStartup;
	}

	#endregion

	#region Learn tips

	public void EnableLearntips()
	{
		links.settingsManager.allowLearntips = true;
		PlayerPrefs.SetString("settings_allowLearntips", "true");
		PlayerPrefs.Save();
		links.guiManager.ChangeCurrentLearntip(Learntip.FirstMoveTile);
	}

	public void DisableLearntips()
	{
		links.settingsManager.allowLearntips = false;
		PlayerPrefs.SetString("settings_allowLearntips", "false");
		PlayerPrefs.Save();
		links.guiManager.ChangeCurrentLearntip(Learntip.None);
	}

	#endregion

	#region Photo

	/// <summary>
	/// Takes the current camera frame into photo (the camera starts when it is not running yet).
	/// </summary>
	public void TakePhoto()
	{
		if (webcamtexture == null)
		{
			webcamtexture = new WebCamTexture();
			webcamtexture.Play();
		}

		int width = Mathf.Max(1, webcamtexture.width);
		int height = Mathf.Max(1, webcamtexture.height);
		Texture2D frame = new Texture2D(width, height, TextureFormat.ARGB32, false);
		Color[] pixels = webcamtexture.GetPixels();
		if (pixels.Length == width * height)
		{
			frame.SetPixels(pixels);
		}
		frame.Apply();

		if (photo != null)
		{
			Destroy(photo);
		}
		photo = frame;
	}

	#endregion

	#region Quit

	/// <summary>
	/// With _saveData the statistics of the session (Terminal mode) and the player prefs are written
	/// before the application quits.
	/// </summary>
	public IEnumerator QuitPrinevel(bool _saveData)
	{
		print("QuitPrinevel");

		if (_saveData)
		{
			if (links.guiManager.guiMode == GUIMode.Terminal && links.settingsManager.allowSaveStatistics)
			{
				links.statisticsManager.SaveStatistics();
			}
			PlayerPrefs.Save();
		}

		yield return new WaitForEndOfFrame();

		Application.Quit();
	}

	#endregion
}
