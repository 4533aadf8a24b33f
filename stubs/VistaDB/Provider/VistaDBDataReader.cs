// Stand-in for VistaDB.Provider.VistaDBDataReader: holds the rows a SQLite query returned, so no
// SQLite statement stays open after the command (the import tool never closes its readers).
using System;
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;

namespace VistaDB.Provider
{
    public sealed class VistaDBDataReader : IDisposable
    {
        private readonly List<object[]> _rows = new List<object[]>();
        private int _index = -1;

        /// <summary>
        /// Unlike VistaDB's reader, which streams rows from the open command, this stub copies all
        /// rows at once, or only the first row with SingleRow.
        /// </summary>
        internal VistaDBDataReader(SqliteDataReader reader, CommandBehavior behavior)
        {
            while (reader.Read())
            {
                object[] row = new object[reader.FieldCount];
                reader.GetValues(row);
                _rows.Add(row);
                if ((behavior & CommandBehavior.SingleRow) != 0)
                {
                    break;
                }
            }
        }

        public bool Read()
        {
            if (_index < _rows.Count)
            {
                _index++;
            }
            return _index < _rows.Count;
        }

        public object this[int i] { get { return Value(i); } }

        public long GetInt64(int i) { return Convert.ToInt64(Value(i)); }

        public bool IsDBNull(int i) { return Value(i) is DBNull; }

        public void Dispose()
        {
        }

        public int GetInt32(int i) { return Convert.ToInt32(Value(i)); }

        public string GetString(int i) { return (string)Value(i); }

        public DateTime GetDateTime(int i) { return Convert.ToDateTime(Value(i)); }

        private object Value(int i)
        {
            if (_index < 0 || _index >= _rows.Count)
            {
                throw new InvalidOperationException("Keine aktuelle Zeile.");
            }
            return _rows[_index][i];
        }
    }
}
