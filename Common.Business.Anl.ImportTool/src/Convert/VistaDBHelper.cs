/*
 * Static helpers run SQL against a VistaDB connection: they check whether a table exists, filter a
 * configured column list against a table's schema, insert or update one row from column/value
 * pairs, and read rows into configuration DataRow objects as strings. Table and column names are
 * concatenated into the SQL text, while values travel as parameters. GetDataRows opens the
 * connection itself when it is not open and closes it again only in that case; its query comes
 * from the private ExecuteReader. VistaDBAutoCloseHelper hands out a converter's transaction, and
 * on every 1000th request it commits, reconnects and starts a fresh one. Dispose commits the
 * current transaction and disconnects.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Data;
using Common.Business.Anl.ImportTool.Configuration;
using WeldeVia.Definitions;
using WeldeVia.Definitions.Anl;
using Dorrinex.Diagnostics;
using VistaDB.DDA;
using VistaDB.Provider;
using DataRow = Common.Business.Anl.ImportTool.Configuration.DataRow;
using DataColumn = Common.Business.Anl.ImportTool.Configuration.DataColumn;

namespace Common.Business.Anl.ImportTool.Convert
{
    internal static class VistaDBHelper
    {
        /// <summary>
        /// SQL type text for column declarations; TYPE_AUTO_ID adds NOT NULL and an identity that
        /// starts at 1 and grows by 1.
        /// </summary>
        public const string TYPE_BIGINT = "BigInt";
        public const string TYPE_DATETIME = "DateTime";
        public const string TYPE_CURRENCY = "Money";
        public const string TYPE_TEXT = "Text";
        public const string TYPE_FLOAT = "Float";
        public const string TYPE_BIT = "Bit";
        public const string TYPE_AUTO_ID = "BigInt NOT NULL IDENTITY (1, 1)";
        /// <summary>
        /// Returns only columns that exist in the vdb table. A configured transfer field with the
        /// same DorrinexID replaces the given column, so its settings win.
        /// </summary>
        public static ColumnList GetDataColumnList(ImportConfigurationBase configuration, VistaDBCol[] cols, VistaDBConnection connection, string tableName)
        {
            ColumnList result = new ColumnList();
            // The schema is fetched once and indexed by DorrinexID, and a null entry means the
            // table has no such column.
            IVistaDBTableSchema tableSchema = connection.GetTableSchema(tableName);
            // Keyed by DorrinexID, so TryGetValue below finds the configured field for the same
            // column.
            Dictionary<string, DataColumn> transferColumns = configuration.GetAllTransferFields(false);
            foreach (VistaDBCol col in cols)
            {
                DataColumn transferColumn = null;
                if (tableSchema[col.DorrinexID] != null)
                {
                    if (transferColumns.TryGetValue(col.DorrinexID, out transferColumn))
                    {
                        result.Add(transferColumn);
                    }
                    else
                    {
                        result.Add(col);
                    }
                }
                else
                {
                    // A missing column is only logged as a warning and is left out of the result,
                    // so the import goes on with the remaining columns.
                    TraceHelper.AddWarning("Die vdb enthält keine Spalte " + tableName + "." + col.DorrinexID + Environment.NewLine);
                }
            }

            // Runs the schema check again over the built list, dropping any entry whose DorrinexID
            // is not in the table.
            result.RemoveAll(col => tableSchema[col.DorrinexID] == null);
            return result;
        }

        public static bool ExistsTable(string tableName, VistaDBConnection connection)
        {
            // Looks the name up in VistaDB's [database schema] system table, passing the name as a
            // parameter rather than in the SQL text.
            VistaDBCommand cmd = new VistaDBCommand("SELECT [name] FROM [database schema] where [name] = @tableName", connection);
            cmd.Parameters.Add(new VistaDBParameter("@tableName", tableName));
            VistaDBDataReader reader = cmd.ExecuteReader();
            // Any returned row counts as existing, and an unknown name yields no row and false.
            if(reader.Read())
            {
                return true;
            }
            return false;
        }

        public static bool InsertRow(string tableName, List<VistaDBValue> values, VistaDBConnection connection, VistaDBTransaction transaction, out long rowId)
        {
            rowId = 0;
            string queryText = "INSERT INTO " + tableName;
            string intoParameter = " (";
            string valueParameter = " VALUES(";
            VistaDBCommand command = new VistaDBCommand();
            bool isFirstLoop = true;
            foreach (VistaDBValue value in values)
            {

                // Adds a comma before every column except the first, keeping the column list and
                // the value list aligned.
                if(!isFirstLoop)
                {
                    intoParameter += ",";
                    valueParameter += ",";
                }
                intoParameter += value.ColumnName;
                valueParameter += "@";
                valueParameter += value.ColumnName;

                // The parameter name must match the "@"+ColumnName placeholder written into the
                // VALUES list.
                VistaDBParameter parameter = new VistaDBParameter("@" + value.ColumnName, value.Value);
                command.Parameters.Add(parameter);
                isFirstLoop = false;
            }
            intoParameter += ")";
            valueParameter += ")";
            queryText += intoParameter;
            queryText += valueParameter;

            // The second statement returns the last generated identity value, which is read as
            // Int64 into rowId.
            queryText += ";SELECT @@IDENTITY";
            command.CommandText = queryText;
            command.Connection = connection;
            // Runs inside the caller's transaction, so the insert is committed only when that
            // transaction is committed.
            command.Transaction = transaction;
            using (command)
            using (VistaDBDataReader reader = command.ExecuteReader())
            {
                // When no row comes back, rowId keeps the 0 set at the start.
                if (reader != null && reader.Read())
                {
                    rowId = reader.GetInt64(0);
                }
            }

            return true;
        }

        public static bool UpdateRow(string tableName, List<VistaDBValue> values, string colPrimaryKey, ulong primaryKey, VistaDBConnection connection)
        {
            string queryText = "UPDATE " + tableName;
            queryText += " SET ";
            VistaDBCommand command = new VistaDBCommand();
            bool isFirstLoop = true;
            foreach (VistaDBValue value in values)
            {
                if(!isFirstLoop)
                {
                    queryText += ",";
                }
                queryText += value.ColumnName;
                queryText += "=@";
                queryText += value.ColumnName;

                VistaDBParameter parameter = new VistaDBParameter("@" + value.ColumnName, value.Value);
                command.Parameters.Add(parameter);
                isFirstLoop = false;
            }

            queryText += $" WHERE {colPrimaryKey}=@{colPrimaryKey}";
            VistaDBParameter primaryParameter = new VistaDBParameter("@" + colPrimaryKey, primaryKey);
            command.Parameters.Add(primaryParameter);

            command.CommandText = queryText;
            command.Connection = connection;
            // The transaction opened here is committed directly after the single statement and is
            // independent of any transaction the caller holds.
            command.Transaction = connection.BeginTransaction();
            command.ExecuteNonQuery();
            command.Transaction.Commit();
            return true;
        }

        private static VistaDBDataReader ExecuteReader(VistaDBConnection connection, string table, ColumnList columnList, FilterItemList filterItems)
        {
            VistaDBCommand command = new VistaDBCommand();
            string queryText = "SELECT ";
            bool isFirstLoop = true;
            foreach (IColumn column in columnList)
            {
                if(!isFirstLoop)
                {
                    queryText += ",";
                }
                else
                {
                    isFirstLoop = false;
                }
                
                queryText += "[";
                queryText += column.DorrinexID;
                queryText += "]";
            }

            queryText += " FROM [";
            queryText += table;
            queryText += "]";

            if(filterItems != null && filterItems.Count > 0)
            {
                queryText += " WHERE ";

                int pCounter = 0;
                foreach (FilterItem filter in filterItems)
                {
                    // Filters without a column are skipped, and pCounter counts only the filters
                    // actually written.
                    if (filter.Column != null)
                    {
                        if (pCounter > 0)
                        {
                            queryText += " AND ";
                        }

                        pCounter++;
                        // Filters name columns by ExternalDataColumnName, while the select list
                        // uses DorrinexID.
                        queryText += filter.Column.ExternalDataColumnName;
                        queryText += "=@";
                        string parameterName = filter.Column.ExternalDataColumnName;
                        // The counter suffix keeps the parameter names distinct when two filters
                        // use the same column, e.g. A1 and A3.
                        parameterName += pCounter.ToString();
                        queryText += parameterName;
                        // Concatenating with an empty string turns a null FilterValue into "" and
                        // any other value into its string form.
                        string value = "" + filter.FilterValue;

                        command.Parameters.Add(new VistaDBParameter(parameterName, value));
                    }
                }
            }

            command.CommandText = queryText;
            command.Connection = connection;

            return command.ExecuteReader();
        }
        public static List<DataRow> GetDataRows(VistaDBConnection connection, string table, ColumnList columnList, FilterItemList filterItems)
        {
            bool closeConnection = false;
            // Remembers whether the connection was opened here, so the finally block closes only a
            // connection this method opened.
            if (connection.State != ConnectionState.Open)
            {
                closeConnection = true;
                connection.Open();
            }
            List<DataRow> result = new List<DataRow>();

            try
            {
                VistaDBDataReader reader = ExecuteReader(connection, table, columnList, filterItems);

                while (reader.Read())
                {
                    DataRow dataRow = new DataRow(columnList);
                    // Reader ordinal i lines up with columnList[i] because ExecuteReader selects
                    // the columns in list order.
                    for (int i = 0; i < columnList.Count; i++)
                    {
                        object readerValue = reader[i];
                        // A null value leaves that cell unset instead of storing a string.
                        if (readerValue != null)
                        {
                            dataRow[columnList[i]] = readerValue.ToString();
                        }
                    }
                    result.Add(dataRow);
                }
            }
            catch (Exception ex)
            {
                // Errors are logged, not rethrown, so the caller gets the rows read before the
                // failure, possibly none.
                TraceHelper.AddError(ex.Message);
            }
            finally
            {
                if(closeConnection)
                {
                    connection.Close();
                }
            }
            return result;
        }
    }
    internal class VistaDBAutoCloseHelper : IDisposable
    {
        /// <summary>
        /// Number of GetTransaction calls after which the current transaction is committed and
        /// replaced.
        /// </summary>
        private const int MAX_DATA_COUNT = 1000;
        private int currentCount = 0;
        VistaDBConverter _converter;
        VistaDBTransaction _transaction;

        /// <summary>
        /// Makes sure the converter is connected before starting the first transaction.
        /// </summary>
        public VistaDBAutoCloseHelper(VistaDBConverter converter)
        {
            _converter = converter;
            if(!_converter.IsConnectedToVistaDb())
            {
                _converter.ConnectToVistaDb();
            }
            _transaction = _converter.BeginTransaction();
        }

        /// <summary>
        /// Each call counts as one use. Calls 1 to 999 get the first transaction. Call 1000 commits
        /// it, reconnects, resets the count and returns a new one, so the next switch happens at
        /// call 2000.
        /// </summary>
        public VistaDBTransaction GetTransaction()
        {
            currentCount++;
            if(currentCount >= MAX_DATA_COUNT)
            {
                _transaction.Commit();
                _converter.DisconnectFromVistaDb();
                _converter.ConnectToVistaDb();
                _transaction = _converter.BeginTransaction();
                currentCount = 0;
            }
            return _transaction;
        }

        public void Dispose()
        {
            // Commits whatever the current batch holds before disconnecting.
            if (_transaction != null)
            {
                _transaction.Commit();
                _converter.DisconnectFromVistaDb();
            }
        }
    }
}
