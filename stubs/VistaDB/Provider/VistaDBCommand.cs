// Stand-in for VistaDB.Provider.VistaDBCommand: translates the VistaDB SQL text (VistaDB.DDLEngine)
// and runs it as SQLite statements with the command's parameters.
using System;
using System.Collections.Generic;
using System.Data;
using Mono.Data.Sqlite;
using VistaDB.DDLEngine;

namespace VistaDB.Provider
{
    public sealed class VistaDBCommand : IDisposable
    {
        public VistaDBCommand()
        {
        }

        public VistaDBCommand(string commandText)
        {
            CommandText = commandText;
        }

        public VistaDBCommand(string commandText, VistaDBConnection connection)
        {
            CommandText = commandText;
            Connection = connection;
        }

        public string CommandText { get; set; }

        public VistaDBConnection Connection { get; set; }

        public VistaDBTransaction Transaction { get; set; }

        public VistaDBParameterCollection Parameters { get; } = new VistaDBParameterCollection();

        public void Dispose()
        {
        }

        public int ExecuteNonQuery()
        {
            int result = 0;
            Execute(command => result = command.ExecuteNonQuery());
            return result;
        }

        public object ExecuteScalar()
        {
            object result = null;
            Execute(command => result = command.ExecuteScalar());
            return result;
        }

        public VistaDBDataReader ExecuteReader()
        {
            return ExecuteReader(CommandBehavior.Default);
        }

        public VistaDBDataReader ExecuteReader(CommandBehavior behavior)
        {
            VistaDBDataReader result = null;
            Execute(command =>
            {
                using (SqliteDataReader reader = command.ExecuteReader(behavior))
                {
                    result = new VistaDBDataReader(reader, behavior);
                }
            });
            return result;
        }

        /// <summary>
        /// Runs every translated statement but the last as a non-query, then the last one through
        /// last; CREATE DATABASE creates the file and needs no open connection.
        /// </summary>
        private void Execute(Action<SqliteCommand> last)
        {
            string databasePath = SqlTranslator.GetCreateDatabasePath(CommandText);
            if (databasePath != null)
            {
                // This stub only creates an empty SQLite file and ignores the PASSWORD clause,
                // whereas VistaDB creates the database protected with that password.
                SqliteConnection.CreateFile(VistaDBConnection.MapPath(databasePath));
                return;
            }

            // As in SQLite's own provider, a command with only a transaction runs on its connection.
            VistaDBConnection connection = Connection ?? Transaction?.Connection;
            if (connection == null)
            {
                throw new InvalidOperationException("Der Befehl hat keine Verbindung.");
            }

            List<string> statements = SqlTranslator.Translate(CommandText);
            using (SqliteCommand command = new SqliteCommand(connection.SqliteConnection))
            {
                if (Transaction != null && Transaction.Connection == connection)
                {
                    command.Transaction = Transaction.SqliteTransaction;
                }
                foreach (VistaDBParameter parameter in Parameters)
                {
                    command.Parameters.Add(new SqliteParameter(parameter.ParameterName, parameter.Value ?? DBNull.Value));
                }
                for (int i = 0; i < statements.Count; i++)
                {
                    command.CommandText = statements[i];
                    if (i < statements.Count - 1)
                    {
                        command.ExecuteNonQuery();
                    }
                    else
                    {
                        last(command);
                    }
                }
            }
        }
    }
}
