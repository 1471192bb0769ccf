/*
 * Draws one row of the mobile budget page in Unity's immediate-mode GUI, and runs each time the
 * GUI is drawn. The row shows a tile's name and size, an editable price, a quantity with minus and
 * plus buttons, and the total cost. Every rect is computed from the screen orientation and the
 * scale ratio, then used inside a group positioned at the row's rect. Editing the price writes
 * straight back to the tile and flags the budgeter to recalculate.
 */
using UnityEngine;

public partial class GUIManagerMobile : MonoBehaviour {
    /// <summary>
    /// Draws the row for _budgetTic at position _index, using _rectRow as the row's area in the
    /// parent's coordinates.
    /// </summary>
    private void ShowBudgetRow(Rect _rectRow, UsedTic _budgetTic, int _index) {
        TileInCollection ticFromBudget = _budgetTic.tic;

        // Value string formating
        string showingValue = string.Empty;
        if (string.Equals(ticFromBudget.ticUnits, UnitsManager.GetUnitStringByEnum(Units.sqm))) {
            showingValue = UnitsManager.GetStringFromFloat(UnitsManager.GetSquare_from_sqm(_budgetTic.areaTiles_withReserve, Units.sqft), 2, 2);
        }
        else if (string.Equals(ticFromBudget.ticUnits, UnitsManager.GetUnitStringByEnum(Units.pcs))) {
            showingValue = _budgetTic.countTiles_withReserve.ToString();
        }
        else if (string.Equals(ticFromBudget.ticUnits, UnitsManager.GetUnitStringByEnum(Units.box))) {
            showingValue = _budgetTic.countBoxes_withReserve.ToString();
        }

        // The number is one-based, so _index 0 is shown as "1.". ticSize is multiplied by 1000
        // before the millimetre-based length converter, so 0.3 is passed as 300.
        string mainLabelText = (_index + 1).ToString() + ". " +
                                ticFromBudget.ticBrandName + " - " +
                                ticFromBudget.ticCollectionName + " - " +
                                ticFromBudget.ticName + "\n" +
                                ticFromBudget.ticType_russianName + " " +
                                UnitsManager.GetStringFromFloat(UnitsManager.GetLength_from_mm(ticFromBudget.ticSize.x * 1000, Units.inch), 0, 2) + "x" +
                                UnitsManager.GetStringFromFloat(UnitsManager.GetLength_from_mm(ticFromBudget.ticSize.y * 1000, Units.inch), 0, 2) + " " +
                                UnitsManager.ChangeUnitsBetween(Units.mm, Units.inch);

        string frame03 = UnitsManager.GetUnitsSquareForTile(ticFromBudget);

        //Rects:
        Rect rectMainLabel, rectPriceLabel, rectPriceTextfield, rectCombobox, rectMinus, rectNumberTile, rectTextUnder, rectPlus, rectPriceLabel_02, rectPriceTextfield_02, rectSeparator;
        // Both layouts scale every offset and size by ratio. In the horizontal layout the combobox
        // sits to the right of the price field. In the vertical layout it sits below the price
        // field and the controls pack closer together. The separator is a fixed 2-pixel line along
        // the bottom of the row.
        if (links.guiManager.orientation == Orientation.Horizontal) {
            rectMainLabel = new Rect(13 * links.guiManager.ratio, 20 * links.guiManager.ratio, _rectRow.width - 13 * links.guiManager.ratio, 115 * links.guiManager.ratio);
            rectPriceLabel = new Rect(rectMainLabel.xMin, rectMainLabel.yMax, 120 * links.guiManager.ratio, 55 * links.guiManager.ratio);
            rectPriceTextfield = new Rect(rectPriceLabel.xMin, rectPriceLabel.yMax, 230 * links.guiManager.ratio, 74 * links.guiManager.ratio);
            rectCombobox = new Rect(rectPriceTextfield.xMax + links.guiManagerGeneral.standartOffset_02, rectPriceTextfield.yMin + 10 * links.guiManager.ratio, 330 * links.guiManager.ratio, rectPriceTextfield.height - 10 * links.guiManager.ratio);
            rectMinus = new Rect(rectCombobox.xMax + 120 * links.guiManager.ratio, 175 * links.guiManager.ratio, 90 * links.guiManager.ratio, 90 * links.guiManager.ratio);
            rectNumberTile = new Rect(rectMinus.xMax, rectMinus.yMin, 375 * links.guiManager.ratio, rectPriceTextfield.height);
            rectTextUnder = new Rect(rectNumberTile.xMin, rectNumberTile.yMax, rectNumberTile.width, rectNumberTile.height);
            rectPlus = new Rect(rectNumberTile.xMax, rectMinus.yMin, rectMinus.width, rectMinus.height);
            rectPriceLabel_02 = new Rect(rectPlus.xMax + 160 * links.guiManager.ratio, 145 * links.guiManager.ratio, 240 * links.guiManager.ratio, rectPriceLabel.height);
            rectPriceTextfield_02 = new Rect(rectPriceLabel_02.xMin, rectPriceLabel_02.yMax, 380 * links.guiManager.ratio, rectNumberTile.height);
            rectSeparator = new Rect(0, _rectRow.height - 2, _rectRow.width, 2);
        }
        else {
            rectMainLabel = new Rect(13 * links.guiManager.ratio, 20 * links.guiManager.ratio, _rectRow.width - 13 * links.guiManager.ratio, 115 * links.guiManager.ratio);
            rectPriceLabel = new Rect(rectMainLabel.xMin, rectMainLabel.yMax, 120 * links.guiManager.ratio, 55 * links.guiManager.ratio);
            rectPriceTextfield = new Rect(rectPriceLabel.xMin, rectPriceLabel.yMax, 230 * links.guiManager.ratio, 74 * links.guiManager.ratio);
            rectCombobox = new Rect(rectPriceTextfield.xMin, rectPriceTextfield.yMax + 20 * links.guiManager.ratio, 290 * links.guiManager.ratio, rectPriceTextfield.height);
            rectMinus = new Rect(rectPriceTextfield.xMax + 50 * links.guiManager.ratio, 175 * links.guiManager.ratio, 90 * links.guiManager.ratio, 90 * links.guiManager.ratio);
            rectNumberTile = new Rect(rectMinus.xMax, rectMinus.yMin, 320 * links.guiManager.ratio, 72 * links.guiManager.ratio);
            rectTextUnder = new Rect(rectNumberTile.xMin, rectNumberTile.yMax, rectNumberTile.width, rectNumberTile.height);
            rectPlus = new Rect(rectNumberTile.xMax, rectMinus.yMin, rectMinus.width, rectMinus.height);
            rectPriceLabel_02 = new Rect(rectPlus.xMax + 20 * links.guiManager.ratio, rectPriceLabel.yMin, 240 * links.guiManager.ratio, rectPriceLabel.height);
            rectPriceTextfield_02 = new Rect(rectPriceLabel_02.xMin, rectPriceLabel_02.yMax, 380 * links.guiManager.ratio, 140 * links.guiManager.ratio);
            rectSeparator = new Rect(0, _rectRow.height - 2, _rectRow.width, 2);
        }

        // -----------

        GUI.BeginGroup(_rectRow);

        // Rects are local to the group started just above, so (0,0) is the row's top-left corner.
        links.guiManagerGeneral.ShowLabel(rectMainLabel, mainLabelText, "646464", 48 * 1);
        links.guiManagerGeneral.ShowLabel(rectPriceLabel, Translator.GetString("Цена"), "646464", 48 * 1);

        // The price is shown with two decimals. The field id includes ticID, so each row's field
        // stays distinct.
        string tempPriceText = ticFromBudget.ticPrice.ToString("f2");
        bool isEditPriceTextfield = links.guiManagerGeneral.ShowTextfield_Terminal(rectPriceTextfield, new Rect(0, 0, 0, 0), null, "2a80b9", 60 * 1, TextAnchor.UpperLeft, true, ref tempPriceText, UnitsManager.ChangeUnitsBetween(Units.cm, Units.inch), "ticPrice_budget_" + ticFromBudget.ticID, "цена", documentationLinkNumber: 1);
        // The price is written back only when the edit converts to a float. Convert.ToSingle uses
        // the current culture. On failure the message is printed and the old price is kept.
        if (isEditPriceTextfield) {
            tempPriceText = Tools.TrimStringToFloat(tempPriceText, formatNumber: "f2");
            try {
                ticFromBudget.ticPrice = System.Convert.ToSingle(tempPriceText);
                links.budgeter.TurnNeedCalculateBudget(true);
            } catch (System.Exception ex) {
                print("Exception on convert: " + ex.Message);
            }
        }

        // Nothing is drawn for the combobox here. Only its rect is recorded, shifted by the row's
        // origin so it leaves group-local coordinates for use outside this group.
        rectsComboboxes_budget_01.Add(new Rect(_rectRow.xMin + rectCombobox.xMin, _rectRow.yMin + rectCombobox.yMin, rectCombobox.width, rectCombobox.height));

        // The minus and plus buttons pass the same UsedTic to their click handlers, which change
        // the quantity.
        if (links.guiManagerGeneral.ShowButton(rectMinus, guitextures.minusIcon, styles.standartButton_01)) BudgetRow_ArrowLeftButton_Click(_budgetTic);
        links.guiManagerGeneral.ShowLabel(rectNumberTile, showingValue + " " + frame03, "646464", 48 * 1 , TextAnchor.MiddleCenter);
        // This sub-line always gives the piece count, whatever unit the main value uses.
        links.guiManagerGeneral.ShowLabel(rectTextUnder, Translator.GetString("это") + " " + _budgetTic.countTiles_withReserve.ToString() + " " + UnitsManager.GetUnitStringByEnum(Units.pcs), "919191", 36 * 1, TextAnchor.UpperCenter);
        if (links.guiManagerGeneral.ShowButton(rectPlus, guitextures.plusIcon, styles.standartButton_01)) BudgetRow_ArrowRightButton_Click(_budgetTic);

        links.guiManagerGeneral.ShowLabel(rectPriceLabel_02, Translator.GetString("Стоимость"), "646464", 48 * 1);
        // In horizontal layout the currency follows the cost on the same line, otherwise on a new
        // line. Its rich-text size is 48 times ratio, rounded, so a ratio of 0.5 gives 24.
        links.guiManagerGeneral.ShowLabel(rectPriceTextfield_02, _budgetTic.costTiles_withReserve.ToString("f2") + (links.guiManager.orientation == Orientation.Horizontal ? " " : "\n") + "<color=#646464><size=" + Mathf.RoundToInt(48 * links.guiManager.ratio).ToString() + ">" + UnitsManager.GetUnitsMoneyStringByEnum(links.general.currentUnits_money, Translator.language).Trim() + "</size></color>", "646464", 60 * 1, TextAnchor.UpperLeft);

        GUI.DrawTexture(rectSeparator, guitextures.separator, ScaleMode.StretchToFill);

        // Closes the group from BeginGroup. The two must pair, or the coordinates and clipping of
        // later GUI calls would stay shifted to this row.
        GUI.EndGroup();
    }
}
