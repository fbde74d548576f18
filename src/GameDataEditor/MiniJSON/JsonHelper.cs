/*
 * Pretty-prints a JSON string one character at a time. It starts a new line after opening brackets
 * and commas and before closing brackets, with four spaces per nesting level and a space after
 * each colon. A quoted flag, toggled at unescaped double quotes, leaves brackets, commas and
 * colons inside strings as they are.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace GameDataEditor.MiniJSON
{
	public static class JsonHelper
	{
		const string INDENT_STRING = "    ";

		public static string FormatJson (string str)
		{
			var indent = 0;
			var quoted = false;
			var sb = new StringBuilder ();
			for (var i = 0; i < str.Length; i++) {
				var ch = str [i];
				switch (ch) {
				case '{':
				case '[':
					sb.Append (ch);
					if (!quoted) {
						sb.AppendLine ();
						Enumerable.Range (0, ++indent).ForEach (item => sb.Append (INDENT_STRING));
					}
					break;
				case '}':
				case ']':
					if (!quoted) {
						sb.AppendLine ();
						Enumerable.Range (0, --indent).ForEach (item => sb.Append (INDENT_STRING));
					}
					sb.Append (ch);
					break;
				case '"':
					sb.Append (ch);
					bool escaped = false;
					var index = i;
					// Counts the backslashes right before the quote: one escapes it, two do not
					// because they escape each other, so quoted toggles only on an even count.
					while (index > 0 && str [--index] == '\\')
						escaped = !escaped;
					if (!escaped)
						quoted = !quoted;
					break;
				case ',':
					sb.Append (ch);
					if (!quoted) {
						sb.AppendLine ();
						Enumerable.Range (0, indent).ForEach (item => sb.Append (INDENT_STRING));
					}
					break;
				case ':':
					sb.Append (ch);
					if (!quoted)
						sb.Append (" ");
					break;
				default:
					sb.Append (ch);
					break;
				}
			}
			return sb.ToString ();
		}
	}

	static class Extensions
	{
		public static void ForEach<T> (this IEnumerable<T> ie, Action<T> action)
		{
			foreach (var i in ie) {
				action (i);
			}
		}
	}
}
