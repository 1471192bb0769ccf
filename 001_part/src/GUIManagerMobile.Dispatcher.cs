using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class GUIManagerMobile : MonoBehaviour
{
	//------ Окна ------//

	[HideInInspector]
	public Rect applicationMenuWindow_rect;
	[HideInInspector]
	public Rect changeBrandWindow_rect;
	[HideInInspector]
	public Rect changeBrandWindowBrandsList_rect;
	[HideInInspector]
	public Rect changeCollectionWindow_rect;
	[HideInInspector]
	public Rect changeCollectionWindowCollectionsList_rect;

	/// <summary>
	/// The comboboxes of the budget rows in screen space, gathered anew every GUI pass.
	/// </summary>
	[HideInInspector]
	public List<Rect> rectsComboboxes_budget_01 = new List<Rect>();

	/// <summary>
	/// Set while a brand or collection dialog is open over the change collection and change brand
	/// windows, which are then disabled.
	/// </summary>
	[HideInInspector]
	public bool anyChangeCollectionDialogOpened;

	[HideInInspector]
	public string searchCollectionString = string.Empty;

	/// <summary>
	/// In the terminal, the print dialog's e-mail button switches the send window to the address
	/// form; closing the send window switches it back.
	/// </summary>
	[HideInInspector]
	public bool terminalSendDesignProjectToMailWindow;

	//------ Отправка на почту ------//

	public int countMails_min = 1;
	public int countMails_max = 5;

	/// <summary>
	/// Longest text a settings field keeps.
	/// </summary>
	public int maxStringLength_01 = 100;

	//------ Магазин ------//

	/// <summary>
	/// How many tiles the shop offers to buy; the minus and plus buttons step through the priced
	/// quantities.
	/// </summary>
	public int countAdditionTilesLimitForBuy = 10;

	[HideInInspector]
	public string mailToShop = string.Empty;

	// The quantities the shop window has a price for, in order.
	private static readonly int[] shopCounts = new int[] { 1, 5, 10, 50, 100, 200 };

	// After the Pro button the Pro window shows how the Pro version is activated.
	private bool onShowProVersionActivation;

	// Whether a keyboard was open at the last Repaint.
	private bool keyboardOpened;

	//------ Смета ------//

	[HideInInspector]
	public float budget_list_scrollValue;
	[HideInInspector]
	public float budget_list_scrollHeight;

	#region Dispatcher

	/// <summary>
	/// Draws the Mobile and Terminal windows whose flags are set, in the GUI pass GUIManager runs.
	/// Escape opens and closes the application menu.
	/// </summary>
	public void ProcessGUI()
	{
		GUIManager gm = links.guiManager;

		// The activation windows GUIManagerOnline draws hold the program until it is activated.
		bool activationShown = gm.onShowActivationWindow || gm.onShowActivationStatusWindow;

		// An Escape that closes the keyboard (the phone's back key) is the keyboard's: the state is
		// the one of the last frame, as the key closes the keyboard before the GUI passes.
		Event current = Event.current;
		if (current.type == EventType.KeyDown && current.keyCode == KeyCode.Escape && !keyboardOpened && !activationShown)
		{
			bool open = !gm.onShowApplicationMenuWindow;
			links.guiManagerGeneral.AskApplicationPassword(links.settingsManager.menuLocked && open, () => gm.OpenCloseApplicationMenuWindow(open));
			current.Use();
		}
		if (current.type == EventType.Repaint)
		{
			keyboardOpened = links.guiManagerGeneral.IsTouchScreenKeyboardOpened();
		}

		anyChangeCollectionDialogOpened = gm.onShowActionsForBrandWindow ||
										  gm.onShowActionsForCollectionWindow ||
										  gm.onShowDeleteBrandWindow ||
										  gm.onShowDeleteCollectionWindow ||
										  gm.onShowRenameBrandWindow ||
										  gm.onShowRenameCollectionWindow;
		rectsComboboxes_budget_01.Clear();
		if (!gm.onShowSendDesignProjectWindow)
		{
			terminalSendDesignProjectToMailWindow = false;
		}

		// The on-screen keyboard and the activation windows are drawn over these windows; they
		// wait while one is open.
		GUIState guiState = gm.DisableGUI(gm.onShowVirtualKeyboard || activationShown);

		// The brand and collection windows and the editor's dialogs opened with the file browser
		// lie over it.
		if (gm.onShowFileBrowser)
		{
			GUIState fileBrowserState = gm.DisableGUI(gm.onShowChangeCollectionWindow || gm.onShowChangeBrandWindow || anyChangeCollectionDialogOpened || gm.onShowRenameCreatedBrand || gm.onShowRenameCreatedCollection);
			ShowFileBrowserWindow();
			gm.EnableGUI(fileBrowserState);
		}
		if (gm.onShowChangeCollectionWindow)
		{
			ShowChangeCollectionWindow();
		}
		if (gm.onShowChangeBrandWindow)
		{
			ShowChangeBrandWindow();
		}
		if (gm.onShowChangelogWindow)
		{
			ShowChangelogWindow();
		}
		if (gm.onShowBudgetWindow)
		{
			ShowBudgetPage_01();
		}
		if (gm.onShowApplicationSettingsWindow)
		{
			if (gm.guiMode == GUIMode.Terminal)
			{
				ShowApplicationSettingsWindow_Main_Terminal();
			}
			else
			{
				ShowApplicationSettingsWindow_Main_Mobile();
			}
		}
		if (gm.onShowSendDesignProjectWindow)
		{
			if (gm.guiMode == GUIMode.Terminal && !terminalSendDesignProjectToMailWindow)
			{
				ShowDialogWindow_SendDesignProject_Terminal();
			}
			else
			{
				ShowDialogWindow_SendDesignProject_Mobile();
			}
		}
		if (gm.onShowSendDesignProjectPostInfo)
		{
			links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.SendDesignProjectPostInfo);
		}
		if (gm.onShowPrintWarningWindow)
		{
			links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.PrintWarning);
		}
		if (gm.onShowShopWindow)
		{
			ShowShopWindow();
		}
		if (gm.onShowShopStatus_01)
		{
			if (onShowProVersionActivation)
			{
				ShowShopWindow_PreProVersion();
			}
			else
			{
				ShowBuyProWindow();
			}
		}
		if (gm.onShowApplicationMenuWindow)
		{
			ShowApplicationMenuWindow();
		}
		if (gm.onShowApplicationPasswordWindow)
		{
			links.guiManagerGeneral.ShowApplicationPasswordWindow();
		}

		gm.EnableGUI(guiState);
	}

	#endregion

	#region Helpers

	/// <summary>
	/// The screen rect of a rect drawn inside nested groups.
	/// </summary>
	public Rect GetWorldRect(Rect[] _parentRects, Rect _rect)
	{
		return links.guiManagerOnline.GetWorldRect(_parentRects, _rect);
	}

	/// <summary>
	/// Height a rich text takes at the given width, measured with the label style ShowLabel draws
	/// it with (size scaled by ratio, as ShowLabel does).
	/// </summary>
	public float CalcHeight_richText(string _label_text, int _label_fontSize, TextAnchor _label_textAnchor, float _targetWidth, bool _wordWrap = true)
	{
		GUIStyle style = _wordWrap ? links.guiManagerGeneral.styles.label_wordWrap_ul : links.guiManagerGeneral.styles.label_ul;
		style = new GUIStyle(style);
		style.alignment = _label_textAnchor;
		_label_fontSize = Mathf.RoundToInt(_label_fontSize * links.guiManager.ratio);
		if (_label_fontSize != 0)
		{
			style.fontSize = _label_fontSize;
			_label_text = "<size=" + _label_fontSize + ">" + _label_text + "</size>";
		}
		return style.CalcHeight(new GUIContent(_label_text), _targetWidth);
	}

	#endregion

	#region Application menu

	private void MenuPanel_SaveProjectButton_Click()
	{
		links.guiManager.OpenCloseApplicationMenuWindow(false);
		links.guiManager.OpenCloseSaveProjectWindow(true);
	}

	private void MenuPanel_LoadProjectButton_Click()
	{
		links.guiManager.OpenCloseApplicationMenuWindow(false);
		links.guiManager.OpenCloseLoadProjectWindow(true);
	}

	/// <summary>
	/// Turns the learn tips on or off; the menu stays open and shows the new state.
	/// </summary>
	private void MenuPanel_LearntipsButton_Click()
	{
		if (links.settingsManager.allowLearntips)
		{
			links.general.DisableLearntips();
		}
		else
		{
			links.general.EnableLearntips();
		}
	}

	/// <summary>
	/// Opens the collection editor on the collection selected on the main screen.
	/// </summary>
	private void MenuPanel_EditCollectionsButton_Click()
	{
		links.guiManager.OpenCloseEditCollectionWindow(true);
		links.collectionEditor.ChangeCollectionForEditCollectionWindow(links.parser.GetCollectionByNameAndBrand(links.parser.selectedCollection.collectionName,
			links.parser.selectedCollection.brandName,
			Parser.GetAllCollectionsForBrands(links.parser.brandsTemp_01)));
		links.guiManager.OpenCloseApplicationMenuWindow(false);
	}

	private void MenuPanel_HelpButton_Click()
	{
		links.guiManager.OpenCloseApplicationMenuWindow(false);
		links.guiManagerOnline.OpenReadme();
	}

	private void MenuPanel_ApplicationSettingsButton_Click()
	{
		links.guiManager.OpenCloseApplicationMenuWindow(false);
		links.guiManager.OpenCloseApplicationSettingWindow(true);
	}

	/// <summary>
	/// Leaving goes through the dialog that offers to save the project first.
	/// </summary>
	private void MenuPanel_QuitButton_Click()
	{
		links.guiManager.OpenCloseApplicationMenuWindow(false);
		links.guiManager.onShowSaveForExitWindow = true;
	}

	#endregion

	#region Application settings

	private void ApplicationSettingsWindow_MoneyUnitsLeftArrowButton_Click()
	{
		// Steps back through the currencies, from the first to the last.
		int id = (int)links.general.currentUnits_money - 1;
		if (id < 0) id = Enum.GetNames(typeof(MoneyUnits)).Length - 1;
		links.settingsManager.SetUnitMoney((MoneyUnits)id);
	}

	private void ApplicationSettingsWindow_MoneyUnitsRightArrowButton_Click()
	{
		int id = (int)links.general.currentUnits_money + 1;
		if (id >= Enum.GetNames(typeof(MoneyUnits)).Length) id = 0;
		links.settingsManager.SetUnitMoney((MoneyUnits)id);
	}

	/// <summary>
	/// Metric, inch fractions, inch decimals, then metric again.
	/// </summary>
	private void ApplicationSettingsWindow_MeasurementSystemLeftArrowButton_Click()
	{
		if (General.measurementSystem == MeasurementSystem.Metric) links.general.ChangeMeasurementSystem(MeasurementSystem.ImperialFractal);
		else if (General.measurementSystem == MeasurementSystem.ImperialFractal) links.general.ChangeMeasurementSystem(MeasurementSystem.ImperialDecimal);
		else if (General.measurementSystem == MeasurementSystem.ImperialDecimal) links.general.ChangeMeasurementSystem(MeasurementSystem.Metric);
	}

	/// <summary>
	/// The same cycle in reverse.
	/// </summary>
	private void ApplicationSettingsWindow_MeasurementSystemRightArrowButton_Click()
	{
		if (General.measurementSystem == MeasurementSystem.Metric) links.general.ChangeMeasurementSystem(MeasurementSystem.ImperialDecimal);
		else if (General.measurementSystem == MeasurementSystem.ImperialDecimal) links.general.ChangeMeasurementSystem(MeasurementSystem.ImperialFractal);
		else if (General.measurementSystem == MeasurementSystem.ImperialFractal) links.general.ChangeMeasurementSystem(MeasurementSystem.Metric);
	}

	private void ApplicationSettingsWindow_OpenApplicationStatistics_Click()
	{
		links.guiManager.OpenCloseApplicationsStatisticsWindow(true);
	}

	private void ApplicationSettingsWindow_DesignProjectSettingsButton_Click()
	{
		links.guiManager.onShowDesignProjectSettingsWindow = true;
	}

	private void ApplicationSettingsWindow_MailSendingSettingsButton_Click()
	{
		links.guiManager.onShowMailSendingSettingsWindow = true;
	}

	private void ApplicationSettingsWindow_TabletsSyncSettingsButton_Click()
	{
		links.guiManager.onShowTabletsSyncSettingsWindow = true;
	}

	private void ApplicationSettingsWindow_ExportCollectionsAsTableWithImagesButton_Click()
	{
		StartCoroutine(links.parser.ExportCollectionsAsTableWithImages());
	}

	private void ApplicationSettingsWindow_CreateBlackStickersButton_Click()
	{
		StartCoroutine(links.parser.CreateStickers(false));
	}

	private void ApplicationSettingsWindow_CreateColorStickersButton_Click()
	{
		StartCoroutine(links.parser.CreateStickers(true));
	}

	/// <summary>
	/// Drops the edits by reading the settings again, and closes.
	/// </summary>
	private void ApplicationSettingsWindow_CancelButton_Click()
	{
		links.settingsManager.CheckSettings();
		links.guiManager.OpenCloseApplicationSettingWindow(false);
	}

	/// <summary>
	/// Corrects the typed numbers, saves the settings and closes.
	/// </summary>
	private void ApplicationSettingsWindow_DoneButton_Click()
	{
		CorrectQualityDesignProject();

		// Expense text that does not read as a number goes back to its default.
		try { Convert.ToSingle(links.settingsManager.primerExpense); }
		catch { links.settingsManager.primerExpense = links.settingsManager.primerExpenseDefault; }
		try { Convert.ToSingle(links.settingsManager.groutExpense); }
		catch { links.settingsManager.groutExpense = links.settingsManager.groutExpenseDefault; }
		try { Convert.ToSingle(links.settingsManager.glueExpense); }
		catch { links.settingsManager.glueExpense = links.settingsManager.glueExpenseDefault; }

		links.settingsManager.SaveSettings();
		links.guiManager.OpenCloseApplicationSettingWindow(false);
	}

	private void DesignProjectSettingsWindow_DoneButton_Click()
	{
		CorrectQualityDesignProject();
		links.guiManager.onShowDesignProjectSettingsWindow = false;
	}

	private void MailSendingSettingsWindow_DoneButton_Click()
	{
		links.guiManager.onShowMailSendingSettingsWindow = false;
	}

	private void TabletsSyncSettingsWindow_DoneButton_Click()
	{
		links.guiManager.onShowTabletsSyncSettingsWindow = false;
	}

	/// <summary>
	/// The design project quality is a whole percent from 0 to 100; text that is no number
	/// becomes 100.
	/// </summary>
	private void CorrectQualityDesignProject()
	{
		try
		{
			float quality = Mathf.Clamp(Convert.ToSingle(links.settingsManager.qualityDesignProject), 0f, 100f);
			links.settingsManager.qualityDesignProject = quality.ToString("f0");
		}
		catch
		{
			links.settingsManager.qualityDesignProject = "100";
		}
	}

	#endregion

	#region Budget

	/// <summary>
	/// The budget page: a row for each used tile (its price, the reserve arrows, the amount and the
	/// cost), the total cost and Close. The list scrolls by the arrows when the rows do not fit.
	/// </summary>
	private void ShowBudgetPage_01()
	{
		float ratio = links.guiManager.ratio;
		float windowWidth = links.guiManagerGeneral.windows_maxWidth;
		float windowHeight = links.guiManagerGeneral.windows_maxHeight;
		Rect window_rect = new Rect(Screen.width / 2f - windowWidth / 2f, Screen.height / 2f - windowHeight / 2f, windowWidth, windowHeight);
		float offset = 50f * ratio;
		Rect title_rect = new Rect(0, 0, windowWidth, 90f * ratio);
		Rect closeButton_rect = new Rect(windowWidth - links.guiManagerGeneral.standartButton_width_01 - offset, windowHeight - links.guiManagerGeneral.standartButton_height_01 - offset, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);
		Rect total_rect = new Rect(offset, closeButton_rect.yMin, closeButton_rect.xMin - offset * 2f, closeButton_rect.height);
		float scrollButtonHeight = 85f * ratio;
		Rect scrollUp_rect = new Rect(offset, title_rect.yMax + links.guiManagerGeneral.standartOffset_02, windowWidth - offset * 2f, scrollButtonHeight);
		Rect scrollDown_rect = new Rect(offset, closeButton_rect.yMin - scrollButtonHeight - links.guiManagerGeneral.standartOffset_02, scrollUp_rect.width, scrollButtonHeight);
		Rect list_rect = new Rect(offset, scrollUp_rect.yMax + links.guiManagerGeneral.standartOffset_01, scrollUp_rect.width, scrollDown_rect.yMin - scrollUp_rect.yMax - links.guiManagerGeneral.standartOffset_01 * 2f);
		Rect arrow_rect = new Rect(scrollUp_rect.width / 2f - 400f * ratio / 2f, scrollUp_rect.height / 2f - 48f * ratio / 2f, 400f * ratio, 48f * ratio);

		// A row ends with the line under its amount; the vertical layout puts the cost under the price.
		float rowHeight = ((links.guiManager.orientation == Orientation.Horizontal) ? 360f : 440f) * ratio;
		List<UsedTic> budgetTics = links.budgeter.budgetTics;
		budget_list_scrollHeight = Mathf.Max(0f, rowHeight * budgetTics.Count - list_rect.height);
		float scrollOffset = budget_list_scrollHeight * Mathf.Clamp01(budget_list_scrollValue);

		links.guiManagerGeneral.DrawFadeBackground();
		links.guiManagerGeneral.DrawShadowForWindow(window_rect);

		GUI.BeginGroup(window_rect, string.Empty, styles.window);

		GUI.DrawTexture(title_rect, guitextures.window_title_background);
		links.guiManagerGeneral.ShowLabel(title_rect, Translator.GetString("Смета"), "434343", 50, TextAnchor.MiddleCenter);

		if (budget_list_scrollHeight > 0f)
		{
			if (links.guiManagerGeneral.ShowButton(scrollDown_rect, guitextures.scrollArrow_down, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, arrow_rect))
			{
				links.guiManagerGeneral.ScrollList(ref budget_list_scrollValue, links.guiManagerGeneral.scrollSpeed * Time.deltaTime, -1f, budget_list_scrollHeight);
			}
			if (links.guiManagerGeneral.ShowButton(scrollUp_rect, guitextures.scrollArrow_up, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, arrow_rect))
			{
				links.guiManagerGeneral.ScrollList(ref budget_list_scrollValue, links.guiManagerGeneral.scrollSpeed * Time.deltaTime, 1f, budget_list_scrollHeight);
			}
		}

		GUI.BeginGroup(list_rect);
		for (int i = 0; i < budgetTics.Count; i++)
		{
			Rect row_rect = new Rect(0, rowHeight * i - scrollOffset, list_rect.width, rowHeight);
			if (row_rect.yMax > 0f && row_rect.yMin < list_rect.height)
			{
				ShowBudgetRow(row_rect, budgetTics[i], i);
			}
		}
		GUI.EndGroup();

		links.guiManagerGeneral.ShowLabel(total_rect, Translator.GetString("Стоимость") + ": " + links.budgeter.GetTotalTilesCost().ToString("f2") + " " + UnitsManager.GetUnitsMoneyStringByEnum(links.general.currentUnits_money, Translator.language).Trim(), "434343", 50, TextAnchor.MiddleLeft);

		if (links.guiManagerGeneral.ShowButton(closeButton_rect, Translator.GetString("Закрыть"), styles.standartButton_04, "ffffff", 50, TextAnchor.MiddleCenter))
		{
			links.guiManager.OpenCloseBudgetWindow(false);
		}

		GUI.EndGroup();
	}

	private void BudgetRow_ArrowLeftButton_Click(UsedTic _budgetTic)
	{
		links.budgeter.ChangeReserveCount(-1, _budgetTic);
	}

	private void BudgetRow_ArrowRightButton_Click(UsedTic _budgetTic)
	{
		links.budgeter.ChangeReserveCount(1, _budgetTic);
	}

	#endregion

	#region Shop

	private void ShopWindow_TargetCountMinusButton_Click()
	{
		int index = Array.IndexOf(shopCounts, countAdditionTilesLimitForBuy);
		countAdditionTilesLimitForBuy = shopCounts[Mathf.Clamp(index - 1, 0, shopCounts.Length - 1)];
	}

	private void ShopWindow_TargetCountPlusButton_Click()
	{
		int index = Array.IndexOf(shopCounts, countAdditionTilesLimitForBuy);
		countAdditionTilesLimitForBuy = shopCounts[Mathf.Clamp(index + 1, 0, shopCounts.Length - 1)];
	}

	/// <summary>
	/// A purchase needs the buyer's e-mail. The code reaches no payment service, so the state of
	/// the purchase cannot be learnt and the dialog saying so is shown.
	/// </summary>
	private void ShopWindow_BuyTilesButton_Click()
	{
		if (!IsMail(mailToShop))
		{
			links.guiManager.onShowShopMailWarning = true;
			return;
		}
		links.guiManager.onShowShopStatusUnknownWarning = true;
	}

	/// <summary>
	/// The Pro version is bought from the payment service; the code reaches none, so the state of
	/// the purchase cannot be learnt and the dialog saying so is shown (a paid purchase would turn
	/// the window to the activation instructions).
	/// </summary>
	private void BuyProWindow_BuyProButton_Click()
	{
		links.guiManager.onShowShopStatusUnknownWarning = true;
	}

	/// <summary>
	/// Closes the shop, the Pro window and the Pro activation instructions.
	/// </summary>
	private void ShopWindow_CancelButton_Click()
	{
		links.guiManager.onShowShopWindow = false;
		links.guiManager.onShowShopStatus_01 = false;
		onShowProVersionActivation = false;
	}

	/// <summary>
	/// An address with one "@" and a dot in the part after it, e.g. "a@b.c".
	/// </summary>
	private bool IsMail(string _mail)
	{
		string mail = _mail.Trim();
		int at = mail.IndexOf('@');
		return at > 0 && at == mail.LastIndexOf('@') && mail.IndexOf('.', at) > at + 1 && !mail.EndsWith(".") && mail.IndexOf(' ') < 0;
	}

	#endregion

	#region Change collection and change brand windows

	/// <summary>
	/// Opens or closes a brand's collections; the other brands close. The list is then moved so
	/// the brand keeps its place on screen. The scroll value is the brand's shift over the whole
	/// list height, as ShowChangeCollectionWindow reads it.
	/// </summary>
	private IEnumerator ChangeCollectionWindow_BrandItem_Click(Brand _brand, List<Brand> _brands, float _rowHeight, float _rowsOffset, float _yMin)
	{
		yield return null;

		_brand.opened_changeCollectionWindow = !_brand.opened_changeCollectionWindow;
		foreach (Brand brand in _brands)
		{
			if (brand != _brand)
			{
				brand.opened_changeCollectionWindow = false;
			}
		}

		int countRows_total = 0;
		int countRows_before = 0;
		bool before = true;
		foreach (Brand brand in _brands)
		{
			if (brand == _brand)
			{
				before = false;
			}
			int rows = 1 + (brand.opened_changeCollectionWindow ? brand.collections.Count : 0);
			countRows_total += rows;
			if (before)
			{
				countRows_before += rows;
			}
		}

		float totalHeight = _rowHeight * countRows_total + _rowsOffset * (countRows_total - 1);
		float yMin_world = (_rowHeight + _rowsOffset) * countRows_before;
		if (totalHeight > 0f)
		{
			links.guiManagerGeneral.changeCollection_list_scrollValue = (yMin_world - _yMin) / totalHeight;
		}
	}

	/// <summary>
	/// A collection's name makes it the current collection of the window.
	/// </summary>
	private void ChangeCollectionWindow_CollectionItem_Click(Collection _collection)
	{
		links.guiManager.collectionForChangeCollectionWindow = _collection;
	}

	/// <summary>
	/// Takes the collection: into the collection editor when it is open, otherwise onto the main
	/// screen's palette. The window closes.
	/// </summary>
	private void ChangeCollectionWindow_SelectCollectionButton_Click(Collection _collection)
	{
		links.guiManager.collectionForChangeCollectionWindow = _collection;
		if (links.guiManager.onShowEditCollectionWindow)
		{
			links.collectionEditor.ChangeCollectionForEditCollectionWindow(_collection);
		}
		else
		{
			StartCoroutine(links.general.ChangeCollectionWrapper_Online(_collection, false, true, true));
			links.general.SetTicCellsPalette_selectedCollection();
			links.general.SetTicCellsPalette_searchedExtraCollections();
		}
		links.guiManager.onShowChangeCollectionWindow = false;
	}

	/// <summary>
	/// Opens the collection editor on the collection.
	/// </summary>
	private void ChangeCollectionWindow_EditCollectionButton_Click(Collection _collection)
	{
		links.guiManager.onShowChangeCollectionWindow = false;
		if (!links.guiManager.onShowEditCollectionWindow)
		{
			links.guiManager.OpenCloseEditCollectionWindow(true);
			_collection = links.parser.GetCollectionByNameAndBrand(_collection.collectionName, _collection.brandName, Parser.GetAllCollectionsForBrands(links.parser.brandsTemp_01));
		}
		links.collectionEditor.ChangeCollectionForEditCollectionWindow(_collection);
	}

	/// <summary>
	/// The search field is typed on the on-screen keyboard; the list filters while typing.
	/// </summary>
	private void ChangeCollectionWindow_SearchCollectionByNameButton_Click()
	{
		links.guiManagerGeneral.OpenTouchScreenKeyboard("searchCollectionByName", searchCollectionString, string.Empty, (int)STouchScreenKeyboardType.DEFAULT, false, false, false, false, string.Empty, Translator.GetString("название коллекции"));
	}

	/// <summary>
	/// Adds a new collection in the collection editor: to the current brand, or to a brand chosen
	/// next. Its tiles are added first, as with the editor's own button.
	/// </summary>
	private void ChangeCollectionWindow_AddCollectionButton_Click(bool _toCurrentBrand)
	{
		links.guiManager.onShowChangeCollectionWindow = false;
		if (!links.guiManager.onShowEditCollectionWindow)
		{
			links.guiManager.OpenCloseEditCollectionWindow(true);
		}
		links.collectionEditor.onAddCollection = true;
		links.collectionEditor.onAddTile = true;
		links.collectionEditor.addCollectionToCurrentBrand = _toCurrentBrand;
		links.guiManager.OpenCloseChangeAddTilesModeWindow(true);
	}

	private void ChangeBrandWindow_BrandItem_Click(Brand _brand)
	{
		links.guiManagerOnline.ChangeBrandWindow_BrandItem_Click(_brand);
	}

	private void ChangeBrandWindow_CancelButton_Click()
	{
		links.guiManagerOnline.ChangeBrandWindow_CancelButton_Click();
	}

	private void ChangeBrandWindow_AddBrand_Click()
	{
		links.guiManagerOnline.ChangeBrandWindow_AddBrand_Click();
	}

	#endregion

	#region File browser

	private void FileBrowser_ParentItem_Click(int _index, string[] _allDirectories)
	{
		links.guiManagerOnline.FileBrowser_ParentItem_Click(_index, _allDirectories);
	}

	private void FileBrowser_DirectoryItem_Click(int i)
	{
		links.guiManagerOnline.FileBrowser_DirectoryItem_Click(i);
	}

	private void FileBrowser_FileItem_Click(int i)
	{
		links.guiManagerOnline.FileBrowser_FileItem_Click(i);
	}

	private void FileBrowser_DoneButton_Click()
	{
		links.guiManagerOnline.FileBrowser_DoneButton_Click();
	}

	#endregion
}
