// Stand-in for VistaDB.Provider.VistaDBConnection: one .vdb5 file is one SQLite database file,
// opened through Mono.Data.Sqlite.
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;
using VistaDB.DDA;

namespace VistaDB.Provider
{
    public sealed class VistaDBConnection : IDisposable
    {
        private readonly SqliteConnection _connection;

        /// <summary>
        /// Liest "Data Source" aus der Verbindungszeichenfolge. Open Mode, Pooling und Password
        /// haben in SQLite keine Entsprechung und bleiben unbeachtet.
        /// </summary>
        public VistaDBConnection(string connectionString)
        {
            DbConnectionStringBuilder vistaDb = new DbConnectionStringBuilder { ConnectionString = connectionString };
            object dataSource;
            vistaDb.TryGetValue("Data Source", out dataSource);

            DbConnectionStringBuilder sqlite = new DbConnectionStringBuilder();
            sqlite["Data Source"] = MapPath(System.Convert.ToString(dataSource));
            // Like VistaDB, a file has to be made with CREATE DATABASE before it can be opened.
            sqlite["FailIfMissing"] = "True";
            _connection = new SqliteConnection(sqlite.ConnectionString);
        }

        internal SqliteConnection SqliteConnection { get { return _connection; } }

        public ConnectionState State { get { return _connection.State; } }

        /// <summary>
        /// Eine bereits offene Verbindung bleibt offen.
        /// </summary>
        public void Open()
        {
            if (_connection.State != ConnectionState.Open)
            {
                _connection.Open();
            }
        }

        public void Close()
        {
            _connection.Close();
        }

        public void Dispose()
        {
            _connection.Dispose();
        }

        public VistaDBTransaction BeginTransaction()
        {
            return new VistaDBTransaction(this, _connection.BeginTransaction());
        }

        public IVistaDBTableSchema GetTableSchema(string tableName)
        {
            TableSchema schema = new TableSchema();
            using (SqliteCommand command = new SqliteCommand("PRAGMA table_info(\"" + tableName.Replace("\"", "\"\"") + "\")", _connection))
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                int nameIndex = reader.GetOrdinal("name");
                while (reader.Read())
                {
                    schema.Add(reader.GetString(nameIndex));
                }
            }
            return schema;
        }

        /// <summary>
        /// SQLite opens files natively, past Mono's path mapping, so Windows separators are turned
        /// into the platform's own here.
        /// </summary>
        internal static string MapPath(string path)
        {
            return path == null ? null : path.Replace('\\', Path.DirectorySeparatorChar);
        }
    }
}
