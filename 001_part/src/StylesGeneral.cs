using UnityEngine;

/// <summary>
/// Style set for one edition of the interface; the aligned label variants are derived at runtime
/// from the two upper-left styles.
/// </summary>
public class StylesGeneral : MonoBehaviour {
	
	//------ Стили Label ------//

    [Space(10)]

    public GUIStyle label_ul; // левый верхний
	/// <summary>
	/// Overwritten in OnEnable by a copy of label_ul, so values set in the inspector for this and
	/// the other derived label styles are not kept.
	/// </summary>
	public GUIStyle label_uc; // верх центр
	public GUIStyle label_ur; // правый верх
	public GUIStyle label_ml; // середина левый
    [Space(10)]
    public GUIStyle label_mc; // по-середине
    public GUIStyle label_mr; // середина правый
    public GUIStyle label_ll; // нижний левый
    [Space(10)]
    public GUIStyle label_lc; // нижний центр
    public GUIStyle label_lr; // нижний правый

    [Space(10)]

    public GUIStyle label_wordWrap_ul; // левый верхний
	/// <summary>
	/// Overwritten in OnEnable by a copy of label_wordWrap_ul; only the upper-left style needs
	/// configuring.
	/// </summary>
	public GUIStyle label_wordWrap_uc; // верх центр
	public GUIStyle label_wordWrap_ur; // правый верх
	public GUIStyle label_wordWrap_ml; // середина левый
    [Space(10)]
    public GUIStyle label_wordWrap_mc; // по-середине
    public GUIStyle label_wordWrap_mr; // середина правый
    public GUIStyle label_wordWrap_ll; // нижний левый
    [Space(10)]
    public GUIStyle label_wordWrap_lc; // нижний центр
    public GUIStyle label_wordWrap_lr; // нижний правый

    [Space(10)]
	
	//------ Стили кнопки ------//

    public GUIStyle standartButton_01;
	public GUIStyle standartButton_02;


	//------ Стили окна (подложки) ------//

    public GUIStyle window;


	//------ Стили стрелок прокручивания ------//

    [Space(10)]

    public GUIStyle scrollArrow;


	//------ Стили комбобокса ------//

    [Space(10)]

    public GUIStyle comboboxHeadItem;


	//------ Стили текстового поля ------//

    [Space(10)]

    public GUIStyle textField;
    public GUIStyle textField_01;


	//------ Стили кнопки ------//

    [Space(10)]

    public GUIStyle standartButton_04;

	
	/// <summary>
	/// Runs each time the component is enabled, rebuilding the derived styles from the current
	/// upper-left ones.
	/// </summary>
	void OnEnable() {
		CreateStyles();
	}
	
	/// <summary>
	/// Создает все стили
	/// </summary>
	private void CreateStyles()
	{
		//GUI на основе старых скинов создает стили
		//нужные уже заготовленные стили надо копировать и выравнивать
		
		/// Стиля label

		label_uc 				= CloneStyle(label_ul,TextAnchor.UpperCenter);
		// Each variant is an independent copy, so later changes to label_ul do not reach it until
		// the next enable.
		label_ur 				= CloneStyle(label_ul,TextAnchor.UpperRight);
		label_ml 				= CloneStyle(label_ul,TextAnchor.MiddleLeft);
		label_mc 				= CloneStyle(label_ul,TextAnchor.MiddleCenter);
		label_mr 				= CloneStyle(label_ul,TextAnchor.MiddleRight);
		label_ll 				= CloneStyle(label_ul,TextAnchor.LowerLeft);
		label_lc 				= CloneStyle(label_ul,TextAnchor.LowerCenter);
		label_lr 				= CloneStyle(label_ul,TextAnchor.LowerRight);

		// Inherits word wrapping and all other settings from label_wordWrap_ul; only the text
		// anchor differs.
		label_wordWrap_uc 		= CloneStyle(label_wordWrap_ul,TextAnchor.UpperCenter);
		label_wordWrap_ur 		= CloneStyle(label_wordWrap_ul,TextAnchor.UpperRight);
		label_wordWrap_ml 		= CloneStyle(label_wordWrap_ul,TextAnchor.MiddleLeft);
		label_wordWrap_mc 		= CloneStyle(label_wordWrap_ul,TextAnchor.MiddleCenter);
		label_wordWrap_mr 		= CloneStyle(label_wordWrap_ul,TextAnchor.MiddleRight);
		label_wordWrap_ll 		= CloneStyle(label_wordWrap_ul,TextAnchor.LowerLeft);
		label_wordWrap_lc 		= CloneStyle(label_wordWrap_ul,TextAnchor.LowerCenter);
		label_wordWrap_lr 		= CloneStyle(label_wordWrap_ul,TextAnchor.LowerRight);
	}
	
	/// <summary>
	/// Copies the source style and changes only its alignment, leaving the source untouched.
	/// </summary>
	private GUIStyle CloneStyle(GUIStyle _source, TextAnchor _alignment)
	{
		GUIStyle newStyle 		= new GUIStyle(_source);
		newStyle.alignment 		= _alignment;
		return newStyle;
	}
}
