using System;
using UnityEngine;

/// <summary>
/// Units of length, area, money and the measurement system. The active system is the static
/// General.measurementSystem. The data is always metric; callers pass the imperial target, and the
/// conversions only convert while an imperial system is active (in Metric the value comes back
/// unchanged), so one call serves both systems.
/// </summary>
public static class UnitsManager
{
	private static float mmInInch = 25.4f;
	private static float mmInFoot = 304.8f;
	private static float sqftInSqm = 10.7639104f;

	// Russian names of the measurement systems, as stored in settings.txt.
	private static string[] measurementSystemNames_ru = new string[] { "Метрическая", "Имперская (дроби)", "Имперская (десятичные)" };
	private static string[] measurementSystemNames_en = new string[] { "Metric", "Imperial (fractions)", "Imperial (decimals)" };

	// Money names by MoneyUnits order: Rub, Euro, Usd, Tng, Uah, Som.
	private static string[] moneyNames_ru = new string[] { "руб.", "евро", "долл.", "тенге", "грн.", "сом" };
	private static string[] moneyNames_en = new string[] { "rub.", "EUR", "USD", "KZT", "UAH", "KGS" };

	private static bool IsImperial()
	{
		return General.measurementSystem != MeasurementSystem.Metric;
	}

	//==================== Lengths and areas ====================

	public static float GetLength_from_mm(float _value, Units _targetUnits)
	{
		if (!IsImperial()) return _value;
		return ConvertLengthFromMM(_value, _targetUnits);
	}

	public static float GetLength_from_cm(float _value, Units _targetUnits)
	{
		if (!IsImperial()) return _value;
		return ConvertLengthFromMM(_value * 10f, _targetUnits);
	}

	public static float GetLength_from_inch(float _value, Units _targetUnits)
	{
		if (!IsImperial()) return _value;
		return ConvertLengthFromMM(_value * mmInInch, _targetUnits);
	}

	private static float ConvertLengthFromMM(float _valueMM, Units _targetUnits)
	{
		switch (_targetUnits)
		{
			case Units.mm: return _valueMM;
			case Units.cm: return _valueMM / 10f;
			case Units.m: return _valueMM / 1000f;
			case Units.inch: return _valueMM / mmInInch;
			case Units.ft: return _valueMM / mmInFoot;
			default: return _valueMM;
		}
	}

	public static float GetSquare_from_sqm(float _value, Units _targetUnits)
	{
		if (!IsImperial()) return _value;
		if (_targetUnits == Units.sqft) return _value * sqftInSqm;
		return _value;
	}

	//==================== Labels ====================

	/// <summary>
	/// The label of the unit the active system shows: the metric one in Metric, the imperial one
	/// otherwise.
	/// </summary>
	public static string ChangeUnitsBetween(Units _metricUnits, Units _imperialUnits)
	{
		return GetUnitStringByEnum(IsImperial() ? _imperialUnits : _metricUnits);
	}

	/// <summary>
	/// The text of a unit. Tiles store their sale unit as this text (ticUnits), so the same call
	/// gives the value to compare with.
	/// </summary>
	public static string GetUnitStringByEnum(Units _units)
	{
		switch (_units)
		{
			case Units.mm: return Translator.GetString("мм");
			case Units.cm: return Translator.GetString("см");
			case Units.m: return Translator.GetString("м");
			case Units.sqm: return Translator.GetString("м2");
			case Units.box: return Translator.GetString("уп");
			case Units.kg: return Translator.GetString("кг");
			case Units.l: return Translator.GetString("л");
			case Units.inch: return Translator.GetString("дюйм");
			case Units.ft: return Translator.GetString("фут");
			case Units.sqft: return Translator.GetString("фут2");
			case Units.lb: return Translator.GetString("фунт");
			case Units.gal: return Translator.GetString("галлон");
			case Units.pcs: return Translator.GetString("шт");
			default: return string.Empty;
		}
	}

	/// <summary>
	/// The label of the tile's sale unit (m2, box or piece); the budget keeps prices and areas in m2.
	/// </summary>
	public static string GetUnitsSquareForTile(TileInCollection _tic)
	{
		if (_tic == null) return string.Empty;
		if (string.Equals(_tic.ticUnits, GetUnitStringByEnum(Units.sqm))) return GetUnitStringByEnum(Units.sqm);
		if (string.Equals(_tic.ticUnits, GetUnitStringByEnum(Units.box))) return GetUnitStringByEnum(Units.box);
		if (string.Equals(_tic.ticUnits, GetUnitStringByEnum(Units.pcs))) return GetUnitStringByEnum(Units.pcs);
		return _tic.ticUnits;
	}

	/// <summary>
	/// Formats a number with _minDecimals to _maxDecimals decimals (12.5 with 0..2 gives "12.5").
	/// With a fraction denominator, in the imperial fractional system, the number is shown as a
	/// whole part and a reduced fraction of that denominator: 12.5 with 32 gives "12 1/2".
	/// </summary>
	public static string GetStringFromFloat(float _value, int _minDecimals, int _maxDecimals, int _fractionDenominator = 0)
	{
		if (_fractionDenominator > 0 && General.measurementSystem == MeasurementSystem.ImperialFractal)
		{
			return GetFractionString(_value, _fractionDenominator);
		}

		if (_maxDecimals < _minDecimals) _maxDecimals = _minDecimals;
		float rounded = (float)Math.Round((double)_value, _maxDecimals, MidpointRounding.AwayFromZero);
		string format = "0";
		if (_maxDecimals > 0)
		{
			format += "." + new string('0', _minDecimals) + new string('#', _maxDecimals - _minDecimals);
		}
		return rounded.ToString(format);
	}

	private static string GetFractionString(float _value, int _denominator)
	{
		bool negative = _value < 0;
		int totalParts = Mathf.RoundToInt(Mathf.Abs(_value) * _denominator);
		int whole = totalParts / _denominator;
		int numerator = totalParts % _denominator;
		int denominator = _denominator;
		int divisor = GreatestCommonDivisor(numerator, denominator);
		if (divisor > 1)
		{
			numerator /= divisor;
			denominator /= divisor;
		}

		string result;
		if (numerator == 0) result = whole.ToString();
		else if (whole == 0) result = numerator + "/" + denominator;
		else result = whole + " " + numerator + "/" + denominator;

		if (negative && totalParts != 0) result = "-" + result;
		return result;
	}

	private static int GreatestCommonDivisor(int _a, int _b)
	{
		while (_b != 0)
		{
			int t = _a % _b;
			_a = _b;
			_b = t;
		}
		return _a;
	}

	//==================== Money ====================

	public static string GetUnitsMoneyStringByEnum(MoneyUnits _moneyUnits, Language _language)
	{
		string[] names = _language == Language.En ? moneyNames_en : moneyNames_ru;
		int index = (int)_moneyUnits;
		if (index < 0 || index >= names.Length) return string.Empty;
		return names[index];
	}

	/// <summary>
	/// Reverses GetUnitsMoneyStringByEnum for that language; surrounding spaces and case are
	/// ignored. An unknown text gives roubles.
	/// </summary>
	public static MoneyUnits GetUnitsMoneyEnumByString(string _value, Language _language)
	{
		string[] names = _language == Language.En ? moneyNames_en : moneyNames_ru;
		string value = (_value ?? string.Empty).Trim();
		for (int i = 0; i < names.Length; i++)
		{
			if (string.Equals(names[i], value, StringComparison.OrdinalIgnoreCase)) return (MoneyUnits)i;
		}
		return MoneyUnits.Rub;
	}

	//==================== Measurement system ====================

	/// <summary>
	/// The name of the system in that language; the Russian one is what settings.txt stores.
	/// </summary>
	public static string GetMeasurementSystemStringByEnum(MeasurementSystem _measurementSystem, Language _language)
	{
		string[] names = _language == Language.En ? measurementSystemNames_en : measurementSystemNames_ru;
		int index = (int)_measurementSystem;
		if (index < 0 || index >= names.Length) return string.Empty;
		return names[index];
	}

	/// <summary>
	/// The name shown to the user, in the interface language.
	/// </summary>
	public static string GetMeasurementSystemStringByEnum_02(MeasurementSystem _measurementSystem)
	{
		return Translator.GetString(GetMeasurementSystemStringByEnum(_measurementSystem, Language.Ru));
	}

	/// <summary>
	/// Reverses GetMeasurementSystemStringByEnum. An empty or unknown text leaves the active system.
	/// </summary>
	public static MeasurementSystem GetMeasurementSystemEnumByString(string _value, Language _language)
	{
		string[] names = _language == Language.En ? measurementSystemNames_en : measurementSystemNames_ru;
		string value = (_value ?? string.Empty).Trim();
		for (int i = 0; i < names.Length; i++)
		{
			if (string.Equals(names[i], value, StringComparison.OrdinalIgnoreCase)) return (MeasurementSystem)i;
		}
		return General.measurementSystem;
	}
}
