/*
 * Holds ten Texture2D references as public fields that Unity serializes and fills from the
 * Inspector; there are no methods, and unassigned fields read null.
 */
using UnityEngine;

public class GUITexturesGeneral : MonoBehaviour
{   
    public Texture2D underline_black;
	
    public Texture2D editCollection_editIcon;

    public Texture2D dialogFadeBackground;

    public Texture2D window_shadow;

    public Texture2D scrollArrow_down;

    public Texture2D scrollArrow_up;

    public Texture2D window_title_background;

    public Texture2D toggle_01_on;

    public Texture2D toggle_01_off;

    public Texture2D virtualKeyboard_backspaceIcon;
}
