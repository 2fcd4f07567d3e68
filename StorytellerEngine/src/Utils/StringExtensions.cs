/*
 * Uppercases a string's first character; null or empty strings come back as given.
 */
using System;

namespace StorytellerEngine.Utils
{
	public static class StringExtensions
	{
		public static string Capitalize(this string s) {
			if (string.IsNullOrEmpty(s)) {
				return s;
			}
			return char.ToUpper(s[0]) + s[1..];
		}
	}
}
