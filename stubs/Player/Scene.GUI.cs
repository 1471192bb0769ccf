// Stand-in for the scene's inspector values of GUIManager, GUIManagerOnline, StylesOnline,
// GUITexturesOnline and InputManager: what the scene file would hold for them (references, sizes,
// styles, and blank placeholder textures for the art).
using System.Reflection;
using UnityEngine;

public partial class Scene
{
	partial void FillGUI()
	{
		// GUIManager (guiMode is set by the scene builder).
		guiManager.guiManagerMobile = guiManagerMobile;
		// The ratio-scaled windows of the Mobile and Terminal modes are drawn for a 1600 pixel high
		// screen; those of PC and Online (the full-screen collection editor among them) for a
		// 1920 x 1080 screen, so they are scaled to fit the screen's width and height.
		guiManager.ratio = (mode == GUIMode.Mobile || mode == GUIMode.Terminal) ? Screen.height / 1600f : Mathf.Min(Screen.width / 1920f, Screen.height / 1080f);
		guiManager.orientation = Screen.width >= Screen.height ? Orientation.Horizontal : Orientation.Vertical;
		guiManager.fadeTexture = Blank(4, 4);
		guiManager.fadeColor_01 = new Color(0f, 0f, 0f, 0.5f);
		guiManager.fadeColor_02 = new Color(1f, 1f, 1f, 0.5f);
		guiManager.intervalIncreaseRoomSize = 0.1f;

		// GUIManagerOnline: one style set serves all three brandings.
		guiManagerOnline.styles = stylesOnline;
		guiManagerOnline.styles_belletro = stylesOnline;
		guiManagerOnline.styles_callatix = stylesOnline;
		guiManagerOnline.guitextures = guiTexturesOnline;

		// StylesOnline: every style exists as in the inspector; the two label styles the others are
		// derived from take rich text (<b>, <size>, <color>).
		foreach (FieldInfo field in typeof(StylesOnline).GetFields())
		{
			if (field.FieldType == typeof(GUIStyle) && field.GetValue(stylesOnline) == null)
			{
				GUIStyle style = new GUIStyle();
				style.name = field.Name;
				field.SetValue(stylesOnline, style);
			}
		}
		stylesOnline.label_ul.richText = true;
		stylesOnline.label_ul.alignment = TextAnchor.UpperLeft;
		stylesOnline.label_wordWrap_ul.richText = true;
		stylesOnline.label_wordWrap_ul.wordWrap = true;
		stylesOnline.label_wordWrap_ul.alignment = TextAnchor.UpperLeft;

		// GUITexturesOnline: a blank placeholder for every picture; the icon sets the GUI indexes get
		// their number of pictures.
		foreach (FieldInfo field in typeof(GUITexturesOnline).GetFields())
		{
			if (field.FieldType == typeof(Texture2D))
			{
				field.SetValue(guiTexturesOnline, Blank(16, 16));
			}
		}
		guiTexturesOnline.navigationIcons = GUIBlankArray(6);
		guiTexturesOnline.cameraControlIcons = GUIBlankArray(3);
		guiTexturesOnline.cameraSideControlsArrows = GUIBlankArray(4);
		guiTexturesOnline.rendersArrows = GUIBlankArray(4);
		guiTexturesOnline.contextMenuIcons = GUIBlankArray(8);
		// One thumbnail per standard room, indexed by the room's index.
		guiTexturesOnline.rooms = GUIBlankArray(20);

		// InputManager has no inspector values besides its links.
	}

	static Texture2D[] GUIBlankArray(int _count)
	{
		Texture2D[] textures = new Texture2D[_count];
		for (int i = 0; i < _count; i++)
		{
			textures[i] = Blank(16, 16);
		}
		return textures;
	}
}
