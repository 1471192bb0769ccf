/*
 * Draws four immediate-mode dialogs, called once per GUI pass: the mobile "send design project"
 * dialog, the terminal print/save dialog, a collection picker and a brand picker. Each method
 * works out its layout from links.guiManager.ratio and the shared offsets in guiManagerGeneral,
 * draws inside a GUI group, and acts on button presses straight away. The mail dialog keeps its
 * address rows in links.social.countMails and mailsToSendDesignProject, which it can change during
 * a pass. The two picker windows read their scroll position from guiManagerGeneral and write the
 * overflow height back for ScrollList. They also store each row's rect on the Brand and Collection
 * objects.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using mainVariables;
using UnityEngine;

public partial class GUIManagerMobile : MonoBehaviour
{
		/// <summary>
		/// Builds one address field per links.social.countMails entry and up to four buttons along
		/// the bottom. The address list and the count are shared state that this method changes in
		/// place as rows are added or removed.
		/// </summary>
		public void ShowDialogWindow_SendDesignProject_Mobile()
		{
			// When a default address is configured it sits in row 0 and is read-only. Growing a
			// one-entry list to two gives the user an editable field on the first pass. Later
			// passes see a count of 2 and skip this.
			if (links.social.countMails == 1 && links.settingsManager.defaultMailDesignProject != string.Empty)
			{
				links.social.countMails++;
				links.social.mailsToSendDesignProject.Add(string.Empty);
			}
			// All sizes scale with ratio. At ratio 0.5 the padding is 35 and each button is 150
			// wide.
			float padding = 70f * links.guiManager.ratio;
			float button_width = 300f * links.guiManager.ratio;
			float buttons_count = ((!links.settingsManager.allowScreenshots) ? 3 : 4);
			// The window fits N buttons of button_width width with N + 1 gaps of padding. With ratio 1 and
			// screenshots on, that is 300 * 4 + 70 * 5 = 1550, then clamped to windows_maxWidth.
			float requiredWindow_width = button_width * buttons_count + padding * (buttons_count + 1f);
			float window_width = Mathf.Clamp(requiredWindow_width, 1f, links.guiManagerGeneral.windows_maxWidth);
			Rect title_rect = new Rect(0f, 0f, window_width, 125f * links.guiManager.ratio);
			List<Rect> mailField_rects = new List<Rect>();
			for (int i = 0; i < links.social.countMails; i++)
			{
				// In Mobile mode each field leaves room on its right for two square buttons (128 *
				// ratio each) and two standartOffset_03 gaps, which hold the minus and plus
				// buttons drawn later in the loop.
				float width = ((links.guiManager.guiMode != GUIMode.Mobile) ? (window_width - padding * 2f) : (window_width - padding * 2f - 128f * links.guiManager.ratio * 2f - links.guiManagerGeneral.standartOffset_03 * 2f));
				float height = 128f * links.guiManager.ratio;
				// Row 0 starts 95 * ratio below the title. Each later row starts at the previous
				// row's yMax plus standartOffset_02, so rows stack without gaps.
				Rect mailField_rect = ((i != 0) ? new Rect(mailField_rects[mailField_rects.Count - 1].xMin, mailField_rects[mailField_rects.Count - 1].yMax + links.guiManagerGeneral.standartOffset_02, width, height) : new Rect(padding, title_rect.yMax + 95f * links.guiManager.ratio, width, height));
				mailField_rects.Add(mailField_rect);
			}
			// The height grows with the number of address rows and is capped at windows_maxHeight.
			// Past the cap, the buttons at buttons_y can overlap the last rows.
			float window_height = Mathf.Clamp(mailField_rects[mailField_rects.Count - 1].yMax + padding + links.guiManagerGeneral.standartButton_height_01 + padding, 1f, links.guiManagerGeneral.windows_maxHeight);
			// The button row sits one padding above the bottom edge of the clamped window height.
			float buttons_y = window_height - links.guiManagerGeneral.standartButton_height_01 - padding;
			Rect cancelButton_rect = new Rect(padding, buttons_y, button_width, links.guiManagerGeneral.standartButton_height_01);
			Rect saveOnTabletButton_rect = new Rect(cancelButton_rect.xMax + padding, buttons_y, button_width, links.guiManagerGeneral.standartButton_height_01);
			Rect sendButton_rect = new Rect(saveOnTabletButton_rect.xMax + padding, buttons_y, button_width, links.guiManagerGeneral.standartButton_height_01);
			Rect screenshotButton_rect = new Rect(sendButton_rect.xMax + padding, buttons_y, button_width, links.guiManagerGeneral.standartButton_height_01);
			// Centres the window on the screen. All rects built above are local to this window,
			// because GUI.BeginGroup shifts the origin to window_rect.
			Rect window_rect = new Rect(Screen.width / 2f - window_width / 2f, Screen.height / 2f - window_height / 2f, window_width, window_height);
			links.guiManagerGeneral.DrawFadeBackground();
			links.guiManagerGeneral.DrawShadowForWindow(window_rect);
			GUI.BeginGroup(window_rect, string.Empty, styles.window);
			GUI.DrawTexture(title_rect, guitextures.window_title_background);
			links.guiManagerGeneral.ShowLabel(title_rect, Translator.GetString("Отправка проекта на вашу почту"), "434343", 50, TextAnchor.MiddleCenter);
			for (int j = 0; j < links.social.countMails; j++)
			{
				// The plus button can raise countMails during this loop, but the rects were built
				// before it. Rows beyond mailField_rects.Count are skipped and appear on the next frame.
				if (mailField_rects.Count <= j)
				{
					break;
				}
				// When a default address is set, row 0 shows it but opens no keyboard when
				// pressed.
				bool mailField_readOnly = false;
				if (j == 0 && links.settingsManager.defaultMailDesignProject != string.Empty)
				{
					mailField_readOnly = true;
				}
				if (links.guiManagerGeneral.ShowButton(mailField_rects[j], null, links.social.mailsToSendDesignProject[j], styles.textField_01, "646464", 50, TextAnchor.MiddleLeft, default(Rect), new Rect(45f * links.guiManager.ratio, 0f, mailField_rects[j].width - 55f * links.guiManager.ratio, mailField_rects[j].height)) && !mailField_readOnly)
				{
					// The keyboard is keyed by row index, and CheckTouchScreenKeyboard below uses
					// the same key. Because of this, text typed into one row's keyboard goes back
					// to that row only.
					links.guiManagerGeneral.OpenTouchScreenKeyboard("mailToSendDesignProject" + j, links.social.mailsToSendDesignProject[j], "e-mail", 3, multiline: false, secure: false, alert: false, autocorrection: false, string.Empty, "e-mail");
				}
				string mail_text = links.social.mailsToSendDesignProject[j];
				// Runs every pass whether or not the field was pressed, so text from an open
				// keyboard is copied into the list on each frame.
				links.guiManagerGeneral.CheckTouchScreenKeyboard("mailToSendDesignProject" + j, ref mail_text);
				links.social.mailsToSendDesignProject[j] = mail_text;
				// Trims the text to exactly maxStringLength_01 characters. With a limit of 5 and a
				// 7-character text, Remove(4, 2) drops two characters and leaves 5.
				if (links.social.mailsToSendDesignProject[j].Length > maxStringLength_01)
				{
					links.social.mailsToSendDesignProject[j] = links.social.mailsToSendDesignProject[j].Remove(maxStringLength_01 - 1, links.social.mailsToSendDesignProject[j].Length - maxStringLength_01);
				}
				if (links.guiManager.guiMode == GUIMode.Mobile)
				{
					Rect minusButton_rect = new Rect(mailField_rects[j].xMax + links.guiManagerGeneral.standartOffset_03, mailField_rects[j].yMin, mailField_rects[j].height, mailField_rects[j].height);
					// Removal needs more than countMails_min rows, and row 0 can't be removed
					// while a default address is set. The count and the list change together, so
					// their lengths stay the same.
					if (links.guiManagerGeneral.ShowButton(minusButton_rect, guitextures.minusIcon, styles.standartButton_01) && links.social.countMails > countMails_min && (j != 0 || !(links.settingsManager.defaultMailDesignProject != string.Empty)))
					{
						links.social.countMails--;
						links.social.mailsToSendDesignProject.RemoveAt(j);
					}
					Rect plusButton_rect = new Rect(minusButton_rect.xMax + links.guiManagerGeneral.standartOffset_03, minusButton_rect.yMin, minusButton_rect.width, minusButton_rect.height);
					// Adding is capped at countMails_max. The count and the list grow together
					// with a new empty entry.
					if (links.guiManagerGeneral.ShowButton(plusButton_rect, guitextures.plusIcon, styles.standartButton_01) && links.social.countMails < countMails_max)
					{
						links.social.countMails++;
						links.social.mailsToSendDesignProject.Add(string.Empty);
					}
				}
			}
			if (links.guiManagerGeneral.ShowButton(cancelButton_rect, Translator.GetString("Отменить"), styles.standartButton_01, "ffffff", 44, TextAnchor.MiddleCenter))
			{
				links.guiManager.OpenCloseSendDesignProjectWindow(false);
			}
			// This button is drawn only in Mobile mode, although its slot is part of the width
			// calculation either way. It exports to a file and closes the dialog.
			if (links.guiManager.guiMode == GUIMode.Mobile && links.guiManagerGeneral.ShowButton(saveOnTabletButton_rect, Translator.GetString("Сохранить\nна планшете"), styles.standartButton_02, "ffffff", 44, TextAnchor.MiddleCenter))
			{
				StartCoroutine(links.exporter.LaunchExport(PrintTarget.File, links.settingsManager.pagesForPrint));
				links.guiManager.OpenCloseSendDesignProjectWindow(false);
			}
			if (links.guiManagerGeneral.ShowButton(sendButton_rect, Translator.GetString("Отправить"), styles.standartButton_04, "ffffff", 44, TextAnchor.MiddleCenter))
			{
				// In Terminal mode the flag is set on the exporter before the mail coroutine
				// starts, so it is already set when that coroutine runs.
				if (links.guiManager.guiMode == GUIMode.Terminal)
				{
					links.exporter.isTerminalMailSend = true;
				}
				// Passes the shared address list itself, including any empty rows and the default
				// address in row 0. Sender, subject and body come from settingsManager.
				StartCoroutine(links.social.SendDesignProjectToMail(links.settingsManager.senderMailDesignProject, links.social.mailsToSendDesignProject, links.settingsManager.subjectMailDesignProject, links.settingsManager.bodyMailDesignProject));
				links.guiManager.OpenCloseSendDesignProjectWindow(false);
			}
			// The screenshot button exists only when allowScreenshots is on, matching the fourth
			// button slot in buttons_count.
			if (links.settingsManager.allowScreenshots && links.guiManagerGeneral.ShowButton(screenshotButton_rect, Translator.GetString("Сделать\nскриншот"), styles.standartButton_01, "ffffff", 44, TextAnchor.MiddleCenter))
			{
				links.guiManager.OpenCloseSendDesignProjectWindow(false);
				StartCoroutine(links.general.CreateScreenshot());
			}
			GUI.EndGroup();
		}

		/// <summary>
		/// The terminal version has no address rows. It offers cancel, save to disk, print and an
		/// optional send-to-mail button, which opens a separate window through a flag.
		/// </summary>
		public void ShowDialogWindow_SendDesignProject_Terminal()
		{
			// Applies the same default-address adjustment as the mobile dialog, so the address
			// list is already in that shape when the send-to-mail window opens from here.
			if (links.social.countMails == 1 && links.settingsManager.defaultMailDesignProject != string.Empty)
			{
				links.social.countMails++;
				links.social.mailsToSendDesignProject.Add(string.Empty);
			}
			float padding = 70f * links.guiManager.ratio;
			float button_width = 300f * links.guiManager.ratio;
			// Four slots when sending to mail is allowed, otherwise three. At ratio 1 that is 1200
			// + 350 = 1550 or 900 + 280 = 1180, before the clamp.
			float requiredWindow_width = (links.settingsManager.allowSendDesignProjectToMail ? (button_width * 4f + padding * 5f) : (button_width * 3f + padding * 4f));
			float window_width = Mathf.Clamp(requiredWindow_width, 1f, links.guiManagerGeneral.windows_maxWidth);
			Rect title_rect = new Rect(0f, 0f, window_width, 125f * links.guiManager.ratio);
			float window_height = 400f * links.guiManager.ratio;
			Rect window_rect = new Rect(Screen.width / 2f - window_width / 2f, Screen.height / 2f - window_height / 2f, window_width, window_height);
			// The terminal dialog has a fixed height of 400 * ratio, and the buttons are pinned
			// padding above its bottom edge.
			Rect cancelButton_rect = new Rect(padding, window_height - links.guiManagerGeneral.standartButton_height_01 - padding, button_width, links.guiManagerGeneral.standartButton_height_01);
			// The buttons follow each other left to right, each one padding after the last. Their
			// slots stay fixed even when a button is hidden.
			Rect saveToDiskButton_rect = new Rect(cancelButton_rect.xMax + padding, cancelButton_rect.yMin, button_width, links.guiManagerGeneral.standartButton_height_01);
			Rect printButton_rect = new Rect(saveToDiskButton_rect.xMax + padding, cancelButton_rect.yMin, button_width, links.guiManagerGeneral.standartButton_height_01);
			Rect sendToMailButton_rect = new Rect(printButton_rect.xMax + padding, cancelButton_rect.yMin, button_width, links.guiManagerGeneral.standartButton_height_01);
			links.guiManagerGeneral.DrawFadeBackground();
			links.guiManagerGeneral.DrawShadowForWindow(window_rect);
			GUI.BeginGroup(window_rect, string.Empty, styles.window);
			GUI.DrawTexture(title_rect, guitextures.window_title_background);
			links.guiManagerGeneral.ShowLabel(title_rect, Translator.GetString("Печать и сохранение дизайн-проекта"), "434343", 50, TextAnchor.MiddleCenter);
			if (links.guiManagerGeneral.ShowButton(cancelButton_rect, Translator.GetString("Отменить"), styles.standartButton_01, "ffffff", 44, TextAnchor.MiddleCenter))
			{
				links.guiManager.OpenCloseSendDesignProjectWindow(false);
			}
			if (links.guiManagerGeneral.ShowButton(saveToDiskButton_rect, Translator.GetString("Сохранить\nна диск"), styles.standartButton_02, "ffffff", 44, TextAnchor.MiddleCenter))
			{
				StartCoroutine(links.exporter.LaunchExport(PrintTarget.File, links.settingsManager.pagesForPrint));
				links.guiManager.OpenCloseSendDesignProjectWindow(false);
			}
			// Hidden when printOnlyToFile is set. The dialog closes first, then the paper export
			// starts only inside the callback given to AskApplicationPassword, with printLocked as
			// its first argument.
			if (!links.settingsManager.printOnlyToFile && links.guiManagerGeneral.ShowButton(printButton_rect, Translator.GetString("Распечатать"), styles.standartButton_04, "ffffff", 44, TextAnchor.MiddleCenter))
			{
				links.guiManager.OpenCloseSendDesignProjectWindow(false);
				links.guiManagerGeneral.AskApplicationPassword(links.settingsManager.printLocked, () => StartCoroutine(links.exporter.LaunchExport(PrintTarget.Paper, links.settingsManager.pagesForPrint)));
			}
			// Only sets terminalSendDesignProjectToMailWindow. Unlike the other buttons it doesn't
			// call OpenCloseSendDesignProjectWindow(false).
			if (links.settingsManager.allowSendDesignProjectToMail && links.guiManagerGeneral.ShowButton(sendToMailButton_rect, Translator.GetString("Отправить\nна e-mail"), styles.standartButton_04, "ffffff", 44, TextAnchor.MiddleCenter))
			{
				terminalSendDesignProjectToMailWindow = true;
			}
			GUI.EndGroup();
		}

		/// <summary>
		/// Lists brands as rows that can expand to show their collections. The list can be filtered
		/// by a search string and scrolled with arrow buttons. The window and list rects go into
		/// fields, and each visible row's rect is written back onto its Brand or Collection.
		/// </summary>
		private void ShowChangeCollectionWindow()
		{
			List<Brand> brandsList = new List<Brand>();
			// While onShowEditCollectionWindow is set, the list comes from parser.brandsTemp_01
			// instead of parser.brands.
			if (links.guiManager.onShowEditCollectionWindow)
			{
				brandsList = links.parser.brandsTemp_01;
			}
			else
			{
				brandsList = links.parser.brands;
			}
			float padding = 45f * links.guiManager.ratio;
			float window_width = Mathf.Clamp(1200f * links.guiManager.ratio, 1f, links.guiManagerGeneral.windows_maxWidth);
			float window_height = Screen.height - 100f * links.guiManager.ratio;
			float scrollArrow_height = 85f * links.guiManager.ratio;
			// Stored in a field as well as used locally, and later passed to GetWorldRect and
			// ShowButton_InputMouse.
			changeCollectionWindow_rect = new Rect(Screen.width / 2f - window_width / 2f, Screen.height / 2f - window_height / 2f, window_width, window_height);
			Rect currentCollectionLabel_rect = new Rect(padding, padding, 500f * links.guiManager.ratio, 55f * links.guiManager.ratio);
			// The current-collection name stretches across the window, leaving room for the 90 *
			// ratio edit button and a standartOffset_01 gap.
			Rect currentCollectionName_rect = new Rect(currentCollectionLabel_rect.xMin, currentCollectionLabel_rect.yMax + links.guiManagerGeneral.standartOffset_02, window_width - padding * 2f - 90f * links.guiManager.ratio - links.guiManagerGeneral.standartOffset_01, currentCollectionLabel_rect.height);
			Rect editCollectionButton_rect = new Rect(currentCollectionName_rect.xMax + links.guiManagerGeneral.standartOffset_01, currentCollectionName_rect.yMin + currentCollectionName_rect.height / 2f - 90f * links.guiManager.ratio / 2f, 90f * links.guiManager.ratio, 90f * links.guiManager.ratio);
			Rect topSeparator_rect = new Rect(padding, editCollectionButton_rect.yMax + links.guiManagerGeneral.standartOffset_02, window_width - padding * 2f, 2f);
			Rect chooseCollectionLabel_rect = new Rect(padding, topSeparator_rect.yMax + 10f * links.guiManager.ratio, 730f * links.guiManager.ratio, 55f * links.guiManager.ratio);
			Rect searchField_rect = new Rect(chooseCollectionLabel_rect.xMax + links.guiManagerGeneral.standartOffset_02, chooseCollectionLabel_rect.yMin + 5f * links.guiManager.ratio, window_width - chooseCollectionLabel_rect.xMax - links.guiManagerGeneral.standartOffset_02 - padding, chooseCollectionLabel_rect.height);
			Rect searchIcon_rect = new Rect(searchField_rect.xMax - searchField_rect.height, searchField_rect.yMin + 2f, searchField_rect.height, searchField_rect.height - 4f);
			Rect addCollectionButton_rect = new Rect(padding, changeCollectionWindow_rect.height - links.guiManagerGeneral.standartButton_height_01 - padding, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);
			Rect bottomSeparator_rect = new Rect(padding, addCollectionButton_rect.yMin - 35f * links.guiManager.ratio - 2f, topSeparator_rect.width, topSeparator_rect.height);
			Rect scrollUpButton_rect = new Rect(currentCollectionLabel_rect.xMin, chooseCollectionLabel_rect.yMax + 20f * links.guiManager.ratio, window_width - padding * 2f, scrollArrow_height);
			Rect scrollDownButton_rect = new Rect(scrollUpButton_rect.xMin, bottomSeparator_rect.yMin - scrollArrow_height - links.guiManagerGeneral.standartOffset_02, scrollUpButton_rect.width, scrollUpButton_rect.height);
			float listTop_y = scrollUpButton_rect.yMax + links.guiManagerGeneral.standartOffset_02;
			// The list area fills the space between the two scroll arrows, with a
			// standartOffset_02 gap on each side.
			Rect content = new Rect(padding, listTop_y, window_width - padding * 2f, scrollDownButton_rect.yMin - listTop_y - links.guiManagerGeneral.standartOffset_02);
			// The same list area in screen coordinates, made by adding the window's origin to
			// content's position.
			changeCollectionWindowCollectionsList_rect = new Rect(changeCollectionWindow_rect.xMin + content.xMin, changeCollectionWindow_rect.yMin + content.yMin, content.width, content.height);
			float row_height = 63f * links.guiManager.ratio;
			float selectButton_width = 160f * links.guiManager.ratio;
			float selectButton_height = row_height;
			float collectionRow_indent = 63f * links.guiManager.ratio;
			int rows_count = 0;
			// Counts one row per brand plus every collection of each expanded brand. The search
			// filter isn't applied here, so the height covers all of them.
			foreach (Brand brandInList in brandsList)
			{
				rows_count++;
				if (brandInList.opened_changeCollectionWindow)
				{
					rows_count += brandInList.collections.Count;
				}
			}
			// Rows have height row_height and are separated by standartOffset_03 gaps, giving n - 1
			// gaps. With ratio 1, 10 rows and an offset of 10, the total is 630 + 90 = 720.
			float list_height = row_height * rows_count + links.guiManagerGeneral.standartOffset_03 * (rows_count - 1f);
			// A positive overflow is the distance the list can scroll. It is written to
			// changeCollection_list_scrollHeight so ScrollList can limit
			// changeCollection_list_scrollValue.
			float list_overflow = list_height - content.height;
			links.guiManagerGeneral.changeCollection_list_scrollHeight = list_overflow;
			// The offset is list_height times the scroll value, clamped to [0, overflow]. With a
			// list of 720 and content of 500, the overflow is 220. A value of 0.1 gives 72, and
			// 0.5 gives 360, which is clamped to 220.
			float scroll_offset = ((!(list_overflow > 0f)) ? 0f : Mathf.Clamp(list_height * links.guiManagerGeneral.changeCollection_list_scrollValue, 0f, list_overflow));
			// DisableGUI returns a GUIState that EnableGUI restores at the end of the method.
			// Every control between the two runs under whatever DisableGUI set for
			// anyChangeCollectionDialogOpened.
			GUIState guistate = links.guiManager.DisableGUI(anyChangeCollectionDialogOpened, links.guiManager.fadeColor_02);
			links.guiManagerGeneral.DrawFadeBackground();
			links.guiManagerGeneral.DrawShadowForWindow(changeCollectionWindow_rect);
			GUI.BeginGroup(changeCollectionWindow_rect, string.Empty, styles.window);
			if (links.guiManagerGeneral.ShowButton_InputMouse(scrollDownButton_rect, guitextures.scrollArrow_down, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, new Rect(scrollDownButton_rect.width / 2f - 400f * links.guiManager.ratio / 2f, scrollDownButton_rect.height / 2f - 48f * links.guiManager.ratio / 2f, 400f * links.guiManager.ratio, 48f * links.guiManager.ratio), default(Rect), acceptOnMouseExit: true, new Rect[1] { changeCollectionWindow_rect }))
			{
				// The down arrow passes -1 and the up arrow +1 as the direction. The step is
				// scrollSpeed * Time.deltaTime, so holding an arrow scrolls at a steady rate per
				// second.
				links.guiManagerGeneral.ScrollList(ref links.guiManagerGeneral.changeCollection_list_scrollValue, links.guiManagerGeneral.scrollSpeed * Time.deltaTime, -1f, links.guiManagerGeneral.changeCollection_list_scrollHeight);
			}
			if (links.guiManagerGeneral.ShowButton_InputMouse(scrollUpButton_rect, guitextures.scrollArrow_up, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, new Rect(scrollUpButton_rect.width / 2f - 400f * links.guiManager.ratio / 2f, scrollUpButton_rect.height / 2f - 48f * links.guiManager.ratio / 2f, 400f * links.guiManager.ratio, 48f * links.guiManager.ratio), default(Rect), acceptOnMouseExit: true, new Rect[1] { changeCollectionWindow_rect }))
			{
				links.guiManagerGeneral.ScrollList(ref links.guiManagerGeneral.changeCollection_list_scrollValue, links.guiManagerGeneral.scrollSpeed * Time.deltaTime, 1f, links.guiManagerGeneral.changeCollection_list_scrollHeight);
			}
			links.guiManagerGeneral.ShowLabel(currentCollectionLabel_rect, Translator.GetString("Текущая коллекция") + ":", "434343", 48, TextAnchor.UpperLeft);
			links.guiManagerGeneral.ShowLabel(currentCollectionName_rect, links.guiManager.collectionForChangeCollectionWindow.brandName + " > " + links.guiManager.collectionForChangeCollectionWindow.collectionName, "919191", 48, TextAnchor.UpperLeft);
			links.guiManagerGeneral.ShowLabel(chooseCollectionLabel_rect, Translator.GetString("Выберите коллекцию из списка") + ":", "434343", 48, TextAnchor.UpperLeft);
			if (links.guiManagerGeneral.ShowButton(editCollectionButton_rect, guitextures.editCollection_editIcon, styles.standartButton_01))
			{
				ChangeCollectionWindow_EditCollectionButton_Click(links.guiManager.collectionForChangeCollectionWindow);
			}
			if (links.guiManagerGeneral.ShowButton(searchField_rect, null, (searchCollectionString == string.Empty) ? (Translator.GetString("Введите название кол-ии") + "...") : searchCollectionString, styles.textField_02, "919191", 22, TextAnchor.MiddleLeft, acceptOnMouseExit: false, new Rect(0f, 0f, searchField_rect.width, searchField_rect.height), new Rect(20f * links.guiManager.ratio, 0f, searchField_rect.width - 30f * links.guiManager.ratio - searchIcon_rect.width, searchField_rect.height)))
			{
				ChangeCollectionWindow_SearchCollectionByNameButton_Click();
			}
			// Reads keyboard text into searchCollectionString every pass, then trims spaces from
			// both ends. A search of only spaces becomes empty and shows every brand.
			links.guiManagerGeneral.CheckTouchScreenKeyboard("searchCollectionByName", ref searchCollectionString);
			searchCollectionString = searchCollectionString.Trim();
			links.guiManagerGeneral.ShowButton(searchIcon_rect, guitextures.searchCollectionIcon, styles.standartButton_01);
			GUI.DrawTexture(topSeparator_rect, guitextures.separator);
			GUI.DrawTexture(bottomSeparator_rect, guitextures.separator);
			GUI.BeginGroup(content);
			// Rows are laid out from y = -scroll_offset inside the content group. Each row starts
			// standartOffset_03 below the previous row's yMax.
			float lastRow_yMax = 0f - scroll_offset;
			bool lastRow_striped = false;
			for (int i = 0; i < brandsList.Count; i++)
			{
				Brand brand = brandsList[i];
				if (searchCollectionString != string.Empty)
				{
					bool brandMatchesSearch = false;
					foreach (Collection collection in brand.collections)
					{
						// A brand stays in the list if any of its collections matches. The name
						// match ignores case, but the collectionIndex match is case-sensitive.
						if (collection.collectionName.ToLower().Contains(searchCollectionString.ToLower()) || collection.collectionIndex.Contains(searchCollectionString))
						{
							brandMatchesSearch = true;
							break;
						}
					}
					if (!brandMatchesSearch)
					{
						continue;
					}
				}
				// The stripe alternates across every row that passes the search, brand and
				// collection rows alike, so filtering doesn't break the pattern.
				bool brandRow_striped = !lastRow_striped;
				lastRow_striped = brandRow_striped;
				Rect brandRow_rect = new Rect(0f, lastRow_yMax + links.guiManagerGeneral.standartOffset_03, content.width, row_height);
				// The world rect is built from the two enclosing group rects and saved even for
				// rows scrolled out of view. The local brandRow_rect is the one used for drawing.
				brand.rect_changeCollectionWindow = GetWorldRect(new Rect[2] { changeCollectionWindow_rect, content }, brandRow_rect);
				Rect expandIcon_rect = new Rect(brandRow_rect.xMax - row_height, brandRow_rect.yMin, row_height, row_height);
				lastRow_yMax = brandRow_rect.yMax;
				// Rows entirely above or below the content area are skipped for drawing and input,
				// but they still move lastRow_yMax on.
				if (!(brandRow_rect.yMax <= 0f) && !(brandRow_rect.yMin >= content.height))
				{
					if (brandRow_striped)
					{
						GUI.DrawTexture(brandRow_rect, guitextures.window_title_background);
					}
					if (links.guiManagerGeneral.ShowButton(brandRow_rect, null, brand.brandName, null, "646464", 48, TextAnchor.MiddleLeft, default(Rect), new Rect(30f * links.guiManager.ratio, 0f, expandIcon_rect.xMin - brandRow_rect.xMin - 30f * links.guiManager.ratio, brandRow_rect.height)) && !links.guiManagerGeneral.onScroll)
					{
						// Clicks are ignored while onScroll is set. The coroutine gets the brand,
						// the list, the row metrics and the row's local top.
						StartCoroutine(ChangeCollectionWindow_BrandItem_Click(brand, brandsList, row_height, links.guiManagerGeneral.standartOffset_03, brandRow_rect.yMin));
					}
					GUI.DrawTexture(expandIcon_rect, styles.standartButton_05.normal.background);
					GUI.DrawTexture(expandIcon_rect, brand.opened_changeCollectionWindow ? guitextures.minusIcon : guitextures.plusIcon);
				}
				if (brand.opened_changeCollectionWindow)
				{
					float lastCollectionRow_yMax = brandRow_rect.yMax + links.guiManagerGeneral.standartOffset_03;
					for (int j = 0; j < brand.collections.Count; j++)
					{
						Collection shownCollection = brand.collections[j];
						// Inside an expanded brand, only matching collections are shown, using the
						// same rule as the brand filter above.
						if (searchCollectionString != string.Empty && !shownCollection.collectionName.ToLower().Contains(searchCollectionString.ToLower()) && !shownCollection.collectionIndex.Contains(searchCollectionString))
						{
							continue;
						}
						bool collectionRow_striped = !lastRow_striped;
						lastRow_striped = collectionRow_striped;
						// Collection rows are indented by collectionRow_indent and keep the brand
						// row's height and gap.
						Rect collectionRow_rect = new Rect(brandRow_rect.xMin + collectionRow_indent, lastCollectionRow_yMax + links.guiManagerGeneral.standartOffset_03, content.width - collectionRow_indent, row_height);
						lastCollectionRow_yMax = collectionRow_rect.yMax;
						shownCollection.rect_changeCollectionWindow = GetWorldRect(new Rect[2] { changeCollectionWindow_rect, content }, collectionRow_rect);
						Rect selectButton_rect = new Rect(collectionRow_rect.xMax - selectButton_width, collectionRow_rect.yMin, selectButton_width, selectButton_height);
						Rect collectionEditButton_rect = new Rect(selectButton_rect.xMin - row_height - links.guiManagerGeneral.standartOffset_03, selectButton_rect.yMin, row_height, row_height);
						// lastRow_yMax moves to the last drawn collection, so the next brand starts below
						// the expanded block.
						lastRow_yMax = collectionRow_rect.yMax;
						if (!(collectionRow_rect.yMax <= 0f) && !(collectionRow_rect.yMin >= content.height))
						{
							if (collectionRow_striped)
							{
								GUI.DrawTexture(collectionRow_rect, guitextures.window_title_background);
							}
							// The name button ends where the edit button begins. Its text rect
							// uses the brand row's width, so long names can extend under the edit
							// button's area.
							if (links.guiManagerGeneral.ShowButton(new Rect(collectionRow_rect.xMin, collectionRow_rect.yMin, collectionEditButton_rect.xMin - collectionRow_rect.xMin, collectionRow_rect.height), null, shownCollection.collectionName, null, "646464", 48, TextAnchor.MiddleLeft, default(Rect), new Rect(30f * links.guiManager.ratio, 0f, brandRow_rect.width - 30f * links.guiManager.ratio, brandRow_rect.height)) && !links.guiManagerGeneral.onScroll)
							{
								ChangeCollectionWindow_CollectionItem_Click(shownCollection);
							}
							if (links.guiManagerGeneral.ShowButton(collectionEditButton_rect, guitextures.editCollection_editIcon, styles.standartButton_01) && !links.guiManagerGeneral.onScroll)
							{
								ChangeCollectionWindow_EditCollectionButton_Click(shownCollection);
							}
							if (links.guiManagerGeneral.ShowButton(selectButton_rect, Translator.GetString("Выбрать"), styles.standartButton_01, "ffffff", 30, TextAnchor.MiddleCenter) && !links.guiManagerGeneral.onScroll)
							{
								ChangeCollectionWindow_SelectCollectionButton_Click(shownCollection);
							}
						}
					}
				}
				else
				{
					// Collections of a collapsed brand get an empty rect, so a position left over
					// from when the brand was last expanded doesn't remain on them.
					for (int k = 0; k < brand.collections.Count; k++)
					{
						brand.collections[k].rect_changeCollectionWindow = default(Rect);
					}
				}
			}
			GUI.EndGroup();
			if (links.guiManagerGeneral.ShowButton(addCollectionButton_rect, Translator.GetString("Добавить коллекцию"), styles.standartButton_01, "ffffff", 44, TextAnchor.MiddleCenter))
			{
				ChangeCollectionWindow_AddCollectionButton_Click(false);
			}
			GUI.EndGroup();
			links.guiManager.EnableGUI(guistate);
		}

		/// <summary>
		/// A single-level list of brands with the same scroll arrows and row layout as the
		/// collection picker, plus cancel and add-brand buttons. Clicking a brand calls
		/// ChangeBrandWindow_BrandItem_Click.
		/// </summary>
		private void ShowChangeBrandWindow()
		{
			List<Brand> brandsList = new List<Brand>();
			if (links.guiManager.onShowEditCollectionWindow)
			{
				brandsList = links.parser.brandsTemp_01;
			}
			else
			{
				brandsList = links.parser.brands;
			}
			float padding = 45f * links.guiManager.ratio;
			float window_width = Mathf.Clamp(1200f * links.guiManager.ratio, 1f, links.guiManagerGeneral.windows_maxWidth);
			float window_height = Screen.height - 100f * links.guiManager.ratio;
			float scrollArrow_height = 85f * links.guiManager.ratio;
			changeBrandWindow_rect = new Rect(Screen.width / 2f - window_width / 2f, Screen.height / 2f - window_height / 2f, window_width, window_height);
			Rect titleLabel_rect = new Rect(padding, padding, window_width - padding * 2f, 115f * links.guiManager.ratio);
			Rect cancelButton_rect = new Rect(padding, changeBrandWindow_rect.height - links.guiManagerGeneral.standartButton_height_01 - padding, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);
			Rect addBrandButton_rect = new Rect(window_width - links.guiManagerGeneral.standartButton_width_01 - padding, window_height - links.guiManagerGeneral.standartButton_height_01 - padding, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);
			Rect separator_rect = new Rect(padding, addBrandButton_rect.yMin - 35f * links.guiManager.ratio - 2f, window_width - padding * 2f, 2f);
			Rect scrollUpButton_rect = new Rect(titleLabel_rect.xMin, titleLabel_rect.yMax + links.guiManagerGeneral.standartOffset_02, window_width - padding * 2f, scrollArrow_height);
			Rect scrollDownButton_rect = new Rect(scrollUpButton_rect.xMin, separator_rect.yMin - scrollArrow_height - links.guiManagerGeneral.standartOffset_02, scrollUpButton_rect.width, scrollUpButton_rect.height);
			float listTop_y = scrollUpButton_rect.yMax + links.guiManagerGeneral.standartOffset_02;
			Rect content = new Rect(padding, listTop_y, window_width - padding * 2f, scrollDownButton_rect.yMin - listTop_y - links.guiManagerGeneral.standartOffset_02);
			changeBrandWindowBrandsList_rect = new Rect(changeBrandWindow_rect.xMin + content.xMin, changeBrandWindow_rect.yMin + content.yMin, content.width, content.height);
			float row_height = 63f * links.guiManager.ratio;
			int rows_count = 0;
			// Counts rows the same way as the collection picker, including the collections of
			// brands marked opened_changeCollectionWindow. The scroll range is therefore based on
			// that total.
			foreach (Brand brandInList in brandsList)
			{
				rows_count++;
				if (brandInList.opened_changeCollectionWindow)
				{
					rows_count += brandInList.collections.Count;
				}
			}
			float list_height = row_height * rows_count + links.guiManagerGeneral.standartOffset_03 * (rows_count - 1f);
			float list_overflow = list_height - content.height;
			links.guiManagerGeneral.changeBrand_list_scrollHeight = list_overflow;
			// Uses its own changeBrand_list_scrollValue and scrollHeight, so this list scrolls
			// separately from the collection picker.
			float scroll_offset = ((!(list_overflow > 0f)) ? 0f : Mathf.Clamp(list_height * links.guiManagerGeneral.changeBrand_list_scrollValue, 0f, list_overflow));
			GUIState guistate = links.guiManager.DisableGUI(anyChangeCollectionDialogOpened, links.guiManager.fadeColor_02);
			links.guiManagerGeneral.DrawFadeBackground();
			links.guiManagerGeneral.DrawShadowForWindow(changeBrandWindow_rect);
			GUI.BeginGroup(changeBrandWindow_rect, string.Empty, styles.window);
			if (links.guiManagerGeneral.ShowButton_InputMouse(scrollDownButton_rect, guitextures.scrollArrow_down, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, new Rect(scrollDownButton_rect.width / 2f - 400f * links.guiManager.ratio / 2f, scrollDownButton_rect.height / 2f - 48f * links.guiManager.ratio / 2f, 400f * links.guiManager.ratio, 48f * links.guiManager.ratio), default(Rect), acceptOnMouseExit: true, new Rect[1] { changeBrandWindow_rect }))
			{
				links.guiManagerGeneral.ScrollList(ref links.guiManagerGeneral.changeBrand_list_scrollValue, links.guiManagerGeneral.scrollSpeed * Time.deltaTime, -1f, links.guiManagerGeneral.changeBrand_list_scrollHeight);
			}
			if (links.guiManagerGeneral.ShowButton_InputMouse(scrollUpButton_rect, guitextures.scrollArrow_up, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, new Rect(scrollUpButton_rect.width / 2f - 400f * links.guiManager.ratio / 2f, scrollUpButton_rect.height / 2f - 48f * links.guiManager.ratio / 2f, 400f * links.guiManager.ratio, 48f * links.guiManager.ratio), default(Rect), acceptOnMouseExit: true, new Rect[1] { changeBrandWindow_rect }))
			{
				links.guiManagerGeneral.ScrollList(ref links.guiManagerGeneral.changeBrand_list_scrollValue, links.guiManagerGeneral.scrollSpeed * Time.deltaTime, 1f, links.guiManagerGeneral.changeBrand_list_scrollHeight);
			}
			links.guiManagerGeneral.ShowLabel(titleLabel_rect, Translator.GetString("Выберите фабрику, в которую хотите\nдобавить коллекцию"), "434343", 48, TextAnchor.UpperLeft);
			GUI.DrawTexture(separator_rect, guitextures.separator);
			GUI.BeginGroup(content);
			float lastRow_yMax = 0f - scroll_offset;
			bool lastRow_striped = false;
			for (int i = 0; i < brandsList.Count; i++)
			{
				Brand brand = brandsList[i];
				// Every brand is listed with no search filter, and stripes simply alternate row by
				// row.
				bool row_striped = !lastRow_striped;
				lastRow_striped = row_striped;
				Rect brandRow_rect = new Rect(0f, lastRow_yMax + links.guiManagerGeneral.standartOffset_03, content.width, row_height);
				// Uses the same rect_changeCollectionWindow field as the collection picker,
				// computed here against changeBrandWindow_rect. Whichever window drew last leaves
				// its value.
				brand.rect_changeCollectionWindow = GetWorldRect(new Rect[2] { changeBrandWindow_rect, content }, brandRow_rect);
				lastRow_yMax = brandRow_rect.yMax;
				// Rows fully outside the visible area are neither drawn nor clickable, but their
				// rects are still stored above.
				if (!(brandRow_rect.yMax <= 0f) && !(brandRow_rect.yMin >= content.height))
				{
					if (row_striped)
					{
						GUI.DrawTexture(brandRow_rect, guitextures.window_title_background);
					}
					if (links.guiManagerGeneral.ShowButton(brandRow_rect, null, brand.brandName, null, "646464", 48, TextAnchor.MiddleLeft, default(Rect), new Rect(30f * links.guiManager.ratio, 0f, brandRow_rect.width - 30f * links.guiManager.ratio, brandRow_rect.height)) && !links.guiManagerGeneral.onScroll)
					{
						ChangeBrandWindow_BrandItem_Click(brand);
					}
				}
			}
			GUI.EndGroup();
			// These buttons sit in the outer window group, after the content group ends, so
			// scrolling doesn't move them.
			if (links.guiManagerGeneral.ShowButton(cancelButton_rect, Translator.GetString("Отменить"), styles.standartButton_01, "ffffff", 44, TextAnchor.MiddleCenter))
			{
				ChangeBrandWindow_CancelButton_Click();
			}
			if (links.guiManagerGeneral.ShowButton(addBrandButton_rect, Translator.GetString("Добавить фабрику"), styles.standartButton_04, "ffffff", 44, TextAnchor.MiddleCenter))
			{
				ChangeBrandWindow_AddBrand_Click();
			}
			GUI.EndGroup();
			// Restores the GUI state saved by DisableGUI at the start, after both groups are
			// closed.
			links.guiManager.EnableGUI(guistate);
		}
}
