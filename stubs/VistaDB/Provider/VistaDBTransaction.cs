// Stand-in for VistaDB.Provider.VistaDBTransaction: a SQLite transaction on the connection's file.
using System;
using Mono.Data.Sqlite;

namespace VistaDB.Provider
{
    public sealed class VistaDBTransaction : IDisposable
    {
        private readonly SqliteTransaction _transaction;

        internal VistaDBTransaction(VistaDBConnection connection, SqliteTransaction transaction)
        {
            Connection = connection;
            _transaction = transaction;
        }

        internal SqliteTransaction SqliteTransaction { get { return _transaction; } }

        public VistaDBConnection Connection { get; }

        public void Commit()
        {
            _transaction.Commit();
        }

        /// <summary>
        /// Nicht bestätigte Änderungen werden verworfen.
        /// </summary>
        public void Dispose()
        {
            _transaction.Dispose();
        }
    }
}
