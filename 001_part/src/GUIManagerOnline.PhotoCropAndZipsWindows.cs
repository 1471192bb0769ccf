/*
 * Draws four centred immediate-mode dialogs for this partial GUI manager: a live camera capture
 * window, a crop window for a captured image, a scrollable browser of zip brands and their
 * collections, and a prompt for a tile-source web address. Each method rebuilds its whole layout
 * on every call from links.guiManager.ratio. Every size is a design value scaled to the current
 * screen, and window sizes are also clamped to the shared maximums. Controls are placed inside
 * GUI.BeginGroup blocks, so their rects are relative to the window and must be offset by the
 * window origin when screen coordinates are needed, as the crop and zip-browser code does. Button
 * presses are passed to click handlers or to the shared links objects, which own the state these
 * windows read.
 */
using UnityEngine;

public partial class GUIManagerOnline : MonoBehaviour {

    /// <summary>
    /// Shows the camera feed when links.general.webcamtexture exists, and otherwise a placeholder
    /// tile with an arrow icon. The left button cancels and the right one takes the picture. Being
    /// immediate-mode, it has to run on every GUI pass while the window is open.
    /// </summary>
    private void ShowPhotoWindow()
    {
        // Gap between the window edge and its contents, scaled like every other design size here.
        float windowOffset = 40 * links.guiManager.ratio;
        //Окно
        float windowWidth = Mathf.Clamp(1265 * links.guiManager.ratio, 1, links.guiManagerGeneral.windows_maxWidth);
        // The clamp keeps the window at least 1 pixel and no larger than the shared maximum; e.g.
        // with ratio 0.5 the height is 585 unless the maximum is smaller.
        float windowHeight = Mathf.Clamp(1170 * links.guiManager.ratio, 1, links.guiManagerGeneral.windows_maxHeight);
        // Centres the window on the screen; the rects after this are relative to it, because they
        // are used inside the group it opens.
        Rect window_01 = new Rect(Screen.width / 2f - windowWidth / 2, Screen.height / 2f - windowHeight / 2, windowWidth, windowHeight);

        //Заголовок
        Rect window_windowTitle = new Rect(windowOffset, 0, window_01.width - windowOffset * 2, 175 * links.guiManager.ratio);

        //Кнопки
        Rect window_cancelButton = new Rect(windowWidth - links.guiManagerGeneral.standartButton_width_01 - windowOffset, windowHeight - links.guiManagerGeneral.standartButton_height_01 - windowOffset, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);
        // Left-hand rect on the same row as window_cancelButton and with its size; this left rect
        // carries the Cancel button, and the right-hand window_cancelButton carries the capture
        // button.
        Rect window_doneButton = new Rect(windowOffset, window_cancelButton.yMin, window_cancelButton.width, window_cancelButton.height);

        //Область контента
        Rect window_contentField = new Rect(windowOffset, window_windowTitle.yMax, windowWidth - windowOffset * 2, window_cancelButton.yMin - window_windowTitle.yMax - windowOffset);

        //Колонка окошка
        Rect window_contentField_rowIcon_01 = new Rect(window_contentField.xMin + (window_contentField.width / 2) - ((157 * links.guiManager.ratio) / 2), window_contentField.yMin + (window_contentField.height / 2) - ((204 * links.guiManager.ratio) / 2), 157 * links.guiManager.ratio, 204 * links.guiManager.ratio);

        ///////////////////////////////

        //Начало окна
        GUI.BeginGroup(window_01, string.Empty, styles.window);

        //Заголовок окна
        links.guiManagerGeneral.ShowLabel(window_windowTitle, Translator.GetString("Наведите объектив камеры на плитку\nи сделайте снимок"), "434343", 48, TextAnchor.MiddleLeft);

        ///////////////////////////////

        //Колонка окошка 1
        if (links.general.webcamtexture != null)
        {
            // Rotation the camera reports for its frames; it is applied to the GUI matrix so the
            // picture is drawn upright.
            float angle = links.general.webcamtexture.videoRotationAngle;

            // Copy of the content area, used unchanged for 0 and 180 degrees.
            Rect orientationRect = new Rect(window_contentField);

            // For a quarter turn the drawn rect swaps width and height around the same centre, so
            // after rotation it covers the content area. Example: a 1000x800 field gives
            // (800-1000)/2 = -100, so the rect moves 100 right and 100 up and becomes 800x1000
            // with its centre unchanged.
            if (angle == 90 || angle == 270 || angle == -90)
            {
                orientationRect = new Rect(window_contentField.xMin - (window_contentField.height - window_contentField.width) / 2, window_contentField.yMin + (window_contentField.height - window_contentField.width) / 2, window_contentField.height, window_contentField.width);
            }

            // Rotates everything drawn after it around the centre of the content area.
            GUIUtility.RotateAroundPivot(angle, new Vector2(window_contentField.xMin + window_contentField.width / 2, window_contentField.yMin + window_contentField.height / 2));
            GUI.DrawTexture(orientationRect, links.general.webcamtexture, ScaleMode.ScaleToFit);
            // Undoes the rotation right after the texture, with the same pivot, so the buttons
            // drawn later are not rotated; the two calls must stay paired.
            GUIUtility.RotateAroundPivot(-angle, new Vector2(window_contentField.xMin + window_contentField.width / 2, window_contentField.yMin + window_contentField.height / 2));
        }
        else
        {
            // Without a camera texture, the default tile texture fills the content area and the
            // arrow icon is drawn centred on it.
            GUI.DrawTexture(window_contentField, links.parser.tileTextureDefault, ScaleMode.StretchToFill);
            GUI.DrawTexture(window_contentField_rowIcon_01, guitextures.photo_Arrow, ScaleMode.ScaleToFit);
        }

        ///////////////////////////////

        //Кнопка "Отменить"
        if (links.guiManagerGeneral.ShowButton(window_doneButton, Translator.GetString("Отменить"), styles.standartButton_01, "ffffff", 44, TextAnchor.MiddleCenter))
        {
            // Left button: leaves the photo window through the cancel handler.
            PhotoWindow_CancelButton_Click();
        }

        //Кнопка "Сделать снимок"
        if (links.guiManagerGeneral.ShowButton(window_cancelButton, Translator.GetString("Сделать снимок"), styles.standartButton_04, "ffffff", 44, TextAnchor.MiddleCenter))
        {
            // Right button: takes the picture through the done handler.
            PhotoWindow_DoneButton_Click();
        }

        //Конец окна
        GUI.EndGroup();
    }

    /// <summary>
    /// Shows links.collectionEditor.imageForCrop with the current crop bounds drawn as an orange
    /// outline plus arrows on each edge. The bounds come from
    /// links.collectionEditor.cropImage_limits, which this method only reads. It also stores the
    /// fitted image rect in screen coordinates in links.guiManager.cropPhoto_image_rect_world.
    /// </summary>
    private void ShowCropImageWindow()
    {
        // Read once per call; its pixel size drives the fitting math below.
        Texture2D cropImage = links.collectionEditor.imageForCrop;

        float windowOffset = 40 * links.guiManager.ratio;
        //Окно
        float windowWidth = Mathf.Clamp(1265 * links.guiManager.ratio, 1, links.guiManagerGeneral.windows_maxWidth);
        float windowHeight = Mathf.Clamp(1170 * links.guiManager.ratio, 1, links.guiManagerGeneral.windows_maxHeight);
        Rect window_01 = new Rect(Screen.width / 2f - windowWidth / 2, Screen.height / 2f - windowHeight / 2, windowWidth, windowHeight);

        //Заголовок
        Rect window_windowTitle = new Rect(windowOffset, 0, window_01.width - windowOffset * 2, 175 * links.guiManager.ratio);

        //Кнопки
        Rect window_cancelButton = new Rect(windowWidth - links.guiManagerGeneral.standartButton_width_01 - windowOffset, windowHeight - links.guiManagerGeneral.standartButton_height_01 - windowOffset, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);
        Rect window_doneButton = new Rect(windowOffset, window_cancelButton.yMin, window_cancelButton.width, window_cancelButton.height);

        //Область контента
        Rect window_contentField = new Rect(windowOffset, window_windowTitle.yMax, windowWidth - windowOffset * 2, window_cancelButton.yMin - window_windowTitle.yMax - windowOffset);

        //Колонка окошка
        float imageContentWidth;
        float imageContentHeight;

        // The aspect ratios of the image and of the content area decide which side of the area the
        // image fills.
        float cropImage_proportions = (float)cropImage.width / (float)cropImage.height;
        float window_contentField_proportions = window_contentField.width / window_contentField.height;

        // Image wider than the area: it fills the area's width, and its height is scaled by the
        // same factor. Example: 2000x1000 into 1000x800 gives ratios 2 and 1.25, so the height is
        // 1000 / (2000/1000) = 500 and the width is 1000. Both inner branches compute height *
        // areaWidth / imageWidth, one written for shrinking and one for enlarging.
        if (cropImage_proportions > window_contentField_proportions)
        {
            if (cropImage.width > window_contentField.width)
            {
                imageContentHeight = cropImage.height / ((float)cropImage.width / window_contentField.width);
            }
            else
            {
                imageContentHeight = cropImage.height * (window_contentField.width / cropImage.width);
            }

            imageContentWidth = window_contentField.width;
        }
        else if (cropImage_proportions < window_contentField_proportions)
        {
            // Image taller than the area: it fills the area's height, and its width is scaled the
            // same way; e.g. 600x1200 into 1000x800 gives a width of 600 / (1200/800) = 400.
            if (cropImage.height > window_contentField.height)
            {
                imageContentWidth = cropImage.width / ((float)cropImage.height / window_contentField.height);
            }
            else
            {
                imageContentWidth = cropImage.width * (window_contentField.height / cropImage.height);
            }

            imageContentHeight = window_contentField.height;
        }
        else
        {
            // Same aspect ratio: the image fills the whole area.
            imageContentWidth = window_contentField.width;
            imageContentHeight = window_contentField.height;
        }

        // Centres the fitted image in the content area. This matches where GUI.DrawTexture with
        // ScaleToFit places the picture, so the outline and arrows line up with it. This rect plus
        // the window origin is what gets stored in cropPhoto_image_rect_world.
        Rect window_contentField_rowIcon_01 = new Rect(window_contentField.xMin + window_contentField.width / 2 - imageContentWidth / 2, window_contentField.yMin + window_contentField.height / 2 - imageContentHeight / 2, imageContentWidth, imageContentHeight);

        //Стрелки окна
        links.guiManager.cropPhoto_image_rect_world = new Rect(window_01.xMin + window_contentField_rowIcon_01.xMin, window_01.yMin + window_contentField_rowIcon_01.yMin, window_contentField_rowIcon_01.width, window_contentField_rowIcon_01.height);
        // Maps the four crop limits, given as fractions of the image, to a rect: [0] and [2] are
        // left and right, [1] and [3] are top and bottom. Example: limits 0.1, 0.2, 0.9, 0.8 on a
        // 1000x500 image rect give an offset of 100 across and 100 down, a width of 800 and a
        // height of 300.
        Rect window_CropRect = new Rect(window_contentField_rowIcon_01.xMin + window_contentField_rowIcon_01.width * links.collectionEditor.cropImage_limits [0], window_contentField_rowIcon_01.yMin + window_contentField_rowIcon_01.height * links.collectionEditor.cropImage_limits [1], window_contentField_rowIcon_01.width * (links.collectionEditor.cropImage_limits [2] - links.collectionEditor.cropImage_limits [0]), window_contentField_rowIcon_01.height * (links.collectionEditor.cropImage_limits [3] - links.collectionEditor.cropImage_limits [1]));

        // Size of the side arrows. The top and bottom arrows swap these two values, so before
        // scaling they are 63 wide and 31 tall.
        float cropArrows_width = 31 * links.guiManager.ratio;
        float cropArrows_height = 63 * links.guiManager.ratio;
        // Gap between each arrow and the crop edge it belongs to.
        float cropArrows_offset = 20 * links.guiManager.ratio;

        // The left edge gets two arrows centred on the crop rect's height: one outside the edge
        // with the left-pointing texture, and one inside with the right-pointing texture.
        Rect window_CropRect_leftArrow_left = new Rect(window_CropRect.xMin - cropArrows_width - cropArrows_offset, window_CropRect.yMin + window_CropRect.height / 2 - cropArrows_height / 2, cropArrows_width, cropArrows_height);
        Rect window_CropRect_leftArrow_right = new Rect(window_CropRect.xMin + cropArrows_offset, window_CropRect.yMin + window_CropRect.height / 2 - cropArrows_height / 2, cropArrows_width, cropArrows_height);
        // The right edge mirrors this: the left-pointing arrow sits inside and the right-pointing
        // one outside.
        Rect window_CropRect_rightArrow_left = new Rect(window_CropRect.xMax - cropArrows_width - cropArrows_offset, window_CropRect.yMin + window_CropRect.height / 2 - cropArrows_height / 2, cropArrows_width, cropArrows_height);
        Rect window_CropRect_rightArrow_right = new Rect(window_CropRect.xMax + cropArrows_offset, window_CropRect.yMin + window_CropRect.height / 2 - cropArrows_height / 2, cropArrows_width, cropArrows_height);

        // The top and bottom edges get the same pair of arrows, centred horizontally on the crop
        // rect, one outside and one inside each edge.
        Rect window_CropRect_upArrow_up = new Rect(window_CropRect.xMin + window_CropRect.width / 2 - cropArrows_height / 2, window_CropRect.yMin - cropArrows_width - cropArrows_offset, cropArrows_height, cropArrows_width);
        Rect window_CropRect_upArrow_down = new Rect(window_CropRect.xMin + window_CropRect.width / 2 - cropArrows_height / 2, window_CropRect.yMin + cropArrows_offset, cropArrows_height, cropArrows_width);
        Rect window_CropRect_downArrow_up = new Rect(window_CropRect.xMin + window_CropRect.width / 2 - cropArrows_height / 2, window_CropRect.yMax - cropArrows_width - cropArrows_offset, cropArrows_height, cropArrows_width);
        Rect window_CropRect_downArrow_down = new Rect(window_CropRect.xMin + window_CropRect.width / 2 - cropArrows_height / 2, window_CropRect.yMax + cropArrows_offset, cropArrows_height, cropArrows_width);

        ///////////////////////////////

        GUI.BeginGroup(window_01, string.Empty, styles.window);

        //Заголовок окна
        links.guiManagerGeneral.ShowLabel(window_windowTitle, Translator.GetString("Обрежьте фото, таким образом, чтобы не осталось\nчастей фона по краям"), "434343", 48, TextAnchor.MiddleLeft);

        ///////////////////////////////

        //Колонка окошка 1
        if (cropImage != null)
        {
            // Drawn into the whole content area with ScaleToFit, which gives the fitted rect
            // computed above.
            GUI.DrawTexture(window_contentField, cropImage, ScaleMode.ScaleToFit);
        }

        // Border of the crop rect drawn with the orange underline texture; the arrows that follow
        // are plain textures, and this method handles no input on them.
        links.guiManager.DrawOutline(window_CropRect, 4, guitextures.underline_orange, "lrtb");

        // Each arrow uses the texture of the direction it points in, as set up in the rects above.
        GUI.DrawTexture(window_CropRect_leftArrow_left, guitextures.photo_cropArrow_left, ScaleMode.ScaleToFit);
        GUI.DrawTexture(window_CropRect_leftArrow_right, guitextures.photo_cropArrow_right, ScaleMode.ScaleToFit);
        GUI.DrawTexture(window_CropRect_rightArrow_left, guitextures.photo_cropArrow_left, ScaleMode.ScaleToFit);
        GUI.DrawTexture(window_CropRect_rightArrow_right, guitextures.photo_cropArrow_right, ScaleMode.ScaleToFit);

        // The vertical pairs use the up and down textures, outer and inner as for the sides.
        GUI.DrawTexture(window_CropRect_upArrow_up, guitextures.photo_cropArrow_up, ScaleMode.ScaleToFit);
        GUI.DrawTexture(window_CropRect_upArrow_down, guitextures.photo_cropArrow_down, ScaleMode.ScaleToFit);
        GUI.DrawTexture(window_CropRect_downArrow_up, guitextures.photo_cropArrow_up, ScaleMode.ScaleToFit);
        GUI.DrawTexture(window_CropRect_downArrow_down, guitextures.photo_cropArrow_down, ScaleMode.ScaleToFit);

        ///////////////////////////////

        //Кнопка "Отменить"
        if (links.guiManagerGeneral.ShowButton(window_doneButton, Translator.GetString("Отменить"), styles.standartButton_01, "ffffff", 44, TextAnchor.MiddleCenter))
        {
            // Left button: leaves cropping through the cancel handler.
            CropPhotoWindow_CancelButton_Click();
        }

        //Кнопка "Обрезать"
        if (links.guiManagerGeneral.ShowButton(window_cancelButton, Translator.GetString("Обрезать"), styles.standartButton_04, "ffffff", 44, TextAnchor.MiddleCenter))
        {
            // Right button: confirms the crop through CropPhotoWindow_DoneButton_Click.
            CropPhotoWindow_DoneButton_Click();
        }

        //Конец окна
        GUI.EndGroup();
    }

    /// <summary>
    /// Lists every brand in links.parser.zipBrands as a row, followed by its collections when the
    /// brand is expanded. Each row has install or delete buttons, and the window adds buttons for
    /// mode, refresh, bulk actions and closing. Scrolling is kept in the
    /// zipsBrowser_list_scrollValue field; the two scroll bars change it through ScrollList, and
    /// each call turns it into a pixel offset. The method also writes zipsBrowser_rect,
    /// zipsBrowserList_rect, zipsBrowser_list_scrollHeight and each item's rect_zipsBrowser, all
    /// except the scroll height in screen coordinates.
    /// </summary>
    private void ShowZipsBrowser()
    {
        // A slightly wider margin than the photo windows use.
        float windowOffset = 45 * links.guiManager.ratio;
        //Окно
        float windowWidth = Mathf.Clamp(1200 * links.guiManager.ratio, 1, links.guiManagerGeneral.windows_maxWidth);
        // The height is not clamped: it is the screen height minus a scaled 200, so a fixed scaled
        // margin is split between top and bottom.
        float windowHeight = Screen.height - 200 * links.guiManager.ratio;
        // Kept in a field rather than a local, so the window's screen rect is still available
        // after this call.
        zipsBrowser_rect = new Rect(Screen.width / 2f - windowWidth / 2, Screen.height / 2f - windowHeight / 2, windowWidth, windowHeight);

        //Заголовок
        float heightUnit = 85 * links.guiManager.ratio;

        Rect window_windowTitle = new Rect(windowOffset, 30 * links.guiManager.ratio, 700 * links.guiManager.ratio, 55 * links.guiManager.ratio);

        //Кнопки
        Rect window_button_web = new Rect(window_windowTitle.xMin, window_windowTitle.yMax + links.guiManagerGeneral.standartOffset_02, 230 * links.guiManager.ratio, 50 * links.guiManager.ratio);
        // The mode and refresh buttons share one row under the title, separated by
        // standartOffset_03.
        Rect window_button_local = new Rect(window_button_web.xMax + links.guiManagerGeneral.standartOffset_03, window_button_web.yMin, window_button_web.width, window_button_web.height);
        Rect window_button_refresh = new Rect(window_button_local.xMax + links.guiManagerGeneral.standartOffset_03, window_button_web.yMin, 300 * links.guiManager.ratio, window_button_web.height);

        // Close button in the bottom-right corner of the window.
        Rect window_doneButton = new Rect(windowWidth - links.guiManagerGeneral.standartButton_width_01 - windowOffset, windowHeight - links.guiManagerGeneral.standartButton_height_01 - windowOffset, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);

        //Сепаратор
        Rect window_separator = new Rect(windowOffset, window_doneButton.yMin - 35 * links.guiManager.ratio - 2, windowWidth - windowOffset * 2, 2);

        //Кнопки скролла
        Rect window_downArrow = new Rect(window_windowTitle.xMin, window_button_web.yMax + links.guiManagerGeneral.standartOffset_02, windowWidth - windowOffset * 2, heightUnit);
        // window_downArrow is the bar just under the mode buttons, and window_upArrow is the bar
        // just above the separator; the list fills the space between them.
        Rect window_upArrow = new Rect(window_downArrow.xMin, window_separator.yMin - heightUnit - links.guiManagerGeneral.standartOffset_02, window_downArrow.width, window_downArrow.height);

        //Список
        float list_yTop = window_downArrow.yMax + links.guiManagerGeneral.standartOffset_02;
        // The list keeps a standartOffset_02 gap to both scroll bars.
        float list_yBottom = window_upArrow.yMin - links.guiManagerGeneral.standartOffset_02;

        Rect window_contentField_zipsBrowser = new Rect(windowOffset, list_yTop, windowWidth - windowOffset * 2, list_yBottom - list_yTop);
        // Same area as window_contentField_zipsBrowser, but shifted by the window origin into
        // screen coordinates and kept in a field.
        zipsBrowserList_rect = new Rect(zipsBrowser_rect.xMin + windowOffset, zipsBrowser_rect.yMin + list_yTop, windowWidth - windowOffset * 2, list_yBottom - list_yTop);

        //Единицы списка
        float itemHeight = 63 * links.guiManager.ratio;
        float itemButtonWidth = 180 * links.guiManager.ratio;
        float itemButtonWidth_longDelete = 210 * links.guiManager.ratio;
        float itemButtonHeight = itemHeight;
        // Indent of collection rows under their brand; it equals the row height.
        float itemOffset = 63 * links.guiManager.ratio;

        //Считаем контент
        int listContentElementsCount = 0;

        // Counts the rows the list shows: one per brand, plus one per collection of each expanded
        // brand. Example: three brands, one of them expanded with two collections, give 5 rows.
        foreach (ZipBrand zipBrand in links.parser.zipBrands)
        {
            listContentElementsCount++;

            if (zipBrand.opened_zipsBrowser)
            {
                listContentElementsCount += zipBrand.zipCollections.Count;
            }
        }

        // Rows plus the gaps between them; with a row of 63 and a gap of 10 before scaling, 5 rows
        // give 63*5 + 10*4 = 355. With no brands the count is 0 and the height comes out negative,
        // so the scroll height is negative and the offset below is 0.
        float listContentHeight = itemHeight * listContentElementsCount + links.guiManagerGeneral.standartOffset_03 * (listContentElementsCount - 1);

        //Осуществляем скролл списка
        zipsBrowser_list_scrollHeight = listContentHeight - window_contentField_zipsBrowser.height;
        // scrollValue is a fraction of the content height, clamped to the part that can actually
        // scroll. Example: content of 1000 in a 600 area gives a scroll height of 400; scrollValue
        // 0.25 gives 250, and 0.5 gives 500, clamped to 400. When the list fits, the offset is 0.
        float zipsBrowser_list_scrollOffset = (zipsBrowser_list_scrollHeight > 0) ? Mathf.Clamp((listContentHeight * zipsBrowser_list_scrollValue), 0, zipsBrowser_list_scrollHeight) : 0;

        //Остальные кнопки
        float windowButtonWidth = itemHeight + links.guiManagerGeneral.standartOffset_03 + itemButtonWidth;
        // The width spans a toggle-sized square, a gap and a row button, so the bulk buttons line
        // up with the toggle and main buttons of the rows; this rect sits just above the top
        // scroll bar.
        Rect window_installAllButton = new Rect(window_contentField_zipsBrowser.xMax - windowButtonWidth, window_downArrow.yMin - itemHeight - links.guiManagerGeneral.standartOffset_02, windowButtonWidth, itemHeight);
        // A second bulk rect stacked directly above the first. Delete All is drawn in the lower
        // rect and Install All in this upper one.
        Rect window_deleteAllButton = new Rect(window_installAllButton.xMin, window_installAllButton.yMin - links.guiManagerGeneral.standartOffset_03 - window_installAllButton.height, window_installAllButton.width, window_installAllButton.height);

        ///////////////////////////////

        GUIState zipsBrowserGUIState = links.guiManager.DisableGUI(false, links.guiManager.fadeColor_02);

        //Начало окна
        GUI.BeginGroup(zipsBrowser_rect, string.Empty, styles.window);

        //Кнопки скролла
        if (links.guiManagerGeneral.ShowButton(window_upArrow, guitextures.scrollArrow_down, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, new Rect(window_upArrow.width / 2 - 400 * links.guiManager.ratio / 2, window_upArrow.height / 2 - 48 * links.guiManager.ratio / 2, 400 * links.guiManager.ratio, 48 * links.guiManager.ratio), default(Rect), true))
        {
            // Each call moves the scroll by scrollSpeed times Time.deltaTime, so the distance per
            // second does not depend on the frame rate. This bar, at the bottom, passes direction
            // -1 and the top one passes 1, both together with the current scroll height.
            links.guiManagerGeneral.ScrollList(ref zipsBrowser_list_scrollValue, links.guiManagerGeneral.scrollSpeed * Time.deltaTime, -1, zipsBrowser_list_scrollHeight);
        }

        if (links.guiManagerGeneral.ShowButton(window_downArrow, guitextures.scrollArrow_up, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, new Rect(window_downArrow.width / 2 - 400 * links.guiManager.ratio / 2, window_downArrow.height / 2 - 48 * links.guiManager.ratio / 2, 400 * links.guiManager.ratio, 48 * links.guiManager.ratio), default(Rect), true))
        {
            links.guiManagerGeneral.ScrollList(ref zipsBrowser_list_scrollValue, links.guiManagerGeneral.scrollSpeed * Time.deltaTime, 1, zipsBrowser_list_scrollHeight);
        }

        ///////////////////////////////

        //Заголовок окна
        links.guiManagerGeneral.ShowLabel(window_windowTitle, Translator.GetString("Коллекции для установки") + ":", "434343", 48, TextAnchor.UpperLeft);

        //Кнопки
        if (links.guiManagerGeneral.ShowButton(window_button_web, Translator.GetString("Интернет"), (links.collectionEditor.zipsBrowserMode == 0) ? styles.standartButton_04 : styles.standartButton_01, "ffffff", 30, TextAnchor.MiddleCenter))
        {
            // Mode 0 is the internet list and mode 1 the local one; the selected mode's button
            // gets standartButton_04, and switching is left to ChangeZipsBrowserMode.
            links.collectionEditor.ChangeZipsBrowserMode(0);
        }

        if (links.guiManagerGeneral.ShowButton(window_button_local, Translator.GetString("Локальные"), (links.collectionEditor.zipsBrowserMode == 1) ? styles.standartButton_04 : styles.standartButton_01, "ffffff", 30, TextAnchor.MiddleCenter))
        {
            links.collectionEditor.ChangeZipsBrowserMode(1);
        }

        if (links.guiManagerGeneral.ShowButton(window_button_refresh, Translator.GetString("Обновить список"), styles.standartButton_01, "ffffff", 30, TextAnchor.MiddleCenter))
        {
            // Refresh reloads the list for the current mode: for mode 0 it fetches the brand list
            // from the web, and for mode 1 it runs LoadZipsCollections as a coroutine. Any other
            // mode does nothing.
            if (links.collectionEditor.zipsBrowserMode == 0)
            {
                links.parser.LaunchGetBrandsList_fromPrinevelRu();
            }
            else if (links.collectionEditor.zipsBrowserMode == 1)
            {
                StartCoroutine(links.parser.LoadZipsCollections());
            }
        }

        ///////////////////////////////

        //Сепаратор
        GUI.DrawTexture(window_separator, guitextures.separator, ScaleMode.StretchToFill);

        ///////////////////////////////

        //Начало списка
        GUI.BeginGroup(window_contentField_zipsBrowser);

        // Running y of the last placed row. It starts at minus the scroll offset, so the whole
        // list shifts up as it scrolls.
        float lastBrandOffset = -zipsBrowser_list_scrollOffset;
        // Flipped before every row, brand or collection, so the stripes alternate across the
        // flattened list; the first row gets true and is highlighted.
        bool currentLineOdd = false;

        for (int i = 0; i < links.parser.zipBrands.Count; i++)
        {
            ZipBrand zipBrand = links.parser.zipBrands[i];

            //Фильтрация стилей линий
            bool zipBrand_lineOdd = !currentLineOdd;
            currentLineOdd = zipBrand_lineOdd;

            bool zipBrand_isInstalled = zipBrand.isInstalled;

            //Единица бренда
            Rect zipBrand_rect = new Rect(0, lastBrandOffset + links.guiManagerGeneral.standartOffset_03, zipsBrowserList_rect.width, itemHeight);
            // Screen rect of the row, found through the window and list groups; it is set even for
            // rows outside the visible area.
            zipBrand.rect_zipsBrowser = GetWorldRect(new Rect[] { zipsBrowser_rect, window_contentField_zipsBrowser }, zipBrand_rect);

            Rect zipBrand_mainButton = new Rect(zipBrand_rect.xMax - itemButtonWidth, zipBrand_rect.yMin, itemButtonWidth, itemButtonHeight);
            // The toggle square sits left of the main button. It is only drawn as textures and has
            // no click check of its own.
            Rect zipBrand_toggleButton = new Rect(zipBrand_mainButton.xMin - itemHeight - links.guiManagerGeneral.standartOffset_03, zipBrand_rect.yMin, itemHeight, itemHeight);

            //Запоминаем предыдущие координаты
            lastBrandOffset = zipBrand_rect.yMax;

            //В области контента
            if (zipBrand_rect.yMax > 0 && zipBrand_rect.yMin < zipsBrowserList_rect.height)
            {
                //Подсвечиваем нечётные строки
                if (zipBrand_lineOdd)
                {
                    // Drawing and clicks are limited to rows that overlap the list area, with yMax
                    // above 0 and yMin below its height; rows outside it still advance the running
                    // y. Rows marked odd get the striped background.
                    GUI.DrawTexture(zipBrand_rect, guitextures.window_title_background, ScaleMode.StretchToFill);
                }

                //Имя бренда
                if (links.guiManagerGeneral.ShowButton(new Rect(zipBrand_rect.xMin, zipBrand_rect.yMin, zipBrand_mainButton.xMin - zipBrand_rect.xMin, zipBrand_rect.height), default(Texture2D), zipBrand.brandName, null, "646464", 48, TextAnchor.MiddleLeft, default(Rect), new Rect(30 * links.guiManager.ratio, 0, zipBrand_toggleButton.xMin - zipBrand_rect.xMin - (30 * links.guiManager.ratio), zipBrand_rect.height)) && !links.guiManagerGeneral.onScroll)
                {
                    // A click on the brand name starts ZipsBrowser_BrandItem_Click as a coroutine,
                    // with the brand list, row height, gap and the row's top y. Like every row
                    // button here, the click is ignored while onScroll is set.
                    StartCoroutine(ZipsBrowser_BrandItem_Click(zipBrand, links.parser.zipBrands, itemHeight, links.guiManagerGeneral.standartOffset_03, zipBrand_rect.yMin));
                }

                //Тоггл
                GUI.DrawTexture(zipBrand_toggleButton, styles.standartButton_05.normal.background, ScaleMode.StretchToFill);
                // Minus icon for an expanded brand, plus icon for a collapsed one.
                GUI.DrawTexture(zipBrand_toggleButton, (zipBrand.opened_zipsBrowser) ? guitextures.minusIcon : guitextures.plusIcon, ScaleMode.StretchToFill);

                //Кнопка Установка/Удаление
                if (zipBrand_isInstalled)
                {
                    // An installed brand offers Delete; otherwise the same rect offers Install.
                    if (links.guiManagerGeneral.ShowButton(zipBrand_mainButton, Translator.GetString("Удалить"), styles.standartButton_02, "ffffff", 30, TextAnchor.MiddleCenter) && !links.guiManagerGeneral.onScroll)
                    {
                        ZipsBrowser_DeleteBrandButton_Click(zipBrand);
                    }
                }
                else
                {
                    if (links.guiManagerGeneral.ShowButton(zipBrand_mainButton, Translator.GetString("Установить"), styles.standartButton_01, "ffffff", 30, TextAnchor.MiddleCenter) && !links.guiManagerGeneral.onScroll)
                    {
                        ZipsBrowser_InstallBrandButton_Click(zipBrand);
                    }
                }
            }

            ///////////////////////////////

            if (zipBrand.opened_zipsBrowser)
            {
                // Expanded brand: its collections follow as indented rows, sharing the stripe
                // toggle with the brands.
                for (int k = 0; k < zipBrand.zipCollections.Count; k++)
                {
                    ZipCollection zipCollection = zipBrand.zipCollections[k];

                    //Фильтрация стилей линий
                    bool zipCollection_lineOdd = !currentLineOdd;
                    currentLineOdd = zipCollection_lineOdd;

                    bool zipCollection_isInstalled = zipCollection.isInstalled;

                    //Единица коллекции
                    Rect zipCollection_rect = new Rect(zipBrand_rect.xMin + itemOffset, zipBrand_rect.yMax + links.guiManagerGeneral.standartOffset_03 + itemHeight * k + links.guiManagerGeneral.standartOffset_03 * k, zipsBrowserList_rect.width - itemOffset, itemHeight);
                    // Collection k starts below the brand's bottom by (k + 1) gaps and k rows;
                    // e.g. with a row of 63 and a gap of 10, collection 1 starts 10 + 63 + 10 = 83
                    // below it. The running y then moves to each collection's bottom, so the next
                    // brand follows the last collection.
                    zipCollection.rect_zipsBrowser = GetWorldRect(new Rect[] { zipsBrowser_rect, window_contentField_zipsBrowser }, zipCollection_rect);

                    Rect zipCollection_mainButton = new Rect(zipCollection_rect.xMax - itemButtonWidth, zipCollection_rect.yMin, itemButtonWidth, itemButtonHeight);
                    // A second button left of the main one; it is drawn only for installed
                    // collections.
                    Rect zipCollection_compleateInstallButton = new Rect(zipCollection_mainButton.xMin - itemButtonWidth_longDelete - links.guiManagerGeneral.standartOffset_03, zipCollection_mainButton.yMin, itemButtonWidth_longDelete, itemButtonHeight);

                    //Запоминаем предыдущие координаты
                    lastBrandOffset = zipCollection_rect.yMax;

                    //Ширина названия коллекции
                    float zipCollection_title_width = (zipCollection_isInstalled) ? zipCollection_compleateInstallButton.xMin - zipCollection_rect.xMin : zipCollection_mainButton.xMin - zipCollection_rect.xMin;

                    //В области контента
                    if (zipCollection_rect.yMax > 0 && zipCollection_rect.yMin < zipsBrowserList_rect.height)
                    {
                        //Подсвечиваем нечётные строки
                        if (zipCollection_lineOdd)
                        {
                            // The name's width stops at the row's leftmost button: the Finish
                            // Install button when the collection is installed, and otherwise the
                            // main button.
                            GUI.DrawTexture(zipCollection_rect, guitextures.window_title_background, ScaleMode.StretchToFill);
                        }

                        //Имя коллекции
                        if (links.guiManagerGeneral.ShowButton(new Rect(zipCollection_rect.xMin, zipCollection_rect.yMin, zipCollection_title_width, zipCollection_rect.height), default(Texture2D), zipCollection.collectionName, null, "646464", 48, TextAnchor.MiddleLeft, default(Rect), new Rect(30 * links.guiManager.ratio, 0, zipBrand_rect.width - (30 * links.guiManager.ratio), zipBrand_rect.height)) && !links.guiManagerGeneral.onScroll)
                        {
                            // Clicking a collection name passes it to
                            // ZipsBrowser_CollectionItem_Click.
                            ZipsBrowser_CollectionItem_Click(zipCollection);
                        }

                        //Кнопка Установка/Удаление
                        if (zipCollection_isInstalled)
                        {
                            // An installed collection offers Delete and Finish Install; an
                            // uninstalled one offers only Install.
                            if (links.guiManagerGeneral.ShowButton(zipCollection_mainButton, Translator.GetString("Удалить"), styles.standartButton_02, "ffffff", 30, TextAnchor.MiddleCenter) && !links.guiManagerGeneral.onScroll)
                            {
                                ZipsBrowser_DeleteCollectionButton_Click(zipCollection);
                            }

                            if (links.guiManagerGeneral.ShowButton(zipCollection_compleateInstallButton, Translator.GetString("Доустановить"), styles.standartButton_01, "ffffff", 30, TextAnchor.MiddleCenter) && !links.guiManagerGeneral.onScroll)
                            {
                                ZipsBrowser_FinishInstallCollectionButton_Click(zipCollection);
                            }
                        }
                        else
                        {
                            if (links.guiManagerGeneral.ShowButton(zipCollection_mainButton, Translator.GetString("Установить"), styles.standartButton_01, "ffffff", 30, TextAnchor.MiddleCenter) && !links.guiManagerGeneral.onScroll)
                            {
                                ZipsBrowser_InstallCollectionButton_Click(zipCollection);
                            }
                        }
                    }
                }
            }
            else
            {
                // Collapsed brand: its collections get empty rects, so no screen rect is left over
                // from an earlier pass in which the brand was expanded.
                for (int k = 0; k < zipBrand.zipCollections.Count; k++)
                {
                    ZipCollection zipCollection = zipBrand.zipCollections[k];
                    zipCollection.rect_zipsBrowser = new Rect();
                }
            }
        }

        //Конец списка
        GUI.EndGroup();

        ///////////////////////////////

        //Кнопка "Удалить всё"
        if (links.guiManagerGeneral.ShowButton(window_installAllButton, Translator.GetString("Удалить все"), styles.standartButton_01, "ffffff", 30, TextAnchor.MiddleCenter))
        {
            // Delete All sits in window_installAllButton, the lower bulk rect, and is shown in
            // both modes.
            ZipsBrowser_DeleteAllButton_Click();
        }

        //Кнопка "Установить все"
        if (links.collectionEditor.zipsBrowserMode == 1)
        {
            // Install All is offered only in local mode, in the upper bulk rect.
            if (links.guiManagerGeneral.ShowButton(window_deleteAllButton, Translator.GetString("Установить все"), styles.standartButton_01, "ffffff", 30, TextAnchor.MiddleCenter))
            {
                ZipsBrowser_InstallAllButton_Click();
            }
        }

        //Кнопка "Сохранить и закрыть"
        if (links.guiManagerGeneral.ShowButton(window_doneButton, Translator.GetString("Сохранить и закрыть"), styles.standartButton_04, "ffffff", 44, TextAnchor.MiddleCenter))
        {
            // Saves and closes through ZipsBrowser_DoneButton_Click.
            ZipsBrowser_DoneButton_Click();
        }

        //Конец окна
        GUI.EndGroup();

        // Restores the state that DisableGUI returned before the window began. The pair brackets
        // the whole window, so any new exit path between them must still reach this call.
        links.guiManager.EnableGUI(zipsBrowserGUIState);
    }

    /// <summary>
    /// Asks for the address of a site to download tile textures from, and edits
    /// links.guiManager.webUriFieldValue_editCollection directly. It switches between windows
    /// through the OpenClose calls on links.guiManager rather than through handlers in this class.
    /// </summary>
    public void ShowDialogWindow_AddTilesFromExternalBrowser()
    {
        float windowOffset = 45 * links.guiManager.ratio;
        //Окно
        float windowWidth = Mathf.Clamp(1260 * links.guiManager.ratio, 1, links.guiManagerGeneral.windows_maxWidth);
        // Clamped between 1 pixel and the shared maximum, like the photo windows.
        float windowHeight = Mathf.Clamp(710 * links.guiManager.ratio, 1, links.guiManagerGeneral.windows_maxHeight);
        Rect window_01 = new Rect(Screen.width / 2f - windowWidth / 2, Screen.height / 2f - windowHeight / 2, windowWidth, windowHeight);

        //Заголовок
        Rect window_windowTitle = new Rect(windowOffset, windowOffset, windowWidth, 60 * links.guiManager.ratio);

        //Поле ввода
        Rect window_textField = new Rect(windowOffset, window_windowTitle.yMax + 30 * links.guiManager.ratio, windowWidth - windowOffset * 2, 155 * links.guiManager.ratio);

        //Кнопки
        Rect window_copyButton = new Rect(windowOffset, window_textField.yMax + windowOffset, window_textField.width, links.guiManagerGeneral.standartButton_height_01);
        // Both bottom buttons sit below the full-width copy button: this left one cancels, and the
        // right-hand window_cancelButton processes the address.
        Rect window_doneButton = new Rect(windowOffset, window_copyButton.yMax + windowOffset, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);
        Rect window_cancelButton = new Rect(windowWidth - links.guiManagerGeneral.standartButton_width_01 - windowOffset, window_doneButton.yMin, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);

        //Начало окна
        GUI.BeginGroup(window_01, string.Empty, styles.window);

        ///////////////////////////////

        //Заголовок окна
        links.guiManagerGeneral.ShowLabel(window_windowTitle, Translator.GetString("Укажите адрес сайта для скачивания текстур плитки") + ":", "434343", 48, TextAnchor.UpperLeft);

        //Поле ввода ссылки
        links.guiManager.webUriFieldValue_editCollection = GUI.TextField(window_textField, links.guiManager.webUriFieldValue_editCollection, styles.textField);

        //Кнопка "Скопировать ссылку из браузера (откроется браузер)"
        int buttonTextSymbolSize = Mathf.RoundToInt(30 * links.guiManager.ratio);
        // Rich-text size tags draw the note in parentheses at a scaled 30, rounded to a whole
        // size; e.g. ratio 0.5 gives size 15. The text field above has its return value assigned
        // back on every call, as immediate-mode text fields require.
        if (links.guiManagerGeneral.ShowButton(window_copyButton, Translator.GetString("Скопировать ссылку из браузера") + " <size=" + buttonTextSymbolSize + ">(" + Translator.GetString("откроется браузер") + ")</size>", styles.standartButton_01, "ffffff", 44, TextAnchor.MiddleCenter))
        {
            // Opens the external site in the system browser and does nothing else.
            Application.OpenURL("http://tile-catalog.example");
        }

        //Кнопка "Обработать"
        if (links.guiManagerGeneral.ShowButton(window_cancelButton, Translator.GetString("Обработать"), styles.standartButton_04, "ffffff", 44, TextAnchor.MiddleCenter))
        {
            // Process hands the typed address to ParseLaunch, then closes this dialog and opens
            // the image-validation window, in that order.
            links.webParser.ParseLaunch(links.guiManager.webUriFieldValue_editCollection);
            links.guiManager.OpenCloseAddTilesFromExternalBrowserWindow(false);
            links.guiManager.OpenCloseValidateImagesFromWebWindow(true);
        }

        //Кнопка "Отменить"
        if (links.guiManagerGeneral.ShowButton(window_doneButton, Translator.GetString("Отменить"), styles.standartButton_01, "ffffff", 44, TextAnchor.MiddleCenter))
        {
            // Cancel closes the dialog and clears both the onAddTile and onChangeTilePhoto flags
            // of the collection editor.
            links.guiManager.OpenCloseAddTilesFromExternalBrowserWindow(false);
            links.collectionEditor.onAddTile = false;
            links.collectionEditor.onChangeTilePhoto = false;
        }

        ///////////////////////////////

        //Конец окна
        GUI.EndGroup();
    }



}
