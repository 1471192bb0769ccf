/*
 * Draws four modal screens with Unity's immediate-mode GUI: the tile shop/account window, a Pro
 * activation notice, a Pro purchase window and the application menu. Each method must be called
 * during Unity's GUI pass, and it rebuilds all of its rects on every call from Screen size scaled
 * by links.guiManager.ratio. It then draws a fade and a shadow, places content inside
 * GUI.BeginGroup so child rects are window-relative, and sends each clicked button to a *_Click
 * handler. The methods share the links, styles and guitextures objects and the mailToShop and
 * countAdditionTilesLimitForBuy fields. DisableGUI returns a GUIState that is later passed to
 * EnableGUI, and the inner pair nests inside the outer one.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class GUIManagerMobile : MonoBehaviour {

    /// <summary>
    /// Draws the shop window. Non-activated devices get the purchase controls: a +/- count, the
    /// price, an e-mail field and a buy button. Activated devices see only the title, the device ID
    /// text and the close button.
    /// </summary>
    public void ShowShopWindow () {
        // SETTING PARAMETERS
        string localWindowTitle = string.Empty;
        string localHeaderText = string.Empty;

        // Price comes from a fixed table keyed on the chosen tile count, and the language picks
        // the column. For example, a count of 5 gives 2 in English and 140 otherwise. Any count
        // not in the table (1, 5, 10, 50, 100, 200) leaves price at 0, and "0" is shown.
        float price = 0f;

        if (countAdditionTilesLimitForBuy == 1) {
            price = (Translator.language == Language.En) ? 1f : 30f;
        } else if (countAdditionTilesLimitForBuy == 5) {
            price = (Translator.language == Language.En) ? 2f : 140f;
        } else if (countAdditionTilesLimitForBuy == 10) {
            price = (Translator.language == Language.En) ? 3f : 200f;
        } else if (countAdditionTilesLimitForBuy == 50) {
            price = (Translator.language == Language.En) ? 12f : 800f;
        } else if (countAdditionTilesLimitForBuy == 100) {
            price = (Translator.language == Language.En) ? 23f : 1500f;
        } else if (countAdditionTilesLimitForBuy == 200) {
            price = (Translator.language == Language.En) ? 38f : 2500f;
        }
        
        // Both branches use the same title. The activated branch's header only carries the device
        // ID, while the other branch adds the remaining tile limit and a long explanatory text
        // that ends with the ID.
        if (links.general.activationState_mobile == ActivationState.Activated) {
            // LocalWindowTitle + HeaderText
            localWindowTitle = Translator.GetString("Управление счётом");
            localHeaderText = Translator.GetString("У вас Pro-версия. Ваш ID") + ": " + SystemInfo.deviceUniqueIdentifier;
        } else {
            // LocalWindowTitle + HeaderText
            localWindowTitle = Translator.GetString("Управление счётом");
            localHeaderText = Translator.GetString("Вам доступно для добавления") + " " + links.general.additionTilesLimit_current + " " + Translator.GetString("плиток. Вы можете увеличить это количество, задав ниже число покупаемых плиток и нажав кнопку \"Купить плитки\".\n\nСчёт привязан к устройству и на любом другом планшете будет нулевым. Все коллекции так же привязаны к устройству и их нельзя перенести на другое устройство. При удалении СанВиза с устройства автоматически удаляются и все созданные им данные, в том числе сохранённые коллекции и плитки — вернуть их будет невозможно.\n\nУдаление плиток не влияет на состояние счёта, засчитывается только добавление плиток. Счёт изменяется после нажатия кнопки \"Сохранить и закрыть\" в \"Редакторе коллекций\". Вы можете купить безлимитную версию СанВиза без каких-либо ограничений на добавление плиток — для этого напишите нам на sales@tileapp.example, либо позвоните по телефону +7-000-000-00-00.\nВаш ID") + " :" + SystemInfo.deviceUniqueIdentifier;
        }

        // WINDOW SETTINGS
        float windowBorderOffset = 55f * links.guiManager.ratio;
        float windowWidth = Screen.width - (140f * links.guiManager.ratio);
        float windowHeight = Screen.height - (100f * links.guiManager.ratio);

        Rect localWindow_rect = new Rect(Screen.width / 2f - windowWidth / 2, Screen.height / 2f - windowHeight / 2, windowWidth, windowHeight);
        
        // INHERITED SHOP WINDOW RECTS
        float windowLabelHeight = 0;

        // The header label is much taller for non-activated devices because their text is far
        // longer. At ratio 1 it is 570 in horizontal and 750 in vertical orientation, against 100
        // and 200 when activated.
        if (links.general.activationState_mobile == ActivationState.Activated) {
            if (links.guiManager.orientation == Orientation.Horizontal) {
                windowLabelHeight = 100f * links.guiManager.ratio;
            } else {
                windowLabelHeight = 200f * links.guiManager.ratio;
            }
        } else {
            if (links.guiManager.orientation == Orientation.Horizontal) {
                windowLabelHeight = 570f * links.guiManager.ratio;
            } else {
                windowLabelHeight = 750f * links.guiManager.ratio;
            }
        }

        // Rects from here on are relative to the group opened later, so the title strip starts at
        // the window's own top-left corner.
        Rect windowTitleRect = new Rect (0, 0, windowWidth, 150f * links.guiManager.ratio);

        // Each block below is stacked from the previous block's yMax plus a gap. At ratio 1 in
        // horizontal orientation, the label spans y 170 to 740, the text column 770 to 830, the
        // buy row 850 to 910 and the e-mail row starts at 930.
        Rect windowLabelRect = new Rect(windowBorderOffset, windowTitleRect.yMax + 20f * links.guiManager.ratio, windowWidth - windowBorderOffset * 2, windowLabelHeight);

        float columnHeight = 0;

        if (links.guiManager.orientation == Orientation.Horizontal) {
            columnHeight = 60 * links.guiManager.ratio;
        } else {
            columnHeight = 110 * links.guiManager.ratio;
        }

        Rect textColumnRect = new Rect(windowBorderOffset, windowLabelRect.yMax + 30 * links.guiManager.ratio, windowWidth - windowBorderOffset * 2, columnHeight);

        // The buy row chains each rect from the previous xMax: label, minus, count, plus, then the
        // price text. At ratio 1, minus spans x 255 to 315, count 315 to 465 and plus 465 to 525.
        Rect buyLabelRect = new Rect(textColumnRect.xMin, textColumnRect.yMax + 20 * links.guiManager.ratio, 200 * links.guiManager.ratio, 60 * links.guiManager.ratio);
        Rect minusButtonRect = new Rect(buyLabelRect.xMax, buyLabelRect.yMin, 60 * links.guiManager.ratio, 60 * links.guiManager.ratio);
        Rect countInfoRect = new Rect(minusButtonRect.xMax, minusButtonRect.yMin, 150 * links.guiManager.ratio, 60 * links.guiManager.ratio);
        Rect plusButtonRect = new Rect(countInfoRect.xMax, minusButtonRect.yMin, minusButtonRect.width, minusButtonRect.height);
        Rect tilesForPriceLabelRect = new Rect(plusButtonRect.xMax + links.guiManagerGeneral.standartOffset_02, countInfoRect.yMin, 600 * links.guiManager.ratio, countInfoRect.height);

        Rect emailLabelRect = new Rect(buyLabelRect.xMin, buyLabelRect.yMax + 20 * links.guiManager.ratio, 500 * links.guiManager.ratio, 60 * links.guiManager.ratio);
        // The e-mail field is wider in horizontal orientation: 800 against 500 at ratio 1.
        Rect emailAdressTextFieldRect = new Rect(emailLabelRect.xMax, emailLabelRect.yMin, (links.guiManager.orientation == Orientation.Horizontal) ? 800 * links.guiManager.ratio : 500 * links.guiManager.ratio, 80 * links.guiManager.ratio);

        // The close and buy buttons share one row at the bottom, one inset by windowBorderOffset
        // from the left edge and the other from the right edge.
        Rect shopCancelButton_rect = new Rect(windowBorderOffset, windowHeight - windowBorderOffset - links.guiManagerGeneral.standartButton_height_01, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);
        Rect shopBuyTilesButton_rect = new Rect(windowWidth - links.guiManagerGeneral.standartButton_width_01 - windowBorderOffset, shopCancelButton_rect.yMin, shopCancelButton_rect.width, shopCancelButton_rect.height);

        // bannerHeight becomes the rect's width and bannerWidth (half of it) its height. At ratio
        // 1 in horizontal orientation the banner is 450x225.
        float bannerHeight = (links.guiManager.orientation == Orientation.Horizontal) ? 450 * links.guiManager.ratio : 500 * links.guiManager.ratio;
        float bannerWidth = bannerHeight / 2;

        // The banner's right side reaches 60*ratio past the window's right edge, and its top sits
        // bannerWidth plus 30*ratio above the buy button's top.
        Rect bannerbelletroButton_rect = new Rect(localWindow_rect.xMax - bannerHeight + 60 * links.guiManager.ratio, shopBuyTilesButton_rect.yMin - bannerWidth - 30 * links.guiManager.ratio, bannerHeight, bannerWidth);

        // GUI ENABLING
        GUIState temp_01 = links.guiManager.DisableGUI (links.guiManager.onShowShopMailWarning || links.guiManager.onShowShopStatusUnknownWarning, links.guiManager.fadeColor_02);

        // FADE
        links.guiManagerGeneral.DrawFadeBackground ();

        // SHADOW
        links.guiManagerGeneral.DrawShadowForWindow (localWindow_rect);

        // Everything up to GUI.EndGroup is drawn inside localWindow_rect. It uses that rect's
        // corner as origin, which is why the inner rects start from 0 or windowBorderOffset.
        GUI.BeginGroup (localWindow_rect, string.Empty, styles.window);

        // TITLE
        GUI.DrawTexture (windowTitleRect, guitextures.window_title_background, ScaleMode.StretchToFill);

        // The title text is drawn over the stretched title background, so the texture must come
        // first.
        links.guiManagerGeneral.ShowLabel (windowTitleRect, localWindowTitle, "434343", 48, TextAnchor.MiddleCenter);

        // LABEL
        links.guiManagerGeneral.ShowLabel (windowLabelRect, localHeaderText, (GUIStyle)null, (GUIStyle)null, "434343", 36, TextAnchor.MiddleLeft, true);
        
        // The count, price, e-mail and tile-status controls exist only for non-activated devices.
        if (links.general.activationState_mobile != ActivationState.Activated) {
            // TEXT COLUMN
            links.guiManagerGeneral.ShowLabel(textColumnRect, Translator.GetString("Доступно плиток для добавления") + ": " + links.general.additionTilesLimit_current + " " + Translator.GetString("плиток (всего было куплено") + " " + links.general.additionTilesLimit_total + ")", (GUIStyle)null, (GUIStyle)null, "434343", 48, TextAnchor.MiddleLeft, true);

            // BUY PANEL
            links.guiManagerGeneral.ShowLabel (buyLabelRect, Translator.GetString ("Купить"), (GUIStyle)null, (GUIStyle)null, "434343", 48, TextAnchor.MiddleLeft, false);

            // Shows countAdditionTilesLimitForBuy, the same value the price table above is keyed
            // on, so a change made by the +/- handlers updates both on the next GUI pass.
            links.guiManagerGeneral.ShowLabel (countInfoRect, countAdditionTilesLimitForBuy.ToString (), (GUIStyle)null, (GUIStyle)null, "434343", 48, TextAnchor.MiddleCenter, false);

            // The minus and plus buttons only call handlers. Any change to the count happens in
            // those handlers, and it shows up on the next redraw.
            if (links.guiManagerGeneral.ShowButton (minusButtonRect, guitextures.minusIcon, styles.standartButton_01, false)) {
                ShopWindow_TargetCountMinusButton_Click ();
            }

            if (links.guiManagerGeneral.ShowButton (plusButtonRect, guitextures.plusIcon, styles.standartButton_01, false)) {
                ShopWindow_TargetCountPlusButton_Click ();
            }

            // The price is formatted with no decimals ("f0"). The currency suffix follows the same
            // language test used to pick the price.
            links.guiManagerGeneral.ShowLabel (tilesForPriceLabelRect, Translator.GetString ("плиток за") + " " + price.ToString("f0") + " " + (Translator.language == Language.En ? "usd" : "руб"), (GUIStyle)null, (GUIStyle)null, "434343", 48, TextAnchor.MiddleLeft, false);

            // EMAIL PANEL
            links.guiManagerGeneral.ShowLabel (emailLabelRect, Translator.GetString ("Введите ваш e-mail"), (GUIStyle)null, (GUIStyle)null, "434343", 48, TextAnchor.MiddleLeft, false);

            // EMAIL INPUT
            string localEmailText = mailToShop;

            // The field is drawn as a button showing mailToShop. A tap opens the touch keyboard
            // under the key "mailToShop", with the current text as the starting value.
            if (links.guiManagerGeneral.ShowButton (emailAdressTextFieldRect, null, mailToShop, styles.textField_01, "646464", 50, TextAnchor.MiddleLeft, new Rect (), new Rect (45 * links.guiManager.ratio, 0, emailAdressTextFieldRect.width - 55 * links.guiManager.ratio, emailAdressTextFieldRect.height), false)) {
                links.guiManagerGeneral.OpenTouchScreenKeyboard ("mailToShop", mailToShop, "e-mail", 3, false, false, false, false, string.Empty, "e-mail");
            }

            // This runs on every call, not only on the tap, so text typed on earlier frames can be
            // read back. It receives a local copy through ref, and the key must match the one
            // passed to OpenTouchScreenKeyboard.
            links.guiManagerGeneral.CheckTouchScreenKeyboard ("mailToShop", ref localEmailText, false);

            // Writes the possibly updated copy back into the shared field before the length cap is
            // applied.
            mailToShop = localEmailText;

            // Keeps only the first maxStringLength_01 characters. For example, with a cap of 50
            // and 60 characters, Remove deletes 10 characters starting at index 50.
            if (mailToShop.Length > maxStringLength_01) {
                mailToShop = mailToShop.Remove (maxStringLength_01, mailToShop.Length - maxStringLength_01);
            }
        }
        
        // BUY BUTTON
        GUIState temp_02 = links.guiManager.DisableGUI (links.general.shopDisabled, links.guiManager.fadeColor_02);

        // The inner DisableGUI is keyed on links.general.shopDisabled. The buy button is drawn
        // only for non-activated devices, and when the shop is disabled its caption gains an extra
        // translated line.
        if (links.general.activationState_mobile != ActivationState.Activated) {
            if (links.guiManagerGeneral.ShowButton (shopBuyTilesButton_rect, Translator.GetString("Купить плитки") + (links.general.shopDisabled ? "\n" + Translator.GetString("(отключено)") : string.Empty), styles.standartButton_04, "ffffff", 44, TextAnchor.MiddleCenter)) {
                ShopWindow_BuyTilesButton_Click ();
            }
        }

        // Closes the inner GUIState before the close button is drawn, so the close button lies
        // outside the shopDisabled state.
        links.guiManager.EnableGUI (temp_02);

        // CANCEL BUTTON
        if (links.guiManagerGeneral.ShowButton (shopCancelButton_rect, Translator.GetString("Закрыть"), styles.standartButton_01, "ffffff", 44, TextAnchor.MiddleCenter)) {
            // The close button is drawn for both activated and non-activated devices.
            ShopWindow_CancelButton_Click ();
        }

        // The group must end before the outer EnableGUI and before anything drawn in screen
        // coordinates.
        GUI.EndGroup ();

        // Restores the outer state taken from the two dialog flags, so the banner and dialogs
        // below are drawn after it.
        links.guiManager.EnableGUI (temp_01);

        // SCREEN BUTTONS
        if (Translator.language == Language.Ru) {
            // BELLETRO
            if (links.guiManagerGeneral.ShowButton (bannerbelletroButton_rect, guitextures.zenrerexBanner, (GUIStyle)null, false)) {
                // Drawn only when the language is Russian, after the group has closed. A click
                // opens the external link through Application.OpenURL.
                Application.OpenURL (@"http://tile-partner.example");
            }
        }

        // DIALOG WINDOWS
        if (links.guiManager.onShowShopMailWarning) {
            // The dialogs are drawn last so they appear over the window. Their flags are the same
            // ones that fed the outer DisableGUI call.
            links.guiManagerGeneral.ShowDialogWindow_01 (DialogWindowReason.ShopMailWarning);
        }

        // Both dialogs are drawn if both flags are set.
        if (links.guiManager.onShowShopStatusUnknownWarning) {
            links.guiManagerGeneral.ShowDialogWindow_01 (DialogWindowReason.ShopStatusUnknownWarning);
        }
    }

    /// <summary>
    /// Draws a notice window with a title, instructions that end with the device ID, and a close
    /// button. It has no purchase controls and no dialog handling.
    /// </summary>
    private void ShowShopWindow_PreProVersion () {
        // SETTING PARAMETERS
        string localWindowTitle = string.Empty;
        string localHeaderText = string.Empty;

        {
            // The braces only scope the assignment of the two texts.
            localWindowTitle = Translator.GetString("Активация Pro-версии");

            // The device ID comes from SystemInfo.deviceUniqueIdentifier and is appended after the
            // translated text.
            localHeaderText = Translator.GetString("Для активации Pro-версии напишите нам на адрес support@tileapp.example письмо содержащее: ID устройства (он указан ниже), имя для аккаунта Google Play и примерное время покупки. Лучше всего высылать ID в виде снимка экрана. Видеоинструкция по написанию письма доступна по ссылке ниже. Активация будет произведена в течение 48 часов и добавление плиток будет разблокировано.\nВаш ID") + ": " + SystemInfo.deviceUniqueIdentifier;
        }

        // WINDOW SETTINGS
        float windowBorderOffset = 55f * links.guiManager.ratio;
        float windowWidth = Screen.width - (140f * links.guiManager.ratio);
        float windowHeight = Screen.height - (100f * links.guiManager.ratio);

        Rect localWindow_rect = new Rect(Screen.width / 2f - windowWidth / 2, Screen.height / 2f - windowHeight / 2, windowWidth, windowHeight);
        
        // INHERITED SHOP WINDOW RECTS
        Rect windowTitleRect = new Rect (0, 0, windowWidth, 150f * links.guiManager.ratio);

        // The label height depends on orientation: 210 horizontal and 280 vertical at ratio 1. It
        // is sized for this shorter text.
        Rect windowLabelRect = new Rect(windowBorderOffset, windowTitleRect.yMax + 20f * links.guiManager.ratio, windowWidth - windowBorderOffset * 2, (links.guiManager.orientation == Orientation.Horizontal) ? 210f * links.guiManager.ratio : 280f * links.guiManager.ratio);

        // Same bottom-left placement as the shop window's close button.
        Rect shopCancelButton_rect = new Rect(windowBorderOffset, windowHeight - windowBorderOffset - links.guiManagerGeneral.standartButton_height_01, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);

        // GUI ENABLING
        GUIState temp_01 = links.guiManager.DisableGUI (links.guiManager.onShowShopMailWarning || links.guiManager.onShowShopStatusUnknownWarning, links.guiManager.fadeColor_02);

        // FADE
        links.guiManagerGeneral.DrawFadeBackground ();

        // SHADOW
        links.guiManagerGeneral.DrawShadowForWindow (localWindow_rect);

        GUI.BeginGroup (localWindow_rect, string.Empty, styles.window);

        // TITLE
        GUI.DrawTexture (windowTitleRect, guitextures.window_title_background, ScaleMode.StretchToFill);

        // Draws the title over the stretched background texture, as in the shop window.
        links.guiManagerGeneral.ShowLabel (windowTitleRect, localWindowTitle, "434343", 48, TextAnchor.MiddleCenter);

        // LABEL
        links.guiManagerGeneral.ShowLabel (windowLabelRect, localHeaderText, (GUIStyle)null, (GUIStyle)null, "434343", 36, TextAnchor.MiddleLeft, true);
        
        // BUY BUTTON
        GUIState temp_02 = links.guiManager.DisableGUI (links.general.shopDisabled, links.guiManager.fadeColor_02);

        links.guiManager.EnableGUI (temp_02);

        // CANCEL BUTTON
        if (links.guiManagerGeneral.ShowButton (shopCancelButton_rect, Translator.GetString ("Закрыть"), styles.standartButton_01, "ffffff", 44, TextAnchor.MiddleCenter)) {
            // Shares the shop window's close handler.
            ShopWindow_CancelButton_Click ();
        }

        // EndGroup comes before the outer EnableGUI, matching the order in the other windows.
        GUI.EndGroup ();

        // Restores the state returned by the dialog-flag DisableGUI call. This window never draws
        // those dialogs itself.
        links.guiManager.EnableGUI (temp_01);
    }

    /// <summary>
    /// Draws the Pro purchase window: an explanatory text with the device ID, a buy button on the
    /// bottom right and a close button on the bottom left. It draws the same two shop dialogs on
    /// top.
    /// </summary>
    private void ShowBuyProWindow () {
        // SETTING PARAMETERS
        string localWindowTitle = string.Empty;
        string localHeaderText = string.Empty;

        // The title and header are set directly, with no branching on activation state.
        localWindowTitle = Translator.GetString("Покупка Pro-версии");
        localHeaderText = Translator.GetString("Вы можете приобрести Pro-версию, в которой отсутствуют ограничения на количество добавляемых плиток. Pro-версия будет привязана к данном устройству и не распостраняется на любые другие устройства. После совершения покупки сообщите нам по адресу support@tileapp.example ваш ID, указанный ниже, чтобы мы активировали ваше устройство. Активация займёт до 24 часов.\nВаш ID") + ": " + SystemInfo.deviceUniqueIdentifier;

        // WINDOW SETTINGS
        float windowBorderOffset = 55f * links.guiManager.ratio;
        float windowWidth = Screen.width - (140f * links.guiManager.ratio);
        float windowHeight = Screen.height - (100f * links.guiManager.ratio);

        Rect localWindow_rect = new Rect(Screen.width / 2f - windowWidth / 2, Screen.height / 2f - windowHeight / 2, windowWidth, windowHeight);
        
        // INHERITED SHOP WINDOW RECTS
        Rect windowTitleRect = new Rect (0, 0, windowWidth, 150f * links.guiManager.ratio);

        // The label is 250 tall in horizontal and 400 in vertical orientation at ratio 1.
        Rect windowLabelRect = new Rect(windowBorderOffset, windowTitleRect.yMax + 20f * links.guiManager.ratio, windowWidth - windowBorderOffset * 2, (links.guiManager.orientation == Orientation.Horizontal) ? 250f * links.guiManager.ratio : 400f * links.guiManager.ratio);

        Rect shopCancelButton_rect = new Rect(windowBorderOffset, windowHeight - windowBorderOffset - links.guiManagerGeneral.standartButton_height_01, links.guiManagerGeneral.standartButton_width_01, links.guiManagerGeneral.standartButton_height_01);
        // Mirrors the close button: same size and row, inset from the right edge.
        Rect shopBuyProButton_rect = new Rect(windowWidth - links.guiManagerGeneral.standartButton_width_01 - windowBorderOffset, shopCancelButton_rect.yMin, shopCancelButton_rect.width, shopCancelButton_rect.height);

        // GUI ENABLING
        GUIState temp_01 = links.guiManager.DisableGUI (links.guiManager.onShowShopMailWarning || links.guiManager.onShowShopStatusUnknownWarning, links.guiManager.fadeColor_02);

        // FADE
        links.guiManagerGeneral.DrawFadeBackground ();

        // SHADOW
        links.guiManagerGeneral.DrawShadowForWindow (localWindow_rect);

        GUI.BeginGroup (localWindow_rect, string.Empty, styles.window);

        // TITLE
        GUI.DrawTexture (windowTitleRect, guitextures.window_title_background, ScaleMode.StretchToFill);

        links.guiManagerGeneral.ShowLabel (windowTitleRect, localWindowTitle, "434343", 48, TextAnchor.MiddleCenter);

        // LABEL
        links.guiManagerGeneral.ShowLabel (windowLabelRect, localHeaderText, (GUIStyle)null, (GUIStyle)null, "434343", 36, TextAnchor.MiddleLeft, true);
        
        // BUY PRO BUTTON
        GUIState temp_02 = links.guiManager.DisableGUI (links.general.shopDisabled, links.guiManager.fadeColor_02);

        // Drawn inside the shopDisabled DisableGUI/EnableGUI pair. When the shop is disabled, its
        // caption gains the same extra translated line as the shop's buy button.
        if (links.guiManagerGeneral.ShowButton (shopBuyProButton_rect, Translator.GetString("Купить\nPro-версию") + (links.general.shopDisabled ? "\n" + Translator.GetString("(отключено)") : string.Empty), styles.standartButton_04, "ffffff", 44, TextAnchor.MiddleCenter)) {
            BuyProWindow_BuyProButton_Click ();
        }

        // Closes the inner state before the close button so the close button is drawn outside it.
        links.guiManager.EnableGUI (temp_02);

        // CANCEL BUTTON
        if (links.guiManagerGeneral.ShowButton (shopCancelButton_rect, Translator.GetString("Закрыть"), styles.standartButton_01, "ffffff", 44, TextAnchor.MiddleCenter)) {
            // Closing reuses the shop window's cancel handler.
            ShopWindow_CancelButton_Click ();
        }

        GUI.EndGroup ();

        links.guiManager.EnableGUI (temp_01);

        // DIALOG WINDOWS
        if (links.guiManager.onShowShopMailWarning) {
            // Dialogs come after the group and the outer EnableGUI so they draw on top, as in
            // ShowShopWindow.
            links.guiManagerGeneral.ShowDialogWindow_01 (DialogWindowReason.ShopMailWarning);
        }

        if (links.guiManager.onShowShopStatusUnknownWarning) {
            links.guiManagerGeneral.ShowDialogWindow_01 (DialogWindowReason.ShopStatusUnknownWarning);
        }
    }

    /// <summary>
    /// Draws the application menu as seven full-width buttons of equal height stacked in a centred
    /// window, separated by thin underline textures.
    /// </summary>
    private void ShowApplicationMenuWindow () {
        // WINDOW SETTINGS
        float buttonHeight = 175f * links.guiManager.ratio;

        // The width is 780*ratio clamped between 1 and windows_maxWidth, and the height is seven
        // button heights clamped between 1 and windows_maxHeight. At ratio 1 the height is 1225
        // before clamping.
        float windowWidth = Mathf.Clamp(780f * links.guiManager.ratio, 1, links.guiManagerGeneral.windows_maxWidth);
        float windowHeight = Mathf.Clamp(buttonHeight * 7, 1, links.guiManagerGeneral.windows_maxHeight);

        // Stored in a field rather than a local, so the menu's screen rect stays available after
        // the call.
        applicationMenuWindow_rect = new Rect(Screen.width / 2f - windowWidth / 2, Screen.height / 2f - windowHeight / 2, windowWidth, windowHeight);

        // Each button starts at the previous button's yMax, in this order: save, load, tips,
        // collection editor, help, settings, quit.
        Rect saveButtonRect = new Rect(0, 0, windowWidth, buttonHeight);
        Rect loadButtonRect = new Rect(saveButtonRect.xMin, saveButtonRect.yMax, windowWidth, saveButtonRect.height);
        Rect learntipsButtonRect = new Rect(saveButtonRect.xMin, loadButtonRect.yMax, windowWidth, saveButtonRect.height);
        Rect editTilesButtonRect = new Rect(saveButtonRect.xMin, learntipsButtonRect.yMax, windowWidth, saveButtonRect.height);
        Rect helpButtonRect = new Rect(saveButtonRect.xMin, editTilesButtonRect.yMax, windowWidth, saveButtonRect.height);
        Rect settingsButtonRect = new Rect(saveButtonRect.xMin, helpButtonRect.yMax, windowWidth, saveButtonRect.height);
        Rect quitButtonRect = new Rect(saveButtonRect.xMin, settingsButtonRect.yMax, windowWidth, saveButtonRect.height);

        float underlineWidth = windowWidth - 100 * links.guiManager.ratio;
        float underlineHeight = 1f;

        // Six underlines sit 1 pixel above the bottom of the first six buttons and are inset
        // 50*ratio on each side. The quit button gets none.
        Rect underline_01_rect = new Rect(50 * links.guiManager.ratio, saveButtonRect.yMax - underlineHeight, underlineWidth, underlineHeight);
        Rect underline_02_rect = new Rect(underline_01_rect.xMin, loadButtonRect.yMax - underlineHeight, underlineWidth, underlineHeight);
        Rect underline_03_rect = new Rect(underline_01_rect.xMin, learntipsButtonRect.yMax - underlineHeight, underlineWidth, underlineHeight);
        Rect underline_04_rect = new Rect(underline_01_rect.xMin, editTilesButtonRect.yMax - underlineHeight, underlineWidth, underlineHeight);
        Rect underline_05_rect = new Rect(underline_01_rect.xMin, helpButtonRect.yMax - underlineHeight, underlineWidth, underlineHeight);
        Rect underline_06_rect = new Rect(underline_01_rect.xMin, settingsButtonRect.yMax - underlineHeight, underlineWidth, underlineHeight);

        // The icon is drawn at iconOffset from the button's left edge, and the text starts at
        // iconEdgeOffset, past the icon.
        float iconEdgeOffset = 190 * links.guiManager.ratio;
        float iconOffset = 50 * links.guiManager.ratio;

        // GUI
        GUI.BeginGroup (applicationMenuWindow_rect, string.Empty, styles.window);
        
        // Each call passes separate icon and text rects in button-local coordinates. The icon rect
        // uses the texture's pixel width and the full button height.
        if (links.guiManagerGeneral.ShowButton(saveButtonRect, guitextures.saveProject_buttonIcon, Translator.GetString("Сохранить"), styles.standartButton_02, "ffffff", 36, TextAnchor.MiddleLeft, new Rect(iconOffset, 0, guitextures.saveProject_buttonIcon.width, saveButtonRect.height), new Rect(iconEdgeOffset, 0, saveButtonRect.width - iconEdgeOffset, buttonHeight), false)) {
            MenuPanel_SaveProjectButton_Click();
        }

        if (links.guiManagerGeneral.ShowButton(loadButtonRect, guitextures.loadProject_buttonIcon, Translator.GetString("Загрузить"), styles.standartButton_02, "ffffff", 36, TextAnchor.MiddleLeft, new Rect(iconOffset, 0, guitextures.loadProject_buttonIcon.width, loadButtonRect.height), new Rect(iconEdgeOffset, 0, loadButtonRect.width - iconEdgeOffset, buttonHeight), false)) {
            MenuPanel_LoadProjectButton_Click();
        }

        // The tips caption has a second line, coloured with rich-text tags, that shows the off or
        // on label from links.settingsManager.allowLearntips.
        string tips = Translator.GetString("Подсказки") + "\n" + ((links.settingsManager.allowLearntips == false) ? "<color=#e77e23>" + Translator.GetString("выкл.") + "</color>" : "<color=#e77e23>" + Translator.GetString("вкл.") + "</color>");
        if (links.guiManagerGeneral.ShowButton(learntipsButtonRect, guitextures.turnLearntips_buttonIcon, tips, styles.standartButton_02, "ffffff", 36, TextAnchor.MiddleLeft, new Rect(iconOffset, 0, guitextures.turnLearntips_buttonIcon.width, learntipsButtonRect.height), new Rect(iconEdgeOffset, 0, learntipsButtonRect.width - iconEdgeOffset, buttonHeight), false)) {
            MenuPanel_LearntipsButton_Click();
        }

        if (links.guiManagerGeneral.ShowButton(editTilesButtonRect, guitextures.editCollection_buttonIcon, Translator.GetString("Редактор коллекций"), styles.standartButton_02, "ffffff", 36, TextAnchor.MiddleLeft, new Rect(iconOffset, 0, guitextures.editCollection_buttonIcon.width, editTilesButtonRect.height), new Rect(iconEdgeOffset, 0, editTilesButtonRect.width - iconEdgeOffset, buttonHeight), false)) {
            MenuPanel_EditCollectionsButton_Click();
        }

        if (links.guiManagerGeneral.ShowButton(helpButtonRect, guitextures.help_buttonIcon, Translator.GetString("Справка"), styles.standartButton_02, "ffffff", 36, TextAnchor.MiddleLeft, new Rect(iconOffset, 0, guitextures.help_buttonIcon.width, helpButtonRect.height), new Rect(iconEdgeOffset, 0, helpButtonRect.width - iconEdgeOffset, buttonHeight), false)) {
            MenuPanel_HelpButton_Click();
        }

        if (links.guiManagerGeneral.ShowButton(settingsButtonRect, guitextures.applicationSettings_buttonIcon, Translator.GetString("Настройки"), styles.standartButton_02, "ffffff", 36, TextAnchor.MiddleLeft, new Rect(iconOffset, 0, guitextures.applicationSettings_buttonIcon.width, settingsButtonRect.height), new Rect(iconEdgeOffset, 0, settingsButtonRect.width - iconEdgeOffset, buttonHeight), false)) {
            MenuPanel_ApplicationSettingsButton_Click();
        }

        // When links.general.applicationBlocked is set, GUI.enabled is switched on just for the
        // quit button, so it can be clicked while the application is blocked.
        if (links.general.applicationBlocked) {GUI.enabled = true;}
        if (links.guiManagerGeneral.ShowButton(quitButtonRect, guitextures.applicationQuit_buttonIcon, Translator.GetString("Выход"), styles.standartButton_02, "ffffff", 36, TextAnchor.MiddleLeft, new Rect(iconOffset, 0, guitextures.applicationQuit_buttonIcon.width, quitButtonRect.height), new Rect(iconEdgeOffset, 0, quitButtonRect.width - iconEdgeOffset, buttonHeight), false)) {
            MenuPanel_QuitButton_Click();
        }
        // Sets GUI.enabled back to false after the quit button when the application is blocked.
        // Otherwise it is left as it was.
        if (links.general.applicationBlocked) {GUI.enabled = false;}

        // UNDERLINES
        GUI.DrawTexture(underline_01_rect, guitextures.underline_blue_03);
        // The underlines are drawn after the buttons so they appear over the button backgrounds.
        GUI.DrawTexture(underline_02_rect, guitextures.underline_blue_03);
        GUI.DrawTexture(underline_03_rect, guitextures.underline_blue_03);
        GUI.DrawTexture(underline_04_rect, guitextures.underline_blue_03);
        GUI.DrawTexture(underline_05_rect, guitextures.underline_blue_03);
        GUI.DrawTexture(underline_06_rect, guitextures.underline_blue_03);

        // Closes the group opened at applicationMenuWindow_rect. Unlike the shop windows, this
        // menu draws no fade, shadow or DisableGUI state of its own.
        GUI.EndGroup();
    }
}
