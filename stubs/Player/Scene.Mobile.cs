// Stand-in for the scene's inspector values of GUIManagerGeneral, GUIManagerMobile, StylesGeneral,
// StylesMobile, GUITexturesGeneral and GUITexturesMobile: what the scene file would hold for them
// (references, sizes, styles, and blank placeholder textures for the art).
using System.Reflection;
using UnityEngine;

public partial class Scene
{
	partial void FillMobile()
	{
		// GUIManagerGeneral: its assets, the scroll range and speed, and the standard sizes at ratio 1
		// (SetScreen scales them every GUI pass).
		guiManagerGeneral.styles = stylesGeneral;
		guiManagerGeneral.guitextures = guiTexturesGeneral;
		guiManagerGeneral.scrollValue_min = 0f;
		guiManagerGeneral.scrollValue_max = 1f;
		guiManagerGeneral.scrollSpeed = 600f;
		guiManagerGeneral.standartButton_width_01 = 400f;
		guiManagerGeneral.standartButton_height_01 = 110f;
		guiManagerGeneral.standartOffset_01 = 10f;
		guiManagerGeneral.standartOffset_02 = 20f;
		guiManagerGeneral.standartOffset_03 = 10f;

		// GUIManagerMobile (links is set by the scene builder).
		guiManager.guiManagerMobile = guiManagerMobile;
		guiManagerMobile.styles = stylesMobile;
		guiManagerMobile.guitextures = guiTexturesMobile;
		guiManagerMobile.countMails_min = 1;
		guiManagerMobile.countMails_max = 5;
		guiManagerMobile.maxStringLength_01 = 100;
		guiManagerMobile.countAdditionTilesLimitForBuy = 10;

		// Styles: every style exists as in the inspector; the two label styles the others are
		// derived from take rich text (<b>, <size>, <color>), the second one wrapped.
		FillMobileStyles(stylesGeneral);
		stylesGeneral.label_ul.richText = true;
		stylesGeneral.label_ul.alignment = TextAnchor.UpperLeft;
		stylesGeneral.label_wordWrap_ul.richText = true;
		stylesGeneral.label_wordWrap_ul.wordWrap = true;
		stylesGeneral.label_wordWrap_ul.alignment = TextAnchor.UpperLeft;

		FillMobileStyles(stylesMobile);
		stylesMobile.label_ul.richText = true;
		stylesMobile.label_ul.alignment = TextAnchor.UpperLeft;
		stylesMobile.label_wordWrap_ul.richText = true;
		stylesMobile.label_wordWrap_ul.wordWrap = true;
		stylesMobile.label_wordWrap_ul.alignment = TextAnchor.UpperLeft;

		// Textures: a blank placeholder for every picture. The menu icons' width places the menu
		// texts, so they get an icon's size.
		FillMobileTextures(guiTexturesGeneral);
		FillMobileTextures(guiTexturesMobile);
		guiTexturesMobile.saveProject_buttonIcon = Blank(100, 100);
		guiTexturesMobile.loadProject_buttonIcon = Blank(100, 100);
		guiTexturesMobile.turnLearntips_buttonIcon = Blank(100, 100);
		guiTexturesMobile.editCollection_buttonIcon = Blank(100, 100);
		guiTexturesMobile.help_buttonIcon = Blank(100, 100);
		guiTexturesMobile.applicationSettings_buttonIcon = Blank(100, 100);
		guiTexturesMobile.applicationQuit_buttonIcon = Blank(100, 100);
		// The Mobile windows index none of the picture sets.
		guiTexturesMobile.roomItems = new Texture2D[0];
		guiTexturesMobile.rooms = new Texture2D[0];
		guiTexturesMobile.contextMenuIcons = new Texture2D[0];
	}

	static void FillMobileStyles(MonoBehaviour _styles)
	{
		foreach (FieldInfo field in _styles.GetType().GetFields())
		{
			if (field.FieldType == typeof(GUIStyle) && field.GetValue(_styles) == null)
			{
				GUIStyle style = new GUIStyle();
				style.name = field.Name;
				field.SetValue(_styles, style);
			}
		}
	}

	static void FillMobileTextures(MonoBehaviour _textures)
	{
		foreach (FieldInfo field in _textures.GetType().GetFields())
		{
			if (field.FieldType == typeof(Texture2D))
			{
				field.SetValue(_textures, Blank(16, 16));
			}
		}
	}
}
