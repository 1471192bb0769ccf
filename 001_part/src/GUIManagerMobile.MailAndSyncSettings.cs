/*
 * Draws two modal settings windows with Unity's immediate-mode GUI, one for a custom mail server
 * and one for tablet sync addresses, and writes every edit straight back into fields on
 * links.settingsManager. Each window uses the same layout: a title band, an up arrow under it, a
 * done button in the lower right, a down arrow above that button, and a clipped list area between
 * the two arrows. The scroll offset is kept in links.guiManagerGeneral as a fraction plus a pixel
 * range, so it survives between frames. Text rows open a touch keyboard under a string key and
 * read the result back under the same key later. Boolean rows pass the current flag in and store
 * whatever flag the row returns.
 */
using UnityEngine;
using System.Collections.Generic;
using Ionic.Zip;
using InfoboxInternal;
using System.Xml.Serialization;
using TouchScript.Gestures;

public partial class GUIManagerMobile : MonoBehaviour {

	#region APPLICATION SETTINGS: MAIL SENDING
	
	/// <summary>
	/// Draws one frame of the mail server window inside _window_rect, which supplies only the size
	/// because the group starts at (0,0). All sizes are design pixels multiplied by
	/// links.guiManager.ratio, so the layout scales with that factor.
	/// </summary>
	private void ShowApplicationSettingsWindow_MailSending_Mobile(Rect _window_rect) {

		float w = _window_rect.width;
		float h = _window_rect.height;
		
		Rect window_group_rect = new Rect(0f, 0f, w, h);
		// The title band is 90 design pixels tall. The up arrow and the list area are placed below
		// it.
		Rect window_title_rect = new Rect(0f, 0f, w, 90f * links.guiManager.ratio);
		
		float window_buttonOffset = 55f * links.guiManager.ratio;
		float rowHeight = 90f * links.guiManager.ratio;
		float sidesOffset = 50f * links.guiManager.ratio;
		
		// Anchors the done button to the lower-right corner, inset by window_buttonOffset on both
		// axes, using the shared standard button size.
		Rect doneButton_rect = new Rect(window_group_rect.width - links.guiManagerGeneral.standartButton_width_01 - window_buttonOffset, window_group_rect.height - links.guiManagerGeneral.standartButton_height_01 - window_buttonOffset, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);
		
		float scrollHeight = 85f * links.guiManager.ratio;
		// The up arrow spans the window width minus sidesOffset on each side and sits
		// standartOffset_02 below the title band.
		Rect scrollUp_rect = new Rect(sidesOffset, window_title_rect.yMax + links.guiManagerGeneral.standartOffset_02, _window_rect.width - sidesOffset * 2, scrollHeight);

		// The down arrow is placed by counting up from the done button: its top is the button's
		// top minus the arrow height and one standartOffset_02 gap.
		Rect scrollDown_rect = new Rect(scrollUp_rect.xMin, doneButton_rect.yMin - scrollHeight - links.guiManagerGeneral.standartOffset_02, scrollUp_rect.width, scrollUp_rect.height);

		// The list area fills the vertical gap between the two arrows, leaving a standartOffset_01
		// margin on each side. Its height is the down arrow's top minus the up arrow's bottom
		// minus two margins.
		Rect scrollRect = new Rect(sidesOffset, scrollUp_rect.yMax + links.guiManagerGeneral.standartOffset_01, scrollUp_rect.width, scrollDown_rect.yMin - scrollUp_rect.yMax - links.guiManagerGeneral.standartOffset_01 * 2);
		
		// The scroll range is sized for a fixed count of 17 rows, not for the number of rows this
		// method draws.
		float totalObjectsHeight = 17;

		// Counts how many whole rows fit in the list area. For example, a 600-pixel area with
		// 90-pixel rows gives floor(6.67) = 6, so 17 > 6 turns scrolling on.
		int fullyVisible_objectsCount = Mathf.FloorToInt(scrollRect.height / rowHeight);
		bool showScroll = totalObjectsHeight > fullyVisible_objectsCount;
		
		float scrollPosition = 0;
		
		if(showScroll)
		{
			// The scrollable distance is the full height of 17 rows, each with its
			// standartOffset_03 gap, minus the visible height. With rowHeight 90, a gap of 10 and
			// an area of 600, this gives 100*17 - 600 = 1100 pixels.
			float scrollHeight_tmp = (rowHeight + links.guiManagerGeneral.standartOffset_03) * totalObjectsHeight - scrollRect.height;
			
			links.guiManagerGeneral.applicationSettings_mailSending_scrollHeight = scrollHeight_tmp;
			// The stored scroll value is applied as a multiplier of that distance, and Clamp keeps
			// the offset between 0 and the distance. A value of 0.5 in the example above gives
			// 550. The distance is stored only when scrolling is on; otherwise the offset stays 0.
			scrollPosition = Mathf.Clamp(scrollHeight_tmp * links.guiManagerGeneral.applicationSettings_mailSending_scrollValue, 0, scrollHeight_tmp);
		}
		
		// Fade
		links.guiManagerGeneral.DrawFadeBackground();
		
		// DropShadow window
		links.guiManagerGeneral.DrawShadowForWindow(window_group_rect);

		// Everything up to the matching EndGroup is drawn in window-local coordinates. The fade
		// and shadow above are drawn first so that they sit behind the window.
		GUI.BeginGroup(window_group_rect, string.Empty, styles.window);

		// Title window
		GUI.DrawTexture(window_title_rect, guitextures.window_title_background, ScaleMode.StretchToFill);
		links.guiManagerGeneral.ShowLabel(window_title_rect, Translator.GetString("Настройки почты"), "434343", 50, TextAnchor.MiddleCenter);

		// The down arrow calls ScrollList with direction -1. The step is scrollSpeed *
		// Time.deltaTime, so the scroll speed is per second and does not depend on frame rate. The
		// extra Rect centres a 400x48 icon inside the button.
		if(links.guiManagerGeneral.ShowButton(scrollDown_rect, guitextures.scrollArrow_down, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, new Rect(scrollDown_rect.width / 2 - 400f* links.guiManager.ratio / 2, scrollDown_rect.height / 2 - 48f * links.guiManager.ratio / 2, 400f * links.guiManager.ratio, 48f * links.guiManager.ratio), default(Rect), true)) {
			
			links.guiManagerGeneral.ScrollList(ref links.guiManagerGeneral.applicationSettings_mailSending_scrollValue, links.guiManagerGeneral.scrollSpeed * Time.deltaTime, -1f, links.guiManagerGeneral.applicationSettings_mailSending_scrollHeight);
		}
		
		// The up arrow calls the same routine with direction 1 and the same per-frame step and
		// stored range.
		if(links.guiManagerGeneral.ShowButton(scrollUp_rect, guitextures.scrollArrow_up, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, new Rect(scrollUp_rect.width / 2 - 400f* links.guiManager.ratio / 2, scrollUp_rect.height / 2 - 48f * links.guiManager.ratio / 2, 400f * links.guiManager.ratio, 48f * links.guiManager.ratio), default(Rect), true)) {
			
			links.guiManagerGeneral.ScrollList(ref links.guiManagerGeneral.applicationSettings_mailSending_scrollValue, links.guiManagerGeneral.scrollSpeed * Time.deltaTime, 1f, links.guiManagerGeneral.applicationSettings_mailSending_scrollHeight);
		}


		// This nested group clips the rows to the list area. It also makes row coordinates
		// relative to the area, so rowYpos 0 is the area's top edge.
		GUI.BeginGroup(scrollRect);
		
		// Rows start above the visible top by the scroll offset. ShowApplicationSettingsRow moves
		// rowYpos down through its ref parameter, which stacks each following row under the
		// previous one.
		float rowYpos = 0 - scrollPosition;

		bool[] toggleStates = new bool[0];

		// For a text row, the current flag goes in as the only element. Element 0 of the returned
		// array is written back as the new value, so a toggle in the row changes the setting in
		// the same frame.
		toggleStates = ShowApplicationSettingsRow(DataType.text, Translator.GetString("Стандартный сервер") + ":", ref rowYpos, new bool[] { links.settingsManager.customMailServer_defaultMailServer }, new string[0], window_group_rect);
		links.settingsManager.customMailServer_defaultMailServer = toggleStates[0];
		
		// A working copy starts at the stored value. CheckTouchScreenKeyboard may replace it
		// through ref, and the copy is assigned back unconditionally afterwards.
		string adress_new = links.settingsManager.customMailServer_adress;

		toggleStates = ShowApplicationSettingsRow(DataType.button, Translator.GetString("Адрес") + ":", ref rowYpos, new bool[1] { false }, new string[] { links.settingsManager.customMailServer_adress }, window_group_rect);
		// For a button row, false is passed in. A true element 0 in the result means the row was
		// tapped this frame, which opens the keyboard with the URL layout.
		if (toggleStates[0])
		{
			links.guiManagerGeneral.OpenTouchScreenKeyboard("customMailServer_adress", links.settingsManager.customMailServer_adress, "адрес", (int)STouchScreenKeyboardType.URL, false, false, false, false, string.Empty, "адрес");
		}
		// The key "customMailServer_adress" must match the one given to OpenTouchScreenKeyboard;
		// this is how the keyboard result is routed to this field and not to the port, login or
		// password rows.
		links.guiManagerGeneral.CheckTouchScreenKeyboard("customMailServer_adress", ref adress_new, false);
		links.settingsManager.customMailServer_adress = adress_new;

		string port_new = links.settingsManager.customMailServer_port;

		toggleStates = ShowApplicationSettingsRow(DataType.button, Translator.GetString("Порт") + ":", ref rowYpos, new bool[1] { false }, new string[] { links.settingsManager.customMailServer_port }, window_group_rect);
		if (toggleStates[0])
		{
			links.guiManagerGeneral.OpenTouchScreenKeyboard("customMailServer_port", links.settingsManager.customMailServer_port, "порт", (int)STouchScreenKeyboardType.NUMBER_PAD, false, false, false, false, string.Empty, "порт");
		}
		links.guiManagerGeneral.CheckTouchScreenKeyboard("customMailServer_port", ref port_new, false);
		links.settingsManager.customMailServer_port = port_new;

		string login_new = links.settingsManager.customMailServer_login;

		toggleStates = ShowApplicationSettingsRow(DataType.button, Translator.GetString("Логин") + ":", ref rowYpos, new bool[1] { false }, new string[] { links.settingsManager.customMailServer_login }, window_group_rect);
		if (toggleStates[0])
		{
			links.guiManagerGeneral.OpenTouchScreenKeyboard("customMailServer_login", links.settingsManager.customMailServer_login, "логин", (int)STouchScreenKeyboardType.DEFAULT, false, false, false, false, string.Empty, "логин");
		}
		links.guiManagerGeneral.CheckTouchScreenKeyboard("customMailServer_login", ref login_new, false);
		links.settingsManager.customMailServer_login = login_new;

		string password_new = links.settingsManager.customMailServer_password;

		toggleStates = ShowApplicationSettingsRow(DataType.button, Translator.GetString("Пароль") + ":", ref rowYpos, new bool[1] { false }, new string[] { links.settingsManager.customMailServer_password }, window_group_rect);
		if (toggleStates[0])
		{
			links.guiManagerGeneral.OpenTouchScreenKeyboard("customMailServer_password", links.settingsManager.customMailServer_password, "пароль", (int)STouchScreenKeyboardType.DEFAULT, false, false, false, false, string.Empty, "пароль");
		}
		links.guiManagerGeneral.CheckTouchScreenKeyboard("customMailServer_password", ref password_new, false);
		links.settingsManager.customMailServer_password = password_new;

		toggleStates = ShowApplicationSettingsRow(DataType.text, Translator.GetString("Использовать SSL") + ":", ref rowYpos, new bool[] { links.settingsManager.customMailServer_allowSSL }, new string[0], window_group_rect);
		links.settingsManager.customMailServer_allowSSL = toggleStates[0];

		// These checks run after every keyboard write-back, so no stored field stays longer than
		// maxStringLength_01. Remove deletes the surplus starting at index max-1, so the last
		// character is kept. For example, max 5 and "abcdefg" gives Remove(4, 2) = "abcdg".
		if(links.settingsManager.customMailServer_adress.Length > maxStringLength_01) {links.settingsManager.customMailServer_adress = links.settingsManager.customMailServer_adress.Remove(maxStringLength_01 - 1, links.settingsManager.customMailServer_adress.Length - maxStringLength_01);}
		if(links.settingsManager.customMailServer_port.Length > maxStringLength_01) {links.settingsManager.customMailServer_port = links.settingsManager.customMailServer_port.Remove(maxStringLength_01 - 1, links.settingsManager.customMailServer_port.Length - maxStringLength_01);}
		if(links.settingsManager.customMailServer_login.Length > maxStringLength_01) {links.settingsManager.customMailServer_login = links.settingsManager.customMailServer_login.Remove(maxStringLength_01 - 1, links.settingsManager.customMailServer_login.Length - maxStringLength_01);}
		if(links.settingsManager.customMailServer_password.Length > maxStringLength_01) {links.settingsManager.customMailServer_password = links.settingsManager.customMailServer_password.Remove(maxStringLength_01 - 1, links.settingsManager.customMailServer_password.Length - maxStringLength_01);}

		GUI.EndGroup();
		
		
		// The done button is drawn after the list group is closed. Its rect is therefore in window
		// coordinates and is not clipped by the list area.
		if(links.guiManagerGeneral.ShowButton(doneButton_rect, Translator.GetString("Закрыть"), styles.standartButton_04, "ffffff", 50, TextAnchor.MiddleCenter))
		{
			MailSendingSettingsWindow_DoneButton_Click();
		}
		
		// Closes the window group opened at the start. Each BeginGroup in this method has a
		// matching EndGroup on every path.
		GUI.EndGroup();
	}
	#endregion

	#region APPLICATION SETTINGS: TABLETS SYNC
	
	/// <summary>
	/// Draws one frame of the tablet sync window. Its layout, scroll arithmetic and keyboard flow
	/// are the same as in the mail window, but its scroll state lives in the tabletSync fields of
	/// links.guiManagerGeneral.
	/// </summary>
	private void ShowApplicationSettingsWindow_TabletsSync_Mobile(Rect _window_rect) {
		
		float w = _window_rect.width;
		float h = _window_rect.height;
		
		Rect window_group_rect = new Rect(0f, 0f, w, h);
		Rect window_title_rect = new Rect(0f, 0f, w, 90f * links.guiManager.ratio);
		
		float window_buttonOffset = 55f * links.guiManager.ratio;
		float rowHeight = 90f * links.guiManager.ratio;
		float sidesOffset = 50f * links.guiManager.ratio;
		
		Rect doneButton_rect = new Rect(window_group_rect.width - links.guiManagerGeneral.standartButton_width_01 - window_buttonOffset, window_group_rect.height - links.guiManagerGeneral.standartButton_height_01 - window_buttonOffset, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);
		
		float scrollHeight = 85f * links.guiManager.ratio;
		Rect scrollUp_rect = new Rect(sidesOffset, window_title_rect.yMax + links.guiManagerGeneral.standartOffset_02, _window_rect.width - sidesOffset * 2, scrollHeight);
		
		Rect scrollDown_rect = new Rect(scrollUp_rect.xMin, doneButton_rect.yMin - scrollHeight - links.guiManagerGeneral.standartOffset_02, scrollUp_rect.width, scrollUp_rect.height);
		
		Rect scrollRect = new Rect(sidesOffset, scrollUp_rect.yMax + links.guiManagerGeneral.standartOffset_01, scrollUp_rect.width, scrollDown_rect.yMin - scrollUp_rect.yMax - links.guiManagerGeneral.standartOffset_01 * 2);
		
		// The range is again based on 17 rows, even though this window draws four rows.
		float totalObjectsHeight = 17;
		
		int fullyVisible_objectsCount = Mathf.FloorToInt(scrollRect.height / rowHeight);
		bool showScroll = totalObjectsHeight > fullyVisible_objectsCount;
		
		float scrollPosition = 0;
		
		if(showScroll)
		{
			// The same formula as in the mail window: 17 rows with gaps, minus the visible height,
			// stored in applicationSettings_tabletSync_scrollHeight for the arrow buttons to use.
			float scrollHeight_tmp = (rowHeight + links.guiManagerGeneral.standartOffset_03) * totalObjectsHeight - scrollRect.height;
			
			links.guiManagerGeneral.applicationSettings_tabletSync_scrollHeight = scrollHeight_tmp;
			scrollPosition = Mathf.Clamp(scrollHeight_tmp * links.guiManagerGeneral.applicationSettings_tabletSync_scrollValue, 0, scrollHeight_tmp);
		}
		
		// Fade
		links.guiManagerGeneral.DrawFadeBackground();

		// DropShadow window
		links.guiManagerGeneral.DrawShadowForWindow(window_group_rect);

		GUI.BeginGroup(window_group_rect, string.Empty, styles.window);
		
		// Title window
		GUI.DrawTexture(window_title_rect, guitextures.window_title_background, ScaleMode.StretchToFill);
		links.guiManagerGeneral.ShowLabel(window_title_rect, Translator.GetString("Настройки синхронизации"), "434343", 50, TextAnchor.MiddleCenter);

		if(links.guiManagerGeneral.ShowButton(scrollDown_rect, guitextures.scrollArrow_down, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, new Rect(scrollDown_rect.width / 2 - 400f* links.guiManager.ratio / 2, scrollDown_rect.height / 2 - 48f * links.guiManager.ratio / 2, 400f * links.guiManager.ratio, 48f * links.guiManager.ratio), default(Rect), true)) {
			
			links.guiManagerGeneral.ScrollList(ref links.guiManagerGeneral.applicationSettings_tabletSync_scrollValue, links.guiManagerGeneral.scrollSpeed * Time.deltaTime, -1f, links.guiManagerGeneral.applicationSettings_tabletSync_scrollHeight);
		}
		
		if(links.guiManagerGeneral.ShowButton(scrollUp_rect, guitextures.scrollArrow_up, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, new Rect(scrollUp_rect.width / 2 - 400f* links.guiManager.ratio / 2, scrollUp_rect.height / 2 - 48f * links.guiManager.ratio / 2, 400f * links.guiManager.ratio, 48f * links.guiManager.ratio), default(Rect), true)) {
			
			links.guiManagerGeneral.ScrollList(ref links.guiManagerGeneral.applicationSettings_tabletSync_scrollValue, links.guiManagerGeneral.scrollSpeed * Time.deltaTime, 1f, links.guiManagerGeneral.applicationSettings_tabletSync_scrollHeight);
		}
		
		// Row coordinates inside this group are relative to the list area, and rows outside it are
		// clipped.
		GUI.BeginGroup(scrollRect);
		
		float rowYpos = 0 - scrollPosition;
		
		bool[] toggleStates = new bool[0];

		// The collections address uses the same pattern as the mail fields: tap the row, open the
		// URL keyboard under the key "tabletsSync_adressInstalledCollections", then read the
		// result back under that same key into this copy.
		string adressInstalledCollections_new = links.settingsManager.tabletsSync_adressInstalledCollections;

		toggleStates = ShowApplicationSettingsRow(DataType.button, Translator.GetString("Адрес коллекций") + ":", ref rowYpos, new bool[1] { false }, new string[] { links.settingsManager.tabletsSync_adressInstalledCollections }, window_group_rect);
		if(toggleStates[0])
		{
			links.guiManagerGeneral.OpenTouchScreenKeyboard("tabletsSync_adressInstalledCollections", links.settingsManager.tabletsSync_adressInstalledCollections, "адрес коллекций", (int)STouchScreenKeyboardType.URL, false, false, false, false, string.Empty, "адрес");
		}
		links.guiManagerGeneral.CheckTouchScreenKeyboard("tabletsSync_adressInstalledCollections", ref adressInstalledCollections_new, false);
		links.settingsManager.tabletsSync_adressInstalledCollections = adressInstalledCollections_new;

		string adressApkFiles_new = links.settingsManager.tabletsSync_adressApkFiles;

		toggleStates = ShowApplicationSettingsRow(DataType.button, Translator.GetString("Адрес apk-файлов") + ":", ref rowYpos, new bool[1] { false }, new string[] { links.settingsManager.tabletsSync_adressApkFiles }, window_group_rect);
		if(toggleStates[0])
		{
			links.guiManagerGeneral.OpenTouchScreenKeyboard("tabletsSync_adressApkFiles", links.settingsManager.tabletsSync_adressApkFiles, "адрес apk-файлов", (int)STouchScreenKeyboardType.URL, false, false, false, false, string.Empty, "адрес");
		}
		links.guiManagerGeneral.CheckTouchScreenKeyboard("tabletsSync_adressApkFiles", ref adressApkFiles_new, false);
		links.settingsManager.tabletsSync_adressApkFiles = adressApkFiles_new;

		// The two check flags are text rows whose returned element 0 replaces the stored setting
		// on every frame.
		toggleStates = ShowApplicationSettingsRow(DataType.text, Translator.GetString("Проверять коллекции") + ":", ref rowYpos, new bool[] { links.settingsManager.tabletsSync_allowCheckInstalledCollections }, new string[0], window_group_rect);
		links.settingsManager.tabletsSync_allowCheckInstalledCollections = toggleStates[0];
		
		toggleStates = ShowApplicationSettingsRow(DataType.text, Translator.GetString("Проверять apk-файлы") + ":", ref rowYpos, new bool[] { links.settingsManager.tabletsSync_allowCheckApkFiles }, new string[0], window_group_rect);
		links.settingsManager.tabletsSync_allowCheckApkFiles = toggleStates[0];

		// Only the two address strings are capped here. The same Remove call keeps the final
		// character and cuts the string to exactly maxStringLength_01.
		if(links.settingsManager.tabletsSync_adressInstalledCollections.Length > maxStringLength_01) {links.settingsManager.tabletsSync_adressInstalledCollections = links.settingsManager.tabletsSync_adressInstalledCollections.Remove(maxStringLength_01 - 1, links.settingsManager.tabletsSync_adressInstalledCollections.Length - maxStringLength_01);}
		if(links.settingsManager.tabletsSync_adressApkFiles.Length > maxStringLength_01) {links.settingsManager.tabletsSync_adressApkFiles = links.settingsManager.tabletsSync_adressApkFiles.Remove(maxStringLength_01 - 1, links.settingsManager.tabletsSync_adressApkFiles.Length - maxStringLength_01);}

		GUI.EndGroup();
		
		
		// The close button sits outside the list group, in window coordinates.
		// TabletsSyncSettingsWindow_DoneButton_Click handles what happens after the tap.
		if(links.guiManagerGeneral.ShowButton(doneButton_rect, Translator.GetString("Закрыть"), styles.standartButton_04, "ffffff", 50, TextAnchor.MiddleCenter))
		{
			TabletsSyncSettingsWindow_DoneButton_Click();
		}

		GUI.EndGroup();
	}
	#endregion
}
