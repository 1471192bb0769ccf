using UnityEngine;

/// <summary>
/// Mobile edition style set; the eight aligned label variants of each family are derived in
/// OnEnable from the upper-left style.
/// </summary>
public class StylesMobile : MonoBehaviour {
	
	//------ Стили Label ------//

	public GUIStyle label_ul; // левый верхний
	/// <summary>
	/// Overwritten in OnEnable by an aligned copy of label_ul, so inspector values here are
	/// discarded.
	/// </summary>
	public GUIStyle label_uc; // верх центр
	public GUIStyle label_ur; // правый верх
	public GUIStyle label_ml; // середина левый
	public GUIStyle label_mc; // по-середине
	public GUIStyle label_mr; // середина правый
	public GUIStyle label_ll; // нижний левый
	public GUIStyle label_lc; // нижний центр
	public GUIStyle label_lr; // нижний правый

	public GUIStyle label_wordWrap_ul; // левый верхний
	/// <summary>
	/// Overwritten in OnEnable by an aligned copy of label_wordWrap_ul, so inspector values here
	/// are discarded.
	/// </summary>
	public GUIStyle label_wordWrap_uc; // верх центр
	public GUIStyle label_wordWrap_ur; // правый верх
	public GUIStyle label_wordWrap_ml; // середина левый
	public GUIStyle label_wordWrap_mc; // по-середине
	public GUIStyle label_wordWrap_mr; // середина правый
	public GUIStyle label_wordWrap_ll; // нижний левый
	public GUIStyle label_wordWrap_lc; // нижний центр
	public GUIStyle label_wordWrap_lr; // нижний правый

	/// <summary>
	/// Not derived in CreateStyles, so this and label_ml_40 keep their inspector values.
	/// </summary>
	public GUIStyle label_ul_48; 
	public GUIStyle label_ml_40; 
    
	//------ Стили кнопки ------//

	public GUIStyle standartButton_01;
	public GUIStyle standartButton_02;
	public GUIStyle standartButton_03;
	public GUIStyle standartButton_04;
	public GUIStyle standartButton_05;
	public GUIStyle standartButton_06;


	//------ Комбо стили ------//

	public GUIStyle combobox_01;
	public GUIStyle combobox_02;


	//------ Стили текстового поля ------//

	public GUIStyle textField_01;
	public GUIStyle textField_02;
	public GUIStyle textfieldArrow_01_left;
	public GUIStyle textfieldArrow_01_right;


	//------ Стили окна (подложки) ------//

	public GUIStyle window;
	public GUIStyle transparentBackground;


	//------ Стили стрелок прокручивания ------//

	public GUIStyle scrollArrow;


	//------ Стили компонента "Virtual Keyboard" ------//

	public GUIStyle virtualKeyboard_textField;


	//------ Стили компонента "Learn Tip" ------//

	public GUIStyle learnTip_01;
	public GUIStyle learnTip_03;
	public GUIStyle learnTip_04;
	public GUIStyle learnTip_05;
	public GUIStyle learnTip_disableButton;

	
	//------ Стили комбобокса браузера ------//

	public GUIStyle browserBackButton;
	public GUIStyle browserNextButton;
	public GUIStyle browserRefreshButton;
	public GUIStyle browserYandexButton;
	public GUIStyle browserGoButton;
	public GUIStyle browserParseButton;
	public GUIStyle browserCloseButton;


	//------ Стили кнопки выбора коллекций ------//

	public GUIStyle changeCollectionButton_horizontal;
	public GUIStyle changeCollectionButton_vertical;


	//------ Стили кнопок интервалов ------//

	public GUIStyle intervalsArrowLeft;
	public GUIStyle intervalsArrowUp;
	public GUIStyle intervalsArrowRight;
	public GUIStyle intervalsArrowDown;
	public GUIStyle intervalsCenter;
	public GUIStyle intervalsRotateLeft;
	public GUIStyle intervalsRotateRight;
	
	/// <summary>
	/// Runs each time the component is enabled; the derived styles are rebuilt from the current
	/// upper-left ones every time.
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
		
		/// Стили label

		label_uc = CloneStyle(label_ul,TextAnchor.UpperCenter);
		// Copies take the upper-left style's font, colours and padding and differ only in anchor.
		label_ur = CloneStyle(label_ul,TextAnchor.UpperRight);
		label_ml = CloneStyle(label_ul,TextAnchor.MiddleLeft);
		label_mc = CloneStyle(label_ul,TextAnchor.MiddleCenter);
		label_mr = CloneStyle(label_ul,TextAnchor.MiddleRight);
		label_ll = CloneStyle(label_ul,TextAnchor.LowerLeft);
		label_lc = CloneStyle(label_ul,TextAnchor.LowerCenter);
		label_lr = CloneStyle(label_ul,TextAnchor.LowerRight);

		// Word-wrapped variants are cloned from their own upper-left style, not from label_ul.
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
	/// Returns a new style copied from the source with only the alignment replaced.
	/// </summary>
	private GUIStyle CloneStyle(GUIStyle _source, TextAnchor _alignment)
	{
		GUIStyle newStyle = new GUIStyle(_source);
		newStyle.alignment = _alignment;
		return newStyle;
	}

}
