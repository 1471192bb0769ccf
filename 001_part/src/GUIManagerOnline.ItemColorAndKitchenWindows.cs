/*
 * Draws the immediate-mode GUI windows for a room planner: a color picker for the selected room
 * item, a top-down floor-plan window for a kitchen, a wall editor that shows one render-texture
 * view per wall, and a size dialog for wall sections. Every method rebuilds its rectangles from
 * the current screen size on each call, then draws and handles input in the same pass. Most state
 * lives on links.guiManager and links.roomCreator: zoom, scroll value, reset flags and the current
 * hollow mode. roomSizesWindow_rect is shared: ShowKitchenWallsWindow_kitchen sets it before
 * calling ShowKitchenWallsBlock_kitchen for each wall, and both of those and
 * ShowHollowSizesWindow_kitchen use it to turn GUI positions into window-local ones.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Ionic.Zip;
using System.Runtime.InteropServices;
using TouchScript;
using IWshRuntimeLibrary;
using HtmlAgilityPack;

public partial class GUIManagerOnline : MonoBehaviour
{
    /// <summary>
    /// Draws the color grid for the item in links.roomCreator.changedRoomItem. A click repaints
    /// both that item and the preview copy, and the color already on the item is marked with a
    /// green frame. _yMin is the window's top edge. The window is always 830 wide, 300 high and
    /// centered horizontally.
    /// </summary>
    void ShowItemColorWindow(float _yMin)
    {
        bool onShowWaitWindow = links.guiManager.onShowWaitWindow;
        // The page fade is skipped while the wait window is showing.
        if(!onShowWaitWindow)
        {
            links.guiManager.FadeGUI();
        }
        float width = 830;
        Rect window_rect = new Rect(Screen.width / 2 - width / 2, _yMin, width, 300);
        RoomItem roomItem = links.roomCreator.changedRoomItem;
        Item changedItem = roomItem.model.GetComponent<Item>();
        Item previewedItem = links.roomCreator.previewedItem.GetComponent<Item>();
        GUI.BeginGroup(window_rect, string.Empty, styles.window);
        Rect header_rect = new Rect(120, 55, 505, briefs_height);
        List<Rect> preColor_rects = new List<Rect>();
        // Lays out one 58x58 swatch per entry in roomItemsColors, ten to a row with 15 px gaps.
        // For example, swatch 1 starts at 67 + 58 + 15 = 140 and swatch 9 at 67 + 9 * 73 = 724,
        // ending at 782 inside the 830 width. Swatch 10 starts a second row 34 px below the first,
        // and every later swatch continues that row to the right with no further wrapping.
        for(int x = 0; x < links.roomCreator.roomItemsColors.Count; x++)
        {
            Rect lastRect = Tools.GetLastRect(preColor_rects);
            Rect colorRect = new Rect();
            if(x == 0)
            {
                colorRect = new Rect(67, header_rect.yMax + 34, 58, 58);
            }
            else if(x <= 9)
            {
                colorRect = new Rect(lastRect.xMax + 15, lastRect.yMin, lastRect.width, lastRect.height);
            }
            else if(x == 10)
            {
                colorRect = new Rect(67, lastRect.yMax + 34, 58, 58);
            }
            else
            {
                colorRect = new Rect(lastRect.xMax + 15, lastRect.yMin, lastRect.width, lastRect.height);
            }
            preColor_rects.Add(colorRect);
        }
        Rect doneButton_rect = new Rect(window_rect.width - mainButton_width - 5, window_rect.height - mainButton_height - 5, mainButton_width, mainButton_height);
        GUI.Label(header_rect, Translator.GetString("Выберите цвет для предмета"), styles.label_02);
        // roomItemsColorIcons is indexed with the same x, so it must hold at least as many entries
        // as roomItemsColors.
        for(int x = 0; x < preColor_rects.Count; x++)
        {
            Color color = links.roomCreator.roomItemsColors[x];
            GUI.DrawTexture(preColor_rects[x], links.roomCreator.roomItemsColorIcons[x]);
            if(GUI.Button(preColor_rects[x], string.Empty, GUIStyle.none))
            {
                // The same color goes to the placed item and to the previewed item, so the two
                // stay alike. Only renderers listed in renderersForChangeColor change.
                foreach(MeshRenderer item_renderer in changedItem.renderersForChangeColor)
                {
                    item_renderer.material.color = color;
                }
                foreach(MeshRenderer item_renderer in previewedItem.renderersForChangeColor)
                {
                    item_renderer.material.color = color;
                }
            }
            // An item with no recolorable renderers gets no frame. Otherwise the first renderer's
            // color decides which swatch counts as selected.
            if(changedItem.renderersForChangeColor.Count > 0) // Если предмет можно перекрашивать
            {
                if(color == changedItem.renderersForChangeColor[0].material.color)
                {
                    // The frame grows the swatch by 9 px on each side horizontally and 8 px
                    // vertically: 58x58 becomes 76x74.
                    Rect frame_rect = new Rect(preColor_rects[x].xMin - 9, preColor_rects[x].yMin - 8, preColor_rects[x].width + 18, preColor_rects[x].height + 16);
                    GUI.Box(frame_rect, string.Empty, styles.selectionFrame_green);
                }
            }
        }
        if(GUI.Button(doneButton_rect, Translator.GetString("Сохранить и закрыть"), styles.standartOrangeButton_02))
        {
            links.guiManager.OpenCloseItemColorWindow(false);
        }
        GUI.EndGroup();
    }

    /// <summary>
    /// Draws the top-down window where the user places the room's corner points. It shows
    /// links.guiManager.roomRT, the image of cameraManager.camera_in, along with point and zoom
    /// controls. The window covers the screen minus 100 px at each side and 20 px at the top and
    /// bottom.
    /// </summary>
    void ShowRoomSizesWindow_kitchen()
    {
        string header_text = "Нарисуйте свой фартук. Расставьте точки с углами комнаты. Это вид сверху";
        // The whole window is disabled while the self-intersection warning is up. The state saved
        // here is restored near the end, before that warning is drawn, so the dialog stays usable.
        GUIState state = links.guiManager.DisableGUI(links.guiManager.onShowRoomSelfIntersectWarningWindow);

        bool onShowWaitWindow = links.guiManager.onShowWaitWindow;
        if(!onShowWaitWindow)
        {
            links.guiManager.FadeGUI();
        }
        float width = Screen.width - 200;
        float height = Screen.height - 40;
        roomSizesWindow_rect = new Rect(Screen.width / 2 - width / 2, Screen.height / 2 - height / 2, width, height);
        // The window rect and the zoom panel rect are stored on guiManager in screen coordinates,
        // so other code can test against them outside this GUI group.
        links.guiManager.rectRoomSizesWindow = roomSizesWindow_rect;
        Rect header_rect = new Rect(50, 20, roomSizesWindow_rect.width - 70, 25);
        Rect deleteLastPointButton_rect = new Rect(50, header_rect.yMax + 20, 190, 30);
        Rect allignPointToPointButton_rect = new Rect(deleteLastPointButton_rect.xMin, deleteLastPointButton_rect.yMax + 2, deleteLastPointButton_rect.width, deleteLastPointButton_rect.height);
        Rect doneButton_rect = new Rect(roomSizesWindow_rect.width - mainButton_width - 5, roomSizesWindow_rect.height - mainButton_height - 5, mainButton_width, mainButton_height);
        Rect resetButton_rect = new Rect(doneButton_rect.xMin - mainButton_width - 2, doneButton_rect.yMin, doneButton_rect.width, doneButton_rect.height);
        float cameraBockY = header_rect.yMax + 10;
        // The camera area sits right of the button column and runs from 10 px below the header to
        // 10 px above the bottom buttons. Its height simplifies to doneButton_rect.yMin -
        // cameraBockY - 10.
        cameraArea_rect = new Rect(deleteLastPointButton_rect.xMax + 20, cameraBockY, roomSizesWindow_rect.width - deleteLastPointButton_rect.xMax - 40, roomSizesWindow_rect.height - cameraBockY - (roomSizesWindow_rect.height - doneButton_rect.yMin) - 10);
        Rect zoomOutButton_rect = new Rect(cameraArea_rect.xMax - 32 - 2, cameraArea_rect.yMin + 2, 32, 32);
        Rect zoomInButton_rect = new Rect(zoomOutButton_rect.xMin, zoomOutButton_rect.yMax + 1, zoomOutButton_rect.width, zoomOutButton_rect.height);
        // The zoom panel covers both zoom buttons. It is turned from group-local to screen
        // coordinates by adding the window's origin.
        links.guiManager.rectDrawRoomZoomPanel = new Rect(roomSizesWindow_rect.xMin + zoomOutButton_rect.xMin,
            roomSizesWindow_rect.yMin + zoomOutButton_rect.yMin, zoomOutButton_rect.width, zoomInButton_rect.yMax - zoomOutButton_rect.yMin);
        GUI.BeginGroup(roomSizesWindow_rect, string.Empty, styles.window);
        // The render texture is created only when it is missing or not yet created, creation is
        // not disabled, and the area has a nonzero width. Right after creation the camera view and
        // the visual sizes are refreshed once.
        if(links.guiManager.roomRT == null || !links.guiManager.roomRT.IsCreated())
        {
            if(!links.guiManager.disableCreateRT && cameraArea_rect.width != 0)
            {
                links.general.CreateRenderTexture(ref links.guiManager.roomRT, links.cameraManager.camera_in, cameraArea_rect);
                links.cameraManager.UpdateCameraView(true);
                links.cameraManager.UpdateAllVisualSizes(true);
            }
        }

        GUI.Box(header_rect, Translator.GetString(header_text), styles.label_02);
        // While no room has been created, the column holding the two point buttons is faded. The
        // extra state is restored straight away, so only the fade depends on it.
        GUIState extraState = links.guiManager.DisableGUI(!links.roomCreator.roomCreated);
        if(!GUI.enabled)
        {
            links.guiManager.FadeGUI(new Rect(deleteLastPointButton_rect.xMin, deleteLastPointButton_rect.yMin, deleteLastPointButton_rect.width, allignPointToPointButton_rect.yMax - deleteLastPointButton_rect.yMin));
        }
        links.guiManager.EnableGUI(extraState);
        if(GUI.Button(deleteLastPointButton_rect, Translator.GetString("Убрать посл. точку"), styles.standartBlueButton_02))
        {
            links.roomCreator.RemoveLastPoint();
        }
        GUIStyle allignButtonStyle;
        // The alignment button turns orange while point-to-point alignment is on and blue while it
        // is off. Each click toggles the flag.
        if(links.roomCreator.allowAlignPointToPoint)
        {
            allignButtonStyle = styles.standartOrangeButton_02;
        }
        else
        {
            allignButtonStyle = styles.standartBlueButton_02;
        }
        if(GUI.Button(allignPointToPointButton_rect, Translator.GetString("Выравнивание точек"), allignButtonStyle))
        {
            links.roomCreator.allowAlignPointToPoint = !links.roomCreator.allowAlignPointToPoint;
        }
        if(links.guiManager.roomRT)
        {
            GUI.DrawTexture(cameraArea_rect, links.guiManager.roomRT, ScaleMode.ScaleToFit);
        }
        // RepeatButton reports true on every frame the button is held. The zoom keeps changing
        // while the button is pressed: +1 for the zoom-out button, -1 for zoom-in.
        if(GUI.RepeatButton(zoomOutButton_rect, string.Empty, styles.cameraControlZoomOut))
        {
            links.cameraManager.ZoomCamera(1, links.cameraManager.camera_in);
        }
        if(GUI.RepeatButton(zoomInButton_rect, string.Empty, styles.cameraControlZoomIn))
        {
            links.cameraManager.ZoomCamera(-1, links.cameraManager.camera_in);
        }
        if(GUI.Button(resetButton_rect, Translator.GetString("Сбросить"), styles.standartBlueButton_02))
        {
            RoomSizesWindow_ResetButton_Click();
        }
        if(GUI.Button(doneButton_rect, Translator.GetString("Далее"), styles.standartOrangeButton_02))
        {
            RoomSizesWindow_kitchen_NextButton_Click();
        }

        GUI.EndGroup();
        // ShowSizes is called after the group closes, so it draws in screen coordinates and not
        // inside the window.
        links.guiManager.ShowSizes();
        links.guiManager.EnableGUI(state);
        if(links.guiManager.onShowRoomSelfIntersectWarningWindow)
        {
            if(links.guiManager.onShowRoomSelfIntersectWarningWindow)
            {
                links.guiManagerGeneral.ShowDialogWindow_01(DialogWindowReason.RoomSelfIntersectWarning);
            }
            return;
        }
    }

    /// <summary>
    /// Draws the wall editor for the kitchen. Each side wall gets a block with its render-texture
    /// view and its height and length rows, in a horizontally scrolled strip under shared zoom.
    /// There are also buttons to add, cut out or clear wall sections. The window spans from x = 100
    /// to 100 px short of the right screen edge.
    /// </summary>
    void ShowKitchenWallsWindow_kitchen()
    {
        string header_text = "Настройте высоту стен. Добавьте выступы";
        List<Wall> sideWalls = links.roomCreator.GetWalls(GetWallsMode.Walls);
        // Everything is disabled while the hollow size dialog is open. That dialog is drawn at the
        // end, after the state is restored.
        GUIState state = links.guiManager.DisableGUI(links.guiManager.onShowHollowSizesWindow);
        bool onShowWaitWindow = links.guiManager.onShowWaitWindow;
        if(!onShowWaitWindow)
        {
            links.guiManager.FadeGUI();
        }

        float width = 100;
        float width2 = Screen.width - width - 100;
        float height = Screen.height - 40;
        roomSizesWindow_rect = new Rect(width, Screen.height / 2 - height / 2, width2, height);
        links.guiManager.rectRoomSizesWindow = roomSizesWindow_rect;
        Rect header_rect = new Rect(50, 20, roomSizesWindow_rect.width - 70, 25);
        Rect doneButton_rect = new Rect(roomSizesWindow_rect.width - mainButton_width - 5, roomSizesWindow_rect.height - mainButton_height - 5, mainButton_width, mainButton_height);
        Rect resetButton_rect = new Rect(doneButton_rect.xMin - mainButton_width - 2, doneButton_rect.yMin, doneButton_rect.width, doneButton_rect.height);
        float padding = 10;
        float textFieldPadding = 2;
        float textFieldsWidth = 50;
        float textFieldsBlockHeight = 30;
        // Both the left and right margins of the camera block equal this value: padding 10, plus
        // field width 50, plus the standard offset. The block width is width2 minus twice that.
        float textFieldsBlock_xMin = padding + textFieldsWidth + links.guiManagerGeneral.standartOffset_01;
        float cameraAreaBlockY = header_rect.yMax + links.guiManagerGeneral.standartOffset_01;
        float cameraAreaBlockWidth = width2 - textFieldsBlock_xMin * 2;
        float cameraAreaBlockHeight = doneButton_rect.yMin - cameraAreaBlockY - links.guiManagerGeneral.standartOffset_01 * 2;
        Rect cameraAreaBlock_rect = new Rect(textFieldsBlock_xMin, cameraAreaBlockY, cameraAreaBlockWidth, cameraAreaBlockHeight);
        // The strip's height is the camera block height minus three 30 px rows of buttons with
        // their paddings and offsets, the scrollbar height and one more offset. The wall image
        // area is that height minus the two rows for height and length.
        float wallsScrollListHeight = cameraAreaBlockHeight - (textFieldsBlockHeight * 3 + textFieldPadding * 2 + links.guiManagerGeneral.standartOffset_01 * 2) - standartScrollbar_width - links.guiManagerGeneral.standartOffset_01;
        float wallCameraArea_height = wallsScrollListHeight - (textFieldsBlockHeight * 2 + links.guiManagerGeneral.standartOffset_01 * 2);
        cameraArea_rect = new Rect(cameraAreaBlock_rect.xMin, cameraAreaBlock_rect.yMin, cameraAreaBlock_rect.width, wallCameraArea_height);

        // Tallest full wall height over all walls. Every wall image is scaled by its own height
        // over this value, so the tallest wall fills the image area.
        float maxWallHeight = 0;
        if(links && links.roomCreator)
        {
            foreach(Wall wall in links.roomCreator.GetWalls(GetWallsMode.Walls))
            {
                if(wall.GetWallHeight_full() > maxWallHeight)
                {
                    maxWallHeight = wall.GetWallHeight_full();
                }
            }
        }
        float wallCameraTextures_maxHeight = wallCameraArea_height;
        float sumArrowsWidth = 0;
        // Measures the strip at zoom 1. Each wall's image width follows from its length-to-height
        // ratio and is never below 175 px. Example: image area 400 px, two walls 2.7 high, with
        // lengths 3 and 1. Both are 400 px high, with widths of about 444 and 148, and the second
        // is clamped to 175, for a sum of 619.
        foreach(Wall wall in sideWalls)
        {
            float wallCameraTextures_height = wallCameraTextures_maxHeight;
            wallCameraTextures_height *= wall.GetWallHeight_full() / maxWallHeight;
            float arrowsWidth = wallCameraTextures_height * (wall.GetWallLength_full() / wall.GetWallHeight_full());
            arrowsWidth = Mathf.Clamp(arrowsWidth, 175, float.PositiveInfinity);
            sumArrowsWidth += arrowsWidth;
        }
        // Only when the reset flag is set, the zoom is fitted so the strip fits the block width.
        // Continuing the example, a 500 px block gives 500 / 619 ≈ 0.808, minus 0.01, so 0.798. A
        // strip that already fits uses zoom 1. The wall meshes are regenerated and the flag is
        // cleared, so this runs once per reset.
        if(links.guiManager.kitchenWallsZoom_needReset)
        {
            if(sumArrowsWidth > cameraAreaBlockWidth)
            {
                links.guiManager.kitchenWallsZoom = cameraAreaBlockWidth / sumArrowsWidth;
                links.guiManager.kitchenWallsZoom = Mathf.Clamp(links.guiManager.kitchenWallsZoom, 0, 1) - 0.01f;
            }
            else
            {
                links.guiManager.kitchenWallsZoom = 1;
            }
            foreach(Wall wall in links.roomCreator.GetWalls(GetWallsMode.Walls))
            {
                wall.GenerateMesh();
            }
            links.guiManager.kitchenWallsZoom_needReset = false;
        }
        // Second pass with the current zoom. This gives each wall's image height and width, the
        // tallest image height and the total width that the blocks use.
        float wallCameraTextures_maxHeight2 = wallCameraArea_height * links.guiManager.kitchenWallsZoom;
        List<Rect> block_rects = new List<Rect>();
        List<float> blockWidths = new List<float>();
        List<float> wallCameraTexture_heights = new List<float>();
        float wallCameraTexture_maxHeight = 0;
        float sumBlocksWidth = 0;
        foreach(Wall wall in sideWalls)
        {
            float wallCameraTexture_height = wallCameraTextures_maxHeight2;
            wallCameraTexture_height *= wall.GetWallHeight_full() / maxWallHeight;
            wallCameraTexture_heights.Add(wallCameraTexture_height);
            if(wallCameraTexture_height > wallCameraTexture_maxHeight)
            {
                wallCameraTexture_maxHeight = wallCameraTexture_height;
            }
            float wallCameraTexture_width = wallCameraTexture_height * (wall.GetWallLength_full() / wall.GetWallHeight_full());
            wallCameraTexture_width = Mathf.Clamp(wallCameraTexture_width, 175, float.PositiveInfinity);
            blockWidths.Add(wallCameraTexture_width);
            sumBlocksWidth += wallCameraTexture_width;
        }
        // The container width adds one standard gap between each pair of adjacent blocks.
        // extraSpace is how far it overflows the block width, and it is zero or negative when
        // everything fits.
        float wallBlocksContainerWidth = sumBlocksWidth + links.guiManagerGeneral.standartOffset_01 * (sideWalls.Count - 1);
        float extraSpace = wallBlocksContainerWidth - cameraAreaBlockWidth;
        links.guiManager.kitchenWalls_list_scrollHeight = extraSpace; // Высота скроллбара для листа.
        // The slider value from 0 to 1 picks how far the strip is shifted left. Example:
        // extraSpace 200 and slider 0.5 shift every block 100 px left. With no overflow there is
        // no shift.
        float scrollingDistance = (extraSpace > 0) ? Mathf.Clamp(extraSpace * links.guiManager.kitchenWalls_list_scrollValue, 0f, extraSpace) : 0f;
        float offset_xMax = 0 - scrollingDistance;
        // Blocks are placed left to right, each starting one standard offset after the previous
        // block's right edge. The first starts one offset after the scrolled origin.
        for(int x = 0; x < sideWalls.Count; x++)
        {
            Rect block_rect = new Rect(offset_xMax + links.guiManagerGeneral.standartOffset_01, 0, blockWidths[x], wallsScrollListHeight);
            block_rects.Add(block_rect);
            offset_xMax = block_rect.xMax;
        }
        Rect horizontalScrollbarBlock_rect = new Rect(0, wallsScrollListHeight + links.guiManagerGeneral.standartOffset_01, cameraAreaBlockWidth, standartScrollbar_width);
        Rect horizontalScrollbarLeftButton_rect = new Rect(0, 0, standartScrollbar_width, standartScrollbar_width);
        Rect horizontalScrollbarRightButton_rect = new Rect(horizontalScrollbarBlock_rect.width - standartScrollbar_width, 0, standartScrollbar_width, standartScrollbar_width);
        Rect horizontalScrollbarScrollButton_rect = new Rect(horizontalScrollbarLeftButton_rect.xMax, 0, horizontalScrollbarRightButton_rect.xMin - horizontalScrollbarLeftButton_rect.xMax, standartScrollbar_width);
        Rect addHollowButton_rect = new Rect((cameraAreaBlock_rect.width / 2) - 100, horizontalScrollbarBlock_rect.yMax + links.guiManagerGeneral.standartOffset_01, 200, 30);
        Rect separationHollowButton_rect = new Rect(addHollowButton_rect.xMin, addHollowButton_rect.yMax + textFieldPadding, addHollowButton_rect.width, addHollowButton_rect.height);
        Rect removeAllHollowsButton_rect = new Rect(addHollowButton_rect.xMin, separationHollowButton_rect.yMax + textFieldPadding, addHollowButton_rect.width, addHollowButton_rect.height);
        Rect zoomOutButton_rect = new Rect(addHollowButton_rect.xMax + links.guiManagerGeneral.standartOffset_01, addHollowButton_rect.yMin, 30, 30);
        Rect zoomInButton_rect = new Rect(zoomOutButton_rect.xMin, zoomOutButton_rect.yMax + 2, zoomOutButton_rect.width, zoomOutButton_rect.height);

        GUI.BeginGroup(roomSizesWindow_rect, string.Empty, styles.window);
        GUI.Box(header_rect, Translator.GetString(header_text), styles.label_02);
        GUI.BeginGroup(cameraAreaBlock_rect);
        // Holding a zoom button changes the zoom by 0.1 per second through Time.deltaTime. Every
        // wall render texture is deleted, so the block code rebuilds it at the new image size.
        if(GUI.RepeatButton(zoomOutButton_rect, string.Empty, styles.cameraControlZoomOut))
        {
            links.guiManager.kitchenWallsZoom -= 0.1f * Time.deltaTime;
            foreach(Wall wall in links.roomCreator.GetWalls(GetWallsMode.Walls))
            {
                wall.DeleteWallRT();
            }
        }
        if(GUI.RepeatButton(zoomInButton_rect, string.Empty, styles.cameraControlZoomIn))
        {
            links.guiManager.kitchenWallsZoom += 0.1f * Time.deltaTime;
            foreach(Wall wall in links.roomCreator.GetWalls(GetWallsMode.Walls))
            {
                wall.DeleteWallRT();
            }
        }
        // The zoom is kept between 0.1 and 1 on every call. A change made this frame shows in the
        // layout next frame, because the rects above were already computed.
        links.guiManager.kitchenWallsZoom = Mathf.Clamp(links.guiManager.kitchenWallsZoom, 0.1f, 1);
        for(int x = 0; x < block_rects.Count; x++)
        {
            ShowKitchenWallsBlock_kitchen(block_rects[x], cameraAreaBlock_rect, sideWalls[x], wallCameraArea_height, wallCameraTexture_heights[x], wallCameraTexture_maxHeight);
        }
        // Горизонтальная полоска скроллбара
        GUI.BeginGroup(horizontalScrollbarBlock_rect, string.Empty);
        // The scrollbar controls appear only when the strip overflows. The arrow buttons go
        // through TuneCameraScrolls, and the slider writes kitchenWalls_list_scrollValue directly.
        if(extraSpace > 0)
        {
            if(GUI.RepeatButton(horizontalScrollbarLeftButton_rect, string.Empty, styles.horizontalScrollbar_buttonLeft))
            {
                TuneCameraScrolls(new Vector2(-1, 0));
            }
            if(GUI.RepeatButton(horizontalScrollbarRightButton_rect, string.Empty, styles.horizontalScrollbar_buttonRight))
            {
                TuneCameraScrolls(new Vector2(1, 0));
            }
            links.guiManager.kitchenWalls_list_scrollValue = GUI.HorizontalSlider(horizontalScrollbarScrollButton_rect, links.guiManager.kitchenWalls_list_scrollValue, 0, 1, styles.horizontalScrollbar, styles.horizontalScrollbar_thumb);
        }
        GUI.EndGroup();
        // Both section buttons start wall selection and differ only in hollowMode: Out for the
        // first, In for the second. The wall the user then picks gets the section.
        if(GUI.Button(addHollowButton_rect, Translator.GetString("Добавить участок"), styles.standartBlueButton_02))
        {
            links.roomCreator.onSelectWallForHollow = true;
            links.roomCreator.hollowMode = HollowMode.Out;
        }
        if(GUI.Button(separationHollowButton_rect, Translator.GetString("Вырезать участок"), styles.standartBlueButton_02))
        {
            links.roomCreator.onSelectWallForHollow = true;
            links.roomCreator.hollowMode = HollowMode.In;
        }
        // Clears the sections of every wall, regenerates every mesh and leaves selection mode.
        if(GUI.Button(removeAllHollowsButton_rect, Translator.GetString("Удалить все участки"), styles.standartBlueButton_02))
        {
            links.roomCreator.onSelectWallForHollow = false;
            foreach(Wall wall in links.roomCreator.GetWalls(GetWallsMode.Walls))
            {
                wall.hollows.Clear();
                wall.GenerateMesh();
            }
        }
        // A 330x90 hint is centered in the camera block while a wall is being picked.
        if(links.roomCreator.onSelectWallForHollow)
        {
            float tipWidth = 330;
            float tipHeight = 90;
            Rect tipBlock_rect = new Rect(cameraAreaBlock_rect.width / 2 - tipWidth / 2, cameraAreaBlock_rect.height / 2 - tipHeight / 2, tipWidth, tipHeight);
            GUI.Box(tipBlock_rect, Translator.GetString("Выберите стену для участка"), styles.tipTransparentBox_01);
        }
        GUI.EndGroup();
        // Both bottom buttons leave wall-selection mode before passing control to their handlers.
        if(GUI.Button(resetButton_rect, Translator.GetString("Назад"), styles.standartBlueButton_02))
        {
            links.roomCreator.onSelectWallForHollow = false;
            RoomSizesWindow_kitchen_BackButton_Click();
        }
        if(GUI.Button(doneButton_rect, Translator.GetString("Сохранить и закрыть"), styles.standartOrangeButton_02))
        {
            links.roomCreator.onSelectWallForHollow = false;
            RoomSizesWindow_kitchen_DoneButton_Click();
        }
        GUI.EndGroup();
        links.guiManager.EnableGUI(state);
        if(links.guiManager.onShowHollowSizesWindow)
        {
            ShowHollowSizesWindow_kitchen();
        }
    }

    /// <summary>
    /// Draws one wall's block at _block_rect inside the wall strip group _wallsGroup_rect. It keeps
    /// the wall's render texture, height editing and length label up to date. It also projects the
    /// wall and each of its sections to viewport rects for mouse hit tests. It relies on
    /// roomSizesWindow_rect holding the enclosing window's rect.
    /// </summary>
    void ShowKitchenWallsBlock_kitchen(Rect _block_rect, Rect _wallsGroup_rect, Wall _wall, float _wallCameraArea_height, float _wallCameraTexture_height, float _wallCameraTextures_maxHeight)
    {
        // The image is centered in the image area, then moved down by half its height shortfall,
        // so every wall's bottom lines up with the tallest wall's. Example: area 400, tallest 300,
        // this wall 200. y = 200 - 100 + 50 = 150, bottom 350, and the tallest wall's bottom is
        // 200 - 150 + 300 = 350.
        Rect wallCameraTexture_rect = new Rect(0, _wallCameraArea_height / 2 - _wallCameraTexture_height / 2 + (_wallCameraTextures_maxHeight - _wallCameraTexture_height) / 2, _block_rect.width, _wallCameraTexture_height);
        float textFieldsBlockYAdd = 30;
        Rect wallHeightLabel_rect = new Rect(_block_rect.width / 2 - 87, _wallCameraArea_height + links.guiManagerGeneral.standartOffset_01, 80, textFieldsBlockYAdd);
        Rect wallHeightTextField_rect = new Rect(wallHeightLabel_rect.xMax + 20, wallHeightLabel_rect.yMin, 60, wallHeightLabel_rect.height);
        // The two 14 px arrow buttons sit against the left and right edges of the height field.
        Rect wallHeightIncreaseButton_rect = new Rect(wallHeightTextField_rect.xMin - 14, wallHeightTextField_rect.yMin, 14, 33);
        Rect wallHeightDecreaseButton_rect = new Rect(wallHeightTextField_rect.xMax, wallHeightIncreaseButton_rect.yMin, 14, 33);
        Rect wallLengthLabel_rect = new Rect(wallHeightLabel_rect.xMin, wallHeightLabel_rect.yMax + links.guiManagerGeneral.standartOffset_01, wallHeightLabel_rect.width, wallHeightLabel_rect.height);
        Rect wallLengthTextField_rect = new Rect(wallHeightTextField_rect.xMin, wallLengthLabel_rect.yMin, wallHeightTextField_rect.width, wallHeightTextField_rect.height);
        // RenderTextures
        if(_wall.wallRT == null || !_wall.wallRT.IsCreated() || _wall.wallCamera.targetTexture == null)
        {
            // The wall camera and its render texture are built only when creation is not disabled
            // and the image rect has width. The texture is sized to the image rect, so a zoom
            // change that deletes it leads to a rebuild at the new size.
            if(!links.guiManager.disableCreateRT && wallCameraTexture_rect.width != 0)
            {
                if(_wall.wallCamera == null)
                {
                    _wall.CreateWallCamera();
                }
                links.general.CreateRenderTexture(ref _wall.wallRT, _wall.wallCamera, wallCameraTexture_rect);
            }
        }

        GUI.BeginGroup(_block_rect);
        GUI.DrawTexture(new Rect(0, 0, _block_rect.width, _block_rect.height), guitextures.photo_fog);
        GUI.Label(wallHeightLabel_rect, Translator.GetString("Высота"), styles.label_03);
        // When flagged, the field text is refilled from specialHeight. specialHeight * 100 is
        // given to GetLength_from_cm, so specialHeight is in meters, and the text shows it in
        // inches. The flag is then cleared so the user's typing is not overwritten.
        if(_wall.enteredHeight_needReset)
        {
            float convertSpecialHeight = UnitsManager.GetLength_from_cm(_wall.specialHeight * 100, Units.inch);
            string convertSpecialHeight_str = UnitsManager.GetStringFromFloat(convertSpecialHeight, 0, 2, 32);
            _wall.enteredHeight_kitchen = convertSpecialHeight_str;
            _wall.enteredHeight_needReset = false;
        }
        _wall.enteredHeight_kitchen = GUI.TextField(wallHeightTextField_rect, _wall.enteredHeight_kitchen, styles.textField);
        // GetWorldRect receives the window and block rects, so the field can be tested against the
        // event's mouse position.
        Rect wallHeightTextField_worldRect = GetWorldRect(new Rect[] { roomSizesWindow_rect, _block_rect }, wallHeightTextField_rect);
        if(eventType == EventType.MouseDown)
        {
            // A typed height is applied only by a mouse press outside its field. The text is read
            // as inches and turned into centimeters. The wall changes only when Tools.Apr, with
            // tolerance 0.5, does not match it to the current height, so an unchanged value does
            // not rebuild the mesh.
            if(!wallHeightTextField_worldRect.Contains(eventMousePosition))
            {
                if(!Tools.Apr(UnitsManager.GetLength_from_inch(Tools.TrimStringToFloat_float(_wall.enteredHeight_kitchen), Units.cm), _wall.specialHeight * 100, 0.5f))
                {
                    _wall.SetSpecialHeight(UnitsManager.GetLength_from_inch(Tools.TrimStringToFloat_float(_wall.enteredHeight_kitchen), Units.cm) / 100);
                    _wall.WallProcess(true);
                    _wall.GenerateMesh();
                }
            }
        }
        // The left arrow lowers the wall by 0.01, which is 1 cm given meters. Repeats are
        // throttled by intervalIncreaseRoomSize through lastTimeIncreaseRoomSize, a single
        // timestamp that every wall and both arrows share. The height fields are then refreshed
        // from the new values.
        if(GUI.RepeatButton(wallHeightIncreaseButton_rect, string.Empty, styles.textFieldArrowLeft_01))// wallHeight_specal уменьшить.
        {
            if(Time.realtimeSinceStartup - links.guiManager.lastTimeIncreaseRoomSize > links.guiManager.intervalIncreaseRoomSize)
            {
                _wall.SetSpecialHeight(_wall.specialHeight - 0.01f);
                _wall.WallProcess(true);
                _wall.GenerateMesh();
                ResetTextfields_wallHeights_kitchen();
                links.guiManager.lastTimeIncreaseRoomSize = Time.realtimeSinceStartup;
            }
        }
        // The right arrow raises the wall by 0.01 under the same throttle.
        if(GUI.RepeatButton(wallHeightDecreaseButton_rect, string.Empty, styles.textFieldArrowRight_01))// wallHeight_specal увеличить.
        {
            if(Time.realtimeSinceStartup - links.guiManager.lastTimeIncreaseRoomSize > links.guiManager.intervalIncreaseRoomSize)
            {
                _wall.SetSpecialHeight(_wall.specialHeight + 0.01f);
                _wall.WallProcess(true);
                _wall.GenerateMesh();
                ResetTextfields_wallHeights_kitchen();
                links.guiManager.lastTimeIncreaseRoomSize = Time.realtimeSinceStartup;
            }
        }
        // Отображаем длину стены текущую.
        GUI.Label(wallLengthLabel_rect, Translator.GetString("Длина"), styles.label_03);
        // The length label shows the wall's base length, meters to centimeters to inches, in the
        // configured number format. It is display only.
        GUI.Label(wallLengthTextField_rect, UnitsManager.GetLength_from_cm(_wall.GetWallLength_base() * 100, Units.inch).ToString(SettingsManager.measurementSystemFormatToString), styles.label_03);
        // Рисуем саму стену-RenderTexture.
        if(_wall.wallRT != null)
        {
            GUI.DrawTexture(wallCameraTexture_rect, _wall.wallRT, ScaleMode.ScaleToFit, true);
        }
        // The mouse position relative to the block, scaled so 0 to 1 spans the block width and the
        // image area height. Example: 150 px into a 300 px-wide block gives x = 0.5. The vertical
        // scale uses the whole image area, not this wall's image rect.
        float mousePosInRT_x = (links.inputManager.mousePositionInGUI.x - (_wallsGroup_rect.xMin + _block_rect.xMin + roomSizesWindow_rect.xMin)) / _block_rect.width;
        float mousePosInRT_y = (links.inputManager.mousePositionInGUI.y - (_wallsGroup_rect.yMin + _block_rect.yMin + roomSizesWindow_rect.yMin)) / _wallCameraArea_height;
        _wall.mousePositionInRT = new Vector2(mousePosInRT_x, mousePosInRT_y);
        Vector3[] viewportPoints;
        float viewportPoint_xMin = float.PositiveInfinity;
        float viewportPoint_xMax = float.NegativeInfinity;
        float viewportPoint_yMax = float.NegativeInfinity;
        float viewportPoint_yMin = float.PositiveInfinity;
        // Each section's four world corners are projected through the wall camera and boxed.
        // Viewport y grows upward and GUI y downward, so the box top is 1 - yMax. Example: y from
        // 0.2 to 0.6 gives a rect at 0.4 with height 0.4. That rect is tested against the mouse to
        // set onMouseOver. The code needs wallCamera to exist here.
        foreach(Hollow hollow in _wall.hollows)
        {
            viewportPoints = new Vector3[4];
            viewportPoints[0] = _wall.wallCamera.WorldToViewportPoint(hollow.verticesInWorld[0]);
            viewportPoints[1] = _wall.wallCamera.WorldToViewportPoint(hollow.verticesInWorld[1]);
            viewportPoints[2] = _wall.wallCamera.WorldToViewportPoint(hollow.verticesInWorld[2]);
            viewportPoints[3] = _wall.wallCamera.WorldToViewportPoint(hollow.verticesInWorld[3]);
            viewportPoint_xMin = float.PositiveInfinity;
            viewportPoint_xMax = float.NegativeInfinity;
            viewportPoint_yMax = float.NegativeInfinity;
            viewportPoint_yMin = float.PositiveInfinity;
            foreach(Vector3 viewportPoint in viewportPoints)
            {
                if(viewportPoint.x < viewportPoint_xMin)
                {
                    viewportPoint_xMin = viewportPoint.x;
                }
                if(viewportPoint.x > viewportPoint_xMax)
                {
                    viewportPoint_xMax = viewportPoint.x;
                }
                if(viewportPoint.y < viewportPoint_yMin)
                {
                    viewportPoint_yMin = viewportPoint.y;
                }
                if(viewportPoint.y > viewportPoint_yMax)
                {
                    viewportPoint_yMax = viewportPoint.y;
                }
            }
            Rect newRectInViewport = new Rect(viewportPoint_xMin, 1 - viewportPoint_yMax,
                viewportPoint_xMax - viewportPoint_xMin, viewportPoint_yMax - viewportPoint_yMin);
            hollow.rectInViewport = newRectInViewport;
            if(hollow.rectInViewport.Contains(_wall.mousePositionInRT))
            {
                hollow.onMouseOver = true;
            }
            else
            {
                hollow.onMouseOver = false;
            }
        }
        // The same projection and flipped bounding box for the wall itself, which sets the wall's
        // own hover flag.
        viewportPoints = new Vector3[4];
        viewportPoints[0] = _wall.wallCamera.WorldToViewportPoint(_wall.wallVerticesInWorld[0]);
        viewportPoints[1] = _wall.wallCamera.WorldToViewportPoint(_wall.wallVerticesInWorld[1]);
        viewportPoints[2] = _wall.wallCamera.WorldToViewportPoint(_wall.wallVerticesInWorld[2]);
        viewportPoints[3] = _wall.wallCamera.WorldToViewportPoint(_wall.wallVerticesInWorld[3]);
        viewportPoint_xMin = float.PositiveInfinity;
        viewportPoint_xMax = float.NegativeInfinity;
        viewportPoint_yMax = float.NegativeInfinity;
        viewportPoint_yMin = float.PositiveInfinity;
        foreach(Vector3 viewportPoint in viewportPoints)
        {
            if(viewportPoint.x < viewportPoint_xMin)
            {
                viewportPoint_xMin = viewportPoint.x;
            }
            if(viewportPoint.x > viewportPoint_xMax)
            {
                viewportPoint_xMax = viewportPoint.x;
            }
            if(viewportPoint.y < viewportPoint_yMin)
            {
                viewportPoint_yMin = viewportPoint.y;
            }
            if(viewportPoint.y > viewportPoint_yMax)
            {
                viewportPoint_yMax = viewportPoint.y;
            }
        }
        Rect newRectInViewport2 = new Rect(viewportPoint_xMin, 1 - viewportPoint_yMax,
            viewportPoint_xMax - viewportPoint_xMin, viewportPoint_yMax - viewportPoint_yMin);
        _wall.wallRectInViewport = newRectInViewport2;
        if(_wall.wallRectInViewport.Contains(_wall.mousePositionInRT))
        {
            _wall.onMouseOver = true;
        }
        else
        {
            _wall.onMouseOver = false;
        }
        // While a section is being dragged, a 70x30 readout of its position times 100 is drawn. It
        // sits just left of the cursor, in block-local coordinates.
        if(links.roomCreator.hollowForMove.wall)
        {
            Hollow movingHollow = links.roomCreator.hollowForMove;
            float hollowXpos_local = (links.inputManager.mousePositionInGUI.x - (_wallsGroup_rect.xMin + _block_rect.xMin + roomSizesWindow_rect.xMin));
            float hollowYpos_local = (links.inputManager.mousePositionInGUI.y - (_wallsGroup_rect.yMin + _block_rect.yMin + roomSizesWindow_rect.yMin));

            Rect hollowShowRect_rect = new Rect(hollowXpos_local - 70, hollowYpos_local, 70, 30);
            GUI.Label(hollowShowRect_rect, (movingHollow.hollowPosition * 100).ToString(SettingsManager.measurementSystemFormatToString), styles.textField_02);
            links.guiManagerGeneral.ShowButton(hollowShowRect_rect, null, (movingHollow.hollowPosition * 100).ToString(SettingsManager.measurementSystemFormatToString), styles.textField_02,
                "919191", 22,TextAnchor.MiddleLeft, false, new Rect(0, 0, hollowShowRect_rect.width, hollowShowRect_rect.height), 
                new Rect(20 * links.guiManager.ratio, 0, hollowShowRect_rect.width, hollowShowRect_rect.height), false, false); // Смещение текста вправо на 20.
        }
        GUI.EndGroup();
    }

    /// <summary>
    /// Shows the 800x600 dialog for a section's length, height and distance from the wall's left
    /// edge. Saving passes roomCreator.wallForHollow to HollowSizesWindow_DoneButton_Click.
    /// </summary>
    void ShowHollowSizesWindow_kitchen()
    {
        bool onShowWaitWindow = links.guiManager.onShowWaitWindow;
        if(!onShowWaitWindow)
        {
            links.guiManager.FadeGUI();
        }
        // The dialog is centered on the room items window in the PlaceRoomItems state and on the
        // room sizes window otherwise. The matching rect must therefore already hold the current
        // layout.
        if(links.general.currentState == PrinevelState.PlaceRoomItems)
        {
            itemSizesWindow_rect = new Rect(roomItemsWindow_rect.xMin + roomItemsWindow_rect.width / 2 - 400, roomItemsWindow_rect.yMin + roomItemsWindow_rect.height / 2 - 300, 800, 600);
        }
        else
        {
            itemSizesWindow_rect = new Rect(roomSizesWindow_rect.xMin + roomSizesWindow_rect.width / 2 - 400, roomSizesWindow_rect.yMin + roomSizesWindow_rect.height / 2 - 300, 800, 600);
        }

        GUI.BeginGroup(itemSizesWindow_rect, string.Empty, styles.window);
        Rect header_rect = new Rect(30, 45, 435, 110);
        Rect sizeLength_rect = new Rect(header_rect.xMin, header_rect.yMax + 25, 350, 37);
        Rect sizeHeight_rect = new Rect(sizeLength_rect.xMin, sizeLength_rect.yMax + 17, sizeLength_rect.width, sizeLength_rect.height);
        Rect sizeDistance_rect = new Rect(sizeLength_rect.xMin, sizeHeight_rect.yMax + 17, sizeLength_rect.width, sizeLength_rect.height);
        // The separator's height is 600 - 2 * 45 - 200 = 310 px.
        Rect line2_rect = new Rect(header_rect.xMax + 10, header_rect.yMin, 2, itemSizesWindow_rect.height - header_rect.yMin * 2 - 200);
        // Кнопка Сохранить и закрыть.
        Rect saveAndCloseButton_rect = new Rect(50, itemSizesWindow_rect.height - 60 - 20, mainButton_width, 60);

        string header_text = "Введите габаритные размеры выступа";
        GUI.Label(header_rect, Translator.GetString(header_text) + "\n" + Translator.GetString("На уже установленные выступы\nизменения не распостраняются."), styles.label_15);
        // The last argument selects the field: 0 is length, 1 is height, 2 is the distance from
        // the left edge.
        ShowHollowSizesBlock_kitchen(sizeLength_rect, Translator.GetString("Длина"), 0);
        ShowHollowSizesBlock_kitchen(sizeHeight_rect, Translator.GetString("Высота"), 1);
        ShowHollowSizesBlock_kitchen(sizeDistance_rect, Translator.GetString("Расстояние от левого\nкрая стены"), 2);
        GUI.Box(line2_rect, string.Empty, styles.verticalSeparator);

        // Кнопка Сохранить и закрыть.
        if(GUI.Button(saveAndCloseButton_rect, Translator.GetString("Сохранить и закрыть"), styles.standartOrangeButton_02))
        {
            HollowSizesWindow_DoneButton_Click(links.roomCreator.wallForHollow);
        }
        GUI.EndGroup();
    }
}
