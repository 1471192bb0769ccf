/*
 * Holds the GUI styles for the online interface as public fields of a MonoBehaviour, which Unity
 * serializes so that they can be set on the component in the Inspector. Almost every field is only
 * a holder, and no code here reads or changes it. The exception is the two aligned label sets:
 * when the component is enabled, the upper-left label style and the upper-left word-wrap label
 * style each serve as a template, and each is cloned eight times with a different text anchor into
 * the remaining fields of its set. As a result, those sixteen derived fields always mirror their
 * template except for alignment.
 */
using UnityEngine;

public class StylesOnline : MonoBehaviour {

    //------ Стили Label ------//

    public GUIStyle label_01;
    public GUIStyle label_02;
    public GUIStyle label_03;
    public GUIStyle label_04;
    public GUIStyle label_05;
    public GUIStyle label_06;
    public GUIStyle label_07;

    public GUIStyle label_09;

    public GUIStyle label_11;
    public GUIStyle label_12;
    public GUIStyle label_13;
    public GUIStyle label_14;
    public GUIStyle label_15;
    public GUIStyle label_16;
    public GUIStyle label_17;

	/// <summary>
	/// The template for the plain label set: the next eight fields are overwritten in OnEnable, so
	/// anything assigned to them in the Inspector is replaced when the component is enabled.
	/// </summary>
	public GUIStyle label_ul; // левый верхний
	public GUIStyle label_uc; // верх центр
	public GUIStyle label_ur; // правый верх
	public GUIStyle label_ml; // середина левый
	public GUIStyle label_mc; // по-середине
	public GUIStyle label_mr; // середина правый
	public GUIStyle label_ll; // нижний левый
	public GUIStyle label_lc; // нижний центр
	public GUIStyle label_lr; // нижний правый

	/// <summary>
	/// The template for the word-wrap set, which works the same way as the plain set but is cloned
	/// separately, so its own settings, word wrapping included, carry into its eight aligned
	/// variants.
	/// </summary>
	public GUIStyle label_wordWrap_ul; // левый верхний
	public GUIStyle label_wordWrap_uc; // верх центр
	public GUIStyle label_wordWrap_ur; // правый верх
	public GUIStyle label_wordWrap_ml; // середина левый
	public GUIStyle label_wordWrap_mc; // по-середине
	public GUIStyle label_wordWrap_mr; // середина правый
	public GUIStyle label_wordWrap_ll; // нижний левый
	public GUIStyle label_wordWrap_lc; // нижний центр
	public GUIStyle label_wordWrap_lr; // нижний правый

	/// <summary>
	/// These two are not derived from the templates and keep whatever was assigned to them.
	/// </summary>
	public GUIStyle label_ul_48; 
	public GUIStyle label_ml_40; 


    //------ Стили кнопки ------//

    public GUIStyle standartBlueButton_01;
    public GUIStyle standartBlueButton_02;
    public GUIStyle standartOrangeButton_01;
    public GUIStyle standartOrangeButton_02;
    public GUIStyle standartGrayButton_01;
    public GUIStyle standartGrayButton_02;

	public GUIStyle standartButton_01;
	public GUIStyle standartButton_02;
	public GUIStyle standartButton_03;
	public GUIStyle standartButton_04;
	public GUIStyle standartButton_05;
	public GUIStyle standartButton_06;


	//------ Стили текстового поля ------//

	public GUIStyle textField;
	public GUIStyle textField_selected;
	public GUIStyle textField_02;
    public GUIStyle textFieldWallSize;
    public GUIStyle textFieldWallSize_selected;
    public GUIStyle textFieldWallSize_small;
    public GUIStyle textFieldWallSize_small_selected;
    public GUIStyle textFieldArrowLeft_01;
    public GUIStyle textFieldArrowRight_01;
    public GUIStyle textFieldArrowLeft_02;
    public GUIStyle textFieldArrowRight_02;

	public GUIStyle textField_01;
	public GUIStyle textfieldArrow_01_left;
	public GUIStyle textfieldArrow_01_right;

	
	//------ Стили окна (подложки) ------//
    public GUIStyle window_socialWindow;
	public GUIStyle window;

	//------ Стили кнопки закрытия ------//
	
    public GUIStyle closeButton;
    public GUIStyle closeButton_socialWindow;

	//------ Комбо стили ------//

	public GUIStyle comboboxItem;
	public GUIStyle comboboxHeadItem;
	public GUIStyle combobox_01;
	public GUIStyle combobox_02;
    
	//------ Стили toggle ------//

	public GUIStyle toggle_01;
	public GUIStyle toggle_01_on;
	public GUIStyle toggle_01_off;


    //------ Стили разделителя ------//

    public GUIStyle verticalSeparator;
    public GUIStyle horizontalSeparator;


    //------ Стили подложки ------//

    public GUIStyle background_01;
    public GUIStyle background_02;

    
	//------ Стили скролбара ------//

    public GUIStyle verticalScrollbar;
    public GUIStyle verticalScrollbar_thumb;
    public GUIStyle verticalScrollbar_buttonUp;
    public GUIStyle verticalScrollbar_buttonDown;

    public GUIStyle horizontalScrollbar;
    public GUIStyle horizontalScrollbar_thumb;
    public GUIStyle horizontalScrollbar_buttonRight;
    public GUIStyle horizontalScrollbar_buttonLeft;


	//------ Стили стрелок прокручивания ------//

	public GUIStyle scrollArrow;


	//------ Стили компонента "Virtual Keyboard" ------//

	public GUIStyle virtualKeyboard_textField;


    //------ Стили компонента "Tooltip" ------//

    public GUIStyle tooltip;
    public GUIStyle ticFullName;


	//------ Стили компонента "Learn Tip" ------//

	public GUIStyle learnTip;
	public GUIStyle learnTip_closeAllButton;

    //------ Стили кнопок интервалов ------//

    public GUIStyle intervalsArrowLeft;
    public GUIStyle intervalsArrowUp;
    public GUIStyle intervalsArrowRight;
    public GUIStyle intervalsArrowDown;
    public GUIStyle intervalsRotateLeft;
    public GUIStyle intervalsRotateRight;


    //------ Стили кнопок управления камерой ------//

    public GUIStyle cameraControlZoomOut;
    public GUIStyle cameraControlZoomIn;
    public GUIStyle cameraControlSideButton;
    public GUIStyle cameraControlFullscreen;


    //------ Стили кнопки поворота стены ------//

    public GUIStyle turnOrientationButton;

    
    //------ Стили кнопки комнатного режима ------//

    public GUIStyle roomModeButton;

    
    //------ Стили кнопок навигации по справке ------//

    public GUIStyle navigationButton;
    public GUIStyle navigationButtonCurrentStep;


    //------ Стили кнопок совершения покупки ------//

    public GUIStyle buyButton;


    //------ Стили кнопок социальных сетей ------//
    public GUIStyle vkontakte;
    public GUIStyle facebook;
    public GUIStyle twitter;


    //------ Стили рамки выделения ------//
    public GUIStyle selectionFrame_orangeGradient;
    public GUIStyle selectionFrame_green;


    //------ Стили кнопок увеличения/уменьшения резервации плиток ------//

    public GUIStyle reserveArrowLeftButton;
    public GUIStyle reserveArrowRightButton;
    public GUIStyle reserveValueLabel;
    public GUIStyle reserveConvertedValueLabel;


	//------ Стили контекстного меню ------//

	public GUIStyle contextMenuTitleRow;
	public GUIStyle contextMenuNormalRow;


	//------ Стили кнопки поворота плитки в контекстном меню ------//

	public GUIStyle rotateTileIconButton;

    //------ Стили кнопки рендера ------//
    public GUIStyle renderButton;

    public GUIStyle renderButton_en;

	//------ Стили различных прозрачных плашек ------//
	public GUIStyle tipTransparentBox_01;

	
	/// <summary>
	/// OnEnable runs each time the component becomes enabled, so the clones are rebuilt from the
	/// templates' current state every time. A change made to label_ul at runtime reaches label_mc
	/// only after the next disable and enable. For example, a label_ul with font size 20 yields a
	/// label_mr with font size 20 anchored MiddleRight.
	/// </summary>
	void OnEnable() {
		// Every assignment stores a new GUIStyle object, so any other reference to the previous
		// label_uc object does not see the new settings.
		label_uc = CloneStyle(label_ul,TextAnchor.UpperCenter);
		label_ur = CloneStyle(label_ul,TextAnchor.UpperRight);
		label_ml = CloneStyle(label_ul,TextAnchor.MiddleLeft);
		label_mc = CloneStyle(label_ul,TextAnchor.MiddleCenter);
		label_mr = CloneStyle(label_ul,TextAnchor.MiddleRight);
		label_ll = CloneStyle(label_ul,TextAnchor.LowerLeft);
		label_lc = CloneStyle(label_ul,TextAnchor.LowerCenter);
		label_lr = CloneStyle(label_ul,TextAnchor.LowerRight);

		// The word-wrap variants are cloned from label_wordWrap_ul and not from label_ul, so
		// settings that differ between the two templates stay apart.
		label_wordWrap_uc = CloneStyle(label_wordWrap_ul,TextAnchor.UpperCenter);
		label_wordWrap_ur = CloneStyle(label_wordWrap_ul,TextAnchor.UpperRight);
		label_wordWrap_ml = CloneStyle(label_wordWrap_ul,TextAnchor.MiddleLeft);
		label_wordWrap_mc = CloneStyle(label_wordWrap_ul,TextAnchor.MiddleCenter);
		label_wordWrap_mr = CloneStyle(label_wordWrap_ul,TextAnchor.MiddleRight);
		label_wordWrap_ll = CloneStyle(label_wordWrap_ul,TextAnchor.LowerLeft);
		label_wordWrap_lc = CloneStyle(label_wordWrap_ul,TextAnchor.LowerCenter);
		label_wordWrap_lr = CloneStyle(label_wordWrap_ul,TextAnchor.LowerRight);
	}

	/// <summary>
	/// The GUIStyle copy constructor builds a new style from the source's settings. Only the
	/// alignment is then changed, so the source's own alignment is dropped and every other property
	/// follows the source. The source itself is left unmodified.
	/// </summary>
	private GUIStyle CloneStyle(GUIStyle _source, TextAnchor _alignment)
	{
		GUIStyle newStyle = new GUIStyle(_source);
		newStyle.alignment = _alignment;
		return newStyle;
	}
}
