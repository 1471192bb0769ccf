using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The GUI's shared state: which windows are open, the values typed into them, the GUI enable
/// and fade helpers, and the drawing done over the 3D view (moved tile, moved item icon, wall sizes,
/// tile frames). Unity's Start, Update and OnGUI are forwarded to GUIManagerOnline, and in the
/// Mobile and Terminal modes OnGUI also to GUIManagerMobile.
/// </summary>
public class GUIManager : MonoBehaviour
{
	public Links links;
	public GUIManagerMobile guiManagerMobile;

	public GUIMode guiMode;
	/// <summary>
	/// Scale of the ratio-scaled windows: 1 draws them at their design size.
	/// </summary>
	public float ratio = 1;
	public Orientation orientation = Orientation.Horizontal;
	/// <summary>
	/// The colour FadeGUI lays over the screen behind a dialog.
	/// </summary>
	public Color fadeColor_01 = new Color(0f, 0f, 0f, 0.5f);
	/// <summary>
	/// The tint of controls drawn disabled by DisableGUI(bool, Color) and DisableGUI_Temp.
	/// </summary>
	public Color fadeColor_02 = new Color(1f, 1f, 1f, 0.5f);
	/// <summary>
	/// A plain texture for FadeGUI and the drawn lines; it is tinted when drawn.
	/// </summary>
	public Texture2D fadeTexture;

	#region Window flags
	public bool onShowActionsForBrandWindow;
	public bool onShowActionsForCollectionWindow;
	public bool onShowActivationStatusWindow;
	public bool onShowActivationWindow;
	public bool onShowAddTilesFromExtenralBrowserWindow;
	public bool onShowApplicationMenuWindow;
	public bool onShowApplicationPasswordWindow;
	public bool onShowApplicationSettingsWindow;
	public bool onShowApplicationStatisticsWindow;
	public bool onShowAskPrintToFile;
	public bool onShowAskPrintWindow;
	public bool onShowBadSizeDoorWarningWindow_door;
	public bool onShowBadSizePanno;
	public bool onShowBadSizeTileReplaceWarningWindow;
	public bool onShowBadSizeWindowWarningWindow_window;
	public bool onShowBaseEditorWindow;
	public bool onShowBudgetWindow;
	public bool onShowBugReportFormWindow;
	public bool onShowBugReportPostInfoWindow;
	public bool onShowChangeAddTilesModeWindow;
	public bool onShowChangeBorderLayoutModeWindow;
	public bool onShowChangeBorderReplaceModeWindow;
	public bool onShowChangeBorderWallsCountWindow;
	public bool onShowChangeBrandWindow;
	public bool onShowChangeBrowserWindow;
	public bool onShowChangeCollectionWindow;
	public bool onShowChangeRemoveBorderWallsCountWindow;
	public bool onShowChangeReplaceBorderWallsCountWindow;
	public bool onShowChangelogWindow;
	public bool onShowCollectionEditorSettingsWindow;
	public bool onShowContentObsoleteWindow;
	public bool onShowContextMenu;
	public bool onShowCrackedWindow;
	public bool onShowCropImageWindow;
	public bool onShowDeleteBrandWindow;
	public bool onShowDeleteCollectionWindow;
	public bool onShowDeleteTilesWindow;
	public bool onShowDesignProjectLinkWindow;
	public bool onShowDesignProjectSettingsWindow;
	public bool onShowEditCollectionWindow;
	public bool onShowEditWallLayoutWindow;
	public bool onShowEmptyCustomerWindow;
	public bool onShowEmptyOrderWindow;
	public bool onShowEstrellaWindow;
	public bool onShowExistsOneDoorWarningWindow_door;
	public bool onShowExistsOneDoorWarningWindow_window;
	public bool onShowExistsOneWindowWarningWindow_door;
	public bool onShowExistsOneWindowWarningWindow_window;
	public bool onShowFPS;
	public bool onShowFastSaveFullProjectWindow;
	public bool onShowFileBrowser;
	public bool onShowFullVersionWindow;
	public bool onShowFullscreenWarningWindow;
	public bool onShowHollowSizesWindow;
	public bool onShowIntervalsCustomColorWindow;
	public bool onShowIntervalsSettingsWindow;
	public bool onShowItemColorWindow;
	public bool onShowItemSizesWindow;
	public bool onShowLearntips;
	public bool onShowLoadProjectWindow;
	public bool onShowMailSendingSettingsWindow;
	public bool onShowMinimumCostOrderWarningWindow;
	public bool onShowMoveRowWindow;
	public bool onShowOrderFormWindow;
	public bool onShowOrderPostInfoWindow;
	public bool onShowOtherSettingsWindow;
	public bool onShowOverDecorWindow;
	public bool onShowPannoTilesDeficit;
	public bool onShowPhotoWindow;
	public bool onShowPrintWarningWindow;
	public bool onShowPrintersWindow;
	public bool onShowRenameBrandWindow;
	public bool onShowRenameCollectionWindow;
	public bool onShowRenameCreatedBrand;
	public bool onShowRenameCreatedCollection;
	public bool onShowRenderWindow;
	public bool onShowResourceUnavailableWindow;
	public bool onShowRoomSelfIntersectWarningWindow;
	public bool onShowSaveDesignProjectPostInfo;
	public bool onShowSaveDesignProjectWindow;
	public bool onShowSaveForExitWindow;
	public bool onShowSaveProjectWindow;
	public bool onShowScrapsSettingsWindow;
	public bool onShowSelectMeasurementSystemWindow;
	public bool onShowSendDesignProjectPostInfo;
	public bool onShowSendDesignProjectWindow;
	public bool onShowShopMailWarning;
	public bool onShowShopStatusUnknownWarning;
	public bool onShowShopStatus_01;
	public bool onShowShopStatus_02;
	public bool onShowShopStatus_03;
	public bool onShowShopWindow;
	public bool onShowTabletsSyncSettingsWindow;
	public bool onShowUnitMoneyWindow;
	public bool onShowUpdaterWindow;
	public bool onShowUploadDesignProjectStatusWindow;
	public bool onShowUsernameWindow;
	public bool onShowValidateImagesFromWebWindow;
	public bool onShowVirtualKeyboard;
	public bool onShowWaitWindow;
	public bool onShowWarningCreateNewLayout;
	public bool onShowWarningResetLayout;
	public bool onShowWarningTurnOrientationWindow;
	public bool onShowZipsBrowser;
	#endregion

	#region Wait window
	public string waitWindow_text = string.Empty;
	/// <summary>
	/// The second argument of OpenWaitWindow: the wait can be stopped by the user (the web image
	/// loading passes true).
	/// </summary>
	public bool waitWindow_allowCancel;
	public WaitReason waitWindow_reason = WaitReason.Other;
	#endregion

	#region Room editing
	public bool onDrawRoom;
	public bool onAddWindow;
	public bool onAddDoor;
	public bool onBuyProcess;
	/// <summary>
	/// Ceiling height, door height and door width, as strings in centimetres.
	/// </summary>
	public string[] roomSizes = new string[] { "270", "200", "80" };
	public Rect[] rectsRoomSizesFields = new Rect[3];
	public Rect rectRoomSizesWindow;
	public Rect rectDrawRoomZoomPanel;
	public Rect roomItemsWindow_rect;
	public Rect roomItemsGroup_rect;
	public float roomItems_list_scrollValue;
	public float lastTimeIncreaseRoomSize;
	/// <summary>
	/// Seconds between two steps of a held size arrow.
	/// </summary>
	public float intervalIncreaseRoomSize = 0.1f;
	public Texture2D movedItemIcon;
	public float kitchenWallsZoom = 1;
	public bool kitchenWallsZoom_needReset = true;
	public float kitchenWalls_list_scrollHeight;
	public float kitchenWalls_list_scrollValue;
	#endregion

	#region Camera and layout
	public Rect[] cameraSideControlsRects = new Rect[4];
	public Rect cameraWallArea_rect;
	public Rect editWallLayoutWindow_rect;
	public float cameraHorizontalScrollbarValue;
	public float cameraVerticalScrollbarValue;
	public bool isFullscreenClearMode;
	public bool disableCreateRT;
	public RenderTexture roomRT;
	public RenderTexture previewItemRT;
	public float moveRowValue;
	#endregion

	#region Context menu
	public static ContextMenu contextMenuTile;
	public List<Rect> contextMenuRects = new List<Rect>();
	public Vector2 contextMenuGuiPoint;
	public Tile tileContextMenu;
	#endregion

	#region Learn tips, tooltips, palette
	public Learntip currentLearntip = Learntip.None;
	public Rect rectCurrentLearntip;
	public List<Tooltip> tooltips = new List<Tooltip>();
	public List<TicCell> ticCellsPalette_all = new List<TicCell>();
	public List<TicCell> ticCellsPalette_pinned = new List<TicCell>();
	public List<TicCell> ticCellsPalette_selectedCollection = new List<TicCell>();
	public TicCell ticCellForFullName;
	public bool openedComboboxBrands_palette;
	public bool openedComboboxCollections_palette;
	#endregion

	#region Collection editor
	public bool anyEditCollectionDialogOpened;
	public bool editCollectionWindow_anyTicComboboxOpened;
	public bool editCollectionWindow_anyTicTypeComboboxOpened;
	public bool editCollectionWindow_anyTicUnitsComboboxOpened;
	public bool openedComboboxBrands_editCollection;
	public bool openedComboboxCollections_editCollection;
	public string webUriFieldValue_editCollection = string.Empty;
	public Rect cropPhoto_image_rect_world;
	public Collection collectionForChangeCollectionWindow;
	#endregion

	#region File and printer browsers
	public float fileBrowser_computers_scrollValue;
	public float fileBrowser_drives_scrollValue;
	public float fileBrowser_directories_scrollValue;
	public float fileBrowser_directories_scrollHeight;
	public float fileBrowser_files_scrollValue;
	public float fileBrowser_files_scrollHeight;
	public float printersBrowser_printers_scrollValue;
	#endregion

	#region Forms
	public string bugreporterName = string.Empty;
	public string bugreporterMail = string.Empty;
	public string bugreporterPhone = string.Empty;
	public string bugreporterComment = string.Empty;

	public string customerName = string.Empty;
	public string customerMail = string.Empty;
	public string customerPhone = string.Empty;
	public string customerAdress = string.Empty;
	public string customerComment = string.Empty;
	public string customerName_default = string.Empty;
	public string customerMail_default = string.Empty;
	public string customerPhone_default = string.Empty;
	public string customerAdress_default = string.Empty;

	public string fastsavefullproject_userMail = string.Empty;
	public string fastsavefullproject_projectName = string.Empty;
	#endregion

	#region Virtual keyboard
	public VirtualKeyboardType virtualKeyboardType = VirtualKeyboardType.Standart;
	public string virtualKeyboard_text = string.Empty;
	public string virtualKeyboard_units = string.Empty;
	/// <summary>
	/// Set by SetVirtualKeyboardDone when the typed text is accepted; cleared when the keyboard opens.
	/// </summary>
	public bool virtualKeyboard_done;
	#endregion

	/// <summary>
	/// The type of the event of the current OnGUI pass.
	/// </summary>
	public EventType currentEventType = EventType.Repaint;

	#region Unity messages
	void Start()
	{
		links.guiManagerOnline.ProcessStart();
	}

	void Update()
	{
		links.guiManagerOnline.ProcessUpdate();
	}

	void OnGUI()
	{
		currentEventType = Event.current.type;

		// The Mobile and Terminal windows lie over the main screen: they take the input events
		// before it, and GUIManagerOnline draws them over its windows and under the dialogs they
		// open (ShowMobileWindows).
		bool mobileWindows = guiMode == GUIMode.Mobile || guiMode == GUIMode.Terminal;
		if (mobileWindows && currentEventType != EventType.Repaint)
		{
			guiManagerMobile.ProcessGUI();
		}

		links.guiManagerOnline.ProcessGUI();
	}
	#endregion

	#region GUI state
	/// <summary>
	/// Returns the current GUI state and, when _disable is true, disables the controls drawn after
	/// it. EnableGUI with the returned state puts the previous state back.
	/// </summary>
	public GUIState DisableGUI(bool _disable)
	{
		GUIState state = new GUIState(GUI.enabled, GUI.color);
		if (_disable)
		{
			GUI.enabled = false;
		}
		return state;
	}

	/// <summary>
	/// As DisableGUI(bool), and the disabled controls are also tinted with _fadeColor.
	/// </summary>
	public GUIState DisableGUI(bool _disable, Color _fadeColor)
	{
		GUIState state = new GUIState(GUI.enabled, GUI.color);
		if (_disable)
		{
			GUI.enabled = false;
			GUI.color = _fadeColor;
		}
		return state;
	}

	public void EnableGUI(GUIState _state)
	{
		GUI.enabled = _state.enabled;
		GUI.color = _state.color;
	}

	/// <summary>
	/// Disables and tints the controls drawn next, without saving the state (the pair of
	/// EnableGUI_Temp inside an already disabled block).
	/// </summary>
	public void DisableGUI_Temp(Color _fadeColor)
	{
		GUI.enabled = false;
		GUI.color = _fadeColor;
	}

	public void EnableGUI_Temp()
	{
		GUI.enabled = true;
		GUI.color = Color.white;
	}

	/// <summary>
	/// Darkens the whole screen behind the dialog drawn next.
	/// </summary>
	public void FadeGUI()
	{
		FadeGUI(new Rect(0f, 0f, Screen.width, Screen.height));
	}

	public void FadeGUI(Rect _rect)
	{
		if (fadeTexture == null)
		{
			return;
		}
		Color savedColor = GUI.color;
		GUI.color = fadeColor_01;
		GUI.DrawTexture(_rect, fadeTexture, ScaleMode.StretchToFill);
		GUI.color = savedColor;
	}

	/// <summary>
	/// Draws _texture as a frame of _width pixels along the sides of _rect named in _sides: l(eft),
	/// r(ight), t(op), b(ottom).
	/// </summary>
	public void DrawOutline(Rect _rect, float _width, Texture2D _texture, string _sides = "lrtb")
	{
		if (_texture == null)
		{
			return;
		}
		if (_sides.Contains("l"))
		{
			GUI.DrawTexture(new Rect(_rect.xMin, _rect.yMin, _width, _rect.height), _texture, ScaleMode.StretchToFill);
		}
		if (_sides.Contains("r"))
		{
			GUI.DrawTexture(new Rect(_rect.xMax - _width, _rect.yMin, _width, _rect.height), _texture, ScaleMode.StretchToFill);
		}
		if (_sides.Contains("t"))
		{
			GUI.DrawTexture(new Rect(_rect.xMin, _rect.yMin, _rect.width, _width), _texture, ScaleMode.StretchToFill);
		}
		if (_sides.Contains("b"))
		{
			GUI.DrawTexture(new Rect(_rect.xMin, _rect.yMax - _width, _rect.width, _width), _texture, ScaleMode.StretchToFill);
		}
	}
	#endregion

	#region Wait window
	public void OpenWaitWindow(string _text)
	{
		OpenWaitWindow(_text, false, WaitReason.Other);
	}

	public void OpenWaitWindow(string _text, bool _allowCancel)
	{
		OpenWaitWindow(_text, _allowCancel, WaitReason.Other);
	}

	public void OpenWaitWindow(string _text, bool _allowCancel, WaitReason _reason)
	{
		waitWindow_text = _text;
		waitWindow_allowCancel = _allowCancel;
		waitWindow_reason = _reason;
		onShowWaitWindow = true;
	}

	public void CloseWaitWindow()
	{
		onShowWaitWindow = false;
		waitWindow_text = string.Empty;
		waitWindow_allowCancel = false;
		waitWindow_reason = WaitReason.Other;
	}
	#endregion

	#region Room windows
	/// <summary>
	/// The standard rooms window is the ChangeRoom state; closing it returns to the main screen.
	/// </summary>
	public void OpenCloseChangeRoomWindow(bool _value)
	{
		ChangeRoomState(_value, PrinevelState.ChangeRoom);
	}

	/// <summary>
	/// The room sizes window is the EditRoomSizes state; its text fields are reloaded on opening.
	/// </summary>
	public void OpenCloseRoomSizesWindow(bool _value)
	{
		if (_value)
		{
			links.guiManagerOnline.ResetTextfields_roomSizes();
			links.guiManagerOnline.ResetTextfields_wallSizes();
		}
		else
		{
			onDrawRoom = false;
			onAddWindow = false;
			onAddDoor = false;
			onShowItemSizesWindow = false;
			onShowHollowSizesWindow = false;
		}
		ChangeRoomState(_value, PrinevelState.EditRoomSizes);
	}

	/// <summary>
	/// The fixtures window is the PlaceRoomItems state.
	/// </summary>
	public void OpenCloseRoomItemsWindow(bool _value)
	{
		if (!_value)
		{
			onShowItemSizesWindow = false;
			onShowItemColorWindow = false;
		}
		ChangeRoomState(_value, PrinevelState.PlaceRoomItems);
	}

	void ChangeRoomState(bool _value, PrinevelState _state)
	{
		onShowContextMenu = false;
		// The room windows draw camera_in into roomRT; the main screen draws it straight to the
		// screen, so the texture is dropped on every change and made again by the window that needs it.
		ReleaseRoomRT();

		if (_value)
		{
			links.general.ChangeState(_state);
			links.cameraManager.UpdateCameraView(false);
		}
		else
		{
			links.general.ChangeState(PrinevelState.MainOnline);
			links.guiManagerOnline.SetRectCameraForMainState();
			links.cameraManager.UpdateCameraView(true);
		}
	}

	void ReleaseRoomRT()
	{
		if (links.cameraManager.camera_in != null)
		{
			links.cameraManager.camera_in.targetTexture = null;
		}
		if (links.cameraManager.camera_wall != null)
		{
			links.cameraManager.camera_wall.targetTexture = null;
		}
		if (roomRT != null)
		{
			roomRT.Release();
			Destroy(roomRT);
		}
		roomRT = null;
	}

	/// <summary>
	/// Starts drawing a room point by point: the room sizes window shows the drawing hint, and clicks
	/// on the plan place points.
	/// </summary>
	public void StartDrawRoom()
	{
		onDrawRoom = true;
		onAddWindow = false;
		onAddDoor = false;
		links.guiManagerOnline.ResetTextfields_roomSizes();
	}

	/// <summary>
	/// After the window's sizes are entered, a click on a wall of the plan places the window.
	/// </summary>
	public void StartAddWindow()
	{
		onAddWindow = true;
		onAddDoor = false;
		links.cameraManager.UpdateAllVisualSizes(true);
	}

	public void StartAddDoor()
	{
		onAddDoor = true;
		onAddWindow = false;
		links.cameraManager.UpdateAllVisualSizes(true);
	}

	public void CancelAddWindow()
	{
		onAddWindow = false;
		links.cameraManager.UpdateAllVisualSizes(true);
	}

	public void CancelAddDoor()
	{
		onAddDoor = false;
		links.cameraManager.UpdateAllVisualSizes(true);
	}

	/// <summary>
	/// Applies the room size field _index (0 ceiling height, 1 door height, 2 door width; values in
	/// cm) to the room: the ceiling height to the walls, the door sizes to the doors placed in the
	/// room (RoomCreator also reads them for the door of a standard room).
	/// </summary>
	public void ApplyRoomSizes(int _index)
	{
		float value_m = Tools.TrimStringToFloat_float(roomSizes[_index]) / 100f;
		if (value_m <= 0f)
		{
			return;
		}
		links.general.SetNeedResetLayout(true, true);
		if (_index == 0)
		{
			links.roomCreator.wallsHeight = value_m;
		}
		else
		{
			foreach (Item item in links.roomCreator.items)
			{
				if (item != null && item.roomItem_01.roomItemType == ItemType.Door)
				{
					if (_index == 1)
					{
						item.doorHeight = value_m;
					}
					else
					{
						item.doorWidth = value_m;
					}
				}
			}
		}
		links.roomCreator.UpdateRoom();
		links.general.OnUpdateRoom();
	}

	/// <summary>
	/// One step (1 cm) of a held arrow beside a room size field; _sign is -1 or 1.
	/// </summary>
	public void IncreaseRoomSize(int _index, int _sign)
	{
		if (Time.realtimeSinceStartup - lastTimeIncreaseRoomSize <= intervalIncreaseRoomSize)
		{
			return;
		}
		lastTimeIncreaseRoomSize = Time.realtimeSinceStartup;

		float value_cm = Tools.TrimStringToFloat_float(roomSizes[_index]) + _sign;
		if (value_cm < 1f)
		{
			value_cm = 1f;
		}
		roomSizes[_index] = value_cm.ToString(SettingsManager.measurementSystemFormatToString);
		ApplyRoomSizes(_index);
		links.roomCreator.SelectWallSize(null);
		links.guiManagerOnline.ResetTextfields_roomSizes();
	}

	/// <summary>
	/// Copies the entered size _index of the changed room item (mm) into its size (m).
	/// </summary>
	public void ApplyItemSizes(int _index)
	{
		RoomItem roomItem = links.roomCreator.changedRoomItem;
		if (roomItem == null)
		{
			return;
		}
		float value_mm = Tools.TrimStringToFloat_float(roomItem.roomItemEnteredSize[_index]);
		roomItem.roomItemSize[_index] = value_mm / 1000f;
	}

	/// <summary>
	/// One step (1 cm) of a held arrow beside an item size field; _sign is -1 or 1.
	/// </summary>
	public void IncreaseItemSize(int _index, int _sign)
	{
		if (Time.realtimeSinceStartup - lastTimeIncreaseRoomSize <= intervalIncreaseRoomSize)
		{
			return;
		}
		lastTimeIncreaseRoomSize = Time.realtimeSinceStartup;

		RoomItem roomItem = links.roomCreator.changedRoomItem;
		float value_mm = Tools.TrimStringToFloat_float(roomItem.roomItemEnteredSize[_index]) + _sign * 10f;
		if (value_mm < 0f)
		{
			value_mm = 0f;
		}
		roomItem.ChangeEnteredSize(value_mm.ToString(SettingsManager.measurementSystemFormatToString), _index);
		ApplyItemSizes(_index);
		links.guiManagerOnline.ResetTextfields_itemSizes();
	}

	public void OpenCloseItemSizesWindow(bool _value, RoomItem _roomItem)
	{
		if (_value)
		{
			links.roomCreator.changedRoomItem = _roomItem;
			links.guiManagerOnline.ResetTextfields_itemSizes();
		}
		else
		{
			onShowItemColorWindow = false;
			if (previewItemRT != null)
			{
				links.cameraManager.camera_previewItem.targetTexture = null;
				previewItemRT.Release();
				Destroy(previewItemRT);
			}
			previewItemRT = null;
		}
		onShowItemSizesWindow = _value;
	}

	public void OpenCloseItemColorWindow(bool _value)
	{
		onShowItemColorWindow = _value;
	}

	public void OpenCloseHollowSizesWindow(bool _value)
	{
		if (_value)
		{
			links.guiManagerOnline.ResetTextfields_hollowSizes();
		}
		onShowHollowSizesWindow = _value;
	}

	public void OpenCloseRoomSelfIntersectWarningWindow(bool _value)
	{
		onShowRoomSelfIntersectWarningWindow = _value;
	}
	#endregion

	#region Windows
	public void OpenCloseActivationStatusWindow(bool _value)
	{
		onShowActivationStatusWindow = _value;
	}

	public void OpenCloseActivationWindow(bool _value)
	{
		onShowActivationWindow = _value;
	}

	public void OpenCloseAddTilesFromExternalBrowserWindow(bool _value)
	{
		onShowAddTilesFromExtenralBrowserWindow = _value;
	}

	public void OpenCloseApplicationMenuWindow(bool _value)
	{
		onShowApplicationMenuWindow = _value;
	}

	public void OpenCloseApplicationSettingWindow(bool _value)
	{
		onShowApplicationSettingsWindow = _value;
	}

	public void OpenCloseApplicationsStatisticsWindow(bool _value)
	{
		onShowApplicationStatisticsWindow = _value;
	}

	public void OpenCloseAskFullscreenWarningWindow(bool _value)
	{
		onShowFullscreenWarningWindow = _value;
	}

	public void OpenCloseAskPrintWindow(bool _value)
	{
		onShowAskPrintWindow = _value;
	}

	public void OpenCloseBudgetWindow(bool _value)
	{
		onShowBudgetWindow = _value;
	}

	public void OpenCloseBugReportFormWindow(bool _value)
	{
		onShowBugReportFormWindow = _value;
	}

	public void OpenCloseBugReportPostInfoWindow(bool _value)
	{
		onShowBugReportPostInfoWindow = _value;
	}

	public void OpenCloseChangeAddTilesModeWindow(bool _value)
	{
		onShowChangeAddTilesModeWindow = _value;
	}

	public void OpenCloseChangeBrandWindow(bool _value)
	{
		onShowChangeBrandWindow = _value;
	}

	public void OpenCloseChangeRemoveBorderWallsCountWindow(bool _value)
	{
		onShowChangeRemoveBorderWallsCountWindow = _value;
	}

	public void OpenCloseChangelogWindow(bool _value)
	{
		onShowChangelogWindow = _value;
	}

	public void OpenCloseContextMenu(bool _value)
	{
		onShowContextMenu = _value;
		if (!_value)
		{
			contextMenuRects.Clear();
		}
	}

	public void OpenCloseCrackedWindow(bool _value)
	{
		onShowCrackedWindow = _value;
	}

	/// <summary>
	/// The crop window crops the image handed to the collection editor.
	/// </summary>
	public void OpenCloseCropImageWindow(bool _value, Texture2D _image)
	{
		links.collectionEditor.imageForCrop = _image;
		onShowCropImageWindow = _value;
	}

	public void OpenCloseDeleteTilesWindow(bool _value)
	{
		onShowDeleteTilesWindow = _value;
	}

	public void OpenCloseEditCollectionWindow(bool _value)
	{
		onShowEditCollectionWindow = _value;
	}

	/// <summary>
	/// The wall layout window shows the selected wall through camera_wall, placed in front of the
	/// wall at the end of the frame.
	/// </summary>
	public void OpenCloseEditWallLayoutWindow(bool _value)
	{
		ReleaseRoomRT();
		onShowEditWallLayoutWindow = _value;
		if (_value)
		{
			StartCoroutine(links.cameraManager.SetCameraStartPositionInLayoutWindow());
		}
	}

	public void OpenCloseEmptyCustomerWindow(bool _value)
	{
		onShowEmptyCustomerWindow = _value;
	}

	public void OpenCloseEmptyOrderWindow(bool _value)
	{
		onShowEmptyOrderWindow = _value;
	}

	public void OpenCloseFastSaveFullProjectWindow(bool _value)
	{
		onShowFastSaveFullProjectWindow = _value;
	}

	public void OpenCloseFileBrowser(bool _value, FileBrowserMode _mode)
	{
		// Closing keeps the mode, since the Done handlers read it after they close the browser.
		if (_value) links.fileBrowser.fileBrowserMode = _mode;
		onShowFileBrowser = _value;
	}

	/// <summary>
	/// The window opens with the colour in its R, G and B fields; "Сохранить и закрыть" gives the
	/// colour to the joints, as a swatch does.
	/// </summary>
	public void OpenCloseIntervalsCustomColorWindow(bool _value)
	{
		onShowIntervalsCustomColorWindow = _value;
		if (_value)
		{
			links.guiManagerOnline.textfieldvalue_intervalsCustomColor_rgb_r_needReset = true;
			links.guiManagerOnline.textfieldvalue_intervalsCustomColor_rgb_g_needReset = true;
			links.guiManagerOnline.textfieldvalue_intervalsCustomColor_rgb_b_needReset = true;
		}
		else
		{
			links.layouter.ChangeTilesIntervalColor(links.general.intervalsCustomColor);
		}
	}

	public void OpenCloseIntervalsSettingsWindow(bool _value)
	{
		onShowIntervalsSettingsWindow = _value;
	}

	/// <summary>
	/// Opening lists the saves (from the store in Online, from the saves folder otherwise) and
	/// preselects the first one.
	/// </summary>
	public void OpenCloseLoadProjectWindow(bool _value)
	{
		onShowLoadProjectWindow = _value;
		if (_value)
		{
			CheckSaves(1);
		}
	}

	void CheckSaves(int _mode)
	{
		if (guiMode == GUIMode.Online)
		{
			StartCoroutine(links.saver.CheckSaves_online());
		}
		else
		{
			links.saver.CheckSaves_offline(_mode);
		}
	}

	public void OpenCloseMinimumCostOrderWarningWindow(bool _value)
	{
		onShowMinimumCostOrderWarningWindow = _value;
	}

	public void OpenCloseMoveRowWindow(bool _value)
	{
		if (_value)
		{
			links.guiManagerOnline.ResetTextfields_moveRow();
		}
		onShowMoveRowWindow = _value;
	}

	public void OpenCloseOrderFormWindow(bool _value)
	{
		onShowOrderFormWindow = _value;
	}

	public void OpenCloseOrderPostInfoWindow(bool _value)
	{
		onShowOrderPostInfoWindow = _value;
	}

	public void OpenClosePhotoWindow(bool _value)
	{
		onShowPhotoWindow = _value;
	}

	public void OpenClosePrintWarningWindow(bool _value)
	{
		onShowPrintWarningWindow = _value;
	}

	public void OpenClosePrintersWindow(bool _value)
	{
		onShowPrintersWindow = _value;
	}

	public void OpenCloseRenameCreatedBrandWindow(bool _value)
	{
		onShowRenameCreatedBrand = _value;
	}

	public void OpenCloseRenameCreatedCollectionWindow(bool _value)
	{
		onShowRenameCreatedCollection = _value;
	}

	/// <summary>
	/// Opens the interior photo of the selected collection with image _index (loaded first), or
	/// closes it.
	/// </summary>
	public IEnumerator OpenCloseRenderWindow(bool _value, int _index = 0)
	{
		if (_value)
		{
			yield return StartCoroutine(links.parser.LoadRenderImage(links.parser.selectedCollection, true, _index, false, true));
		}
		onShowRenderWindow = _value;
	}

	public void OpenCloseSaveDesignProjectPostInfo(bool _value)
	{
		onShowSaveDesignProjectPostInfo = _value;
	}

	public void OpenCloseSaveDesignProjectWindow(bool _value)
	{
		onShowSaveDesignProjectWindow = _value;
	}

	/// <summary>
	/// Opening lists the saves and prepares a new save name.
	/// </summary>
	public void OpenCloseSaveProjectWindow(bool _value)
	{
		onShowSaveProjectWindow = _value;
		if (_value)
		{
			CheckSaves(0);
		}
	}

	public void OpenCloseScrapsSettingsWindow(bool _value)
	{
		onShowScrapsSettingsWindow = _value;
	}

	public void OpenCloseSendDesignProjectPostInfo(bool _value)
	{
		onShowSendDesignProjectPostInfo = _value;
	}

	/// <summary>
	/// The send dialog opens with one address field, holding the default address of the settings
	/// (the dialog then adds a field for another one).
	/// </summary>
	public void OpenCloseSendDesignProjectWindow(bool _value)
	{
		onShowSendDesignProjectWindow = _value;
		if (_value)
		{
			links.social.mailsToSendDesignProject = new List<string>() { links.settingsManager.defaultMailDesignProject };
			links.social.countMails = 1;
		}
	}

	public void OpenCloseShopStatus_02(bool _value)
	{
		onShowShopStatus_02 = _value;
	}

	public void OpenCloseShopStatus_03(bool _value)
	{
		onShowShopStatus_03 = _value;
	}

	public void OpenCloseUnitMoneyWindow(bool _value)
	{
		onShowUnitMoneyWindow = _value;
	}

	public void OpenCloseUploadDesignProjectStatusWindow(bool _value)
	{
		onShowUploadDesignProjectStatusWindow = _value;
	}

	public void OpenCloseUsernameWindow(bool _value)
	{
		onShowUsernameWindow = _value;
	}

	public void OpenCloseValidateImagesFromWebWindow(bool _value)
	{
		onShowValidateImagesFromWebWindow = _value;
	}

	public void OpenCloseWarningResetLayout(bool _value)
	{
		onShowWarningResetLayout = _value;
	}

	public void OpenCloseWarningTurnOrientationWindow(bool _value)
	{
		onShowWarningTurnOrientationWindow = _value;
	}

	public void OpenCloseZipsBrowser(bool _value)
	{
		onShowZipsBrowser = _value;
	}
	#endregion

	#region Virtual keyboard
	/// <summary>
	/// Opening clears the done flag; the text, units and type are set by the caller before.
	/// </summary>
	public void OpenCloseVirtualKeyboard(bool _value)
	{
		if (_value)
		{
			virtualKeyboard_done = false;
		}
		onShowVirtualKeyboard = _value;
	}

	public void AddStringToVirtualKeyboard(string _s)
	{
		virtualKeyboard_text += _s;
	}

	public void RemoveLastCharFromVirtualKeyboard()
	{
		if (virtualKeyboard_text.Length > 0)
		{
			virtualKeyboard_text = virtualKeyboard_text.Remove(virtualKeyboard_text.Length - 1);
		}
	}

	public void SetVirtualKeyboardDone(bool _value)
	{
		virtualKeyboard_done = _value;
	}
	#endregion

	#region Learn tips and palette
	public void ChangeCurrentLearntip(Learntip _learntip)
	{
		currentLearntip = _learntip;
	}

	/// <summary>
	/// Pins the cell's tile in the palette, or unpins it when a tile with the same brand, collection
	/// and ID is pinned already.
	/// </summary>
	public void PinTicInPalette(TicCell _ticCell)
	{
		for (int i = 0; i < ticCellsPalette_pinned.Count; i++)
		{
			TileInCollection pinnedTic = ticCellsPalette_pinned[i].tic;
			if (pinnedTic.ticBrandName == _ticCell.tic.ticBrandName && pinnedTic.ticCollectionName == _ticCell.tic.ticCollectionName && pinnedTic.ticID == _ticCell.tic.ticID)
			{
				ticCellsPalette_pinned.RemoveAt(i);
				return;
			}
		}
		ticCellsPalette_pinned.Add(_ticCell);
	}
	#endregion

	#region Drawing over the view
	/// <summary>
	/// The rect of the area the 3D view is drawn into.
	/// </summary>
	public Rect GetCameraRect()
	{
		return links.guiManagerOnline.cameraArea_rect;
	}

	/// <summary>
	/// Draws the tile being dragged from the palette under the pointer. When the button is
	/// released, the tile under the pointer in the view is replaced by it through the layouter, and
	/// the drag ends.
	/// </summary>
	public void MoveTIC()
	{
		TileInCollection tic = links.layouter.movedTic;
		Vector2 mousePosition = Event.current.mousePosition;

		Texture2D texture = tic.ticOrientation == LayoutOrientation.Horizontal ? tic.ticTexture_horizontal : tic.ticTexture_vertical;
		if (texture == null)
		{
			texture = links.parser.tileTextureDefault;
		}
		if (texture != null)
		{
			float iconSize = 80f;
			Rect iconRect = new Rect(mousePosition.x - iconSize / 2f, mousePosition.y - iconSize / 2f, iconSize, iconSize);
			GUI.DrawTexture(iconRect, texture, ScaleMode.ScaleToFit);
		}

		if (Event.current.type == EventType.MouseUp || !Input.GetMouseButton(0))
		{
			Tile hitTile = links.inputManager.hitTile_global;
			bool overView = GetCameraRect().Contains(mousePosition);
			if (overView && hitTile != null && links.general.currentState == PrinevelState.MainOnline)
			{
				links.layouter.ReplaceTiles(hitTile, tic);
			}
			links.layouter.movedTic = null;
		}
	}

	/// <summary>
	/// Draws the icon of the room item being placed under the pointer.
	/// </summary>
	public void MoveItemIcon()
	{
		if (movedItemIcon == null)
		{
			return;
		}
		Vector2 mousePosition = Event.current.mousePosition;
		float iconWidth = 100f;
		float iconHeight = iconWidth * movedItemIcon.height / Mathf.Max(1f, movedItemIcon.width);
		GUI.DrawTexture(new Rect(mousePosition.x - iconWidth / 2f, mousePosition.y - iconHeight / 2f, iconWidth, iconHeight), movedItemIcon, ScaleMode.ScaleToFit);
	}

	/// <summary>
	/// Draws an editable field for each size of the room (wall lengths, window and door offsets)
	/// at the place CameraManager projected it to (guiSizeRect). The shown value is converted from
	/// the size's centimetre text into the active units; a changed value is applied when the mouse
	/// is pressed outside the field or Return is pressed.
	/// </summary>
	public void ShowSizes()
	{
		if (links.general.currentState != PrinevelState.EditRoomSizes)
		{
			return;
		}
		GUIStyle style = links.guiManagerOnline.styles.textField;
		Event e = Event.current;
		foreach (Size size in links.roomCreator.GetSizes())
		{
			if (size == null || size.guiSizeRect.width <= 0f)
			{
				continue;
			}
			// Inner sizes are hidden while the outline is drawn, except door and window sizes.
			if (onDrawRoom && !size.isOutSize && !size.isDoorSize && !size.isWindowSize)
			{
				continue;
			}
			if (size.textfieldvalue_size_needReset)
			{
				float value = UnitsManager.GetLength_from_cm(Tools.TrimStringToFloat_float(size.sizeText), Units.inch);
				size.SetTexfieldvalue_size(UnitsManager.GetStringFromFloat(value, 0, 2, 32));
				size.SetTexfieldvalue_size_needReset(false);
			}
			string newText = GUI.TextField(size.guiSizeRect, size.textfieldvalue_size, style);
			if (newText != size.textfieldvalue_size)
			{
				size.SetTexfieldvalue_size(newText);
				size.SetNowEdit(true);
			}

			bool commit = (e.type == EventType.MouseDown && !size.guiSizeRect.Contains(e.mousePosition))
				|| (e.type == EventType.KeyDown && (e.keyCode == KeyCode.Return || e.keyCode == KeyCode.KeypadEnter));
			if (commit)
			{
				float entered_cm = UnitsManager.GetLength_from_inch(Tools.TrimStringToFloat_float(size.textfieldvalue_size), Units.cm);
				if (!Tools.Apr(entered_cm, Tools.TrimStringToFloat_float(size.sizeText), 0.5f))
				{
					ApplySize(size, entered_cm / 100f);
				}
			}
		}
	}

	void ApplySize(Size _size, float _value_m)
	{
		WallSize wallSize = _size as WallSize;
		WindowSize windowSize = _size as WindowSize;
		DoorSize doorSize = _size as DoorSize;
		if (wallSize != null)
		{
			wallSize.ApplyEnteredSize_Wall(_value_m);
		}
		else if (windowSize != null)
		{
			windowSize.ApplyEnteredSize_Window(_value_m);
		}
		else if (doorSize != null)
		{
			doorSize.ApplyEnteredSize_Door(_value_m);
		}
		_size.SetTexfieldvalue_size_needReset(true);
	}

	/// <summary>
	/// Draws the joints between tiles over the view as lines of each wall's joint colour, when they
	/// are not drawn as meshes (graphics setting intervalsAsTexture). In the wall layout window
	/// the wall camera's view is used, otherwise the main view.
	/// </summary>
	public void DrawIntervals()
	{
		if (links.graphicsSettingsManager.intervalsAsTexture || fadeTexture == null)
		{
			return;
		}
		Camera camera = links.cameraManager.camera_in;
		Rect area = GetCameraRect();
		if (onShowEditWallLayoutWindow)
		{
			camera = links.cameraManager.camera_wall;
			area = new Rect(editWallLayoutWindow_rect.xMin + cameraWallArea_rect.xMin, editWallLayoutWindow_rect.yMin + cameraWallArea_rect.yMin, cameraWallArea_rect.width, cameraWallArea_rect.height);
		}
		if (camera == null || area.width <= 0f)
		{
			return;
		}

		Color savedColor = GUI.color;
		foreach (Wall wall in links.roomCreator.GetWalls(GetWallsMode.AllPlusMini))
		{
			if (wall == null || links.cameraManager.walls_for_invisible.Contains(wall))
			{
				continue;
			}
			if (onShowEditWallLayoutWindow && wall != links.layouter.selectedWall)
			{
				continue;
			}
			GUI.color = wall.tilesIntervalColor;
			foreach (Tile tile in wall.tiles)
			{
				if (tile == null || tile.isTileHidden)
				{
					continue;
				}
				// The tile's face is its visible part of the local unit square, at local z -0.5.
				Transform tile_tr = tile.transform;
				Rect visible = tile.visibleRect;
				Vector2 p0 = ToArea(camera, area, tile_tr.TransformPoint(new Vector3(visible.xMin, visible.yMin, -0.5f)));
				Vector2 p1 = ToArea(camera, area, tile_tr.TransformPoint(new Vector3(visible.xMax, visible.yMin, -0.5f)));
				Vector2 p2 = ToArea(camera, area, tile_tr.TransformPoint(new Vector3(visible.xMax, visible.yMax, -0.5f)));
				Vector2 p3 = ToArea(camera, area, tile_tr.TransformPoint(new Vector3(visible.xMin, visible.yMax, -0.5f)));
				DrawLine(p0, p1);
				DrawLine(p1, p2);
				DrawLine(p2, p3);
				DrawLine(p3, p0);
			}
		}
		GUI.color = savedColor;
	}

	Vector2 ToArea(Camera _camera, Rect _area, Vector3 _world)
	{
		Vector3 viewport = _camera.WorldToViewportPoint(_world);
		return new Vector2(_area.xMin + viewport.x * _area.width, _area.yMin + (1f - viewport.y) * _area.height);
	}

	/// <summary>
	/// A one pixel line from _a to _b in GUI coordinates.
	/// </summary>
	void DrawLine(Vector2 _a, Vector2 _b)
	{
		Vector2 d = _b - _a;
		float length = d.magnitude;
		if (length < 0.5f)
		{
			return;
		}
		float angle = Mathf.Atan2(d.y, d.x) * Mathf.Rad2Deg;
		Matrix4x4 savedMatrix = GUI.matrix;
		GUIUtility.RotateAroundPivot(angle, _a);
		GUI.DrawTexture(new Rect(_a.x, _a.y - 0.5f, length, 1f), fadeTexture, ScaleMode.StretchToFill);
		GUI.matrix = savedMatrix;
	}
	#endregion
}
