using System.Collections.Generic;
using System.IO;
using System.Text;
using mainVariables;
using UnityEngine;

public partial class GUIManagerMobile : global::UnityEngine.MonoBehaviour
{
		public void ShowDialogWindow_SendDesignProject_Mobile()
		{
			// With a default address set, slot 0 holds that address and cannot be edited. An empty
			// second slot is added so the user still has a field to type in. This runs only while
			// exactly one slot exists, so it adds the slot once.
			if (links.social.countMails == 1 && links.settingsManager.defaultMailDesignProject != string.Empty)
			{
				links.social.countMails++;
				links.social.mailsToSendDesignProject.Add(string.Empty);
			}
			float num = 70f * links.guiManager.ratio;
			float num2 = 300f * links.guiManager.ratio;
			float num3 = ((!links.settingsManager.allowScreenshots) ? 3 : 4);
			// The window fits N buttons of num2 width with N + 1 gaps of num. With ratio 1 and
			// screenshots on, that is 300 * 4 + 70 * 5 = 1550, then clamped to windows_maxWidth.
			float val = num2 * num3 + num * (num3 + 1f);
			float num4 = global::UnityEngine.Mathf.Clamp(val, 1f, links.guiManagerGeneral.windows_maxWidth);
			global::UnityEngine.Rect rect = new global::UnityEngine.Rect(0f, 0f, num4, 125f * links.guiManager.ratio);
			global::System.Collections.Generic.List<global::UnityEngine.Rect> list = new global::System.Collections.Generic.List<global::UnityEngine.Rect>();
			for (int i = 0; i < links.social.countMails; i++)
			{
				// In Mobile mode the field is narrowed to leave room for the minus and plus
				// buttons. Each is a square with a side equal to the row height (128 * ratio),
				// with standartOffset_03 between them.
				float width = ((links.guiManager.guiMode != GUIMode.Mobile) ? (num4 - num * 2f) : (num4 - num * 2f - 128f * links.guiManager.ratio * 2f - links.guiManagerGeneral.standartOffset_03 * 2f));
				float height = 128f * links.guiManager.ratio;
				// The first field sits 95 * ratio below the title. Each later field stacks under
				// the previous one with standartOffset_02 between them.
				global::UnityEngine.Rect item = ((i != 0) ? new global::UnityEngine.Rect(list[list.Count - 1].xMin, list[list.Count - 1].yMax + links.guiManagerGeneral.standartOffset_02, width, height) : new global::UnityEngine.Rect(num, rect.yMax + 95f * links.guiManager.ratio, width, height));
				list.Add(item);
			}
			// The height grows with the number of address rows and is capped at windows_maxHeight.
			// Past the cap, the buttons at y can overlap the last rows.
			float num5 = global::UnityEngine.Mathf.Clamp(list[list.Count - 1].yMax + num + links.guiManagerGeneral.standartButton_height_01 + num, 1f, links.guiManagerGeneral.windows_maxHeight);
			float y = num5 - links.guiManagerGeneral.standartButton_height_01 - num;
			global::UnityEngine.Rect rect2 = new global::UnityEngine.Rect(num, y, num2, links.guiManagerGeneral.standartButton_height_01);
			global::UnityEngine.Rect rect3 = new global::UnityEngine.Rect(rect2.xMax + num, y, num2, links.guiManagerGeneral.standartButton_height_01);
			global::UnityEngine.Rect rect4 = new global::UnityEngine.Rect(rect3.xMax + num, y, num2, links.guiManagerGeneral.standartButton_height_01);
			global::UnityEngine.Rect rect5 = new global::UnityEngine.Rect(rect4.xMax + num, y, num2, links.guiManagerGeneral.standartButton_height_01);
			global::UnityEngine.Rect position = new global::UnityEngine.Rect((float)global::UnityEngine.Screen.width / 2f - num4 / 2f, (float)global::UnityEngine.Screen.height / 2f - num5 / 2f, num4, num5);
			links.guiManagerGeneral.DrawFadeBackground();
			links.guiManagerGeneral.DrawShadowForWindow(position);
			global::UnityEngine.GUI.BeginGroup(position, string.Empty, styles.window);
			global::UnityEngine.GUI.DrawTexture(rect, guitextures.window_title_background);
			links.guiManagerGeneral.ShowLabel(rect, global::Translator.GetString("Отправка проекта на вашу почту"), "434343", 50, global::UnityEngine.TextAnchor.MiddleCenter);
			for (int j = 0; j < links.social.countMails; j++)
			{
				// The plus button can raise countMails during this loop, but the rects were built
				// before it. Rows beyond list.Count are skipped and appear on the next frame.
				if (list.Count <= j)
				{
					break;
				}
				bool flag = false;
				// Slot 0 is read-only only when a default address exists. The button is still
				// drawn, but the keyboard is not opened for it.
				if (j == 0 && links.settingsManager.defaultMailDesignProject != string.Empty)
				{
					flag = true;
				}
				if (links.guiManagerGeneral.ShowButton(list[j], null, links.social.mailsToSendDesignProject[j], styles.textField_01, "646464", 50, global::UnityEngine.TextAnchor.MiddleLeft, default(global::UnityEngine.Rect), new global::UnityEngine.Rect(45f * links.guiManager.ratio, 0f, list[j].width - 55f * links.guiManager.ratio, list[j].height)) && !flag)
				{
					links.guiManagerGeneral.OpenTouchScreenKeyboard("mailToSendDesignProject" + j, links.social.mailsToSendDesignProject[j], "e-mail", 3, multiline: false, secure: false, alert: false, autocorrection: false, string.Empty, "e-mail");
				}
				string key = links.social.mailsToSendDesignProject[j];
				// The keyboard result is pulled every frame under the per-slot key
				// "mailToSendDesignProject" + j. Removing a slot therefore shifts which text field
				// each open keyboard key maps to.
				links.guiManagerGeneral.CheckTouchScreenKeyboard("mailToSendDesignProject" + j, ref key);
				links.social.mailsToSendDesignProject[j] = key;
				if (links.social.mailsToSendDesignProject[j].Length > maxStringLength_01)
				{
					// This removes (Length - maxStringLength_01) characters starting at index
					// maxStringLength_01 - 1, so the result is exactly maxStringLength_01 long and
					// keeps the last typed character. For example, with a limit of 5, "abcdefg"
					// becomes "abcdg".
					links.social.mailsToSendDesignProject[j] = links.social.mailsToSendDesignProject[j].Remove(maxStringLength_01 - 1, links.social.mailsToSendDesignProject[j].Length - maxStringLength_01);
				}
				if (links.guiManager.guiMode == GUIMode.Mobile)
				{
					global::UnityEngine.Rect position2 = new global::UnityEngine.Rect(list[j].xMax + links.guiManagerGeneral.standartOffset_03, list[j].yMin, list[j].height, list[j].height);
					// Removing index j mid-loop shifts the later entries down by one, and the loop
					// keeps running with the new count. Slot 0 cannot be removed while it holds
					// the default address, and the count never drops below countMails_min.
					if (links.guiManagerGeneral.ShowButton(position2, guitextures.minusIcon, styles.standartButton_01) && links.social.countMails > countMails_min && (j != 0 || !(links.settingsManager.defaultMailDesignProject != string.Empty)))
					{
						links.social.countMails--;
						links.social.mailsToSendDesignProject.RemoveAt(j);
					}
					global::UnityEngine.Rect position3 = new global::UnityEngine.Rect(position2.xMax + links.guiManagerGeneral.standartOffset_03, position2.yMin, position2.width, position2.height);
					if (links.guiManagerGeneral.ShowButton(position3, guitextures.plusIcon, styles.standartButton_01) && links.social.countMails < countMails_max)
					{
						links.social.countMails++;
						links.social.mailsToSendDesignProject.Add(string.Empty);
					}
				}
			}
			if (links.guiManagerGeneral.ShowButton(rect2, global::Translator.GetString("Отменить"), styles.standartButton_01, "ffffff", 44, global::UnityEngine.TextAnchor.MiddleCenter))
			{
				links.guiManager.OpenCloseSendDesignProjectWindow(false);
			}
			if (links.guiManager.guiMode == GUIMode.Mobile && links.guiManagerGeneral.ShowButton(rect3, global::Translator.GetString("Сохранить\nна планшете"), styles.standartButton_02, "ffffff", 44, global::UnityEngine.TextAnchor.MiddleCenter))
			{
				StartCoroutine(links.exporter.LaunchExport(PrintTarget.File, links.settingsManager.pagesForPrint));
				links.guiManager.OpenCloseSendDesignProjectWindow(false);
			}
			if (links.guiManagerGeneral.ShowButton(rect4, global::Translator.GetString("Отправить"), styles.standartButton_04, "ffffff", 44, global::UnityEngine.TextAnchor.MiddleCenter))
			{
				if (links.guiManager.guiMode == GUIMode.Terminal)
				{
					// The flag is set before the send coroutine starts, so the exporter sees it
					// from the coroutine's first step.
					links.exporter.isTerminalMailSend = true;
				}
				StartCoroutine(links.social.SendDesignProjectToMail(links.settingsManager.senderMailDesignProject, links.social.mailsToSendDesignProject, links.settingsManager.subjectMailDesignProject, links.settingsManager.bodyMailDesignProject));
				links.guiManager.OpenCloseSendDesignProjectWindow(false);
			}
			if (links.settingsManager.allowScreenshots && links.guiManagerGeneral.ShowButton(rect5, global::Translator.GetString("Сделать\nскриншот"), styles.standartButton_01, "ffffff", 44, global::UnityEngine.TextAnchor.MiddleCenter))
			{
				// The window close is requested before the screenshot coroutine starts.
				links.guiManager.OpenCloseSendDesignProjectWindow(false);
				StartCoroutine(links.general.CreateScreenshot());
			}
			global::UnityEngine.GUI.EndGroup();
		}

		public void ShowDialogWindow_SendDesignProject_Terminal()
		{
			if (links.social.countMails == 1 && links.settingsManager.defaultMailDesignProject != string.Empty)
			{
				links.social.countMails++;
				links.social.mailsToSendDesignProject.Add(string.Empty);
			}
			float num = 70f * links.guiManager.ratio;
			float num2 = 300f * links.guiManager.ratio;
			// The fourth button slot is reserved only when mail sending is allowed. With ratio 1
			// the width is 1550 with mail and 1160 without.
			float val = (links.settingsManager.allowSendDesignProjectToMail ? (num2 * 4f + num * 5f) : (num2 * 3f + num * 4f));
			float num3 = global::UnityEngine.Mathf.Clamp(val, 1f, links.guiManagerGeneral.windows_maxWidth);
			global::UnityEngine.Rect rect = new global::UnityEngine.Rect(0f, 0f, num3, 125f * links.guiManager.ratio);
			float num4 = 400f * links.guiManager.ratio;
			global::UnityEngine.Rect position = new global::UnityEngine.Rect((float)global::UnityEngine.Screen.width / 2f - num3 / 2f, (float)global::UnityEngine.Screen.height / 2f - num4 / 2f, num3, num4);
			// The terminal dialog has a fixed height of 400 * ratio, and the buttons are pinned
			// num above its bottom edge.
			global::UnityEngine.Rect rect2 = new global::UnityEngine.Rect(num, num4 - links.guiManagerGeneral.standartButton_height_01 - num, num2, links.guiManagerGeneral.standartButton_height_01);
			global::UnityEngine.Rect rect3 = new global::UnityEngine.Rect(rect2.xMax + num, rect2.yMin, num2, links.guiManagerGeneral.standartButton_height_01);
			global::UnityEngine.Rect rect4 = new global::UnityEngine.Rect(rect3.xMax + num, rect2.yMin, num2, links.guiManagerGeneral.standartButton_height_01);
			global::UnityEngine.Rect rect5 = new global::UnityEngine.Rect(rect4.xMax + num, rect2.yMin, num2, links.guiManagerGeneral.standartButton_height_01);
			links.guiManagerGeneral.DrawFadeBackground();
			links.guiManagerGeneral.DrawShadowForWindow(position);
			global::UnityEngine.GUI.BeginGroup(position, string.Empty, styles.window);
			global::UnityEngine.GUI.DrawTexture(rect, guitextures.window_title_background);
			links.guiManagerGeneral.ShowLabel(rect, global::Translator.GetString("Печать и сохранение дизайн-проекта"), "434343", 50, global::UnityEngine.TextAnchor.MiddleCenter);
			if (links.guiManagerGeneral.ShowButton(rect2, global::Translator.GetString("Отменить"), styles.standartButton_01, "ffffff", 44, global::UnityEngine.TextAnchor.MiddleCenter))
			{
				links.guiManager.OpenCloseSendDesignProjectWindow(false);
			}
			if (links.guiManagerGeneral.ShowButton(rect3, global::Translator.GetString("Сохранить\nна диск"), styles.standartButton_02, "ffffff", 44, global::UnityEngine.TextAnchor.MiddleCenter))
			{
				StartCoroutine(links.exporter.LaunchExport(PrintTarget.File, links.settingsManager.pagesForPrint));
				links.guiManager.OpenCloseSendDesignProjectWindow(false);
			}
			if (!links.settingsManager.printOnlyToFile && links.guiManagerGeneral.ShowButton(rect4, global::Translator.GetString("Распечатать"), styles.standartButton_04, "ffffff", 44, global::UnityEngine.TextAnchor.MiddleCenter))
			{
				links.guiManager.OpenCloseSendDesignProjectWindow(false);
				links.guiManagerGeneral.AskApplicationPassword(links.settingsManager.printLocked, () => StartCoroutine(links.exporter.LaunchExport(PrintTarget.Paper, links.settingsManager.pagesForPrint)));
			}
			if (links.settingsManager.allowSendDesignProjectToMail && links.guiManagerGeneral.ShowButton(rect5, global::Translator.GetString("Отправить\nна e-mail"), styles.standartButton_04, "ffffff", 44, global::UnityEngine.TextAnchor.MiddleCenter))
			{
				// This only raises the flag for the mail window. This dialog is not closed here.
				terminalSendDesignProjectToMailWindow = true;
			}
			global::UnityEngine.GUI.EndGroup();
		}

		private void ShowChangeCollectionWindow()
		{
			global::System.Collections.Generic.List<global::Brand> list = new global::System.Collections.Generic.List<global::Brand>();
			// While the edit-collection window is shown, both lists read brandsTemp_01 instead of
			// brands.
			if (links.guiManager.onShowEditCollectionWindow)
			{
				list = links.parser.brandsTemp_01;
			}
			else
			{
				list = links.parser.brands;
			}
			float num = 45f * links.guiManager.ratio;
			float num2 = global::UnityEngine.Mathf.Clamp(1200f * links.guiManager.ratio, 1f, links.guiManagerGeneral.windows_maxWidth);
			float val = (float)global::UnityEngine.Screen.height - 100f * links.guiManager.ratio;
			float num3 = 85f * links.guiManager.ratio;
			changeCollectionWindow_rect = new global::UnityEngine.Rect((float)global::UnityEngine.Screen.width / 2f - num2 / 2f, (float)global::UnityEngine.Screen.height / 2f - val / 2f, num2, val);
			global::UnityEngine.Rect rect = new global::UnityEngine.Rect(num, num, 500f * links.guiManager.ratio, 55f * links.guiManager.ratio);
			global::UnityEngine.Rect rect2 = new global::UnityEngine.Rect(rect.xMin, rect.yMax + links.guiManagerGeneral.standartOffset_02, num2 - num * 2f - 90f * links.guiManager.ratio - links.guiManagerGeneral.standartOffset_01, rect.height);
			global::UnityEngine.Rect rect3 = new global::UnityEngine.Rect(rect2.xMax + links.guiManagerGeneral.standartOffset_01, rect2.yMin + rect2.height / 2f - 90f * links.guiManager.ratio / 2f, 90f * links.guiManager.ratio, 90f * links.guiManager.ratio);
			global::UnityEngine.Rect rect4 = new global::UnityEngine.Rect(num, rect3.yMax + links.guiManagerGeneral.standartOffset_02, num2 - num * 2f, 2f);
			global::UnityEngine.Rect rect5 = new global::UnityEngine.Rect(num, rect4.yMax + 10f * links.guiManager.ratio, 730f * links.guiManager.ratio, 55f * links.guiManager.ratio);
			global::UnityEngine.Rect rect6 = new global::UnityEngine.Rect(rect5.xMax + links.guiManagerGeneral.standartOffset_02, rect5.yMin + 5f * links.guiManager.ratio, num2 - rect5.xMax - links.guiManagerGeneral.standartOffset_02 - num, rect5.height);
			global::UnityEngine.Rect position = new global::UnityEngine.Rect(rect6.xMax - rect6.height, rect6.yMin + 2f, rect6.height, rect6.height - 4f);
			global::UnityEngine.Rect rect7 = new global::UnityEngine.Rect(num, changeCollectionWindow_rect.height - links.guiManagerGeneral.standartButton_height_01 - num, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);
			global::UnityEngine.Rect position2 = new global::UnityEngine.Rect(num, rect7.yMin - 35f * links.guiManager.ratio - 2f, rect4.width, rect4.height);
			global::UnityEngine.Rect rect8 = new global::UnityEngine.Rect(rect.xMin, rect5.yMax + 20f * links.guiManager.ratio, num2 - num * 2f, num3);
			global::UnityEngine.Rect rect9 = new global::UnityEngine.Rect(rect8.xMin, position2.yMin - num3 - links.guiManagerGeneral.standartOffset_02, rect8.width, rect8.height);
			float y = rect8.yMax + links.guiManagerGeneral.standartOffset_02;
			global::UnityEngine.Rect content = new global::UnityEngine.Rect(num, y, num2 - num * 2f, rect9.yMin - y - links.guiManagerGeneral.standartOffset_02);
			changeCollectionWindowCollectionsList_rect = new global::UnityEngine.Rect(changeCollectionWindow_rect.xMin + content.xMin, changeCollectionWindow_rect.yMin + content.yMin, content.width, content.height);
			float num4 = 63f * links.guiManager.ratio;
			float num5 = 160f * links.guiManager.ratio;
			float num6 = num4;
			float num7 = 63f * links.guiManager.ratio;
			int num8 = 0;
			// Every collection of an opened brand is counted, including ones the search filter
			// hides. With a filter active, the scroll range can be larger than the drawn rows.
			foreach (global::Brand item in list)
			{
				num8++;
				if (item.opened_changeCollectionWindow)
				{
					num8 += item.collections.Count;
				}
			}
			// Rows have height num4 and are separated by standartOffset_03 gaps, giving n - 1
			// gaps. With ratio 1, 10 rows and an offset of 10, the total is 630 + 90 = 720.
			float val2 = num4 * (float)num8 + links.guiManagerGeneral.standartOffset_03 * ((float)num8 - 1f);
			float val3 = val2 - content.height;
			links.guiManagerGeneral.changeCollection_list_scrollHeight = val3;
			// scrollValue is scaled by the full list height, not the overflow, and then clamped to
			// [0, overflow]. For example, 720 * 0.5 = 360, capped by 720 - content.height. With no
			// overflow the offset stays 0.
			float num9 = ((!(val3 > 0f)) ? 0f : global::UnityEngine.Mathf.Clamp(val2 * links.guiManagerGeneral.changeCollection_list_scrollValue, 0f, val3));
			// GUI is disabled while a nested change-collection dialog is open. It must be restored
			// by the EnableGUI call at the end of this method.
			global::GUIState guistate = links.guiManager.DisableGUI(anyChangeCollectionDialogOpened, links.guiManager.fadeColor_02);
			links.guiManagerGeneral.DrawFadeBackground();
			links.guiManagerGeneral.DrawShadowForWindow(changeCollectionWindow_rect);
			global::UnityEngine.GUI.BeginGroup(changeCollectionWindow_rect, string.Empty, styles.window);
			if (links.guiManagerGeneral.ShowButton_InputMouse(rect9, guitextures.scrollArrow_down, string.Empty, styles.scrollArrow, string.Empty, 0, global::UnityEngine.TextAnchor.UpperLeft, new global::UnityEngine.Rect(rect9.width / 2f - 400f * links.guiManager.ratio / 2f, rect9.height / 2f - 48f * links.guiManager.ratio / 2f, 400f * links.guiManager.ratio, 48f * links.guiManager.ratio), default(global::UnityEngine.Rect), acceptOnMouseExit: true, new global::UnityEngine.Rect[1] { changeCollectionWindow_rect }))
			{
				// The bottom arrow scrolls with direction -1 and the top arrow with +1. Both scale
				// by Time.deltaTime, so the speed does not depend on frame rate.
				links.guiManagerGeneral.ScrollList(ref links.guiManagerGeneral.changeCollection_list_scrollValue, links.guiManagerGeneral.scrollSpeed * global::UnityEngine.Time.deltaTime, -1f, links.guiManagerGeneral.changeCollection_list_scrollHeight);
			}
			if (links.guiManagerGeneral.ShowButton_InputMouse(rect8, guitextures.scrollArrow_up, string.Empty, styles.scrollArrow, string.Empty, 0, global::UnityEngine.TextAnchor.UpperLeft, new global::UnityEngine.Rect(rect8.width / 2f - 400f * links.guiManager.ratio / 2f, rect8.height / 2f - 48f * links.guiManager.ratio / 2f, 400f * links.guiManager.ratio, 48f * links.guiManager.ratio), default(global::UnityEngine.Rect), acceptOnMouseExit: true, new global::UnityEngine.Rect[1] { changeCollectionWindow_rect }))
			{
				links.guiManagerGeneral.ScrollList(ref links.guiManagerGeneral.changeCollection_list_scrollValue, links.guiManagerGeneral.scrollSpeed * global::UnityEngine.Time.deltaTime, 1f, links.guiManagerGeneral.changeCollection_list_scrollHeight);
			}
			links.guiManagerGeneral.ShowLabel(rect, global::Translator.GetString("Текущая коллекция") + ":", "434343", 48, global::UnityEngine.TextAnchor.UpperLeft);
			links.guiManagerGeneral.ShowLabel(rect2, links.guiManager.collectionForChangeCollectionWindow.brandName + " > " + links.guiManager.collectionForChangeCollectionWindow.collectionName, "919191", 48, global::UnityEngine.TextAnchor.UpperLeft);
			links.guiManagerGeneral.ShowLabel(rect5, global::Translator.GetString("Выберите коллекцию из списка") + ":", "434343", 48, global::UnityEngine.TextAnchor.UpperLeft);
			if (links.guiManagerGeneral.ShowButton(rect3, guitextures.editCollection_editIcon, styles.standartButton_01))
			{
				ChangeCollectionWindow_EditCollectionButton_Click(links.guiManager.collectionForChangeCollectionWindow);
			}
			if (links.guiManagerGeneral.ShowButton(rect6, null, (searchCollectionString == string.Empty) ? (global::Translator.GetString("Введите название кол-ии") + "...") : searchCollectionString, styles.textField_02, "919191", 22, global::UnityEngine.TextAnchor.MiddleLeft, acceptOnMouseExit: false, new global::UnityEngine.Rect(0f, 0f, rect6.width, rect6.height), new global::UnityEngine.Rect(20f * links.guiManager.ratio, 0f, rect6.width - 30f * links.guiManager.ratio - position.width, rect6.height)))
			{
				ChangeCollectionWindow_SearchCollectionByNameButton_Click();
			}
			links.guiManagerGeneral.CheckTouchScreenKeyboard("searchCollectionByName", ref searchCollectionString);
			// Trimming after the keyboard read means a search made only of spaces counts as empty
			// and shows every brand.
			searchCollectionString = searchCollectionString.Trim();
			links.guiManagerGeneral.ShowButton(position, guitextures.searchCollectionIcon, styles.standartButton_01);
			global::UnityEngine.GUI.DrawTexture(rect4, guitextures.separator);
			global::UnityEngine.GUI.DrawTexture(position2, guitextures.separator);
			global::UnityEngine.GUI.BeginGroup(content);
			float num10 = 0f - num9;
			bool flag = false;
			for (int i = 0; i < list.Count; i++)
			{
				global::Brand brand = list[i];
				if (searchCollectionString != string.Empty)
				{
					bool flag2 = false;
					foreach (global::Collection collection in brand.collections)
					{
						// Names are matched case-insensitively, but collectionIndex is matched as
						// typed.
						if (collection.collectionName.ToLower().Contains(searchCollectionString.ToLower()) || collection.collectionIndex.Contains(searchCollectionString))
						{
							flag2 = true;
							break;
						}
					}
					if (!flag2)
					{
						continue;
					}
				}
				// The stripe toggles for every row that passes the filter, including off-screen
				// rows. This keeps each row's stripe colour the same while scrolling.
				bool flag3 = !flag;
				flag = flag3;
				global::UnityEngine.Rect rect10 = new global::UnityEngine.Rect(0f, num10 + links.guiManagerGeneral.standartOffset_03, content.width, num4);
				// World rects are stored for every row that passes the filter, even rows that are
				// not drawn.
				brand.rect_changeCollectionWindow = GetWorldRect(new global::UnityEngine.Rect[2] { changeCollectionWindow_rect, content }, rect10);
				global::UnityEngine.Rect position3 = new global::UnityEngine.Rect(rect10.xMax - num4, rect10.yMin, num4, num4);
				num10 = rect10.yMax;
				// Only rows that overlap the content area are drawn and clickable. The y position
				// still advances for the others.
				if (!(rect10.yMax <= 0f) && !(rect10.yMin >= content.height))
				{
					if (flag3)
					{
						global::UnityEngine.GUI.DrawTexture(rect10, guitextures.window_title_background);
					}
					// Clicks are ignored while onScroll is set, so a scroll drag does not also
					// select a row.
					if (links.guiManagerGeneral.ShowButton(rect10, null, brand.brandName, null, "646464", 48, global::UnityEngine.TextAnchor.MiddleLeft, default(global::UnityEngine.Rect), new global::UnityEngine.Rect(30f * links.guiManager.ratio, 0f, position3.xMin - rect10.xMin - 30f * links.guiManager.ratio, rect10.height)) && !links.guiManagerGeneral.onScroll)
					{
						// The click handler receives the list, row height, gap and this row's y so
						// it can work out the layout after expanding.
						StartCoroutine(ChangeCollectionWindow_BrandItem_Click(brand, list, num4, links.guiManagerGeneral.standartOffset_03, rect10.yMin));
					}
					global::UnityEngine.GUI.DrawTexture(position3, styles.standartButton_05.normal.background);
					global::UnityEngine.GUI.DrawTexture(position3, brand.opened_changeCollectionWindow ? guitextures.minusIcon : guitextures.plusIcon);
				}
				if (brand.opened_changeCollectionWindow)
				{
					float num12 = rect10.yMax + links.guiManagerGeneral.standartOffset_03;
					for (int j = 0; j < brand.collections.Count; j++)
					{
						global::Collection collection2 = brand.collections[j];
						if (searchCollectionString != string.Empty && !collection2.collectionName.ToLower().Contains(searchCollectionString.ToLower()) && !collection2.collectionIndex.Contains(searchCollectionString))
						{
							continue;
						}
						bool flag4 = !flag;
						flag = flag4;
						global::UnityEngine.Rect position4 = new global::UnityEngine.Rect(rect10.xMin + num7, num12 + links.guiManagerGeneral.standartOffset_03, content.width - num7, num4);
						num12 = position4.yMax;
						collection2.rect_changeCollectionWindow = GetWorldRect(new global::UnityEngine.Rect[2] { changeCollectionWindow_rect, content }, position4);
						global::UnityEngine.Rect rect11 = new global::UnityEngine.Rect(position4.xMax - num5, position4.yMin, num5, num6);
						global::UnityEngine.Rect rect12 = new global::UnityEngine.Rect(rect11.xMin - num4 - links.guiManagerGeneral.standartOffset_03, rect11.yMin, num4, num4);
						// num10 moves to the last drawn collection, so the next brand starts below
						// the expanded block.
						num10 = position4.yMax;
						if (!(position4.yMax <= 0f) && !(position4.yMin >= content.height))
						{
							if (flag4)
							{
								global::UnityEngine.GUI.DrawTexture(position4, guitextures.window_title_background);
							}
							if (links.guiManagerGeneral.ShowButton(new global::UnityEngine.Rect(position4.xMin, position4.yMin, rect12.xMin - position4.xMin, position4.height), null, collection2.collectionName, null, "646464", 48, global::UnityEngine.TextAnchor.MiddleLeft, default(global::UnityEngine.Rect), new global::UnityEngine.Rect(30f * links.guiManager.ratio, 0f, rect10.width - 30f * links.guiManager.ratio, rect10.height)) && !links.guiManagerGeneral.onScroll)
							{
								ChangeCollectionWindow_CollectionItem_Click(collection2);
							}
							if (links.guiManagerGeneral.ShowButton(rect12, guitextures.editCollection_editIcon, styles.standartButton_01) && !links.guiManagerGeneral.onScroll)
							{
								ChangeCollectionWindow_EditCollectionButton_Click(collection2);
							}
							if (links.guiManagerGeneral.ShowButton(rect11, global::Translator.GetString("Выбрать"), styles.standartButton_01, "ffffff", 30, global::UnityEngine.TextAnchor.MiddleCenter) && !links.guiManagerGeneral.onScroll)
							{
								ChangeCollectionWindow_SelectCollectionButton_Click(collection2);
							}
						}
					}
				}
				else
				{
					// A collapsed brand clears its collections' rects, so rects from an earlier
					// expand are not left on hidden items.
					for (int k = 0; k < brand.collections.Count; k++)
					{
						brand.collections[k].rect_changeCollectionWindow = default(global::UnityEngine.Rect);
					}
				}
			}
			global::UnityEngine.GUI.EndGroup();
			if (links.guiManagerGeneral.ShowButton(rect7, global::Translator.GetString("Добавить коллекцию"), styles.standartButton_01, "ffffff", 44, global::UnityEngine.TextAnchor.MiddleCenter))
			{
				ChangeCollectionWindow_AddCollectionButton_Click(false);
			}
			global::UnityEngine.GUI.EndGroup();
			links.guiManager.EnableGUI(guistate);
		}

		private void ShowChangeBrandWindow()
		{
			global::System.Collections.Generic.List<global::Brand> list = new global::System.Collections.Generic.List<global::Brand>();
			if (links.guiManager.onShowEditCollectionWindow)
			{
				list = links.parser.brandsTemp_01;
			}
			else
			{
				list = links.parser.brands;
			}
			float num = 45f * links.guiManager.ratio;
			float num2 = global::UnityEngine.Mathf.Clamp(1200f * links.guiManager.ratio, 1f, links.guiManagerGeneral.windows_maxWidth);
			float val = (float)global::UnityEngine.Screen.height - 100f * links.guiManager.ratio;
			float num3 = 85f * links.guiManager.ratio;
			changeBrandWindow_rect = new global::UnityEngine.Rect((float)global::UnityEngine.Screen.width / 2f - num2 / 2f, (float)global::UnityEngine.Screen.height / 2f - val / 2f, num2, val);
			global::UnityEngine.Rect rect = new global::UnityEngine.Rect(num, num, num2 - num * 2f, 115f * links.guiManager.ratio);
			global::UnityEngine.Rect rect2 = new global::UnityEngine.Rect(num, changeBrandWindow_rect.height - links.guiManagerGeneral.standartButton_height_01 - num, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);
			global::UnityEngine.Rect rect3 = new global::UnityEngine.Rect(num2 - links.guiManagerGeneral.standartButton_width_01 - num, val - links.guiManagerGeneral.standartButton_height_01 - num, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);
			global::UnityEngine.Rect position = new global::UnityEngine.Rect(num, rect3.yMin - 35f * links.guiManager.ratio - 2f, num2 - num * 2f, 2f);
			global::UnityEngine.Rect rect4 = new global::UnityEngine.Rect(rect.xMin, rect.yMax + links.guiManagerGeneral.standartOffset_02, num2 - num * 2f, num3);
			global::UnityEngine.Rect rect5 = new global::UnityEngine.Rect(rect4.xMin, position.yMin - num3 - links.guiManagerGeneral.standartOffset_02, rect4.width, rect4.height);
			float y = rect4.yMax + links.guiManagerGeneral.standartOffset_02;
			global::UnityEngine.Rect content = new global::UnityEngine.Rect(num, y, num2 - num * 2f, rect5.yMin - y - links.guiManagerGeneral.standartOffset_02);
			changeBrandWindowBrandsList_rect = new global::UnityEngine.Rect(changeBrandWindow_rect.xMin + content.xMin, changeBrandWindow_rect.yMin + content.yMin, content.width, content.height);
			float num4 = 63f * links.guiManager.ratio;
			int num5 = 0;
			foreach (global::Brand item in list)
			{
				num5++;
				// Opened brands add their collection count here even though this window draws
				// brand rows only. The scroll range then includes those rows.
				if (item.opened_changeCollectionWindow)
				{
					num5 += item.collections.Count;
				}
			}
			float val2 = num4 * (float)num5 + links.guiManagerGeneral.standartOffset_03 * ((float)num5 - 1f);
			float val3 = val2 - content.height;
			links.guiManagerGeneral.changeBrand_list_scrollHeight = val3;
			// Same scroll mapping as the collection list: scrollValue times the full height,
			// clamped to the overflow.
			float num6 = ((!(val3 > 0f)) ? 0f : global::UnityEngine.Mathf.Clamp(val2 * links.guiManagerGeneral.changeBrand_list_scrollValue, 0f, val3));
			global::GUIState guistate = links.guiManager.DisableGUI(anyChangeCollectionDialogOpened, links.guiManager.fadeColor_02);
			links.guiManagerGeneral.DrawFadeBackground();
			links.guiManagerGeneral.DrawShadowForWindow(changeBrandWindow_rect);
			global::UnityEngine.GUI.BeginGroup(changeBrandWindow_rect, string.Empty, styles.window);
			if (links.guiManagerGeneral.ShowButton_InputMouse(rect5, guitextures.scrollArrow_down, string.Empty, styles.scrollArrow, string.Empty, 0, global::UnityEngine.TextAnchor.UpperLeft, new global::UnityEngine.Rect(rect5.width / 2f - 400f * links.guiManager.ratio / 2f, rect5.height / 2f - 48f * links.guiManager.ratio / 2f, 400f * links.guiManager.ratio, 48f * links.guiManager.ratio), default(global::UnityEngine.Rect), acceptOnMouseExit: true, new global::UnityEngine.Rect[1] { changeBrandWindow_rect }))
			{
				links.guiManagerGeneral.ScrollList(ref links.guiManagerGeneral.changeBrand_list_scrollValue, links.guiManagerGeneral.scrollSpeed * global::UnityEngine.Time.deltaTime, -1f, links.guiManagerGeneral.changeBrand_list_scrollHeight);
			}
			if (links.guiManagerGeneral.ShowButton_InputMouse(rect4, guitextures.scrollArrow_up, string.Empty, styles.scrollArrow, string.Empty, 0, global::UnityEngine.TextAnchor.UpperLeft, new global::UnityEngine.Rect(rect4.width / 2f - 400f * links.guiManager.ratio / 2f, rect4.height / 2f - 48f * links.guiManager.ratio / 2f, 400f * links.guiManager.ratio, 48f * links.guiManager.ratio), default(global::UnityEngine.Rect), acceptOnMouseExit: true, new global::UnityEngine.Rect[1] { changeBrandWindow_rect }))
			{
				links.guiManagerGeneral.ScrollList(ref links.guiManagerGeneral.changeBrand_list_scrollValue, links.guiManagerGeneral.scrollSpeed * global::UnityEngine.Time.deltaTime, 1f, links.guiManagerGeneral.changeBrand_list_scrollHeight);
			}
			links.guiManagerGeneral.ShowLabel(rect, global::Translator.GetString("Выберите фабрику, в которую хотите\nдобавить коллекцию"), "434343", 48, global::UnityEngine.TextAnchor.UpperLeft);
			global::UnityEngine.GUI.DrawTexture(position, guitextures.separator);
			global::UnityEngine.GUI.BeginGroup(content);
			float num7 = 0f - num6;
			bool flag = false;
			for (int i = 0; i < list.Count; i++)
			{
				global::Brand brand = list[i];
				// The stripe alternates per brand. There is no filter, so the even and odd pattern
				// follows the list index.
				bool flag2 = !flag;
				flag = flag2;
				global::UnityEngine.Rect rect6 = new global::UnityEngine.Rect(0f, num7 + links.guiManagerGeneral.standartOffset_03, content.width, num4);
				brand.rect_changeCollectionWindow = GetWorldRect(new global::UnityEngine.Rect[2] { changeBrandWindow_rect, content }, rect6);
				num7 = rect6.yMax;
				if (!(rect6.yMax <= 0f) && !(rect6.yMin >= content.height))
				{
					if (flag2)
					{
						global::UnityEngine.GUI.DrawTexture(rect6, guitextures.window_title_background);
					}
					if (links.guiManagerGeneral.ShowButton(rect6, null, brand.brandName, null, "646464", 48, global::UnityEngine.TextAnchor.MiddleLeft, default(global::UnityEngine.Rect), new global::UnityEngine.Rect(30f * links.guiManager.ratio, 0f, rect6.width - 30f * links.guiManager.ratio, rect6.height)) && !links.guiManagerGeneral.onScroll)
					{
						ChangeBrandWindow_BrandItem_Click(brand);
					}
				}
			}
			global::UnityEngine.GUI.EndGroup();
			if (links.guiManagerGeneral.ShowButton(rect2, global::Translator.GetString("Отменить"), styles.standartButton_01, "ffffff", 44, global::UnityEngine.TextAnchor.MiddleCenter))
			{
				ChangeBrandWindow_CancelButton_Click();
			}
			if (links.guiManagerGeneral.ShowButton(rect3, global::Translator.GetString("Добавить фабрику"), styles.standartButton_04, "ffffff", 44, global::UnityEngine.TextAnchor.MiddleCenter))
			{
				ChangeBrandWindow_AddBrand_Click();
			}
			global::UnityEngine.GUI.EndGroup();
			links.guiManager.EnableGUI(guistate);
		}
}
