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
			// matches; each half of a surrogate pair lands outside the allowed ranges and becomes
			// U+FFFD.
			foreach (var ch in textIn)
			{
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
