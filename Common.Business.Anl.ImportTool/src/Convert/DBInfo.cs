/*
 * Keeps two bookkeeping tables in a VistaDB database over the one connection passed in: a version
 * number per table name, and a last-write timestamp per file name. CreateTable has to run before
 * the other methods so that both tables exist. Each setter first reads the current value through
 * its getter and then picks UPDATE or INSERT. Only the write joins the caller's transaction; the
 * lookup before it runs without one.
 */
using Dorrinex.Diagnostics;
using System;
using System.Data;
using System.IO;
using VistaDB.Provider;

namespace Common.Business.Anl.ImportTool.Convert
{
    internal class DBInfo
    {
        /// <summary>
        /// Every command in the class uses this connection; nothing here opens, closes or disposes
        /// it.
        /// </summary>
        private readonly VistaDBConnection _connection;
        const string TABLE_VERSION_TABLE_NAME = "DBInfo";
        const string TABLE_VERSION_COL_TABLE_NAME = "TableName";
        const string TABLE_VERSION_COL_TABLE_VERSION = "TableVersion";
        const string TABLE_FILEINFO_TABLE_NAME = "FileInfo";
        const string TABLE_FILEINFO_COL_FILE_NAME = "FileNane";
        const string TABLE_FILEINFO_COL_FILE_DATE = "ChangedDate";

        public DBInfo(VistaDBConnection connection)
        {
            this._connection = connection;
        }


        public void CreateTable()
        {
            // Each table is created only when it is missing, so CreateTable can be called on every
            // start.
            if (!VistaDBHelper.ExistsTable(TABLE_VERSION_TABLE_NAME, this._connection))
            {
                VistaDBCommand command = new VistaDBCommand("CREATE TABLE '" + TABLE_VERSION_TABLE_NAME + "' ('" + TABLE_VERSION_COL_TABLE_NAME + "' Text" + ",'" + TABLE_VERSION_COL_TABLE_VERSION + "' BigInt" + ")", this._connection);
                command.ExecuteScalar();
            }

            if(!VistaDBHelper.ExistsTable(TABLE_FILEINFO_TABLE_NAME, this._connection))
            {
                VistaDBCommand command = new VistaDBCommand($"CREATE TABLE '{TABLE_FILEINFO_TABLE_NAME}' ('{TABLE_FILEINFO_COL_FILE_NAME}' Text, '{TABLE_FILEINFO_COL_FILE_DATE}' DateTime)", this._connection);
                command.ExecuteScalar();
            }
        }

        /// <summary>
        /// Returns 0 when no row matches, and only the first matching row is read.
        /// </summary>
        public int GetTableVersion(string tableName)
        {
            VistaDBCommand command = new VistaDBCommand("SELECT TableVersion FROM DBInfo WHERE TableName = @tableName", _connection);
            command.Parameters.Add("@tableName", tableName);
            VistaDBDataReader reader = command.ExecuteReader(CommandBehavior.SingleRow);

            int ret = 0;
            if (reader.Read())
            {
                ret = reader.GetInt32(0);
            }

            return ret;
            
        }

        /// <summary>
        /// Picks UPDATE or INSERT depending on whether a row exists. It returns true whenever no
        /// exception is thrown, because command errors propagate to the caller.
        /// </summary>
        public bool SetTableVersion(string tableName, int version, VistaDBTransaction transaction)
        {
            
            VistaDBCommand command = null;

            // A missing row and a stored version of 0 both read as 0, so in either case the INSERT
            // branch runs.
            if (GetTableVersion(tableName) > 0)
            { 
                command=new VistaDBCommand("UPDATE 'DBInfo' SET TableVersion = " + version.ToString()  + " WHERE TableName = @tableName", _connection);
            }
            else
            {
                command=new VistaDBCommand("INSERT INTO DBInfo (TableName,TableVersion) VALUES (@tableName," + version.ToString() + ")",  _connection);
            }

            command.Parameters.Add("@tableName", tableName);
            command.Transaction = transaction;
            command.ExecuteScalar();

            return true;
        }


        /// <summary>
        /// Returns null when the file name has no row; otherwise the date from the first matching
        /// row.
        /// </summary>
        public DateTime? GetFileChangedDate(string fileName)
        {
            var command = new VistaDBCommand($"SELECT {TABLE_FILEINFO_COL_FILE_DATE} FROM {TABLE_FILEINFO_TABLE_NAME} WHERE {TABLE_FILEINFO_COL_FILE_NAME} =@filename", this._connection);
            command.Parameters.Add("@filename", fileName);
            VistaDBDataReader reader = command.ExecuteReader(CommandBehavior.SingleRow);
            DateTime? ret = null;
            if (reader.Read())
            {
                ret = reader.GetDateTime(0);
            }

            return ret;
        }

        /// <summary>
        /// Returns true only when a row was written. It returns false when the file is absent from
        /// disk or the stored date already equals its last-write time.
        /// </summary>
        public bool SetFileChangedDate(string fileName, string fileDirectory, VistaDBTransaction transaction)
        {
            bool bRet = false;
            // The key stored in the table is fileName alone, so files with the same name in
            // different directories share one row.
            string filePath = Path.Combine(fileDirectory, fileName);
            // A file missing on disk leaves the database untouched and yields false.
            if (File.Exists(filePath))
            {
                DateTime fileTime = File.GetLastWriteTime(filePath);
                VistaDBCommand command = null;

                DateTime? val = GetFileChangedDate(fileName);
                if (val != null)
                {
                    // If the stored date equals the file time, command stays null and the write
                    // below is skipped.
                    if (val != fileTime)
                    {
                        command = new VistaDBCommand($"UPDATE '{TABLE_FILEINFO_TABLE_NAME}' SET {TABLE_FILEINFO_COL_FILE_DATE} = @date WHERE {TABLE_FILEINFO_COL_FILE_NAME} = @filename", _connection);
                    }
                }
                else
                {
                    command=new VistaDBCommand($"INSERT INTO {TABLE_FILEINFO_TABLE_NAME} ({TABLE_FILEINFO_COL_FILE_NAME}, {TABLE_FILEINFO_COL_FILE_DATE}) VALUES (@filename, @date)",  _connection);
                }

                // A null command here means the date was unchanged, so the method returns false.
                if (command != null)
                {
                    command.Parameters.Add("@date", fileTime);
                    command.Parameters.Add("@filename", fileName);
                    command.Transaction = transaction;
                    command.ExecuteScalar();
                    bRet = true;
                }

            }

            return bRet;
        }
    }
}
