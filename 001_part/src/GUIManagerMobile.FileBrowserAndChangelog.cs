using UnityEngine;
using System.IO;
using System.Collections.Generic;
using System;
using System.Linq;
using Rect = UnityEngine.Rect;

public partial class GUIManagerMobile : MonoBehaviour
{
    public Links links;

    public GUITexturesMobile guitextures;

    public StylesMobile styles;

    public Rect fileBrowser_filesArea_rect_world;

    public Rect fileBrowser_directoriesArea_rect_world;

    private void ShowFileBrowserWindow()
    {
        // Only the image-loading mode shows the file thumbnail grid; the directory modes show
        // folders alone across the full width.
        bool flag = false;
        if (links.fileBrowser.fileBrowserMode == FileBrowserMode.TilesImages)
        {
            flag = true;
        }

        else
        {
            flag = false;
        }

        string text = string.Empty;
        if (links.fileBrowser.fileBrowserMode == FileBrowserMode.TilesImages)
        {
            if (links.guiManager.orientation == Orientation.Horizontal)
            {
                text = Translator.GetString(
                    "Выберите папку, из которой вы бы хотели загрузить изображение\nдля создания текстуры плитки");
            }

            else
            {
                text = Translator.GetString(
                    "Выберите папку,\nиз которой вы бы хотели загрузить изображение\nдля создания текстуры плитки");
            }
        }

        else if (links.fileBrowser.fileBrowserMode == FileBrowserMode.SaveDirectory)
        {
            if (links.guiManager.orientation == Orientation.Horizontal)
            {
                text = Translator.GetString(
                    "Выберите папку с сохранениями");
            }

            else
            {
                text = Translator.GetString(
                    "Выберите папку с сохранениями");
            }
        }

        else if (links.fileBrowser.fileBrowserMode == FileBrowserMode.LoadDirectory)
        {
            if (links.guiManager.orientation == Orientation.Horizontal)
            {
                text = Translator.GetString(
                    "Выберите папку с сохранениями");
            }

            else
            {
                text = Translator.GetString(
                    "Выберите папку с сохранениями");
            }
        }

        else if (links.fileBrowser.fileBrowserMode == FileBrowserMode.PrintDirectory)
        {
            if (links.guiManager.orientation == Orientation.Horizontal)
            {
                text = Translator.GetString(
                    "Выберите папку с распечатками");
            }

            else
            {
                text = Translator.GetString(
                    "Выберите папку с распечатками");
            }
        }

        float num = links.guiManagerGeneral.windows_maxWidth;
        float num2 = links.guiManagerGeneral.windows_maxHeight;
        Rect rect = new Rect((float) Screen.width / 2f - num / 2f, (float) Screen.height / 2f - num2 / 2f, num, num2);
        float num3 = 60f * links.guiManager.ratio;
        float num4 = 212f * links.guiManager.ratio;
        float num5 = 50f * links.guiManager.ratio;
        float num6 = num4 + num5;
        float p_width = 45f * links.guiManager.ratio;
        float num7 = 60f * links.guiManager.ratio;
        float num8 = 85f * links.guiManager.ratio;
        float num9 = 12f * links.guiManager.ratio;
        Rect rect2 = new Rect(0f, 0f, num,
            (links.guiManager.orientation == Orientation.Horizontal)
                ? (160f * links.guiManager.ratio)
                : (240f * links.guiManager.ratio));
        Rect rect3 = new Rect(num7, rect2.yMax + 40f * links.guiManager.ratio, num - num7 * 2f, 60f * links.guiManager.ratio);
        Rect areaRect = new Rect(num - links.guiManagerGeneral.standartButton_width_01 - num7, num2 - links.guiManagerGeneral.standartButton_height_01 - num7, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);
        float num10 = 0f;
        // With thumbnails shown, the folder column has a fixed width and the file grid gets the
        // rest; otherwise folders fill the window minus its margins.
        if (flag)
        {
            if (links.guiManager.orientation == Orientation.Horizontal)
            {
                num10 = 710f * links.guiManager.ratio;
            }

            else
            {
                num10 = 400f * links.guiManager.ratio;
            }
        }

        else
        {
            num10 = num - num7 * 2f;
        }

        Rect directoriesArrowUpRect = new Rect(num7, rect3.yMax + 20f * links.guiManager.ratio, num10, num8);
        Rect directoriesArrowDownRect = new Rect(directoriesArrowUpRect.xMin, areaRect.yMin - num8 - links.guiManagerGeneral.standartOffset_02, directoriesArrowUpRect.width, num8);
        Rect rect4 = new Rect(directoriesArrowUpRect.xMax + num7, rect3.yMax + 20f * links.guiManager.ratio, num - directoriesArrowUpRect.xMax - num7 * 2f, num8);
        Rect filesArrowDownRect = new Rect(rect4.xMin, areaRect.yMin - num8 - links.guiManagerGeneral.standartOffset_02, rect4.width, num8);
        Rect rect5 = new Rect(directoriesArrowDownRect.xMin, directoriesArrowDownRect.yMax + links.guiManagerGeneral.standartOffset_02, Mathf.Min(directoriesArrowDownRect.width, areaRect.xMin - num7 - directoriesArrowDownRect.xMin), directoriesArrowDownRect.height);
        float num11 = rect4.yMax + links.guiManagerGeneral.standartOffset_02;
        float num12 = filesArrowDownRect.yMin - num11 - links.guiManagerGeneral.standartOffset_02;
        float width_folders = directoriesArrowUpRect.width;
        float width_files = rect4.width;
        int num13 = Mathf.FloorToInt(width_files / (num6 + p_width));
        int num14 = Mathf.FloorToInt(num12 / (num6 + p_width));
        // Rows needed for all thumbnails. Zero files give zero rows and no scrolling; if the files
        // area is narrower than one thumbnail plus gap, num13 is zero and the float division
        // yields infinity or NaN before CeilToInt.
        int num15 = Mathf.CeilToInt((float) links.fileBrowser.files_fileBrowser_mobile.Length / (float) num13);
        bool flag2 = num15 > num14;
        float num16 = 0f;
        if (flag2)
        {
            // Overflow height is the full grid height minus the visible height, with gaps only
            // between rows. Example: ratio 1 gives num6 = 262 and p_width = 45, so 4 rows take
            // 262*4 + 45*3 = 1183; with num12 = 900 the overflow is 283.
            float num17 = num6 * num15 + p_width * (num15 - 1) -
                          num12;
            // The arrow buttons divide by this height, so scroll speed stays the same in pixels
            // whatever the list length. The height is only written when the content overflows, so
            // otherwise the previous value stays.
            links.guiManager.fileBrowser_files_scrollHeight = num17;
            // The stored scroll value is a 0..1 fraction of the overflow; clamping keeps the
            // offset inside the grid even when the fraction has drifted past either end.
            num16 = Mathf.Clamp(num17 * links.guiManager.fileBrowser_files_scrollValue, 0f, num17);
        }

        int num18 = links.fileBrowser.folders_fileBrowser_mobile.Length;
        int num19 = Mathf.FloorToInt(num12 / (num3 + links.guiManagerGeneral.standartOffset_03));
        bool flag3 = num18 > num19;
        float num20 = 0f;
        if (flag3)
        {
            // Same overflow rule for folder rows: n rows of num3 with n-1 gaps, minus the visible
            // height.
            float num21 = num3 * num18 +
                          links.guiManagerGeneral.standartOffset_03 * (num18 - 1) - num12;
            links.guiManager.fileBrowser_directories_scrollHeight = num21;
            num20 = Mathf.Clamp(num21 * links.guiManager.fileBrowser_directories_scrollValue, 0f, num21);
        }

        Rect rect6 = new Rect(num7, num11, width_folders, num12);
        Rect rect7 = new Rect(rect6.xMax + num7, num11, width_files, num12);
        // Screen-space copies of the two list areas, stored so that code outside this IMGUI group
        // can hit-test them in screen coordinates.
        fileBrowser_directoriesArea_rect_world = new Rect(rect.xMin + rect6.xMin, rect.yMin + rect6.yMin, rect6.width,
            rect6.height);

        fileBrowser_filesArea_rect_world = new Rect(rect.xMin + rect7.xMin, rect.yMin + rect7.yMin, rect7.width, rect7.height);

        List<Rect> list = new List<Rect>();
        for (int i = 0; i < num18; i++)
        {
            list.Add(new Rect(0f, num3 * i + links.guiManagerGeneral.standartOffset_03 * i -
                                  num20, rect6.width, num3));
        }

        List<Rect> list2 = new List<Rect>();
        List<Rect> list3 = new List<Rect>();
        // Thumbnails are laid out only where images are chosen: the folder modes leave no width
        // for them.
        for (int i = 0; flag && i < links.fileBrowser.files_fileBrowser_mobile.Length; i++)
        {
            // Each thumbnail is placed relative to the one before it, so rects must be added in
            // file order.
            Rect previousFileAreaRect = (list2.Count == 0) ? default(Rect) : list2[list2.Count - 1];
            Rect item2 = new Rect();
            if (i == 0)
            {
                item2 = new Rect(num9, num9 - num16, num4, num4);
            }

            else if (i % Mathf.Max(num13, 1) != 0f)
            {
                item2 = new Rect(previousFileAreaRect.xMax + p_width, previousFileAreaRect.yMin, num4, num4);
            }

            else
            {
                item2 = new Rect(num9, previousFileAreaRect.yMax + num5 + p_width, num4, num4);
            }

            list2.Add(item2);
            // The file name label sits directly under its thumbnail and is num5 tall, which is why
            // num6 = num4 + num5 is the row pitch used for the grid.
            list3.Add(new Rect(item2.xMin, item2.yMax, item2.width, num5));
        }

        // The whole browser becomes inactive while any child dialog is open, so clicks reach only
        // that dialog. EnableGUI below must receive this same state to restore it.
        GUIState gUIState = links.guiManager.DisableGUI(links.guiManager.onShowResourceUnavailableWindow ||
                                                        links.guiManager.onShowCropImageWindow ||
                                                        links.fileBrowser.onChangeComputer ||
                                                        links.fileBrowser.onChangeDrive,
            links.guiManager.fadeColor_02);
        links.guiManagerGeneral.DrawFadeBackground();
        links.guiManagerGeneral.DrawShadowForWindow(rect);
        GUI.BeginGroup(rect, string.Empty, styles.window);
        #region Arrow buttons

        if (links.guiManagerGeneral.ShowButton(directoriesArrowDownRect, guitextures.scrollArrow_down, string.Empty,
            styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft,
            new Rect(directoriesArrowDownRect.width / 2f - 400f * links.guiManager.ratio / 2f,
                directoriesArrowDownRect.height / 2f - 48f * links.guiManager.ratio / 2f, 400f * links.guiManager.ratio,
                48f * links.guiManager.ratio), default(Rect), true))
        {
            // Down arrow increases the 0..1 fraction. Dividing speed by overflow height turns
            // pixels per second into fraction per second; the step is taken only while the list
            // overflows, as the height is written only then.
            if (flag3) links.guiManager.fileBrowser_directories_scrollValue +=
                (links.guiManagerGeneral.scrollSpeed / links.guiManager.fileBrowser_directories_scrollHeight) *
                Time.deltaTime;
        }

        if (links.guiManagerGeneral.ShowButton(directoriesArrowUpRect, guitextures.scrollArrow_up, string.Empty,
            styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, new Rect(
            directoriesArrowUpRect.width / 2f - 400f * links.guiManager.ratio / 2f,
            directoriesArrowUpRect.height / 2f - 48f * links.guiManager.ratio / 2f, 400f * links.guiManager.ratio,
            48f * links.guiManager.ratio), default(Rect), true))
        {
            if (flag3) links.guiManager.fileBrowser_directories_scrollValue -=
                (links.guiManagerGeneral.scrollSpeed / links.guiManager.fileBrowser_directories_scrollHeight) *
                Time.deltaTime;
        }

        if (flag)
        {
            if (links.guiManagerGeneral.ShowButton(filesArrowDownRect, guitextures.scrollArrow_down, string.Empty,
                styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft,
                new Rect(filesArrowDownRect.width / 2f - 400f * links.guiManager.ratio / 2f,
                    filesArrowDownRect.height / 2f - 48f * links.guiManager.ratio / 2f, 400f * links.guiManager.ratio,
                    48f * links.guiManager.ratio), default(Rect), true))
            {
                if (flag2) links.guiManager.fileBrowser_files_scrollValue +=
                    (links.guiManagerGeneral.scrollSpeed / links.guiManager.fileBrowser_files_scrollHeight) *
                    Time.deltaTime;
            }

            if (links.guiManagerGeneral.ShowButton(rect4, guitextures.scrollArrow_up, string.Empty,
                styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft,
                new Rect(rect4.width / 2f - 400f * links.guiManager.ratio / 2f,
                    rect4.height / 2f - 48f * links.guiManager.ratio / 2f, 400f * links.guiManager.ratio,
                    48f * links.guiManager.ratio), default(Rect), true))
            {
                if (flag2) links.guiManager.fileBrowser_files_scrollValue -=
                    (links.guiManagerGeneral.scrollSpeed / links.guiManager.fileBrowser_files_scrollHeight) *
                    Time.deltaTime;
            }
        }

        #endregion

        GUI.DrawTexture(rect2, guitextures.window_title_background, ScaleMode.StretchToFill);
        links.guiManagerGeneral.ShowLabel(rect2, text, "434343", 50, TextAnchor.MiddleCenter);
        #region parent and old folder areas

        GUI.BeginGroup(rect3);

        #region Path area

        // The root ("/" or a drive) is the first crumb, the folders below it follow.
        string root = Path.GetPathRoot(links.fileBrowser.currentDirectory_fileBrowser_mobile);
        string[] array = new[] { root }.Concat(links.fileBrowser.currentDirectory_fileBrowser_mobile.Substring(root.Length).Split(new[]
        {
            Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar
        }, StringSplitOptions.RemoveEmptyEntries)).ToArray();

        List<Rect> list4 = new List<Rect>();
        float width = styles.label_ul_48.CalcSize(new GUIContent(" > ")).x + 3f;

        // Path crumbs are laid out right to left from the last segment, so the current folder
        // stays visible at the right edge and long paths run off the left.
        for (int i = array.Length - 1; i >= 0; i--)
        {
            float width2 = styles.label_ul_48.CalcSize(new GUIContent(array[i])).x;
            // The last segment is anchored to the group's right edge; each earlier one is placed
            // left of the previous rect, one separator width further out.
            Rect rect8 = (i == (array.Length - 1))
                ? new Rect(rect3.width - width2 - width, 0f, width2, rect3.height)
                : new Rect(list4[list4.Count - 1].xMin - width2 - width, 0f, width2, rect3.height);

            list4.Add(rect8);

            // The current folder is drawn grey and its ancestors blue, as links.
            if (GUI.Button(rect8,
                "<color=#" + ((i == (array.Length - 1)) ? "919191" : "2a80b9") + ">" + array[i] + "</color>",
                styles.label_ul_48))
            {
                FileBrowser_ParentItem_Click(i, array);
            }

            // A separator follows every crumb except the last, drawn in the gap reserved to its
            // right.
            if (i < (array.Length - 1))
            {
                GUI.Label(
                    new Rect(rect8.xMax, rect8.yMin, width, rect8.height), "<color=#2a80b9> > </color>",
                    styles.label_ul_48);
            }
        }

        #endregion

        GUI.EndGroup();
        #endregion
        #region drives choosing

        if (links.guiManagerGeneral.ShowButton(rect5, Translator.GetString("Выбрать диск"), styles.standartButton_01,
            "ffffff", 36, TextAnchor.MiddleCenter))
        {
            links.fileBrowser.onChangeDrive = true;
            links.fileBrowser.drives_fileBrowser = links.fileBrowser.GetListDrives(links.fileBrowser.currentComputer_fileBrowser);
        }
        #endregion
        #region directories area

        GUI.BeginGroup(rect6);
        #region button

        // After a directory change the folder and file lists refer to the new directory while the
        // rects were built from the old counts, so buttons are skipped for that frame. The flag is
        // cleared after drawing.
        if (!links.fileBrowser.onChangeDirectory_fileBrowser)
        {
            for (int i = 0; i < list.Count; i++)
            {
                bool flag4 = (i % 2f) == 0f;
                if (flag4)
                {
                    GUI.DrawTexture(list[i], guitextures.window_title_background, ScaleMode.StretchToFill);
                }

                if (links.guiManagerGeneral.ShowButton(list[i], null,
                    new DirectoryInfo(links.fileBrowser.folders_fileBrowser_mobile[i]).Name, null, "434343", 48,
                    TextAnchor.MiddleLeft, default(Rect),
                    new Rect(30f * links.guiManager.ratio, 0f,
                        list[i].width - 30f * links.guiManager.ratio, list[i].height), false))
                {
                    FileBrowser_DirectoryItem_Click(i);
                    // The click replaces the folder list, so the loop stops to keep from indexing
                    // into the changed array.
                    break;
                }
            }
        }

        #endregion

        GUI.EndGroup();
        #endregion
        #region files area

        if (flag)
        {
            GUI.BeginGroup(rect7);
            if (!links.fileBrowser.onChangeDirectory_fileBrowser)
            {
                #region button

                for (int i = 0; i < list2.Count; i++)
                {
                    string file = links.fileBrowser.files_fileBrowser_mobile[i];

                    Texture2D texture2D = links.fileBrowser.fileTextures_imageBrowser[i];

                    Rect rect9 = new Rect(list2[i].xMax - 45f * links.guiManager.ratio, list2[i].yMin,
                        45f * links.guiManager.ratio, 45f * links.guiManager.ratio);

                    GUI.DrawTexture(list2[i],
                        (texture2D != null) ? texture2D : links.parser.tileTextureDefault, ScaleMode.ScaleToFit);

                    if (links.fileBrowser.selectedFiles_fileBrowser_mobile.Contains(file))
                    {
                        links.guiManager.DrawOutline(list2[i], num9, guitextures.underline_orange, "lrtb");
                    }

                    // The edit icon is drawn before the thumbnail button so it is tested first for
                    // a click in that corner.
                    if (links.guiManagerGeneral.ShowButton(rect9, guitextures.editCollection_editIcon,
                        styles.standartButton_01))
                    {
                        links.guiManager.OpenCloseCropImageWindow(true, links.fileBrowser.GetTextureByUri(links.fileBrowser.files_fileBrowser_mobile[i]));
                        links.collectionEditor.onCropFileImage = true;
                        links.collectionEditor.indexCroppedFileImage = i;
                    }

                    // Taps closer than 0.1 s to the last selection are ignored, so one touch is
                    // not handled as several quick toggles.
                    if (links.guiManagerGeneral.ShowButton(list2[i]) &&
                        (Time.realtimeSinceStartup - links.fileBrowser.lastTimeSelectImage) > 0.1f)
                    {
                        FileBrowser_FileItem_Click(i);

                        // Stops the loop after a selection, for the same reason as the folder
                        // click.
                        break;
                    }
                }

                #endregion

                #region titles

                for (int i = 0; i < list3.Count; i++)
                {
                    links.guiManagerGeneral.ShowLabel(list3[i],
                        Path.GetFileName(links.fileBrowser.files_fileBrowser_mobile[i]), "434343", 30,
                        TextAnchor.MiddleCenter);
                }

                #endregion
            }

            GUI.EndGroup();
        }

        #endregion
        // Cleared here so the skip covers only the frame on which the directory changed.
        links.fileBrowser.onChangeDirectory_fileBrowser = false;
        #region Buttons

        if (links.guiManagerGeneral.ShowButton(areaRect, Translator.GetString("Сохранить и закрыть"),
            styles.standartButton_04, "ffffff", 44, TextAnchor.MiddleCenter))
        {
            FileBrowser_DoneButton_Click();
        }

        #endregion

        GUI.EndGroup();
        links.guiManager.EnableGUI(gUIState);
        // Child dialogs are drawn after the main group closes and the GUI is re-enabled, so they
        // appear on top and take input.
        if (links.guiManager.onShowResourceUnavailableWindow)
        {
            links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.ResourceUnavailable);
        }

        // Both flags lead to the same window, which checks the computer flag first to choose its
        // content.
        if (links.fileBrowser.onChangeDrive)
        {
            ShowFileBrowserWindow_ChandeDriveOrComputer();
        }

        if (links.fileBrowser.onChangeComputer)
        {
            ShowFileBrowserWindow_ChandeDriveOrComputer();
        }
    }

    private void ShowFileBrowserWindow_ChandeDriveOrComputer()
    {
        bool flag = false;
        if (links.fileBrowser.fileBrowserMode == FileBrowserMode.TilesImages)
        {
            flag = true;
        }

        else
        {
            flag = false;
        }

        // While the wait or unavailable-resource dialog is up, this window is disabled and not
        // faded again, since the dialog already provides the fade.
        bool flag2 = links.guiManager.onShowWaitWindow || links.guiManager.onShowResourceUnavailableWindow;
        GUIState gUIState = links.guiManager.DisableGUI(flag2);
        if (!flag2)
        {
            links.guiManager.FadeGUI();
        }

        float num = flag ? 900f : 600f;
        float num2 = Screen.height - 100;
        Rect rect = new Rect((float) Screen.width / 2f - num / 2f, (float) Screen.height / 2f - num2 / 2f, num, num2);
        GUI.BeginGroup(rect, string.Empty, styles.window);
        Rect rect2 = new Rect(0f, 0f, rect.width, 50f);
        Rect areaRect = new Rect(10f, 5f, rect2.width, 40f);
        float p_height = 30f;
        float num3 = 5f;
        Rect areaRect2 = new Rect(5f, rect2.yMax + links.guiManagerGeneral.standartOffset_02, rect.width - 10f,
            p_height);
        Rect areaRect3 = new Rect(areaRect2.xMin, areaRect2.yMax + num3, areaRect2.width, p_height);
        // The text field shares the row below the back button with the 30 px go button, leaving 2
        // px gaps; 32 + 4 covers the button and both gaps.
        Rect areaRect4 = new Rect(areaRect2.xMin, areaRect2.yMax + num3, areaRect2.width - 32f - 4f, p_height);
        Rect areaRect5 = new Rect(areaRect4.xMax + 2f, areaRect4.yMin, 30f, 30f);
        Rect areaRect6 = new Rect(areaRect2.xMin, rect.height - p_height * 2f - 5f, areaRect2.width, p_height * 2f);
        Rect areaRect7 = new Rect(0f, areaRect3.yMax + num3, rect.width,
            areaRect6.yMin - areaRect3.yMax - num3 * 2f);
        int num4 = 0;
        if (links.fileBrowser.onChangeComputer)
        {
            num4 = links.fileBrowser.computers_fileBrowser.Count;
        }

        else if (links.fileBrowser.onChangeDrive)
        {
            num4 = links.fileBrowser.drives_fileBrowser.Count;
        }

        else
        {
            num4 = links.fileBrowser.folders_fileBrowser.Count;
        }

        // Overflow of the list height, kept at zero or above; the upper clamp only bounds the
        // value.
        float num5 = Mathf.Clamp(num4 * p_height + num4 * num3 - areaRect7.height, 0f, 1000000f);
        float t = 0f;
        if (links.fileBrowser.onChangeComputer)
        {
            t = links.guiManager.fileBrowser_computers_scrollValue;
        }

        else if (links.fileBrowser.onChangeDrive)
        {
            t = links.guiManager.fileBrowser_drives_scrollValue;
        }

        else
        {
            t = links.guiManager.fileBrowser_directories_scrollValue;
        }

        // Uses the scroll fraction of whichever list is shown, so each of the three lists keeps
        // its own position.
        float num6 = Mathf.Clamp(num5 * t, 0f, num5);
        List<Rect> list = new List<Rect>();

        float width = areaRect7.width - areaRect3.xMin * 2f;
        for (int i = 0; i < num4; i++)
        {
            list.Add(new Rect(areaRect3.xMin, p_height * i + num3 * i - num6, width, p_height));
        }

        string text = string.Empty;
        if (links.fileBrowser.onChangeComputer)
        {
            text = Translator.GetString("Выбор компьютера");
        }

        else if (links.fileBrowser.onChangeDrive)
        {
            text = Translator.GetString("Выбор диска");
        }

        GUI.DrawTexture(rect2, guitextures.window_title_background, ScaleMode.StretchToFill);
        links.guiManagerGeneral.ShowLabel(areaRect, text, "434343", 50, TextAnchor.MiddleCenter);
        if (links.fileBrowser.onChangeComputer)
        {
            #region parent button

            if (links.guiManagerGeneral.ShowButton(areaRect2, Translator.GetString("назад"), styles.standartButton_01,
                "ffffff", 36, TextAnchor.MiddleCenter))
            {
                links.fileBrowser.onChangeComputer = false;
            }

            #endregion

            #region current computer

            links.fileBrowser.enteredComputer_fileBrowser = GUI.TextField(areaRect4, links.fileBrowser.enteredComputer_fileBrowser,
                styles.textField_01);
            if (links.guiManagerGeneral.ShowButton(areaRect5, "→", styles.standartButton_01, "ffffff", 36,
                TextAnchor.MiddleCenter))
            {
                links.fileBrowser.ChangeCurrentComputer(links.fileBrowser.enteredComputer_fileBrowser);
            }

            #endregion

            #region computers area

            GUI.BeginGroup(areaRect7);

            if (!links.fileBrowser.onChangeDirectory_fileBrowser)
            {
                #region button

                for (int i = 0; i < list.Count; i++)
                {
                    if (links.guiManagerGeneral.ShowButton(list[i], links.fileBrowser.computers_fileBrowser[i], styles.standartButton_01,
                        "ffffff", 36, TextAnchor.MiddleCenter))
                    {
                        links.fileBrowser.ChangeCurrentComputer(links.fileBrowser.computers_fileBrowser[i]);
                        break;
                    }
                }

                #endregion
            }

            // Clears the skip flag set when the computer changes, as in the main browser.
            links.fileBrowser.onChangeDirectory_fileBrowser = false;
            GUI.EndGroup();

            #endregion
        }

        else if (links.fileBrowser.onChangeDrive)
        {
            #region parent button

            if (links.guiManagerGeneral.ShowButton(areaRect2, Translator.GetString("назад"), styles.standartButton_01,
                "ffffff", 36, TextAnchor.MiddleCenter))
            {
                links.fileBrowser.onChangeDrive = false;
            }

            #endregion

            #region drives area

            GUI.BeginGroup(areaRect7);

            if (!links.fileBrowser.onChangeDirectory_fileBrowser)
            {
                #region button

                for (int i = 0; i < list.Count; i++)
                {
                    if (links.guiManagerGeneral.ShowButton(list[i], links.fileBrowser.drives_fileBrowser[i].path, styles.standartButton_01,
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

        GUI.EndGroup();
        links.guiManager.EnableGUI(gUIState);
    }

    private void ShowChangelogWindow()
    {
        float p_width = 1200f * links.guiManager.ratio;
        float height = links.guiManagerGeneral.windows_maxHeight;
        float p_height = 100f * links.guiManager.ratio;

        #region Тексты

        string p_windowTitle = Translator.GetString("Список изменений");

        // Language 0 reads the Russian changelog asset; every other language falls back to the
        // English one.
        string p_textString =
            ((int) Translator.language == 0) ?
                links.general.changelog_ru.text : links.general.changelog_en.text;

        #endregion

        float p_width2 = 700f * links.guiManager.ratio;
        float p_height2 = links.guiManagerGeneral.standartButton_height_01;
        float num = links.guiManagerGeneral.standartOffset_02;
        string p_color = "ffffff";
        int p_fontSize = 44;
        Rect rect = new Rect(Screen.width / 2f - p_width / 2f, Screen.height / 2f - height / 2f, p_width, height);
        Rect areaRect = new Rect(0f, 0f, p_width, p_height);
        Rect p_areaRect = new Rect(rect.width / 2f - p_width2 / 2f,
            rect.height - p_height2 - links.guiManagerGeneral.standartOffset_02, p_width2, p_height2);

        float p_height3 = 85f * links.guiManager.ratio;
        Rect areaRect2 = new Rect(num, areaRect.yMax + links.guiManagerGeneral.standartOffset_02,
            p_width - num * 2f, p_height3);

        Rect areaRect3 = new Rect(areaRect2.xMin, p_areaRect.yMin - p_height3 - links.guiManagerGeneral.standartOffset_02,
            areaRect2.width, areaRect2.height);

        float num2 = p_width - num * 2f;
        // Visible height is the space between the up and down arrow rows, minus an offset on each
        // side.
        float num3 = areaRect3.yMin - areaRect2.yMax - links.guiManagerGeneral.standartOffset_02 * 2f;
        // Measures the rich text at the column width to find out how far it overflows the area
        // between the arrows.
        float num4 = CalcHeight_richText(p_textString, 30, TextAnchor.UpperLeft, num2, true);
        bool flag = num4 > num3;
        float num5 = 0f;
        if (flag)
        {
            float num6 = num4 - num3;
            links.guiManagerGeneral.changelog_scrollHeight = num6;
            num5 = Mathf.Clamp(num6 * links.guiManagerGeneral.changelog_scrollValue, 0f, num6);
        }

        Rect areaRect4 = new Rect(num, areaRect2.yMax + links.guiManagerGeneral.standartOffset_02,
            num2, num3);

        links.guiManagerGeneral.DrawFadeBackground();
        links.guiManagerGeneral.DrawShadowForWindow(rect);
        GUI.BeginGroup(rect, string.Empty, styles.window);
        if (p_windowTitle != string.Empty)
        {
            GUI.DrawTexture(areaRect, guitextures.window_title_background, ScaleMode.StretchToFill);
            links.guiManagerGeneral.ShowLabel(areaRect, p_windowTitle, "434343", 50, TextAnchor.MiddleCenter);
        }

        #region Arrow buttons

        if (links.guiManagerGeneral.ShowButton(areaRect3, guitextures.scrollArrow_down, string.Empty,
            styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft,
            new Rect(areaRect3.width / 2f - 400f * links.guiManager.ratio / 2f,
                areaRect3.height / 2f - 48f * links.guiManager.ratio / 2f, 400f * links.guiManager.ratio,
                48f * links.guiManager.ratio), default(Rect), true))
        {
            // The changelog scrolls through ScrollList; -1 is passed for down and 1 for up.
            links.guiManagerGeneral.ScrollList(ref links.guiManagerGeneral.changelog_scrollValue,
                (links.guiManagerGeneral.scrollSpeed * Time.deltaTime), -1f, links.guiManagerGeneral.changelog_scrollHeight);
        }

        if (links.guiManagerGeneral.ShowButton(areaRect2, guitextures.scrollArrow_up, string.Empty,
            styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, new Rect(
            areaRect2.width / 2f - 400f * links.guiManager.ratio / 2f,
            areaRect2.height / 2f - 48f * links.guiManager.ratio / 2f, 400f * links.guiManager.ratio,
            48f * links.guiManager.ratio), default(Rect), true))
        {
            links.guiManagerGeneral.ScrollList(ref links.guiManagerGeneral.changelog_scrollValue,
                (links.guiManagerGeneral.scrollSpeed * Time.deltaTime), 1f, links.guiManagerGeneral.changelog_scrollHeight);
        }

        #endregion

        GUI.BeginGroup(areaRect4);

        if (p_textString != string.Empty)
        {
            // The label is drawn at full height, moved up by the scroll offset; the group clips it
            // to the visible area.
            links.guiManagerGeneral.ShowLabel(new Rect(0f, -num5, areaRect4.width, num4), p_textString,
                null, null, "434343", 30, TextAnchor.UpperLeft, true);
        }

        GUI.EndGroup();
        if (links.guiManagerGeneral.ShowButton(p_areaRect, Translator.GetString("Закрыть"), styles.standartButton_01,
            p_color, p_fontSize, TextAnchor.MiddleCenter))
        {
            links.guiManager.OpenCloseChangelogWindow(false);
        }

        GUI.EndGroup();
    }
}
