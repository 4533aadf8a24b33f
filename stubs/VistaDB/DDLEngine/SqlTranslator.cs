// Stand-in for the VistaDB SQL engine: turns the VistaDB SQL forms the import tool emits into
// SQLite statements (CREATE DATABASE, [database schema], IDENTITY columns, @@IDENTITY, several
// columns in one ALTER TABLE ... ADD, several statements in one command text).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace VistaDB.DDLEngine
{
    internal static class SqlTranslator
    {
        private static readonly Regex CreateDatabase = new Regex(
            @"^\s*CREATE\s+DATABASE\s+'((?:[^']|'')*)'\s*(,\s*PASSWORD\s+'(?:[^']|'')*'\s*)?;?\s*$",
            RegexOptions.IgnoreCase);

        private static readonly Regex DatabaseSchema = new Regex(@"\[database schema\]", RegexOptions.IgnoreCase);

        private static readonly Regex Identity = new Regex(@"@@IDENTITY", RegexOptions.IgnoreCase);

        // <name> <type> [NOT NULL] IDENTITY (seed, step); SQLite counts only INTEGER PRIMARY KEY columns up.
        private static readonly Regex IdentityColumn = new Regex(
            @"('[^']+'|""[^""]+""|\[[^\]]+\]|\w+)\s+\w+(\s+NOT\s+NULL)?\s+IDENTITY\s*\(\s*\d+\s*,\s*\d+\s*\)",
            RegexOptions.IgnoreCase);

        private static readonly Regex AlterTable = new Regex(
            @"^\s*ALTER\s+TABLE\s+('[^']+'|""[^""]+""|\[[^\]]+\]|\w+)\s+(ADD\s.*)$",
            RegexOptions.IgnoreCase | RegexOptions.Singleline);

        /// <summary>
        /// The file name of "CREATE DATABASE '&lt;file&gt;'[, PASSWORD '&lt;pw&gt;']", else null.
        /// </summary>
        public static string GetCreateDatabasePath(string sql)
        {
            Match match = CreateDatabase.Match(sql ?? "");
            return match.Success ? match.Groups[1].Value.Replace("''", "'") : null;
        }

        /// <summary>
        /// The command text as SQLite statements, in order.
        /// </summary>
        public static List<string> Translate(string sql)
        {
            List<string> result = new List<string>();
            foreach (string statement in Split(sql ?? "", ';'))
            {
                string text = statement.Trim();
                if (text.Length == 0)
                {
                    continue;
                }
                text = DatabaseSchema.Replace(text, "(SELECT name FROM sqlite_master WHERE type = 'table')");
                text = Identity.Replace(text, "last_insert_rowid()");
                text = TranslateIdentityColumn(text);

                Match alter = AlterTable.Match(text);
                if (alter.Success)
                {
                    // SQLite takes one column per ALTER TABLE ... ADD.
                    foreach (string add in SplitAdd(alter.Groups[2].Value))
                    {
                        result.Add("ALTER TABLE " + alter.Groups[1].Value + " ADD " + add);
                    }
                }
                else
                {
                    result.Add(text);
                }
            }
            return result;
        }

        private static string TranslateIdentityColumn(string text)
        {
            Match match = IdentityColumn.Match(text);
            if (!match.Success)
            {
                return text;
            }
            string column = match.Groups[1].Value;
            text = text.Substring(0, match.Index) + column + " INTEGER NOT NULL PRIMARY KEY AUTOINCREMENT" + text.Substring(match.Index + match.Length);

            // The column is the primary key now; a table constraint naming it again would be a second one.
            string bare = Regex.Escape(column.Trim('\'', '"', '[', ']'));
            return Regex.Replace(text, @",?\s*PRIMARY\s+KEY\s*\(\s*['""\[]?" + bare + @"['""\]]?\s*\)", "", RegexOptions.IgnoreCase);
        }

        // "ADD 'a' BigInt, 'b' Text" (and "ADD 'a' BigInt ADD 'b' Text") -> "'a' BigInt", "'b' Text"
        private static IEnumerable<string> SplitAdd(string adds)
        {
            List<string> result = new List<string>();
            foreach (string part in Split(adds, '\0').SelectMany(add => Split(add, ',')))
            {
                string column = part.Trim();
                if (column.StartsWith("ADD", StringComparison.OrdinalIgnoreCase))
                {
                    column = column.Substring(3).Trim();
                }
                if (column.StartsWith("COLUMN ", StringComparison.OrdinalIgnoreCase))
                {
                    column = column.Substring(7).Trim();
                }
                if (column.Length > 0)
                {
                    result.Add(column);
                }
            }
            return result;
        }

        /// <summary>
        /// Splits outside '...', "..." and [...]: at each ';' when separator is ';', at each ','
        /// outside (...) when separator is ',', before each separate word ADD when separator is '\0'.
        /// </summary>
        private static IEnumerable<string> Split(string text, char separator)
        {
            StringBuilder current = new StringBuilder();
            char quote = '\0';
            int depth = 0;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quote != '\0')
                {
                    if (c == quote)
                    {
                        quote = '\0';
                    }
                }
                else if (c == '\'' || c == '"')
                {
                    quote = c;
                }
                else if (c == '[')
                {
                    quote = ']';
                }
                else if (c == '(' || c == ')')
                {
                    depth += c == '(' ? 1 : -1;
                }
                else if ((separator == ';' || (separator == ',' && depth == 0)) && c == separator)
                {
                    yield return current.ToString();
                    current.Clear();
                    continue;
                }
                else if (separator == '\0' && current.Length > 0 && IsWordAt(text, i, "ADD"))
                {
                    yield return current.ToString();
                    current.Clear();
                }
                current.Append(c);
            }
            yield return current.ToString();
        }

        private static bool IsWordAt(string text, int index, string word)
        {
            return (index == 0 || char.IsWhiteSpace(text[index - 1]))
                && string.Compare(text, index, word, 0, word.Length, StringComparison.OrdinalIgnoreCase) == 0
                && index + word.Length < text.Length && char.IsWhiteSpace(text[index + word.Length]);
        }
    }
}
