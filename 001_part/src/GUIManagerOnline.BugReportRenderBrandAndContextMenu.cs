/*
 * Draws several immediate-mode GUI windows and the tile context menu, rebuilding every rect on
 * each call so the layout follows the current screen size. All state is read from and written to
 * the shared objects on links, such as the reporter strings on guiManager, the selected collection
 * on parser and the selected tile on layouter. The bug report form edits four strings, caps their
 * length and hands the composed text to the requester. The render viewer fits the selected
 * collection's current image to the screen with wrap-around navigation, and the brand picker draws
 * a scrollable, striped list inside nested groups. The tile context menu is a static array of
 * eight rows whose order is the index contract shared by row hiding, icon drawing and click
 * dispatch, and learn tips advance through their steps in enum order.
 */
using System.Collections.Generic;
using UnityEngine;
using TouchScript.Gestures;
using HtmlAgilityPack;

public partial class GUIManagerOnline : MonoBehaviour
{
    /*
     * Window Windows
     */
    #region ShowBugReportFormWindow
    private void ShowBugReportFormWindow()
    {
        // The wait window flag means a fade is already in place, so FadeGUI runs only when that
        // window is not showing.
        bool alreadyFaded = links.guiManager.onShowWaitWindow;
        if(!alreadyFaded)
            links.guiManager.FadeGUI();

        // A fixed 400 by 550 window centred on screen: on a 1920 by 1080 screen its origin is
        // (760, 265).
        float windowWidth = 400;
        float windowHeight = 550;
        Rect window = new Rect(Screen.width / 2f - windowWidth / 2, Screen.height / 2f - windowHeight / 2, windowWidth, windowHeight);

        GUI.BeginGroup(window, string.Empty, styles.window);

        Rect titleLabelRect = new Rect(0, 5, windowWidth, 50);
        
        // Each label sits labelVerticalOffset below the field above it, and each field sits
        // rowVerticalOffset below its own label, all at the same left inset.
        float rowOffset_x = 20f;
        float labelVerticalOffset = 7f;
        float rowVerticalOffset = 3f;
        float rowLabelHeight = 18f;
        float rowFieldHeight = 25f;
        float fieldWidth = 350f;

        // Every rect is chained from the yMax of the one above. The title ends at 55, so the name
        // label spans 62 to 80, the name field 83 to 108, the mail label 115 to 133 and the mail
        // field 136 to 161.
        Rect nameLabel = new Rect(rowOffset_x, titleLabelRect.yMax + labelVerticalOffset, fieldWidth, rowLabelHeight);
        Rect nameField = new Rect(rowOffset_x, nameLabel.yMax + rowVerticalOffset, fieldWidth, rowFieldHeight);
        Rect mailLabel = new Rect(rowOffset_x, nameField.yMax + labelVerticalOffset, fieldWidth, rowLabelHeight);
        Rect mailField = new Rect(rowOffset_x, mailLabel.yMax + rowVerticalOffset, fieldWidth, rowFieldHeight);
        Rect phoneLabel = new Rect(rowOffset_x, mailField.yMax + labelVerticalOffset, fieldWidth, rowLabelHeight);
        Rect phoneField = new Rect(rowOffset_x, phoneLabel.yMax + rowVerticalOffset, fieldWidth, rowFieldHeight);
        Rect commentLabel = new Rect(rowOffset_x, phoneField.yMax + labelVerticalOffset, fieldWidth, rowLabelHeight);
        // The comment area is seven field heights tall (175). Starting at 242, it ends at 417,
        // which leaves room for the buttons at the bottom of the 550 window.
        Rect commentField = new Rect(rowOffset_x, commentLabel.yMax + rowVerticalOffset, fieldWidth, rowFieldHeight * 7);
        
        // The send button is anchored 5 px from the bottom-right corner. The cancel button sits 5
        // px to its left with the same size and top edge.
        Rect createButton = new Rect(window.width - 120f - 5f, window.height - mainButton_height - 5f, 
            120f, mainButton_height);
        Rect cancelButton = new Rect(createButton.xMin - 120f - 5f, createButton.yMin, 
            120f, mainButton_height);

        //Labels
        GUI.Label(titleLabelRect, Translator.GetString("Сообщение об ошибке"), styles.label_06);
        GUI.Label(nameLabel, Translator.GetString("Представьтесь, пожалуйста:"), styles.label_01);
        // TextField returns the edited text each frame. Writing it back to the strings on
        // guiManager keeps the input between frames and between openings of the window.
        links.guiManager.bugreporterName = GUI.TextField(nameField, links.guiManager.bugreporterName, styles.textField_02);
        GUI.Label(mailLabel, Translator.GetString("Куда отправить ответ:"), styles.label_01);
        links.guiManager.bugreporterMail = GUI.TextField(mailField, links.guiManager.bugreporterMail, styles.textField_02);
        GUI.Label(phoneLabel, Translator.GetString("Ваш номер телефона:"), styles.label_01);
        links.guiManager.bugreporterPhone = GUI.TextField(phoneField, links.guiManager.bugreporterPhone, styles.textField_02);
        GUI.Label(commentLabel, Translator.GetString("Опишите ошибку:"), styles.label_01);
        links.guiManager.bugreporterComment = GUI.TextArea(commentField, links.guiManager.bugreporterComment, styles.textField_02);

        #region Mouse events
        // Input.mousePosition counts y from the bottom of the screen, while GUI rects count from
        // the top, so y is flipped before any hit test.
        Vector2 mousePos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);

        // The first press inside each field empties it once, and its *_reseted flag then stops
        // later presses from erasing typed text. Nothing in this method sets the flags back to
        // false.
        if(Input.GetMouseButtonDown(0))
        {
            // The field rects are relative to the group, so the window origin is added to compare
            // them with the screen-space mouse position.
            if(!bugreporterMail_reseted && new Rect(window.xMin + mailField.xMin, window.yMin + mailField.yMin, 
                mailField.width, mailField.height).Contains(mousePos))
            {
                links.guiManager.bugreporterMail = "";
                bugreporterMail_reseted = true;
            }
            if(!bugreporterName_reseted && new Rect(window.xMin + nameField.xMin, window.yMin + nameField.yMin, 
                nameField.width, nameField.height).Contains(mousePos))
            {
                links.guiManager.bugreporterName = "";
                bugreporterName_reseted = true;
            }
            if(!bugreporterPhone_reseted && new Rect(window.xMin + phoneField.xMin, window.yMin + phoneField.yMin, 
                phoneField.width, phoneField.height).Contains(mousePos))
            {
                links.guiManager.bugreporterPhone = "";
                bugreporterPhone_reseted = true;
            }
            if(!bugreporterComment_reseted && new Rect(window.xMin + commentField.xMin, window.yMin + commentField.yMin, 
                commentField.width, commentField.height).Contains(mousePos))
            {
                links.guiManager.bugreporterComment = "";
                bugreporterComment_reseted = true;
            }
        }
        #endregion

        //Check strings length
        if(links.guiManager.bugreporterMail.Length > maxStringLength_01) 
            links.guiManager.bugreporterMail = links.guiManager.bugreporterMail.Remove(maxStringLength_01 - 1, 
                links.guiManager.bugreporterMail.Length - maxStringLength_01);
        // Each cap trims a long string back to exactly its limit. Remove starts at limit minus one
        // and takes length minus limit characters, so with a limit of 10 and 13 characters it
        // drops indices 9 to 11, keeping the first nine characters and the last one.
        if(links.guiManager.bugreporterName.Length > maxStringLength_01) 
            links.guiManager.bugreporterName = links.guiManager.bugreporterName.Remove(maxStringLength_01 - 1, 
                links.guiManager.bugreporterName.Length - maxStringLength_01);
        if(links.guiManager.bugreporterPhone.Length > maxStringLength_01) 
            links.guiManager.bugreporterPhone = links.guiManager.bugreporterPhone.Remove(maxStringLength_01 - 1, 
                links.guiManager.bugreporterPhone.Length - maxStringLength_01);
        // The comment uses its own limit, maxStringLength_02, separate from the one shared by the
        // three single-line fields.
        if(links.guiManager.bugreporterComment.Length > maxStringLength_02) 
            links.guiManager.bugreporterComment = links.guiManager.bugreporterComment.Remove(maxStringLength_02 - 1, 
                links.guiManager.bugreporterComment.Length - maxStringLength_02);

        // GUI.Button returns true only on the frame of the click. The message is therefore
        // composed and sent once per press.
        if(GUI.Button(createButton, Translator.GetString("Отправить"), styles.standartOrangeButton_02))
        {
            //Creating email with error message for support
            string text  = Translator.GetString("Сообщение об ошибке №0\n");
            // The body is a translated header line, three labelled lines for name, mail and phone,
            // then the comment as typed.
            text += Translator.GetString("Имя: ") + links.guiManager.bugreporterName + "\n";
            text += Translator.GetString("E-mail: ") + links.guiManager.bugreporterMail + "\n";
            text += Translator.GetString("Телефон: ") + links.guiManager.bugreporterPhone + "\n";
            // The comment is appended last, with no trailing newline.
            text += links.guiManager.bugreporterComment;
            
            //Send message to support
            links.requester.SendMailAsRequest(links.settingsManager.supportMail, Translator.GetString("Сообщение об ошибке"), text);
            //Close bug report window
            links.guiManager.OpenCloseBugReportFormWindow(false);
            //Show message about successfull post
            links.guiManager.OpenCloseBugReportPostInfoWindow(true);
        }

        // Cancel only closes the form. Nothing here clears the four strings, so they are still on
        // guiManager when the form next opens.
        if(GUI.Button(cancelButton, Translator.GetString("Отмена"), styles.standartBlueButton_02))
        {
            links.guiManager.OpenCloseBugReportFormWindow(false);
        }

        // Closes the group opened at the top. Both button branches fall through to it, so the
        // group is ended on every path.
        GUI.EndGroup();
    }
    #endregion

    #region ShowRenderWindow
    private void ShowRenderWindow()
    {
        // Uses the same fade rule as the bug report form: fade only when the wait window is not
        // already showing.
        bool alreadyFaded = links.guiManager.onShowWaitWindow;
        if(!alreadyFaded)
            links.guiManager.FadeGUI();

        // Fetches the texture stored for the current image index of the selected collection. A
        // null value switches the window to the placeholder below.
        Texture2D renderImage = links.parser.selectedCollection.collectionImages[links.parser.selectedCollection.currentImageUri];

        //Window scaling
        float imgWidth = 0f;
        float imgHeight = 0f;

        if(renderImage != null)
        {
            imgWidth = renderImage.width;
            imgHeight = renderImage.height;
        }
        else
        {
            // The placeholder is drawn at 500 by 300 and uses the background texture of
            // styles.background_01.
            imgWidth = 500;
            imgHeight = 300;
            renderImage = styles.background_01.normal.background;
        }

        // The image may use the screen minus 100 px horizontally and 60 px vertically, matching
        // the margins the window adds around it.
        float maxWidth = Screen.width - 100f;
        float maxHeight = Screen.height - 60f;
        float widthDifference = imgWidth - maxWidth;
        float heightDifference = imgHeight - maxHeight;

        // Only the axis that overflows more is clamped, and the other axis is scaled by the same
        // factor. For example, a 2000 by 1000 image on a 1920 by 1080 screen has limits 1820 and
        // 1020; the width differs by 180 and the height by -20, so the image is drawn at 1820 by
        // 910.
        if(widthDifference > 0 || heightDifference > 0)
        {
            if(widthDifference > heightDifference)
            {
                imgWidth = maxWidth;
                imgHeight *= (imgWidth / renderImage.width);
            }
            else if(widthDifference < heightDifference)
            {
                imgHeight = maxHeight;
                imgWidth *= (imgHeight / renderImage.height);
            }
        }

        // The window adds 50 px on each side for the arrow strips and 20 px above and below the
        // image.
        float windowWidth = imgWidth + 100;
        float windowHeight = imgHeight + 40;
        Rect window = new Rect(Screen.width / 2f - windowWidth / 2, Screen.height / 2f - windowHeight / 2, windowWidth, windowHeight);
        GUI.BeginGroup(window, string.Empty, styles.window);

        //Rects
        Rect backgroundImage = new Rect(50, 20, imgWidth, imgHeight);
        float leftArrowsWidth = 40f;
        // The arrow height is 3.15 times its width, so 126 px for a width of 40. The arrow is
        // centred vertically in a strip that spans the full window height.
        float leftArrowsHeight = leftArrowsWidth * 3.15f;
        Rect leftField = new Rect(0, 0, leftArrowsWidth, window.height);
        Rect leftArrow = new Rect(leftField.xMin + 5, leftField.yMin + leftField.height / 2 - leftArrowsHeight / 2, leftField.width, leftArrowsHeight);
        // The right strip starts at the image's right edge, so it lies in the 50 px right margin,
        // just as the left strip lies in the left one.
        Rect rightField = new Rect(backgroundImage.xMax, leftField.yMin, leftField.width, leftField.height);
        Rect rightArrow = new Rect(rightField.xMin + 5, leftArrow.yMin, leftArrow.width, leftArrow.height);

        //Background
        GUI.DrawTexture(backgroundImage, renderImage);

        //Close button
        Rect closeButton = new Rect(backgroundImage.xMax - closeButton_width - 15, backgroundImage.yMin + 15, closeButton_width, closeButton_height);
        // The close button sits 15 px inside the image's top-right corner. Closing goes through
        // the OpenCloseRenderWindow coroutine rather than a direct call.
        if(GUI.Button(closeButton, string.Empty, styles.closeButton))
        {
            StartCoroutine(links.guiManager.OpenCloseRenderWindow(false, 0));
        }

        //Navigation buttons
        if(links.parser.selectedCollection.collectionImageUris.Count > 1)
        {
            // -1 means the mouse is over neither strip, 0 the left strip and 1 the right one. The
            // value only picks the highlighted arrow texture.
            int arrow = -1;//Pressed state

            #region Mouse events
            Vector2 mousePos = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);

            // Hover is tested with the strips converted to screen space, because the mouse
            // position is in screen coordinates.
            if(new Rect(window.xMin + leftField.xMin, window.yMin + leftField.yMin, leftField.width, leftField.height).Contains(mousePos))
            {
                arrow = 0;
            }
            if(new Rect(window.xMin + rightField.xMin, window.yMin + rightField.yMin, rightField.width, rightField.height).Contains(mousePos))
            {
                arrow = 1;
            }
            #endregion

            // Neighbour indices wrap around. With three images and index 0, previous is 2 and next
            // is 1; at index 2, next wraps back to 0.
            int prewUri = links.parser.selectedCollection.currentImageUri - 1;
            int nextUri = links.parser.selectedCollection.currentImageUri + 1;
            if(prewUri < 0) prewUri = links.parser.selectedCollection.collectionImageUris.Count - 1;
            if(nextUri >= links.parser.selectedCollection.collectionImageUris.Count) nextUri = 0;

            // Each whole strip is an invisible button. A click only starts the LoadRenderImage
            // coroutine for the neighbour index, and this method does not change currentImageUri
            // itself.
            if(GUI.Button(leftField, string.Empty, GUIStyle.none))
            {
                StartCoroutine(links.parser.LoadRenderImage(links.parser.selectedCollection, false, prewUri, false, true));
            }
            // Texture indices 0 and 1 are the left arrow's normal and hovered images, and 2 and 3
            // are the right arrow's.
            GUI.DrawTexture(leftArrow, arrow == 0 ? guitextures.rendersArrows[1] : guitextures.rendersArrows[0], ScaleMode.ScaleAndCrop);
            if(GUI.Button(rightField, string.Empty, GUIStyle.none))
            {
                StartCoroutine(links.parser.LoadRenderImage(links.parser.selectedCollection, false, nextUri, false, true));
            }
            GUI.DrawTexture(rightArrow, arrow == 1 ? guitextures.rendersArrows[3] : guitextures.rendersArrows[2], ScaleMode.ScaleAndCrop);
        }

        // The navigation block is skipped when the collection has one image URI or fewer, so only
        // the image and the close button are drawn.
        GUI.EndGroup();
    }
    #endregion

    #region ShowChangeBrandWindow
    private void ShowChangeBrandWindow()
    {
        List<Brand> brands = new List<Brand>();
        // While the edit-collection window is open the list comes from parser.brandsTemp_01,
        // otherwise from parser.brands. The list is used by reference, so
        // rect_changeCollectionWindow set below lands on the parser's Brand objects.
        brands = links.guiManager.onShowEditCollectionWindow ? links.parser.brandsTemp_01 : links.parser.brands;

        // Every size is scaled by guiManager.ratio, and the width is also clamped to
        // windows_maxWidth. With ratio 0.5 the margin is 22.5, the width 600 and a brand row 31.5
        // tall.
        float windowOffset = 45f * links.guiManager.ratio;
        float windowWidth = Mathf.Clamp(1200f * links.guiManager.ratio, 1, links.guiManagerGeneral.windows_maxWidth);
        float windowHeight = Screen.height - 100f * links.guiManager.ratio;
        float listElementHeight = 85f * links.guiManager.ratio;
        // This rect and the list rect below are stored in fields rather than locals, so they
        // remain readable after this call.
        changeBrandWindow_rect = new Rect(Screen.width / 2f - windowWidth / 2, Screen.height / 2f - windowHeight / 2, windowWidth, windowHeight);
        Rect titleLabelRect = new Rect(windowOffset, windowOffset, windowWidth - windowOffset * 2, 115f * links.guiManager.ratio);
        Rect declineButtonRect = new Rect(windowOffset, changeBrandWindow_rect.height - links.guiManagerGeneral.standartButton_height_01 - windowOffset, 
            links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);
        Rect addBrandButtonRect = new Rect(windowWidth - links.guiManagerGeneral.standartButton_width_01 - windowOffset, 
            windowHeight - links.guiManagerGeneral.standartButton_height_01 - windowOffset, 
            links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);
        // The 2 px separator line sits 35 times ratio plus 2 px above the bottom buttons.
        Rect underLineRect = new Rect(windowOffset, addBrandButtonRect.yMin - 35f * links.guiManager.ratio - 2, 
            windowWidth - windowOffset * 2, 2f);
        float scrollArrowContainerHeight = listElementHeight;
        // Despite the names, the container called scrollDown sits just under the title, and the
        // one called scrollUp sits just above the separator. The list area fills the gap between
        // them.
        Rect scrollDownArrowContainer = new Rect(titleLabelRect.xMin, titleLabelRect.yMax + links.guiManagerGeneral.standartOffset_02, 
            windowWidth - windowOffset * 2, scrollArrowContainerHeight);
        Rect scrollUpArrowContainer = new Rect(scrollDownArrowContainer.xMin, underLineRect.yMin - scrollArrowContainerHeight - 
            links.guiManagerGeneral.standartOffset_02, scrollDownArrowContainer.width, scrollDownArrowContainer.height);
        float listAreaContainerYMin = scrollDownArrowContainer.yMax + links.guiManagerGeneral.standartOffset_02;
        // The list height is the space between the two arrow containers, less one
        // standartOffset_02 at each end.
        Rect listAreaContainer = new Rect(windowOffset, listAreaContainerYMin, windowWidth - windowOffset * 2, 
            scrollUpArrowContainer.yMin - listAreaContainerYMin - links.guiManagerGeneral.standartOffset_02);

        changeBrandWindowBrandsList_rect = new Rect(changeBrandWindow_rect.xMin + listAreaContainer.xMin, changeBrandWindow_rect.yMin + listAreaContainer.yMin,
            listAreaContainer.width, listAreaContainer.height);

        //Calculate vars
        float brandCellHeight = 63f * links.guiManager.ratio;

        // Each brand counts one row, plus one row per collection when its
        // opened_changeCollectionWindow flag is set.
        int rowsCount = 0;
        foreach(Brand b in brands)
        {
            rowsCount ++;
            if(b.opened_changeCollectionWindow) rowsCount += b.collections.Count;
        }
        // Rows are separated by rowsCount minus one gaps. With 5 rows, a 63 px cell and an offset
        // of 10, the list is 355 px tall; a positive scrollHeight means it is taller than the
        // visible area.
        float fullListHeight = brandCellHeight * rowsCount + links.guiManagerGeneral.standartOffset_03 * (rowsCount - 1f);
        float scrollHeight = fullListHeight - listAreaContainer.height;

        changeBrand_list_scrollHeight = scrollHeight;

        // The stored scroll value is a fraction of the full list height. With a 1000 px list, a
        // 600 px area and a value of 0.25, the offset is 250, clamped to 0 to 400; a list that
        // fits never scrolls.
        float scrollValue = scrollHeight > 0f ? Mathf.Clamp(fullListHeight * changeBrand_list_scrollValue, 0f, scrollHeight) : 0f;

        // Greys out the window while any change-collection dialog is open. The returned state must
        // be handed to EnableGUI after the last control of this window, which happens at the end.
        GUIState windowDisabled = links.guiManager.DisableGUI(anyChangeCollectionDialogOpened, links.guiManager.fadeColor_02);
        //Window
        GUI.BeginGroup(changeBrandWindow_rect, string.Empty, styles.window);

        //Scroll arrows
        if(links.guiManagerGeneral.ShowButton_InputMouse(scrollUpArrowContainer, guitextures.scrollArrow_down, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, 
            new Rect(scrollUpArrowContainer.width / 2f - 400f * links.guiManager.ratio / 2f, scrollUpArrowContainer.height / 2f - 48f * links.guiManager.ratio / 2f, 400f * links.guiManager.ratio, 48f * links.guiManager.ratio), 
            default(Rect), true, new Rect[] { changeBrandWindow_rect }))
        {
            // The bottom container scrolls with direction -1 and the top one with +1. The step is
            // scrollSpeed times Time.deltaTime, so the speed is per second while the arrow is
            // held, and both arrows use the height stored above.
            links.guiManagerGeneral.ScrollList(ref changeBrand_list_scrollValue, links.guiManagerGeneral.scrollSpeed * Time.deltaTime, -1, changeBrand_list_scrollHeight);
        }
        if(links.guiManagerGeneral.ShowButton_InputMouse(scrollDownArrowContainer, guitextures.scrollArrow_up, string.Empty, styles.scrollArrow, string.Empty, 0, TextAnchor.UpperLeft, 
            new Rect(scrollDownArrowContainer.width / 2f - 400f * links.guiManager.ratio / 2f, scrollDownArrowContainer.height / 2f - 48f * links.guiManager.ratio / 2f, 400f * links.guiManager.ratio, 48f * links.guiManager.ratio), 
            default(Rect), true, new Rect[] { changeBrandWindow_rect }))
        {
            links.guiManagerGeneral.ScrollList(ref changeBrand_list_scrollValue, links.guiManagerGeneral.scrollSpeed * Time.deltaTime, 1, changeBrand_list_scrollHeight);
        }

        //Title label
        links.guiManagerGeneral.ShowLabel(titleLabelRect, Translator.GetString("Выберите фабрику, в которую хотите\nдобавить коллекцию"), "434343", 48, TextAnchor.UpperLeft);

        //Underline
        GUI.DrawTexture(underLineRect, guitextures.separator);

        //ListArea
        GUI.BeginGroup(listAreaContainer);

        // Rows start at minus the scroll offset, so the list group's clipping shows only the
        // scrolled slice.
        float curY = -scrollValue;
        bool odd = false;
        for(int i=0;i<brands.Count;i++) 
        {   
            Brand b = brands[i];
            // Toggled before use, so the first, third and later odd brands get the striped
            // background.
            odd = !odd;
            // Each row starts standartOffset_03 below the bottom of the previous row, including
            // the first.
            Rect rowRect = new Rect(0, curY + links.guiManagerGeneral.standartOffset_03, listAreaContainer.width, brandCellHeight);
            
            // The mapped rect is stored on every brand, even off-screen ones, and curY advances
            // for every brand, so positions stay consistent while scrolling.
            b.rect_changeCollectionWindow = GetWorldRect(new Rect[] { changeBrandWindow_rect, listAreaContainer }, rowRect);
            curY = rowRect.yMax;

            //Show only visible rows
            if(rowRect.yMax > 0 && rowRect.yMin < listAreaContainer.height)
            {
                //Background
                if(odd) GUI.DrawTexture(rowRect, guitextures.window_title_background);

                //Brand button
                if(links.guiManagerGeneral.ShowButton(
                    rowRect, null, b.brandName, null, "646464", 48, TextAnchor.MiddleLeft, default(Rect), new Rect(30f * links.guiManager.ratio, 0, rowRect.width - 30f * links.guiManager.ratio, rowRect.height), false
                    ))
                {
                    // A click that arrives while the list is flagged as scrolling is ignored, so a
                    // drag does not pick a brand.
                    if(!links.guiManagerGeneral.onScroll)
                    {
                        ChangeBrandWindow_BrandItem_Click(b);
                    }
                }
            }
        }
        // The list group is closed before the buttons, which use coordinates relative to the
        // window.
        GUI.EndGroup();

        //Cancel button
        if(links.guiManagerGeneral.ShowButton(
            declineButtonRect, Translator.GetString("Отменить"), styles.standartButton_01, 
            "ffffff", 44, TextAnchor.MiddleCenter))
        {
            // The cancel and add handlers are separate methods of this class.
            ChangeBrandWindow_CancelButton_Click();
        }

        //Add brand button
        if(links.guiManagerGeneral.ShowButton(
            addBrandButtonRect, Translator.GetString("Добавить фабрику"), styles.standartButton_04, 
            "ffffff", 44, TextAnchor.MiddleCenter))
        {
            ChangeBrandWindow_AddBrand_Click();
        }

        GUI.EndGroup();
        // Restores the GUI state saved by DisableGUI at the top of the window.
        links.guiManager.EnableGUI(windowDisabled);
    }
    #endregion

    /*
     * Context menus
     */
    #region CreateContextMenuForTile
    public static void CreateContextMenuForTile()
    {
        // The row order is the index contract: SelectItemInContextMenuForTile dispatches on
        // indices 0 to 7, ShowContextMenuForTile hides rows by the same indices, and icons are
        // read at the same positions. Keep all three in step when rows change.
        GUIManager.contextMenuTile = new ContextMenu(new ContextMenuRow[] {
            new ContextMenuRow(Translator.GetString("Замостить ряд"), ContextMenuEntry.FillRow),
            new ContextMenuRow(Translator.GetString("Замостить ряд на всех стенах"), ContextMenuEntry.FillRowAllWalls),
            new ContextMenuRow(Translator.GetString("Замостить столбец"), ContextMenuEntry.FillColumn),
            new ContextMenuRow(Translator.GetString("Повернуть плитку"), ContextMenuEntry.RotateTile), 
            new ContextMenuRow(Translator.GetString("Удалить"), ContextMenuEntry.DeleteTile),
            new ContextMenuRow(Translator.GetString("Редактировать стену"), ContextMenuEntry.EditWallLayout),
            new ContextMenuRow(Translator.GetString("Сместить ряд"), ContextMenuEntry.MoveRow),
            new ContextMenuRow(Translator.GetString("Скрыть стену"), ContextMenuEntry.HideWall)
        });
    }
    #endregion

    #region SelectItemInContextMenuForTile
    /// <summary>
    /// Each index has its own if block. The menu is closed at the end even for an index outside 0
    /// to 7, which runs no action.
    /// </summary>
    private void SelectItemInContextMenuForTile(int _index)
    {
        //Fill row
        if(_index == 0)
        {
            // Estrella and over-decor tiles have their own fill routines, and the order of the
            // checks means isEstrella wins if both flags are set.
            if(links.layouter.selectedTile.isEstrella)
                links.layouter.FillRowByExample_Estrella(links.layouter.selectedTile);
            else if(links.layouter.selectedTile.isOverDecor)
                links.layouter.FillRowByExample_OverDecor(links.layouter.selectedTile);
            else
                links.layouter.FillRowByExample(links.layouter.selectedTile);
        }
        //Fill all row by example
        if(_index == 1)
        {
            // The all-walls fill has no Estrella or over-decor variant, so for those tiles this
            // entry does nothing apart from closing the menu.
            if(!links.layouter.selectedTile.isEstrella && !links.layouter.selectedTile.isOverDecor)
                links.layouter.FillRowByExampleForAllWalls(links.layouter.selectedTile);
        }
        //Fill column
        if(_index == 2)
        {
            if(links.layouter.selectedTile.isEstrella)
                links.layouter.FillColumnByExample_Estrella(links.layouter.selectedTile);
            else if(links.layouter.selectedTile.isOverDecor)
                links.layouter.FillColumnByExample_OverDecor(links.layouter.selectedTile);
            else
                links.layouter.FillColumnByExample(links.layouter.selectedTile);
        }
        //Rotate tile
        if(_index == 3)
        {
            // The tile is passed to RotateTile with an angle argument of 360f.
            links.layouter.RotateTile(links.layouter.selectedTile, 360f);
        }
        //Delete tile
        if(_index == 4)
        {
            // Deletion depends on the tile kind. A vertical border removes its whole border row on
            // that wall, a horizontal border opens a window to choose how many walls to remove it
            // from, and other border, over-decor and Estrella tiles go through DeleteTile.
            if(links.layouter.selectedTile.tileType == TileType.VerticalBorder)
            {
                links.layouter.RemoveBorderRow(links.layouter.selectedTile.tileWall, links.layouter.selectedTile.borderRow);
            }
            else if(links.layouter.selectedTile.tileType == TileType.HorizontalBorder)
            {
                // The tile is stored in inputManager.hitTile_global before the window opens, since
                // the window itself is given no tile.
                links.inputManager.hitTile_global = links.layouter.selectedTile;
                links.guiManager.OpenCloseChangeRemoveBorderWallsCountWindow(true);
            }
            else if(links.layouter.selectedTile.borderAlign != BorderAlign.None || links.layouter.selectedTile.isOneBorder || links.layouter.selectedTile.isOverDecor || links.layouter.selectedTile.isEstrella)
            {
                links.layouter.DeleteTile(links.layouter.selectedTile);
            }
            else
            {
                // Plain face tiles use a separate delete routine for this menu.
                links.layouter.DeleteFaceTile_ContextMenu(links.layouter.selectedTile);
            }
        }
        //Edit wall layout
        if(_index == 5)
        {
            // Index 5 and index 6 only open their windows, leaving the work to them.
            links.guiManager.OpenCloseEditWallLayoutWindow(true);
        }
        //Move row
        if(_index == 6)
        {
            links.guiManager.OpenCloseMoveRowWindow(true);
        }
		//Hide wall
        if(_index == 7)
        {
            // Hiding acts on layouter.selectedWall rather than on the selected tile.
            links.cameraManager.SetVisibilityWall(links.layouter.selectedWall, false);
        }

        // Runs after any choice, so one click always closes the menu.
        links.guiManager.OpenCloseContextMenu(false);
    }
    #endregion

    #region ShowContextMenuForTile
    private void ShowContextMenuForTile()
    {
        // t may be null. The loop below checks tileContextMenu for null before reading any field
        // of t.
        Tile t = links.guiManager.tileContextMenu;

        List<int> rowsIndexesNotVisible = new List<int>();
        for(int i=0;i<GUIManager.contextMenuTile.rows.Length;i++)
        {
            // Without a tile, the five tile-specific rows (indices 0 to 4) are hidden, leaving
            // edit wall, move row and hide wall.
            if(links.guiManager.tileContextMenu == null)
            {
                if(i >= 0 && i < 5)
                    rowsIndexesNotVisible.Add(i);
            }
            else
            {
                //We clicked on dummy tile - do not show items(fillRow or fillRowAll or fillCol or rotate)
                if(i == 0 || i == 1 || i == 2 || i == 3)
                {
                    // continue ensures an index is added at most once. The list's count sets the
                    // menu height, so a duplicate would shrink the window.
                    if(t.tic.ticIsDummy)
                    {
                        rowsIndexesNotVisible.Add(i);
                        continue;
                    }
                }
                //We clicked on tile with not empty panno - do not show items(fillRow or fillRowAll or fillCol or rotate)
                if(i == 0 || i == 1 || i == 2 || i == 3)
                {
                    // A tile with a non-empty panno also hides the fill and rotate rows.
                    if(t.panno != null && t.panno.pannoTiles.Count > 0)
                    {
                        rowsIndexesNotVisible.Add(i);
                        continue;
                    }
                }
                //We clicked on edge tile - do not show items(fillRow or fillRowAll or fillCol)
                if(i == 0 || i == 1 || i == 2)
                {
                    // Border tiles keep rotate but lose the three fill rows.
                    if(t.tileType == TileType.HorizontalBorder || t.tileType == TileType.VerticalBorder || t.isOneBorder)
                    {
                        rowsIndexesNotVisible.Add(i);
                        continue;
                    }
                }
                //We clicked on floor - do not show item(fillRowAll)
                if(i == 1 && t.tileWall.isFloor)
                {
                    // On a floor wall only the all-walls fill is hidden.
                    rowsIndexesNotVisible.Add(i);
                }
                //If we show wall layout editing window
                else if(i == 5 && links.guiManager.onShowEditWallLayoutWindow)
                {
                    // The edit wall layout row is hidden while that window is already open.
                    rowsIndexesNotVisible.Add(i);
                }
            }
        }
        int noVisibleIndexesCount = rowsIndexesNotVisible.Count;

        links.guiManager.contextMenuRects.Clear();
        // Height is 42 px per visible row. With all 8 rows and 3 hidden, the menu is 210 px tall.
        float windowHeight = (GUIManager.contextMenuTile.rows.Length - noVisibleIndexesCount) * 42f;
        float window_Y = links.guiManager.contextMenuGuiPoint.y;
        // If the menu would pass the bottom of the screen it opens upward from the click point,
        // and if that goes above the top it is centred on the point. For example, on an 800 px
        // screen a click at y 700 with a 210 px menu puts the top at 490.
        if((Screen.height - window_Y) < windowHeight)
        {
            window_Y = links.guiManager.contextMenuGuiPoint.y - windowHeight;
            if(window_Y < 0) window_Y = links.guiManager.contextMenuGuiPoint.y - windowHeight / 2;
        }
        // The menu opens at the click's x with a fixed width of 285 px.
        Rect window = new Rect(links.guiManager.contextMenuGuiPoint.x,
            window_Y, 285f, windowHeight);
        GUI.BeginGroup(window, string.Empty);

        //Rows
        Rect row = new Rect(0f, 0f, window.width, 0f);
        for(int i=0;i<GUIManager.contextMenuTile.rows.Length;i++)
        {
            bool titleRow = false;
            int savedI = i;

            // titleRow is always false here, so every row is 42 px and uses the normal row style.
            row = new Rect(row.xMin, row.yMin, row.width, titleRow ? 26f : 42f);
            // A screen-space rect is recorded for every row, hidden or not, after the list is
            // cleared each frame. The row only advances for visible rows, so a hidden row's entry
            // repeats the position of the next visible one.
            links.guiManager.contextMenuRects.Add(new Rect(window.xMin + row.xMin, window.yMin + row.yMin, row.width, row.height));

            ContextMenuRow contextMenuRow = GUIManager.contextMenuTile.rows[i];
            // A row is visible when its index is not in the hidden list.
            if(rowsIndexesNotVisible.IndexOf(i) == -1)
            {
                //Button
                if(GUI.Button(row, contextMenuRow.text, titleRow ? styles.contextMenuTitleRow : styles.contextMenuNormalRow))
                {
                    // The full-menu index is passed, not the visible position, so dispatch still
                    // matches the row array.
                    SelectItemInContextMenuForTile(i);
                }

                //Icon
                if(!titleRow && guitextures.contextMenuIcons.Length > savedI)
                {
                    // The icon covers the 47 by 42 left end of the row and is drawn after the
                    // button, so it appears on top.
                    Rect iconRect = new Rect(row.xMin, row.yMin, 47f, 42f);
                    GUI.DrawTexture(iconRect, guitextures.contextMenuIcons[savedI], ScaleMode.ScaleAndCrop);
                }

                // Only visible rows move the next row down, which packs the visible rows together.
                row = new Rect(row.xMin, row.yMax, row.width, row.height);
            }
        }
        GUI.EndGroup();
    }
    #endregion

    #region Learn tips
    private void ShowLearnTips()
    {
        Learntip currentLearntip = links.guiManager.currentLearntip;
        // The zero value of Learntip means no tip, and the method returns before touching any
        // rect.
        if(currentLearntip == 0) return;
        // The rect is reset to 1 by 1 at the start of each call and is replaced with the tip's
        // rect further down.
        links.guiManager.rectCurrentLearntip = new Rect(0, 0, 1, 1);

        // Tips default to 150 px tall, and each step below sets its own width and position.
        Rect learntipRect = new Rect(0, 0, 0, 150);
        string learntipString = "";
        if(currentLearntip == Learntip.FirstMoveTile)
        {
            // FirstMoveTile and MoveTile use the same text but carry step numbers 0 and 6.
            learntipString = Translator.GetString("Шаг") + " 0. " + Translator.GetString("Перенесите плитку из палитры на стену");
        }
        if(currentLearntip == Learntip.ChangeRoom)
        {
            learntipString = Translator.GetString("Шаг") + " 1. " + Translator.GetString("Выберите вашу планировку");
        }
        if(currentLearntip == Learntip.EditRoomSizes)
        {
            learntipString = Translator.GetString("Шаг") + " 2. " + Translator.GetString("Задайте размеры комнаты");
        }
        if(currentLearntip == Learntip.PlaceRoomItems)
        {
            learntipString = Translator.GetString("Шаг") + " 3. " + Translator.GetString("Расставьте сантехнику");
        }
        if(currentLearntip == Learntip.ChangeBrand)
        {
            learntipString = Translator.GetString("Шаг") + " 4. " + Translator.GetString("Выберите производителя плитки");
        }
        if(currentLearntip == Learntip.ChangeCollection)
        {
            learntipString = Translator.GetString("Шаг") + " 5. " + Translator.GetString("Выберите коллекцию плитки");
        }
        if(currentLearntip == Learntip.MoveTile)
        {
            learntipString = Translator.GetString("Шаг") + " 6. " + Translator.GetString("Перенесите плитку из палитры на стену");
        }
        if(currentLearntip == Learntip.ContextMenu)
        {
            learntipString = Translator.GetString("Шаг") + " 7. " + Translator.GetString("Вызовите контекстное меню,\nкликом правой кнопки мыши");
        }
        // The last step's text depends on guiMode. In any mode other than Online or PC the string
        // stays empty.
        if(currentLearntip == Learntip.CreateDesignProject)
        {
            if(links.guiManager.guiMode == GUIMode.Online)
            {
                learntipString = Translator.GetString("Шаг") + " 8. " + Translator.GetString("Сохраните созданный дизайн-проект\n           или сделайте заказ");
            }
            else if(links.guiManager.guiMode == GUIMode.PC)
            {
                learntipString = Translator.GetString("Шаг") + " 8. " + Translator.GetString("Сохраните или распечатайте\nсозданный дизайн-проект");
            }
        }

        //Rects
        if(currentLearntip == Learntip.FirstMoveTile)
        {
            // Most tips hang under the control they point at, using rects stored in fields of this
            // class.
            learntipRect = new Rect(helpArrowMoveTic_rect.xMin, helpArrowMoveTic_rect.yMax, 540, learntipRect.height);
        }
        if(currentLearntip == Learntip.ChangeRoom)
        {
            learntipRect = new Rect(changeRoomButton_rect.xMin, changeRoomButton_rect.yMax, 410, learntipRect.height);
        }
        if(currentLearntip == Learntip.EditRoomSizes)
        {
            learntipRect = new Rect(editRoomSizesButton_rect.xMin, editRoomSizesButton_rect.yMax, 400, learntipRect.height);
        }
        if(currentLearntip == Learntip.PlaceRoomItems)
        {
            learntipRect = new Rect(placeRoomItemsButton_rect.xMin, placeRoomItemsButton_rect.yMax, 360, learntipRect.height);
        }
        if(currentLearntip == Learntip.ChangeBrand)
        {
            learntipRect = new Rect(90, collectionPanel_rect.yMax - 75f, 470, learntipRect.height);
        }
        if(currentLearntip == Learntip.ChangeCollection)
        {
            learntipRect = new Rect(90, collectionPanel_rect.yMax - 20f, 435, learntipRect.height);
        }
        if(currentLearntip == Learntip.MoveTile)
        {
            learntipRect = new Rect(helpArrowMoveTic_rect.xMin, helpArrowMoveTic_rect.yMax, 540, learntipRect.height);
        }
        if(currentLearntip == Learntip.ContextMenu)
        {
            // The context menu tip is centred horizontally, with its top edge 300 px above the
            // bottom of the screen (twice the 150 px height).
            learntipRect = new Rect(Screen.width / 2f - 270, Screen.height - learntipRect.height * 2, 540, learntipRect.height);
        }
        if(currentLearntip == Learntip.CreateDesignProject)
        {
            if(links.guiManager.guiMode == GUIMode.Online)
            {
                // The last tip is 20 px taller than the default, and only its x offset differs
                // between the Online and PC modes.
                learntipRect = new Rect(570, 80, 510, learntipRect.height + 20);
            }
            else if(links.guiManager.guiMode == GUIMode.PC)
            {
                learntipRect = new Rect(420, 80, 510, learntipRect.height + 20);
            }
        }

        if(currentLearntip == links.guiManager.currentLearntip)
        {
            links.guiManager.rectCurrentLearntip = learntipRect;

            // An 18 px close button sits 24 px in from the tip's right edge and 55 px below its
            // top.
            Rect buttonRect = new Rect(learntipRect.xMax - 24f, learntipRect.yMin + 55, 18, 18);
            // The disable-all link is as wide as its translated text measured with its own style,
            // so the underline matches the text in any language.
            Rect closeAll_buttonRect = new Rect(learntipRect.xMin + 25f, learntipRect.yMax - 25, 
                styles.learnTip_closeAllButton.CalcSize(new GUIContent(Translator.GetString("отключить подсказки"))).x, 17);
            Rect closeAll_underline = new Rect(closeAll_buttonRect.xMin, closeAll_buttonRect.yMax + 2, closeAll_buttonRect.width, 1);

            // The arrow rect is recomputed from palette_rect after the tip has already used it, so
            // the FirstMoveTile and MoveTile tips are placed with the value from the previous
            // call.
            helpArrowMoveTic_rect = new Rect(palette_rect.xMax - 130, palette_rect.yMin + 110, 204, 39);
            GUI.Label(learntipRect, learntipString, styles.learnTip);
            if(GUI.Button(buttonRect, string.Empty, styles.closeButton))
            {
                // The close button moves to the next step by adding one to the enum value, so the
                // enum order must match the step order. The last step moves to None.
                if(links.guiManager.currentLearntip != Learntip.CreateDesignProject)
                    links.guiManager.ChangeCurrentLearntip((Learntip)((int)links.guiManager.currentLearntip + 1));
                else
                    links.guiManager.ChangeCurrentLearntip(Learntip.None);
            }
            if(GUI.Button(closeAll_buttonRect, Translator.GetString("отключить подсказки"), styles.learnTip_closeAllButton))
            {
                // Turning all tips off is honoured only in the PC and Online modes.
                if(links.guiManager.guiMode == GUIMode.PC || links.guiManager.guiMode == GUIMode.Online)
                    links.general.DisableLearntips();
            }
            GUI.DrawTexture(closeAll_underline, guitextures.underline_orange);

            //Animated arrow
            if(links.guiManager.currentLearntip == Learntip.MoveTile || links.guiManager.currentLearntip == Learntip.FirstMoveTile)
            {
                // The arrow pointing at the palette appears only for the two tile-moving steps.
                GUI.DrawTexture(helpArrowMoveTic_rect, guitextures.helpArrowMoveTic, ScaleMode.ScaleAndCrop, true);
            }

            //ClickField
            if(GUI.Button(learntipRect, string.Empty, GUIStyle.none) && links.parser.isAllowedDomain)
            {
                // The whole tip is an invisible button drawn after the close controls. The button
                // is evaluated before isAllowedDomain, so it handles the click even when that flag
                // is false and no window opens; only four steps open a window.
                if(currentLearntip == Learntip.ChangeRoom)
                {
                    links.guiManager.OpenCloseChangeRoomWindow(true);
                }
                if(currentLearntip == Learntip.EditRoomSizes)
                {
                    links.guiManager.OpenCloseRoomSizesWindow(true);
                }
                if(currentLearntip == Learntip.PlaceRoomItems)
                {
                    links.guiManager.OpenCloseRoomItemsWindow(true);
                }
                if(currentLearntip == Learntip.CreateDesignProject)
                {
                    if(links.guiManager.guiMode == GUIMode.Online)
                    {
                        // In Online mode the buy flow is flagged before the budget window opens,
                        // so that window opens with onBuyProcess already set.
                        links.guiManager.onBuyProcess = true;
                    }
                    links.guiManager.OpenCloseBudgetWindow(true);
                }
            }
        }
    }
    #endregion
}
