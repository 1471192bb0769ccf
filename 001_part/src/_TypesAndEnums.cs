/*
 * Declares the shared enumerations the program uses for layout, rooms, tiles, units, dialogs,
 * sharing and printing. Apart from ShareType, every member takes its number from its position
 * starting at zero, so each enum's first member is its default value.
 */
using System;

/// <summary>
/// Vertical is 0 here, while Horizontal is 0 in WallOrientation, so converting between the two by
/// number swaps the meaning.
/// </summary>
public enum Orientation
{
	Vertical,
	Horizontal
}
/// <summary>
/// None takes 0, so an unset value reads as no orientation, and Horizontal is 1 here rather than 0.
/// </summary>
public enum LayoutOrientation
{
    None,
    Horizontal,
    Vertical
}
public enum WallOrientation
{
    Horizontal,
    Vertical
}
public enum WallOrder
{
    Start,
    Middle,
    End
}
public enum WallThickness {
    Slim,
    Standart
}
public enum Learntip
{
    None,
    FirstMoveTile,
    ChangeRoom,
    EditRoomSizes,
    PlaceRoomItems,
    ChangeBrand,
    ChangeCollection,
    MoveTile,
    ContextMenu,
    CreateDesignProject
}
public enum WallInnerAngle
{
    None,
    Start,
    End
}
public enum Language
{
    Ru,
    En
}
/// <summary>
/// Members match GUIMode by name but not by number: Online is 2 here, while Mobile is 2 in GUIMode,
/// so converting between them must go by name, not by cast.
/// </summary>
public enum Platform
{
    Terminal,
    PC,
    Online,
    Mobile
} 
public enum GUIMode
{
    Terminal,
    PC,
    Mobile,
    Online
}
public enum RoomMode
{
    None,
    Kitchen,
    Bathroom
}
/// <summary>
/// Length, area, packaging, weight, volume and count units share one list, with the imperial units
/// placed after the metric ones.
/// </summary>
public enum Units
{
    mm,
    cm,
    m,
    sqm,
    box,
    kg,
    l,
    inch,
    ft,
    sqft,
    lb,
    gal,
    pcs
}
public enum MeasurementSystem
{
    Metric,
    ImperialFractal,
    ImperialDecimal
}
public enum MoneyUnits
{
    Rub,
    Euro,
    Usd,
    Tng,
    Uah,
    Som
}
public enum PrintTarget
{
    Paper,
    File,
    Mail
}
public enum PageForPrintType
{
    Panoram,
    WallsAndFloor,
    Boxes,
    Budget
}
/// <summary>
/// The sides run in clockwise order, so adding 2 and taking the remainder of 4 gives the opposite
/// side: Left 0 becomes Right 2, and Up 1 becomes Down 3.
/// </summary>
public enum Side
{
    Left,
    Up,
    Right,
    Down
}
/// <summary>
/// None is 0, so a default TileType means no tile type is set.
/// </summary>
public enum TileType
{
    None,
    Face_01,
    Face_02,
    Decor,
    HorizontalBorder,
    VerticalBorder,
    Floor
}
public enum TileGlossMode
{
    Mat,
    Gloss
}
public enum WaitReason
{
    LoadTilesImages,
    LoadImagesFromWeb,
    InstallZipCollection,
    GetBrandsFromPrinevelRu,
    Other
}
public enum HollowMode
{
    Out,
    In
}
public enum ItemAlighMode
{
    Standart,
    Corner
}
public enum ItemType
{
    Window,
    Door,
    Bath,
    Shower,
    Sink,
    Toilet,
    Towel,
    Washing,
    HorizontalBox,
    Other,
    Stand,
    Mirror
}
public enum PrinevelState
{
    Back,
    Next,
    Empty,
    MainOnline,
    ChangeRoom,
    EditRoomSizes,
    PlaceRoomItems
}
public enum SizeVisibility
{
    None,
    WithoutOut,
    Full,
    OnlyOut
}
public enum GetWallsMode
{
    All,
    Walls,
    Floor,
    Mini,
    AllPlusMini,
    WallsPlusMini,
    FloorPlusMini
}
public enum TicType
{
    Face,
    Decor,
    Floor,
    Border,
    DummyBorder,
    Other
}
public enum TicLightness
{
    None,
    Dark,
    Light
}
public enum SideBorderDummy
{
    Noside,
    LeftRight,
    BottomTop
}
public enum NormalMapsLoadingMode
{
    None,
    WWW,
    Resources
}
public enum KitchenCreateStep
{
    None,
    DrawWalls,
    TuneWalls
}
public enum VirtualKeyboardType
{
    Standart,
    Numbers
}
public enum BorderAlign
{
    None,
    TopBorder,
    MiddleHorizontalBorder,
    BottomBorder,
    LeftBorder,
    MiddleVerticalBorder,
    RightBorder
}
public enum BudgetItemType
{
    Tile,
    Also
}
public enum ShareTarget
{
    Vkontakte,
    Facebook,
    Twitter,
    Mail
}
public enum LayoutReason
{
    CreateFirstLayout,
    ResetLayoutToStandart,
    ResetLayoutToNull,
    TurnOrientation,
    ChangeTic
}
public enum ContextMenuEntry
{
    None,
    RotateTile,
    DeleteTile,
    EditWallLayout,
    MoveRow,
    FillRow,
    FillRowAllWalls,
    FillColumn,
    FillWall,
    ResetLayoutToStandart,
    ResetLayoutToClear,
    TurnLayoutOrientation,
    SetIntervals,
    HideWall
}
/// <summary>
/// Numbers follow declaration order, so inserting a reason in the middle renumbers every reason
/// after it.
/// </summary>
public enum DialogWindowReason
{
    PannoTilesDeficit,
    ContentObsolete,
    ResourceUnavailable,
    OverDecor,
    Estrella,
    BorderLayoutMode,
    BadSizeOneBorder,
    BadSizePanno,
    BadSizeDecor,
    BadSizeTicSelect,
    BadSizeTileReplace,
    TurnOrientation,
    DesignProjectLink,
    Update,
    Wait,
    Quit,
    Print,
    Fullscreen,
    OrderPostInfo,
    EmptyOrder,
    BugReportPostInfo,
    FullVersionInfo,
    BaseEditor,
    SaveDesignProjectPostInfo,
    SendDesignProjectPostInfo,
    ResetLayout,
    CreateNewLayout,
    CrackWarning,
    EmptyCustomer,
    BadSizeWindowWarning_window,
    ExistsOneWindowWarning_window,
    ExistsOneDoorWarning_window,
    BadSizeDoorWarning_door,
    ExistsOneWindowWarning_door,
    ExistsOneDoorWarning_door,
    RoomSelfIntersectWarning,
    BorderReplaceMode,
    SaveForExit,
    SendProjectToEmail,
    DesignProjectSettings,
    ShopStatus_01,
    ShopStatus_02,
    ShopStatus_03,
    StandartCollectionsForUnlimitWarning,
    ShopMailWarning,
    ShopStatusUnknownWarning,
    ChangeBorderWallsCount,
    ChangeRemoveBorderWallsCount,
    ChangeReplaceBorderWallsCount,
    RenameCreatedBrand,
    RenameCreatedCollection,
    RenameBrand,
    RenameCollection,
    DeleteBrand,
    DeleteCollection,
    DeleteTiles,
    AddTilesFromExternalBrowser,
    ChangeAddTilesMode,
    ChangeBrowser,
    ActionsForBrand,
    ActionsForCollection,
    ApplicationPassword,
    PreReset,
    DoneScreenshot,
    PrintWarning,
    ChangeMoveRowMode,
    MinimumCostOrderWarning,
    UploadDesignProjectStatus,
    ActivationStatus,
    SelectMeasurementSystem
}
public enum ComboboxReason
{
    Brands_palette,
    Collections_palette,
    Brands_editCollection,
    Collections_editCollection,
    Units_editCollection,
    Type_editCollection,
    Units_budget
}
public enum FileBrowserMode
{
    TilesImages,
    SaveDirectory,
    LoadDirectory,
    PrintDirectory
}
public enum AddTileMode
{
    None,
    Web,
    Photo,
    Install,
    File
}

/// <summary>
/// Values are explicit here. Disk is 0, so it cannot be tested as a flag, and IPC equals Printer
/// combined with Device. Special is the sign bit, written unchecked because 0x80000000 does not fit
/// in an int and becomes int.MinValue.
/// </summary>
[Flags]
public enum ShareType
{
    Disk          = 0x00000000,
    Printer       = 0x00000001,
    Device        = 0x00000002,
    IPC           = 0x00000003,
    Special       = unchecked((int) 0x80000000)
}
/// <summary>
/// Declared internal, so unlike the other enums here it is visible only inside its own assembly.
/// </summary>
internal enum CameraFitMode
{
    Horizontal,
    Vertical
}
/// <summary>
/// Members are laid out row by row in a 3x3 grid, so dividing by 3 gives the row and the remainder
/// gives the column: MiddleRight, 5, is row 1, column 2.
/// </summary>
public enum ContentAlignment
{
    UpperLeft,
    UpperCenter,
    UpperRight,
    MiddleLeft,
    MiddleCenter,
    MiddleRight,
    BottomLeft,
    BottomCenter,
    BottomRight
}
