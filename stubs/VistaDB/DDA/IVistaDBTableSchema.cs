// Stand-in for the VistaDB DDA schema objects: the column list of one table, read from SQLite
// (PRAGMA table_info), and the isolation level type the import tool names in a using alias.
using System;
using System.Collections.Generic;

namespace VistaDB.DDA
{
    /// <summary>
    /// Spalten einer Tabelle; der Indexer liefert null, wenn die Spalte fehlt.
    /// </summary>
    public interface IVistaDBTableSchema
    {
        IVistaDBColumnSchema this[string columnName] { get; }
    }

    public interface IVistaDBColumnSchema
    {
        string Name { get; }
    }

    /// <summary>
    /// Only named in a using alias by the import tool; SQLite transactions are serializable.
    /// </summary>
    public enum IsolationLevel
    {
        Serializable
    }

    internal sealed class TableSchema : IVistaDBTableSchema
    {
        private readonly Dictionary<string, IVistaDBColumnSchema> _columns =
            new Dictionary<string, IVistaDBColumnSchema>(StringComparer.OrdinalIgnoreCase);

        internal void Add(string name)
        {
            _columns[name] = new ColumnSchema(name);
        }

        public IVistaDBColumnSchema this[string columnName]
        {
            get
            {
                IVistaDBColumnSchema column;
                return columnName != null && _columns.TryGetValue(columnName, out column) ? column : null;
            }
        }

        private sealed class ColumnSchema : IVistaDBColumnSchema
        {
            public ColumnSchema(string name) { Name = name; }
            public string Name { get; }
        }
    }
}
