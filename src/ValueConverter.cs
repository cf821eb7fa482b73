/*
 * Static helpers for string lists and for turning values into culture-invariant text and back.
 * Each Parse method takes a default that it returns for null, empty or malformed input instead of
 * throwing. Each Format method produces the matching text: pairs are joined by '|' and fonts use
 * four '|' fields. The list helpers change the given list in place.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;

public sealed class ValueConverter
{
	/// <summary>
	/// Returns the index of the first entry equal to value under current-culture comparison. It
	/// returns -1 for a null list, an empty list or no match.
	/// </summary>
	public static int FindInList(string value, List<string> list, bool ignoreCase)
	{
		if (list == null)
		{
			return -1;
		}
		if (list.Count < 1)
		{
			return -1;
		}
		for (int i = 0; i < list.Count; i++)
		{
			if (string.Compare(value, list[i], ignoreCase) == 0)
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Walks backward and removes the earlier copies of each item, so the last occurrence survives:
	/// [a, b, a] becomes [b, a].
	/// </summary>
	public static void RemoveDuplicates(List<string> list, bool ignoreCase)
	{
		for (int i = list.Count - 1; i >= 0; i--)
		{
			string item = list[i];
			for (int j = i - 1; j >= 0; j--)
			{
				if (string.Compare(item, list[j], ignoreCase) == 0)
				{
					list.RemoveAt(j);
					// Removing an index below i shifts the current item down one place, and
					// decrementing i keeps i on that same item.
					i--;
				}
			}
		}
	}

	/// <summary>
	/// A count below 1 does nothing, and a count at or beyond the size clears the list. Otherwise
	/// the tail goes, e.g. with 5 items a count of 2 removes indices 3 and 4.
	/// </summary>
	public static void RemoveLast(List<string> list, int count)
	{
		if (count < 1)
		{
			return;
		}
		if (count >= list.Count)
		{
			list.Clear();
		}
		else
		{
			list.RemoveRange(list.Count - count, count);
		}
	}

	/// <summary>
	/// Keeps the first count items, e.g. with 5 items a count of 3 removes two. A count at or above
	/// the size removes nothing, and a count of 0 or less clears the list.
	/// </summary>
	public static void KeepFirst(List<string> list, int count)
	{
		RemoveLast(list, list.Count - count);
	}

	/// <summary>
	/// An entry is dropped both when the file is absent and when the existence check throws,
	/// because isMissing starts as true.
	/// </summary>
	public static void RemoveMissingFiles(List<string> list)
	{
		// Iterates backward so that RemoveAt never shifts entries not yet checked.
		for (int i = list.Count - 1; i >= 0; i--)
		{
			bool isMissing = true;
			try
			{
				isMissing = !File.Exists(list[i]);
			}
			catch
			{
			}
			if (isMissing)
			{
				list.RemoveAt(i);
			}
		}
	}

	public static string RemoveSubstrings(string strSource, IEnumerable<string> substrings, bool ignoreCase)
	{
		try
		{
			StringComparison comparisonType = (ignoreCase ? StringComparison.CurrentCultureIgnoreCase : StringComparison.CurrentCulture);
			foreach (string item in substrings)
			{
				// Empty entries are skipped because IndexOf with an empty string matches at 0
				// every time, so the loop would never end.
				if (item.Length == 0)
				{
					continue;
				}
				// Each search restarts from the beginning, so text joined by a removal is caught
				// too: removing 'ab' from 'aabb' leaves 'ab', and then nothing.
				for (int index = strSource.IndexOf(item, comparisonType); index >= 0; index = strSource.IndexOf(item, comparisonType))
				{
					strSource = strSource.Remove(index, item.Length);
				}
			}
		}
		catch
		{
		}
		// An exception, such as from a null source or a null list, returns the text as processed
		// so far.
		return strSource;
	}

	public static string ToTitleCase(string strWord)
	{
		// Uses invariant culture rules, under which words written fully in capitals are left
		// unchanged.
		return CultureInfo.InvariantCulture.TextInfo.ToTitleCase(strWord);
	}

	public static int ParseInt(string strInput, int defaultValue)
	{
		if (string.IsNullOrEmpty(strInput))
		{
			return defaultValue;
		}
		int result = defaultValue;
		// NumberStyles.Number accepts thousands separators and a decimal point with a zero
		// fraction. So '1,234' gives 1234 and '12.0' gives 12, while '12.5' falls back to the
		// default.
		if (!int.TryParse(strInput, NumberStyles.Number, NumberFormatInfo.InvariantInfo, out result))
		{
			return defaultValue;
		}
		return result;
	}

	public static long ParseLong(string strInput, long defaultValue)
	{
		if (string.IsNullOrEmpty(strInput))
		{
			return defaultValue;
		}
		long result = 0L;
		if (!long.TryParse(strInput, NumberStyles.Number, NumberFormatInfo.InvariantInfo, out result))
		{
			return defaultValue;
		}
		return result;
	}

	public static double ParseDouble(string strInput, double defaultValue)
	{
		if (string.IsNullOrEmpty(strInput))
		{
			return defaultValue;
		}

		double result = defaultValue;
		// Exponents are also accepted, so '1e3' parses to 1000.
		if (!double.TryParse(strInput, NumberStyles.Number | NumberStyles.AllowExponent, NumberFormatInfo.InvariantInfo, out result))
		{
			return defaultValue;
		}

		return result;
	}

	public static bool ParseBool(string strInput, bool defaultValue)
	{
		// Matching ignores case, so 'TRUE' counts as true; any other text, including null, gives
		// the default.
		if (strInput == "true" || 0 == string.Compare(strInput, "True", true))
		{
			return true;
		}
		
		if (strInput == "false" || 0 == string.Compare(strInput, "False", true))
		{
			return false;
		}

		return defaultValue;
	}

	public static Color ParseColor(string strInput, Color defaultValue)
	{
		if (string.IsNullOrEmpty(strInput))
		{
			return defaultValue;
		}

		int argb = 0;
		// A plain integer is read as packed ARGB, e.g. '-16777216' is opaque black, which is the
		// form FormatColor writes when bUseARGB is false. Other text goes to
		// ColorTranslator.FromHtml, such as '#FF0000' or a color name.
		if (int.TryParse(strInput, NumberStyles.Number, NumberFormatInfo.InvariantInfo, out argb))
		{
			return Color.FromArgb(argb);
		}

		try
		{
			return ColorTranslator.FromHtml(strInput);
		}
		catch
		{
		}

		return defaultValue;
	}

	public static Point ParsePoint(string strInput, Point defaultValue)
	{
		if (string.IsNullOrEmpty(strInput))
		{
			return defaultValue;
		}
		// Exactly two '|' fields are required: '10|20' gives (10, 20), while '10|20|30' or '10'
		// gives the default.
		string[] parts = strInput.Split('|');
		if (parts == null || 2 != parts.Length)
		{
			return defaultValue;
		}
		int x = defaultValue.X;
		if (!int.TryParse(parts[0], NumberStyles.Number, NumberFormatInfo.InvariantInfo, out x))
		{
			return defaultValue;
		}
		int y = defaultValue.Y;
		if (!int.TryParse(parts[1], NumberStyles.Number, NumberFormatInfo.InvariantInfo, out y))
		{
			return defaultValue;
		}
		return new Point(x, y);
	}

	public static PointF ParsePointF(string strInput, PointF defaultValue)
	{
		if (string.IsNullOrEmpty(strInput))
		{
			return defaultValue;
		}
		string[] parts = strInput.Split('|');
		if (parts == null || 2 != parts.Length)
		{
			return defaultValue;
		}
		double x = defaultValue.X;
		// NumberStyles.Float allows exponents but no thousands separators.
		if (!double.TryParse(parts[0], NumberStyles.Float, NumberFormatInfo.InvariantInfo, out x))
		{
			return defaultValue;
		}
		double y = defaultValue.Y;
		if (!double.TryParse(parts[1], NumberStyles.Float, NumberFormatInfo.InvariantInfo, out y))
		{
			return defaultValue;
		}
		return new PointF((float)x, (float)y);
	}

	public static Size ParseSize(string strInput, Size defaultValue)
	{
		if (string.IsNullOrEmpty(strInput))
		{
			return defaultValue;
		}
		string[] parts = strInput.Split('|');
		if (parts == null || 2 != parts.Length)
		{
			return defaultValue;
		}
		int width = 0;
		if (!int.TryParse(parts[0], NumberStyles.Number, NumberFormatInfo.InvariantInfo, out width))
		{
			return defaultValue;
		}
		int height = 0;
		if (!int.TryParse(parts[1], NumberStyles.Number, NumberFormatInfo.InvariantInfo, out height))
		{
			return defaultValue;
		}
		return new Size(width, height);
	}

	public static SizeF ParseSizeF(string strInput, SizeF defaultValue)
	{
		if (string.IsNullOrEmpty(strInput))
		{
			return defaultValue;
		}
		string[] parts = strInput.Split('|');
		if (parts == null || 2 != parts.Length)
		{
			return defaultValue;
		}
		float width = 0f;
		// NumberStyles.Number here allows thousands separators but no exponent, unlike
		// ParsePointF.
		if (!float.TryParse(parts[0], NumberStyles.Number, NumberFormatInfo.InvariantInfo, out width))
		{
			return defaultValue;
		}
		float height = 0f;
		if (!float.TryParse(parts[1], NumberStyles.Number, NumberFormatInfo.InvariantInfo, out height))
		{
			return defaultValue;
		}
		return new SizeF(width, height);
	}

	public static Font ParseFont(string strInput, Font defaultValue)
	{
		try
		{
			if (string.IsNullOrEmpty(strInput))
			{
				return defaultValue;
			}
			string[] parts = strInput.Split('|');
			// Expects name|size|style|unit, with style and unit as enum integers, e.g.
			// 'Arial|9.75|1|3' is 9.75-point bold. If the Font constructor throws on the values,
			// that is caught and the default is returned.
			if (parts == null || 4 != parts.Length)
			{
				return defaultValue;
			}
			string fontName = parts[0];
			string sizeText = parts[1];
			string styleText = parts[2];
			string unitText = parts[3];
			if (!double.TryParse(sizeText, NumberStyles.Number, NumberFormatInfo.InvariantInfo, out var size))
			{
				return defaultValue;
			}
			if (!int.TryParse(styleText, NumberStyles.Number, NumberFormatInfo.InvariantInfo, out var style))
			{
				return defaultValue;
			}
			if (!int.TryParse(unitText, NumberStyles.Number, NumberFormatInfo.InvariantInfo, out var unit))
			{
				return defaultValue;
			}
			return new Font(fontName, (float)size, (FontStyle)style, (GraphicsUnit)unit);
		}
		catch
		{
		}
		return defaultValue;
	}

	public static DateTime ParseDateTime(string strInput, DateTime defaultValue)
	{
		if (string.IsNullOrEmpty(strInput))
		{
			return defaultValue;
		}
		DateTime result = defaultValue;
		// First tries the round-trip 'o' format converted to UTC, then a raw tick count as
		// FormatDateTime writes it with bUseInnerLongValue.
		if (DateTime.TryParseExact(strInput, "o", DateTimeFormatInfo.InvariantInfo, DateTimeStyles.AllowLeadingWhite | DateTimeStyles.AllowTrailingWhite | DateTimeStyles.AllowInnerWhite | DateTimeStyles.AdjustToUniversal, out result))
		{
			return result;
		}
		long ticks = ParseLong(strInput, long.MinValue);
		// long.MinValue stands for a failed parse; a count outside DateTime's range gives the default
		// as well.
		if (long.MinValue != ticks && ticks >= DateTime.MinValue.Ticks && ticks <= DateTime.MaxValue.Ticks)
		{
			return new DateTime(ticks);
		}
		return defaultValue;
	}

	public static string EscapeText(string strInput)
	{
		if (string.IsNullOrEmpty(strInput))
		{
			return strInput;
		}
		// Replaces quotes with XML entities and drops carriage returns; UnescapeText restores the
		// quotes but not the dropped carriage returns.
		string text = strInput.Replace("'", "&apos;");
		text = text.Replace("\"", "&quot;");
		return text.Replace("\r", string.Empty);
	}

	public static string FormatInt(int iInput)
	{
		return iInput.ToString(NumberFormatInfo.InvariantInfo);
	}

	public static string FormatLong(long iInput)
	{
		return iInput.ToString(NumberFormatInfo.InvariantInfo);
	}

	public static string FormatDouble(double dInput)
	{
		return dInput.ToString(NumberFormatInfo.InvariantInfo);
	}

	public static string FormatBool(bool bInput)
	{
		if (!bInput)
		{
			return "false";
		}
		return "true";
	}

	public static string FormatPointF(PointF ptInput)
	{
		return ptInput.X.ToString(NumberFormatInfo.InvariantInfo) + "|" + ptInput.Y.ToString(NumberFormatInfo.InvariantInfo);
	}

	public static string FormatSize(Size ptSize)
	{
		return ptSize.Width.ToString(NumberFormatInfo.InvariantInfo) + "|" + ptSize.Height.ToString(NumberFormatInfo.InvariantInfo);
	}

	public static string FormatSizeF(SizeF ptSize)
	{
		return ptSize.Width.ToString(NumberFormatInfo.InvariantInfo) + "|" + ptSize.Height.ToString(NumberFormatInfo.InvariantInfo);
	}

	public static string FormatColor(Color cin, bool bUseARGB)
	{
		if (bUseARGB)
		{
			// Gives eight hex digits after '0x', e.g. opaque red gives '0xFFFF0000'; otherwise the
			// signed decimal ARGB value is returned.
			return "0x" + cin.A.ToString("X2") + cin.R.ToString("X2") + cin.G.ToString("X2") + cin.B.ToString("X2");
		}
		return FormatInt(cin.ToArgb());
	}

	public static string FormatFont(Font fntInput)
	{
		string text = string.Empty;
		text = text + fntInput.Name + "|";
		text = text + fntInput.Size.ToString(NumberFormatInfo.InvariantInfo) + "|";
		text = text + ((int)fntInput.Style).ToString(NumberFormatInfo.InvariantInfo) + "|";
		return text + ((int)fntInput.Unit).ToString(NumberFormatInfo.InvariantInfo);
	}

	public static string FormatDateTime(DateTime dtInput, bool bUseInnerLongValue)
	{
		if (bUseInnerLongValue)
		{
			return FormatLong(dtInput.Ticks);
		}
		return dtInput.ToString("o");
	}

	public static string UnescapeText(string strInput)
	{
		if (string.IsNullOrEmpty(strInput))
		{
			return strInput;
		}
		string text = strInput;
		text = text.Replace("&apos;", "'");
		text = text.Replace("&quot;", "\"");
		return text;
	}

	public static string FormatByteSize(double dByteValue, bool bUseIEC60027_2Format, bool bIncludeBytesInAllCases)
	{
		// A zero or negative size returns fixed text in either format.
		if (dByteValue <= 0.0)
		{
			if (bUseIEC60027_2Format)
			{
				return "zero Bytes";
			}
			return "0 B";
		}
		string bytesText = dByteValue.ToString("F2", NumberFormatInfo.InvariantInfo);
		if (!bUseIEC60027_2Format)
		{
			bytesText += "B";
		}
		else
		{
			bytesText += " Bytes";
		}
		// Thresholds are decimal while divisors are binary: 20000 gives '19.53KiB' and 1500000
		// gives '1.43MiB'. Below 10000 the raw count is returned, such as '512.00B'.
		if (dByteValue < 10000.0)
		{
			return bytesText;
		}
		string text = string.Empty;
		if (dByteValue < 1000000.0)
		{
			text = (dByteValue / 1024.0).ToString("F2", NumberFormatInfo.InvariantInfo) + "KiB";
		}
		else if (dByteValue < 1E+09)
		{
			text = (dByteValue / 1048576.0).ToString("F2", NumberFormatInfo.InvariantInfo) + "MiB";
		}
		else
		{
			text = (dByteValue / 1073741824.0).ToString("F2", NumberFormatInfo.InvariantInfo) + "GiB";
		}
		if (!bIncludeBytesInAllCases)
		{
			return text;
		}
		// With bIncludeBytesInAllCases both forms are joined, e.g. '19.53KiB   /   20000.00B'.
		return text + "   /   " + bytesText;
	}

	public static string FormatPercent(double dByteDone, double dByteTotal)
	{
		// A total under 0.0001 gives 'N/A'. Otherwise the ratio is clamped to 0..100 and rounded,
		// so 2 done of 3 gives '67%'.
		if (dByteTotal < 0.0001)
		{
			return "N/A";
		}
		double value = Math.Max(0.0, Math.Min(100.0, 100.0 * dByteDone / dByteTotal));
		return value.ToString("F0", NumberFormatInfo.InvariantInfo) + "%";
	}

	/// <summary>
	/// Declares three delegate types with one field each, plus two offsets; nothing in this class
	/// assigns, reads or invokes them.
	/// </summary>
	public sealed class CallbackHolder
	{
		private PixelSetter pixelSetter;

		private HitTester hitTester;

		private NameResolver nameResolver;

		protected int OffsetX;

		protected int OffsetY;

		public CallbackHolder()
		{
		}

		public delegate void PixelSetter(int x, int y, int value);

		public delegate bool HitTester(bool flag, ref int x, ref int y);

		public delegate bool NameResolver(int x, int y, bool flag, ref string name);
	}
}
