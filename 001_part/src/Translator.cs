/// <summary>
/// Gives the interface text for the current language. The key is the Russian text itself; the code
/// holds no table for any other language, so every language gets the key back.
/// </summary>
public static class Translator
{
	public static Language language = Language.Ru;

	/// <summary>
	/// Returns the text shown for the Russian key in the current language.
	/// </summary>
	public static string GetString(string _key)
	{
		return _key;
	}
}
