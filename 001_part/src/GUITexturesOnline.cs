/*
 * Holds Texture2D references, single and in arrays, as public fields that Unity serializes and
 * fills from the Inspector. There are no methods or logic; unassigned fields read null and
 * unfilled arrays have length zero. Many names match GUITexturesMobile, yet each component keeps
 * its own slots.
 */
using UnityEngine;

/// <summary>
/// Unity matches serialized values by field name, so reordering these fields keeps their Inspector
/// assignments.
/// </summary>
public class GUITexturesOnline : MonoBehaviour
{
    #region store

    // ourstoreLogo_ru
    public Texture2D ourstoreLogo_ru;

    // ourstoreLogo_en
    public Texture2D ourstoreLogo_en;

    // prinevelLogo_ru
    public Texture2D prinevelLogo_ru;

    // prinevelLogo_en
    public Texture2D prinevelLogo_en;

    // rooms
    public Texture2D[] rooms;

    // helpArrowMoveTic
    public Texture2D helpArrowMoveTic;

    // learntip_01
    public Texture2D  learntip_01;

    // learntip_02
    public Texture2D  learntip_02;
    

    /// <summary>
    /// The ru and en help textures are separate slots, and this class holds no language choice
    /// between them.
    /// </summary>
    public Texture2D onlineHelp_ru;

    public Texture2D onlineHelp_en;


    // wallSizeCheck
    public Texture2D wallSizeCheck;

    #endregion

    #region image navigation

    // cameraControlIcons
    public Texture2D[] cameraControlIcons;

    // cameraSideControlsArrows
    public Texture2D[] cameraSideControlsArrows;

    #endregion


    #region roomType

    // navigationIcons
    public Texture2D[] navigationIcons;

    #endregion

    #region buttonFactory 

    // contextMenuIcons
    public Texture2D[] contextMenuIcons;

    #endregion

    #region renders

    // arrows
    public Texture2D[] rendersArrows;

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
    /// The underlines here are plain, green, blue, orange and black, a different set from
    /// GUITexturesMobile.
    /// </summary>
    public Texture2D underline;

    public Texture2D underline_green;

    public Texture2D underline_blue;

    public Texture2D underline_orange;

    public Texture2D underline_black;

    /// <summary>
    /// Only the 03 and 09 backgrounds exist as fields; their numbers are part of the serialized
    /// names.
    /// </summary>
    public Texture2D background_03;

    public Texture2D background_09;
     
    public Texture2D editCollection_editIcon;
    
    public Texture2D editCollection_deleteIcon; 
    
    public Texture2D editCollection_copyIcon;

    public Texture2D editCollection_ticName_background;

    public Texture2D combobox_arrow_off;

    public Texture2D combobox_arrow_on;

    public Texture2D scrollArrow_down;

	public Texture2D scrollArrow_up;

    public Texture2D scrollArrow_left;

    public Texture2D scrollArrow_right;

    public Texture2D toggle_01_on;

    public Texture2D toggle_01_off;

    /// <summary>
    /// No window_shadow field accompanies this title background here, unlike the other two texture
    /// components.
    /// </summary>
    public Texture2D window_title_background;

    public Texture2D virtualKeyboard_background;

    public Texture2D virtualKeyboard_backspaceIcon;

    #region work with cameras, colors, patterns

    public Texture2D minusIcon;

    public Texture2D plusIcon;

    #endregion

    public Texture2D contacts;

    // онлайн баннер тестовый для демонстрации
    public Texture2D onlineBanner_01_ru;

    // for Online Promotion "Your order - Our Gifts"
    public Texture2D onlineBanner_02_ru;

    // for Online Promotion "Your order - Our Gifts"
    public Texture2D onlineBanner_02_en;

    // Рука с кистью
    public Texture2D cursourHand;

    // Красная стрелка для цены
    public Texture2D pricesArrow;
}
