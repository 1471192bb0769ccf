/*
 * Holds Texture2D references, as single fields and as arrays grouped into regions, in public
 * fields that Unity serializes on this component and fills from the Inspector. The class has no
 * methods or state of its own, so nothing here loads, checks or frees the textures, and every use
 * of them goes through the fields of a component instance. A field left unassigned in the scene or
 * prefab reads as null, and an array left unfilled has length zero. Several field names repeat
 * those on GUITexturesGeneral and GUITexturesOnline, but each is a separate serialized slot that
 * must be assigned on its own component.
 */
using UnityEngine;

/// <summary>
/// Because this is a MonoBehaviour, the texture slots belong to each scene object that carries it,
/// so two objects with this component can hold different textures under the same field names.
/// </summary>
public class GUITexturesMobile : MonoBehaviour
{
    #region room

    // prinevelLogo_ru
    public Texture2D prinevelLogo_ru;

    // prinevelLogo_en
    public Texture2D prinevelLogo_en;

    // prinevelLogo_background
    public Texture2D prinevelLogo_background;

    // roomItems
    public Texture2D[] roomItems;

    // rooms
    public Texture2D[] rooms;

    // changeRoom_frame
    public Texture2D changeRoom_frame;

    // helpArrowMoveTic
    public Texture2D helpArrowMoveTic;

    // helpArrowMoveTic_vertical
    public Texture2D helpArrowMoveTic_vertical;

    // resetLayout_buttonIcon
    public Texture2D resetLayout_buttonIcon;
        
    // wallSizeCheck
    public Texture2D wallSizeCheck;

    // editRoom_addDoorIcon
    public Texture2D editRoom_addDoorIcon;

    // editRoom_addWindowIcon
    public Texture2D editRoom_addWindowIcon;

    // editRoom_alignPointsIcon
    public Texture2D editRoom_alignPointsIcon;

    // editRoom_deleteDoorIcon
    public Texture2D editRoom_deleteDoorIcon;

    // editRoom_deleteWindowIcon
    public Texture2D editRoom_deleteWindowIcon;

    #endregion

    #region joystick

    // joystick_circle
    public Texture2D joystick_circle;

    // joystick_arrow_left
    public Texture2D joystick_arrow_left;

    // joystick_arrow_right
    public Texture2D joystick_arrow_right;

    // joystick_arrow_top
    public Texture2D joystick_arrow_top;

    // joystick_arrow_bottom
    public Texture2D joystick_arrow_bottom;

    // joystick_arrow_left_active
    public Texture2D joystick_arrow_left_active;

    // joystick_arrow_right_active
    public Texture2D joystick_arrow_right_active;

    // joystick_arrow_top_active
    public Texture2D joystick_arrow_top_active;

    // joystick_arrow_bottom_active
    public Texture2D joystick_arrow_bottom_active;

    // applicationSettings_moneyUnits_euro
    public Texture2D applicationSettings_moneyUnits_euro;

    // applicationSettings_moneyUnits_rub
    public Texture2D applicationSettings_moneyUnits_rub;

    // applicationSettings_moneyUnits_tng
    public Texture2D applicationSettings_moneyUnits_tng;

    // applicationSettings_moneyUnits_uah
    public Texture2D applicationSettings_moneyUnits_uah;

    // applicationSettings_moneyUnits_usd
    public Texture2D applicationSettings_moneyUnits_usd;

    // applicationSettings_page_01
    public Texture2D applicationSettings_page_01;

    // applicationSettings_page_02
    public Texture2D applicationSettings_page_02;

    // applicationSettings_page_03
    public Texture2D applicationSettings_page_03;

    // applicationSettings_selectedItem_background
    public Texture2D applicationSettings_selectedItem_background;

    #endregion

    // applicationQuit_buttonIcon
    public Texture2D applicationQuit_buttonIcon;

    // applicationSettings_buttonIcon
    public Texture2D applicationSettings_buttonIcon;

    // editCollection_buttonIcon
    public Texture2D editCollection_buttonIcon;

    // help_buttonIcon
    public Texture2D help_buttonIcon;

    // turnLearntips_buttonIcon
    public Texture2D turnLearntips_buttonIcon;

    // loadProject_buttonIcon
    public Texture2D loadProject_buttonIcon;

    // saveProject_buttonIcon
    public Texture2D saveProject_buttonIcon;

    // contextMenuIcons
    public Texture2D[] contextMenuIcons;

    // pinTic_buttonIcon
    public Texture2D pinTic_buttonIcon;

    // rotateTic_buttonIcon
    public Texture2D rotateTic_buttonIcon;

    // budget_buttonIcon
    public Texture2D budget_buttonIcon;

    // changeRoom_buttonIcon
    public Texture2D changeRoom_buttonIcon;

    // editRoomSizes_buttonIcon
    public Texture2D editRoomSizes_buttonIcon;

    // fillColumn_buttonIcon
    public Texture2D fillColumn_buttonIcon;

    // fillRow_buttonIcon
    public Texture2D fillRow_buttonIcon;

    // fillRowAllWalls_buttonIcon
    public Texture2D fillRowAllWalls_buttonIcon;

    // placeRoomItems_buttonIcon
    public Texture2D placeRoomItems_buttonIcon;

    // sendDesignProjectToMail_buttonIcon
    public Texture2D sendDesignProjectToMail_buttonIcon;

    // createScreenshot_buttonIcon
    public Texture2D createScreenshot_buttonIcon;

    // turnLayoutOrientation_buttonIcon
    public Texture2D turnLayoutOrientation_buttonIcon;

    // editWallLayout_buttonIcon
    public Texture2D editWallLayout_buttonIcon;

    // setIntervals_buttonIcon
    public Texture2D setIntervals_buttonIcon;

    #region palette

    // palette_arrow_down
    public Texture2D palette_arrow_down;

    // palette_arrow_left
    public Texture2D palette_arrow_left;

    // palette_arrow_right
    public Texture2D palette_arrow_right;

    // palette_arrow_up
    public Texture2D palette_arrow_up;

    // palette_background_transparent
    public Texture2D palette_background_transparent;

    #endregion

    #region photo

    // photo_Arrow
    public Texture2D photo_Arrow;

    // photo_cropArrow_down
    public Texture2D photo_cropArrow_down;

    // photo_cropArrow_left
    public Texture2D photo_cropArrow_left;

    // photo_cropArrow_right
    public Texture2D photo_cropArrow_right;

    // photo_cropArrow_up
    public Texture2D photo_cropArrow_up;

    // photo_cropFrame
    public Texture2D photo_cropFrame;

    // photo_fog
    public Texture2D photo_fog;

    #endregion

    // separator
    public Texture2D separator;

    /// <summary>
    /// Unity stores the Inspector assignment under the field name, so renaming this or any sibling
    /// field drops the link unless the old name is kept with FormerlySerializedAs.
    /// </summary>
    public Texture2D underline;

    /// <summary>
    /// This is a separate slot from underline; the two are not linked, so assigning one leaves the
    /// other null.
    /// </summary>
    public Texture2D underline_dotted;

    /// <summary>
    /// The 02 and 03 suffixes are part of the serialized names, and each blue underline is an
    /// independent slot.
    /// </summary>
    public Texture2D underline_blue_02;

    public Texture2D underline_blue_03;

    public Texture2D underline_orange;

    /// <summary>
    /// The same name is declared on GUITexturesGeneral, but setting the texture there does not fill
    /// this field.
    /// </summary>
    public Texture2D underline_black;

    public Texture2D underline_white;

    // dialogFadeBackground
    public Texture2D dialogFadeBackground;

    /// <summary>
    /// Also declared on GUITexturesGeneral and GUITexturesOnline; each component keeps its own
    /// reference, which may point to the same asset or to a different one.
    /// </summary>
    public Texture2D editCollection_editIcon;

    /// <summary>
    /// The delete and copy icons have no counterpart on GUITexturesGeneral, only on
    /// GUITexturesOnline.
    /// </summary>
    public Texture2D editCollection_deleteIcon;

    public Texture2D editCollection_copyIcon;

    public Texture2D editCollection_ticName_background;

    /// <summary>
    /// The off and on arrows are two independent references; nothing here ties them together or
    /// switches between them, so both must be assigned.
    /// </summary>
    public Texture2D combobox_arrow_off;

    public Texture2D combobox_arrow_on;

    /// <summary>
    /// Four scroll arrows follow, while GUITexturesGeneral declares only the up and down ones.
    /// </summary>
    public Texture2D scrollArrow_up;

    public Texture2D scrollArrow_down;

    public Texture2D scrollArrow_left;

    public Texture2D scrollArrow_right;

    /// <summary>
    /// Paired by name with toggle_01_on below, but both are plain fields and either may be null on
    /// its own.
    /// </summary>
    public Texture2D toggle_01_off;

    public Texture2D toggle_01_on;

    /// <summary>
    /// Declared on all three texture components, each holding its own assignment.
    /// </summary>
    public Texture2D window_title_background;

    /// <summary>
    /// Present here and on GUITexturesGeneral but not on GUITexturesOnline.
    /// </summary>
    public Texture2D window_shadow;

    /// <summary>
    /// GUITexturesGeneral has only the backspace icon, not this background.
    /// </summary>
    public Texture2D virtualKeyboard_background;

    public Texture2D virtualKeyboard_backspaceIcon;

    /// <summary>
    /// The left and right rotate textures are separate assets; this class does not derive one from
    /// the other.
    /// </summary>
    public Texture2D editWall_rotateLeft;

    public Texture2D editWall_rotateRight;

    #region work with cameras

    /// <summary>
    /// Region markers only group fields for folding in the editor; they change neither
    /// serialization nor access.
    /// </summary>
    public Texture2D minusIcon;

    public Texture2D plusIcon;

    #endregion

    #region file browser

    /// <summary>
    /// The only field in its region; like the rest it is public and writable at runtime, so any
    /// script holding the component can replace the texture.
    /// </summary>
    public Texture2D fileBrowser_DirectorySelectedArrowIcon;

    #endregion

    #region main menu

    // fakePhoto
    public Texture2D fakePhoto;

    // Скин-модификатор для кнопки поиска по коллекциям
    public Texture2D searchCollectionIcon;

    #endregion

    // zenrerexBanner
    public Texture2D zenrerexBanner;
}
