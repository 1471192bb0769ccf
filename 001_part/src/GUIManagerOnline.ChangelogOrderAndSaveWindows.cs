/*
 * Draws six immediate-mode Unity GUI windows on GUIManagerOnline: a computer or drive picker for
 * the file browser, a scrolling changelog, a print confirmation dialog, an order form, a
 * design-project save or share dialog, and a full-project save form. Each method builds its layout
 * from Rect values every time it is called and reads and writes shared state held on
 * links.guiManager, links.fileBrowser and the form's reset flags. Button presses change those
 * flags, open or close other windows through the OpenClose calls, or start coroutines for export,
 * sharing and ordering. Several methods call DisableGUI before drawing and EnableGUI with the
 * returned state afterwards, so another window open on top blocks their input.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;

public partial class GUIManagerOnline : MonoBehaviour
{

	void ShowFileBrowserWindow_ChandeDriveOrComputer()
	{
		bool fileBrowser_fileMode = false;
		// Only TilesImages mode counts as file mode, and that mode widens the window from 600 to
		// 900 pixels.
		if(links.fileBrowser.fileBrowserMode==FileBrowserMode.TilesImages) fileBrowser_fileMode = true; else fileBrowser_fileMode = false;

		// Input is blocked while the wait or resource-unavailable window is shown. DisableGUI
		// returns the previous state, which EnableGUI restores at the end of the method. The fade
		// is drawn only when the window itself is active.
		bool disable_gui = (links.guiManager.onShowWaitWindow || links.guiManager.onShowResourceUnavailableWindow) ;
		// This GUI state must be passed back to EnableGUI after the last control is drawn, or
		// later windows stay disabled.
		GUIState guistate = links.guiManager.DisableGUI(disable_gui);
		if(disable_gui==false) links.guiManager.FadeGUI();

		float w = 	fileBrowser_fileMode ? 900f : 600f;
		// The window keeps a 50-pixel margin above and below whatever the screen height is.
		float h = 	Screen.height-100f;

		float offset = 5f;

		Rect rect = new Rect(Screen.width/2f-w/2f,Screen.height/2f-h/2f,w,h);

		float buttonHeight = 30f;
		float buttonHeight_common = 30f;

		GUI.BeginGroup(rect,string.Empty,styles.window);
			
			Rect rect_ChandeDrives_title_background = new Rect(0f,0f,rect.width,50f);
			Rect rect_ChandeDrivesOrComputer_title = new Rect(10f,5f,rect_ChandeDrives_title_background.width,40f);

			Rect rect_ChandeDrivesOrComputer_back = new Rect(5f,rect_ChandeDrives_title_background.yMax+links.guiManagerGeneral.standartOffset_02,rect.width-10f,buttonHeight);
			// The name field leaves 36 pixels on its right: 2 pixels of gap, the 30-pixel arrow
			// button, and a spare margin.
			Rect rect_ChandeDrivesOrComputer_saveName = new Rect(rect_ChandeDrivesOrComputer_back.xMin,rect_ChandeDrivesOrComputer_back.yMax+offset,rect_ChandeDrivesOrComputer_back.width-32f - 4f,buttonHeight);
			Rect rect_ChandeDrivesOrComputer_setComputer = new Rect(rect_ChandeDrivesOrComputer_saveName.xMax+2f,rect_ChandeDrivesOrComputer_saveName.yMin,buttonHeight,buttonHeight);
			
			Rect rect_ChandeDrivesOrComputer_cancel = new Rect(rect_ChandeDrivesOrComputer_back.xMin,rect.height-buttonHeight_common*2-offset,rect_ChandeDrivesOrComputer_back.width,buttonHeight_common*2);
			
			// The list area fills the vertical gap between the name field and the cancel rect,
			// with one offset of padding on each side.
			Rect rect_ChandeDrives_ChangeComputerOrDrive = new Rect(0, rect_ChandeDrivesOrComputer_saveName.yMax+offset, rect.width, rect_ChandeDrivesOrComputer_cancel.yMin-rect_ChandeDrivesOrComputer_saveName.yMax-offset*2);
	
			int saveFilesCount = 0;
			// The entry count comes from computers if that mode is on, otherwise from drives,
			// otherwise from folders. The scroll value and the title below use the same priority,
			// so count, scroll and labels stay paired.
			if(links.fileBrowser.onChangeComputer) saveFilesCount = links.fileBrowser.computers_fileBrowser.Count;
			else if(links.fileBrowser.onChangeDrive) saveFilesCount = links.fileBrowser.drives_fileBrowser.Count;
			else saveFilesCount = links.fileBrowser.folders_fileBrowser.Count;

			// This is how far the list overflows its area. For example, 20 entries at 30 pixels
			// plus 5 pixels of gap take 700 pixels; in a 500-pixel area that is 200 pixels of
			// overflow. A list that fits gives 0.
			float offsetSaveFiles = Mathf.Clamp(saveFilesCount*buttonHeight + saveFilesCount*offset - rect_ChandeDrives_ChangeComputerOrDrive.height,0f,1000000f);
			
			float scrollSaveFilesValue = 0f;

			if(links.fileBrowser.onChangeComputer) scrollSaveFilesValue = links.guiManager.fileBrowser_computers_scrollValue;
			else if(links.fileBrowser.onChangeDrive) scrollSaveFilesValue = links.guiManager.fileBrowser_drives_scrollValue;
			else scrollSaveFilesValue = links.guiManager.fileBrowser_directories_scrollValue;

			// The stored scroll value is scaled by the overflow and clamped so the shift stays
			// between 0 and the overflow. With 200 pixels of overflow and a value of 0.5, the list
			// moves up 100 pixels.
			float offsetSaveFilesScroll = Mathf.Clamp(offsetSaveFiles*scrollSaveFilesValue,0f,offsetSaveFiles);
			
			List<Rect> rects_saveFiles = new List<Rect>();

			float saveFileButtonWidth = rect_ChandeDrives_ChangeComputerOrDrive.width-rect_ChandeDrivesOrComputer_saveName.xMin*2;

			for(int i=0;i<saveFilesCount;i++)
			{
				// Rects are relative to the list group. Entry i sits at i*35 minus the scroll
				// shift, so entry 3 with a 100-pixel shift lands at y 5. Entries pushed outside
				// the group are clipped.
				rects_saveFiles.Add(new Rect(rect_ChandeDrivesOrComputer_saveName.xMin,buttonHeight*i+offset*i-offsetSaveFilesScroll,saveFileButtonWidth,buttonHeight));
			}
			
			// The title stays empty when neither computer mode nor drive mode is active.
			string title = string.Empty;

			if(links.fileBrowser.onChangeComputer) title = Translator.GetString("Выбор компьютера");
			else if(links.fileBrowser.onChangeDrive) title = Translator.GetString("Выбор диска");

			GUI.DrawTexture(rect_ChandeDrives_title_background,guitextures.window_title_background);
			links.guiManagerGeneral.ShowLabel(rect_ChandeDrivesOrComputer_title,title,"434343",50,TextAnchor.MiddleCenter);
			
			if(links.fileBrowser.onChangeComputer)
			{				
				if(links.guiManagerGeneral.ShowButton(rect_ChandeDrivesOrComputer_back,Translator.GetString("назад"),styles.standartButton_01,"ffffff",36))
				{
					links.fileBrowser.onChangeComputer = false;
				}
				
				// GUI.TextField returns the edited text on every call. Storing it back keeps typed
				// characters from being lost on the next redraw.
				links.fileBrowser.enteredComputer_fileBrowser = GUI.TextField(rect_ChandeDrivesOrComputer_saveName,links.fileBrowser.enteredComputer_fileBrowser,styles.textField_01);
				// The arrow button sends the typed name to ChangeCurrentComputer, the same call
				// that a list entry makes.
				if(links.guiManagerGeneral.ShowButton(rect_ChandeDrivesOrComputer_setComputer,"→",styles.standartButton_01,"ffffff",36))
				{
					links.fileBrowser.ChangeCurrentComputer(links.fileBrowser.enteredComputer_fileBrowser);
				}
				
				GUI.BeginGroup(rect_ChandeDrives_ChangeComputerOrDrive);
					
					
					// The list is skipped while onChangeDirectory_fileBrowser is set. The line
					// after the loop clears that flag, so it hides the buttons for only one call
					// of this method.
					if(links.fileBrowser.onChangeDirectory_fileBrowser==false)
					{				
						for(int i=0;i<rects_saveFiles.Count;i++)
						{				
							if(links.guiManagerGeneral.ShowButton(rects_saveFiles[i],links.fileBrowser.computers_fileBrowser[i],styles.standartButton_01,"ffffff",36))
							{						
								links.fileBrowser.ChangeCurrentComputer(links.fileBrowser.computers_fileBrowser[i]);
								
								// The loop ends at the first pressed entry, so the entries after
								// it are not drawn or checked in this call.
								break;
							}
						}
					}
					
					links.fileBrowser.onChangeDirectory_fileBrowser = false;
				
				GUI.EndGroup();
			}
			else
			if(links.fileBrowser.onChangeDrive)
			{			
				if(links.guiManagerGeneral.ShowButton(rect_ChandeDrivesOrComputer_back,Translator.GetString("назад"),styles.standartButton_01,"ffffff",36))
				{
					links.fileBrowser.onChangeDrive = false;
				}
				
				GUI.BeginGroup(rect_ChandeDrives_ChangeComputerOrDrive);
					
					
					if(links.fileBrowser.onChangeDirectory_fileBrowser==false)
					{

						for(int i=0;i<rects_saveFiles.Count;i++)
						{						
							// Each drive button is labelled with the drive's path string.
							if(links.guiManagerGeneral.ShowButton(rects_saveFiles[i],links.fileBrowser.drives_fileBrowser[i].path,styles.standartButton_01,"ffffff",36))
							{							
								// The tile images browser reads the image browser's folder: the drive opens there.
								links.fileBrowser.onChangeDrive = false;
								links.fileBrowser.ChangeCurrentDirectory_Mobile(links.fileBrowser.drives_fileBrowser[i].path);
								
								break;
							}
						}
					}
					
					links.fileBrowser.onChangeDirectory_fileBrowser = false;
				
				GUI.EndGroup();
			
			}	
		
		GUI.EndGroup();
		
		// Restores the input state saved by DisableGUI at the top of the method.
		links.guiManager.EnableGUI(guistate);
	}

	void ShowChangelogWindow()
	{
		// The width scales with the screen ratio. The height is the shared maximum for windows.
		float w = 1200f * links.guiManager.ratio;
		float h = links.guiManagerGeneral.windows_maxHeight;

		float title_height = 100 * links.guiManager.ratio;

		string text_title = Translator.GetString("Список изменений");
		// The enum values are compared as integers. Russian picks the Russian changelog asset, and
		// any other language gets the English one.
		string text_changelog = (int)Translator.language==(int)Language.Ru ? links.general.changelog_ru.text : links.general.changelog_en.text;

		float w_closeButton = 700 * links.guiManager.ratio;
		float h_closeButton = links.guiManagerGeneral.standartButton_height_01;

		float offset = links.guiManagerGeneral.standartOffset_02;

		string colorHex_text = "ffffff";
		int textSize_closeButton = 44;

		Rect rectWindow = new Rect(Screen.width/2f-w/2f,Screen.height/2f-h/2f,w,h);
		Rect rect_titleBackground = new Rect(0f,0f,w,title_height);
		// The close button is centred horizontally and sits one standard offset above the bottom
		// of the window.
		Rect rect_closeWindow = new Rect(rectWindow.width/2f-w_closeButton/2f,rectWindow.height-h_closeButton-links.guiManagerGeneral.standartOffset_02,w_closeButton,h_closeButton);

		float h_scrollButton = 85 * links.guiManager.ratio;
		// The up button sits under the title and the down button sits above the close button. The
		// text area takes the space between them, with one offset of gap on each side.
		Rect rect_scrollUpButton = new Rect(offset,rect_titleBackground.yMax+links.guiManagerGeneral.standartOffset_02,w-offset*2,h_scrollButton);
		Rect rect_scrollDownButton = new Rect(rect_scrollUpButton.xMin,rect_closeWindow.yMin-h_scrollButton-links.guiManagerGeneral.standartOffset_02,rect_scrollUpButton.width,rect_scrollUpButton.height);

		float textAreaWidth = w-offset*2;
		float textAreaHeight = rect_scrollDownButton.yMin - rect_scrollUpButton.yMax-links.guiManagerGeneral.standartOffset_02*2;

		// This is the height the rich text needs at font size 30 when wrapped to the text area's
		// width. It decides whether scrolling is needed.
		float calc_height = CalcHeight_richText(text_changelog,30,TextAnchor.UpperLeft,textAreaWidth);

		bool showScrollrect = (calc_height)>textAreaHeight;

		float offsetTextAreaScroll = 0;

		if(showScrollrect)
		{

			// The overflow is stored in changelog_scrollHeight for ScrollList. For example, 1500
			// pixels of text in a 900-pixel area gives 600, and a scroll value of 0.25 shifts the
			// text up by 150. When the text fits, the shift is 0 and changelog_scrollHeight keeps
			// its last value.
			float calc_offset = (calc_height-textAreaHeight);

			changelog_scrollHeight = calc_offset;

			offsetTextAreaScroll = Mathf.Clamp(calc_offset*changelog_scrollValue,0,calc_offset);
		
		}

		Rect rect_changelog_textArea = new Rect(offset,rect_scrollUpButton.yMax+links.guiManagerGeneral.standartOffset_02,textAreaWidth,textAreaHeight);

		GUI.BeginGroup(rectWindow,string.Empty,styles.window);

		// The title bar is drawn only when the translated title is not empty.
		if(text_title!=string.Empty)
		{
			GUI.DrawTexture(rect_titleBackground,guitextures.window_title_background);

			links.guiManagerGeneral.ShowLabel(rect_titleBackground,text_title,"434343",50,TextAnchor.MiddleCenter);	
		}

		// scroll buttons
		if(links.guiManagerGeneral.ShowButton(rect_scrollDownButton,guitextures.scrollArrow_down,string.Empty,styles.scrollArrow,string.Empty,0,TextAnchor.UpperLeft,new Rect(rect_scrollDownButton.width/2f-(400f*links.guiManager.ratio)/2f,rect_scrollDownButton.height/2f-(48f*links.guiManager.ratio)/2f,(400f*links.guiManager.ratio),(48f*links.guiManager.ratio))))
		{				
			// Both scroll buttons pass scrollSpeed times Time.deltaTime, so each step scales with
			// frame time. The down button passes -1 and the up button passes 1, and both pass the
			// overflow measured above.
			links.guiManagerGeneral.ScrollList(ref changelog_scrollValue,links.guiManagerGeneral.scrollSpeed * Time.deltaTime,-1f,changelog_scrollHeight);
		}

		if(links.guiManagerGeneral.ShowButton(rect_scrollUpButton,guitextures.scrollArrow_up,string.Empty,styles.scrollArrow,string.Empty,0,TextAnchor.UpperLeft,new Rect(rect_scrollUpButton.width/2f-(400f*links.guiManager.ratio)/2f,rect_scrollUpButton.height/2f-(48f*links.guiManager.ratio)/2f,(400f*links.guiManager.ratio),(48f*links.guiManager.ratio))))
		{				
			links.guiManagerGeneral.ScrollList(ref changelog_scrollValue,links.guiManagerGeneral.scrollSpeed * Time.deltaTime,1f,changelog_scrollHeight);
		}

		GUI.BeginGroup(rect_changelog_textArea);

		if(text_changelog!=string.Empty)
		{
			// The label is drawn at full text height and moved up by the scroll shift. The
			// enclosing group clips whatever falls outside the text area.
			links.guiManagerGeneral.ShowLabel(new Rect(0f,-offsetTextAreaScroll,rect_changelog_textArea.width,calc_height),text_changelog,null,null,"434343",30,TextAnchor.UpperLeft,true); 
		}
		GUI.EndGroup();

			if(links.guiManagerGeneral.ShowButton(rect_closeWindow,Translator.GetString("Закрыть"),styles.standartButton_01,colorHex_text,textSize_closeButton,TextAnchor.MiddleCenter))
			{
				links.guiManager.OpenCloseChangelogWindow(false);
			}

		GUI.EndGroup();		
	}		

	void ShowDialogWindow_PrintDesignProject()
	{		
		float offset = 45 * links.guiManager.ratio;
		float toggleSize = 80 * links.guiManager.ratio;
		float buttonWidth = 200 * links.guiManager.ratio;
		float buttonHeight = 90 * links.guiManager.ratio;
		
		// Both window dimensions scale with the ratio and are clamped between 1 and the shared
		// window limits.
		float w = Mathf.Clamp(1260 * links.guiManager.ratio ,1f,links.guiManagerGeneral.windows_maxWidth);
		
		float h = Mathf.Clamp(600 * links.guiManager.ratio ,1f,links.guiManagerGeneral.windows_maxHeight);

		Rect rectWindow = new Rect(Screen.width/2f-w/2f,Screen.height/2f-h/2f,w,h);
		Rect rect_title = new Rect(0,0,w,130 * links.guiManager.ratio);	
		Rect rect_option = new Rect(offset,rect_title.yMax+40*links.guiManager.ratio,400*links.guiManager.ratio,toggleSize);
		Rect rect_toggle = new Rect(rect_option.xMax,rect_option.yMin,toggleSize,toggleSize);
		Rect rect_print = new Rect(rect_option.xMin,rect_option.yMax+40*links.guiManager.ratio,w-rect_option.xMin*2,70 * links.guiManager.ratio);

		// Yes sits left of centre and No sits right of centre, so the gap between them is twice
		// standartOffset_02.
		Rect rect_accept = new Rect(rectWindow.width/2f-buttonWidth-links.guiManagerGeneral.standartOffset_02,rectWindow.height-buttonHeight-links.guiManagerGeneral.standartOffset_02,buttonWidth,buttonHeight);
		Rect rect_decline = new Rect(rectWindow.width/2f+links.guiManagerGeneral.standartOffset_02,rect_accept.yMin,rect_accept.width,buttonHeight);
		
		// Input is blocked while the file browser or the printers window is open on top of this
		// dialog.
		bool disable_gui = (links.guiManager.onShowFileBrowser || links.guiManager.onShowPrintersWindow);
		GUIState guistate = links.guiManager.DisableGUI(disable_gui);

		GUI.BeginGroup(rectWindow,string.Empty,styles.window);


		GUI.DrawTexture(rect_title,guitextures.window_title_background);
		links.guiManagerGeneral.ShowLabel(rect_title,Translator.GetString("Распечатать дизайн-проект?"),"434343",50,TextAnchor.MiddleCenter);

		links.guiManagerGeneral.ShowLabel(rect_option,Translator.GetString("Печать в файл"),"434343",48,TextAnchor.MiddleLeft);
		// The toggle is a button showing the on or off texture, and each press flips
		// onShowAskPrintToFile.
		if(links.guiManagerGeneral.ShowButton(rect_toggle,links.guiManager.onShowAskPrintToFile ? guitextures.toggle_01_on : guitextures.toggle_01_off))
		{
			links.guiManager.onShowAskPrintToFile = !links.guiManager.onShowAskPrintToFile;
		}

		// In print-to-file mode, the button shows the print folder and opens the file browser in
		// PrintDirectory mode. Otherwise it shows the current printer and opens the printers
		// window.
		if(links.guiManager.onShowAskPrintToFile)
		{
			if(links.guiManagerGeneral.ShowButton(rect_print,Translator.GetString("В папку")+" "+links.parser.printsFolderUri,styles.standartButton_01,"ffffff",44))
			{				
				links.guiManager.OpenCloseFileBrowser(true,FileBrowserMode.PrintDirectory);
			}
		}
		else
		{
			if(links.guiManagerGeneral.ShowButton(rect_print,Translator.GetString("На принтере")+" "+links.exporter.currentPrinter,styles.standartButton_01,"ffffff",44))
			{				
				links.guiManager.OpenClosePrintersWindow(true);
			}
		}

		if(links.guiManagerGeneral.ShowButton(rect_accept,Translator.GetString("Да"),styles.standartButton_01,"ffffff",44))
		{
			// The flag chooses the File or Paper target, and the pages come from settingsManager.
			// The export runs as a coroutine on this component, and the dialog closes in the same
			// call without waiting for it.
			StartCoroutine(links.exporter.LaunchExport(links.guiManager.onShowAskPrintToFile ? PrintTarget.File : PrintTarget.Paper,links.settingsManager.pagesForPrint,true));	
			links.guiManager.OpenCloseAskPrintWindow(false);
		}
		
		if(links.guiManagerGeneral.ShowButton(rect_decline,Translator.GetString("Нет"),styles.standartButton_01,"ffffff",44))
		{
			links.guiManager.OpenCloseAskPrintWindow(false);		
		}

		GUI.EndGroup();
		
		links.guiManager.EnableGUI(guistate);
	}

	void ShowOrderFormWindow()
	{

		// The fade is skipped while the wait window or the empty-customer window is shown. Input
		// is disabled only for the empty-customer window; the wait window alone leaves the form
		// usable.
		bool disable_gui = (links.guiManager.onShowWaitWindow || links.guiManager.onShowEmptyCustomerWindow);
		if(disable_gui==false) links.guiManager.FadeGUI();
		GUIState guistate = links.guiManager.DisableGUI(links.guiManager.onShowEmptyCustomerWindow);
		
		float w = 400;
		float h = 550;
		
		Rect rect = new Rect(Screen.width/2f-w/2f,Screen.height/2f-h/2f,w,h);
		
		GUI.BeginGroup(rect,string.Empty,styles.window);
	
		
			Rect rect_title = new Rect(0f,5f,w,50f);

			float offsetX = 20;
			float offsetY_title = 7f;
			float offsetY_field = 3;
			float titleHeight = 18;
			float textAreaLineHeight = 25;
			float fieldWidth = 350;
		
			Rect rect_label_address = new Rect(offsetX,rect_title.yMax+offsetY_title,fieldWidth,titleHeight);
			Rect rect_textField_address = new Rect(offsetX,rect_label_address.yMax+offsetY_field,fieldWidth,textAreaLineHeight*3);

			Rect rect_label_mail = new Rect(offsetX,rect_textField_address.yMax+offsetY_title,fieldWidth,titleHeight);
			Rect rect_textField_mail = new Rect(offsetX,rect_label_mail.yMax+offsetY_field,fieldWidth,textAreaLineHeight);

			Rect rect_label_name = new Rect(offsetX,rect_textField_mail.yMax+offsetY_title,fieldWidth,titleHeight);
			Rect rect_textField_name = new Rect(offsetX,rect_label_name.yMax+offsetY_field,fieldWidth,textAreaLineHeight*2);

			Rect rect_label_phone = new Rect(offsetX,rect_textField_name.yMax+offsetY_title,fieldWidth,titleHeight);
			Rect rect_textField_phone = new Rect(offsetX,rect_label_phone.yMax+offsetY_field,fieldWidth,textAreaLineHeight);

			Rect rect_label_comment = new Rect(offsetX,rect_textField_phone.yMax+offsetY_title,fieldWidth,titleHeight);
			Rect rect_textField_comment = new Rect(offsetX,rect_label_comment.yMax+offsetY_field,fieldWidth,textAreaLineHeight*4);

			// The three buttons are laid out from the right edge, each 120 wide with 5 pixels
			// between them: accept on the right, then decline, then back.
			Rect rect_accept = new Rect(rect.width-120-5,rect.height-mainButton_height-5,120,mainButton_height);
			Rect rect_decline = new Rect(rect_accept.xMin-120-5,rect_accept.yMin,120,mainButton_height);
			Rect rect_back = new Rect(rect_decline.xMin-120-5,rect_decline.yMin,120,mainButton_height);
		
			GUI.Label(rect_title,Translator.GetString("Форма заказа"),styles.label_06);

			GUI.Label(rect_label_address,Translator.GetString("Куда доставить")+":",styles.label_01);
			links.guiManager.customerAdress = GUI.TextArea(rect_textField_address,links.guiManager.customerAdress,styles.textField_02);

			GUI.Label(rect_label_mail,Translator.GetString("Ваш e-mail (нужен, чтобы отправить дизайн-проект)")+":",styles.label_01);
			links.guiManager.customerMail = GUI.TextField(rect_textField_mail,links.guiManager.customerMail,styles.textField_02);

			GUI.Label(rect_label_name,Translator.GetString("Представьтесь, пожалуйста")+":",styles.label_01);
			links.guiManager.customerName = GUI.TextArea(rect_textField_name,links.guiManager.customerName,styles.textField_02);

			GUI.Label(rect_label_phone,Translator.GetString("Ваш номер телефона")+":",styles.label_01);
			links.guiManager.customerPhone = GUI.TextField(rect_textField_phone,links.guiManager.customerPhone,styles.textField_02);

			GUI.Label(rect_label_comment,Translator.GetString("Комментарии")+":",styles.label_01);
			links.guiManager.customerComment = GUI.TextArea(rect_textField_comment,links.guiManager.customerComment,styles.textField_02);

			// Input.mousePosition measures y from the bottom of the screen and GUI measures it
			// from the top, so y is flipped before hit testing.
			Vector2 position = new Vector2(Input.mousePosition.x,Screen.height-Input.mousePosition.y);

			// The first click into each field clears its text once, which removes the preset text.
			// The field rects are offset by the window origin because they are relative to the
			// group. This method only sets the reset flags to true.
			if(Input.GetMouseButtonDown(0))
			{

				if(customerAdress_reseted==false)
				if(new Rect(rect.xMin+rect_textField_address.xMin,rect.yMin+rect_textField_address.yMin,rect_textField_address.width,rect_textField_address.height).Contains(position))
				{
					links.guiManager.customerAdress = string.Empty;
					customerAdress_reseted = true;
				}

				if(customerMail_reseted==false)
				if(new Rect(rect.xMin+rect_textField_mail.xMin,rect.yMin+rect_textField_mail.yMin,rect_textField_mail.width,rect_textField_mail.height).Contains(position))
				{
					links.guiManager.customerMail = string.Empty;
					customerMail_reseted = true;
				}
				
				if(customerName_reseted==false)
				if(new Rect(rect.xMin+rect_textField_name.xMin,rect.yMin+rect_textField_name.yMin,rect_textField_name.width,rect_textField_name.height).Contains(position))
				{
					links.guiManager.customerName = string.Empty;
					customerName_reseted = true;
				}
				
				if(customerPhone_reseted==false)
				if(new Rect(rect.xMin+rect_textField_phone.xMin,rect.yMin+rect_textField_phone.yMin,rect_textField_phone.width,rect_textField_phone.height).Contains(position))
				{
					links.guiManager.customerPhone = string.Empty;
					customerPhone_reseted = true;
				}

				if(customerComment_reseted==false)
				if(new Rect(rect.xMin+rect_textField_comment.xMin,rect.yMin+rect_textField_comment.yMin,rect_textField_comment.width,rect_textField_comment.height).Contains(position))
				{
					links.guiManager.customerComment = string.Empty;
					customerComment_reseted = true;
				}


			}

			// Text over the limit is cut back to exactly the limit by removing characters starting
			// at index limit-1. With a limit of 5, "abcdefg" loses "ef" and becomes "abcdg", so
			// the first limit-1 characters and the last character are kept.
			if(links.guiManager.customerAdress.Length>maxStringLength_01) links.guiManager.customerAdress = links.guiManager.customerAdress.Remove(maxStringLength_01-1,links.guiManager.customerAdress.Length-maxStringLength_01);
			if(links.guiManager.customerMail.Length>maxStringLength_01) links.guiManager.customerMail = links.guiManager.customerMail.Remove(maxStringLength_01-1,links.guiManager.customerMail.Length-maxStringLength_01);
			if(links.guiManager.customerName.Length>maxStringLength_01) links.guiManager.customerName = links.guiManager.customerName.Remove(maxStringLength_01-1,links.guiManager.customerName.Length-maxStringLength_01);
			if(links.guiManager.customerPhone.Length>maxStringLength_01) links.guiManager.customerPhone = links.guiManager.customerPhone.Remove(maxStringLength_01-1,links.guiManager.customerPhone.Length-maxStringLength_01);
			// The comment field uses the second, separate length limit.
			if(links.guiManager.customerComment.Length>maxStringLength_02) links.guiManager.customerComment = links.guiManager.customerComment.Remove(maxStringLength_02-1,links.guiManager.customerComment.Length-maxStringLength_02);

			// The && inside the parentheses binds tighter than ||, so only the address default
			// check depends on the flag. The name and mail default checks always apply.
			if(GUI.Button(rect_accept,Translator.GetString("Готово"),styles.standartOrangeButton_02))
			{
				// Submission is refused while a required field is empty or still equals its
				// default text. When isWelrivexVersion is set, the address is not checked for
				// emptiness.
				if(links.guiManager.customerPhone==string.Empty
					||
				  (links.settingsManager.isWelrivexVersion==false && links.guiManager.customerAdress==string.Empty)
					||
				   links.guiManager.customerName==string.Empty
					||
				   links.guiManager.customerMail==string.Empty
					||
				   links.guiManager.customerPhone==links.guiManager.customerPhone_default
					||
				  (links.settingsManager.isWelrivexVersion==false && links.guiManager.customerAdress==links.guiManager.customerAdress_default
					||
				   links.guiManager.customerName==links.guiManager.customerName_default
					||
				   links.guiManager.customerMail==links.guiManager.customerMail_default))
				{
					// Opening the empty-customer window also disables this form's controls on the
					// next call, through the DisableGUI call at the top.
					links.guiManager.OpenCloseEmptyCustomerWindow(true);
				}
				else
				{
					// A demo build closes the form and shows the post-info window without sending
					// anything. Otherwise the form closes and the CreateOrder coroutine starts.
					if(links.general.version_demo)
					{
						links.guiManager.OpenCloseOrderFormWindow(false);
						links.guiManager.OpenCloseOrderPostInfoWindow(true);
					}
					else
					{
						links.guiManager.OpenCloseOrderFormWindow(false);
						StartCoroutine(links.requester.CreateOrder());
					}
				}
			}

			if(GUI.Button(rect_decline,Translator.GetString("Отмена"),styles.standartBlueButton_02))
			{
				// Cancel also ends the buy process. Back returns to the budget window and leaves
				// onBuyProcess as it was.
				links.guiManager.onBuyProcess = false;				
				links.guiManager.OpenCloseOrderFormWindow(false);
			}


			if(GUI.Button(rect_back,Translator.GetString("Назад"),styles.standartBlueButton_02))
			{
				links.guiManager.OpenCloseOrderFormWindow(false);
				links.guiManager.OpenCloseBudgetWindow(true);		
			}

		GUI.EndGroup();

		links.guiManager.EnableGUI(guistate);
		

	}

	void ShowSaveDesignProjectWindow()
	{		
		// The fade is drawn unless the wait window is shown, whatever the GUI mode.
		if(links.guiManager.onShowWaitWindow==false)
		links.guiManager.FadeGUI();
		
		// Only the Online and PC modes draw a window. Any other guiMode draws nothing here apart
		// from the fade.
		if(links.guiManager.guiMode==GUIMode.Online)
		{
			float width_saveMenu = 300;
			float height_saveMenu = 150;
		
			
			Rect rect_saveMenu = new Rect(Screen.width/2f-width_saveMenu/2f,Screen.height/2f-height_saveMenu/2f,width_saveMenu,height_saveMenu);
			
			GUI.BeginGroup(rect_saveMenu,string.Empty,styles.window_socialWindow);
			
				Rect rect_saveOn_label = new Rect(0,30,width_saveMenu,25);
				Rect rect_saveOn_describe = new Rect(0,105,width_saveMenu,130);

				Rect rect_closeButton = new Rect(rect_saveMenu.width-22,5,17,17);
				
			
				float offset = 10;
				float socialButtonSize = 36f;

				// The three 36-pixel buttons are centred as a row. With a width of 300 and an
				// offset of 10, the first starts at 150 - (54 + 10) = 86, the others at 132 and
				// 178, and the row ends at 214.
				Rect rect_socialButton_01 = new Rect(rect_saveMenu.width/2f-(socialButtonSize/2f*3+offset),rect_saveOn_label.yMax+4,socialButtonSize,socialButtonSize);
				Rect rect_socialButton_02 = new Rect(rect_socialButton_01.xMax+offset,rect_socialButton_01.yMin,rect_socialButton_01.width,rect_socialButton_01.height);
				Rect rect_socialButton_03 = new Rect(rect_socialButton_02.xMax+offset,rect_socialButton_01.yMin,rect_socialButton_01.width,rect_socialButton_01.height);		
				
			
				GUI.Box(rect_saveOn_label,Translator.GetString("Опубликовать дизайн проект в:"),styles.label_13);
				// The hint text depends on the isWelrivexVersion setting.
				GUI.Box(rect_saveOn_describe,links.settingsManager.isWelrivexVersion
				? 
				Translator.GetString("Для сохранения 3D модели\nвоспользуйтесь кнопкой справа")
				:
				Translator.GetString("Дизайн-проект можно сохранить\nтолько публикацией в одной из социальных сетей"),styles.label_14);
				if(GUI.Button(rect_closeButton,string.Empty,styles.closeButton_socialWindow))
				{
					links.guiManager.OpenCloseSaveDesignProjectWindow(false);
				}
				
				// Each share button closes the window first and then starts ShareDesignProject
				// with its target and an empty string.
				if(GUI.Button(rect_socialButton_01,string.Empty,styles.vkontakte))
				{					
					links.guiManager.OpenCloseSaveDesignProjectWindow(false);			
					StartCoroutine(links.social.ShareDesignProject(ShareTarget.Vkontakte,string.Empty));
				}
				
				if(GUI.Button(rect_socialButton_02,string.Empty,styles.facebook))
				{
					links.guiManager.OpenCloseSaveDesignProjectWindow(false);			
					StartCoroutine(links.social.ShareDesignProject(ShareTarget.Facebook,string.Empty));					
				}
				
				if(GUI.Button(rect_socialButton_03,string.Empty,styles.twitter))
				{
					links.guiManager.OpenCloseSaveDesignProjectWindow(false);			
					StartCoroutine(links.social.ShareDesignProject(ShareTarget.Twitter,string.Empty));					
				}
				
	
			GUI.EndGroup();
		}
		
		if(links.guiManager.guiMode==GUIMode.PC)
		{		
			float w = 400;
			float h = 150;
			
			Rect rect = new Rect(Screen.width/2f-w/2f,Screen.height/2f-h/2f,w,h);
			
			GUI.BeginGroup(rect,string.Empty,styles.window);
			
				Rect rect_title = new Rect(0,15,w,70);
			
				float buttonSize = 30f;
				float offset = 20f;	
			
				Rect rect_accept = new Rect(rect.width/2f-offset-55,rect.height-buttonSize-offset,55,buttonSize);
				Rect rect_decline = new Rect(rect.width/2f+offset,rect_accept.yMin,rect_accept.width,rect_accept.height);
								
				GUI.Box(rect_title,Translator.GetString("Сохранить дизайн-проект?"),styles.label_06);			
		
				if(GUI.Button(rect_accept,Translator.GetString("Да"),styles.standartBlueButton_02))
				{
					// In PC mode, Yes exports to a file using the configured pages, then closes
					// the dialog.
					StartCoroutine(links.exporter.LaunchExport(PrintTarget.File,links.settingsManager.pagesForPrint,true));	
					links.guiManager.OpenCloseSaveDesignProjectWindow(false);
				}		
				
				if(GUI.Button(rect_decline,Translator.GetString("Нет"),styles.standartBlueButton_02))
				{
					links.guiManager.OpenCloseSaveDesignProjectWindow(false);		
				}
				
			
			GUI.EndGroup();
		}
		
	}	

	void ShowFastSaveFullProjectWindow()
	{
		// The fade is skipped only while the wait window is shown. No DisableGUI call is made
		// here.
		bool disable_gui = (links.guiManager.onShowWaitWindow);
		
		if(disable_gui==false) links.guiManager.FadeGUI();

		float w = 500;
		float h = 550;
		
		Rect rect = new Rect(Screen.width/2f-w/2f,Screen.height/2f-h/2f,w,h);
		
		GUI.BeginGroup(rect,string.Empty,styles.window);


			Rect rect_title = new Rect(0f,5f,w,50f);
			
			float offsetX = 20;
			float offsetY_title = 7f;
			float offsetY_field = 3;
			float titleHeight = 18;
			float textAreaLineHeight = 25;
			// The fields span the window minus 20 pixels on each side, which is 460 pixels for a
			// 500-pixel window.
			float fieldWidth = w-offsetX*2;
			
			Rect rect_label_mail = new Rect(offsetX,rect_title.yMax+offsetY_title,fieldWidth,titleHeight);
			Rect rect_textField_mail = new Rect(offsetX,rect_label_mail.yMax+offsetY_field,fieldWidth,textAreaLineHeight);
			
			Rect rect_label_projectName = new Rect(offsetX,rect_textField_mail.yMax+offsetY_title,fieldWidth,titleHeight);
			Rect rect_textField_projectName = new Rect(offsetX,rect_label_projectName.yMax+offsetY_field,fieldWidth,textAreaLineHeight);
			
		
			Rect rect_accept = new Rect(rect.width-120-5,rect.height-mainButton_height-5,120,mainButton_height);
			Rect rect_decline = new Rect(rect_accept.xMin-120-5,rect_accept.yMin,120,mainButton_height);
		
			GUI.Label(rect_title,Translator.GetString("Сохранение полного проекта"),styles.label_06);

			GUI.Label(rect_label_mail,Translator.GetString("Укажите Ваш e-mail, мы направим Вам ссылку на проект:"),styles.label_01);
			links.guiManager.fastsavefullproject_userMail = GUI.TextField(rect_textField_mail,links.guiManager.fastsavefullproject_userMail,styles.textField_02);
			
			// The project name field is shown only when isTorrizaVersion is set. It is still
			// length-capped and is sent on submit either way.
			if(links.settingsManager.isTorrizaVersion)
			{				
				GUI.Label(rect_label_projectName,Translator.GetString("Имя проекта:"),styles.label_01);
				links.guiManager.fastsavefullproject_projectName = GUI.TextField(rect_textField_projectName,links.guiManager.fastsavefullproject_projectName,styles.textField_02);
			}

			// The same clear-on-first-click pattern as the order form. The project-name hit test
			// does not check isTorrizaVersion, so a click on that area clears the name once even
			// when the field is hidden.
			Vector2 position = new Vector2(Input.mousePosition.x,Screen.height-Input.mousePosition.y);

			if(Input.GetMouseButtonDown(0))
			{
				if(fastsavefullprojectUserMail_reseted==false)
					if(new Rect(rect.xMin+rect_textField_mail.xMin,rect.yMin+rect_textField_mail.yMin,rect_textField_mail.width,rect_textField_mail.height).Contains(position))
				{
					links.guiManager.fastsavefullproject_userMail = string.Empty;
					fastsavefullprojectUserMail_reseted = true;
				}

				if(fastsavefullprojectProjectName_reseted==false)
				if(new Rect(rect.xMin+rect_textField_projectName.xMin,rect.yMin+rect_textField_projectName.yMin,rect_textField_projectName.width,rect_textField_projectName.height).Contains(position))
				{
					links.guiManager.fastsavefullproject_projectName = string.Empty;
					fastsavefullprojectProjectName_reseted = true;
				}				
			}

			if(links.guiManager.fastsavefullproject_userMail.Length>maxStringLength_01) links.guiManager.fastsavefullproject_userMail = links.guiManager.fastsavefullproject_userMail.Remove(maxStringLength_01-1,links.guiManager.fastsavefullproject_userMail.Length-maxStringLength_01);
			if(links.guiManager.fastsavefullproject_projectName.Length>maxStringLength_01) links.guiManager.fastsavefullproject_projectName = links.guiManager.fastsavefullproject_projectName.Remove(maxStringLength_01-1,links.guiManager.fastsavefullproject_projectName.Length-maxStringLength_01);

			if(GUI.Button(rect_accept,Translator.GetString("Отправить"),styles.standartOrangeButton_02))
			{				
				// Submitting copies the project name and mail into the saver, stores the mail in
				// PlayerPrefs under "userName_online", starts the ShareFullProject coroutine and
				// closes the window.
				links.saver.saveName = links.guiManager.fastsavefullproject_projectName;				
				links.saver.userName = links.guiManager.fastsavefullproject_userMail;
				PlayerPrefs.SetString("userName_online",links.saver.userName);				

				StartCoroutine(links.social.ShareFullProject(links.guiManager.fastsavefullproject_userMail,links.guiManager.fastsavefullproject_projectName));
			
				links.guiManager.OpenCloseFastSaveFullProjectWindow(false);
			}

			if(GUI.Button(rect_decline,Translator.GetString("Отмена"),styles.standartBlueButton_02))
			{
				links.guiManager.OpenCloseFastSaveFullProjectWindow(false);
			}

		GUI.EndGroup();	
	}


}
