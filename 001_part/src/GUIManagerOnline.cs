/*
 * Draws the online-mode interface with Unity's immediate-mode GUI and keeps its layout state.
 * ProcessStart runs once to save default font sizes and build the tile context menu. ProcessUpdate
 * handles wheel scrolling and a periodic camera-rectangle refresh. ProcessGUI runs for each GUI
 * event: it decides which blocking dialogs may show, derives three nested levels of disabled
 * input, and paints backgrounds on Repaint. It then draws either the collection editor or the
 * general panels with their state windows, followed by overlays, the keyboard and the cursor. Most
 * window visibility lives in flags on links.guiManager; this class keeps the sizes, scroll
 * positions and rectangles that the drawing methods share.
 */
using UnityEngine;
using System.Collections.Generic;
using Ionic.Zip;
using HtmlAgilityPack;

public partial class GUIManagerOnline : MonoBehaviour
{
	/// <summary>
	/// Hub through which every method here reaches the other managers and their flags; it must be
	/// assigned before ProcessStart, ProcessUpdate or ProcessGUI run.
	/// </summary>
	public Links links;
	public StylesOnline styles;
	public StylesOnline styles_belletro;
	public StylesOnline styles_callatix;
	public GUITexturesOnline guitextures;

	/// <summary>
	/// OnEnable checks its count to decide whether to call SaveDefaultFontSizes again.
	/// </summary>
	private List<GUIStyle> listStyles = new List<GUIStyle>();
	public List<int> startFontSizesForStyles = new List<int>();
	public List<RectOffset> startPaddingsForStyles = new List<RectOffset>();

	/// <summary>
	/// Panel and button sizes in GUI pixels; ShowRightPanel sets rightPanel_width to 0 in the
	/// terminal version, so the right panel then takes no width.
	/// </summary>
	private float rightPanel_width = 260;
	private float briefs_height = 25;
	private float mainButton_width = 230;
	private float mainButton_height = 60;
	private float closeButton_width = 38;
	private float closeButton_height = 39;
	private float budgetIcon_width = 92;
	private float standartScrollbar_width = 23;

	/// <summary>
	/// Camera scroll ranges run from 0 to 25600 on both axes.
	/// </summary>
	private float cameraHorizontal_scrollValue_min = 0;
	private float cameraHorizontal_scrollValue_max = 25600;
	private float cameraVertical_scrollValue_min = 0;
	private float cameraVertical_scrollValue_max = 25600;
	private float budget_table_scrollValue = 0;
	private float save_list_scrollValue = 0;
	private float load_list_scrollValue = 0;

	public float activation_scrollValue = 0;
	private float activation_scrollHeight;
	public float collectionImages_scrollValue = 0;
	private float validateImages_list_scrollValue = 0;
	private float validateImages_scrollHeight = 0;
	private float zipsBrowser_list_scrollHeight = 0;
	private float zipsBrowser_list_scrollValue = 0;
	public float editCollection_table_scrollValue = 0;
	private float editCollection_table_scrollHeight = 0;
	private float editCollections_brands_scrollValue = 0;
	public float editCollections_collections_scrollValue = 0;
	public float editCollections_collections_scrollHeight;
	private float editCollections_units_scrollValue = 0;
	private float editCollections_types_scrollValue = 0;
	private float applicationSettings_main_scrollHeight;
	public float applicationSettings_main_scrollValue;
	
	public float palette_tics_scrollValue = 0;
	public float palette_changeBrand_list_scrollValue = 0;
	public float palette_changeCollection_list_scrollValue = 0;
	private float changeBrand_list_scrollValue = 0;
	private float changeBrand_list_scrollHeight = 0;
	public float changeCollection_list_scrollValue = 0;
	private float changeCollection_list_scrollHeight = 0;
	private float changelog_scrollValue = 0;
	private float changelog_scrollHeight;
	private float roomItems_list_scrollHeight = 0;

	private Vector2 standartDialogWindow_size;
	
	/// <summary>
	/// ShowGeneral resets palette_rect and collectionPanel_rect to empty rectangles in fullscreen
	/// clear mode, so code reading them then sees no panel area.
	/// </summary>
	public Rect palette_rect;
	public Rect collectionPanel_rect;
	public Rect collectionImages_rect;
	/// <summary>
	/// ShowBackgrounds paints around this rectangle, and ShowGeneral skips the middle panel while
	/// its width is 0.
	/// </summary>
	public Rect cameraArea_rect;
	public Rect cameraMovePanel_rect;
	public Rect cameraMoveExtraPanel_01_rect, cameraMoveExtraPanel_02_rect;
	public Rect roomSizesWindow_rect;
	private Rect roomItemsWindow_rect;
	private Rect itemSizesWindow_rect;
	private Rect changeRoomButton_rect, editRoomSizesButton_rect, placeRoomItemsButton_rect;
	public Rect fileBrowser_filesArea_rect_world;
	public Rect fileBrowser_directoriesArea_rect_world;
	private Rect fileBrowserImages_rect, fileBrowserItems_rect;
	private Rect printerwWindowPrinters_rect;
	private Rect helpArrowMoveTic_rect;
	private Rect budgetRowsArea_rect;
	public Rect editCollectionWindow_rect;
	public Rect editCollectionRowsArea_rect;
	public Rect brandsCombobox_editCollection_rect, brandsCombobox_editCollectionList_rect, brandsComboboxHeadRow_editCollection_rect;
	public Rect collectionsCombobox_editCollection_rect, collectionsCombobox_editCollectionList_rect, collectionsComboboxHeadRow_editCollection_rect;

	public Rect unitsCombobox_editCollection_rect;
	public Rect typeCombobox_editCollection_rect;
	public Rect zipsBrowser_rect;
	public Rect zipsBrowserList_rect;
	public Rect validateImagesWindow_rect;
	private Rect brandsCombobox_rect, collectionsCombobox_rect;
	private Rect changeBrandWindow_rect;
	private Rect changeBrandWindowBrandsList_rect;

	public List<Rect> comboboxes_editCollection_01_rects = new List<Rect>();
	private List<Rect> comboboxes_editCollection_02_rects = new List<Rect>();

	private float lastTimePressChangeReserveButton;
	private float intervalPressChangeReserveButton = 0.2f;

	private float lastTimePressRotateGridButton;
	private float intervalPressRotateGridButton = 0.2f;

	private float startTimeTooltip;
	private float startTimeFullName;

	private float lastStartTimeTextFieldCursour;
	private float lastEndTimeTextFieldCursour;
	private bool textFieldCursour_started;
	
	private float startTimeAlphaForHelpArrow_firstProcess;

	/// <summary>
	/// ProcessUpdate compares the real time since startup with this to refresh the camera rectangle
	/// after more than 5 seconds.
	/// </summary>
	private float lastTimeSetRectCamera;
	private float lastTimeSizeChangedByButton;

	/// <summary>
	/// Recomputed on every GUI event to equal guiDisabled_03.
	/// </summary>
	public bool anyDialogOpened;
	/// <summary>
	/// Recomputed on every GUI event; true while any brand or collection action, rename or delete
	/// dialog is open.
	/// </summary>
	private bool anyChangeCollectionDialogOpened;

	private int maxStringLength_01 = 200;
	private int maxStringLength_02 = 500;

	/// <summary>
	/// When either flag is set, ProcessGUI shows the hand cursor at the end of the pass.
	/// </summary>
	private bool onCursourHand_logo;
	private bool onCursourHand_banner;

	private VirtualKeyboardType virtualKeyboardType;
	private string virtualKeyboardTitleWord = string.Empty;

	private GUIStyle dialogTitleStyle;
	private GUIStyle dialogTextStyle;

	/// <summary>
	/// Three nested levels of disabled input, reset and recomputed on every GUI event. Each level
	/// implies the next: _01 covers blocking overlays, _02 adds room-editing states and most
	/// dialogs, and _03 adds the wall layout editor.
	/// </summary>
	private bool guiDisabled_01;
	private bool guiDisabled_02;
	private bool guiDisabled_03;

	/// <summary>
	/// ProcessStart clears all three and then sets only version_demo.
	/// </summary>
	private bool version_full;
	private bool version_demo;
	private bool version_dalrodor;

	private bool[] textfieldvalue_roomsizes_needReset = new bool[3];
	private bool[] textfieldvalue_itemsizes_needReset = new bool[4];
	public bool[] textfieldvalue_hollowsizes_kitchen_needReset = new bool[3];

	private bool textfieldvalue_moverow_needReset;
	public bool textfieldvalue_intervalsCustomColor_rgb_r_needReset;
	public bool textfieldvalue_intervalsCustomColor_rgb_g_needReset;
	public bool textfieldvalue_intervalsCustomColor_rgb_b_needReset;

	private bool customerName_reseted;
	private bool customerMail_reseted;
	private bool customerPhone_reseted;
	private bool customerAdress_reseted;
	private bool customerComment_reseted;

	private bool bugreporterName_reseted;
	private bool bugreporterMail_reseted;
	private bool bugreporterPhone_reseted;
	private bool bugreporterComment_reseted;

	private bool fastsavefullprojectUserMail_reseted;
	private bool fastsavefullprojectProjectName_reseted;

	/// <summary>
	/// The camera side controls start fully opaque, with both the fade process and its first run
	/// pending.
	/// </summary>
	public float alphaForCameraSidesControls = 1;
	private float alphaForCameraSidesControls_startValue = 1;
	private bool alphaForCameraSidesControls_onProcess = true;
	private bool alphaForCameraSidesControls_firstProcess = true;
	private float alphaForCameraSidesControls_firstProcess_startTime;

	/// <summary>
	/// Starts at -1, outside any valid index.
	/// </summary>
	private int cameraSideControlLastSelectedIndex = -1;

	public float alphaForHelpArrow = 1;
	public bool alphaForHelpArrow_onProcess = true;
	public bool alphaForHelpArrow_firstProcess = true;

	private string textfieldvalue_moverow = string.Empty;

	private bool tooltipClicked;
	/// <summary>
	/// Copied from Event.current at the start of ProcessGUI so later steps read the position of the
	/// event being handled.
	/// </summary>
	private Vector2 eventMousePosition;

	private string[] textfieldvalue_roomsizes = new string[]{string.Empty,string.Empty,string.Empty};
	private string[] textfieldvalue_itemsizes = new string[]{string.Empty,string.Empty,string.Empty,string.Empty,string.Empty};
	public string[] textfieldvalue_hollowsizes_kitchen = new string[]{string.Empty,string.Empty,string.Empty};

	private string textfieldvalue_intervalsCustomColor_rgb_r = string.Empty;
	private string textfieldvalue_intervalsCustomColor_rgb_g = string.Empty;
	private string textfieldvalue_intervalsCustomColor_rgb_b = string.Empty;

	public Collection lastSelectedCollection_online = new Collection();

	public Rect virtualKeyboard_parentRect;

	/// <summary>
	/// Copy of the current event type, refreshed at the start of ProcessGUI; it is Repaint until
	/// the first GUI pass.
	/// </summary>
	EventType eventType = EventType.Repaint;

	/// <summary>
	/// Re-saves default font sizes on enable only once the style list has entries; the call passes
	/// false here and true in ProcessStart.
	/// </summary>
	void OnEnable ()
	{
		if (listStyles.Count > 0)
		{
			SaveDefaultFontSizes(false);
		}
	}
	
	/// <summary>
	/// One-time setup that must run before ProcessGUI, because the tile context menu it creates is
	/// shown by ShowContextMenuForTile.
	/// </summary>
	public void ProcessStart ()
	{
		version_full = false;
		version_demo = false;
		version_dalrodor = false;

		// Of the three version flags, only this one ends up true.
		version_demo = true;

		SaveDefaultFontSizes(true);
		CreateContextMenuForTile();
	}
	
	/// <summary>
	/// Per-frame logic outside the GUI pass: mouse-wheel scrolling, then a camera-rectangle refresh
	/// in the main state.
	/// </summary>
	public void ProcessUpdate ()
	{
		ScrollByMouseWheel();

		if (links.general.currentState == PrinevelState.MainOnline)
		{
			// Throttles the refresh, so at least 5 seconds of real time (unaffected by time scale)
			// must pass since lastTimeSetRectCamera; whether the timestamp moves is up to
			// SetRectCameraForMainState.
			if ((Time.realtimeSinceStartup - lastTimeSetRectCamera) > 5)
			{
				SetRectCameraForMainState();
			}
		}
	}

	/// <summary>
	/// Runs once per GUI event (layout, input and Repaint alike), so everything here must give the
	/// same layout on each event of a frame or IMGUI controls go out of step.
	/// </summary>
	public void ProcessGUI()
	{
		// Cached first so every later step uses the same event data.
		eventType = Event.current.type;
		eventMousePosition = Event.current.mousePosition;

		GUI.skin.settings.cursorColor = Color.black;

		// Tooltips are rebuilt on each pass; clearing them here drops those gathered on the
		// previous event.
		links.guiManager.tooltips.Clear();

		// Alpha fades and screen layout are set before anything is drawn, so this pass uses this
		// event's values.
		SetAlphaForCameraArrowsAndHelpArrow();
		SetScreen();

		// Priority chain for blocking dialogs: each flag requires every earlier one to be false,
		// and all require the main state with no wall layout editor or wait window open. At most
		// one of these seven is therefore true. For example, with both the updater and changelog
		// flags set, only the updater shows; the changelog appears once the updater flag clears.
		bool onShowCrackedWindow = links.guiManager.onShowCrackedWindow && (links.general.currentState == PrinevelState.MainOnline) && !links.guiManager.onShowEditWallLayoutWindow && !links.guiManager.onShowWaitWindow;
		bool onShowFullScreenWindow = links.guiManager.onShowFullVersionWindow && (links.general.currentState == PrinevelState.MainOnline) && !links.guiManager.onShowEditWallLayoutWindow && !links.guiManager.onShowWaitWindow && !onShowCrackedWindow;
		bool onShowUpdaterWindow = links.guiManager.onShowUpdaterWindow && (links.general.currentState == PrinevelState.MainOnline) && !links.guiManager.onShowEditWallLayoutWindow && !links.guiManager.onShowWaitWindow && !onShowCrackedWindow && !onShowFullScreenWindow;
		bool onShowChangelogWindow = links.guiManager.onShowChangelogWindow && (links.general.currentState == PrinevelState.MainOnline) && !links.guiManager.onShowEditWallLayoutWindow && !links.guiManager.onShowWaitWindow && !onShowCrackedWindow && !onShowFullScreenWindow && !onShowUpdaterWindow;
		bool onShowActivationWindow = links.guiManager.onShowActivationWindow && (links.general.currentState == PrinevelState.MainOnline) && !links.guiManager.onShowEditWallLayoutWindow && !links.guiManager.onShowWaitWindow && !onShowCrackedWindow && !onShowFullScreenWindow && !onShowUpdaterWindow && !onShowChangelogWindow;
		bool onShowActivationStatusWindow = links.guiManager.onShowActivationStatusWindow && (links.general.currentState == PrinevelState.MainOnline) && !links.guiManager.onShowEditWallLayoutWindow && !links.guiManager.onShowWaitWindow && !onShowCrackedWindow && !onShowFullScreenWindow && !onShowUpdaterWindow && !onShowChangelogWindow && !onShowActivationWindow;
		bool onShowSelectMeasurementSystemWindow = links.guiManager.onShowSelectMeasurementSystemWindow && (links.general.currentState == PrinevelState.MainOnline) && !links.guiManager.onShowEditWallLayoutWindow && !links.guiManager.onShowWaitWindow && !onShowCrackedWindow && !onShowFullScreenWindow && !onShowUpdaterWindow && !onShowChangelogWindow && !onShowActivationWindow && !onShowActivationStatusWindow;
		
		
		// Written back to links.guiManager for other code; true while any dialog belonging to the
		// collection editor, file browser, wall layout editor or shop is open.
		links.guiManager.anyEditCollectionDialogOpened = links.guiManager.onShowDeleteTilesWindow ||
														 links.guiManager.onShowPhotoWindow ||
														 links.guiManager.onShowCropImageWindow ||
														 links.guiManager.onShowZipsBrowser ||
														 links.guiManager.onShowAddTilesFromExtenralBrowserWindow ||
														 links.guiManager.onShowValidateImagesFromWebWindow ||
														 links.guiManager.onShowChangeBrowserWindow ||
														 links.guiManager.onShowChangeAddTilesModeWindow ||
														 links.guiManager.onShowChangeCollectionWindow ||
														 links.guiManager.onShowChangeBrandWindow ||
														 links.guiManager.onShowRenameCreatedBrand ||
														 links.guiManager.onShowRenameCreatedCollection ||
														 links.guiManager.onShowRenameBrandWindow ||
														 links.guiManager.onShowActionsForBrandWindow ||
														 links.guiManager.onShowActionsForCollectionWindow ||
														 links.guiManager.onShowRenameCollectionWindow ||
														 links.guiManager.onShowDeleteBrandWindow ||
														 links.guiManager.onShowDeleteCollectionWindow ||
														 links.guiManager.onShowFileBrowser ||
														 links.guiManager.onShowEditWallLayoutWindow ||
														 links.guiManager.onShowShopStatus_01 ||
														 links.guiManager.onShowShopStatus_02 ||
														 links.guiManager.onShowShopStatus_03 ||
														 links.guiManager.onShowShopWindow;

		anyChangeCollectionDialogOpened = links.guiManager.onShowActionsForBrandWindow ||
													   links.guiManager.onShowActionsForCollectionWindow ||
													   links.guiManager.onShowDeleteBrandWindow ||
													   links.guiManager.onShowDeleteCollectionWindow ||
													   links.guiManager.onShowRenameBrandWindow ||
													   links.guiManager.onShowRenameCollectionWindow;

		// All three levels are cleared first because each is only ever set to true below.
		guiDisabled_01 = guiDisabled_02 = guiDisabled_03 = false;

		// Level 1 covers the overlays that block the whole interface, including the wait window,
		// on-screen keyboard, context menu and the gated dialogs from the priority chain.
		if (links.guiManager.onShowWaitWindow || onShowFullScreenWindow || onShowUpdaterWindow || onShowChangelogWindow || links.guiManager.onShowContentObsoleteWindow || links.guiManager.onShowVirtualKeyboard || onShowActivationWindow ||  onShowActivationStatusWindow || links.guiManager.onShowContextMenu || onShowSelectMeasurementSystemWindow)
		{
			guiDisabled_01 = true;
		}

		// Level 2 includes level 1 and adds room-editing states and most windows. Several of these
		// use the raw links.guiManager flags, such as onShowCrackedWindow, rather than the gated
		// locals, so they disable input even outside the main state.
		if (guiDisabled_01 || (links.general.currentState == PrinevelState.ChangeRoom ||
							   links.general.currentState == PrinevelState.EditRoomSizes ||
							   links.general.currentState == PrinevelState.PlaceRoomItems ||
							   links.guiManager.onShowRenderWindow ||
							   links.guiManager.onShowBudgetWindow ||
							   links.guiManager.onShowSaveDesignProjectPostInfo ||
							   links.guiManager.onShowOrderFormWindow ||
							   links.guiManager.onShowOrderPostInfoWindow ||
							   links.guiManager.onShowUploadDesignProjectStatusWindow ||
							   links.guiManager.onShowEmptyOrderWindow ||
							   links.guiManager.onShowEmptyCustomerWindow ||
							   links.guiManager.onShowMinimumCostOrderWarningWindow ||
							   links.guiManager.onShowWarningResetLayout ||
							   links.guiManager.onShowWarningCreateNewLayout ||
							   links.guiManager.onShowEditCollectionWindow ||
							   links.guiManager.onShowBugReportFormWindow ||
							   links.guiManager.onShowBugReportPostInfoWindow ||
							   links.guiManager.onShowFileBrowser ||
							   links.guiManager.onShowSaveProjectWindow ||
							   links.guiManager.onShowLoadProjectWindow ||
							   links.guiManager.onShowBaseEditorWindow ||
							   links.guiManager.onShowSaveDesignProjectWindow ||
							   links.guiManager.onShowFastSaveFullProjectWindow ||
							   links.guiManager.onShowDesignProjectLinkWindow ||
							   links.guiManager.onShowAskPrintWindow ||
							   links.guiManager.onShowApplicationSettingsWindow ||
							   links.guiManager.onShowIntervalsSettingsWindow ||
							   links.guiManager.onShowFullscreenWarningWindow ||
							   links.guiManager.onShowWarningTurnOrientationWindow ||
							   links.guiManager.onShowCrackedWindow ||
							   links.guiManager.onShowBadSizeTileReplaceWarningWindow ||
							   links.guiManager.onShowChangeBorderLayoutModeWindow ||
							   links.guiManager.onShowChangeBorderWallsCountWindow ||
							   links.guiManager.onShowChangeRemoveBorderWallsCountWindow ||
							   links.guiManager.onShowChangeReplaceBorderWallsCountWindow ||
							   links.guiManager.onShowChangeBorderReplaceModeWindow ||
							   links.guiManager.onShowOverDecorWindow ||
							   links.guiManager.onShowEstrellaWindow ||
							   links.guiManager.onShowMoveRowWindow ||
							   links.guiManager.onShowFullVersionWindow ||
							   links.guiManager.onShowChangelogWindow ||
							   links.guiManager.onShowPannoTilesDeficit ||
							   links.guiManager.onShowBadSizePanno ||
							   links.guiManager.onShowUnitMoneyWindow ||
							   links.guiManager.onShowItemColorWindow ||
							   links.guiManager.onShowPrintersWindow ||
							   links.guiManager.onShowSaveForExitWindow ||
							   links.guiManager.onShowPrintWarningWindow ||
							   links.guiManager.onShowActivationWindow ||
							   links.guiManager.onShowActivationStatusWindow))
		{
			guiDisabled_02 = true;
		}

		// Level 3 adds only the wall layout editor to level 2.
		if (guiDisabled_02 || links.guiManager.onShowEditWallLayoutWindow)
		{
			guiDisabled_03 = true;
		}

		if (guiDisabled_03)
		{
			anyDialogOpened = true;
		}
		else
		{
			anyDialogOpened = false;
		}

		// Painting the item camera and the backgrounds only on Repaint renders them once per frame
		// instead of on every input event, and before any panel so the panels cover them.
		if (Event.current.type == EventType.Repaint)
		{
			if (links.general.currentState == PrinevelState.MainOnline)
			{
				if (links.cameraManager.camera_in.enabled && !links.guiManager.onShowEditWallLayoutWindow)
				{
					// When items are drawn as a texture, the item camera is updated and rendered
					// manually before the backgrounds that surround the camera area.
					if (links.graphicsSettingsManager.itemsAsTexture)
					{
						links.cameraManager.UpdateCameraItems();
						links.cameraManager.camera_items.Render();
					}

					ShowBackgrounds();
				}
			}
		}

		// The collection editor replaces the whole normal interface; an open application password
		// window suppresses it and sends the flow to the else branch.
		if (links.guiManager.onShowEditCollectionWindow && !links.guiManager.onShowApplicationPasswordWindow)
		{
			// DisableGUI returns the previous state and EnableGUI restores it, so each pair must
			// be closed in reverse order of opening.
			GUIState guiState_00 = links.guiManager.DisableGUI(guiDisabled_01);
			ShowEditCollectionWindow();
			links.guiManager.EnableGUI(guiState_00);

			// The editor's "Купить плитки" opens the shop in every mode; in PC and Online it lies
			// over the editor and under the keyboard opened from it (in the others ShowMobileWindows
			// draws it).
			if (links.guiManager.onShowShopWindow && links.guiManager.guiMode != GUIMode.Mobile && links.guiManager.guiMode != GUIMode.Terminal)
			{
				// The shop is drawn disabled while the virtual keyboard is up, leaving input to
				// the keyboard.
				GUIState shopState = links.guiManager.DisableGUI(links.guiManager.onShowVirtualKeyboard);
				links.guiManager.guiManagerMobile.ShowShopWindow();
				links.guiManager.EnableGUI(shopState);
			}
		
			// Drawn after the editor and shop so the wait dialog lies over them.
			if (links.guiManager.onShowWaitWindow)
			{
				links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.Wait);
			}
			// The keyboard of the editor's dialogs (Terminal) and of the shop lies over them.
			if (links.guiManager.onShowVirtualKeyboard)
			{
				ShowOnScreenKeyboard();
			}
		}

		else
		{
			// Levels 1 and 2 are both active while the general panels draw.
			GUIState guiState_01 = links.guiManager.DisableGUI(guiDisabled_01);
			GUIState guiState_02 = links.guiManager.DisableGUI(guiDisabled_02);

			ShowGeneral();

			// Level 2 is lifted right after the panels, so the state windows below stay usable
			// while panels behind a dialog are disabled; only level 1 still applies to them.
			links.guiManager.EnableGUI(guiState_02);

			// Separate ifs, but currentState holds a single value, so only one of these branches
			// runs.
			if (links.general.currentState == PrinevelState.MainOnline)
			{
				ShowMainScreen();
			}
			if (links.general.currentState == PrinevelState.ChangeRoom)
			{
				ShowRoomsWindow();
			}
			if (links.general.currentState == PrinevelState.EditRoomSizes)
			{
				// A kitchen room at any step other than DrawWalls or TuneWalls draws no sizes
				// window here.
				if (links.roomCreator.roomMode == RoomMode.Bathroom) 
				{
					ShowRoomSizesWindow();
				}
				else if (links.roomCreator.roomMode == RoomMode.Kitchen)
				{
					if (links.roomCreator.kitchenCreateStep == KitchenCreateStep.DrawWalls) 
					{
						ShowRoomSizesWindow_kitchen();
					}
					else if (links.roomCreator.kitchenCreateStep == KitchenCreateStep.TuneWalls)
					{
						ShowKitchenWallsWindow_kitchen();
					}
				}
			}
			if (links.general.currentState == PrinevelState.PlaceRoomItems)
			{
				ShowRoomItemsWindow();
			}
			links.guiManager.EnableGUI(guiState_01);

			// Called after every disable level is restored; it paints only on Repaint in Mobile or
			// Terminal mode.
			ShowMobileWindows();

			if (links.guiManager.onShowContextMenu)
			{
				ShowContextMenuForTile();
			}

			// The gated flags are already mutually exclusive, so this else-if order changes
			// nothing; the changelog additionally needs PC or Online mode.
			if (onShowUpdaterWindow)
			{
				links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.Update);
			}
			else if (onShowSelectMeasurementSystemWindow)
			{
				links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.SelectMeasurementSystem);
			}
			else if (onShowFullScreenWindow)
			{
				links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.FullVersionInfo);
			}
			else if (onShowActivationWindow)
			{
				ShowActivationWindow();
			}
			else if (onShowChangelogWindow && (links.guiManager.guiMode == GUIMode.PC || links.guiManager.guiMode == GUIMode.Online))
			{
				ShowChangelogWindow();
			}
			else if (onShowActivationStatusWindow)
			{
				links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.ActivationStatus);
			}

			// Drawn after the chain, though the gating keeps it from coexisting with any chain
			// dialog.
			if (onShowCrackedWindow)
			{
				links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.CrackWarning);
			}

			// Dialogs that are not gated are drawn after the others, so each can lie on top; later
			// draws cover earlier ones.
			if (links.guiManager.onShowWaitWindow)
			{
				links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.Wait);
			}

			if (links.guiManager.onShowResourceUnavailableWindow)
			{
				links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.ResourceUnavailable);
			}

			if (links.guiManager.onShowContentObsoleteWindow)
			{
				links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.ContentObsolete);
			}

			// A tile being moved is drawn after the dialogs so it follows the cursor above them.
			if (TileInCollection.Exists(links.layouter.movedTic))
			{
				links.guiManager.MoveTIC();
			}

			// Drawn after every window so the keyboard lies over the field it edits.
			if (links.guiManager.onShowVirtualKeyboard)
			{
				ShowOnScreenKeyboard();
			}

			if (onCursourHand_banner || onCursourHand_logo)
			{
				ShowCursourAsHand(true);
			}
			else
			{
				ShowCursourAsHand(false);
			}
		}

		// Intervals are painted last, only on Repaint, in the main state, with no auto layout
		// running and no context menu open. They also draw when the open dialog is the wall layout
		// editor: that editor alone sets guiDisabled_03 and so anyDialogOpened, and the second
		// clause lets it through.
		if (Event.current.type == EventType.Repaint)
		{
			if (!links.layouter.onCreateAutoLayout)
			{
				if (links.general.currentState == PrinevelState.MainOnline)
				{
					if (!links.guiManager.onShowContextMenu)
					{
						if (!anyDialogOpened || links.guiManager.onShowEditWallLayoutWindow)
						{
							links.guiManager.DrawIntervals();
						}
					}
				}
			}
		}

	}

	/// <summary>
	/// The on-screen keyboard, in the look of the terminal the settings name.
	/// </summary>
	void ShowOnScreenKeyboard()
	{
		if (links.settingsManager.isQuavirixTerminalVersion)
		{
			ShowVirtualKeyboard_Quavirix();
		}
		else
		{
			ShowVirtualKeyboard();
		}
	}

	/// <summary>
	/// The Mobile and Terminal windows, drawn at Repaint over the windows drawn before this call and
	/// under the dialogs drawn after it, which they open (GUIManager.OnGUI gives them the input events).
	/// </summary>
	public void ShowMobileWindows()
	{
		if ((links.guiManager.guiMode == GUIMode.Mobile || links.guiManager.guiMode == GUIMode.Terminal) && Event.current.type == EventType.Repaint)
		{
			links.guiManager.guiManagerMobile.ProcessGUI();
		}
	}

	/// <summary>
	/// Unity calls this every frame on its own, independent of ProcessUpdate.
	/// </summary>
	void Update()
	{
		Scroll();        
	}

	/// <summary>
	/// Draws the top, right and middle panels under level 3 disabling, then the left panel,
	/// learntips, tooltips and the full cell name outside it.
	/// </summary>
	private void ShowGeneral()
	{
		GUIState guiState_03 = links.guiManager.DisableGUI(guiDisabled_03);
		// In fullscreen clear mode the top and right panels are skipped and their rectangles reset
		// to empty.
		if (Screen.fullScreen && links.guiManager.isFullscreenClearMode)
		{
			collectionPanel_rect = new Rect();
			palette_rect = new Rect();
		}
		else
		{
			ShowTopPanel();
			ShowRightPanel();
		}

		if (!links.guiManager.onShowEditWallLayoutWindow)
		{
			// A zero camera width means there is no camera area, so the middle panel is skipped.
			if (cameraArea_rect.width != 0)
			{
				if (links.general.currentState == PrinevelState.MainOnline)
				{
					ShowMiddlePanel();
				}
			}
		}
		
		// Learntips show only in the main state with a current learntip, with neither palette
		// combobox open and no tile being moved.
		if ((links.guiManager.currentLearntip == Learntip.None) || (links.general.currentState != PrinevelState.MainOnline)
		|| links.guiManager.openedComboboxBrands_palette || links.guiManager.openedComboboxCollections_palette || TileInCollection.Exists(links.layouter.movedTic))
		{
			links.guiManager.onShowLearntips = false;
		}
		else 
		{
			links.guiManager.onShowLearntips = true;
		}

		if (links.guiManager.onShowFPS)
		{
			// A 100 by 30 box at the top left showing the frame rate rounded to whole numbers.
			GUI.Box(new Rect(0, 0, 100, 30), links.general.fps.ToString("f0"), styles.textField);
		}

		// Restores the state from before level 3, so the left panel and learntips follow only the
		// level 1 and level 2 disabling set by ProcessGUI.
		links.guiManager.EnableGUI(guiState_03);

		if (!links.guiManager.onShowEditWallLayoutWindow)
		{
			if (!(Screen.fullScreen && links.guiManager.isFullscreenClearMode))
			{
				ShowLeftPanel();
			
				if (links.guiManager.onShowLearntips)
				{
					ShowLearnTips();
				}
			}
		}
		
		// Tooltips are drawn after the panels so they lie over them.
		if (links.general.currentState == PrinevelState.MainOnline)
		{
			ShowTooltips();
		}

		ShowTicCellFullName();
	}

	/// <summary>
	/// Covers the four screen strips around cameraArea_rect with one texture. For example, on a
	/// 1920 by 1080 screen with the camera area spanning x 260 to 1660 and y 60 to 1080, the strips
	/// are left 260 wide, top 60 high, right 260 wide, and bottom 0 high.
	/// </summary>
	private void ShowBackgrounds()
	{
		Rect camera_backgroundLeft_rect = new Rect(0, 0, cameraArea_rect.xMin, Screen.height);
		Rect camera_backgroundUp_rect = new Rect(0, 0, Screen.width, cameraArea_rect.yMin);
		Rect camera_backgroundRight_rect = new Rect(cameraArea_rect.xMax, 0, Screen.width - cameraArea_rect.xMax, Screen.height);
		Rect camera_backgroundDown_rect = new Rect(0, cameraArea_rect.yMax, Screen.width, Screen.height - cameraArea_rect.yMax);
		
		GUI.DrawTexture(camera_backgroundLeft_rect, guitextures.background_09);
		GUI.DrawTexture(camera_backgroundUp_rect, guitextures.background_09);
		GUI.DrawTexture(camera_backgroundRight_rect, guitextures.background_09);
		GUI.DrawTexture(camera_backgroundDown_rect, guitextures.background_09);
	}

	/// <summary>
	/// Most checks are independent ifs, so several dialogs can draw in one pass, with later ones
	/// covering earlier ones.
	/// </summary>
	private void ShowMainScreen()
	{
		if (links.guiManager.onShowEditWallLayoutWindow)
		{
			ShowEditWallLayoutWindow();
		}
		if (links.guiManager.onShowIntervalsSettingsWindow)
		{
			ShowSetIntervalsWindow();
		}
		// The budget window is drawn only in PC and Online modes.
		if (links.guiManager.onShowBudgetWindow && (links.guiManager.guiMode == GUIMode.PC || links.guiManager.guiMode == GUIMode.Online))
		{
			ShowBudgetWindow();
		}
		if (links.guiManager.onShowRenderWindow)
		{
			ShowRenderWindow();
		}
		if (links.guiManager.onShowWarningTurnOrientationWindow)
		{
			links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.TurnOrientation);
		}
		if (links.guiManager.onShowFullscreenWarningWindow)
		{
			links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.Fullscreen);
		}
		// Only one border dialog draws at a time, in this priority order.
		if (links.guiManager.onShowChangeBorderLayoutModeWindow)
		{
			links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.BorderLayoutMode);
		}
		else if (links.guiManager.onShowChangeBorderReplaceModeWindow)
		{
			links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.BorderReplaceMode);
		}
		else if (links.guiManager.onShowChangeBorderWallsCountWindow)
		{
			links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.ChangeBorderWallsCount);
		}
		else if (links.guiManager.onShowChangeRemoveBorderWallsCountWindow)
		{
			links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.ChangeRemoveBorderWallsCount);
		}
		else if (links.guiManager.onShowChangeReplaceBorderWallsCountWindow)
		{
			links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.ChangeReplaceBorderWallsCount);
		}

		if (links.guiManager.onShowBadSizeTileReplaceWarningWindow)
		{
			links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.BadSizeTileReplace);
		}
		if (links.guiManager.onShowOverDecorWindow)
		{
			links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.OverDecor);
		}
		if (links.guiManager.onShowEstrellaWindow)
		{
			links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.Estrella);
		}
		if (links.guiManager.onShowMoveRowWindow)
		{
			ShowMoveRowWindow();
		}
		if (links.guiManager.onShowPannoTilesDeficit)
		{
			links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.PannoTilesDeficit);
		}
		if (links.guiManager.onShowBadSizePanno)
		{
			links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.BadSizePanno);
		}
		if (links.guiManager.onShowSaveDesignProjectWindow)
		{
			ShowSaveDesignProjectWindow();
		}
		if (links.guiManager.onShowFastSaveFullProjectWindow)
		{
			ShowFastSaveFullProjectWindow();
		}
		if (links.guiManager.onShowDesignProjectLinkWindow)
		{
			links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.DesignProjectLink);
		}
		if (links.guiManager.onShowAskPrintWindow)
		{
			ShowDialogWindow_PrintDesignProject();
		}
		if (links.guiManager.onShowSaveForExitWindow)
		{
			links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.SaveForExit);
		}
		if (links.guiManager.onShowSaveProjectWindow)
		{
			ShowSaveProjectWindow();
		}
		if (links.guiManager.onShowLoadProjectWindow)
		{
			ShowLoadProjectWindow();
		}
		if (links.guiManager.onShowBugReportFormWindow)
		{
			ShowBugReportFormWindow();
		}
		if (links.guiManager.onShowBugReportPostInfoWindow)
		{
			links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.BugReportPostInfo);
		}
		if (links.guiManager.onShowOrderFormWindow)
		{
			ShowOrderFormWindow();
		}
		// Order post info takes precedence over the upload status dialog.
		if (links.guiManager.onShowOrderPostInfoWindow)
		{
			links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.OrderPostInfo);
		}
		else if (links.guiManager.onShowUploadDesignProjectStatusWindow)
		{
			links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.UploadDesignProjectStatus);
		}
		if (links.guiManager.onShowEmptyOrderWindow)
		{
			links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.EmptyOrder);
		}
		if (links.guiManager.onShowEmptyCustomerWindow)
		{
			links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.EmptyCustomer);
		}
		if (links.guiManager.onShowMinimumCostOrderWarningWindow)
		{
			links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.MinimumCostOrderWarning);
		}
		if (links.guiManager.onShowBaseEditorWindow)
		{
			links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.BaseEditor);
		}
		// This file browser is drawn only in PC and Online modes, and only for its save, load and
		// print directory modes.
		if (links.guiManager.onShowFileBrowser && (links.guiManager.guiMode == GUIMode.PC || links.guiManager.guiMode == GUIMode.Online))
		{
			if (links.fileBrowser.fileBrowserMode == FileBrowserMode.SaveDirectory || links.fileBrowser.fileBrowserMode == FileBrowserMode.LoadDirectory || links.fileBrowser.fileBrowserMode == FileBrowserMode.PrintDirectory)
			{
				ShowFileBrowserWindow_Old();
			}
		}
		if (links.guiManager.onShowPrintersWindow)
		{
			ShowPrintersWindow();
		}
		if (links.guiManager.onShowSaveDesignProjectPostInfo)
		{
			links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.SaveDesignProjectPostInfo);
		}
		if (links.guiManager.onShowWarningResetLayout)
		{
			links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.ResetLayout);
		}
		if (links.guiManager.onShowWarningCreateNewLayout)
		{
			links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.CreateNewLayout);
		}
		if (links.guiManager.onShowApplicationSettingsWindow && (links.guiManager.guiMode == GUIMode.PC || links.guiManager.guiMode == GUIMode.Online))
		{
			ShowApplicationSettingsWindow();
		}
	}

	/// <summary>
	/// The terminal version hides the right panel by zeroing its width; PC and Online draw their
	/// own variants, and any other mode draws nothing here.
	/// </summary>
	private void ShowRightPanel()
	{
		if (links.settingsManager.isQuavirixTerminalVersion)
		{
			rightPanel_width = 0;
		}
		else
		{
			if (links.guiManager.guiMode == GUIMode.PC)
			{
				ShowRightPanel_PC();
			}
			else if (links.guiManager.guiMode == GUIMode.Online)
			{
				ShowRightPanel_Online();
			}
		}
	}

}
