using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Shared helpers: files, XML, AES strings, float comparisons and parsing, and texture operations.
/// </summary>
public static class Tools
{
	// The decimal separator of the running culture. Callers replace "." and "," with it before
	// Convert.ToSingle, which parses with the same culture.
	public static string floatSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;

	// Tolerances of the comparison families: _00 is almost exact, _01 is a millimetre in metres.
	private static float epsilon_00 = 0.00001f;
	private static float epsilon_01 = 0.001f;

	//==================== Files ====================

	public static bool FileExists(string _uri)
	{
		if (string.IsNullOrEmpty(_uri)) return false;
		return File.Exists(_uri);
	}

	public static void CreateDirectory(string _uri)
	{
		if (string.IsNullOrEmpty(_uri)) return;
		Directory.CreateDirectory(_uri);
	}

	/// <summary>
	/// Deletes the file when it exists; an absent file is not an error.
	/// </summary>
	public static void DeleteFile(string _uri)
	{
		if (FileExists(_uri)) File.Delete(_uri);
	}

	public static void CopyFile(string _sourceUri, string _targetUri, bool _overwrite)
	{
		CreateParentDirectory(_targetUri);
		File.Copy(_sourceUri, _targetUri, _overwrite);
	}

	public static string ReadAllText(string _uri)
	{
		return File.ReadAllText(_uri, Encoding.UTF8);
	}

	public static void WriteAllText(string _uri, string _text)
	{
		CreateParentDirectory(_uri);
		File.WriteAllText(_uri, _text, new UTF8Encoding(false));
	}

	public static void WriteAllBytes(string _uri, byte[] _bytes)
	{
		CreateParentDirectory(_uri);
		File.WriteAllBytes(_uri, _bytes);
	}

	private static void CreateParentDirectory(string _uri)
	{
		string directory = Path.GetDirectoryName(_uri);
		if (!string.IsNullOrEmpty(directory)) Directory.CreateDirectory(directory);
	}

	/// <summary>
	/// Files matching the pattern; an absent folder gives an empty array.
	/// </summary>
	public static string[] GetFilesFromDirectory(string _directoryUri, string _searchPattern, SearchOption _searchOption)
	{
		if (string.IsNullOrEmpty(_directoryUri) || !Directory.Exists(_directoryUri)) return new string[0];
		string[] files = Directory.GetFiles(_directoryUri, _searchPattern, _searchOption);
		Array.Sort(files, StringComparer.Ordinal);
		return files;
	}

	/// <summary>
	/// Files matching the pattern down to _depth folder levels: 1 is the folder itself, 2 adds its
	/// subfolders and so on; 0 or less searches every level.
	/// </summary>
	public static string[] GetFilesFromDirectory(string _directoryUri, string _searchPattern, int _depth)
	{
		if (_depth <= 0) return GetFilesFromDirectory(_directoryUri, _searchPattern, SearchOption.AllDirectories);

		List<string> files = new List<string>();
		if (string.IsNullOrEmpty(_directoryUri) || !Directory.Exists(_directoryUri)) return files.ToArray();

		files.AddRange(GetFilesFromDirectory(_directoryUri, _searchPattern, SearchOption.TopDirectoryOnly));
		if (_depth > 1)
		{
			string[] directories = Directory.GetDirectories(_directoryUri);
			Array.Sort(directories, StringComparer.Ordinal);
			foreach (string directory in directories)
			{
				files.AddRange(GetFilesFromDirectory(directory, _searchPattern, _depth - 1));
			}
		}
		return files.ToArray();
	}

	//==================== XML ====================

	/// <summary>
	/// Reads an object written by SaveXml. A missing, unreadable or malformed file gives null.
	/// </summary>
	public static object LoadXml(Type _type, string _uri)
	{
		if (!FileExists(_uri)) return null;
		try
		{
			XmlSerializer serializer = new XmlSerializer(_type);
			using (StreamReader reader = new StreamReader(_uri, Encoding.UTF8))
			{
				return serializer.Deserialize(reader);
			}
		}
		catch (Exception e)
		{
			Debug.Log("LoadXml: " + _uri + ": " + e.Message);
			return null;
		}
	}

	public static void SaveXml(object _object, string _uri)
	{
		CreateParentDirectory(_uri);
		XmlSerializer serializer = new XmlSerializer(_object.GetType());
		XmlWriterSettings settings = new XmlWriterSettings();
		settings.Encoding = new UTF8Encoding(false);
		settings.Indent = true;
		settings.IndentChars = "  ";
		using (XmlWriter writer = XmlWriter.Create(_uri, settings))
		{
			serializer.Serialize(writer, _object);
		}
	}

	/// <summary>
	/// Inner text of the first descendant element with that name, or an empty string.
	/// </summary>
	public static string GetElementTextFromXMLElement(XmlElement _xmlElement, string _elementName)
	{
		if (_xmlElement == null) return string.Empty;
		XmlNodeList nodes = _xmlElement.GetElementsByTagName(_elementName);
		if (nodes.Count == 0) return string.Empty;
		return nodes[0].InnerText;
	}

	/// <summary>
	/// Lenient: surrounding spaces are ignored, a decimal value is rounded, anything else gives 0.
	/// </summary>
	public static int ConverStringToInt(string _value)
	{
		if (string.IsNullOrEmpty(_value)) return 0;
		int result;
		if (int.TryParse(_value.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out result)) return result;
		float resultFloat = TrimStringToFloat_float(_value);
		return Mathf.RoundToInt(resultFloat);
	}

	//==================== AES ====================

	/// <summary>
	/// AES-256-CBC. The key is the SHA-256 of the key string; a random IV is written before the
	/// cipher text, and the whole is returned as Base64.
	/// </summary>
	public static string GetEncryptedString_AES(string _text, string _key)
	{
		if (_text == null) _text = string.Empty;
		using (Aes aes = Aes.Create())
		{
			aes.Key = GetKeyBytes_AES(_key);
			aes.GenerateIV();
			aes.Mode = CipherMode.CBC;
			aes.Padding = PaddingMode.PKCS7;
			using (ICryptoTransform encryptor = aes.CreateEncryptor())
			{
				byte[] plain = Encoding.UTF8.GetBytes(_text);
				byte[] cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
				byte[] result = new byte[aes.IV.Length + cipher.Length];
				Buffer.BlockCopy(aes.IV, 0, result, 0, aes.IV.Length);
				Buffer.BlockCopy(cipher, 0, result, aes.IV.Length, cipher.Length);
				return Convert.ToBase64String(result);
			}
		}
	}

	/// <summary>
	/// Reverses GetEncryptedString_AES. Any failure (not Base64, wrong key, broken padding) gives
	/// an empty string.
	/// </summary>
	public static string GetDecryptedString_AES(string _text, string _key)
	{
		try
		{
			if (string.IsNullOrEmpty(_text)) return string.Empty;
			byte[] data = Convert.FromBase64String(_text.Trim());
			if (data.Length < 32 || data.Length % 16 != 0) return string.Empty;
			using (Aes aes = Aes.Create())
			{
				byte[] iv = new byte[16];
				Buffer.BlockCopy(data, 0, iv, 0, 16);
				aes.Key = GetKeyBytes_AES(_key);
				aes.IV = iv;
				aes.Mode = CipherMode.CBC;
				aes.Padding = PaddingMode.PKCS7;
				using (ICryptoTransform decryptor = aes.CreateDecryptor())
				{
					byte[] plain = decryptor.TransformFinalBlock(data, 16, data.Length - 16);
					return new UTF8Encoding(false, true).GetString(plain);
				}
			}
		}
		catch
		{
			return string.Empty;
		}
	}

	private static byte[] GetKeyBytes_AES(string _key)
	{
		using (SHA256 sha = SHA256.Create())
		{
			return sha.ComputeHash(Encoding.UTF8.GetBytes(_key ?? string.Empty));
		}
	}

	//==================== Numbers ====================

	public static bool Apr(float _a, float _b, float _tolerance)
	{
		return Mathf.Abs(_a - _b) <= _tolerance;
	}

	public static bool Apr_00(float _a, float _b)
	{
		return Mathf.Abs(_a - _b) <= epsilon_00;
	}

	public static bool Apr_01(float _a, float _b)
	{
		return Mathf.Abs(_a - _b) <= epsilon_01;
	}

	public static bool More_01(float _a, float _b)
	{
		return _a > _b + epsilon_01;
	}

	public static bool MoreEqual_01(float _a, float _b)
	{
		return _a >= _b - epsilon_01;
	}

	public static bool Less_01(float _a, float _b)
	{
		return _a < _b - epsilon_01;
	}

	public static bool LessEqual_01(float _a, float _b)
	{
		return _a <= _b + epsilon_01;
	}

	/// <summary>
	/// Rounds up to _digits decimals, ignoring float noise: 1.801 gives 1.81, while 1.80000007
	/// (0.3 * 0.6 * 10 in float) stays 1.8.
	/// </summary>
	public static float CeilFloat(float _value, int _digits)
	{
		double multiplier = Math.Pow(10, _digits);
		double scaled = (double)_value * multiplier;
		double rounded = Math.Round(scaled);
		if (Math.Abs(scaled - rounded) < 0.001) return (float)(rounded / multiplier);
		return (float)(Math.Ceiling(scaled) / multiplier);
	}

	/// <summary>
	/// Cleans typed text into a number and writes it back with the format, e.g. "12,345 мм" with
	/// "f2" gives "12.35" (in the running culture). Text without a number gives 0 formatted.
	/// </summary>
	public static string TrimStringToFloat(string _value, string formatNumber)
	{
		return TrimStringToFloat_float(_value).ToString(formatNumber);
	}

	/// <summary>
	/// Lenient parse of typed text: either '.' or ',' is the decimal mark, other characters are
	/// dropped, and a fraction such as "12 1/2" (the imperial fractional form) is read as 12.5.
	/// Text without a number gives 0.
	/// </summary>
	public static float TrimStringToFloat_float(string _value)
	{
		if (string.IsNullOrEmpty(_value)) return 0f;
		string text = _value.Trim();

		int slashIndex = text.IndexOf('/');
		if (slashIndex > 0)
		{
			string left = text.Substring(0, slashIndex).Trim();
			string right = text.Substring(slashIndex + 1).Trim();
			int spaceIndex = left.LastIndexOf(' ');
			string wholeText = spaceIndex > 0 ? left.Substring(0, spaceIndex) : string.Empty;
			string numeratorText = spaceIndex > 0 ? left.Substring(spaceIndex + 1) : left;
			float numerator = ParseNumber(numeratorText);
			float denominator = ParseNumber(right);
			float whole = ParseNumber(wholeText);
			if (denominator != 0f)
			{
				float fraction = Mathf.Abs(numerator / denominator);
				bool negative = wholeText.Trim().StartsWith("-") || (wholeText == string.Empty && numeratorText.Trim().StartsWith("-"));
				float result = Mathf.Abs(whole) + fraction;
				return negative ? -result : result;
			}
		}

		return ParseNumber(text);
	}

	private static float ParseNumber(string _text)
	{
		if (string.IsNullOrEmpty(_text)) return 0f;
		StringBuilder builder = new StringBuilder();
		bool separatorFound = false;
		bool digitFound = false;
		foreach (char c in _text)
		{
			if (char.IsDigit(c))
			{
				builder.Append(c);
				digitFound = true;
			}
			else if ((c == '.' || c == ',') && !separatorFound)
			{
				builder.Append('.');
				separatorFound = true;
			}
			else if (c == '-' && !digitFound && builder.Length == 0)
			{
				builder.Append(c);
			}
			else if (digitFound && !char.IsWhiteSpace(c) && c != '.' && c != ',')
			{
				// The number ends at the first other character after its digits.
				break;
			}
		}
		if (!digitFound) return 0f;
		float result;
		if (float.TryParse(builder.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out result)) return result;
		return 0f;
	}

	//==================== Rects ====================

	public static Rect GetLastRect(List<Rect> _rects)
	{
		if (_rects == null || _rects.Count == 0) return new Rect();
		return _rects[_rects.Count - 1];
	}

	//==================== Textures ====================

	/// <summary>
	/// A portrait copy: a wider-than-tall texture is turned 90 degrees clockwise, any other is
	/// copied as it is.
	/// </summary>
	public static Texture2D GetVerticalTexture(Texture2D _texture)
	{
		if (_texture == null) return null;
		if (_texture.width > _texture.height) return RotateTexture(_texture, true);
		return CopyTexture(_texture);
	}

	/// <summary>
	/// A landscape copy: a texture that is not wider than tall is turned 90 degrees
	/// counter-clockwise (the reverse of GetVerticalTexture), a wider one is copied as it is.
	/// </summary>
	public static Texture2D GetHorizontalTexture(Texture2D _texture)
	{
		if (_texture == null) return null;
		if (_texture.width <= _texture.height) return RotateTexture(_texture, false);
		return CopyTexture(_texture);
	}

	private static Texture2D CopyTexture(Texture2D _texture)
	{
		Texture2D result = new Texture2D(_texture.width, _texture.height, TextureFormat.ARGB32, false);
		result.SetPixels(_texture.GetPixels());
		result.Apply();
		return result;
	}

	/// <summary>
	/// Pixel rows run from the bottom (Unity order). Clockwise: the left column becomes the top row.
	/// </summary>
	private static Texture2D RotateTexture(Texture2D _texture, bool _clockwise)
	{
		int w = _texture.width;
		int h = _texture.height;
		Color[] source = _texture.GetPixels();
		Color[] target = new Color[w * h];
		// The result is h wide and w high.
		for (int y = 0; y < h; y++)
		{
			for (int x = 0; x < w; x++)
			{
				int nx, ny;
				if (_clockwise)
				{
					nx = y;
					ny = w - 1 - x;
				}
				else
				{
					nx = h - 1 - y;
					ny = x;
				}
				target[ny * h + nx] = source[y * w + x];
			}
		}
		Texture2D result = new Texture2D(h, w, TextureFormat.ARGB32, false);
		result.SetPixels(target);
		result.Apply();
		return result;
	}

	/// <summary>
	/// Cuts a panno image into _countX by _countY equal pieces. Index = row * _countX + column,
	/// rows counted from the top of the image and columns from the left.
	/// </summary>
	public static Texture2D[] SplitPannoTexture(Texture2D _texture, int _countX, int _countY)
	{
		if (_texture == null || _countX <= 0 || _countY <= 0) return new Texture2D[0];
		Texture2D[] result = new Texture2D[_countX * _countY];
		int w = _texture.width;
		int h = _texture.height;
		Color[] source = _texture.GetPixels();
		for (int row = 0; row < _countY; row++)
		{
			// Pixel rows run from the bottom, so the top row of pieces holds the highest y.
			int yMin = (h * (_countY - 1 - row)) / _countY;
			int yMax = (h * (_countY - row)) / _countY;
			for (int column = 0; column < _countX; column++)
			{
				int xMin = (w * column) / _countX;
				int xMax = (w * (column + 1)) / _countX;
				result[row * _countX + column] = CopyBlock(source, w, xMin, yMin, Mathf.Max(1, xMax - xMin), Mathf.Max(1, yMax - yMin), h);
			}
		}
		return result;
	}

	private static Texture2D CopyBlock(Color[] _source, int _sourceWidth, int _x, int _y, int _width, int _height, int _sourceHeight)
	{
		Color[] block = new Color[_width * _height];
		for (int y = 0; y < _height; y++)
		{
			int sy = Mathf.Clamp(_y + y, 0, _sourceHeight - 1);
			for (int x = 0; x < _width; x++)
			{
				int sx = Mathf.Clamp(_x + x, 0, _sourceWidth - 1);
				block[y * _width + x] = _source[sy * _sourceWidth + sx];
			}
		}
		Texture2D result = new Texture2D(_width, _height, TextureFormat.ARGB32, false);
		result.SetPixels(block);
		result.Apply();
		return result;
	}

	/// <summary>
	/// Crops to a rectangle given by two corners in 0..1 texture units, (x1, y1, x2, y2); the
	/// order of the two corners does not matter.
	/// </summary>
	public static Texture2D CropImage(Texture2D _texture, Vector4 _limits)
	{
		if (_texture == null) return null;
		int w = _texture.width;
		int h = _texture.height;
		float xMin = Mathf.Clamp01(Mathf.Min(_limits.x, _limits.z));
		float xMax = Mathf.Clamp01(Mathf.Max(_limits.x, _limits.z));
		float yMin = Mathf.Clamp01(Mathf.Min(_limits.y, _limits.w));
		float yMax = Mathf.Clamp01(Mathf.Max(_limits.y, _limits.w));
		int x0 = Mathf.Clamp(Mathf.RoundToInt(xMin * w), 0, w - 1);
		int y0 = Mathf.Clamp(Mathf.RoundToInt(yMin * h), 0, h - 1);
		int x1 = Mathf.Clamp(Mathf.RoundToInt(xMax * w), x0 + 1, w);
		int y1 = Mathf.Clamp(Mathf.RoundToInt(yMax * h), y0 + 1, h);
		return CopyBlock(_texture.GetPixels(), w, x0, y0, x1 - x0, y1 - y0, h);
	}

	/// <summary>
	/// Cuts away the uniform margin around a picture: rows and columns whose every pixel matches
	/// the corner colour. When there is nothing to cut the texture itself is returned; otherwise a
	/// new texture, and with _destroySource the old one is destroyed.
	/// </summary>
	public static Texture2D TrimTexture(Texture2D _texture, bool _destroySource)
	{
		if (_texture == null) return null;
		int w = _texture.width;
		int h = _texture.height;
		Color[] pixels = _texture.GetPixels();
		Color background = pixels[(h - 1) * w];

		int xMin = w, xMax = -1, yMin = h, yMax = -1;
		for (int y = 0; y < h; y++)
		{
			for (int x = 0; x < w; x++)
			{
				if (!IsSameColor(pixels[y * w + x], background))
				{
					if (x < xMin) xMin = x;
					if (x > xMax) xMax = x;
					if (y < yMin) yMin = y;
					if (y > yMax) yMax = y;
				}
			}
		}

		// Nothing but background, or no margin at all.
		if (xMax < 0) return _texture;
		if (xMin == 0 && yMin == 0 && xMax == w - 1 && yMax == h - 1) return _texture;

		Texture2D result = CopyBlock(pixels, w, xMin, yMin, xMax - xMin + 1, yMax - yMin + 1, h);
		if (_destroySource) UnityEngine.Object.Destroy(_texture);
		return result;
	}

	private static bool IsSameColor(Color _a, Color _b)
	{
		float tolerance = 0.02f;
		return Mathf.Abs(_a.r - _b.r) <= tolerance && Mathf.Abs(_a.g - _b.g) <= tolerance && Mathf.Abs(_a.b - _b.b) <= tolerance && Mathf.Abs(_a.a - _b.a) <= tolerance;
	}
}
