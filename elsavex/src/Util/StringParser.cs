/*
 * Replaces {name} placeholders in text with values from a dictionary, either through the static
 * methods or through an instance that keeps one lookup.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace elsavex.Util
{
	public class StringParser
	{
		#region Static

		private const char VAR_START = '{';
		private const char VAR_STOP = '}';

		public static string ParseVars(string copy, Dictionary<string, string> lookup)
		{
			StringBuilder sb = ParseVars(new StringBuilder(copy), lookup);
			return sb.ToString();
		}

		/// <summary>
		/// Edits the given builder in place and returns that same builder.
		/// </summary>
		public static StringBuilder ParseVars(StringBuilder copy, Dictionary<string, string> lookup)
		{
			foreach (KeyValuePair<string, string> kvp in lookup)
			{
				// Keys are applied one at a time in dictionary order, so a value that contains
				// another {key} may be expanded by a later key; placeholders with no key stay as
				// they are.
				copy.Replace(VAR_START + kvp.Key + VAR_STOP, kvp.Value);
			}
			return copy;
		}

		#endregion

		#region Instance

		public Dictionary<string, string> Lookup { get; private set; }
		
		public StringParser(Dictionary<string, string> lookup)
		{
			Lookup = lookup;
		}

		public string Parse(string copy)
		{
			return ParseVars(copy, Lookup);
		}

		public StringBuilder Parse(StringBuilder copy)
		{
			return ParseVars(copy, Lookup);
		}

		#endregion
	}
}
