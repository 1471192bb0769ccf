/*
 * Draws several immediate-mode Unity GUI windows for the GUI manager. One window edits a row
 * offset and applies it to the selected tile's row. Another is a budget (estimate) window that
 * lists tile lines with prices, quantities and costs and routes order buttons. There is also
 * per-row budget rendering with optional reserve arrows, and a money-unit picker. Each method runs
 * on every OnGUI event and rebuilds all of its rects from the screen size or the GUI ratio. Shared
 * state lives behind `links` (guiManager, budgeter, settingsManager) and in fields of this class,
 * such as the text-field buffer, the scroll value and the reserve-button timer.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text;
using FILE = System.IO.File;
using TouchScript.Gestures;
using System;
using HtmlAgilityPack;
using System.Linq;

public partial class GUIManagerOnline : MonoBehaviour 
{
	/// <summary>
	/// Lays out the move-row window top to bottom and keeps two forms of the offset. The text field
	/// holds an inch string in textfieldvalue_moverow, while links.guiManager.moveRowValue holds
	/// millimetres. The typed value is written back only on a mouse-down outside the field, and the
	/// Move button then applies the stored millimetre value to the selected tile's row.
	/// </summary>
	void ShowMoveRowWindow()
	{
		//===============================
		float indent_w = 45 * links.guiManager.ratio;
		
		// The lower bound of 1 keeps the window size positive even if ratio is zero. The upper
		// bounds come from guiManagerGeneral.
		float window_width = Mathf.Clamp(700 * links.guiManager.ratio, 1, links.guiManagerGeneral.windows_maxWidth);
		float window_height = Mathf.Clamp(300 * links.guiManager.ratio, 1, links.guiManagerGeneral.windows_maxHeight);
		// Centred horizontally but pinned 50*ratio from the top instead of centred vertically.
		Rect window_rect = new Rect(
				Screen.width/2 - window_width/2, 
				50*links.guiManager.ratio, 
				window_width, 
				window_height);
		
		
		// All inner rects are relative to the window, because GUI.BeginGroup below shifts the
		// coordinate origin to window_rect.
		Rect title_rect = new Rect( 0, 
				0, 
				window_width,
				80*links.guiManager.ratio);
		
		// Each following rect takes its y from the previous yMax plus standartOffset_02, so
		// changing one height moves everything below it.
		Rect message_rect = new Rect(indent_w, 
				title_rect.yMax + links.guiManagerGeneral.standartOffset_02, 
				window_width - indent_w*2,
				45*links.guiManager.ratio);
		
		Rect moveRow_textField_rect = new Rect(indent_w, 
				message_rect.yMax + links.guiManagerGeneral.standartOffset_02, 
				window_width - indent_w*2,
				50*links.guiManager.ratio);
		
		// The move button is left-aligned at the indent.
		Rect moveRow_btn_rect = new Rect(indent_w, 
				moveRow_textField_rect.yMax + links.guiManagerGeneral.standartOffset_02, 
				300*links.guiManager.ratio,
				60*links.guiManager.ratio);
		
		// The close button is right-aligned with the same indent and shares the move button's y
		// and height, so the two sit on one line.
		Rect goBack_btn_rect = new Rect(window_width - 250*links.guiManager.ratio - indent_w, 
				moveRow_btn_rect.yMin, 
				250*links.guiManager.ratio,
				moveRow_btn_rect.height);
		
		
		// Everything up to the matching GUI.EndGroup is drawn in window-local coordinates, so the
		// Begin/End calls must stay paired on every path.
		GUI.BeginGroup(window_rect, string.Empty, styles.window);
		
		
		//========================
		// Фон
		//========================
		GUI.DrawTexture(title_rect, guitextures.window_title_background, ScaleMode.StretchToFill);

		//========================
		// ЗАГОЛОВОК
		//========================
		links.guiManagerGeneral.ShowLabel(title_rect, Translator.GetString("Смещение ряда"), "434343", 48, TextAnchor.MiddleCenter);
		
		//========================
		// Сообщение
		//========================
		links.guiManagerGeneral.ShowLabel(message_rect, 
				Translator.GetString("Укажите величину смещения") + " " +
				Translator.GetString("в") + " " +
				UnitsManager.ChangeUnitsBetween(Units.mm, Units.inch) + "\n" + 
				Translator.GetString("Положительные числа - смещение вправо, отрицательные - влево"),
				"434343", 18,
				TextAnchor.UpperLeft);
		
		//==================================
		// Создаем данные для поля ввода
		//==================================
		if(textfieldvalue_moverow_needReset)
        {
            // The field is reseeded from the stored millimetre value, passed through
            // GetLength_from_mm with Units.inch and formatted by GetStringFromFloat with arguments
            // 0 and 2.
            float value_mm_to_inch_round_float = UnitsManager.GetLength_from_mm(links.guiManager.moveRowValue, Units.inch);
            string value_mm_to_inch_round_string = UnitsManager.GetStringFromFloat(value_mm_to_inch_round_float, 0, 2);
            textfieldvalue_moverow = value_mm_to_inch_round_string;
            // Clearing the flag stops later frames from overwriting what the user is typing. The
            // field is only reseeded when something sets textfieldvalue_moverow_needReset again.
            textfieldvalue_moverow_needReset = false;
        }

        //==================================
        textfieldvalue_moverow = GUI.TextField(moveRow_textField_rect, textfieldvalue_moverow, styles.textField);
		
		//=========================
		Rect parentWorldRect = GetWorldRect(new Rect[]{window_rect}, moveRow_textField_rect);
		
		// The typed text is committed on a mouse-down rather than on every keystroke. The click
		// position is tested against the field's screen rect, built by GetWorldRect from the
		// window rect.
		if(eventType == EventType.mouseDown)
		{
			// A click inside the field never commits, and neither does a click where Tools.Apr,
			// given the 0.5 argument, judges the parsed value and moveRowValue as matching. Clicks
			// on the buttons of this window also land outside the field, so they commit too.
			if(!parentWorldRect.Contains(eventMousePosition) && 
                !Tools.Apr(UnitsManager.GetLength_from_inch(Tools.TrimStringToFloat_float(textfieldvalue_moverow), Units.mm), links.guiManager.moveRowValue, 0.5f))
            {
                //=======================
                links.guiManager.moveRowValue = UnitsManager.GetLength_from_inch(Tools.TrimStringToFloat_float(textfieldvalue_moverow), Units.mm);
			}
		}
		
		//===================
		// Кнопка "Сместить"
		//===================
		if(links.guiManagerGeneral.ShowButton(moveRow_btn_rect, 
				Translator.GetString("Сместить"),
				styles.standartButton_01,
				"ffffff", 44,
				TextAnchor.MiddleCenter))
		{
			//===========================
			float value_meters = 0;
			// Millimetres become metres and are clamped to plus or minus 10 m. For example, 2500
			// mm moves the row by 2.5 and 15000 mm is cut to 10.
			try{ value_meters = Mathf.Clamp(links.guiManager.moveRowValue / 1000f, -10f, 10f); }
            catch{ value_meters = 0; }
            //===========================
            if (links.layouter.selectedTile)
            {
                // Nothing moves when selectedTile tests false. The window stays open after a move,
                // so the same offset can be applied again.
                links.layouter.MoveRow(links.layouter.selectedTile, value_meters);
            }
		}
		
		//===================
		// Кнопка "Закрыть"
		//===================
		if(links.guiManagerGeneral.ShowButton(goBack_btn_rect, 
				Translator.GetString("Закрыть"),
				styles.standartButton_04,
				"ffffff", 44,
				TextAnchor.MiddleCenter))
		{
			// Only asks the GUI manager to close this window; the stored offset and the field
			// buffer are left as they are.
			links.guiManager.OpenCloseMoveRowWindow(false);
		}
		
		// Closes the window group opened by GUI.BeginGroup above.
		GUI.EndGroup();
	}
	
	/// <summary>
	/// Draws the budget window in one of two layouts, chosen by settingsManager.isWelrivexVersion:
	/// a compact summary with the order total only, or a full scrollable table of budget lines. The
	/// whole window is drawn between DisableGUI and EnableGUI. DisableGUI receives true while the
	/// money-unit or offcut-settings window is open, so the budget controls go inactive under those
	/// child windows. The child windows are drawn last, after the saved GUI state is restored, so
	/// they are painted on top and stay usable.
	/// </summary>
	void ShowBudgetWindow()
	{
		// The fade is applied only when the wait window is not already showing.
		bool lastShowWaitWindowState = links.guiManager.onShowWaitWindow;
		if(!lastShowWaitWindowState)
		{
			links.guiManager.FadeGUI();
		}
		
		//Запоминаем прошлый фактор того, что GUI был зачорнён и формируем временные переменные для запоминания состояния GUI
		GUIState state = links.guiManager.DisableGUI( 
            links.guiManager.onShowUnitMoneyWindow ||
            links.guiManager.onShowScrapsSettingsWindow);
		
		
		//===========================
		if(links.settingsManager.isWelrivexVersion)
		{
			//Расчет размеров окна.
			float window_width = Screen.width - 50;
			// Screen margins are 50 px horizontally and 20 px vertically before capping.
			float window_height = Screen.height - 20;
			window_width = Mathf.Clamp(window_width, 1, 950);
			// The compact layout is capped at 950x300 px. On a 1920x1080 screen it becomes 950x300
			// with its top-left corner at (485, 390).
			window_height = Mathf.Clamp(window_height, 1, 300);

			// Centred both ways on the screen.
			Rect window_rect = new Rect(
					Screen.width/2 - window_width/2, 
					Screen.height/2 - window_height/2,
					window_width, 
					window_height);
	
            GUI.BeginGroup(window_rect, string.Empty, styles.window);
			
			// Fixed pixel sizes with no ratio scaling, unlike the move-row window. briefs_height
			// sets the title height, and the message and price lines stack below it.
			Rect title_rect = new Rect( 50, 
					20, 
					70,
					briefs_height);


			Rect message_rect = new Rect(title_rect.xMin, 
					title_rect.yMax,
					window_width - 50,
					70);
		
			Rect budgetPrice_rect = new Rect(title_rect.xMin, 
					message_rect.yMax,
					window_width - 50,
					50);
					
			// The save-and-close button sits in the bottom-right corner with a 5 px margin.
			Rect mainButton_rect = new Rect(window_rect.width - mainButton_width - 5, 
					window_rect.height - mainButton_height - 5, 
					mainButton_width,
					mainButton_height);
					
					
			// The order button occupies the same corner, 150 px wide. Only one of the two sets is
			// drawn, chosen by onBuyProcess.
			Rect buy_btn_rect = new Rect(window_rect.width - 150 - 5, 
					window_rect.height - mainButton_height - 5, 
					150,
					mainButton_height);
					
			// The cancel button sits 125 px left of the order button's left edge, 120 px wide plus
			// a 5 px gap.
			Rect buy_cancel_btn_rect = new Rect(buy_btn_rect.xMin - 120 - 5, 
					buy_btn_rect.yMin, 
					120,
					mainButton_height);
			
			
			//========================
			// ЗАГОЛОВОК
			//========================
			GUI.Box(title_rect,
					Translator.GetString("Смета"),
					styles.label_02);
			
			
			//========================
			// Сообщение
			//========================
			GUI.Box(message_rect,
					Translator.GetString("Программа рассчитала количество плитки с максимальной эффективностью укладки и без учета возможных сколов во время укладки.\nВам предоставлена специальная скидка за самостоятельную разработку проекта.\n<b>При оформлении заказа вам будет выслано письмо с дизайн-проектом и расчётом.</b>"),
					styles.label_01);
					
			//========================
			// Цена заказа
			//========================
			GUI.Box(budgetPrice_rect,
	                Translator.GetString("Стоимость заказа: ") + links.budgeter.GetTotalTilesCost().ToString("f2") + " " +
					UnitsManager.GetUnitsMoneyStringByEnum(links.general.currentUnits_money, Translator.language),
					styles.label_15);

            //=====================
            // Кнопка "сохранить и закрыть или вернуться в режим покупки"
            //=====================
            if (links.guiManager.onBuyProcess)
            {
                //============
                // вернуться в режим покупки
				if(GUI.Button(buy_cancel_btn_rect,
						Translator.GetString("Отмена"),
							styles.standartBlueButton_02))
				{
					// onBuyProcess is cleared before closing, so the next opening shows
					// save-and-close instead of the purchase buttons.
					links.guiManager.onBuyProcess = false;
					links.guiManager.OpenCloseBudgetWindow(false);
				}
				
				
				//============
				// кнопка оформить заказ
				if(GUI.Button(buy_btn_rect,
						Translator.GetString("Оформить заказ"),
						styles.standartOrangeButton_02))
				{
					//==================			
					links.guiManager.OpenCloseBudgetWindow(false);
                    
                    // The budget window is closed first, then exactly one follow-up window opens.
                    // An empty list gives the empty-order window. A total below minimumCostOrder
                    // gives the warning; for example, a total of 80 against a minimum of 100
                    // warns. Otherwise the order form opens.
                    if(links.budgeter.budgetTics.Count == 0)
						links.guiManager.OpenCloseEmptyOrderWindow(true);
					else
					if(links.budgeter.GetTotalTilesCost() < links.settingsManager.minimumCostOrder)
					{
						links.guiManager.OpenCloseMinimumCostOrderWarningWindow(true);
					}
                    else
                    {
                        links.guiManager.OpenCloseOrderFormWindow(true);
                    }
                    
				}
            }
            else
            {
                //============
                //  сохранить и закрыть
                if (GUI.Button(mainButton_rect,
                        Translator.GetString("Сохранить и закрыть"),
                            styles.standartOrangeButton_02))
                {
                    links.guiManager.OpenCloseBudgetWindow(false);
                }
            }
	
            GUI.EndGroup();
		}
		else
		{
			// The edit mode with reserve arrows is on during purchase or in PC mode, and never in
			// the Quavirix build.
			bool needFFunctionality = false;
			if(links.guiManager.onBuyProcess ||
					links.guiManager.guiMode == GUIMode.PC)
			{
				if(!links.settingsManager.isQuavirixVersion)
				{
					// This flag swaps the quantity column for a 200 px column with reserve arrows,
					// shows the stock-reserve message, and moves the table header below that
					// message.
					needFFunctionality = true;
				}
			}
			
			
			//Расчет размеров окна.
			float window_width = Screen.width - 50;
			float window_height = Screen.height - 20;
			window_width = Mathf.Clamp(window_width, 1, 1200);
			// The full layout is capped at 1200x830 px, using the same margins as the compact one.
			window_height = Mathf.Clamp(window_height, 1, 830);

            Rect window_rect = new Rect(
					Screen.width/2 - window_width/2, 
					Screen.height/2 - window_height/2,
					window_width, 
					window_height);

            GUI.BeginGroup(window_rect, string.Empty, styles.window);
			
			//===============================================
            Rect title_rect = new Rect( 50, 
					20, 
					70,
					briefs_height);
			
			// This message rect is used only when needFFunctionality is set. Otherwise the header
			// starts right under the title.
			Rect message_rect = new Rect(title_rect.xMin, 
					title_rect.yMax,
					window_width - 100,
					51);
			
			// Fixed height of every budget row in pixels. It drives both the visible row count and
			// the scroll range.
			float row_height = 88;
			
			Rect headTable_rect = new Rect(40,
					needFFunctionality ? message_rect.yMax : title_rect.yMax,
					window_width - 80, 
					45);
					
			//===============================================
			float rect_01_width = 30;
			// Columns 1, 3, 4, the hidden column and column 5 have fixed widths, and column 2 (the
			// name) takes whatever is left.
			float rect_03_width = 140;
			float rect_04_width = 125;
			float rect_04_hidden_width = 0;
			float rect_05_width = 135;
			
			//-----
			if(needFFunctionality)
			{
				// In edit mode the plain quantity column collapses to zero and the 200 px hidden
				// column carries the reserve arrows instead.
				rect_04_width = 0;
				rect_04_hidden_width = 200;
			}
			
			//-----
			float columnsOffset = 2;
			
			
			// For a 1200 px window the header is 1120 wide. Normally 30+140+125+0+135 = 430,
			// leaving 690 for names; in edit mode 30+140+0+200+135 = 505, leaving 615.
			float rectsSummWidth = rect_01_width +
				rect_03_width +
				rect_04_width +
				rect_04_hidden_width +
				rect_05_width;
				
			//-----
			float rect_02_width = headTable_rect.width - rectsSummWidth;
			
			//=====================================
			Rect head_01_rect = new Rect(headTable_rect.xMin,
					headTable_rect.yMin,
					rect_01_width,
					headTable_rect.height);
					
			// Each header cell starts at the previous cell's xMax plus columnsOffset, the same
			// chaining ShowBudgetRow uses for its cells.
			Rect head_02_beforeRect = new Rect(head_01_rect.xMax + columnsOffset,
					headTable_rect.yMin,
					rect_02_width,
					headTable_rect.height);
			
			Rect head_03_beforeRect = new Rect(head_02_beforeRect.xMax + columnsOffset,
					headTable_rect.yMin,
					rect_03_width,
					headTable_rect.height);
			
			Rect head_04_beforeRect = new Rect(head_03_beforeRect.xMax + columnsOffset,
					headTable_rect.yMin,
					rect_04_width,
					headTable_rect.height);
			
			Rect head_04_hiddenRect = new Rect(head_04_beforeRect.xMax + columnsOffset,
					headTable_rect.yMin,
					rect_04_hidden_width,
					headTable_rect.height);
			
			Rect head_05_rect = new Rect(head_04_hiddenRect.xMax + columnsOffset,
					headTable_rect.yMin,
					rect_05_width,
					headTable_rect.height);
					
			//=====================================
			Rect column_01_label_rect = new Rect(head_01_rect.xMin + head_01_rect.width/2 - 12.5f, 
					headTable_rect.yMin + 10,
					25,
					14);
			// Offset by budgetIcon_width + 15 so the heading lines up with row text. In
			// ShowBudgetRow that text starts after the thumbnail plus a 15 px offset.
			Rect column_02_label_rect = new Rect(head_02_beforeRect.xMin + budgetIcon_width + 15, 
					headTable_rect.yMin + 10,
					90,
					column_01_label_rect.height);
			Rect column_03_label_rect = new Rect(head_03_beforeRect.xMin + head_03_beforeRect.width/2 - 15.5f, 
					column_02_label_rect.yMin,
					31,
					column_01_label_rect.height);
			// Quantity heading for normal mode, centred over column 4. It is 2.5 label heights
			// tall, allowing a second line.
			Rect column_04_label_rect = new Rect(head_04_beforeRect.xMin + head_04_beforeRect.width / 2 - 30, 
					column_02_label_rect.yMin,
					60,
					column_01_label_rect.height*2.5f);
			// Quantity heading for edit mode, centred over the hidden column. Only one of these
			// two headings is drawn.
			Rect column_05_label_rect = new Rect(head_04_hiddenRect.xMin + head_04_hiddenRect.width / 2 - 19, 
					column_02_label_rect.yMin,
					38,
					column_01_label_rect.height);
			// Centred in the last column minus the scrollbar width, matching the narrower cost
			// cell that rows receive.
			Rect column_06_label_rect = new Rect(
					head_05_rect.xMin + (head_05_rect.width - standartScrollbar_width)/2 - 30, 
					column_02_label_rect.yMin,
					60,
					column_01_label_rect.height);
			
			//===============================================
			Rect budgetMessage02_rect = new Rect(40, 
					needFFunctionality ? message_rect.yMax + 5 : title_rect.yMax + 5,
					headTable_rect.width, 
					2);
					
			// Horizontal rule under the header. budgetMessage02_rect above it is a 2 px rule just
			// under the message or title.
			Rect horSeparator_01_rect = new Rect(40, 
					headTable_rect.yMax,
					headTable_rect.width, 
					2);
					
			//-----
			Rect verSeparator_01_rect = new Rect(headTable_rect.xMin + head_01_rect.width,
					headTable_rect.yMin + 6,
					columnsOffset,
					headTable_rect.height - 13);
			
			// Vertical separators sit at the right edge of each header cell, inside the 2 px gap.
			Rect verSeparator_02_rect = new Rect(head_02_beforeRect.xMax,
					 verSeparator_01_rect.yMin,
					 verSeparator_01_rect.width,
					 verSeparator_01_rect.height);
			
			Rect verSeparator_03_rect = new Rect(head_03_beforeRect.xMax,
					 verSeparator_01_rect.yMin,
					 verSeparator_01_rect.width,
					 verSeparator_01_rect.height);
			
			Rect verSeparator_04_rect = new Rect(head_04_beforeRect.xMax,
					 verSeparator_01_rect.yMin,
					 verSeparator_01_rect.width,
					 verSeparator_01_rect.height);
			
			Rect verSeparator_04_a_rect = new Rect(head_04_hiddenRect.xMax,
					 verSeparator_01_rect.yMin,
					 verSeparator_01_rect.width,
					 verSeparator_01_rect.height);
			
		    //========================
		    // Разделитель
		    //========================
		    GUI.Box(budgetMessage02_rect,
		            string.Empty,
		            styles.horizontalSeparator);
		    GUI.Box(horSeparator_01_rect,
		            string.Empty,
		            styles.horizontalSeparator);
			
			//============================================
			// Разделители между столбиками
			GUI.Box(verSeparator_01_rect,
					string.Empty,
					styles.verticalSeparator);
			
			GUI.Box(verSeparator_02_rect,
					string.Empty,
					styles.verticalSeparator);
			
			GUI.Box(verSeparator_03_rect,
					string.Empty,
					styles.verticalSeparator);
					
			// The separator after column 4 is drawn only in normal mode.
			if(!needFFunctionality)
			{
				GUI.Box(verSeparator_04_rect,
						string.Empty,
						styles.verticalSeparator);
			}
			// In edit mode the separator moves to the right of the hidden reserve column.
			if(needFFunctionality)
			{
				GUI.Box(verSeparator_04_a_rect,
						string.Empty,
						styles.verticalSeparator);
			}
			
			//===================================
			// Заголовки Бюджета
			GUI.Box(column_01_label_rect,
		            "№",
		            styles.label_04); 
		            
		    GUI.Box(column_02_label_rect,
		            Translator.GetString("Наименование"),
		            styles.label_04);
		             
		    GUI.Box(column_03_label_rect,
		            Translator.GetString("Цена"),
		            styles.label_04);
		             
			// The same mode test picks which quantity heading appears, mirroring the separators
			// above.
			if(!needFFunctionality)
			{
				GUI.Box(column_04_label_rect,
		                Translator.GetString("Кол-во"),
		                styles.label_04);
		    }
			if(needFFunctionality)
			{
				GUI.Box(column_05_label_rect,
		                Translator.GetString("Кол-во"),
		                styles.label_04);
			}
					
			GUI.Box(column_06_label_rect,
		            Translator.GetString("Стоимость"),
		            styles.label_04);
	            
	        //===========================
			Rect mainButton_rect = new Rect(window_rect.width - mainButton_width - 5, 
					window_rect.height - mainButton_height - 5, 
					mainButton_width,
					mainButton_height);
					
			// The purchase buttons use the same corner positions as in the compact layout.
			Rect buy_btn_rect = new Rect(window_rect.width - 150 - 5, 
					window_rect.height - mainButton_height - 5, 
					150,
					mainButton_height);
					
			Rect buy_cancel_btn_rect = new Rect(buy_btn_rect.xMin - 120 - 5, 
					buy_btn_rect.yMin, 
					120,
					mainButton_height);
			
			// The reserve-reset button is placed left of the cancel button during purchase,
			// otherwise left of save-and-close, 300 px wide with a 5 px gap.
			Rect changeReserveValue_btn_rect = new Rect((
					(links.guiManager.onBuyProcess) ? buy_cancel_btn_rect.xMin : mainButton_rect.xMin) - 300 - 5, 
					buy_cancel_btn_rect.yMin, 
					300,
					mainButton_height);
			
					
					
			// Reads as needFFunctionality ? reserve button : (onBuyProcess ? cancel : main). The
			// offcut-settings button therefore sits left of the reserve button when that button
			// exists, otherwise left of the rightmost button group.
			Rect settingScrape_btn_rect = new Rect(((needFFunctionality) ? changeReserveValue_btn_rect.xMin : (
						links.guiManager.onBuyProcess) ? buy_cancel_btn_rect.xMin : mainButton_rect.xMin) - 230 - 5, 
					changeReserveValue_btn_rect.yMin, 
					230,
					changeReserveValue_btn_rect.height);

			// The money units button sits left of the offcuts button.
			Rect changeMoneyValue_btn_rect = new Rect(settingScrape_btn_rect.xMin - 200 - 5, 
					buy_cancel_btn_rect.yMin, 
					200,
					mainButton_height);
					
			//=====================================
			int row_heightper = Mathf.FloorToInt((window_height - headTable_rect.yMax - (window_rect.height - mainButton_rect.yMin) - 40)/row_height);
			// row_heightper is the number of whole 88 px rows that fit between the header bottom
			// and the buttons, less 40 px. For example, with header yMax 200 and 50 px buttons in
			// an 830 window: (830-200-55-40)/88 floors to 6, and the table is 6*88 + 2*5 = 538 px
			// tall.
			Rect budgetTable_rect = new Rect(40, 
					headTable_rect.yMax + 2,
					headTable_rect.width, 
					row_height*row_heightper + (2)*(row_heightper-1));


			// Stores the table area in screen coordinates in a field by adding the window's
			// offset. It is refreshed on every call.
			budgetRowsArea_rect = new Rect(window_rect.xMin + budgetTable_rect.xMin,
					window_rect.yMin + budgetTable_rect.yMin,
					budgetTable_rect.width, 
					budgetTable_rect.height);
					
			//===============================================
			int rows = Mathf.Min(links.budgeter.budgetTics.Count, row_heightper);
			
			// Right-aligned to the last column, 15 px below the last visible row. rows is the
			// smaller of the item count and the rows that fit, so with few items the total follows
			// the list, and with many it sits below the full table.
			Rect scaleInfo_rect = new Rect(head_05_rect.xMax - 200,
					 budgetTable_rect.yMin + row_height * rows + 15,
					 200, 
					 25);
			
			// A nested group clips rows to the table area, so rows scrolled above or below it are
			// cut off.
			GUI.BeginGroup(new Rect(budgetTable_rect),
					string.Empty);
			
			//=====================
			// Рассчитаем вертикальный скроллбар для бюджета
			bool modeNeedScrollbar = false;
			float modeScrollPosition = 0;
			
			// A scrollbar is needed only when there are more items than fit.
			if(links.budgeter.budgetTics.Count > row_heightper)
			{
				modeNeedScrollbar = true;

				// The range is content height minus visible height. With 10 items and 6 fitting:
				// 880 + 10 - 538 = 352.
				float scroll_range_max = row_height * links.budgeter.budgetTics.Count + (2)*(row_heightper-1) - budgetTable_rect.height;
				// The position is the stored fraction times the range; a budget_table_scrollValue
				// of 0.5 gives 176 px. The clamp keeps out-of-range values inside 0..352.
				modeScrollPosition = scroll_range_max * budget_table_scrollValue;
				modeScrollPosition = Mathf.Clamp(modeScrollPosition, 0, scroll_range_max);
			}
			
			//=====================
			// СКРОЛЛБАР 
			Rect vertical_scrollbar_rect = new Rect(budgetTable_rect.width - standartScrollbar_width, 0, standartScrollbar_width, budgetTable_rect.height);
			if(modeNeedScrollbar)
			{
				// The scrollbar edits budget_table_scrollValue by ref. modeScrollPosition was
				// computed before this call, so a drag takes effect on the next GUI event.
				ShowVerticalScrollbar(
						vertical_scrollbar_rect, 
						ref budget_table_scrollValue, 
						links.guiManagerGeneral.scrollValue_min, 
						links.guiManagerGeneral.scrollValue_max);
			}
			
			//=====================
			// Рассчитать блоки в Бюджете
			List<Rect> row_rects = new List<Rect>();
			// Rects are built for every item, not just the visible ones; the clipping group hides
			// the rest. The first rect is shifted up by the scroll position and each later one
			// starts 2 px below the previous rect.
			for(int i = 0; i < links.budgeter.budgetTics.Count; i++)
			{
				Rect lastRect = Tools.GetLastRect(row_rects);
				Rect create_rect = new Rect();
				if(i == 0)
				{
					
					// For i == 0 the result of Tools.GetLastRect is ignored, so its behaviour on
					// an empty list does not matter here.
					create_rect = new Rect(0, 2 - modeScrollPosition, headTable_rect.width, row_height);
				}
				else
				{
					create_rect = new Rect(0, lastRect.yMax + 2,  lastRect.width, lastRect.height);
				}
				
				row_rects.Add(create_rect);
			}
			
			//=====================
			// вывести блоки бюджета
			for(int i = 0; i < row_rects.Count; i++)
			{
				// row_rects and budgetTics have the same length and order, so the same index
				// addresses both.
				UsedTic budgetTic = links.budgeter.budgetTics[i];
				
				//==================================
				// разделитель между рядами таблицы
				if(i != row_rects.Count - 1)
				{
					Rect horSeparator_in_table_rect = new Rect(0,
						 					row_rects[i].yMax,
						 					budgetTable_rect.width - 27,
						 					2);
					GUI.Box(horSeparator_in_table_rect,
							string.Empty,
							styles.horizontalSeparator);
				}
				
				//================================
				Texture2D tic_texture = null;
				// Falls back to the parser's default tile texture when a tile has no vertical
				// texture.
				if(budgetTic.tic.ticTexture_vertical != null)
				{
	                tic_texture = budgetTic.tic.ticTexture_vertical;
	            }
	            else
	            {
	                tic_texture = links.parser.tileTextureDefault;
				}
				
				float modeCounter = 0;
				string modeStr = string.Empty;
				
				// Quantity follows the tile's sales unit. Square metres use areaTiles_withReserve
				// with 2 decimals; boxes use countBoxes_withReserve with no decimals. Anything
				// else uses countTiles_withReserve with default formatting.
				if(String.Equals(budgetTic.tic.ticUnits, UnitsManager.GetUnitStringByEnum(Units.sqm)))
				{
                    modeCounter = budgetTic.areaTiles_withReserve;
                    modeStr = modeCounter.ToString("f2");

				}
				else if(String.Equals(budgetTic.tic.ticUnits, UnitsManager.GetUnitStringByEnum(Units.box)))
				{
                    modeCounter = budgetTic.countBoxes_withReserve;
                    modeStr = modeCounter.ToString("f0");

                }
				else
				{
                    modeCounter = budgetTic.countTiles_withReserve;
                    modeStr = modeCounter.ToString();
				}
				
				// Tile size is divided by parser.sizeScale before being passed to
				// GetLength_from_mm and formatted for display.
				Vector2 tic_vector2 = budgetTic.tic.ticSize;
				string sizeX_String = UnitsManager.GetStringFromFloat(
						UnitsManager.GetLength_from_mm(tic_vector2.x / links.parser.sizeScale, Units.inch), 0, 2);
				string sizeY_String = UnitsManager.GetStringFromFloat(
						UnitsManager.GetLength_from_mm(tic_vector2.y / links.parser.sizeScale, Units.inch), 0, 2);

                //===================================
				string column_00_text = (i+1).ToString();
				
				string quavirix_appendInfo = string.Empty;
				
				// Stock info is added only when isQuavirixVersion is set. It compares
				// ticRemainingCountInStore with modeCounter, which is in the tile's own sales
				// unit. For example, 20 in store against 12.5 needed prints the sufficient
				// message.
				if(links.settingsManager.isQuavirixVersion)
				{
					quavirix_appendInfo = ". Остаток: " + budgetTic.tic.ticRemainingCountInStore + ", кратность: " + budgetTic.tic.ticAreaInBox +
					                ". " + 
						             (budgetTic.tic.ticRemainingCountInStore >= modeCounter ? "Плиток достаточно" : "Плиток не хватает");
				}

                // Local names run one behind the ShowBudgetRow parameters: column_00_text becomes
                // _textColumn_01 (the number cell), column_01_text becomes _textColumn_02 (the
                // name cell), and so on.
                string column_01_text = budgetTic.tic.ticName + quavirix_appendInfo + "\n" + 
					sizeX_String + "x" + sizeY_String + " " + UnitsManager.ChangeUnitsBetween(Units.mm, Units.inch) + "\n" +
                    Translator.GetString("Коллекция: ") + budgetTic.tic.ticCollectionName + "\n" +
                    Translator.GetString("Фабрика: ") + budgetTic.tic.ticBrandName + "\n";

                //===================================
                string column_02_text = budgetTic.tic.ticPrice.ToString("f2") + " " +
					UnitsManager.GetUnitsMoneyStringByEnum(links.general.currentUnits_money, Translator.language) + "/" +
                    UnitsManager.GetUnitsSquareForTile(budgetTic.tic);


                // Quantity text with the unit from GetUnitsSquareForTile; it fills the third cell.
                string column_03_text = modeStr + " " + UnitsManager.GetUnitsSquareForTile(budgetTic.tic);
                string column_03a_text = string.Empty;
				if((String.Equals(budgetTic.tic.ticUnits, UnitsManager.GetUnitStringByEnum(Units.sqm)) ||
						String.Equals(budgetTic.tic.ticUnits, UnitsManager.GetUnitStringByEnum(Units.box)))
							&& !links.settingsManager.isQuavirixVersion)
				{
					// Piece-count note, built only for sqm or box tiles when isQuavirixVersion is
					// not set. ShowBudgetRow draws it only outside edit mode.
					column_03a_text = Translator.GetString("Это ")+ budgetTic.countTiles_withReserve + " "
						+ UnitsManager.GetUnitStringByEnum(Units.pcs);
				}
				
				// Always empty. It lands in _textColumn_05, the hidden column, whose content in
				// edit mode comes from the reserve panel instead.
				string column_04_text = string.Empty;
				
				// The line cost includes the reserve.
				string column_05_text = budgetTic.costTiles_withReserve.ToString("f2") + " " +
					UnitsManager.GetUnitsMoneyStringByEnum(links.general.currentUnits_money, Translator.language);
					
				// The last width is always reduced by the scrollbar width, even with no scrollbar,
				// so cost cells stay aligned with the cost heading.
				ShowBudgetRow(
						row_rects[i],
						budgetTic,
                        tic_texture,
                        needFFunctionality,
                        column_00_text,
                        column_01_text,
                        column_02_text,
                        column_03_text,
                        column_03a_text,
                        column_04_text,
                        column_05_text,
                        rect_01_width,
                        rect_02_width,
                        rect_03_width,
                        rect_04_width,
                        rect_04_hidden_width,
                        rect_05_width - standartScrollbar_width);
			}

			// Closes the table group. Later rects are again relative to the window.
			GUI.EndGroup();

			//========================
			// ЗАГОЛОВОК
			//========================
			GUI.Box(title_rect,
					Translator.GetString("Смета"),
					styles.label_02);
					
			//========================
			// Сообщение
			//========================
			if(needFFunctionality)
			{  
				// The reserve advice message appears only in edit mode, in the space the header
				// left above itself.
				GUI.Box(message_rect,
	                    Translator.GetString("Программа рассчитала количество плитки с максимальной эффективностью укладки и без учета возможных сколов во время укладки. Плитка является хрупким товаром и мы рекомендуем делать запас в размере 5% на базовую плитку.\nПри расчёте количества плитки не учитывается её рисунок. Рекомендуем вам перепроверить количество."),
	                    styles.label_01);
                
            }
            
            
            //=======================================

            GUI.Box(scaleInfo_rect,
		            Translator.GetString("Итого") + ": " +
					links.budgeter.GetTotalTilesCost().ToString("f2") + " " +
					UnitsManager.GetUnitsMoneyStringByEnum(links.general.currentUnits_money, Translator.language),
		            styles.label_15);
		            
            //=====================
            // Кнопка "изменить денежные единицы"
            if(links.settingsManager.isCallaTixVersion)
            {
				// The money-unit button is shown only when isCallaTixVersion is set. Its window
				// opens on top of this one through the check at the end of this method.
				if(GUI.Button( changeMoneyValue_btn_rect,
						Translator.GetString("Изменить денежные единицы"),
						styles.standartBlueButton_02))
				{
					links.guiManager.OpenCloseUnitMoneyWindow(true);
				}
			}

			// Кнопка "вернуть количество"
			if(needFFunctionality)
			{
                if (GUI.Button( changeReserveValue_btn_rect,
                        Translator.GetString("Вернуть количество, расчитанное программой без учета запаса"),
                        styles.standartBlueButton_02))
                {
                    // Restores the calculated quantities without reserve for all lines. The table
                    // reflects this on the next GUI event.
                    links.budgeter.ResetReserveCounts();
                }
            }
            
			//Кнопка настройки использования обрезков
			if(GUI.Button( settingScrape_btn_rect,
					Translator.GetString("Настроить использование обрезков"),
					styles.standartBlueButton_02))
			{
				// The offcut-settings button appears in every full-layout mode.
				links.guiManager.OpenCloseScrapsSettingsWindow(true);
			}
            
            
            //=====================
            // Кнопки "сохранить и закрыть или вернуться в режим покупки"
            if (links.guiManager.onBuyProcess)
            {
                //============
                // вернуться в режим покупки
				if(GUI.Button(buy_cancel_btn_rect,
						Translator.GetString("Отмена"),
						styles.standartBlueButton_02))
				{
					// Same cancel behaviour as the compact layout: leave purchase mode, then
					// close.
					links.guiManager.onBuyProcess = false;
					links.guiManager.OpenCloseBudgetWindow(false);
				}
				
				
				//============
				// кнопка оформить заказ
				if(GUI.Button(buy_btn_rect,
						Translator.GetString("Оформить заказ"),
						styles.standartOrangeButton_02))
				{
					//==================			
					links.guiManager.OpenCloseBudgetWindow(false);
                    // Same checks as the compact layout. In the last branch, when
                    // isQuavirixVersion is set the order request starts as a coroutine on this
                    // MonoBehaviour instead of opening the form. The budget window is already
                    // closed when the request starts.
                    if(links.budgeter.budgetTics.Count == 0)
						links.guiManager.OpenCloseEmptyOrderWindow(true);
					else
					if(links.budgeter.GetTotalTilesCost() < links.settingsManager.minimumCostOrder)
					{
						links.guiManager.OpenCloseMinimumCostOrderWarningWindow(true);
					}
					else
					{
						//если версия акрона - попробуем отправить запрос здесь же
						if(links.settingsManager.isQuavirixVersion)
						{
							// In the Quavirix build the order is sent straight from here as a
							// coroutine instead of opening the form.
							StartCoroutine(links.requester.CreateOrder_quavirix());
						}
						else
						{
							// All builds other than the one checked above get the order form.
							links.guiManager.OpenCloseOrderFormWindow(true);
						}
					}
                    
				}
            }
            else
            {
                //============
                //  сохранить и закрыть
                if (GUI.Button(mainButton_rect,
                        Translator.GetString("Сохранить и закрыть"),
                        styles.standartOrangeButton_02))
                {
                    links.guiManager.OpenCloseBudgetWindow(false);
                }
            }
             
            // Closes the window group opened for the full layout.
            GUI.EndGroup();
		}
		
		
        
        //==================
        links.guiManager.EnableGUI(state);
        //==================
        
        //==================
        if (links.guiManager.onShowUnitMoneyWindow)
        {
            // Drawn after EnableGUI so it is interactive, and after the budget window so it paints
            // on top of it.
            ShowUnitMoneyWindow();
        }
		
		if (links.guiManager.onShowScrapsSettingsWindow)
        {
            // Same ordering applies to the offcut-settings window.
            ShowScrapsSettingsWindow();
        }
	}
	
	
	/// <summary>
	/// Draws one budget row inside its own group, so all cells use row-local coordinates. The six
	/// widths are laid left to right with 2 px gaps. Edit mode hides the plain quantity cell and
	/// its note and shows the reserve arrows in the fifth (hidden) column. _textColumn_05 is not
	/// drawn here.
	/// </summary>
	void ShowBudgetRow(Rect _rectBlock, 
            UsedTic _budgetTic,
            Texture2D _texture,
            bool _budgetWithEditMode,
            string _textColumn_01,
            string _textColumn_02,
            string _textColumn_03,
            string _textColumn_04,
            string _textColumn_04a,
            string _textColumn_05,
            string _textColumn_06,
            float _columnWidth_01,
            float _columnWidth_02,
            float _columnWidth_03,
            float _columnWidth_04,
            float _columnWidth_05, 
            float _columnWidth_06)
    {
        GUI.BeginGroup(_rectBlock, string.Empty);
        
		float columnIn = 2;
		
		//********************
		// Размер картинки
		float texture_size = budgetIcon_width;
		
        // Cells chain like the header: each starts at the previous cell's xMax plus columnIn.
        Rect column_01_rect = new Rect(0, 
				0, 
				_columnWidth_01,
				_rectBlock.height);
		Rect column_02_rect = new Rect(column_01_rect.xMax + columnIn, 
				0, 
				_columnWidth_02,
				_rectBlock.height);
		Rect column_03_rect = new Rect(column_02_rect.xMax + columnIn, 
				0, 
				_columnWidth_03,
				_rectBlock.height);
		// Cut 20 px short so the note strip below fits. With an 88 px row the cell is 68 tall and
		// the note sits at y 53 to 73.
		Rect column_04_rect = new Rect(column_03_rect.xMax + columnIn, 
				0, 
				_columnWidth_04,
				_rectBlock.height - 20);
		Rect column_04a_rect = new Rect(column_03_rect.xMax + columnIn, 
				_rectBlock.height - 35, 
				_columnWidth_04,
				20);
		// Starts after column 4. In edit mode column 4 has zero width, so this cell begins right
		// after column 3 plus two gaps.
		Rect column_05_rect = new Rect(column_04_rect.xMax + columnIn, 
				0, 
				_columnWidth_05,
				_rectBlock.height);
				
		Rect column_06_rect = new Rect(column_05_rect.xMax + columnIn, 
				0, 
				_columnWidth_06,
				_rectBlock.height);
				
		//=========================
		// Разделители между столбиками
		Rect verSeparator_01_rect = new Rect(column_01_rect.xMax, 
				9,
				2,
				_rectBlock.height - 21);
				
		Rect verSeparator_02_rect = new Rect(column_02_rect.xMax, 
				verSeparator_01_rect.yMin,
				verSeparator_01_rect.width,
				verSeparator_01_rect.height);
				
		Rect verSeparator_03_rect = new Rect(column_03_rect.xMax, 
				verSeparator_01_rect.yMin,
				verSeparator_01_rect.width,
				verSeparator_01_rect.height);
				
		Rect verSeparator_04_rect = new Rect(column_04_rect.xMax, 
				verSeparator_01_rect.yMin,
				verSeparator_01_rect.width,
				verSeparator_01_rect.height);
				
		// The separator to the right of the reserve column, used only in edit mode.
		Rect verSeparator_04a_rect = new Rect(column_05_rect.xMax, 
				verSeparator_01_rect.yMin,
				verSeparator_01_rect.width,
				verSeparator_03_rect.height);
				
		
		//===============================
		// Картинка
		Rect texture_rect = new Rect(column_02_rect.xMin,
				1,
				texture_size,
				column_02_rect.height - 4);
				
		//=============================	
		// Текст ячейки №2
		float column_02_x_offset = 15;
		
		// Width subtracts texture_rect.xMax, which already includes the name cell's x offset, plus
		// 23 px. With a 30 px first cell, a 60 px icon and a 690 px name cell: x = 92 + 15 = 107
		// and width = 690 - 92 - 23 = 575.
		Rect column_02_label_rect = new Rect(
				texture_rect.xMax + column_02_x_offset, 
				0,
				column_02_rect.width - texture_rect.xMax - 18 - 5,
				column_02_rect.height);
									
		
		GUI.Box(verSeparator_01_rect,
				string.Empty,
				styles.verticalSeparator);
		GUI.Box(verSeparator_02_rect,
				string.Empty,
				styles.verticalSeparator);
		GUI.Box(verSeparator_03_rect,
				string.Empty,
				styles.verticalSeparator);
				
		if(!_budgetWithEditMode)
		{
			GUI.Box(verSeparator_04_rect,
					string.Empty,
					styles.verticalSeparator);
		}
		if(_budgetWithEditMode)
		{
			GUI.Box(verSeparator_04a_rect,
					string.Empty,
					styles.verticalSeparator);
		}
		
		
		//===============================
		// Текст
		GUI.Box(column_01_rect,
				_textColumn_01,
				styles.label_05);
				
		// ScaleToFit keeps the tile's aspect ratio inside the thumbnail rect.
		GUI.DrawTexture(texture_rect,
				_texture,
				ScaleMode.ScaleToFit);
				
		GUI.Box(column_02_label_rect,
				_textColumn_02,
				styles.label_01);
				
		GUI.Box(column_03_rect,
				_textColumn_03,
				styles.label_05);
				
		// The quantity text and the piece-count note appear only outside edit mode, where column 4
		// has width.
		if(!_budgetWithEditMode)
		{
			GUI.Box(column_04_rect,
					 _textColumn_04,
					 styles.label_05);
		}
		
		if(!_budgetWithEditMode)
		{
			GUI.Box(column_04a_rect,
					 _textColumn_04a,
					 styles.label_07);
		}
		
		GUI.Box(column_06_rect,
				_textColumn_06,
				styles.label_05);

		//===============================
		// Counter
		Rect rectReserveLeftArrow = new Rect(column_05_rect.xMin + 5,
				column_05_rect.yMin + 5,
				32,35);
		
        if(_budgetWithEditMode)
        {
            // Arrows are drawn only in edit mode, matching the widths set by the caller.
            ShowReserveControlPanel(_budgetTic, rectReserveLeftArrow);
        }
		
		GUI.EndGroup();
    }
    
    /// <summary>
    /// Draws a left arrow, a 130 px value label and a right arrow in one line, with a
    /// converted-count label under all three. The value depends on the tile's sales unit: area via
    /// GetSquare_from_sqm with Units.sqft, box count, or piece count. Square metres and boxes also
    /// get a piece-count comment. An unmatched unit leaves all three strings empty.
    /// </summary>
    void ShowReserveControlPanel(UsedTic _budgetTic, Rect _rectReserveLeftArrow)
    {
		Rect rectReserveCountLabel = new Rect(_rectReserveLeftArrow.xMax, 
				_rectReserveLeftArrow.yMin,
				130, _rectReserveLeftArrow.height);
		
		Rect rectReserveRightArrow = new Rect(rectReserveCountLabel.xMax,
				_rectReserveLeftArrow.yMin,
				_rectReserveLeftArrow.width, _rectReserveLeftArrow.height);
		
		Rect rectReserveConvertedCountLabel = new Rect(
				_rectReserveLeftArrow.xMin, 
				_rectReserveLeftArrow.yMax, 
				rectReserveRightArrow.xMax - _rectReserveLeftArrow.xMin, 25);
		
		string modeUnits = string.Empty;
		string modeValue = string.Empty;
		string modeComment = string.Empty;
		
		if(String.Equals(_budgetTic.tic.ticUnits, UnitsManager.GetUnitStringByEnum(Units.sqm)))
		{
			modeUnits = UnitsManager.ChangeUnitsBetween(Units.sqm, Units.sqft);
			modeValue = UnitsManager.GetStringFromFloat(
						UnitsManager.GetSquare_from_sqm(_budgetTic.areaTiles_withReserve, Units.sqft), 
						2, 2);
			modeComment = Translator.GetString("это") + " " + _budgetTic.countTiles_withReserve + " " + UnitsManager.GetUnitStringByEnum(Units.pcs);	
		}
		else if(String.Equals(_budgetTic.tic.ticUnits, UnitsManager.GetUnitStringByEnum(Units.box)))
		{
			modeUnits = UnitsManager.GetUnitStringByEnum(Units.box);
			modeValue = _budgetTic.countBoxes_withReserve.ToString();	
			modeComment = Translator.GetString("это") + " " + _budgetTic.countTiles_withReserve + " " + UnitsManager.GetUnitStringByEnum(Units.pcs);	
		}
		else if(String.Equals(_budgetTic.tic.ticUnits, UnitsManager.GetUnitStringByEnum(Units.pcs)))
		{
			modeUnits = UnitsManager.GetUnitStringByEnum(Units.pcs);
			modeValue = _budgetTic.countTiles_withReserve.ToString();		
		}
		
		// RepeatButton returns true on every event while held, so a realtime throttle limits the
		// rate. The button call comes first in the && so it is always drawn.
		// lastTimePressChangeReserveButton is shared by both arrows and all rows, so holding an
		// arrow for 1 s with a 0.2 s interval gives about five steps in total.
		if(GUI.RepeatButton(_rectReserveLeftArrow, string.Empty, styles.reserveArrowLeftButton) && 
			Time.realtimeSinceStartup - lastTimePressChangeReserveButton > intervalPressChangeReserveButton)
		{
			// The budgeter applies the -1 or +1 step to this line; the displayed value updates on
			// the next GUI event.
			links.budgeter.ChangeReserveCount(-1,_budgetTic);
			lastTimePressChangeReserveButton = Time.realtimeSinceStartup;
		}
		
		if(GUI.RepeatButton(rectReserveRightArrow, string.Empty, styles.reserveArrowRightButton) && 
			Time.realtimeSinceStartup - lastTimePressChangeReserveButton > intervalPressChangeReserveButton)
		{
			links.budgeter.ChangeReserveCount(1,_budgetTic);
			lastTimePressChangeReserveButton = Time.realtimeSinceStartup;
		}
		
		GUI.Label(rectReserveCountLabel, 
				modeValue + " " + modeUnits,
				styles.reserveValueLabel);
		
		// Only square-metre and box tiles set a comment, so piece-count tiles get no second line.
		if(modeComment != string.Empty)
		{
			GUI.Label(rectReserveConvertedCountLabel, modeComment, styles.reserveConvertedValueLabel);
		}
    }
    
	/// <summary>
	/// Draws a fixed 500x300 money-unit picker. The arrows cycle MoneyUnits with wrap-around and
	/// apply each choice immediately through SetUnitMoney; the save button only closes the window.
	/// Cycling by casting int to MoneyUnits assumes the enum values run contiguously from 0 to
	/// count-1.
	/// </summary>
	void ShowUnitMoneyWindow()
	{
        //=======================
        bool lastWaitState = links.guiManager.onShowWaitWindow;
        // As in the budget window, the fade is skipped while the wait window is shown.
        if (!lastWaitState)
        {
            links.guiManager.FadeGUI();
        }

        //===============================================
        float window_width = 500;
        float window_height = 300;

        // Centred horizontally; the top edge sits 270 px above the screen centre rather than
        // centring the 300 px height.
        Rect rect_window = new Rect(Screen.width/2 - window_width/2, Screen.height / 2 - 270, window_width, window_height);
        //===============================================

        GUI.BeginGroup(rect_window, string.Empty, styles.window);
		//===============================================
		Rect rectTitleLabel = new Rect(120, 
				55,
				505,
				briefs_height);

		// A 75 px currency label centred in the window, with 35 px arrows touching it on each
		// side.
		Rect rectCurrentUnitsMoney = new Rect(rect_window.width/2 - 37.5f,
				rectTitleLabel.yMax + standartScrollbar_width,
				75,
				50);

		Rect rectArrowLeft = new Rect(	rectCurrentUnitsMoney.xMin - 35,
                rectCurrentUnitsMoney.yMin,
				35,
				rectCurrentUnitsMoney.height);

		Rect rectArrowRight = new Rect(	rectCurrentUnitsMoney.xMax,
                rectCurrentUnitsMoney.yMin,
				rectArrowLeft.width,
				rectCurrentUnitsMoney.height);

				
		// The close button sits in the bottom-right corner with a 5 px margin.
		Rect rectChangeUnitsMoney = new Rect(
				rect_window.width - mainButton_width - 5, 
				rect_window.height - mainButton_height - 5, 
				mainButton_width,
				mainButton_height);
		
		//=========================
		// ЗАГОЛОВОК
		GUI.Box(rectTitleLabel,
				Translator.GetString("Выберите денежные единицы"),
				styles.label_02);
		
		//=========================
		
		GUI.Label(rectCurrentUnitsMoney, 
				UnitsManager.GetUnitsMoneyStringByEnum(
					links.general.currentUnits_money, 
					Translator.language), 
				styles.textField);

		//=========================
		// Кнопки переключения денежных единиц

		if (GUI.Button(rectArrowLeft, 
				string.Empty, 
				styles.textFieldArrowLeft_02))
		{
			int mode = (int)links.general.currentUnits_money;
			mode--;
			if (mode < 0)
			{
			    // Stepping left from the first value wraps to the last. With three names, 0
			    // becomes 2.
			    mode = System.Enum.GetNames(typeof(MoneyUnits)).Length - 1;
			}
			
			links.settingsManager.SetUnitMoney((MoneyUnits)mode);
		}

		if (GUI.Button(rectArrowRight, 
				string.Empty, 
				styles.textFieldArrowRight_02))
		{
			int mode = (int)links.general.currentUnits_money;
			mode++;
			// Stepping right past the last value wraps to 0. With three names, 2 becomes 0.
			if (mode >= System.Enum.GetNames(typeof(MoneyUnits)).Length)
			{
			    mode = 0;
			}
			
			links.settingsManager.SetUnitMoney((MoneyUnits)mode);
		}


		//======================
		//  кнопка сохранить и закрыть
        if (GUI.Button(rectChangeUnitsMoney,
				Translator.GetString("Сохранить и закрыть"),
				styles.standartOrangeButton_02))
		{
			// Closes only; the currency was already saved by the arrow clicks.
			links.guiManager.OpenCloseUnitMoneyWindow(false);
		}
		GUI.EndGroup();
	}
}
