/*
 * Small helpers: a JSON key check, thousands separators and enum parsing by name.
 */
using System;
using System.Globalization;
using LitJson;

namespace Assets.Scripts.Util
{
	public static class FMUtil
	{
		public static bool JsonDataContainsKey(JsonData data, string key)
		{
			return data.Keys.Contains(key);
		}

		// 12345 -> "12,345"
		public static string FormatComma(this int value)
		{
			// The invariant culture always uses commas, and 0 prints as "0".
			return value.ToString("#,##0", CultureInfo.InvariantCulture);
		}

		// An enum value by its name
		public static T Parse<T>(this string value)
		{
			// An unknown name throws, and the match is case-sensitive.
			return (T)Enum.Parse(typeof(T), value);
		}
	}
}
