/*
 * Turns the tiles placed in a layout into a material budget. Entries from the layouter that share
 * a tic are merged, leftover strips from cut tiles can stand in for other cut tiles, and each
 * entry then gets tile counts, areas, box counts and costs, with and without reserve, before the
 * list is sorted by tile type. The work is deferred: callers raise a dirty flag with
 * TurnNeedCalculateBudget, and ProcessLateUpdate recalculates only once more than two frames have
 * passed since the flag was last set. Everything is held in budgetTics, which the totals, the
 * checksum and GetBudgetTicsByType read. Reserve counts live on the tic objects, so they outlast
 * each rebuild.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Ionic.Zip;

/// <summary>
/// Needs links to reach the layouter, settings manager, parser and room creator before a
/// recalculation runs.
/// </summary>
public class Budgeter : MonoBehaviour
{
    public Links links;

    /// <summary>
    /// When set, ApplyScraps paints tile materials. Each tile is reset to white, a tile that yields
    /// a scrap turns red, and a tile served from a scrap turns green. This needs a Renderer on
    /// every tile.
    /// </summary>
    public bool allowColorForScaprs;
    /// <summary>
    /// This flag covers Floor tiles as well as Face tiles.
    /// </summary>
    public bool allowScrapsForFaces;
    public bool allowScrapsForDecors;
    public bool allowScrapsForBorders;

    /// <summary>
    /// Dirty flag read by ProcessLateUpdate. CalculateBudget clears it when it finishes.
    /// </summary>
    public bool need_updateBudget { get; set; }
    /// <summary>
    /// Frame on which the flag was last written. It is used to hold the recalculation back.
    /// </summary>
    public int need_updateBudget_frame { get; set; }

    /// <summary>
    /// Replaced on each recalculation and ordered Face, Decor, Border, Floor. Entries here hold
    /// their own tile lists, not the layouter's.
    /// </summary>
    public List<UsedTic> budgetTics = new List<UsedTic>();

    /// <summary>
    /// True when the walls hold tiles from more than one non-dummy brand and collection pair.
    /// </summary>
    public bool collectionsMixed { get; set; }

    //--------------------------------------------

    public void ProcessLateUpdate()
    {
        // Example: the flag is set on frame 100. Frames 101 and 102 skip, and frame 103
        // (difference 3) runs. Each new request restamps the frame, so a burst of edits keeps
        // pushing the work back.
        if (need_updateBudget)
        {
            if (Time.frameCount - need_updateBudget_frame > 2)
            {
                // Reads the walls directly rather than budgetTics, so its order relative to
                // CalculateBudget does not matter.
                CheckMixedCollections();
                CalculateBudget();
            }
        }
    }

    //--------------------------------------------

    void CalculateBudget()
    {
        // The layouter is tidied first because its usedTics are about to be read.
        links.layouter.ClearNullsInUsedTics();

        // Nothing from the previous run survives. Counters start on freshly created entries.
        budgetTics.Clear();

        //-----------------------------------------

        foreach (UsedTic budgetTicFromLayouter in links.layouter.usedTics)
        {
            // Layouter entries with the same ticID and ticCollectionIndex fold into one budget
            // entry by appending their tiles. A dummy tic never starts a new entry.
            bool itemExistInBudgetTics = false;

            foreach (UsedTic budgetTicFromBudgeter in budgetTics)
            {
                if (
                    budgetTicFromLayouter.tic.ticID == budgetTicFromBudgeter.tic.ticID &&
                    budgetTicFromLayouter.tic.ticCollectionIndex == budgetTicFromBudgeter.tic.ticCollectionIndex
                    )
                {
                    // budgetTics holds at most one entry per key, so at most one match appends
                    // here even without a break.
                    budgetTicFromBudgeter.tiles.AddRange(budgetTicFromLayouter.tiles);
                    itemExistInBudgetTics = true;
                }
            }

            if (!itemExistInBudgetTics && !budgetTicFromLayouter.tic.ticIsDummy)
            {
                var budgetTic = new UsedTic();
                budgetTic.tic = budgetTicFromLayouter.tic;
                // The tiles are copied into a new list, so removals made later in ApplyScraps and
                // below do not touch the layouter's lists.
                budgetTic.tiles = new List<Tile>(budgetTicFromLayouter.tiles);

                budgetTics.Add(budgetTic);
            }            
        }

        //----------------------------------------

        ApplyScraps();

        //-----------------------------------------

        List<Panno> pannoCache = new List<Panno>();

        // Null, hidden and small tiles are not counted. Tiles of one panno count once across all
        // entries, because pannoCache spans the whole loop. Example: three tiles of the same panno
        // add 1, while tiles with pannoIndex -1 each add 1.
        foreach (UsedTic budgetTic in budgetTics)
        {
            foreach (Tile tile in budgetTic.tiles)
            {
                if (tile == null || tile.isTileHidden || tile.isTileSmall)
                {
                }
                else
                {
                    if (tile.pannoIndex > -1)
                    {
                        // The lookup finds a panno that an earlier tile in this loop already
                        // counted.
                        int tileFindIndex = pannoCache.IndexOf(tile.panno);

                        if (tileFindIndex != -1)
                        {
                            continue;
                        }

                        pannoCache.Add(tile.panno);
                    }

                    budgetTic.countTiles_withoutReserve++;
                }
            }
        }

        //-----------------------------------------

        for (int budgetTicFromBudgeterIndex = 0; budgetTicFromBudgeterIndex < budgetTics.Count; budgetTicFromBudgeterIndex++)
        {
            UsedTic budgetTicFromBudgeter = budgetTics[budgetTicFromBudgeterIndex];

            // An entry whose tiles were all skipped or replaced by scraps is dropped. Stepping the
            // index back keeps the next entry from being skipped after RemoveAt.
            if (budgetTicFromBudgeter.countTiles_withoutReserve == 0)
            {
                budgetTics.RemoveAt(budgetTicFromBudgeterIndex);
                budgetTicFromBudgeterIndex--;
            }
        }

        //------------------------------------------

        foreach (UsedTic budgetTicFromBudgeter in budgetTics)
        {
            // The default reserve is applied once per tic. Clearing the flag keeps later
            // recalculations from applying it again, until ResetReserveCounts sets it.
            if (budgetTicFromBudgeter.tic.ticAllowDefaultReservePercent)
            {                
                budgetTicFromBudgeter.tic.ChangeReserveCount(0); //default reserve
                budgetTicFromBudgeter.tic.ticAllowDefaultReservePercent = false;
            }

            // Example: 40 counted tiles plus a reserve of 4 gives 44 with reserve.
            budgetTicFromBudgeter.countTiles_reserve = budgetTicFromBudgeter.tic.ticReserveCountTiles;

            budgetTicFromBudgeter.countTiles_withReserve = budgetTicFromBudgeter.countTiles_withoutReserve + budgetTicFromBudgeter.countTiles_reserve;
        }

        //--------------------------------------------------

        foreach (UsedTic budgetTicFromBudgeter in budgetTics)
        {
            // Area is the tic's width times height times the count. Example: a 0.3 x 0.6 tic with
            // 40 tiles gives 7.2, and with 44 tiles gives 7.92.
            budgetTicFromBudgeter.areaTiles_withoutReserve = budgetTicFromBudgeter.tic.ticSize.x * budgetTicFromBudgeter.tic.ticSize.y * budgetTicFromBudgeter.countTiles_withoutReserve;
            budgetTicFromBudgeter.areaTiles_reserve = budgetTicFromBudgeter.tic.ticSize.x * budgetTicFromBudgeter.tic.ticSize.y * budgetTicFromBudgeter.tic.ticReserveCountTiles;

            budgetTicFromBudgeter.areaTiles_withReserve = budgetTicFromBudgeter.tic.ticSize.x * budgetTicFromBudgeter.tic.ticSize.y * budgetTicFromBudgeter.countTiles_withReserve;

            // Only the with-reserve box count is zeroed here. When neither box size is set, the
            // other two box counts keep whatever the new entry started with.
            budgetTicFromBudgeter.countBoxes_withReserve = 0;

            // A per-box piece count takes precedence over a per-box area. Each box figure is
            // rounded up on its own. Example: 40, 4 and 44 tiles at 10 per box give 4, 1 and 5
            // boxes. With 41 counted tiles it gives 5, 1 and 5, so the parts can add to more than
            // the total.
            if (budgetTicFromBudgeter.tic.ticCountInBox != 0)
            {
                budgetTicFromBudgeter.countBoxes_withoutReserve = Mathf.CeilToInt((float)budgetTicFromBudgeter.countTiles_withoutReserve / (float)budgetTicFromBudgeter.tic.ticCountInBox);
                budgetTicFromBudgeter.countBoxes_reserve = Mathf.CeilToInt((float)budgetTicFromBudgeter.countTiles_reserve / (float)budgetTicFromBudgeter.tic.ticCountInBox);
                budgetTicFromBudgeter.countBoxes_withReserve = Mathf.CeilToInt((float)budgetTicFromBudgeter.countTiles_withReserve / (float)budgetTicFromBudgeter.tic.ticCountInBox);
            }
            else
            {
                if (budgetTicFromBudgeter.tic.ticAreaInBox != 0)
                {
                    // Example: an area of 7.92 at 1.44 per box gives 5.5, rounded up to 6.
                    budgetTicFromBudgeter.countBoxes_withoutReserve = Mathf.CeilToInt(budgetTicFromBudgeter.areaTiles_withoutReserve / budgetTicFromBudgeter.tic.ticAreaInBox);
                    budgetTicFromBudgeter.countBoxes_reserve = Mathf.CeilToInt(budgetTicFromBudgeter.areaTiles_reserve / budgetTicFromBudgeter.tic.ticAreaInBox);
                    budgetTicFromBudgeter.countBoxes_withReserve = Mathf.CeilToInt(budgetTicFromBudgeter.areaTiles_withReserve / budgetTicFromBudgeter.tic.ticAreaInBox);
                }
            }

            // The rounding runs after the box counts, so they are based on the unrounded areas.
            // The area without reserve is left as it is.
            if (links.settingsManager.allowCeilAreaAndCost)
            {
                budgetTicFromBudgeter.areaTiles_reserve = Tools.CeilFloat(budgetTicFromBudgeter.areaTiles_reserve, 2);
                budgetTicFromBudgeter.areaTiles_withReserve = Tools.CeilFloat(budgetTicFromBudgeter.areaTiles_withReserve, 2);
            }
        }

        //---------------------------------------------

        if (links.settingsManager.isQuavirixVersion)
        {
            foreach (UsedTic budgetTicFromBudgeter in budgetTics)
            {
                // In this branch, the with-reserve figure is raised to whole boxes. Example: area
                // 7.92 at 1.44 per box becomes 8.64, and 44 pieces at 10 per box become 50. The
                // reserve and without-reserve figures are left alone, and box counts are already
                // fixed.
                if (budgetTicFromBudgeter.tic.ticUnits == UnitsManager.GetUnitStringByEnum(Units.sqm))
                {
                    budgetTicFromBudgeter.areaTiles_withReserve = CeilCounOrAreaToBoxes(budgetTicFromBudgeter.areaTiles_withReserve, budgetTicFromBudgeter.tic.ticAreaInBox);
                }
                else if (budgetTicFromBudgeter.tic.ticUnits == UnitsManager.GetUnitStringByEnum(Units.pcs))
                {
                    budgetTicFromBudgeter.countTiles_withReserve = Mathf.CeilToInt(CeilCounOrAreaToBoxes(budgetTicFromBudgeter.countTiles_withReserve, budgetTicFromBudgeter.tic.ticCountInBox));
                }
            }
        }

        //---------------------------------------------

        foreach (UsedTic budgetTicFromBudgeter in budgetTics)
        {
            // The cost basis follows the tic's unit string: area for sqm, tile count for pcs, box
            // count for box. Any other unit leaves the costs untouched. Example: 50 pcs at 2.5
            // gives 125.
            if (budgetTicFromBudgeter.tic.ticUnits == UnitsManager.GetUnitStringByEnum(Units.sqm))
            {
                budgetTicFromBudgeter.costTiles_withoutReserve = budgetTicFromBudgeter.areaTiles_withoutReserve * budgetTicFromBudgeter.tic.ticPrice;
                budgetTicFromBudgeter.costTiles_reserve = budgetTicFromBudgeter.areaTiles_reserve * budgetTicFromBudgeter.tic.ticPrice;

                budgetTicFromBudgeter.costTiles_withReserve = budgetTicFromBudgeter.areaTiles_withReserve * budgetTicFromBudgeter.tic.ticPrice;
            }
            else if (budgetTicFromBudgeter.tic.ticUnits == UnitsManager.GetUnitStringByEnum(Units.pcs))
            {
                budgetTicFromBudgeter.costTiles_withoutReserve = budgetTicFromBudgeter.countTiles_withoutReserve* budgetTicFromBudgeter.tic.ticPrice;
                budgetTicFromBudgeter.costTiles_reserve = budgetTicFromBudgeter.countTiles_reserve * budgetTicFromBudgeter.tic.ticPrice;

                budgetTicFromBudgeter.costTiles_withReserve = budgetTicFromBudgeter.countTiles_withReserve * budgetTicFromBudgeter.tic.ticPrice;
            }
            else if (budgetTicFromBudgeter.tic.ticUnits == UnitsManager.GetUnitStringByEnum(Units.box))
            {
                budgetTicFromBudgeter.costTiles_withoutReserve = budgetTicFromBudgeter.countBoxes_withoutReserve * budgetTicFromBudgeter.tic.ticPrice;
                budgetTicFromBudgeter.costTiles_reserve = budgetTicFromBudgeter.countBoxes_reserve * budgetTicFromBudgeter.tic.ticPrice;

                budgetTicFromBudgeter.costTiles_withReserve = budgetTicFromBudgeter.countBoxes_withReserve * budgetTicFromBudgeter.tic.ticPrice;
            }

            // Only the with-reserve cost goes through the rounding. This is the value
            // GetTotalTilesCost adds up.
            if (links.settingsManager.allowCeilAreaAndCost)
            {
                budgetTicFromBudgeter.costTiles_withReserve = Tools.CeilFloat(budgetTicFromBudgeter.costTiles_withReserve, 2);
            }
        }

        // The entries are regrouped by type in a fixed order. An entry whose type is none of these
        // four does not make it into the new list.
        List<UsedTic> sortedBudgetTics = new List<UsedTic>();

        sortedBudgetTics.AddRange(GetBudgetTicsByType(TicType.Face));
        sortedBudgetTics.AddRange(GetBudgetTicsByType(TicType.Decor));
        sortedBudgetTics.AddRange(GetBudgetTicsByType(TicType.Border));
        sortedBudgetTics.AddRange(GetBudgetTicsByType(TicType.Floor));

        budgetTics = new List<UsedTic>(sortedBudgetTics);

        // This also stamps the current frame, and ProcessLateUpdate stays idle until the next
        // request.
        TurnNeedCalculateBudget(false);
    }

    //----------------------------------------------

    void ApplyScraps()
    {
        //----------  CLEAR NULLS  ------------

        foreach (UsedTic budgetTicFromBudgeter in budgetTics)
        {
            //-------  CLEAR NULLS IN TILES  ------------

            for (int tileIndex = 0; tileIndex < budgetTicFromBudgeter.tiles.Count; tileIndex++)
            {
                // Null tiles are removed first so the later passes can index tiles without null
                // checks. Stepping back after RemoveAt keeps the next tile in view.
                if (budgetTicFromBudgeter.tiles[tileIndex] == null)
                {
                    budgetTicFromBudgeter.tiles.RemoveAt(tileIndex);
                    tileIndex--;
                }
            }
        }

        //--------  RESET COLORS ------------------

        foreach (UsedTic budgetTicFromBudgeter in budgetTics)
        {
            for (int tileIndex = 0; tileIndex < budgetTicFromBudgeter.tiles.Count; tileIndex++)
            {
                // allowScrap lives on the Tile itself, so each pass starts by marking every tile
                // as usable again.
                budgetTicFromBudgeter.tiles[tileIndex].allowScrap = true;

                if (allowColorForScaprs)
                {
                    budgetTicFromBudgeter.tiles[tileIndex].GetComponent<Renderer>().material.color = Color.white;
                }
            }
        }

        //------  COLLECT SCRAPS  --------------

        foreach (UsedTic budgetTicFromBudgeter in budgetTics)
        {
            budgetTicFromBudgeter.scraps = new List<Scrap>();

            foreach (Tile tile in budgetTicFromBudgeter.tiles)
            {
                if (tile == null || tile.isTileHidden || tile.isTileSmall)
                {
                }
                else
                {
                    // Only types switched on by the three flags take part. Null, hidden and small
                    // tiles are skipped.
                    bool allowForThisTic = false;
                    if (allowScrapsForFaces)
                    {
                        if ((tile.tic.ticType == TicType.Face || tile.tic.ticType == TicType.Floor))
                        {
                            allowForThisTic = true;
                        }
                    }

                    if (allowScrapsForDecors && tile.tic.ticType == TicType.Decor)
                    {
                        allowForThisTic = true;
                    }

                    if (allowScrapsForBorders && tile.tic.ticType == TicType.Border)
                    {
                        allowForThisTic = true;
                    }

                    if (!allowForThisTic)
                    {
                        continue;
                    }

                    //------------

                    float scrapWidth = tile.tic.ticSize.x - tile.tileSize.x;
                    // A scrap is what is left of a full tic after cutting the placed tile.
                    // Example: a 30x60 tic cut to 30x45 leaves width 0 and height 15.
                    float scrapHeight = tile.tic.ticSize.y - tile.tileSize.y;

                    // A leftover is recorded only when it exceeds the layouter's minimum on some
                    // axis. A width strip keeps the tic's full height, and a height strip keeps
                    // the full width.
                    if (scrapWidth > links.layouter.minTileWidthHeight ||
                        scrapHeight > links.layouter.minTileWidthHeight)
                    {
                        var scrap = new Scrap();

                        if (scrapWidth > links.layouter.minTileWidthHeight)
                        {
                            scrap.scrapSize = new Vector3(scrapWidth, tile.tic.ticSize.y, 0);
                        }

                        if (scrapHeight > links.layouter.minTileWidthHeight)
                        {
                            scrap.scrapSize = new Vector3(tile.tic.ticSize.x, scrapHeight, 0);
                        }

                        // With both leftovers over the minimum, the height strip wins only when it
                        // is larger. Otherwise the width strip is used. Example: a 30x60 tic cut
                        // to 10x45 leaves 20 and 15, which gives a 20x60 scrap.
                        if (scrapWidth > links.layouter.minTileWidthHeight &&
                           scrapHeight > links.layouter.minTileWidthHeight)
                        {
                            if (scrapWidth > scrapHeight)
                            {
                                scrap.scrapSize = new Vector3(scrapWidth, tile.tic.ticSize.y, 0);
                            }

                            if (scrapWidth < scrapHeight)
                            {
                                scrap.scrapSize = new Vector3(tile.tic.ticSize.x, scrapHeight, 0);
                            }
                            else
                            {
                                scrap.scrapSize = new Vector3(scrapWidth, tile.tic.ticSize.y, 0);
                            }
                        }

                        if (allowColorForScaprs)
                        {
                            tile.GetComponent<Renderer>().material.color = Color.red;
                        }

                        // The scrap keeps its source tile, so the matching pass below never serves
                        // a tile from its own leftover.
                        scrap.scrapTIC = tile.tic;
                        scrap.scrapTile = tile;

                        budgetTicFromBudgeter.scraps.Add(scrap);
                    }
                }
            }
        }

        //---------------   APPLY TILES FROM SCRAPS --------------

        foreach (UsedTic budgetTicFromBudgeter in budgetTics)
        {
            // Tiles that are eligible and still allowed to be replaced look for a scrap of the
            // same tic that covers them on both axes. If one is found, the tile is removed from
            // this entry and no longer counts toward the budget.
            for (int tileIndex = 0; tileIndex < budgetTicFromBudgeter.tiles.Count; tileIndex++)
            {
                Tile tile = budgetTicFromBudgeter.tiles[tileIndex];
                if (tile == null || tile.isTileHidden || tile.isTileSmall)
                {
                    continue;
                }

                //--------

                bool allowForThisTic = false;
                if (allowScrapsForFaces)
                {
                    if ((tile.tic.ticType == TicType.Face || tile.tic.ticType == TicType.Floor))
                    {
                        allowForThisTic = true;
                    }
                }

                if (allowScrapsForDecors && tile.tic.ticType == TicType.Decor)
                {
                    allowForThisTic = true;
                }

                if (allowScrapsForBorders && tile.tic.ticType == TicType.Border)
                {
                    allowForThisTic = true;
                }

                if (!allowForThisTic)
                {
                    continue;
                }

                // A tile whose leftover has already served another tile is never replaced itself.
                if (!tile.allowScrap)
                {
                    continue;
                }

                //----------

                float tileWidth = tile.tic.ticSize.x - tile.tileSize.x;
                float tileHeight = tile.tic.ticSize.y - tile.tileSize.y;

                // A tile that matches the tic size on both axes needs no cut, so it keeps its own
                // piece.
                if (Tools.LessEqual_01(tileWidth, 0) && Tools.LessEqual_01(tileHeight, 0))
                {
                    continue;
                }

                //----------------------

                for (int scrapIndex = 0; scrapIndex < budgetTicFromBudgeter.scraps.Count; scrapIndex++)
                {
                    Scrap scrap = budgetTicFromBudgeter.scraps[scrapIndex];

                    // Only scraps gathered for this same budget entry are searched. The first one
                    // that fits is used.
                    if (scrap.scrapTIC == tile.tic && scrap.scrapTile != tile &&
                        Tools.MoreEqual_01(scrap.scrapSize.x, tile.tileSize.x) &&                        
                        Tools.MoreEqual_01(scrap.scrapSize.y, tile.tileSize.y))
                    {
                        if (allowColorForScaprs)
                        {
                            tile.GetComponent<Renderer>().material.color = Color.green;
                        }

                        // Only the entry's copied list loses the tile, not the scene. The index
                        // steps back so the next tile is not skipped.
                        budgetTicFromBudgeter.tiles.RemoveAt(tileIndex);
                        tileIndex--;

                        // The scrap shrinks along one axis only. For a 30x30 scrap and a 10x30
                        // cut, 20x30 is left. If both sides match within tolerance, the scrap is
                        // used up: its height drops to nothing and it is removed below.
                        if (Tools.More_01(scrap.scrapSize.x, tile.tileSize.x) &&
                            Tools.MoreEqual_01(scrap.scrapSize.y, tile.tileSize.y))
                        {
                            scrap.scrapSize.x -= tile.tileSize.x;
                        }
                        else if (Tools.MoreEqual_01(scrap.scrapSize.y, tile.tileSize.y) &&
                                 Tools.MoreEqual_01(scrap.scrapSize.x, tile.tileSize.x))
                        {
                            scrap.scrapSize.y -= tile.tileSize.y;
                        }

                        //----------

                        scrap.scrapTile.allowScrap = false;

                        //---------------

                        for (int scrapIndex2 = 0; scrapIndex2 < budgetTicFromBudgeter.scraps.Count; scrapIndex2++)
                        {
                            // Two kinds of scrap are pruned. One is the removed tile's own
                            // leftover, because that tile is gone. The other is any scrap now at
                            // or below the minimum on either axis. Example: with a minimum of 5, a
                            // 20x60 scrap that serves an 18x60 tile is left at 2x60 and is
                            // dropped.
                            Scrap scrap2 = budgetTicFromBudgeter.scraps[scrapIndex2];

                            if (scrap2.scrapTile == tile ||
                                scrap2.scrapSize.x <= links.layouter.minTileWidthHeight ||
                                scrap2.scrapSize.y <= links.layouter.minTileWidthHeight
                                )
                            {
                                budgetTicFromBudgeter.scraps.RemoveAt(scrapIndex2);
                                scrapIndex2--;
                            }
                        }

                        // One scrap serves one tile. The outer loop then moves on to the next
                        // tile.
                        break;
                    }
                }
            }
        }
    }

    //---------------------------------------------

    public List<UsedTic> GetBudgetTicsByType(TicType _ticType)
    {
        // A new list is built, but it holds the same entry objects in budgetTics order. Changing
        // an entry therefore changes the budget itself.
        List<UsedTic> results = new List<UsedTic>();

        foreach (UsedTic budgetTicFromBudgeter in budgetTics)
        {
            if (budgetTicFromBudgeter.tic.ticType == _ticType)
            {
                results.Add(budgetTicFromBudgeter);
            }
        }

        return results;
    }

    //---------------------------------------------

    public void ChangeReserveCount(int _diff, UsedTic _budgetTic)
    {
        // The lower bound keeps the total with reserve at 1 or more. Example: 44 with a reserve of
        // 4 means 40 counted, so the bound is -39. A step of -50 from 4 gives -46, which is
        // clamped to -39. The upper bound is 10000.
        int reserveCount = _budgetTic.tic.ticReserveCountTiles + _diff;

        reserveCount = Mathf.Clamp(reserveCount, (_budgetTic.countTiles_withReserve - _budgetTic.countTiles_reserve) * (-1) + 1, 10000);

        // The new count is written to the tic, so it survives recalculation. Clearing the default
        // flag stops the next run from overwriting it.
        _budgetTic.tic.ChangeReserveCount(reserveCount);

        _budgetTic.tic.ticAllowDefaultReservePercent = false;        

        TurnNeedCalculateBudget(true);
    }

    //---------------

    public void ResetReserveCounts()
    {
        // Every tic in every collection of the parser's brands is flagged. Only tics that appear
        // in a budget entry are changed, on the next recalculation. The rest keep the flag until
        // they are used.
        foreach (Collection collection in Parser.GetAllCollectionsForBrands(links.parser.brands))
        {
            foreach (TileInCollection tic in collection.tics)
            {
                tic.ticAllowDefaultReservePercent = true;
            }
        }

        TurnNeedCalculateBudget(true);
    }

    //--------------------------------------------

    public void TurnNeedCalculateBudget(bool _value)
    {
        // Writes the frame even when clearing, which is how CalculateBudget ends.
        need_updateBudget = _value;
        need_updateBudget_frame = Time.frameCount;
    }

    //----------------------------

    public float GetTotalTilesArea()
    {
        // Adds the with-reserve areas of all entries. With rounding enabled, each part may already
        // be rounded, and the sum is rounded again.
        float result = 0;

        foreach (UsedTic budgetTic in budgetTics)
        {
            result += budgetTic.areaTiles_withReserve;
        }

        if (links.settingsManager.allowCeilAreaAndCost)
        {
            result = Tools.CeilFloat(result, 2);
        }

        return result;
    }

    //----------------------------

    public float GetTotalTilesCost()
    {
        // Adds the with-reserve costs, which are the only cost field that was rounded per entry.
        float result = 0;

        foreach (UsedTic budgetTic in budgetTics)
        {
            result += budgetTic.costTiles_withReserve;
        }

        if (links.settingsManager.allowCeilAreaAndCost)
        {
            result = Tools.CeilFloat(result, 2);
        }

        return result;
    }

    //

    public void CheckMixedCollections()
    {
        // Every wall, including mini walls, is scanned, and each tile is keyed as brand + "_-_" +
        // collection name. Dummy tics add no key. Unlike the budget, hidden tiles here are
        // counted.
        collectionsMixed = false;

        List<string> collectionStrs = new List<string>();

        foreach (Wall wall in links.roomCreator.GetWalls(GetWallsMode.AllPlusMini))
        {
            foreach(Tile tile in wall.tiles)
            {
                string collection_str = tile.tic.ticBrandName + "_-_" + tile.tic.ticCollectionName;
                int index = collectionStrs.IndexOf(collection_str);

                if (tile.tic.ticIsDummy == false &&
                    index == -1)
                {
                    collectionStrs.Add(collection_str);
                }
            }
        }

        //--------------

        if (collectionStrs.Count > 1)
        {
            collectionsMixed = true;
        }
    }

    //--------------------------------------------

    public string GetCheckSumForDesignProject()
    {
        // Concatenates the text of each entry's with-reserve count and reserve cost, in sorted
        // order, and then the total cost. Example: entries (44, 10) and (12, 0) with a total of
        // 125 give "44101200125". It changes whenever any of these values change.
        string result = string.Empty;

        for (int blockIndex = 0; blockIndex < budgetTics.Count; blockIndex++)
        {
            var budgetTic = budgetTics[blockIndex];

            result += budgetTic.countTiles_withReserve;
            result += budgetTic.costTiles_reserve;
        }

        result += GetTotalTilesCost();

        return result;
    }

    //-----------------------------------------

    /*
    эта функция возвращает число, большее или равное _count
    при этом, оно всегда делится на _countInBox (без остатка)
    */
    public float CeilCounOrAreaToBoxes(float _count, float _countInBox)
    {
        // A box size of zero returns the input unchanged, which also avoids dividing by zero.
        if (_countInBox == 0)
        {
            return _count;
        }

        // Example: 44 at 10 per box gives 4.4, which rounds up to 5 boxes and returns 50. Area
        // 7.92 at 1.44 per box gives 6 boxes, which returns 8.64.
        float boxes = _count / _countInBox;
        boxes = Mathf.Ceil(boxes);

        float result = boxes * _countInBox;

        return result;
    }

}
