/*
 * Draws three IMGUI modal windows for the mobile interface: a folder and image browser, a drive or
 * computer picker opened from it, and a changelog viewer. Each method runs on every GUI event and
 * rebuilds all rectangles from the screen size and links.guiManager.ratio. For scrolling, each
 * method turns a stored 0..1 fraction into a pixel offset and stores the overflow height that the
 * arrow buttons use on later calls. The browser and picker read and write shared state on
 * links.fileBrowser, such as the current directory, the folder and file arrays, the thumbnails and
 * the onChange flags. Drawing is bracketed by DisableGUI and an EnableGUI with the saved state,
 * and any overlay is drawn after that state is restored.
 */
using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System;
using System.Linq;
using Rect = UnityEngine.Rect;

public partial class GUIManagerMobile : MonoBehaviour
{
    /// <summary>
    /// Hub of references to the other managers; every window here reaches shared state and helpers
    /// through it.
    /// </summary>
    public Links links;

    public GUITexturesMobile guitextures;

    /// <summary>
    /// GUIStyles used by the buttons, labels and windows drawn here.
    /// </summary>
    public StylesMobile styles;

    /// <summary>
    /// Screen-space copy of the thumbnail grid area, rewritten on every ShowFileBrowserWindow call
    /// by adding the window origin to the group-relative rect.
    /// </summary>
    public Rect fileBrowser_filesArea_rect_world;

    /// <summary>
    /// Screen-space copy of the folder list area, rewritten together with
    /// fileBrowser_filesArea_rect_world on each draw of the browser.
    /// </summary>
    public Rect fileBrowser_directoriesArea_rect_world;

    /// <summary>
    /// Draws the browser for one GUI event. It lays out the title, breadcrumb row, folder list,
    /// thumbnail grid, arrows and buttons, then handles clicks, and finally draws any overlay that
    /// a flag asks for.
    /// </summary>
    private void ShowFileBrowserWindow()
    {
        // Only TilesImages mode shows the thumbnail grid. The save, load and print modes show only
        // the folder column, which spans the full window width.
        bool showImages = false;
        if (links.fileBrowser.fileBrowserMode == FileBrowserMode.TilesImages)
        {
            showImages = true;
        }

        else
        {
            showImages = false;
        }

        // The title depends on the mode. Orientation changes only the line breaks in the tiles
        // text, and the other modes use the same string for both orientations. A mode outside
        // these four leaves the title empty.
        string labelText = string.Empty;
        if (links.fileBrowser.fileBrowserMode == FileBrowserMode.TilesImages)
        {
            if (links.guiManager.orientation == Orientation.Horizontal)
            {
                labelText = Translator.GetString(
                    "Выберите папку, из которой вы бы хотели загрузить изображение\nдля создания текстуры плитки");
            }

            else
            {
                labelText = Translator.GetString(
                    "Выберите папку,\nиз которой вы бы хотели загрузить изображение\nдля создания текстуры плитки");
            }
        }

        else if (links.fileBrowser.fileBrowserMode == FileBrowserMode.SaveDirectory)
        {
            if (links.guiManager.orientation == Orientation.Horizontal)
            {
                labelText = Translator.GetString(
                    "Выберите папку с сохранениями");
            }

            else
            {
                labelText = Translator.GetString(
                    "Выберите папку с сохранениями");
            }
        }

        else if (links.fileBrowser.fileBrowserMode == FileBrowserMode.LoadDirectory)
        {
            if (links.guiManager.orientation == Orientation.Horizontal)
            {
                labelText = Translator.GetString(
                    "Выберите папку с сохранениями");
            }

            else
            {
                labelText = Translator.GetString(
                    "Выберите папку с сохранениями");
            }
        }

        else if (links.fileBrowser.fileBrowserMode == FileBrowserMode.PrintDirectory)
        {
            if (links.guiManager.orientation == Orientation.Horizontal)
            {
                labelText = Translator.GetString(
                    "Выберите папку с распечатками");
            }

            else
            {
                labelText = Translator.GetString(
                    "Выберите папку с распечатками");
            }
        }

        // The window always takes the maximum window size and is centred on the screen.
        float windowWidth = links.guiManagerGeneral.windows_maxWidth;
        float windowHeight = links.guiManagerGeneral.windows_maxHeight;
        Rect fileBrowser_rect = new Rect(Screen.width / 2f - windowWidth / 2f, Screen.height / 2f - windowHeight / 2f, windowWidth, windowHeight);
        // Every pixel size below is a design value multiplied by ratio, so the layout scales with
        // the screen.
        float directoriesArea_item_height = 60f * links.guiManager.ratio;
        float thumbnail_size = 212f * links.guiManager.ratio;
        float fileLabel_height = 50f * links.guiManager.ratio;
        float thumbnail_and_label_height = thumbnail_size + fileLabel_height;
        float thumbnails_gap = 45f * links.guiManager.ratio;
        float window_margin = 60f * links.guiManager.ratio;
        float arrowButton_height = 85f * links.guiManager.ratio;
        float filesArea_padding = 12f * links.guiManager.ratio;
        // The title bar is taller in vertical orientation, 240 rather than 160 before scaling,
        // which leaves room for the three-line tiles title.
        Rect title_rect = new Rect(0f, 0f, windowWidth,
            (links.guiManager.orientation == Orientation.Horizontal)
                ? (160f * links.guiManager.ratio)
                : (240f * links.guiManager.ratio));
        // The breadcrumb row sits 40 scaled pixels below the title and spans the window between
        // the margins.
        Rect currentFolder_rect = new Rect(window_margin, title_rect.yMax + 40f * links.guiManager.ratio, windowWidth - window_margin * 2f, 60f * links.guiManager.ratio);
        // The done button is pinned to the bottom-right corner, inset by window_margin on both
        // axes.
        Rect doneButton_rect = new Rect(windowWidth - links.guiManagerGeneral.standartButton_width_01 - window_margin, windowHeight - links.guiManagerGeneral.standartButton_height_01 - window_margin, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);
        // Sets the width of the folder column. It is fixed at 710 or 400 scaled pixels when
        // thumbnails are shown, and otherwise covers the whole width between the margins.
        float folderColumn_width = 0f;
        if (showImages)
        {
            if (links.guiManager.orientation == Orientation.Horizontal)
            {
                folderColumn_width = 710f * links.guiManager.ratio;
            }

            else
            {
                folderColumn_width = 400f * links.guiManager.ratio;
            }
        }

        else
        {
            folderColumn_width = windowWidth - window_margin * 2f;
        }

        // The up arrows sit just under the breadcrumbs, and the down arrows sit one
        // standartOffset_02 above the done button. The lists fill the space between them.
        Rect directoriesArrowUpRect = new Rect(window_margin, currentFolder_rect.yMax + 20f * links.guiManager.ratio, folderColumn_width, arrowButton_height);
        Rect directoriesArrowDownRect = new Rect(directoriesArrowUpRect.xMin, doneButton_rect.yMin - arrowButton_height - links.guiManagerGeneral.standartOffset_02, directoriesArrowUpRect.width, arrowButton_height);
        // The files column starts one margin to the right of the folder column and takes the
        // remaining width minus the right margin.
        Rect filesArrowUpRect = new Rect(directoriesArrowUpRect.xMax + window_margin, currentFolder_rect.yMax + 20f * links.guiManager.ratio, windowWidth - directoriesArrowUpRect.xMax - window_margin * 2f, arrowButton_height);
        Rect filesArrowDownRect = new Rect(filesArrowUpRect.xMin, doneButton_rect.yMin - arrowButton_height - links.guiManagerGeneral.standartOffset_02, filesArrowUpRect.width, arrowButton_height);
        // The drive button sits below the folder down-arrow. Its width is capped so that it stops
        // one margin short of the done button.
        Rect chooseDriveButton_rect = new Rect(directoriesArrowDownRect.xMin, directoriesArrowDownRect.yMax + links.guiManagerGeneral.standartOffset_02, Mathf.Min(directoriesArrowDownRect.width, doneButton_rect.xMin - window_margin - directoriesArrowDownRect.xMin), directoriesArrowDownRect.height);
        // The list area runs from below the up arrows to above the down arrows, with a
        // standartOffset_02 gap at each end.
        float listsArea_yStart = filesArrowUpRect.yMax + links.guiManagerGeneral.standartOffset_02;
        float listsArea_height = filesArrowDownRect.yMin - listsArea_yStart - links.guiManagerGeneral.standartOffset_02;
        float width_folders = directoriesArrowUpRect.width;
        float width_files = filesArrowUpRect.width;
        // Both the column and row pitch use thumbnail_and_label_height plus the gap, even for
        // width. For example, at ratio 1 a 1000-pixel files area gives floor(1000 / 307) = 3
        // columns.
        int filesArea_columns = Mathf.FloorToInt(width_files / (thumbnail_and_label_height + thumbnails_gap));
        // Counts the rows that fully fit. At ratio 1 and a 900-pixel area, floor(900 / 307) = 2
        // rows.
        int filesArea_visibleRows = Mathf.FloorToInt(listsArea_height / (thumbnail_and_label_height + thumbnails_gap));
        // Rows needed for all thumbnails. Zero files give zero rows and no scrolling; if the files
        // area is narrower than one thumbnail plus gap, filesArea_columns is zero and the float division
        // yields infinity or NaN before CeilToInt.
        int filesArea_rows = Mathf.CeilToInt((float) links.fileBrowser.files_fileBrowser_mobile.Length / (float) filesArea_columns);
        // The grid scrolls only when it needs more rows than fit. Otherwise the offset stays 0 and
        // the stored scroll height is left as it was.
        bool filesArea_required_Vertical = filesArea_rows > filesArea_visibleRows;
        float filesArea_scroll_offset = 0f;
        if (filesArea_required_Vertical)
        {
            // Overflow height is the full grid height minus the visible height, with gaps only
            // between rows. Example: ratio 1 gives thumbnail_and_label_height = 262 and thumbnails_gap = 45, so 4 rows take
            // 262*4 + 45*3 = 1183; with listsArea_height = 900 the overflow is 283.
            float filesArea_scroll_height = thumbnail_and_label_height * filesArea_rows + thumbnails_gap * (filesArea_rows - 1) -
                          listsArea_height;
            // Stored on guiManager so that the files arrow buttons can turn a pixel speed into a
            // fraction step.
            links.guiManager.fileBrowser_files_scrollHeight = filesArea_scroll_height;
            // The stored fraction is not bounded here, so the clamp keeps the offset between 0 and
            // the overflow. For example, a fraction of 0.5 with an overflow of 283 shifts the grid
            // up 141.5 pixels.
            filesArea_scroll_offset = Mathf.Clamp(filesArea_scroll_height * links.guiManager.fileBrowser_files_scrollValue, 0f, filesArea_scroll_height);
        }

        int directoriesArea_itemsCount = links.fileBrowser.folders_fileBrowser_mobile.Length;
        // Counts the visible folder rows, each taking directoriesArea_item_height plus
        // standartOffset_03.
        int directoriesArea_visibleRows = Mathf.FloorToInt(listsArea_height / (directoriesArea_item_height + links.guiManagerGeneral.standartOffset_03));
        // Folders scroll only when their count exceeds the rows that fit, using the same pattern
        // as the grid.
        bool directoriesArea_required_Vertical = directoriesArea_itemsCount > directoriesArea_visibleRows;
        float directoriesArea_scroll_offset = 0f;
        if (directoriesArea_required_Vertical)
        {
            // Same overflow rule for folder rows: n rows of directoriesArea_item_height with n-1 gaps, minus the visible
            // height.
            float directoriesArea_scroll_height = directoriesArea_item_height * directoriesArea_itemsCount +
                          links.guiManagerGeneral.standartOffset_03 * (directoriesArea_itemsCount - 1) - listsArea_height;
            // Kept on guiManager for the folder arrow buttons. The drive and computer picker reads
            // the same fraction for its folder fallback.
            links.guiManager.fileBrowser_directories_scrollHeight = directoriesArea_scroll_height;
            directoriesArea_scroll_offset = Mathf.Clamp(directoriesArea_scroll_height * links.guiManager.fileBrowser_directories_scrollValue, 0f, directoriesArea_scroll_height);
        }

        // The folder and file areas share the top and height of the list area and are separated
        // horizontally by window_margin.
        Rect directoriesArea_rect = new Rect(window_margin, listsArea_yStart, width_folders, listsArea_height);
        Rect filesArea_rect = new Rect(directoriesArea_rect.xMax + window_margin, listsArea_yStart, width_files, listsArea_height);
        // Adds the window origin because these rects are used outside the window group.
        fileBrowser_directoriesArea_rect_world = new Rect(fileBrowser_rect.xMin + directoriesArea_rect.xMin, fileBrowser_rect.yMin + directoriesArea_rect.yMin, directoriesArea_rect.width,
            directoriesArea_rect.height);

        fileBrowser_filesArea_rect_world = new Rect(fileBrowser_rect.xMin + filesArea_rect.xMin, fileBrowser_rect.yMin + filesArea_rect.yMin, filesArea_rect.width, filesArea_rect.height);

        // Each folder row's y is i × (directoriesArea_item_height + standartOffset_03) minus the
        // scroll offset. Rows pushed to negative y are clipped by the directories group.
        List<Rect> directoriesArea_rects = new List<Rect>();
        for (int i = 0; i < directoriesArea_itemsCount; i++)
        {
            directoriesArea_rects.Add(new Rect(0f, directoriesArea_item_height * i + links.guiManagerGeneral.standartOffset_03 * i -
                                  directoriesArea_scroll_offset, directoriesArea_rect.width, directoriesArea_item_height));
        }

        List<Rect> filesArea_rects = new List<Rect>();
        List<Rect> filesText_rects = new List<Rect>();
        // Thumbnails are laid out only where images are chosen: the folder modes leave no width
        // for them.
        for (int i = 0; showImages && i < links.fileBrowser.files_fileBrowser_mobile.Length; i++)
        {
            // Each thumbnail is placed relative to the one before it. The first has no
            // predecessor, so default(Rect) is used.
            Rect previousFileAreaRect = (filesArea_rects.Count == 0) ? default(Rect) : filesArea_rects[filesArea_rects.Count - 1];
            Rect currentFileAreaRect = new Rect();
            // The first thumbnail starts at the padding, moved up by the current scroll offset.
            if (i == 0)
            {
                currentFileAreaRect = new Rect(filesArea_padding, filesArea_padding - filesArea_scroll_offset, thumbnail_size, thumbnail_size);
            }

            else if (i % Mathf.Max(filesArea_columns, 1) != 0f)
            {
                currentFileAreaRect = new Rect(previousFileAreaRect.xMax + thumbnails_gap, previousFileAreaRect.yMin, thumbnail_size, thumbnail_size);
            }

            else
            {
                // A new row starts below the previous thumbnail and its label plus the gap. The
                // previous rect already includes the scroll offset, so the shift carries to every
                // row.
                currentFileAreaRect = new Rect(filesArea_padding, previousFileAreaRect.yMax + fileLabel_height + thumbnails_gap, thumbnail_size, thumbnail_size);
            }

            filesArea_rects.Add(currentFileAreaRect);
            // The file name label sits directly under its thumbnail and is fileLabel_height tall, which is why
            // thumbnail_and_label_height = thumbnail_size + fileLabel_height is the row pitch used for the grid.
            filesText_rects.Add(new Rect(currentFileAreaRect.xMin, currentFileAreaRect.yMax, currentFileAreaRect.width, fileLabel_height));
        }

        // Disables the browser's own controls while a resource, crop, computer or drive overlay is
        // active, tinting them with fadeColor_02. The returned state is restored after the window
        // group closes.
        GUIState savedGuiState = links.guiManager.DisableGUI(links.guiManager.onShowResourceUnavailableWindow ||
                                                        links.guiManager.onShowCropImageWindow ||
                                                        links.fileBrowser.onChangeComputer ||
                                                        links.fileBrowser.onChangeDrive,
            links.guiManager.fadeColor_02);
        // The fade and shadow are drawn before the group opens. Inside the group, all rects are
        // relative to fileBrowser_rect.
        links.guiManagerGeneral.DrawFadeBackground();
        links.guiManagerGeneral.DrawShadowForWindow(fileBrowser_rect);
        GUI.BeginGroup(fileBrowser_rect, string.Empty, styles.window);
        #region Arrow buttons

        // The inner rect centres a 400×48 scaled arrow icon inside the wide button. The same
        // layout repeats for every arrow in this file.
        if (links.guiManagerGeneral.ShowButton(directoriesArrowDownRect, guitextures.scrollArrow_down, string.Empty,
            styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft,
            new Rect(directoriesArrowDownRect.width / 2f - 400f * links.guiManager.ratio / 2f,
                directoriesArrowDownRect.height / 2f - 48f * links.guiManager.ratio / 2f, 400f * links.guiManager.ratio,
                48f * links.guiManager.ratio), default(Rect), true))
        {
            // Down arrow increases the 0..1 fraction. Dividing speed by overflow height turns
            // pixels per second into fraction per second; the step is taken only while the list
            // overflows, as the height is written only then.
            if (directoriesArea_required_Vertical) links.guiManager.fileBrowser_directories_scrollValue +=
                (links.guiManagerGeneral.scrollSpeed / links.guiManager.fileBrowser_directories_scrollHeight) *
                Time.deltaTime;
        }

        // The up arrow lowers the fraction at the same rate. The fraction is not clamped here, so
        // the offset clamp above bounds what is shown.
        if (links.guiManagerGeneral.ShowButton(directoriesArrowUpRect, guitextures.scrollArrow_up, string.Empty,
            styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, new Rect(
            directoriesArrowUpRect.width / 2f - 400f * links.guiManager.ratio / 2f,
            directoriesArrowUpRect.height / 2f - 48f * links.guiManager.ratio / 2f, 400f * links.guiManager.ratio,
            48f * links.guiManager.ratio), default(Rect), true))
        {
            if (directoriesArea_required_Vertical) links.guiManager.fileBrowser_directories_scrollValue -=
                (links.guiManagerGeneral.scrollSpeed / links.guiManager.fileBrowser_directories_scrollHeight) *
                Time.deltaTime;
        }

        // The file arrows exist only when the grid is shown, because the other modes have no files
        // column to scroll.
        if (showImages)
        {
            if (links.guiManagerGeneral.ShowButton(filesArrowDownRect, guitextures.scrollArrow_down, string.Empty,
                styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft,
                new Rect(filesArrowDownRect.width / 2f - 400f * links.guiManager.ratio / 2f,
                    filesArrowDownRect.height / 2f - 48f * links.guiManager.ratio / 2f, 400f * links.guiManager.ratio,
                    48f * links.guiManager.ratio), default(Rect), true))
            {
                if (filesArea_required_Vertical) links.guiManager.fileBrowser_files_scrollValue +=
                    (links.guiManagerGeneral.scrollSpeed / links.guiManager.fileBrowser_files_scrollHeight) *
                    Time.deltaTime;
            }

            if (links.guiManagerGeneral.ShowButton(filesArrowUpRect, guitextures.scrollArrow_up, string.Empty,
                styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft,
                new Rect(filesArrowUpRect.width / 2f - 400f * links.guiManager.ratio / 2f,
                    filesArrowUpRect.height / 2f - 48f * links.guiManager.ratio / 2f, 400f * links.guiManager.ratio,
                    48f * links.guiManager.ratio), default(Rect), true))
            {
                if (filesArea_required_Vertical) links.guiManager.fileBrowser_files_scrollValue -=
                    (links.guiManagerGeneral.scrollSpeed / links.guiManager.fileBrowser_files_scrollHeight) *
                    Time.deltaTime;
            }
        }

        #endregion

        // The title background stretches across the full width, and the centred label is drawn
        // over it.
        GUI.DrawTexture(title_rect, guitextures.window_title_background, ScaleMode.StretchToFill);
        links.guiManagerGeneral.ShowLabel(title_rect, labelText, "434343", 50, TextAnchor.MiddleCenter);
        #region parent and old folder areas

        // The breadcrumb group clips crumbs that run off its left edge when the path is wider than
        // the row.
        GUI.BeginGroup(currentFolder_rect);

        #region Path area

        // The root ("/" or a drive) is the first crumb, the folders below it follow.
        string root = Path.GetPathRoot(links.fileBrowser.currentDirectory_fileBrowser_mobile);
        // For a path like "/a/b", the crumbs are "/", "a" and "b". RemoveEmptyEntries drops the
        // empty pieces left by doubled or trailing separators.
        string[] pathCrumbs = new[] { root }.Concat(links.fileBrowser.currentDirectory_fileBrowser_mobile.Substring(root.Length).Split(new[]
        {
            Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar
        }, StringSplitOptions.RemoveEmptyEntries)).ToArray();

        List<Rect> pathCrumbs_rects = new List<Rect>();
        // One separator width is measured once with the crumb style, padded by 3 pixels, and
        // reserved after each crumb.
        float separator_width = styles.label_ul_48.CalcSize(new GUIContent(" > ")).x + 3f;

        // Walks from the deepest crumb to the root, so the path is right-aligned and the root is
        // what gets clipped first.
        for (int i = pathCrumbs.Length - 1; i >= 0; i--)
        {
            float crumb_width = styles.label_ul_48.CalcSize(new GUIContent(pathCrumbs[i])).x;
            // The deepest crumb ends one separator width before the right edge. Each earlier crumb
            // ends one separator width before the crumb after it, leaving the gap where " > " is
            // drawn.
            Rect crumb_rect = (i == (pathCrumbs.Length - 1))
                ? new Rect(currentFolder_rect.width - crumb_width - separator_width, 0f, crumb_width, currentFolder_rect.height)
                : new Rect(pathCrumbs_rects[pathCrumbs_rects.Count - 1].xMin - crumb_width - separator_width, 0f, crumb_width, currentFolder_rect.height);

            pathCrumbs_rects.Add(crumb_rect);

            // The current folder is shown grey and the ancestors blue through rich-text colour
            // tags. A click passes the crumb index and the full crumb array to
            // FileBrowser_ParentItem_Click.
            if (GUI.Button(crumb_rect,
                "<color=#" + ((i == (pathCrumbs.Length - 1)) ? "919191" : "2a80b9") + ">" + pathCrumbs[i] + "</color>",
                styles.label_ul_48))
            {
                FileBrowser_ParentItem_Click(i, pathCrumbs);
            }

            // The separator goes in the reserved gap after every crumb except the deepest, which
            // has nothing after it.
            if (i < (pathCrumbs.Length - 1))
            {
                GUI.Label(
                    new Rect(crumb_rect.xMax, crumb_rect.yMin, separator_width, crumb_rect.height), "<color=#2a80b9> > </color>",
                    styles.label_ul_48);
            }
        }

        #endregion

        GUI.EndGroup();
        #endregion
        #region drives choosing

        // Sets onChangeDrive and fetches the drive list for the current computer. Because the flag
        // is set, the drive picker is drawn at the end of this same call, and the browser is
        // disabled on the next one.
        if (links.guiManagerGeneral.ShowButton(chooseDriveButton_rect, Translator.GetString("Выбрать диск"), styles.standartButton_01,
            "ffffff", 36, TextAnchor.MiddleCenter))
        {
            links.fileBrowser.onChangeDrive = true;
            links.fileBrowser.drives_fileBrowser = links.fileBrowser.GetListDrives(links.fileBrowser.currentComputer_fileBrowser);
        }
        #endregion
        #region directories area

        GUI.BeginGroup(directoriesArea_rect);
        #region button

        // While onChangeDirectory_fileBrowser is set, no folder or file buttons are drawn or
        // clicked. The flag is cleared further down, so they return on the next call.
        if (!links.fileBrowser.onChangeDirectory_fileBrowser)
        {
            for (int i = 0; i < directoriesArea_rects.Count; i++)
            {
                // Even rows get the title background, giving alternating stripes.
                bool isEvenRow = (i % 2f) == 0f;
                if (isEvenRow)
                {
                    GUI.DrawTexture(directoriesArea_rects[i], guitextures.window_title_background, ScaleMode.StretchToFill);
                }

                // Only the last path segment is shown, through DirectoryInfo.Name, with the text
                // inset 30 scaled pixels from the left.
                if (links.guiManagerGeneral.ShowButton(directoriesArea_rects[i], null,
                    new DirectoryInfo(links.fileBrowser.folders_fileBrowser_mobile[i]).Name, null, "434343", 48,
                    TextAnchor.MiddleLeft, default(Rect),
                    new Rect(30f * links.guiManager.ratio, 0f,
                        directoriesArea_rects[i].width - 30f * links.guiManager.ratio, directoriesArea_rects[i].height), false))
                {
                    FileBrowser_DirectoryItem_Click(i);
                    // The loop stops at the first clicked row, so the remaining rows, built from
                    // the list as it was before the click, are not processed this event.
                    break;
                }
            }
        }

        #endregion

        GUI.EndGroup();
        #endregion
        #region files area

        if (showImages)
        {
            GUI.BeginGroup(filesArea_rect);
            if (!links.fileBrowser.onChangeDirectory_fileBrowser)
            {
                #region button

                for (int i = 0; i < filesArea_rects.Count; i++)
                {
                    // The thumbnail texture is taken by the same index as the file path, so
                    // fileTextures_imageBrowser is expected to line up with
                    // files_fileBrowser_mobile.
                    string file = links.fileBrowser.files_fileBrowser_mobile[i];

                    Texture2D thumbnailTexture = links.fileBrowser.fileTextures_imageBrowser[i];

                    // A 45×45 scaled edit button sits in the thumbnail's top-right corner.
                    Rect editButton_rect = new Rect(filesArea_rects[i].xMax - 45f * links.guiManager.ratio, filesArea_rects[i].yMin,
                        45f * links.guiManager.ratio, 45f * links.guiManager.ratio);

                    // Falls back to the parser's default tile texture when no thumbnail is loaded.
                    // ScaleToFit keeps the image's aspect ratio inside the square.
                    GUI.DrawTexture(filesArea_rects[i],
                        (thumbnailTexture != null) ? thumbnailTexture : links.parser.tileTextureDefault, ScaleMode.ScaleToFit);

                    // Files in the selection list get an orange outline drawn around the thumbnail
                    // at padding distance.
                    if (links.fileBrowser.selectedFiles_fileBrowser_mobile.Contains(file))
                    {
                        links.guiManager.DrawOutline(filesArea_rects[i], filesArea_padding, guitextures.underline_orange, "lrtb");
                    }

                    if (links.guiManagerGeneral.ShowButton(editButton_rect, guitextures.editCollection_editIcon,
                        styles.standartButton_01))
                    {
                        // Opens the crop window with the texture loaded from the file's URI, then
                        // records on collectionEditor that a file image is being cropped and which
                        // index it is.
                        links.guiManager.OpenCloseCropImageWindow(true, links.fileBrowser.GetTextureByUri(links.fileBrowser.files_fileBrowser_mobile[i]));
                        links.collectionEditor.onCropFileImage = true;
                        links.collectionEditor.indexCroppedFileImage = i;
                    }

                    // A thumbnail click counts only if more than 0.1 seconds of real time have
                    // passed since lastTimeSelectImage. Real time is used so that the check does
                    // not depend on the time scale.
                    if (links.guiManagerGeneral.ShowButton(filesArea_rects[i]) &&
                        (Time.realtimeSinceStartup - links.fileBrowser.lastTimeSelectImage) > 0.1f)
                    {
                        FileBrowser_FileItem_Click(i);

                        break;
                    }
                }

                #endregion

                #region titles

                // File names are drawn in a separate pass, using only the file name without its
                // folder, centred under each thumbnail.
                for (int i = 0; i < filesText_rects.Count; i++)
                {
                    links.guiManagerGeneral.ShowLabel(filesText_rects[i],
                        Path.GetFileName(links.fileBrowser.files_fileBrowser_mobile[i]), "434343", 30,
                        TextAnchor.MiddleCenter);
                }

                #endregion
            }

            GUI.EndGroup();
        }

        #endregion
        // Cleared on every call after the lists, so a directory change skips the list buttons for
        // exactly one call.
        links.fileBrowser.onChangeDirectory_fileBrowser = false;
        #region Buttons

        // The done button stays active in every mode and calls FileBrowser_DoneButton_Click.
        if (links.guiManagerGeneral.ShowButton(doneButton_rect, Translator.GetString("Сохранить и закрыть"),
            styles.standartButton_04, "ffffff", 44, TextAnchor.MiddleCenter))
        {
            FileBrowser_DoneButton_Click();
        }

        #endregion

        GUI.EndGroup();
        // The saved GUI state is restored before any overlay is drawn, so overlays are not
        // disabled or faded by this window.
        links.guiManager.EnableGUI(savedGuiState);
        // Overlays are drawn after the window group closes, so they use screen coordinates and
        // appear on top of the browser.
        if (links.guiManager.onShowResourceUnavailableWindow)
        {
            links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.ResourceUnavailable);
        }

        // Drive and computer selection share one picker window, which chooses its content from the
        // flags.
        if (links.fileBrowser.onChangeDrive)
        {
            ShowFileBrowserWindow_ChandeDriveOrComputer();
        }

        if (links.fileBrowser.onChangeComputer)
        {
            ShowFileBrowserWindow_ChandeDriveOrComputer();
        }
    }

    /// <summary>
    /// Draws the picker for computers or drives over the browser. Computer mode takes priority when
    /// both flags are set, and the picker sizes its list from whichever collection is active.
    /// </summary>
    private void ShowFileBrowserWindow_ChandeDriveOrComputer()
    {
        // Only the window width depends on the mode: 900 with thumbnails and 600 without. Unlike
        // the browser, these sizes are not scaled by ratio.
        bool showImages = false;
        if (links.fileBrowser.fileBrowserMode == FileBrowserMode.TilesImages)
        {
            showImages = true;
        }

        else
        {
            showImages = false;
        }

        // If the wait or resource dialog is up, this window is disabled beneath it. Otherwise the
        // GUI is faded with FadeGUI.
        bool dialogShown = links.guiManager.onShowWaitWindow || links.guiManager.onShowResourceUnavailableWindow;
        GUIState savedGuiState = links.guiManager.DisableGUI(dialogShown);
        if (!dialogShown)
        {
            links.guiManager.FadeGUI();
        }

        float windowWidth = showImages ? 900f : 600f;
        // The window is as tall as the screen minus 100 pixels and is centred.
        float windowHeight = Screen.height - 100;
        Rect window_rect = new Rect(Screen.width / 2f - windowWidth / 2f, Screen.height / 2f - windowHeight / 2f, windowWidth, windowHeight);
        GUI.BeginGroup(window_rect, string.Empty, styles.window);
        Rect title_rect = new Rect(0f, 0f, window_rect.width, 50f);
        Rect titleLabel_rect = new Rect(10f, 5f, title_rect.width, 40f);
        float row_height = 30f;
        float row_gap = 5f;
        // The back button fills the first row, with a 5-pixel inset on each side.
        Rect backButton_rect = new Rect(5f, title_rect.yMax + links.guiManagerGeneral.standartOffset_02, window_rect.width - 10f,
            row_height);
        Rect secondRow_rect = new Rect(backButton_rect.xMin, backButton_rect.yMax + row_gap, backButton_rect.width, row_height);
        // The text field takes the second row minus 36 pixels, leaving room for a 30-pixel go
        // button with 2-pixel gaps.
        Rect computerField_rect = new Rect(backButton_rect.xMin, backButton_rect.yMax + row_gap, backButton_rect.width - 32f - 4f, row_height);
        Rect goButton_rect = new Rect(computerField_rect.xMax + 2f, computerField_rect.yMin, 30f, 30f);
        // The bottom band is two rows tall and is used only to bound the list area from below.
        Rect bottomRow_rect = new Rect(backButton_rect.xMin, window_rect.height - row_height * 2f - 5f, backButton_rect.width, row_height * 2f);
        // The list fills the space between the second row and the bottom band, with a row_gap on
        // each side.
        Rect listArea_rect = new Rect(0f, secondRow_rect.yMax + row_gap, window_rect.width,
            bottomRow_rect.yMin - secondRow_rect.yMax - row_gap * 2f);
        // Computers take priority over drives. With neither flag set, the count comes from
        // folders_fileBrowser, a list separate from the browser's folder array.
        int itemsCount = 0;
        if (links.fileBrowser.onChangeComputer)
        {
            itemsCount = links.fileBrowser.computers_fileBrowser.Count;
        }

        else if (links.fileBrowser.onChangeDrive)
        {
            itemsCount = links.fileBrowser.drives_fileBrowser.Count;
        }

        else
        {
            itemsCount = links.fileBrowser.folders_fileBrowser.Count;
        }

        // Unlike the browser, each row here counts its own gap. For example, 20 items need 20×30 +
        // 20×5 = 700 pixels, so a 500-pixel list overflows by 200. The clamp keeps a short list at
        // 0.
        float list_scroll_height = Mathf.Clamp(itemsCount * row_height + itemsCount * row_gap - listArea_rect.height, 0f, 1000000f);
        float scrollFraction = 0f;
        // The picker has no arrow buttons and only reads the stored fractions. The folder fallback
        // reuses the browser's directories fraction.
        if (links.fileBrowser.onChangeComputer)
        {
            scrollFraction = links.guiManager.fileBrowser_computers_scrollValue;
        }

        else if (links.fileBrowser.onChangeDrive)
        {
            scrollFraction = links.guiManager.fileBrowser_drives_scrollValue;
        }

        else
        {
            scrollFraction = links.guiManager.fileBrowser_directories_scrollValue;
        }

        // With zero overflow, the clamp pins the offset to 0 whatever the fraction is.
        float list_scroll_offset = Mathf.Clamp(list_scroll_height * scrollFraction, 0f, list_scroll_height);
        List<Rect> item_rects = new List<Rect>();

        // Items are inset on both sides by the same 5 pixels as the rows above.
        float item_width = listArea_rect.width - secondRow_rect.xMin * 2f;
        for (int i = 0; i < itemsCount; i++)
        {
            item_rects.Add(new Rect(secondRow_rect.xMin, row_height * i + row_gap * i - list_scroll_offset, item_width, row_height));
        }

        // The title stays empty when neither the computer flag nor the drive flag is set.
        string labelText = string.Empty;
        if (links.fileBrowser.onChangeComputer)
        {
            labelText = Translator.GetString("Выбор компьютера");
        }

        else if (links.fileBrowser.onChangeDrive)
        {
            labelText = Translator.GetString("Выбор диска");
        }

        GUI.DrawTexture(title_rect, guitextures.window_title_background, ScaleMode.StretchToFill);
        links.guiManagerGeneral.ShowLabel(titleLabel_rect, labelText, "434343", 50, TextAnchor.MiddleCenter);
        if (links.fileBrowser.onChangeComputer)
        {
            #region parent button

            // Back clears only the computer flag. The window stays open only if onChangeDrive is
            // also set.
            if (links.guiManagerGeneral.ShowButton(backButton_rect, Translator.GetString("назад"), styles.standartButton_01,
                "ffffff", 36, TextAnchor.MiddleCenter))
            {
                links.fileBrowser.onChangeComputer = false;
            }

            #endregion

            #region current computer

            // The text field reads and writes enteredComputer_fileBrowser on every event, so the
            // typed name persists between calls.
            links.fileBrowser.enteredComputer_fileBrowser = GUI.TextField(computerField_rect, links.fileBrowser.enteredComputer_fileBrowser,
                styles.textField_01);
            // The arrow button submits the typed name to ChangeCurrentComputer.
            if (links.guiManagerGeneral.ShowButton(goButton_rect, "→", styles.standartButton_01, "ffffff", 36,
                TextAnchor.MiddleCenter))
            {
                links.fileBrowser.ChangeCurrentComputer(links.fileBrowser.enteredComputer_fileBrowser);
            }

            #endregion

            #region computers area

            GUI.BeginGroup(listArea_rect);

            // The same skip rule as the browser applies: no computer buttons are drawn on a call
            // where the directory-change flag is set.
            if (!links.fileBrowser.onChangeDirectory_fileBrowser)
            {
                #region button

                for (int i = 0; i < item_rects.Count; i++)
                {
                    if (links.guiManagerGeneral.ShowButton(item_rects[i], links.fileBrowser.computers_fileBrowser[i], styles.standartButton_01,
                        "ffffff", 36, TextAnchor.MiddleCenter))
                    {
                        // The loop stops after the first clicked computer.
                        links.fileBrowser.ChangeCurrentComputer(links.fileBrowser.computers_fileBrowser[i]);
                        break;
                    }
                }

                #endregion
            }

            // The flag is cleared here as well, so whichever window runs later in the event clears
            // it.
            links.fileBrowser.onChangeDirectory_fileBrowser = false;
            GUI.EndGroup();

            #endregion
        }

        else if (links.fileBrowser.onChangeDrive)
        {
            #region parent button

            if (links.guiManagerGeneral.ShowButton(backButton_rect, Translator.GetString("назад"), styles.standartButton_01,
                "ffffff", 36, TextAnchor.MiddleCenter))
            {
                // Back closes the drive list without changing the directory.
                links.fileBrowser.onChangeDrive = false;
            }

            #endregion

            #region drives area

            GUI.BeginGroup(listArea_rect);

            if (!links.fileBrowser.onChangeDirectory_fileBrowser)
            {
                #region button

                for (int i = 0; i < item_rects.Count; i++)
                {
                    // Each drive button is labelled with the drive's path.
                    if (links.guiManagerGeneral.ShowButton(item_rects[i], links.fileBrowser.drives_fileBrowser[i].path, styles.standartButton_01,
                        "ffffff", 36, TextAnchor.MiddleCenter))
                    {
                        // This window reads the image browser's folder: the drive opens there.
                        links.fileBrowser.onChangeDrive = false;
                        links.fileBrowser.ChangeCurrentDirectory_Mobile(links.fileBrowser.drives_fileBrowser[i].path);
                        break;
                    }
                }

                #endregion
            }

            links.fileBrowser.onChangeDirectory_fileBrowser = false;
            GUI.EndGroup();

            #endregion
        }

        // The group closes and the saved state is restored, mirroring the disable step at the
        // start of this method.
        GUI.EndGroup();
        links.guiManager.EnableGUI(savedGuiState);
    }

    /// <summary>
    /// Draws the changelog window: a centred panel with a scrollable rich-text body between two
    /// arrow buttons and a close button.
    /// </summary>
    private void ShowChangelogWindow()
    {
        // The width is 1200 scaled pixels. The height takes the shared maximum window height.
        float window_width = 1200f * links.guiManager.ratio;
        float window_height = links.guiManagerGeneral.windows_maxHeight;
        float title_height = 100f * links.guiManager.ratio;

        #region Тексты

        string p_windowTitle = Translator.GetString("Список изменений");

        // A language value of 0 selects the changelog_ru asset. Any other value selects
        // changelog_en.
        string changelog_text =
            ((int) Translator.language == 0) ?
                links.general.changelog_ru.text : links.general.changelog_en.text;

        #endregion

        float closeButton_width = 700f * links.guiManager.ratio;
        float closeButton_height = links.guiManagerGeneral.standartButton_height_01;
        float content_margin = links.guiManagerGeneral.standartOffset_02;
        string p_color = "ffffff";
        int p_fontSize = 44;
        Rect window_rect = new Rect(Screen.width / 2f - window_width / 2f, Screen.height / 2f - window_height / 2f, window_width, window_height);
        Rect title_rect = new Rect(0f, 0f, window_width, title_height);
        Rect closeButton_rect = new Rect(window_rect.width / 2f - closeButton_width / 2f,
            window_rect.height - closeButton_height - links.guiManagerGeneral.standartOffset_02, closeButton_width, closeButton_height);

        float arrowButton_height = 85f * links.guiManager.ratio;
        // The arrows span the content width, one just under the title and one just above the close
        // button.
        Rect arrowUp_rect = new Rect(content_margin, title_rect.yMax + links.guiManagerGeneral.standartOffset_02,
            window_width - content_margin * 2f, arrowButton_height);

        Rect arrowDown_rect = new Rect(arrowUp_rect.xMin, closeButton_rect.yMin - arrowButton_height - links.guiManagerGeneral.standartOffset_02,
            arrowUp_rect.width, arrowUp_rect.height);

        float text_width = window_width - content_margin * 2f;
        // The text area lies between the arrows, with a standartOffset_02 gap below the top arrow
        // and above the bottom arrow.
        float textArea_height = arrowDown_rect.yMin - arrowUp_rect.yMax - links.guiManagerGeneral.standartOffset_02 * 2f;
        // Measures the full height of the text at font size 30, wrapped to the content width, so
        // the overflow can be computed.
        float text_height = CalcHeight_richText(changelog_text, 30, TextAnchor.UpperLeft, text_width, true);
        bool text_required_Vertical = text_height > textArea_height;
        float text_scroll_offset = 0f;
        if (text_required_Vertical)
        {
            // For example, text 1500 pixels tall in a 1000-pixel area overflows by 500, and a
            // fraction of 0.2 shifts it up by 100. The height is stored for the arrow buttons.
            float text_scroll_height = text_height - textArea_height;
            links.guiManagerGeneral.changelog_scrollHeight = text_scroll_height;
            text_scroll_offset = Mathf.Clamp(text_scroll_height * links.guiManagerGeneral.changelog_scrollValue, 0f, text_scroll_height);
        }

        Rect textArea_rect = new Rect(content_margin, arrowUp_rect.yMax + links.guiManagerGeneral.standartOffset_02,
            text_width, textArea_height);

        links.guiManagerGeneral.DrawFadeBackground();
        links.guiManagerGeneral.DrawShadowForWindow(window_rect);
        GUI.BeginGroup(window_rect, string.Empty, styles.window);
        // The title bar is drawn only when the translated title is not empty.
        if (p_windowTitle != string.Empty)
        {
            GUI.DrawTexture(title_rect, guitextures.window_title_background, ScaleMode.StretchToFill);
            links.guiManagerGeneral.ShowLabel(title_rect, p_windowTitle, "434343", 50, TextAnchor.MiddleCenter);
        }

        #region Arrow buttons

        if (links.guiManagerGeneral.ShowButton(arrowDown_rect, guitextures.scrollArrow_down, string.Empty,
            styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft,
            new Rect(arrowDown_rect.width / 2f - 400f * links.guiManager.ratio / 2f,
                arrowDown_rect.height / 2f - 48f * links.guiManager.ratio / 2f, 400f * links.guiManager.ratio,
                48f * links.guiManager.ratio), default(Rect), true))
        {
            // The arrow buttons pass ScrollList the per-frame step, a direction of -1 for down and
            // 1 for up, and the stored overflow height. ScrollList updates the changelog fraction
            // by reference.
            links.guiManagerGeneral.ScrollList(ref links.guiManagerGeneral.changelog_scrollValue,
                (links.guiManagerGeneral.scrollSpeed * Time.deltaTime), -1f, links.guiManagerGeneral.changelog_scrollHeight);
        }

        if (links.guiManagerGeneral.ShowButton(arrowUp_rect, guitextures.scrollArrow_up, string.Empty,
            styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, new Rect(
            arrowUp_rect.width / 2f - 400f * links.guiManager.ratio / 2f,
            arrowUp_rect.height / 2f - 48f * links.guiManager.ratio / 2f, 400f * links.guiManager.ratio,
            48f * links.guiManager.ratio), default(Rect), true))
        {
            links.guiManagerGeneral.ScrollList(ref links.guiManagerGeneral.changelog_scrollValue,
                (links.guiManagerGeneral.scrollSpeed * Time.deltaTime), 1f, links.guiManagerGeneral.changelog_scrollHeight);
        }

        #endregion

        // The text group clips the label, which is drawn at its full height and moved up by the
        // scroll offset.
        GUI.BeginGroup(textArea_rect);

        // An empty changelog draws no label at all.
        if (changelog_text != string.Empty)
        {
            links.guiManagerGeneral.ShowLabel(new Rect(0f, -text_scroll_offset, textArea_rect.width, text_height), changelog_text,
                null, null, "434343", 30, TextAnchor.UpperLeft, true);
        }

        GUI.EndGroup();
        // Closing goes through OpenCloseChangelogWindow(false) rather than clearing a flag
        // directly.
        if (links.guiManagerGeneral.ShowButton(closeButton_rect, Translator.GetString("Закрыть"), styles.standartButton_01,
            p_color, p_fontSize, TextAnchor.MiddleCenter))
        {
            links.guiManager.OpenCloseChangelogWindow(false);
        }

        GUI.EndGroup();
    }
}
