using System;
using System.Text;

/// <summary>Small conversions on arrays, numbers and strings.</summary>
public static class Extensions
{
	/// <summary>Sets every element to value and returns the array.</summary>
	public static int[] Populate(this int[] array, int value)
	{
		for (int i = 0; i < array.Length; i++) {
			array[i] = value;
		}
		return array;
	}

	/// <summary>The number in full-width digits (１６), as the 台 counts are shown.</summary>
	public static string toFullWidthString(this int value)
	{
		StringBuilder sb = new StringBuilder();
		foreach (char c in value.ToString()) {
			sb.Append(c == '-' ? '－' : (char)(c - '0' + '０'));
		}
		return sb.ToString();
	}

	/// <summary>A score change: signed, with thousands separators ("+1,200", "-600", "0").</summary>
	public static string ChangeString(this long value)
	{
		return value.ToString("+#,0;-#,0;0");
	}

	public static string ChangeString(this int value)
	{
		return ((long)value).ChangeString();
	}

	/// <summary>A coin change: signed, in the game's money units ("+1.50K", "-600", "0").</summary>
	public static string MjStringChange(this long value)
	{
		return (value > 0 ? "+" : value < 0 ? "-" : string.Empty) + ACValue.instance.SetString(Math.Abs((double)value));
	}

	public static T ParseEnum<T>(this string value)
	{
		return (T)Enum.Parse(typeof(T), value);
	}
}
