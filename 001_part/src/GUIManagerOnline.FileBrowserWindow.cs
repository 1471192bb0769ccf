/*
 * Draws the file browser window with Unity's immediate-mode GUI, rebuilding every rect on each
 * call, so it must run from an OnGUI pass. ShowFileBrowserWindow lays out a centered window from
 * design sizes scaled by ratio: a title, a breadcrumb path, a drive button, a scrolling folder
 * list and, in TilesImages mode, a grid of image thumbnails. Clicks go to the FileBrowser_*
 * handlers, and scroll positions are kept on links.guiManager as fractions of the scrollable
 * height. ShowFileBrowserWindow_Old draws a fixed-pixel layout whose left list shows computers,
 * drives or folders depending on the onChangeComputer and onChangeDrive flags. Both methods skip
 * drawing their lists while onChangeDirectory_fileBrowser is set and clear that flag afterwards.
 */
using UnityEngine; 
using System; 
using System.IO; 
using System.Linq;
using TouchScript.Gestures;

public partial class GUIManagerOnline : MonoBehaviour
{
	/// <summary>
	/// Layout is computed first and drawing follows inside one window group, because the click
	/// handlers and scroll arrows need the rects and scroll offsets of this same pass.
	/// </summary>
	private void ShowFileBrowserWindow()
	{
		// isOpenFile is true only in TilesImages mode. It decides whether the image grid and its
		// scroll arrows are drawn and how wide the folder column is.
		bool isOpenFile = false;

		if (links.fileBrowser.fileBrowserMode == FileBrowserMode.TilesImages)
		{
			isOpenFile = true;
		}
		else
		{
			isOpenFile = false;
		}
		
		//	label
		
		string labelText = string.Empty;

		// The prompt is picked per mode and orientation. In TilesImages mode the vertical text
		// only adds a line break, and modes not listed here leave the label empty.
		if (links.fileBrowser.fileBrowserMode == FileBrowserMode.TilesImages)
		{
			if (links.guiManager.orientation == Orientation.Horizontal)
			{
				labelText = Translator.GetString("Выберите папку, из которой вы бы хотели загрузить изображение\nдля создания текстуры плитки");
			}
			else
			{
				labelText = Translator.GetString("Выберите папку,\nиз которой вы бы хотели загрузить изображение\nдля создания текстуры плитки");
			}
		}
		else if (links.fileBrowser.fileBrowserMode == FileBrowserMode.SaveDirectory)
		{
			if (links.guiManager.orientation == Orientation.Horizontal)
			{
				labelText = Translator.GetString("Выберите папку с сохранениями");
			}
			else
			{
				labelText = Translator.GetString("Выберите папку с сохранениями");
			}
		}
		else if (links.fileBrowser.fileBrowserMode == FileBrowserMode.LoadDirectory)
		{
			if (links.guiManager.orientation == Orientation.Horizontal)
			{
				labelText = Translator.GetString("Выберите папку с сохранениями");
			}
			else
			{
				labelText = Translator.GetString("Выберите папку с сохранениями");
			}
		}
		else if (links.fileBrowser.fileBrowserMode == FileBrowserMode.PrintDirectory)
		{
			if (links.guiManager.orientation == Orientation.Horizontal)
			{
				labelText = Translator.GetString("Выберите папку с распечатками");
			}
			else
			{
				labelText = Translator.GetString("Выберите папку с распечатками");
			}
		}
		
		// The window takes the general maximum size and is centered. For example, Screen.width
		// 1920 and windowWidth 1600 give x = 960 - 800 = 160.
		float windowWidth = links.guiManagerGeneral.windows_maxWidth;
		float windowHeight = links.guiManagerGeneral.windows_maxHeight;

		Rect fileBrowser_rect = new Rect(Screen.width / 2f - windowWidth / 2f, Screen.height / 2f - windowHeight / 2f, windowWidth, windowHeight);
		
		// Every size is a design value times ratio, so the layout scales with resolution.
		// fileBrowser_image_height (212) is the side of each square thumbnail, while
		// fileBrowser_image_width (60) is used as the height of a folder row.
		float fileBrowser_image_width = 60f * links.guiManager.ratio;
		float fileBrowser_image_height = 212f * links.guiManager.ratio;
		float fileBrowser_label_height = 50f * links.guiManager.ratio;
		
		float fileBrowser_image_and_label_height = fileBrowser_image_height + fileBrowser_label_height;
		
		float fileBrowser_beetween_image_and_image = 45f * links.guiManager.ratio;
		
		// The title area is taller in vertical orientation (240 instead of 160 design units) so
		// the three-line prompt fits.
		float labelArea_height = links.guiManager.orientation == Orientation.Horizontal ? 160f * links.guiManager.ratio : 240f * links.guiManager.ratio;

		float currentFolderArea_offsetHorizontal = 60f * links.guiManager.ratio;
		float currentFolderArea_height = 85f * links.guiManager.ratio;

		float currentFolderArea_offsetVertical = 12f * links.guiManager.ratio;

		Rect label_rect = new Rect(0f, 0f, windowWidth, labelArea_height);
		// The breadcrumb strip sits 40 units below the title and is inset by the horizontal offset
		// on both sides.
		Rect currentFolder_rect = new Rect(currentFolderArea_offsetHorizontal, label_rect.yMax + 40f * links.guiManager.ratio, windowWidth - currentFolderArea_offsetHorizontal * 2f, 60f * links.guiManager.ratio);

		// The done button is anchored to the bottom-right corner, inset by
		// currentFolderArea_offsetHorizontal from both the right and bottom edges.
		Rect doneButton_rect = new Rect(windowWidth - links.guiManagerGeneral.standartButton_width_01 - (currentFolderArea_offsetHorizontal), windowHeight - links.guiManagerGeneral.standartButton_height_01 - currentFolderArea_offsetHorizontal, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);

		float folderButtons_width = 0f;

		// In TilesImages mode the folder column gets a fixed width (710 units horizontal, 400
		// vertical) and the images take the rest. Otherwise the folders span the whole inner width
		// and the image column is not drawn.
		if (isOpenFile)
		{
			if (links.guiManager.orientation == Orientation.Horizontal)
			{
				folderButtons_width = 710f * links.guiManager.ratio;
			}
			else
			{
				folderButtons_width = 400f * links.guiManager.ratio;
			}
		}
		else
		{
			folderButtons_width = windowWidth - currentFolderArea_offsetHorizontal * 2f;
		}
		
		// Each list is framed by an up arrow just below the breadcrumbs and a down arrow just
		// above the done button. The list area fills the space between them.
		Rect directoriesShowUpButton_rect = new Rect(currentFolderArea_offsetHorizontal, currentFolder_rect.yMax + 20f * links.guiManager.ratio, folderButtons_width, currentFolderArea_height);
		Rect directoriesShowDownButton_rect = new Rect(directoriesShowUpButton_rect.xMin, doneButton_rect.yMin - currentFolderArea_height - links.guiManagerGeneral.standartOffset_02, directoriesShowUpButton_rect.width, currentFolderArea_height);
		
		Rect filesShowUpButton_rect = new Rect(directoriesShowDownButton_rect.xMax + currentFolderArea_offsetHorizontal, currentFolder_rect.yMax + 20f * links.guiManager.ratio, windowWidth - directoriesShowDownButton_rect.xMax - currentFolderArea_offsetHorizontal * 2f, currentFolderArea_height);
		Rect filesShowDownButton_rect = new Rect(filesShowUpButton_rect.xMin, doneButton_rect.yMin - currentFolderArea_height - links.guiManagerGeneral.standartOffset_02, filesShowUpButton_rect.width, currentFolderArea_height);
		
		// The drive button sits directly below the folder down arrow and has the same size.
		Rect chooseDriveButton_rect = new Rect(directoriesShowDownButton_rect.xMin, directoriesShowDownButton_rect.yMax + links.guiManagerGeneral.standartOffset_02, directoriesShowDownButton_rect.width, directoriesShowDownButton_rect.height);

		// filesTopLine_yEnd is used as the height of both list areas. It runs from
		// filesTopLine_yStart to one standard offset above the down arrows.
		float filesTopLine_yStart = filesShowUpButton_rect.yMax + links.guiManagerGeneral.standartOffset_02;
		float filesTopLine_yEnd = filesShowDownButton_rect.yMin - filesTopLine_yStart - links.guiManagerGeneral.standartOffset_02;
		
		float directoriesArea_width = directoriesShowDownButton_rect.width;
		float filesArea_width = filesShowUpButton_rect.width;
		
		// Columns that fit = floor(width / (thumb + gap)), and rows that fit use thumb plus label.
		// With width 900, thumb 212, label 50 and gap 45, that gives floor(900/257) = 3 columns.
		// Ten files then need ceil(10/3) = 4 rows.
		int filesArea_itemsCountCanShowHorizontal = Mathf.FloorToInt(filesArea_width / (fileBrowser_image_height + fileBrowser_beetween_image_and_image));
		int filesArea_itemsCountCanShowVertical = Mathf.FloorToInt(filesTopLine_yEnd / (fileBrowser_image_and_label_height + fileBrowser_beetween_image_and_image));
		int filesArea_itemsCountVertical = Mathf.CeilToInt((float)links.fileBrowser.files_fileBrowser_mobile.Length / (float)filesArea_itemsCountCanShowHorizontal);

		bool filesArea_required_Vertical = filesArea_itemsCountVertical > filesArea_itemsCountCanShowVertical;
		float filesArea_scroll_value = 0f;

		// The scrollable height is the top padding plus all rows and the gaps between them, minus
		// the visible height. For example, 12 + 4×262 + 3×45 − 900 = 295. A stored fraction of 0.5
		// then gives an offset of 147.5 px. Only the offset is clamped, not the stored fraction.
		if (filesArea_required_Vertical)
		{
			float filesArea_scroll_height = currentFolderArea_offsetVertical + fileBrowser_image_and_label_height * filesArea_itemsCountVertical + fileBrowser_beetween_image_and_image * (filesArea_itemsCountVertical - 1) - filesTopLine_yEnd;
			links.guiManager.fileBrowser_files_scrollHeight = filesArea_scroll_height;

			filesArea_scroll_value = Mathf.Clamp(filesArea_scroll_height * links.guiManager.fileBrowser_files_scrollValue, 0f, filesArea_scroll_height);
		}
		
		int directoriesArea_itemsCount = links.fileBrowser.folders_fileBrowser_mobile.Length;

		// Folder rows use the same scheme: each row is fileBrowser_image_width high, with
		// standartOffset_03 between rows.
		int directoriesArea_itemsCanCount = Mathf.FloorToInt(filesTopLine_yEnd / (fileBrowser_image_width + links.guiManagerGeneral.standartOffset_03));

		bool directoriesArea_required_Vertical = directoriesArea_itemsCount > directoriesArea_itemsCanCount;
		float directoriesArea_scroll_value = 0;

		if (directoriesArea_required_Vertical)
		{
			// This height is stored on guiManager so the arrow buttons below can turn a pixel
			// speed into a change of the fraction.
			float directoriesArea_scroll_height = fileBrowser_image_width * directoriesArea_itemsCount + links.guiManagerGeneral.standartOffset_03 * (directoriesArea_itemsCount - 1) - filesTopLine_yEnd;
			links.guiManager.fileBrowser_directories_scrollHeight = directoriesArea_scroll_height;

			directoriesArea_scroll_value = Mathf.Clamp(directoriesArea_scroll_height * links.guiManager.fileBrowser_directories_scrollValue, 0f, directoriesArea_scroll_height);
		}

		//	Папки
		Rect directoriesArea_rect = new Rect(currentFolderArea_offsetHorizontal, filesTopLine_yStart, directoriesArea_width, filesTopLine_yEnd);
		
		//	Файлы
		Rect filesArea_rect = new Rect(directoriesArea_rect.xMax + currentFolderArea_offsetHorizontal, filesTopLine_yStart, filesArea_width, filesTopLine_yEnd);
		
		// These are the group-relative list areas shifted by the window position, which gives
		// screen coordinates. They are kept in fields for use outside this method.
		fileBrowser_directoriesArea_rect_world = new Rect(fileBrowser_rect.xMin + directoriesArea_rect.xMin, fileBrowser_rect.yMin + directoriesArea_rect.yMin, directoriesArea_rect.width, directoriesArea_rect.height);
		fileBrowser_filesArea_rect_world = new Rect(fileBrowser_rect.xMin + filesArea_rect.xMin, fileBrowser_rect.yMin + filesArea_rect.yMin, filesArea_rect.width, filesArea_rect.height);

		var directoriesArea_rects = new System.Collections.Generic.List<Rect>();
		for (int i = 0; i < directoriesArea_itemsCount; i++)
		{
			// Each row moves down by its index and up by the scroll offset. Rows that fall outside
			// the folder group are clipped by that group.
			directoriesArea_rects.Add(new Rect(0f, fileBrowser_image_width * i + links.guiManagerGeneral.standartOffset_03 * i - directoriesArea_scroll_value, directoriesArea_rect.width, fileBrowser_image_width));
		}
		
		System.Collections.Generic.List<Rect> filesArea_rects = new System.Collections.Generic.List<Rect>();
		System.Collections.Generic.List<Rect> filesText_rects = new System.Collections.Generic.List<Rect>();

		// The first tile starts at the padding and already carries the scroll offset. Each next
		// tile goes right of the previous one, unless its index is a multiple of the column count.
		// Then it wraps back to the padding, below the previous tile plus its label and the gap.
		// With 3 columns, index 3 starts row two.
		for (int i = 0; i < links.fileBrowser.files_fileBrowser_mobile.Length; i++)
		{
			Rect prevRect = filesArea_rects.Count == 0 ? new Rect() : filesArea_rects[filesArea_rects.Count - 1];
			Rect currentRect = new Rect();

			if (i == 0)
			{
				currentRect = new Rect(currentFolderArea_offsetVertical, currentFolderArea_offsetVertical - filesArea_scroll_value, fileBrowser_image_height, fileBrowser_image_height);
			}
			else if (i % filesArea_itemsCountCanShowHorizontal != 0)
			{
				currentRect = new Rect(prevRect.xMax + fileBrowser_beetween_image_and_image, prevRect.yMin, fileBrowser_image_height, fileBrowser_image_height);
			}
			else
			{
				currentRect = new Rect(currentFolderArea_offsetVertical, prevRect.yMax + fileBrowser_label_height + fileBrowser_beetween_image_and_image, fileBrowser_image_height, fileBrowser_image_height);
			}
			
			filesArea_rects.Add(currentRect);
			// Each file name gets a strip of label height directly under its thumbnail.
			filesText_rects.Add(new Rect(currentRect.xMin, currentRect.yMax, currentRect.width, fileBrowser_label_height));
		}

		// DisableGUI gets true while the resource dialog, crop window, or computer or drive
		// chooser is open. The state it returns is handed back to EnableGUI once the window group
		// is closed.
		GUIState guiStateComplex = links.guiManager.DisableGUI(links.guiManager.onShowResourceUnavailableWindow || links.guiManager.onShowCropImageWindow || links.fileBrowser.onChangeComputer || links.fileBrowser.onChangeDrive, links.guiManager.fadeColor_02);

		GUI.BeginGroup(fileBrowser_rect, string.Empty, styles.window);
		{
			// While an arrow reports a press, the fraction moves by scrollSpeed / scrollHeight ×
			// deltaTime, which is scrollSpeed pixels per second. For example, speed 600 over a
			// height of 1200 gives 0.5 per second. Down raises the fraction, and nothing changes
			// unless the list overflows.
			if (links.guiManagerGeneral.ShowButton(directoriesShowDownButton_rect, guitextures.scrollArrow_down, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, new Rect(directoriesShowDownButton_rect.width / 2f - 400f * links.guiManager.ratio / 2f, directoriesShowDownButton_rect.height / 2f - 48f * links.guiManager.ratio / 2f, 400f * links.guiManager.ratio, 48f * links.guiManager.ratio), new Rect(), true))
			{
				if (directoriesArea_required_Vertical) links.guiManager.fileBrowser_directories_scrollValue += links.guiManagerGeneral.scrollSpeed / links.guiManager.fileBrowser_directories_scrollHeight * Time.deltaTime;
			}

			if (links.guiManagerGeneral.ShowButton(directoriesShowUpButton_rect, guitextures.scrollArrow_up, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, new Rect(directoriesShowUpButton_rect.width / 2f - 400f * links.guiManager.ratio / 2f, directoriesShowUpButton_rect.height / 2f - 48f * links.guiManager.ratio / 2f, 400f * links.guiManager.ratio, 48f * links.guiManager.ratio), new Rect(), true))
			{
				if (directoriesArea_required_Vertical) links.guiManager.fileBrowser_directories_scrollValue -= links.guiManagerGeneral.scrollSpeed / links.guiManager.fileBrowser_directories_scrollHeight * Time.deltaTime;
			}

			// The image arrows exist only in TilesImages mode. They follow the same rule, using
			// the files scroll height.
			if (isOpenFile)
			{
				if (links.guiManagerGeneral.ShowButton(filesShowDownButton_rect, guitextures.scrollArrow_down, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, new Rect(filesShowDownButton_rect.width / 2f - 400f * links.guiManager.ratio / 2f, filesShowDownButton_rect.height / 2f - 48f * links.guiManager.ratio / 2f, 400f * links.guiManager.ratio, 48f * links.guiManager.ratio), new Rect(), true))
				{
					if (filesArea_required_Vertical) links.guiManager.fileBrowser_files_scrollValue += links.guiManagerGeneral.scrollSpeed / links.guiManager.fileBrowser_files_scrollHeight * Time.deltaTime;
				}

				if (links.guiManagerGeneral.ShowButton(filesShowUpButton_rect, guitextures.scrollArrow_up, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, new Rect(filesShowUpButton_rect.width / 2f - 400f * links.guiManager.ratio / 2f, filesShowUpButton_rect.height / 2f - 48f * links.guiManager.ratio / 2f, 400f * links.guiManager.ratio, 48f * links.guiManager.ratio), new Rect(), true))
				{
					if (filesArea_required_Vertical) links.guiManager.fileBrowser_files_scrollValue -= links.guiManagerGeneral.scrollSpeed / links.guiManager.fileBrowser_files_scrollHeight * Time.deltaTime;
				}
			}

			// The title background is drawn under the prompt, which is centered in the whole title
			// strip.
			GUI.DrawTexture(label_rect, guitextures.window_title_background);
			links.guiManagerGeneral.ShowLabel(label_rect, labelText, "434343", 50, TextAnchor.MiddleCenter);

			GUI.BeginGroup(currentFolder_rect);
			{
				// The root ("/" or "C:\") is the first crumb; below it both separator kinds are
				// accepted, and empty pieces from doubled separators are dropped. "C:\Work\Tiles"
				// gives three crumbs.
				string root = Path.GetPathRoot(links.fileBrowser.currentDirectory_fileBrowser_mobile);
				string[] directories = new[] { root }.Concat(links.fileBrowser.currentDirectory_fileBrowser_mobile.Substring(root.Length).Split(new char[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar }, System.StringSplitOptions.RemoveEmptyEntries)).ToArray();
				var directories_rects = new System.Collections.Generic.List<Rect>();

				// Each separator slot is the measured width of " > " plus 3 px of padding.
				const float skobaOffset = 3f;

				float skoba_width = styles.label_ul_48.CalcSize(new GUIContent(" > ")).x + skobaOffset;

				// Crumbs are laid out from the current folder leftwards. The last one is
				// right-aligned, leaving room for one separator, and each earlier crumb ends where
				// the previous rect begins minus a separator. Long paths therefore run off the
				// left edge and are clipped by the group.
				for (int i = directories.Length - 1; i >= 0; i--)
				{
					float textSize = styles.label_ul_48.CalcSize(new GUIContent(directories[i])).x;

					Rect rect = i == directories.Length - 1 ? new Rect(currentFolder_rect.width - textSize - skoba_width, 0, textSize, currentFolder_rect.height) : new Rect(directories_rects[directories_rects.Count - 1].xMin - textSize - skoba_width, 0, textSize, currentFolder_rect.height);

					directories_rects.Add(rect);

					// The current folder is shown in gray and its ancestors in blue. Clicking a
					// crumb passes its index and the whole crumb array to
					// FileBrowser_ParentItem_Click.
					if (GUI.Button(rect, "<color=#" + (i == directories.Length - 1 ? "919191" : "2a80b9") + ">" + directories[i] + "</color>", styles.label_ul_48))
					{
						FileBrowser_ParentItem_Click(i, directories);
					}

					// A separator follows every crumb except the current folder.
					if (i < directories.Length - 1)
					{
						GUI.Label(new Rect(rect.xMax, rect.yMin, skoba_width, rect.height), "<color=#2a80b9> > </color>", styles.label_ul_48);
					}
				}

			}
			GUI.EndGroup();

			// The button sets onChangeDrive and refreshes the drive list for the current computer.
			// The chooser itself is drawn after this window, at the end of the method.
			if (links.guiManagerGeneral.ShowButton(chooseDriveButton_rect, Translator.GetString("Выбрать диск"), styles.standartButton_01, "ffffff", 36, TextAnchor.MiddleCenter))
			{
				links.fileBrowser.onChangeDrive = true;
				links.fileBrowser.drives_fileBrowser = links.fileBrowser.GetListDrives(links.fileBrowser.currentComputer_fileBrowser);
			}
			
			//	Папки
			
			GUI.BeginGroup(directoriesArea_rect);
			{
				// When this flag is set the folder rows are skipped for this pass. The flag is
				// cleared below, after both lists.
				if (!links.fileBrowser.onChangeDirectory_fileBrowser)
				{
					for (int i = 0; i < directoriesArea_rects.Count; i++)
					{
						// Even-indexed rows get the title background as a stripe, so rows 0, 2, 4
						// and so on are shaded.
						bool isZebra = (i % 2f) == 0f;

						if (isZebra) GUI.DrawTexture(directoriesArea_rects[i], guitextures.window_title_background);

						// Each row shows only the last path segment of the folder, through
						// DirectoryInfo.Name, with the text inset 30 units.
						if (links.guiManagerGeneral.ShowButton(directoriesArea_rects[i], null, new DirectoryInfo(links.fileBrowser.folders_fileBrowser_mobile[i]).Name, null, "434343", 48, TextAnchor.MiddleLeft, new Rect(), new Rect(30f * links.guiManager.ratio, 0f, directoriesArea_rects[i].width - 30f * links.guiManager.ratio, directoriesArea_rects[i].height), false))
						{
							// If the handler replaces the folder array, the rect count taken
							// earlier no longer matches it, so the loop stops after the click.
							FileBrowser_DirectoryItem_Click(i);
							break; //	иначе будет баг с уровнем
						}
					}
				}
			}
			GUI.EndGroup();

			if (isOpenFile)
			{
				//	Картинки

				GUI.BeginGroup(filesArea_rect);
				{
					if (!links.fileBrowser.onChangeDirectory_fileBrowser)
					{
						for (int i = 0; i < filesArea_rects.Count; i++)
						{
							// Files and textures are read in parallel by the same index, so
							// fileTextures_imageBrowser must be at least as long as the file list.
							// A missing texture falls back to the default tile texture.
							string file = links.fileBrowser.files_fileBrowser_mobile[i];
							Texture2D tileTexture = links.fileBrowser.fileTextures_imageBrowser[i];

							// A 45-unit edit button sits in the top-right corner of each
							// thumbnail.
							Rect button_rect = new Rect(filesArea_rects[i].xMax - 45f * links.guiManager.ratio, filesArea_rects[i].yMin, 45f * links.guiManager.ratio, 45f * links.guiManager.ratio);

							GUI.DrawTexture(filesArea_rects[i], tileTexture != null ? tileTexture : links.parser.tileTextureDefault, ScaleMode.ScaleToFit);

							// Selected files get an orange outline on all four sides ("lrtb"),
							// with a thickness equal to the 12-unit padding.
							if (links.fileBrowser.selectedFiles_fileBrowser_mobile.Contains(file))
							{
								links.guiManager.DrawOutline(filesArea_rects[i], currentFolderArea_offsetVertical, guitextures.underline_orange, "lrtb");
							}

							if (links.guiManagerGeneral.ShowButton(button_rect, guitextures.editCollection_editIcon, styles.standartButton_01))
							{
								// Editing opens the crop window with the texture loaded from the
								// file path. It also records the tile index on collectionEditor so
								// the cropped result can be matched to this file.
								links.guiManager.OpenCloseCropImageWindow(true, links.fileBrowser.GetTextureByUri(links.fileBrowser.files_fileBrowser_mobile[i]));
								links.collectionEditor.onCropFileImage = true;
								links.collectionEditor.indexCroppedFileImage = i;
							}

							// A tile click counts only if more than 0.1 s of real time has passed
							// since lastTimeSelectImage.
							if (links.guiManagerGeneral.ShowButton(filesArea_rects[i]) && Time.realtimeSinceStartup - links.fileBrowser.lastTimeSelectImage > 0.1f)
							{
								FileBrowser_FileItem_Click(i);
								break; //	иначе будет баг с уровнем
							}
						}

						// Names are drawn in their own loop after the tiles, so every name still
						// appears when the tile loop stopped early on a click.
						for (int i = 0; i < filesText_rects.Count; i++)
						{
							links.guiManagerGeneral.ShowLabel(filesText_rects[i], Path.GetFileName(links.fileBrowser.files_fileBrowser_mobile[i]), "434343", 30, TextAnchor.MiddleCenter);
						}
					}
				}
				GUI.EndGroup();
			}

			// The flag is cleared on every call, so a navigation hides the lists for just one
			// OnGUI call.
			links.fileBrowser.onChangeDirectory_fileBrowser = false;

			//	кнопка подтверждения выбора

			if (links.guiManagerGeneral.ShowButton(doneButton_rect, Translator.GetString("Сохранить и закрыть"), styles.standartButton_04, "ffffff", 44, TextAnchor.MiddleCenter))
			{
				FileBrowser_DoneButton_Click();
			}
		}
		GUI.EndGroup();

		links.guiManager.EnableGUI(guiStateComplex);

		// The resource dialog and the drive or computer chooser are drawn after EnableGUI, so they
		// stay usable on top of the disabled window.
		if (links.guiManager.onShowResourceUnavailableWindow)
		{
			links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.ResourceUnavailable);
		}

		if (links.fileBrowser.onChangeDrive) ShowFileBrowserWindow_ChandeDriveOrComputer();
		if (links.fileBrowser.onChangeComputer) ShowFileBrowserWindow_ChandeDriveOrComputer();
	}

	//	old

	private void ShowFileBrowserWindow_Old()
	{
		bool isOpenFile = false;

		if (links.fileBrowser.fileBrowserMode == FileBrowserMode.TilesImages)
		{
			isOpenFile = true;
		}
		else
		{
			isOpenFile = false;
		}

		// Input is disabled while the wait or resource window is shown, and the fade is applied
		// only when it is not.
		bool guiStop = links.guiManager.onShowWaitWindow || links.guiManager.onShowResourceUnavailableWindow;

		GUIState guiState = links.guiManager.DisableGUI(guiStop);
		if(!guiStop) links.guiManager.FadeGUI();

		float windowWidth = isOpenFile ? 900 : 600;
		float windowHeight = ((float)Screen.height) - 100f;
		Rect windowRect = new Rect(((float)Screen.width) / 2f - windowWidth / 2f, ((float)Screen.height) / 2f - windowHeight / 2f, windowWidth, windowHeight);

		GUI.BeginGroup(windowRect, string.Empty, styles.window);
		{
			Rect topRect = new Rect(0f, 0f, windowRect.width, 50f);
			Rect titleRect = new Rect(10f, 5f, topRect.width - 20f - closeButton_width, 40f);
			Rect closeButtonRect = new Rect(windowRect.width - 40f, 5f, closeButton_width, closeButton_width);
			// A 2 px divider at x = 320 separates the list from the image grid, so in TilesImages
			// mode the list column is 322 px wide.
			Rect dividerRect = new Rect(320f, topRect.yMax, 2f, windowRect.height - topRect.yMax);
			
			float itemHeight = 30f;
			float offsetVertical = 5f;
			float imageWidth = 120f;
			float tileRectHeight = 30f;
			float offsetHorizontal = 20f;
			int maxItemsHorizontal = 3;

			Rect button_computer_rect = new Rect(5f, topRect.yMax + offsetVertical, 150f, itemHeight);
			Rect button_drives_rect = new Rect(button_computer_rect.xMax + 10f, button_computer_rect.yMin, 150, itemHeight);
			
			Rect button_back_rect = new Rect(5f, button_drives_rect.yMax + offsetVertical, isOpenFile ? dividerRect.xMin - 10f : windowRect.width - 10f, itemHeight);
			Rect button_prevFolder_rect = new Rect(button_back_rect.xMin, button_back_rect.yMax + offsetVertical, button_back_rect.width, itemHeight);

			// The computer-name field shares a row with the previous-folder button. Only one of
			// them is drawn, depending on the mode.
			Rect text_currentDirectory_rect = new Rect(button_back_rect.xMin, button_back_rect.yMax + offsetVertical, button_back_rect.width - 32f - 4f, itemHeight);
			Rect button_changePath_rect = new Rect(text_currentDirectory_rect.xMax + 2f, text_currentDirectory_rect.yMin, 30f, 30f);
			
			// The double-height apply button is pinned to the bottom. Outside TilesImages mode the
			// list stops above it.
			Rect button_archive_rect = new Rect(button_back_rect.xMin, windowRect.height - itemHeight * 2f - 5f, button_back_rect.width, itemHeight * 2f);

			Rect filesRect = new Rect(0f, button_prevFolder_rect.yMax + offsetVertical, isOpenFile ? dividerRect.xMax : windowRect.width, isOpenFile ? windowRect.height - button_prevFolder_rect.yMax - offsetVertical * 2f : button_archive_rect.yMin - button_prevFolder_rect.yMax - offsetVertical * 2f);
			Rect imageBrowserRect = new Rect(dividerRect.xMax, topRect.yMax, windowRect.width - dividerRect.xMax, windowRect.height - topRect.yMax);

			// The list and image areas are converted to screen coordinates and stored in fields.
			fileBrowserItems_rect = new Rect(windowRect.xMin + filesRect.xMin, windowRect.yMin + filesRect.yMin, filesRect.width, filesRect.height);
			fileBrowserImages_rect = new Rect(windowRect.xMin + imageBrowserRect.xMin, windowRect.yMin + imageBrowserRect.yMin, imageBrowserRect.width, imageBrowserRect.height);
			
			Rect filesRect_scrollbar_rect = new Rect(filesRect.xMax - standartScrollbar_width - offsetVertical, filesRect.yMin, standartScrollbar_width, filesRect.height);
			Rect imageBrowserRect_scrollbar_rect = new Rect(imageBrowserRect.xMax - standartScrollbar_width - offsetVertical, imageBrowserRect.yMin, standartScrollbar_width, imageBrowserRect.height);

			// Computer mode takes precedence over drive mode, and drive mode over folders. The
			// scroll value and the drawing below follow the same order.
			int itemsCount = 0;

			if (links.fileBrowser.onChangeComputer)
			{
				itemsCount = links.fileBrowser.computers_fileBrowser.Count;
			}
			else
			{
				if (links.fileBrowser.onChangeDrive)
				{
					itemsCount = links.fileBrowser.drives_fileBrowser.Count;
				}
				else
				{
					itemsCount = links.fileBrowser.folders_fileBrowser.Count; 
				}
			}

			int imagesCount = links.fileBrowser.imageFiles_fileBrowser.Length;
			// Scroll range = rows × (30 + 5) − visible height, floored at 0, so short lists get no
			// scrollbar. For example, 20 folders over 500 px give 700 − 500 = 200.
			float filesHeight_scroll = Mathf.Clamp(itemsCount * itemHeight + itemsCount * offsetVertical - filesRect.height, 0f, 1000000);
			// Image rows are ceil(count / 3), and each row is 120 + 30 + 20 = 170 px. For example,
			// 7 images make 3 rows, or 510 px minus the visible height.
			float imageBrowserHeight_scroll = Mathf.Clamp((Mathf.Ceil((float)imagesCount / (float)maxItemsHorizontal) * imageWidth) + (Mathf.Ceil((float)imagesCount / (float)maxItemsHorizontal) * tileRectHeight) + (Mathf.Ceil((float)imagesCount / (float)maxItemsHorizontal) * offsetHorizontal) - imageBrowserRect.height, 0f, 1000000);

			float filesCurrentHeight_scroll = 0f;
			
			if (links.fileBrowser.onChangeComputer)
			{
				filesCurrentHeight_scroll = links.guiManager.fileBrowser_computers_scrollValue;
			}else{
				if (links.fileBrowser.onChangeDrive)
				{
					filesCurrentHeight_scroll = links.guiManager.fileBrowser_drives_scrollValue;
				}
				else
				{
					filesCurrentHeight_scroll = links.guiManager.fileBrowser_directories_scrollValue;
				}
			}
			
			float imageCurrentHeight_scroll = links.guiManager.fileBrowser_files_scrollValue;

			// Stored fractions times the range give the pixel offsets, clamped to that range.
			float filesHeight_scroll_current = Mathf.Clamp(filesHeight_scroll * filesCurrentHeight_scroll, 0f, filesHeight_scroll);
			float imageBrowserHeight_scroll_currrent = Mathf.Clamp(imageBrowserHeight_scroll * imageCurrentHeight_scroll, 0f, imageBrowserHeight_scroll);

			var filesRects = new System.Collections.Generic.List<Rect>();
			
			// Row width leaves room for the scrollbar, margins on both sides and the 2 px divider.
			float filesWidth = filesRect.width - standartScrollbar_width - offsetVertical * 2f - 2f; //	2f = divider_width

			for (int i = 0; i < itemsCount; i++)
			{
				filesRects.Add(new Rect(button_prevFolder_rect.xMin, itemHeight * i + offsetVertical * i - filesHeight_scroll_current, filesWidth, itemHeight));
			}

			var imagesRect = new System.Collections.Generic.List<Rect>();
			var imagesRect_outline = new System.Collections.Generic.List<Rect>();
			var imagesText_rect = new System.Collections.Generic.List<Rect>();

			// The grid wraps every 3 images. Each image gets a frame 2 px larger on every side as
			// its click target, and a name strip 2 px below it.
			for (int i = 0; i < links.fileBrowser.imageFiles_fileBrowser.Length; i++)
			{
				Rect prevRect = imagesRect.Count == 0 ? new Rect() : imagesRect[imagesRect.Count - 1];
				Rect currentRect = new Rect();

				if (i == 0)
				{
					currentRect = new Rect(10f, 10f - imageBrowserHeight_scroll_currrent, imageWidth, imageWidth);
				}else{
					if (i % maxItemsHorizontal != 0f)
					{
						currentRect = new Rect(prevRect.xMax + offsetHorizontal, prevRect.yMin, imageWidth, imageWidth);
					}else{
						currentRect = new Rect(10f, prevRect.yMax + tileRectHeight + offsetHorizontal, imageWidth, imageWidth);
					}
				}

				imagesRect.Add(currentRect);
				imagesRect_outline.Add(new Rect(currentRect.xMin - 2f, currentRect.yMin - 2f, currentRect.width + 4f, currentRect.height + 4f));
				imagesText_rect.Add(new Rect(currentRect.xMin, currentRect.yMax + 2f, currentRect.width, tileRectHeight));
			}

			string labelText = string.Empty;

			// The title shows the current path only when a directory is set.
			if (links.fileBrowser.currentDirectory_fileBrowser != null)
			{
				labelText = Translator.GetString("Выбор папки для сохранения. Текущий путь:\n") + links.fileBrowser.currentDirectory_fileBrowser.fullName;
			}

			GUI.Box(topRect, string.Empty, styles.background_01);
			GUI.Label(titleRect, labelText, styles.label_01);

			if (isOpenFile)
			{
				GUI.Box(dividerRect, string.Empty, styles.verticalSeparator);
			}

			// The computer and drive buttons appear only in folder mode. Each one also sets
			// onChangeDirectory_fileBrowser so the new list is skipped for one pass.
			if (!links.fileBrowser.onChangeComputer && !links.fileBrowser.onChangeDrive)
			{
				if (GUI.Button(button_computer_rect, Translator.GetString("Выбрать компьютер"), styles.standartOrangeButton_01))
				{
					links.fileBrowser.onChangeComputer = true;
					links.fileBrowser.onChangeDirectory_fileBrowser = true;

					links.fileBrowser.GetListComputers();
				}

				if (GUI.Button(button_drives_rect, Translator.GetString("Выбрать диск"), styles.standartOrangeButton_01))
				{
					links.fileBrowser.onChangeDrive = true;
					links.fileBrowser.onChangeDirectory_fileBrowser = true;
                    links.fileBrowser.drives_fileBrowser = links.fileBrowser.GetListDrives(links.fileBrowser.currentComputer_fileBrowser);
				}
			}

			// In computer mode the back button clears the flag. The typed name or a clicked list
			// entry is passed to ChangeCurrentComputer.
			if (links.fileBrowser.onChangeComputer)
			{
				if (GUI.Button(button_back_rect, Translator.GetString("назад"), styles.standartBlueButton_01))
				{
					links.fileBrowser.onChangeComputer = false;
				}
				
				links.fileBrowser.enteredComputer_fileBrowser = GUI.TextField(text_currentDirectory_rect, links.fileBrowser.enteredComputer_fileBrowser, styles.textField);

				if (GUI.Button(button_changePath_rect, "→", styles.standartBlueButton_02))
				{
					links.fileBrowser.ChangeCurrentComputer(links.fileBrowser.enteredComputer_fileBrowser);
				}

				GUI.BeginGroup(filesRect);
				{
					if (!links.fileBrowser.onChangeDirectory_fileBrowser)
					{
						for (int i = 0; i < filesRects.Count; i++)
						{
							if (GUI.Button(filesRects[i], links.fileBrowser.computers_fileBrowser[i], styles.standartGrayButton_01))
							{
								links.fileBrowser.ChangeCurrentComputer(links.fileBrowser.computers_fileBrowser[i]);
								break; //	иначе будет баг с уровнем
							}
						}
					}
					// In this mode the skip flag is cleared inside the group, right after the
					// list.
					links.fileBrowser.onChangeDirectory_fileBrowser = false;
				}
				GUI.EndGroup();
				// The scrollbar appears only when the list overflows.
				if (filesHeight_scroll > 0f)
				{
					ShowVerticalScrollbar(filesRect_scrollbar_rect, ref links.guiManager.fileBrowser_computers_scrollValue, 0f, 1.1f); //	+1 - завышенная высота
				}
			}else{
				if (links.fileBrowser.onChangeDrive)
				{
					if (GUI.Button(button_back_rect, Translator.GetString("назад"), styles.standartBlueButton_01))
					{
						links.fileBrowser.onChangeDrive = false;
					}

					GUI.BeginGroup(filesRect);
					{
						if (!links.fileBrowser.onChangeDirectory_fileBrowser)
						{
							for (int i = 0; i < filesRects.Count; i++)
							{
								// A drive's name is both its label and the value passed to
								// ChangeCurrentDrive.
								if (GUI.Button(filesRects[i], links.fileBrowser.drives_fileBrowser[i].name, styles.standartGrayButton_01))
								{
									links.fileBrowser.ChangeCurrentDrive(links.fileBrowser.drives_fileBrowser[i].name);
									break; //	иначе будет баг с уровнем
								}
							}
						}
						links.fileBrowser.onChangeDirectory_fileBrowser = false;
					}
					GUI.EndGroup();
					
					if (filesHeight_scroll > 0f)
					{
						ShowVerticalScrollbar(filesRect_scrollbar_rect, ref links.guiManager.fileBrowser_drives_scrollValue, 0f, 1.1f); //	+1 - завышенная высота
					}
				}
				else
				{
					// In folder mode the back button jumps to the user's desktop folder.
					if (GUI.Button(button_back_rect, Translator.GetString("на рабочий стол"), styles.standartBlueButton_01))
					{
						links.fileBrowser.ChangeCurrentDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Desktop));
					}
					
					// This needs a current directory with a non-empty parent. Errors from the
					// change are printed and swallowed, so the window keeps drawing.
					if (GUI.Button(button_prevFolder_rect, Translator.GetString("к предыдущей папке"), styles.standartBlueButton_01) && links.fileBrowser.currentDirectory_fileBrowser != null && links.fileBrowser.currentDirectory_fileBrowser.parent != string.Empty)
					{
						try
						{
							links.fileBrowser.ChangeCurrentDirectory(links.fileBrowser.currentDirectory_fileBrowser.parent);
						}
						catch (Exception ex)
						{
							print("Ошибка при возврате к предыдущей папке: " + ex.Message);
						}
					}
					
					// Outside TilesImages mode the bottom button applies the folder that is
					// currently open.
					if (!isOpenFile)
					{
						if (GUI.Button(button_archive_rect, Translator.GetString("Выбрать открытую папку"), styles.standartOrangeButton_02))
						{
							links.fileBrowser.ApplyCurrentDirectory();
						}
					}

					GUI.BeginGroup(filesRect);
					{
						//	Папки

						if (!links.fileBrowser.onChangeDirectory_fileBrowser)
						{
							for (int i = 0; i < filesRects.Count; i++)
							{
								// Shortcut entries get a prefix and navigate to their target path
								// instead of their own path.
								if (GUI.Button(filesRects[i], (links.fileBrowser.folders_fileBrowser[i].isLink ? "(ярлык) " : string.Empty) + links.fileBrowser.folders_fileBrowser[i].shortName, styles.standartGrayButton_01))
								{
									links.fileBrowser.ChangeCurrentDirectory(links.fileBrowser.folders_fileBrowser[i].isLink ? links.fileBrowser.folders_fileBrowser[i].targetPath : links.fileBrowser.folders_fileBrowser[i].fullName);
									break; //	иначе будет баг с уровнем
								}
							}
						}
					}
					GUI.EndGroup();
					
					if (isOpenFile)
					{
						//	Картинки
						
						GUI.BeginGroup(imageBrowserRect);
						{
							if (!links.fileBrowser.onChangeDirectory_fileBrowser)
							{
								for (int i = 0; i < imagesRect.Count; i++)
								{
									// An image click needs 1 s since the last selection. It closes
									// the browser and stamps the time. The frame is drawn before
									// the image, so the thumbnail covers it.
									if (GUI.Button(imagesRect_outline[i], string.Empty, styles.window) && Time.realtimeSinceStartup - links.fileBrowser.lastTimeSelectImage > 1f)
									{
										links.guiManager.OpenCloseFileBrowser(false, FileBrowserMode.TilesImages);
										links.fileBrowser.lastTimeSelectImage = Time.realtimeSinceStartup;
										break; //	иначе будет баг с уровнем
									}
									
									GUI.DrawTexture(imagesRect[i], links.fileBrowser.fileTextures_imageBrowser[i] != null ? links.fileBrowser.fileTextures_imageBrowser[i] : links.parser.tileTextureDefault, ScaleMode.ScaleToFit);
								}

								for (int i = 0; i < imagesText_rect.Count; i++)
								{
									GUI.Box(imagesText_rect[i], Path.GetFileName(links.fileBrowser.imageFiles_fileBrowser[i]), styles.label_04);
								}
							}
						}
						GUI.EndGroup();
					}
						
					// The skip flag is cleared for this mode after the folders and images are
					// drawn.
					links.fileBrowser.onChangeDirectory_fileBrowser = false;

					if (filesHeight_scroll > 0f)
					{
						ShowVerticalScrollbar(filesRect_scrollbar_rect, ref links.guiManager.fileBrowser_directories_scrollValue, 0f, 1.1f); //	+1 - завышенная высота
					}

					// The image scrollbar appears only in TilesImages mode when the grid
					// overflows.
					if (isOpenFile && imageBrowserHeight_scroll > 0f)
					{
						ShowVerticalScrollbar(imageBrowserRect_scrollbar_rect, ref links.guiManager.fileBrowser_files_scrollValue, 0f, 1.1f); //	+1 - завышенная высота
					}
				}
			}
			
			//	кнопка закрытия
			if (GUI.Button(closeButtonRect, string.Empty, styles.closeButton))
			{
				// The close button passes TilesImages mode no matter which mode is open.
				links.guiManager.OpenCloseFileBrowser(false, FileBrowserMode.TilesImages);
			}
		}
		GUI.EndGroup();

		// The GUI state taken at the start is restored after the window group closes.
		links.guiManager.EnableGUI(guiState);
	}
}
