/*
 * Draws, with Unity's immediate-mode GUI, the brand and collection drop-down of the left panel and
 * the save, load and user name windows for projects, redrawing them on every GUI pass from state
 * held in links.parser, links.saver and links.guiManager. The drop-down and the load list share
 * one pattern: a 0..1 scroll value is turned into a pixel offset, rows wholly outside the clip
 * group are skipped, and a scrollbar appears only when the rows overflow. The save and load
 * windows disable their own controls while a wait window, the file browser or the user name window
 * is up, then draw the user name window on top after restoring the GUI. Actions that reach Saver
 * or change the brand or collection run as coroutines started from here.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class GUIManagerOnline : MonoBehaviour
{
	#region ShowCombobox
	/// <summary>
	/// Draws the brand or collection drop-down of the left panel at _rect: the head shows the
	/// selected brand or collection and opens or closes the list (_opened). The open list lies
	/// under the head, scrolls by _scrollValue (0..1) and reports its screen rect in _listRect for
	/// the mouse wheel. A picked brand or collection becomes the selected one.
	/// </summary>
	private void ShowCombobox(Rect _rect, ComboboxReason _reason, ref bool _opened, ref float _scrollValue, ref Rect _listRect)
	{
		List<string> items = new List<string>();
		string current = string.Empty;
		// May be null when no brand matches the selected collection's brand name; the collection
		// list then stays empty, so no row can be picked and the index into
		// currentBrand.collections further down is never reached.
		Brand currentBrand = links.parser.GetBrandByName(links.parser.selectedCollection.brandName, links.parser.brands);

		if (_reason == ComboboxReason.Brands_palette)
		{
			foreach (Brand brand in links.parser.brands)
			{
				// Items keep the order of links.parser.brands, so a picked row index is also the
				// index into that list.
				items.Add(brand.brandName);
			}
			current = links.parser.selectedCollection.brandName;
		}
		else if (_reason == ComboboxReason.Collections_palette)
		{
			if (currentBrand != null)
			{
				foreach (Collection collection in currentBrand.collections)
				{
					items.Add(collection.collectionName);
				}
			}
			current = links.parser.selectedCollection.collectionName;
		}

		if (GUI.Button(_rect, current, styles.combobox_01))
		{
			// In the Mobile and Terminal modes the collection is changed in their change collection window.
			if (_reason == ComboboxReason.Collections_palette && (links.guiManager.guiMode == GUIMode.Mobile || links.guiManager.guiMode == GUIMode.Terminal))
			{
				links.guiManager.collectionForChangeCollectionWindow = links.parser.selectedCollection;
				links.guiManager.onShowChangeCollectionWindow = true;
			}
			else
			{
				_opened = !_opened;
			}
		}
		// A square at the right end of the head, its side equal to the head's height.
		Rect arrow_rect = new Rect(_rect.xMax - _rect.height, _rect.yMin, _rect.height, _rect.height);
		Texture2D arrow = _opened ? guitextures.combobox_arrow_on : guitextures.combobox_arrow_off;
		if (arrow != null)
		{
			GUI.DrawTexture(arrow_rect, arrow, ScaleMode.ScaleToFit);
		}

		if (!_opened)
		{
			// A closed list reports an empty rect, so no list area is left behind for the wheel to
			// act on.
			_listRect = new Rect();
			return;
		}

		// At most ten rows are visible; a longer list scrolls.
		float row_height = _rect.height;
		// The lower bound of 1 gives an empty list a one-row-high box rather than a zero-height
		// one.
		int visibleRows = Mathf.Clamp(items.Count, 1, 10);
		_listRect = new Rect(_rect.xMin, _rect.yMax, _rect.width, row_height * visibleRows);
		// Example: 15 items at a row height of 30 show 10 rows (300 px), so the scroll height is
		// 15 * 30 - 300 = 150 and a scroll value of 0.4 shifts rows up by 60 px.
		float list_scrollHeight = Mathf.Max(0f, row_height * items.Count - _listRect.height);
		_scrollValue = Mathf.Clamp(_scrollValue, 0f, 1f);
		float list_scrollOffset = list_scrollHeight * _scrollValue;
		// Rows are narrowed by the scrollbar width only when there is something to scroll, so they
		// don't run under the bar.
		float row_width = list_scrollHeight > 0f ? _listRect.width - standartScrollbar_width : _listRect.width;

		int pickedIndex = -1;
		GUI.BeginGroup(_listRect, string.Empty, styles.background_01);
		for (int i = 0; i < items.Count; i++)
		{
			Rect row_rect = new Rect(0f, i * row_height - list_scrollOffset, row_width, row_height);
			// With the 60 px offset above, row 0 spans -60..-30 and is skipped, and row 2 starts
			// at 0 and is drawn.
			if (row_rect.yMax <= 0f || row_rect.yMin >= _listRect.height)
			{
				continue;
			}
			if (GUI.Button(row_rect, items[i], items[i] == current ? styles.comboboxHeadItem : styles.comboboxItem))
			{
				pickedIndex = i;
			}
		}
		GUI.EndGroup();

		if (list_scrollHeight > 0f)
		{
			// Drawn after EndGroup in the parent's coordinates, over the right strip the narrowed
			// rows leave free.
			ShowVerticalScrollbar(new Rect(_listRect.xMax - standartScrollbar_width, _listRect.yMin, standartScrollbar_width, _listRect.height), ref _scrollValue, 0f, 1f);
		}

		// The pick is acted on only after the group and scrollbar are finished, and closing the
		// list here also clears its rect.
		if (pickedIndex != -1)
		{
			_opened = false;
			_listRect = new Rect();
			if (_reason == ComboboxReason.Brands_palette)
			{
				StartCoroutine(links.general.ChangeBrandForLeftPanelOfMainScreen(links.parser.brands[pickedIndex]));
			}
			else if (_reason == ComboboxReason.Collections_palette)
			{
				StartCoroutine(links.general.ChangeCollectionWrapper_Online(currentBrand.collections[pickedIndex], false, true, true));
			}
		}
	}
	#endregion

	#region ShowSaveProjectWindow
	/// <summary>
	/// The project save window: the name of the save (prepared by Saver when the window opened;
	/// left empty, the save gets Saver's default name), the saves folder (chosen with the folder
	/// picker, outside Online mode), Save and Close.
	/// </summary>
	private void ShowSaveProjectWindow()
	{
		// The window's own controls are disabled while any of these overlays is up, so clicks go
		// only to the overlay.
		bool disable_gui = links.guiManager.onShowWaitWindow || links.guiManager.onShowFileBrowser || links.guiManager.onShowUsernameWindow;
		GUIState guistate = links.guiManager.DisableGUI(disable_gui);
		if (!links.guiManager.onShowWaitWindow) links.guiManager.FadeGUI();

		float w = 600f;
		float h = 300f;
		Rect window_rect = new Rect(Screen.width / 2f - w / 2f, Screen.height / 2f - h / 2f, w, h);

		Rect title_rect = new Rect(50, 20, w - 100, briefs_height);
		Rect closeButton_rect = new Rect(w - closeButton_width - 15, 15, closeButton_width, closeButton_height);
		Rect nameLabel_rect = new Rect(title_rect.xMin, title_rect.yMax + 30, w - 100, 25);
		Rect nameField_rect = new Rect(nameLabel_rect.xMin, nameLabel_rect.yMax + 5, nameLabel_rect.width, 33);
		Rect folderButton_rect = new Rect(nameField_rect.xMin, nameField_rect.yMax + 10, nameField_rect.width, 33);
		Rect saveButton_rect = new Rect(w - mainButton_width - 5, h - mainButton_height - 5, mainButton_width, mainButton_height);

		GUI.BeginGroup(window_rect, string.Empty, styles.window);

		GUI.Label(title_rect, Translator.GetString("Сохранить проект"), styles.label_02);
		if (GUI.Button(closeButton_rect, string.Empty, styles.closeButton))
		{
			links.guiManager.OpenCloseSaveProjectWindow(false);
		}

		GUI.Label(nameLabel_rect, Translator.GetString("Название проекта"), styles.label_01);
		links.saver.saveName = GUI.TextField(nameField_rect, links.saver.saveName, styles.textField_02);
		// Typed text longer than maxStringLength_01 is cut back on the same pass, so the stored
		// name never exceeds it.
		if (links.saver.saveName.Length > maxStringLength_01)
		{
			links.saver.saveName = links.saver.saveName.Substring(0, maxStringLength_01);
		}

		if (links.guiManager.guiMode != GUIMode.Online)
		{
			if (GUI.Button(folderButton_rect, Translator.GetString("В папку") + " " + links.saver.savesFolderUri, styles.standartBlueButton_01))
			{
				links.guiManager.OpenCloseFileBrowser(true, FileBrowserMode.SaveDirectory);
			}
		}

		if (GUI.Button(saveButton_rect, Translator.GetString("Сохранить"), styles.standartOrangeButton_02))
		{
			// An empty name gets the default name Saver prepares for a new save.
			if (links.saver.saveName.Trim() == string.Empty)
			{
				// This runs before the window closes and Save starts, so Save sees the prepared
				// name.
				links.saver.CheckSaves_offline(0);
			}
			links.guiManager.OpenCloseSaveProjectWindow(false);
			// The window is closed first and the save then runs as a coroutine.
			StartCoroutine(links.saver.Save(true));
		}

		GUI.EndGroup();
		links.guiManager.EnableGUI(guistate);

		if (links.guiManager.onShowUsernameWindow)
		{
			ShowUsernameWindow();
		}
	}
	#endregion

	#region ShowLoadProjectWindow
	/// <summary>
	/// The project load window: the saves Saver listed when the window opened, filtered by name and
	/// sorted by name or date, from the saves folder (chosen with the folder picker, outside Online
	/// mode); a row selects a save, Load loads it, Delete deletes it, Close closes.
	/// </summary>
	private void ShowLoadProjectWindow()
	{
		bool disable_gui = links.guiManager.onShowWaitWindow || links.guiManager.onShowFileBrowser || links.guiManager.onShowUsernameWindow;
		GUIState guistate = links.guiManager.DisableGUI(disable_gui);
		if (!links.guiManager.onShowWaitWindow) links.guiManager.FadeGUI();

		float w = 700f;
		// Example: a 900 px screen gives 800, clamped to 700; a 350 px screen gives 250, raised to
		// 300.
		float h = Mathf.Clamp(Screen.height - 100f, 300f, 700f);
		Rect window_rect = new Rect(Screen.width / 2f - w / 2f, Screen.height / 2f - h / 2f, w, h);

		Rect title_rect = new Rect(50, 20, w - 100, briefs_height);
		Rect closeButton_rect = new Rect(w - closeButton_width - 15, 15, closeButton_width, closeButton_height);
		Rect filterLabel_rect = new Rect(title_rect.xMin, title_rect.yMax + 20, 120, 33);
		Rect filterField_rect = new Rect(filterLabel_rect.xMax, filterLabel_rect.yMin, 230, 33);
		Rect sortByName_rect = new Rect(filterField_rect.xMax + 10, filterLabel_rect.yMin, 120, 33);
		Rect sortByDate_rect = new Rect(sortByName_rect.xMax + 5, filterLabel_rect.yMin, 120, 33);
		Rect loadButton_rect = new Rect(w - mainButton_width - 5, h - mainButton_height - 5, mainButton_width, mainButton_height);
		Rect deleteButton_rect = new Rect(loadButton_rect.xMin - mainButton_width - 5, loadButton_rect.yMin, mainButton_width, mainButton_height);
		// The folder row keeps its place in Online mode too, where no button is drawn, so the list
		// starts at the same height in every mode.
		Rect folderButton_rect = new Rect(title_rect.xMin, filterLabel_rect.yMax + 10, w - 100, 33);
		// The list fills the space between the folder row and the bottom buttons, with 15 px left
		// above and below.
		Rect list_rect = new Rect(title_rect.xMin, folderButton_rect.yMax + 15, w - 100, loadButton_rect.yMin - folderButton_rect.yMax - 30);

		GUI.BeginGroup(window_rect, string.Empty, styles.window);

		GUI.Label(title_rect, Translator.GetString("Загрузить проект"), styles.label_02);
		if (GUI.Button(closeButton_rect, string.Empty, styles.closeButton))
		{
			links.guiManager.OpenCloseLoadProjectWindow(false);
		}

		// Filter and sort
		GUI.Label(filterLabel_rect, Translator.GetString("Поиск"), styles.label_01);
		string filter = GUI.TextField(filterField_rect, links.saver.savesFilterString, styles.textField_02);
		// The displayed list is rebuilt only on a pass where the text actually changed, not on
		// every redraw.
		if (filter != links.saver.savesFilterString)
		{
			links.saver.savesFilterString = filter;
			links.saver.CreateDisplayedSavesList();
		}
		if (GUI.Button(sortByName_rect, Translator.GetString("По имени"), links.saver.savesSortMode == 0 ? styles.standartOrangeButton_01 : styles.standartBlueButton_01))
		{
			links.saver.SetSavesSortMode(0);
		}
		if (GUI.Button(sortByDate_rect, Translator.GetString("По дате"), links.saver.savesSortMode == 1 ? styles.standartOrangeButton_01 : styles.standartBlueButton_01))
		{
			links.saver.SetSavesSortMode(1);
		}
		if (links.guiManager.guiMode != GUIMode.Online)
		{
			if (GUI.Button(folderButton_rect, Translator.GetString("Из папки") + " " + links.saver.savesFolderUri, styles.standartBlueButton_01))
			{
				links.guiManager.OpenCloseFileBrowser(true, FileBrowserMode.LoadDirectory);
			}
		}

		// List
		float row_height = 33f;
		// The already filtered and sorted list from Saver, so row order follows the chosen sort
		// mode.
		List<SaveEntry> saves = links.saver.displayedSaves;
		float list_scrollHeight = Mathf.Max(0f, saves.Count * row_height - list_rect.height);
		load_list_scrollValue = Mathf.Clamp(load_list_scrollValue, 0f, 1f);
		float list_scrollOffset = list_scrollHeight * load_list_scrollValue;
		float row_width = list_scrollHeight > 0f ? list_rect.width - standartScrollbar_width - 5 : list_rect.width;

		bool selectedIsListed = false;
		GUI.BeginGroup(list_rect, string.Empty, styles.background_01);
		for (int i = 0; i < saves.Count; i++)
		{
			SaveEntry save = saves[i];
			bool selected = save.saveName == links.saver.saveName;
			// Set before the visibility check, so a selected save scrolled out of view still
			// counts as listed.
			if (selected) selectedIsListed = true;

			Rect row_rect = new Rect(0f, i * row_height - list_scrollOffset, row_width, row_height - 2f);
			if (row_rect.yMax <= 0f || row_rect.yMin >= list_rect.height)
			{
				continue;
			}
			// Time and user name are appended only when not empty, each after three spaces.
			string row_text = save.saveName + (save.saveTime != string.Empty ? "   " + save.saveTime : string.Empty) + (save.userName != string.Empty ? "   " + save.userName : string.Empty);
			if (GUI.Button(row_rect, row_text, selected ? styles.standartOrangeButton_01 : styles.comboboxItem))
			{
				// Selection is just the save name copied into Saver; Load and Delete act on that
				// name.
				links.saver.saveName = save.saveName;
			}
		}
		if (saves.Count == 0)
		{
			GUI.Label(new Rect(0f, 0f, list_rect.width, row_height), Translator.GetString("Сохранений нет"), styles.label_01);
		}
		GUI.EndGroup();

		if (list_scrollHeight > 0f)
		{
			ShowVerticalScrollbar(new Rect(list_rect.xMax - standartScrollbar_width, list_rect.yMin, standartScrollbar_width, list_rect.height), ref load_list_scrollValue, 0f, 1f);
		}

		// Buttons
		GUIState selectionState = links.guiManager.DisableGUI(!selectedIsListed, links.guiManager.fadeColor_02);
		if (GUI.Button(loadButton_rect, Translator.GetString("Загрузить"), styles.standartOrangeButton_02))
		{
			links.guiManager.OpenCloseLoadProjectWindow(false);
			StartCoroutine(links.saver.Load());
		}
		if (GUI.Button(deleteButton_rect, Translator.GetString("Удалить"), styles.standartBlueButton_02))
		{
			if (links.guiManager.guiMode == GUIMode.Online)
			{
				StartCoroutine(links.saver.DeleteSave_online(links.saver.userName, links.saver.saveName));
			}
			else
			{
				links.saver.DeleteSave_offline(links.saver.saveName);
			}
		}
		// Restored before the window group ends, in reverse order of the two DisableGUI calls.
		links.guiManager.EnableGUI(selectionState);

		GUI.EndGroup();
		links.guiManager.EnableGUI(guistate);

		// Drawn after the window's GUI state is restored, since disable_gui is true while this
		// window is shown and would otherwise disable it too.
		if (links.guiManager.onShowUsernameWindow)
		{
			ShowUsernameWindow();
		}
	}
	#endregion

	#region ShowUsernameWindow
	/// <summary>
	/// Kept between GUI passes, as the text field only shows what is passed back to it each frame;
	/// it keeps the last typed name when the window reopens.
	/// </summary>
	private string usernameWindow_userName = string.Empty;

	/// <summary>
	/// The user name window, over the save and load windows of Online mode (the store keeps the
	/// saved projects per user): the name and Done, which sets the user name, closes the window and
	/// asks the store for that user's saves. An empty name keeps the window open.
	/// </summary>
	private void ShowUsernameWindow()
	{
		float w = 500f;
		float h = 200f;
		Rect window_rect = new Rect(Screen.width / 2f - w / 2f, Screen.height / 2f - h / 2f, w, h);

		Rect title_rect = new Rect(50, 20, w - 100, briefs_height);
		Rect nameField_rect = new Rect(title_rect.xMin, title_rect.yMax + 20, w - 100, 33);
		Rect okButton_rect = new Rect(w - mainButton_width - 5, h - mainButton_height - 5, mainButton_width, mainButton_height);

		GUI.BeginGroup(window_rect, string.Empty, styles.window);

		GUI.Label(title_rect, Translator.GetString("Имя пользователя"), styles.label_02);
		usernameWindow_userName = GUI.TextField(nameField_rect, usernameWindow_userName, styles.textField_02);

		// Only an exactly empty name is refused; a name of spaces passes.
		if (GUI.Button(okButton_rect, Translator.GetString("Готово"), styles.standartOrangeButton_02) && usernameWindow_userName != string.Empty)
		{
			links.saver.userName = usernameWindow_userName;
			links.guiManager.OpenCloseUsernameWindow(false);
			// Started after userName is set, so the store is asked for saves of the new name.
			StartCoroutine(links.saver.CheckSaves_online());
		}

		GUI.EndGroup();
	}
	#endregion
}
