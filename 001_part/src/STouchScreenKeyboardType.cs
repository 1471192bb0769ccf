/// <summary>
/// Kind of touch keyboard a field asks for; passed to GUIManagerGeneral.OpenTouchScreenKeyboard as
/// an int (the e-mail fields pass 3).
/// </summary>
public enum STouchScreenKeyboardType
{
	DEFAULT,
	NUMBER_PAD,
	URL,
	EMAIL
}
