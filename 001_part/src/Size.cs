using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;

public class Size :MonoBehaviour
{			
	public Links links;
	
	public Transform extensionLineLeft;
	public Transform extensionLineRight;
	public Transform sizeLineArrowLeft;
	public Transform sizeLineArrowRight;
	public Transform sizeLineMiddle;
	public Transform outSizeLine;
	public Transform sizeField;
	public bool sizeLineArrowIsOut; // по умолчанию false, в их префабе уже выравнены стрелки на внутренние размеры.
	public bool isOutSize; // по умолчанию false, значит это внутренний размер. Для внешних размеров выставлять вручную здесь. Помним, что в этом случае нужно сделать стрелки внешними.
	public int movedSizePosition;
	public int showOrder;
	public bool isDoorSize;
	public bool isWindowSize;
	
	public Rect guiSizeRect;
	public string sizeText = string.Empty;
	public bool textReseted; // нужна для проверки, был ли текст сброшен, чтобы можно было так набрать новое значение
	public static bool nowEdit;
	public bool sizeEditedInCurrentFrameByMouse;
	public string textfieldvalue_size = string.Empty; // For partialy redraw fixed size
	public bool textfieldvalue_size_needReset;
	public bool isFinished;

	/// <summary>
	/// Appends one typed digit to sizeText. The first key after a reset wipes the old value, so
	/// typing replaces rather than extends; after that at most 4 digits are kept.
	/// </summary>
	public void AddString(string _s)
	{
		// разрешаем максимум 4 цифры
		if (sizeText.Length < 4 || !textReseted)
		{
			// сбрасываем текст
			if (!textReseted)
			{
				SetSizeText(string.Empty);
				textReseted = true;			
			}
			
			// A leading zero is refused for room sizes, so "0" as the first digit is dropped; door
			// and window sizes accept it.
			if (sizeText.Length > 0 || _s != "0" || GetComponent<DoorSize>() != null || GetComponent<WindowSize>() != null) // если уже есть одна цифра или мы вводим не ноль, то всё ok
				SetSizeText(sizeText + _s);
		}
	}
	
	/// <summary>
	/// Backspace handler. On empty text nothing is removed, but textReseted is still set so the
	/// next digit appends instead of wiping.
	/// </summary>
	public void RemoveLastCharacterFromRoomSize()
	{
		// удаляем последний символ
		if (sizeText.Length > 0)
		{
			SetSizeText(sizeText.Remove(sizeText.Length - 1));			
		}
	
			textReseted = true; // считаем, что при удалении размер не сбрасывается, а паркуется рядом с предыдущим значением
	}
		
	/// <summary>
	/// Picks which parts of the dimension line show. Outside EditRoomSizes, or while adding a
	/// window or door, everything is hidden.
	/// </summary>
	public void TuneVisiblitySizes()
	{
		SizeVisibility tempSizeVisibility = SizeVisibility.None;
				
		// Если мы в состоянии редактирования размеров
		if (links.general.currentState == PrinevelState.EditRoomSizes && !links.guiManager.onAddWindow && !links.guiManager.onAddDoor)
		{
			if (links.guiManager.onDrawRoom)
			{
				// While the outline is being drawn, door and window sizes show fully; plain room
				// sizes show only their outer line, and inner ones stay hidden.
				if (isDoorSize || isWindowSize)
				{				
					if (isOutSize)
						tempSizeVisibility = SizeVisibility.Full;
					else
						tempSizeVisibility = SizeVisibility.WithoutOut;							
				}
				else // если не дверные и не оконные
				{
					if (isOutSize)
						tempSizeVisibility = SizeVisibility.OnlyOut;
				}
			}
			else // если не рисуем контур
			{
				if (isOutSize)
				{
					tempSizeVisibility = SizeVisibility.Full;				
				}
				else
					tempSizeVisibility = SizeVisibility.WithoutOut;
			}
		}
		else
			tempSizeVisibility = SizeVisibility.None;
		
		SetRendererEnabled(tempSizeVisibility);
	}
	
	
	/// <summary>
	/// Every renderer is set in each branch, so no part keeps a stale state from the previous mode.
	/// All six transforms must be assigned or GetComponent throws.
	/// </summary>
	void SetRendererEnabled(SizeVisibility _value)
	{
		if (_value == SizeVisibility.None)
		{
			extensionLineLeft.GetComponent<Renderer>().enabled = false;
			extensionLineRight.GetComponent<Renderer>().enabled = false;
			sizeLineArrowLeft.GetComponent<Renderer>().enabled = false;
			sizeLineArrowRight.GetComponent<Renderer>().enabled = false;
			sizeLineMiddle.GetComponent<Renderer>().enabled = false;
			outSizeLine.GetComponent<Renderer>().enabled = false;
		}
		else if (_value == SizeVisibility.WithoutOut)
		{
			extensionLineLeft.GetComponent<Renderer>().enabled = true;
			extensionLineRight.GetComponent<Renderer>().enabled = true;
			sizeLineArrowLeft.GetComponent<Renderer>().enabled = true;
			sizeLineArrowRight.GetComponent<Renderer>().enabled = true;
			sizeLineMiddle.GetComponent<Renderer>().enabled = true;
			outSizeLine.GetComponent<Renderer>().enabled = false;
		}
		else if (_value == SizeVisibility.Full)
		{
			extensionLineLeft.GetComponent<Renderer>().enabled = true;
			extensionLineRight.GetComponent<Renderer>().enabled = true;
			sizeLineArrowLeft.GetComponent<Renderer>().enabled = true;
			sizeLineArrowRight.GetComponent<Renderer>().enabled = true;
			sizeLineMiddle.GetComponent<Renderer>().enabled = true;
			outSizeLine.GetComponent<Renderer>().enabled = true;
		}
		else if (_value == SizeVisibility.OnlyOut)
		{
			extensionLineLeft.GetComponent<Renderer>().enabled = false;
			extensionLineRight.GetComponent<Renderer>().enabled = false;
			sizeLineArrowLeft.GetComponent<Renderer>().enabled = false;
			sizeLineArrowRight.GetComponent<Renderer>().enabled = false;
			sizeLineMiddle.GetComponent<Renderer>().enabled = false;
			outSizeLine.GetComponent<Renderer>().enabled = true;
		}
	}
	
	/// <summary>
	/// Any change of sizeText flags the text field for redraw, so the field shows the new value on
	/// the next GUI pass.
	/// </summary>
	public void SetSizeText(string _value)
	{
		sizeText = _value;
		SetTexfieldvalue_size_needReset(true);
	}
		
	public void SetTexfieldvalue_size(string _value)
	{
		textfieldvalue_size = _value;
	}
	
	public void SetTexfieldvalue_size_needReset(bool _value)
	{
		textfieldvalue_size_needReset = _value;
	}
	
	public void SetNowEdit(bool _value)
	{
		nowEdit = _value;
	}
}
