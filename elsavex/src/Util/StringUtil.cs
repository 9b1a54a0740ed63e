/*
 * Formatting helpers: numbers with thousands separators in the current culture, and a filename
 * cleaner that swaps disallowed characters for underscores.
 */
using System;
using System.IO;

namespace elsavex.Util
{
    public static class StringUtil 
    {
		public const string DIGITS = "0123456789";

		public static string CommaSeparate(int val)
		{
			return val.ToString("n0");
		}

		public static string CommaSeparate(uint val)
		{
			return val.ToString("n0");
		}

		/// <summary>
		/// Replaces any illegal filename characters with an underscore character
		/// </summary>
		/// <param name="val">Val.</param>
		public static string ToValidFilename(this string val, params char[] extraInvalidChars)
		{
			// The caller's extra characters, then the platform's invalid filename characters,
			// become underscores; "a/b" gives "a_b" because the slash is invalid.
			foreach (char invalidChar in extraInvalidChars) 
			{
				val = val.Replace(invalidChar, '_');
			}

			foreach (char invalidChar in Path.GetInvalidFileNameChars()) 
			{
				val = val.Replace(invalidChar, '_');
			}

			return val;
		}
	}
}
