/*
 * Draws the right-hand side panel, in an online or a PC variant, and the top navigation bar with
 * Unity's immediate-mode GUI. Each method rebuilds all of its rectangles from Screen size and
 * rightPanel_width on every call, then draws widgets and handles clicks in the same pass. Sections
 * that must be greyed out are wrapped in a DisableGUI/EnableGUI pair, and the state returned by
 * DisableGUI has to be passed back to EnableGUI. The methods share fields with the rest of the
 * class: collectionPanel_rect, collectionImages_rect, collectionImages_scrollValue, the navigation
 * button rects and the onCursourHand_banner/onCursourHand_logo hover flags.
 */
using UnityEngine;
using System.Collections.Generic;

public partial class GUIManagerOnline : MonoBehaviour {

	/// <summary>
	/// Lays out and draws the online right panel from top to bottom: store contacts, the help
	/// image, an optional banner, edition-specific save/load and example-image sections, then
	/// share, bug-report and buy links anchored to the bottom of the screen. The rectangles are
	/// computed first and the drawing comes after, so later rects can be placed relative to earlier
	/// ones.
	/// </summary>
	private void ShowRightPanel_Online() {
		// Defaults for editions without a special flag; each of the three edition checks below
		// clears both permissions together.
		bool showOnlineBanner = false;
		bool allowToBuyPrinevel = true;
		bool allowRedmine = true;

		// The belletro banner needs more than 760 px of height to fit; the online demo always shows
		// it.
		if(links.settingsManager.isbelletroVersion && Screen.height > 760) {
			showOnlineBanner = true;
		}
		
		if(links.settingsManager.isOnlineDemoVersion) {
			showOnlineBanner = true;
		}

		if(links.settingsManager.isWelrivexVersion) {
			allowToBuyPrinevel = false;
			allowRedmine = false;
		}

		if(links.settingsManager.isCallaTixVersion) {
			allowToBuyPrinevel = false;
			allowRedmine = false;
		}

		if(links.settingsManager.isTalraniaVersion) {
			allowToBuyPrinevel = false;
			allowRedmine = false;
		}

		// Left edge of the panel, so the whole panel stays pinned to the right edge of the screen
		// whatever the window width.
		float x = Screen.width - rightPanel_width;

		Rect contacts_rect = new Rect(x,
		                              90f,
		                              40f,
		                              74f);

		// Starts 10 px right of the contacts icon and runs to the screen edge, so its width is
		// rightPanel_width - 50. A zero height for an empty schedule lets the phone line move up
		// into its place.
		Rect storeShedule_rect = new Rect(contacts_rect.xMax + 10f,
		                                  contacts_rect.yMin,
		                                  Screen.width - contacts_rect.xMax - 10f,
		                                  links.settingsManager.storeShedule == string.Empty ? 0f : 35f);

		Rect storePhone_rect = new Rect(storeShedule_rect.xMin,
		                                storeShedule_rect.yMax,
		                                storeShedule_rect.width,
		                                30f);

		// The mail rect takes the measured width of the address, so the click area and the
		// underline cover exactly the drawn text.
		Vector2 storeMailSize = styles.label_09.CalcSize(new GUIContent(links.settingsManager.storeMail));

		Rect storeMail_rect = new Rect(storeShedule_rect.xMin,
		                               storePhone_rect.yMax,
		                               storeMailSize.x,
		                               18f);
		
		Rect storeMailUnderline_rect = new Rect(storeMail_rect.xMin,
		                                        storeMail_rect.yMax,
		                                        storeMail_rect.width,
		                                        1f);

		// Follows the contact block: with a schedule set, y = 90 + 35 + 30 + 18 + 1 + 10 = 184;
		// with an empty schedule it is 149.
		Rect onlineHelp_rect = new Rect(x,
		                              	storeMailUnderline_rect.yMax + 10f,
		                                228f,
		                                68f);

		// Anchored 70 px above the bottom of the screen, independent of the content above.
		Rect bugReport_rect = new Rect(x,
		                               Screen.height - 70f,
		                               rightPanel_width - 21f,
		                               26f);

		// A 28x12 box in the lower-right corner of the bug-report label, under the clickable word
		// drawn on top of the label text.
		Rect bugReport_label_rect = new Rect(bugReport_rect.xMax - 28f,
		                                     bugReport_rect.yMax - 13f,
		                                     28f,
		                                     12f);

		Rect bugReport_label_underline_rect = new Rect(bugReport_label_rect.xMin,
		                                              bugReport_label_rect.yMax,
		                                              bugReport_label_rect.width,
		                                              1f);

		// Placed below the bug-report label: y = Screen.height - 44, and it ends 19 px above the
		// screen bottom.
		Rect buyButton_rect = new Rect(x + rightPanel_width - 180f,
		                               bugReport_rect.yMax + 10f,
		                               160f,
		                               25f);

		// When both the buy link and the bug report are shown, the share row sits 50 px above the
		// bug report (Screen.height - 120); otherwise it drops to Screen.height - 50 into the
		// space they leave.
		Rect socialPanel_rect = new Rect(x,
		                                 allowToBuyPrinevel && allowRedmine ? bugReport_rect.yMin - 50f : Screen.height - 50f,
		                                 rightPanel_width,
		                                 40f);

		Rect share_label_rect = new Rect(socialPanel_rect.xMin + 25f,
		                                   socialPanel_rect.yMin + 10f,
		                                   73f,
		                                   20f);

		// Icons are 33 px wide with 15 px gaps after a 73 px label that starts 25 px in, so the
		// three icons start at x + 113, x + 161 and x + 209.
		Rect vkontakte_rect = new Rect(share_label_rect.xMax + 15f,
		                               socialPanel_rect.yMin + 3f,
		                               33f,
		                               34f);

		Rect facebook_rect = new Rect(vkontakte_rect.xMax + 15f,
		                              vkontakte_rect.yMin,
		                              vkontakte_rect.width,
		                              vkontakte_rect.height);

		Rect twitter_rect = new Rect(facebook_rect.xMax + 15f,
		                             vkontakte_rect.yMin,
		                             vkontakte_rect.width,
		                             vkontakte_rect.height);

		Rect onlineBanner_02_rect = new Rect(x + 10f,
		                                    onlineHelp_rect.yMax + 10f,
		                                     226f,
		                                     169f);

		//SAVE AND LOAD
		Rect saveProjectButton_rect = new Rect(x,
		                                       onlineHelp_rect.yMax + 10f,
		                                       onlineHelp_rect.width,
		                                       30f);

		// In the Welrivex edition the first save slot holds the manual button, so the save button
		// moves one row down; in other editions it takes that first slot.
		Rect saveProjectButton_2_rect = new Rect(x,
		                                         links.settingsManager.isWelrivexVersion ? saveProjectButton_rect.yMax + 1f : onlineHelp_rect.yMax + 1f,
		                                       saveProjectButton_rect.width,
		                                       saveProjectButton_rect.height);

		// Stacked directly under the second save button with a 1 px gap, so it follows whichever
		// row that button takes.
		Rect loadProjectButton_rect = new Rect(x,
		                                       saveProjectButton_2_rect.yMax + 1f,
		                                       saveProjectButton_rect.width,
		                                       saveProjectButton_rect.height);
		//END SAVE AND LOAD

		//WELRIVEX
		float exampleWidth = 200f;

		Rect welrivexHelp_rect = new Rect(x,
		                                 loadProjectButton_rect.yMax + 9f,
		                           		 200f,
		                                 20f);
		
		// Fills the column from under the examples label down to 7 px above the screen bottom, so
		// its height shrinks with the window.
		Rect collectionPanel_rect = new Rect(x,
		                                     welrivexHelp_rect.yMax + 2f,
		                                     exampleWidth,
		                                     Screen.height - welrivexHelp_rect.yMax - 7);

		// Stored in a class field so the panel area plus its scrollbar strip outlives this call.
		collectionImages_rect = new Rect(collectionPanel_rect.xMin,
		                                 collectionPanel_rect.yMin,
		                                 collectionPanel_rect.width + standartScrollbar_width,
		                                 collectionPanel_rect.height);

		Rect collectionImages_scrollbar_rect = new Rect(collectionPanel_rect.xMax,
		                                                collectionPanel_rect.yMin,
		                                                standartScrollbar_width,
		                                                collectionPanel_rect.height);

		// Scrollable distance = content height minus visible height. Content is n images of 200
		// px, 2 px gaps between them and 40 px of padding; e.g. n = 3 in a 400 px panel gives 600
		// + 4 + 40 - 400 = 244. A result below zero means everything fits and clamps to 0.
		float maxScrollOffset = Mathf.Clamp(exampleWidth * links.parser.selectedCollection.collectionImages.Count + 2f * (links.parser.selectedCollection.collectionImages.Count - 1)
		                              + 20f + 20f - collectionPanel_rect.height, 0f, 1000000f);

		// collectionImages_scrollValue is scaled by maxScrollOffset, so it acts as a fraction: 0.5
		// with the 244 above scrolls by 122 px. The clamp keeps out-of-range values inside the
		// content.
		float scrollValue = Mathf.Clamp(maxScrollOffset * collectionImages_scrollValue, 0f, maxScrollOffset);
		
		List<Rect> exampleImageRects = new List<Rect>();
		// Rects are local to the group opened later, so x starts at 0. Each 198 px square sits on
		// a 202 px stride shifted up by the scroll; e.g. i = 1 with scroll 122 gives y = 202 - 122
		// = 80.
		for(int i = 0; i < links.parser.selectedCollection.collectionImages.Count; i++) {
			Rect image_r = new Rect(0f,
			                        exampleWidth * i + 2 * i - scrollValue,
			                        exampleWidth - 2f,
			                        exampleWidth - 2f);

			exampleImageRects.Add(image_r);
		}
		//END WELRIVEX

		GUIState att = links.guiManager.DisableGUI(links.guiManager.currentLearntip == Learntip.EditRoomSizes ||
		                                            links.guiManager.currentLearntip == Learntip.CreateDesignProject);

		#region PC_AND_ONLINE

		// The contacts icon is hidden when contacts are disabled and also in the isCallaTixVersion
		// edition, even if contacts are on.
		if(!links.settingsManager.contactsDisabled && !links.settingsManager.isCallaTixVersion) {
			GUI.DrawTexture(contacts_rect, guitextures.contacts, ScaleMode.ScaleToFit);
		}

		GUI.DrawTexture(onlineHelp_rect,
		                Translator.language == Language.Ru ? guitextures.onlineHelp_ru : guitextures.onlineHelp_en,
		                ScaleMode.ScaleToFit);

		if(showOnlineBanner) {
			GUI.DrawTexture(onlineBanner_02_rect,
			                Translator.language == Language.Ru ? guitextures.onlineBanner_02_ru : guitextures.onlineBanner_02_en,
			                ScaleMode.ScaleToFit);

			// An invisible button over the banner texture makes the whole image clickable; only
			// Russian and English have a target, so in any other language a click does nothing.
			if(GUI.Button(onlineBanner_02_rect, string.Empty, GUIStyle.none)) {
				
				if(Translator.language == Language.Ru) {
					// Application.ExternalCall invokes the page's OpenURL JavaScript function with
					// the URL, an empty argument, a translated question and a translated button
					// label.
					Application.ExternalCall("OpenURL",
					                         "http://www.prinevel.ru",
					                         string.Empty,
					                         Translator.GetString("Перейти на сайт") + " prinevel.ru?",
					                         Translator.GetString("Перейти"));
				} else if(Translator.language == Language.En) {
					Application.ExternalCall("OpenURL",
					                         "http://prinevel.com/terminal/en",
					                         string.Empty,
					                         Translator.GetString("Перейти на сайт") + " prinevel.com?",
					                         Translator.GetString("Перейти"));
				}
			}
		}

		#endregion

		#region ONLINE

		// The schedule, phone and mail are drawn together and all depend on contactsDisabled,
		// unlike the contacts icon above.
		if(!links.settingsManager.contactsDisabled) {
			GUI.Label(storeShedule_rect, links.settingsManager.storeShedule, styles.label_01);

			GUI.Label(storePhone_rect, links.settingsManager.storePhone, styles.label_15);
		
			if(GUI.Button(storeMail_rect, links.settingsManager.storeMail, styles.label_09)) {
				// A click on the address is swallowed while the CreateDesignProject learntip is
				// running.
				if(links.guiManager.currentLearntip != Learntip.CreateDesignProject) {
					Application.ExternalCall("OpenURL",
					                         "mailto:" + links.settingsManager.storeMail,
					                         string.Empty,
					                         Translator.GetString("Перейти к отправке письма?"),
					                         Translator.GetString("Перейти"));
				}
			}
		
			// Input.mousePosition counts y from the bottom while GUI rects count it from the top,
			// hence Screen.height - y. The underline turns orange on hover and otherwise takes the
			// edition's link colour.
			GUI.DrawTexture(storeMailUnderline_rect,
			                storeMail_rect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)) ?
			                guitextures.underline_orange
			                :
			                links.settingsManager.isCallaTixVersion ? guitextures.underline_green : guitextures.underline_blue);
		}

		if(links.settingsManager.isWelrivexVersion) {
			// The manual button appears only when a help URI is configured; it reuses the first
			// save slot, which is why the save button moves down in this edition.
			if(links.settingsManager.welrivexHelpUri != string.Empty) {
				if(GUI.Button(saveProjectButton_rect, Translator.GetString("Руководство"), styles.standartBlueButton_01)) {
					// ExternalCall needs the hosting web page, so when running in the Windows
					// editor the URL is opened directly.
					if(Application.platform == RuntimePlatform.WindowsEditor) {
						Application.OpenURL(links.settingsManager.welrivexHelpUri);
					} else {
						Application.ExternalCall("OpenURL",
						                         links.settingsManager.welrivexHelpUri,
						                         string.Empty,
						                         "Перейти к руководству пользователя?",
						                         "Перейти");
					}
				}
			}

			//SHOW EXAMPLES
			if(exampleImageRects.Count > 0) {
				// The examples label and panel appear only when the selected collection has at
				// least one image.
				GUI.Label(welrivexHelp_rect, "ПРИМЕРЫ РАСКЛАДКИ: ", styles.label_01);

				// The group clips its contents to the panel and makes the image rects relative to
				// it, which is why rects scrolled above or below the panel are cut off here.
				GUI.BeginGroup(collectionPanel_rect, string.Empty);

				for(int i = 0; i < exampleImageRects.Count; i++) {
					// A null image keeps its slot, so the images after it do not shift up.
					if(links.parser.selectedCollection.collectionImages[i] != null) {

						// Images scrolled entirely above the panel are skipped; those partly
						// visible, or below it, are drawn and clipped by the group.
						if(exampleImageRects[i].yMax > 0) {
							GUI.DrawTexture(exampleImageRects[i],
							                links.parser.selectedCollection.collectionImages[i],
							                ScaleMode.ScaleToFit);

							if(GUI.Button(exampleImageRects[i], string.Empty, GUIStyle.none)) {
								// Passes the image index so the render window can open that
								// specific picture.
								StartCoroutine(links.guiManager.OpenCloseRenderWindow(true,
								                                                       i));
							}

							//TEST TOOLTIPS

							float tooltip_yMin = Mathf.Clamp(collectionPanel_rect.yMin + exampleImageRects[i].yMin, 
										                     collectionPanel_rect.yMin, 
										                     collectionPanel_rect.yMax);
							// Tooltip bounds are moved back to screen space and clamped to the
							// panel's vertical range. With the panel at y 300 and an image at
							// local y -50, yMin clamps from 250 to 300, yMax is 448, and the hover
							// area is 148 px tall.
							float tooltip_yMax = Mathf.Clamp(collectionPanel_rect.yMin + exampleImageRects[i].yMin + exampleImageRects[i].height, 
										                     collectionPanel_rect.yMin, 
										                     collectionPanel_rect.yMax);
							Rect tooltip_rect = new Rect(collectionPanel_rect.xMin + exampleImageRects[i].xMin,
										                 tooltip_yMin,
										                 exampleImageRects[i].width,
										                 tooltip_yMax - tooltip_yMin);

							// The index in the id gives every example image its own tooltip entry.
							links.guiManager.tooltips.Add(new Tooltip("collectionImages_" + i, "Открывает фотографию интерьера с этой коллекцией",
							                                          tooltip_rect,
							                                          GUI.enabled,
							                                          true));
							//END
						}
					}
				}

				// Must pair with BeginGroup above; the scrollbar is drawn after it, in screen
				// coordinates outside the clipped area.
				GUI.EndGroup();

				// The scrollbar appears only when content overflows and writes the new position
				// back through ref, and the next call turns it into a pixel offset.
				if(maxScrollOffset > 0f) {
					ShowVerticalScrollbar(collectionImages_scrollbar_rect,
						                  ref collectionImages_scrollValue,
						                  links.guiManagerGeneral.scrollValue_min,
						                  links.guiManagerGeneral.scrollValue_max);
				}
			}
			//END SHOW EXAMPLES
		}

		// Each button opens its window first and then, if no user name is stored yet, opens the
		// username window too.
		if(links.settingsManager.allowSaveAndLoadProjectForOnline || links.settingsManager.isWelrivexVersion) {
			if(GUI.Button(saveProjectButton_2_rect, Translator.GetString("Сохранить 3D проект"), styles.standartBlueButton_01)) {
				links.guiManager.OpenCloseSaveProjectWindow(true);
				if(links.saver.userName == string.Empty) {
					links.guiManager.OpenCloseUsernameWindow(true);
				}
			}
			if(GUI.Button(loadProjectButton_rect, Translator.GetString("Загрузить 3D проект"), styles.standartBlueButton_01)) {
				links.guiManager.OpenCloseLoadProjectWindow(true);
				if(links.saver.userName == string.Empty) {
					links.guiManager.OpenCloseUsernameWindow(true);
				}
			}
		}

		// Restores the GUI state captured at the matching DisableGUI call.
		links.guiManager.EnableGUI(att);

		// The share row is shown only for editions without any of these flags and without online
		// save/load. A tooltip is queued for each icon every frame whether or not it was clicked.
		if(!links.settingsManager.isWelrivexVersion
		   && !links.settingsManager.isCallaTixVersion
		   && !links.settingsManager.isTalraniaVersion
		   && !links.settingsManager.allowSaveAndLoadProjectForOnline) {
			GUI.Label(share_label_rect, Translator.GetString("Поделиться:"), styles.label_11);
			if(GUI.Button(vkontakte_rect, string.Empty, styles.vkontakte)) {
				// Each share action runs as a coroutine, so the GUI pass is not blocked while it
				// works.
				StartCoroutine(links.social.ShareAboutPrinevel(ShareTarget.Vkontakte));
			}
			if(GUI.Button(facebook_rect, string.Empty, styles.facebook)) {
				StartCoroutine(links.social.ShareAboutPrinevel(ShareTarget.Facebook));
			}
			if(GUI.Button(twitter_rect, string.Empty, styles.twitter)) {
				StartCoroutine(links.social.ShareAboutPrinevel(ShareTarget.Twitter));
			}

			links.guiManager.tooltips.Add(new Tooltip("vkontakte", "Вконтакте", vkontakte_rect, GUI.enabled, false));
			links.guiManager.tooltips.Add(new Tooltip("facebook", "Facebook", facebook_rect, GUI.enabled, false));
			links.guiManager.tooltips.Add(new Tooltip("twitter", "Twitter", twitter_rect, GUI.enabled, false));
		}
		
		if(allowRedmine) {
			GUI.Label(bugReport_rect, Translator.GetString("Если вы нашли ошибку,\nто сообщите нам об этом здесь"), styles.label_11);
		
			// The clickable word sits over the end of the label text and opens the bug-report form
			// window.
			if(GUI.Button(bugReport_label_rect, Translator.GetString("здесь"), styles.label_12)) {
				links.guiManager.OpenCloseBugReportFormWindow(true);
			}
		
			// Uses the same hover-to-orange rule and flipped mouse y as the mail underline.
			GUI.DrawTexture(bugReport_label_underline_rect,
			                bugReport_label_rect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)) ?
			                    guitextures.underline_orange
			                    :
			                    links.settingsManager.isCallaTixVersion ? guitextures.underline_green : guitextures.underline_blue);
		}

		// Short-circuit: when buying is not allowed the button is neither drawn nor clickable.
		if(allowToBuyPrinevel && GUI.Button(buyButton_rect,
		                                  Translator.GetString("Купить сервис «WelleDex»\nдля своего интернет-магазина"), styles.label_12)) {
			
			if(Translator.language == Language.Ru) {
				Application.ExternalCall("OpenURL",
				                         "http://prinevel.ru/buy.html",
				                         string.Empty,
				                         Translator.GetString("Перейти на сайт") + " prinevel.ru?",
				                         Translator.GetString("Перейти"));
			} else if(Translator.language == Language.En) {
				Application.ExternalCall("OpenURL",
				                         "http://prinevel.com/site/en/",
				                         string.Empty,
				                         Translator.GetString("Перейти на сайт") + " prinevel.com?",
				                         Translator.GetString("Перейти"));
			}
		}

		#endregion

		// Set on every call so it follows the mouse: true only when the banner is visible, under
		// the cursor and the GUI is enabled.
		if(showOnlineBanner
		   && onlineBanner_02_rect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y))
		   && GUI.enabled) {
			onCursourHand_banner = true;
		} else {
			onCursourHand_banner = false;
		}
	}
	
	/// <summary>
	/// Lays out and draws the PC right panel: a clickable banner image, the help image and a
	/// vertical stack of buttons for learntips, projects, the collection editor, the manual,
	/// settings and buying. Some rows are skipped depending on version_full and version_demo.
	/// </summary>
	private void ShowRightPanel_PC() {
		bool showPartnersLogotype = false;
		bool showFreeWarningLogotype = false;

		float x = Screen.width - rightPanel_width;

		Rect partnersLogotype_rect = new Rect(x + 10f,
		                                      90f,
		                                      226f,
		                                      171f);
		
		Rect freeWarningLogotype_rect = new Rect(partnersLogotype_rect.xMin,
		                                         showPartnersLogotype ? partnersLogotype_rect.yMax + 5f : partnersLogotype_rect.yMin,
		                                         226f,
		                                         169f);
		
		// With the banner at y 90 and 171 px tall, the help image starts at 266.
		float onlineSquare_top = partnersLogotype_rect.yMax + 5f;

		Rect onlineBanner_02_rect = new Rect(partnersLogotype_rect.xMin,
		                                     onlineSquare_top,
		                                 228f,
		                                 68f);

		// First button row at 266 + 68 + 10 = 344.
		Rect buttonFirst_rect = new Rect(onlineBanner_02_rect.xMin,
		                                 onlineBanner_02_rect.yMax + 10f,
		                                 onlineBanner_02_rect.width,
		                                 30f);

		Rect buttonSecond_rect = new Rect(buttonFirst_rect.xMin,
		                                  onlineBanner_02_rect.yMax + 10f,
		                                  buttonFirst_rect.width,
		                                  buttonFirst_rect.height);
		
		// In PC mode the third row follows the first directly, at 375. The other branches choose
		// between the second row and the row under the help image.
		Rect buttonThird_rect = new Rect(buttonFirst_rect.xMin,
		                                 links.guiManager.guiMode == GUIMode.PC ? buttonFirst_rect.yMax + 1f : links.settingsManager.isWelrivexVersion ? buttonSecond_rect.yMax + 1f : onlineBanner_02_rect.yMax + 1f,
		                                 buttonFirst_rect.width,
		                                 buttonFirst_rect.height);
		
		Rect buttonFourth_rect = new Rect(buttonFirst_rect.xMin,
		                                  buttonThird_rect.yMax + 1f,
		                                  buttonFirst_rect.width,
		                                  buttonFirst_rect.height);

		Rect buttonFifth_rect = new Rect(buttonFirst_rect.xMin,
		                                 buttonFourth_rect.yMax + 1f,
		                                 buttonFirst_rect.width,
		                                 buttonFirst_rect.height);

		Rect buttonSixth_rect = new Rect(buttonFirst_rect.xMin,
		                                 buttonFifth_rect.yMax + 1f,
		                                 buttonFirst_rect.width,
		                                 buttonFirst_rect.height);

		// When version_full is off, the manual row is skipped, and settings move up into its slot
		// so no gap is left.
		Rect buttonSeventh_rect = new Rect(onlineBanner_02_rect.xMin,
		                                   version_full ? buttonSixth_rect.yMax + 1f : buttonFifth_rect.yMax + 1f,
		                                   onlineBanner_02_rect.width,
		                                   buttonFirst_rect.height);

		Rect buttonEigth_rect = new Rect(buttonFirst_rect.xMin,
		                                 buttonSeventh_rect.yMax + 1f,
		                                 buttonFirst_rect.width,
		                                 buttonFirst_rect.height);

		GUI.DrawTexture(partnersLogotype_rect,
		                Translator.language == Language.Ru ? guitextures.onlineBanner_02_ru : guitextures.onlineBanner_02_en,
		                ScaleMode.ScaleToFit);

		GUI.DrawTexture(onlineBanner_02_rect,
		                Translator.language == Language.Ru ? guitextures.onlineHelp_ru : guitextures.onlineHelp_en,
		                ScaleMode.ScaleToFit);

		#region PC

		// Only the banner click is disabled during the two learntips; the buttons below are drawn
		// after EnableGUI.
		GUIState att = links.guiManager.DisableGUI(links.guiManager.currentLearntip == Learntip.EditRoomSizes ||
		                                           links.guiManager.currentLearntip == Learntip.CreateDesignProject);

		if(GUI.Button(partnersLogotype_rect, string.Empty, GUIStyle.none)) {
			if(Translator.language == Language.Ru) {
				Application.OpenURL("http://www.prinevel.ru");
			} else if(Translator.language == Language.En) {
				Application.OpenURL("http://prinevel.com/terminal/en");
			}
		}

		links.guiManager.EnableGUI(att);

		// The label and style follow the current setting, orange when learntips are on; a click
		// flips it.
		if(GUI.Button(buttonFirst_rect,
		              links.settingsManager.allowLearntips ? Translator.GetString("Выключить подсказки насовсем") : Translator.GetString("Включить подсказки"),
		              links.settingsManager.allowLearntips ? styles.standartOrangeButton_01 : styles.standartBlueButton_01)) {
			if(links.settingsManager.allowLearntips) {
				links.general.DisableLearntips();
			} else {
				links.general.EnableLearntips();
			}
		}

		if(GUI.Button(buttonThird_rect, Translator.GetString("Сохранить проект"), styles.standartBlueButton_01)) {
			links.guiManager.OpenCloseSaveProjectWindow(true);
		}

		if(GUI.Button(buttonFourth_rect, Translator.GetString("Загрузить проект"), styles.standartBlueButton_01)) {
			links.guiManager.OpenCloseLoadProjectWindow(true);
		}
		
		// Opens the editor window, loads into it the selected collection looked up by name and
		// brand among all collections of brandsTemp_01, then closes the application menu window.
		if(GUI.Button(buttonFifth_rect, Translator.GetString("Редактор коллекций"), styles.standartBlueButton_01)) {
			links.guiManager.OpenCloseEditCollectionWindow(true);
			links.collectionEditor.ChangeCollectionForEditCollectionWindow(links.parser.GetCollectionByNameAndBrand(links.parser.selectedCollection.collectionName,
			                                                                                                        links.parser.selectedCollection.brandName,
			                                                                                                        Parser.GetAllCollectionsForBrands(links.parser.brandsTemp_01)));
			links.guiManager.OpenCloseApplicationMenuWindow(false);
		}
		
		// The manual button exists only when version_full is set, matching the row skipped above.
		if(version_full) {
			if(GUI.Button(buttonSixth_rect, Translator.GetString("Открыть справку"), styles.standartBlueButton_01)) {
				OpenReadme();
			}
		}
		
		if(GUI.Button(buttonSeventh_rect, Translator.GetString("Настройки"), styles.standartBlueButton_01)) {
			links.guiManager.OpenCloseApplicationSettingWindow(true);
		}
		
		// The buy link appears only when version_demo is set and opens the page directly with
		// Application.OpenURL, not through the page script.
		if(version_demo) {
			if(GUI.Button(buttonEigth_rect, Translator.GetString("Купить WelleDex"), styles.standartOrangeButton_01)) {
				if(Translator.language == Language.Ru) {
					Application.OpenURL("http://prinevel.ru/buy.html");
				} else if(Translator.language == Language.En) {
					Application.OpenURL("http://prinevel.com/pc/en/");
				}
			}
		}
		
		#endregion

		// Same hover rule as the online panel, evaluated over the partner and warning logotype
		// areas.
		if((showPartnersLogotype &&
			partnersLogotype_rect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y))
			||
			showFreeWarningLogotype &&
		    freeWarningLogotype_rect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y))
			)
			&& GUI.enabled) {
			onCursourHand_banner = true;
		} else {
			onCursourHand_banner = false;
		}
	}

	/// <summary>
	/// Draws the top bar: store label, logotype, separators, then a left-to-right row of navigation
	/// buttons starting at collectionPanel_rect.xMax and an information label. The whole bar is
	/// disabled and faded when the domain is not allowed, or in PC mode when the activator reports
	/// NotActivated.
	/// </summary>
	private void ShowTopPanel() {
		GUIState att = links.guiManager.DisableGUI(!links.parser.isAllowedDomain
		                                           ||
		                                           	(links.guiManager.guiMode == GUIMode.PC && links.activator.activationStatus == ActivationStatus.NotActivated)
		                                          );

		Rect quavirixUnderLogotypeLabel_rect = new Rect(30f,
		                                             3f,
		                                             218f,
		                                             17f);

		// In online mode the logo sits at y 20 to leave room for the store label drawn at y 3 to
		// 20; in PC it starts at 5. isOnlineDemoVersion replaces it with a larger box.
		Rect logotype_rect = new Rect(30f,
		                              links.guiManager.guiMode == GUIMode.Online ? 20f : 5f,
		                              218f,
		                              67f);
		if(links.settingsManager.isOnlineDemoVersion) {
			logotype_rect = new Rect(30f,
			                         5f,
			                         255f,
			                         80f);
		}

		// The horizontal separator at y 87 marks the bottom of the bar, and the fade further down
		// covers exactly the 0 to 87 band.
		Rect underline_rect = new Rect(0f,
		                               87f,
		                               Screen.width,
		                               2f);
		
		// Reads the class field collectionPanel_rect, not the local of the same name in
		// ShowRightPanel_Online.
		Rect sideline_rect = new Rect(collectionPanel_rect.xMax,
		                              22f,
		                              2f,
		                              53f);


		float spaceBetweenButtons = 1f;
		
		// Each button starts 1 px after the previous one's xMax. These rects are class fields, so
		// other code can use them after this call.
		changeRoomButton_rect = new Rect(collectionPanel_rect.xMax + 4f,
		                                 17f,
		                                 125f,
		                                 60f);
		editRoomSizesButton_rect = new Rect(changeRoomButton_rect.xMax + spaceBetweenButtons,
		                                    changeRoomButton_rect.yMin,
		                                    120f,
		                                    changeRoomButton_rect.height);
		// When the room is not a bathroom this rect has zero size, so nothing can be clicked
		// there. With X = collectionPanel_rect.xMax the layout is change X+4..X+129 and sizes
		// X+130..X+250, then budget starts at X+252 instead of X+387.
		placeRoomItemsButton_rect = links.roomCreator.roomMode == RoomMode.Bathroom ?
			new Rect(editRoomSizesButton_rect.xMax + spaceBetweenButtons,
			         changeRoomButton_rect.yMin,
			         135f,
			         changeRoomButton_rect.height)
				:
			new Rect(editRoomSizesButton_rect.xMax + spaceBetweenButtons,
			         changeRoomButton_rect.yMin,
			         0f,
			         0f);
		Rect budgetButton_rect = new Rect(placeRoomItemsButton_rect.xMax + spaceBetweenButtons,
		                                  changeRoomButton_rect.yMin,
		                                  105f,
		                                  changeRoomButton_rect.height);
		// Without a budget button the save button follows the room-items slot instead; in the
		// isQuavirixTerminalVersion edition it has zero width, so the buy button starts right
		// after it.
		Rect saveDesignProject_rect = new Rect((links.settingsManager.allowShowBudget ? budgetButton_rect.xMax : placeRoomItemsButton_rect.xMax) + spaceBetweenButtons,
		                                       changeRoomButton_rect.yMin,
		                                       links.settingsManager.isQuavirixTerminalVersion ? 0f : 125f,
		                                       changeRoomButton_rect.height);
		Rect buyButton_rect = new Rect(saveDesignProject_rect.xMax + spaceBetweenButtons,
		                               changeRoomButton_rect.yMin,
		                               links.settingsManager.isQuavirixVersion ? 160f : 185f,
		                               changeRoomButton_rect.height);

		// Placed after the budget rect even when no budget button is drawn.
		Rect printButton_rect = new Rect(budgetButton_rect.xMax + spaceBetweenButtons,
		                                 changeRoomButton_rect.yMin,
		                                 135f,
		                                 changeRoomButton_rect.height);

		// Zero width except in the isQuavirixTerminalVersion edition, where it is the only edition
		// that draws the close button.
		Rect closeButton_rect = new Rect(buyButton_rect.xMax + spaceBetweenButtons,
		                                 changeRoomButton_rect.yMin,
		                                 links.settingsManager.isQuavirixTerminalVersion ? 145f : 0f,
		                                 changeRoomButton_rect.height);

		Rect pricesArrow_rect = new Rect(buyButton_rect.xMax + spaceBetweenButtons,
		                                 changeRoomButton_rect.yMin,
		                                 117f,
		                                 68f);

		
		// Icons are 63 px wide and start 10 px left of their buttons (15 px for the budget icon).
		// The close icon is right-aligned inside its button.
		Rect changeRoomButton_icon_rect = new Rect(changeRoomButton_rect.xMin - 10f,
		                                           changeRoomButton_rect.yMin,
		                                           63f,
		                                           changeRoomButton_rect.height);
		Rect editRoomSizesButton_icon_rect = new Rect(editRoomSizesButton_rect.xMin - 10f,
		                                              editRoomSizesButton_rect.yMin,
		                                              changeRoomButton_icon_rect.width,
		                                              changeRoomButton_icon_rect.height);
		Rect placeRoomItemsButton_icon_rect = links.roomCreator.roomMode == RoomMode.Bathroom ?
			new Rect(placeRoomItemsButton_rect.xMin - 10f,
			         placeRoomItemsButton_rect.yMin,
			         changeRoomButton_icon_rect.width,
			         changeRoomButton_icon_rect.height)
				:
			new Rect(placeRoomItemsButton_rect.xMin - 10f,
			         placeRoomItemsButton_rect.yMin,
			         0f,
			         0f);
		Rect budgetButton_icon_rect = new Rect(budgetButton_rect.xMin - 15f,
		                                       budgetButton_rect.yMin,
		                                       changeRoomButton_icon_rect.width,
		                                       changeRoomButton_icon_rect.height);
		Rect saveDesignProject_icon_rect = new Rect(saveDesignProject_rect.xMin - 10f,
		                                            saveDesignProject_rect.yMin,
		                                            changeRoomButton_icon_rect.width,
		                                            changeRoomButton_icon_rect.height);
		Rect closeButton_icon_rect = new Rect(closeButton_rect.xMax - changeRoomButton_icon_rect.width,
		                                      closeButton_rect.yMin,
		                                      changeRoomButton_icon_rect.width,
		                                      changeRoomButton_icon_rect.height);
		// Stays an empty rect in any mode other than PC and Online, so the label then has no area.
		Rect topPanelLabel_rect = new Rect();

		if(links.guiManager.guiMode == GUIMode.PC) {
			topPanelLabel_rect = new Rect(5f,
			                              2f,
			                              collectionPanel_rect.xMax - 10f,
			                              15f);
		} else if(links.guiManager.guiMode == GUIMode.Online) {
			float topPanelLabel_width = 270f;
			// Right-aligned to the buy button's right edge, so it ends with the button row.
			topPanelLabel_rect = new Rect(buyButton_rect.xMax - topPanelLabel_width,
			                              2f,
			                              topPanelLabel_width,
			                              15f);
		}

		#region ONLINE_AND_PC

		if(links.guiManager.guiMode == GUIMode.Online) {
			if(!links.settingsManager.isOnlineDemoVersion) {
				GUI.Label(quavirixUnderLogotypeLabel_rect, Translator.GetString("Использует технологию prinevel.ru"), styles.label_01);
			}
		}

		//LOGOTYPE
		if(links.guiManager.guiMode == GUIMode.PC || links.settingsManager.isbelletroVersion || links.parser.logoFounded) {
			if(GUI.Button(logotype_rect,
			              links.guiManager.guiMode == GUIMode.Online ?
			              	(Translator.language == Language.Ru ?
			                	guitextures.ourstoreLogo_ru
			                		:
			               	 	guitextures.ourstoreLogo_en)
			              		:
			                ((Translator.language == Language.Ru ?
			                	guitextures.prinevelLogo_ru
			               		:
			                  	guitextures.prinevelLogo_en)), GUIStyle.none)) {

				if(links.guiManager.guiMode == GUIMode.Online) {

					// Built from the store domain; the terminal edition appends "t/", and the demo
					// edition replaces the whole URL.
					string url = links.settingsManager.storeDomain;

					if(links.settingsManager.isQuavirixTerminalVersion) {
						url += "t/";
					}

					if(links.settingsManager.isOnlineDemoVersion) {
						url = "http://prinevel.com/site/en";
					}

					Application.ExternalCall("OpenURL",
					                         url,
					                         string.Empty,
					                         Translator.GetString("Перейти на сайт ") + url + "?",
					                         Translator.GetString("Перейти"));
				} else if(links.guiManager.guiMode == GUIMode.PC) {
					if(Translator.language == Language.Ru) {
						Application.OpenURL("http://prinevel.com/pc");
					} else if(Translator.language == Language.En) {
						Application.OpenURL("http://prinevel.com/pc/en");
					}
				}
			}
		}
		//END LOGOTYPE

		//LINES
		GUI.Box(underline_rect, string.Empty, styles.horizontalSeparator);
		GUI.Box(sideline_rect, string.Empty, styles.verticalSeparator);
		//END LINES
		//END ONLINE_AND_PC

		//NAVIGATION
		if(GUI.Button(changeRoomButton_rect,
		              Translator.GetString("Планировка"),

		              links.general.currentState == PrinevelState.ChangeRoom ?
		              styles.navigationButtonCurrentStep :
		              styles.navigationButton)) {
			// Bathrooms open the room-choice window; other rooms open the sizes window at the
			// wall-drawing step.
			if(links.roomCreator.roomMode == RoomMode.Bathroom) {
				links.guiManager.OpenCloseChangeRoomWindow(true);
			} else {
				links.guiManager.OpenCloseRoomSizesWindow(true);
				links.roomCreator.SetKitchenCreateStep(KitchenCreateStep.DrawWalls);
			}
		}
		if(GUI.Button(editRoomSizesButton_rect,
		              Translator.GetString("Размеры"),
		              links.general.currentState == PrinevelState.EditRoomSizes ?
		              styles.navigationButtonCurrentStep :
		              styles.navigationButton)) {
			// Both room kinds open the sizes window; non-bathrooms also switch to the wall-tuning
			// step.
			if(links.roomCreator.roomMode == RoomMode.Bathroom) {
				links.guiManager.OpenCloseRoomSizesWindow(true);
			} else {
				links.guiManager.OpenCloseRoomSizesWindow(true);
				links.roomCreator.SetKitchenCreateStep(KitchenCreateStep.TuneWalls);
			}
		}
		// Drawn in every mode, but outside bathrooms its zero-size rect makes it invisible and
		// unclickable.
		if(GUI.Button(placeRoomItemsButton_rect,
		              " " + Translator.GetString("Сантехника"),
		              links.general.currentState == PrinevelState.PlaceRoomItems ?
		              styles.navigationButtonCurrentStep :
		              styles.navigationButton)) {
			links.guiManager.OpenCloseRoomItemsWindow(true);
		}
		if(links.settingsManager.allowShowBudget) {
			if(GUI.Button(budgetButton_rect,
			              "  " + Translator.GetString("Смета"),
			              styles.navigationButton)) {
				links.guiManager.OpenCloseBudgetWindow(true);
			}
			
			// The budget icon is drawn only together with its button.
			GUI.Box(budgetButton_icon_rect, guitextures.navigationIcons[3], GUIStyle.none);
		}
		// Icons are drawn after the buttons, so they appear on top of them.
		GUI.Box(changeRoomButton_icon_rect, guitextures.navigationIcons[0], GUIStyle.none);
		GUI.Box(editRoomSizesButton_icon_rect, guitextures.navigationIcons[1], GUIStyle.none);
		GUI.Box(placeRoomItemsButton_icon_rect, guitextures.navigationIcons[2], GUIStyle.none);

		// The price arrow needs more than 1250 px of width to fit next to the buy button.
		if(links.settingsManager.isWelrivexVersion && Screen.width > 1250) {
			GUI.DrawTexture(pricesArrow_rect, guitextures.pricesArrow, ScaleMode.ScaleToFit);
		}

		if(links.guiManager.guiMode == GUIMode.Online) {
			string saveButtonText = string.Empty;

			// Torriza and Privanix label the save button as save-and-print; the buy label below
			// depends on the store edition in the order shown.
			if(links.settingsManager.isTorrizaVersion || links.settingsManager.isPrivanixVersion) {
				saveButtonText = Translator.GetString("Сохранить и распечатать");
			} else {
				saveButtonText = Translator.GetString("Сохранить");
			}

			string buyButtonText = string.Empty;

			if(links.settingsManager.isWelrivexVersion) {
				buyButtonText = Translator.GetString("Купить эту плитку по специальной цене");
			} else if(links.settingsManager.isTorrizaVersion) {
				buyButtonText = Translator.GetString("Отправить заказ");
			} else if(links.settingsManager.isQuavirixVersion) {
				buyButtonText = Translator.GetString("Добавить в корзину");
			} else {
				buyButtonText = Translator.GetString("Отправить дизайн-проект на e-mail и заказать доставку");
			}

			// Short-circuit: the terminal edition neither draws the save button nor handles a
			// click on it.
			if(!links.settingsManager.isQuavirixTerminalVersion &&
			   GUI.Button(saveDesignProject_rect,
			              saveButtonText,
			              styles.navigationButton)) {
				// allowFastSaveFullProject picks the fast full-project save window over the
				// design-project window.
				if(links.settingsManager.allowFastSaveFullProject) {
					links.guiManager.OpenCloseFastSaveFullProjectWindow(true);
				} else {
					links.guiManager.OpenCloseSaveDesignProjectWindow(true);
				}
			}

			if(GUI.Button(buyButton_rect,
			              buyButtonText,
			              styles.buyButton)) {
				// The flag is set before the budget window opens, so that window knows it was
				// reached through the buy button and not the budget button.
				links.guiManager.onBuyProcess = true;
				links.guiManager.OpenCloseBudgetWindow(true);
			}

			if(links.settingsManager.isQuavirixTerminalVersion) {
				if(GUI.Button(closeButton_rect,
				              Translator.GetString("Закрыть\nWelleDex"),
				              styles.navigationButton)) {
					// Asks the hosting page to run its ClosePrinevel function; the call carries no
					// arguments.
					Application.ExternalCall("ClosePrinevel");
				}

				GUI.Box(closeButton_icon_rect, guitextures.navigationIcons[5], GUIStyle.none);
			}

			GUI.Box(saveDesignProject_icon_rect, guitextures.navigationIcons[4], GUIStyle.none);

		} else if(GUI.Button(printButton_rect,
		                        Translator.GetString("Распечатать\nдизайн-проект"),
		                        styles.buyButton)) {
			// The Mobile and Terminal modes print and send it from their own dialog.
			if(links.guiManager.guiMode == GUIMode.PC) {
				links.guiManager.OpenCloseAskPrintWindow(true);
			} else {
				links.guiManager.OpenCloseSendDesignProjectWindow(true);
			}
		}
			
		//END NAVIGATION
		//END ONLINE_AND_PC
		#endregion

		//ADDITIONAL_INFO
		string additionalInfo = Translator.GetString("Версия ") + links.general.currentVersion + " "
			+ links.parser.versionOptions;
		if(links.settingsManager.isQuavirixVersion) {
			if(links.settingsManager.quavirixStore != string.Empty) {
				additionalInfo += " склад: " + links.settingsManager.quavirixStore;
			} else {
				additionalInfo += " неизвестный склад";
			}
		}
		GUI.Label(topPanelLabel_rect, additionalInfo, styles.label_11);
		//END ADDITIONAL_INFO

		if(!GUI.enabled) {
			// GUI.enabled is false here only while DisableGUI has turned it off, so the fade
			// covers the whole 87 px bar exactly when it is inactive.
			links.guiManager.FadeGUI(new Rect(0f,
			                                  0f,
			                                  Screen.width,
			                                  87f));
		}

		// Restores the state saved at the top of the method; every return path must pass through
		// here.
		links.guiManager.EnableGUI(att);

		// Evaluated after EnableGUI, so GUI.enabled here is the restored state from before this
		// method's own disabling.
		if(logotype_rect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)) && GUI.enabled) {
			onCursourHand_logo = true;
		} else {
			onCursourHand_logo = false;
		}
	}
}
