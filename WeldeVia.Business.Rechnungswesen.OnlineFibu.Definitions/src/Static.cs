using System.Text;

namespace WeldeVia.Business.Rechnungswesen.OnlineFibu.Definitions
{
	internal class Static
	{
		/// <summary>
		/// Null and empty strings are returned unchanged, so null fields stay null in the XML.
		/// </summary>
		public static string ReplaceNonValidXmlCharacters(string textIn)
		{
			if (string.IsNullOrEmpty(textIn))
			{
				return textIn;
			}

			var sb = new StringBuilder();
			// Iterates UTF-16 chars, so a char can never reach 0x10000 and the last range never
			// matches; a well-formed surrogate pair is copied whole, while a lone surrogate half
			// lands outside the allowed ranges and becomes U+FFFD.
			for (var i = 0; i < textIn.Length; i++)
			{
				var ch = textIn[i];
				if (char.IsHighSurrogate(ch) && i + 1 < textIn.Length && char.IsLowSurrogate(textIn[i + 1]))
				{
					sb.Append(ch).Append(textIn[++i]);
					continue;
				}
				if (ch == '\x9' || ch == '\xA' || ch == '\xD' ||
				    ch >= '\x20' && ch <= '\xD7FF' ||
				    ch >= '\xE000' && ch <= '\xFFFD' ||
				    ch >= 0x10000 && ch <= 0x10FFFF)
				{
					sb.Append(ch);
				}
				else
				{
					sb.Append('\uFFFD');
				}
			}

			return sb.ToString();
		}
	}
}
