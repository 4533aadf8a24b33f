/*
 * Wraps one SQL Server connection for the import. It holds the connection settings, opens and
 * closes a single shared SqlConnection, lists databases, tables and columns, and reads rows from
 * one table. Each query method first notes whether a connection was already open, connects if not,
 * and in finally disconnects only if it connected itself, so a caller that connected beforehand
 * keeps its connection. In standalone mode every connection and query method returns false or null
 * without contacting a server. The settings are stored under a SQLConfiguration XML element, with
 * the password encrypted by DatabaseHelper and written as Base64.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Xml;

namespace Common.Business.Anl.ImportTool.Configuration;
    public class MsSQLDbConnector : IDbConnector
    {

        #region XML-componenten

        /// <summary>
        /// SaveConfiguration and LoadConfiguration both depend on these element names, so renaming
        /// one stops existing configuration files from loading that value.
        /// </summary>
        private const string XML_ELEMENT_ROOT = "SQLConfiguration";
        private const string XML_ELEMENT_SERVERNAME = "ServerName";
        private const string XML_ELEMENT_DBNAME = "DataBaseName";
        private const string XML_ELEMENT_USERNAME = "UserName";        
        private const string XML_ELEMENT_WINDOWSAUTH = "WindowsAuth";
        private const string XML_ELEMENT_DBPASSWORD = "DatabasePassword";
        
        #endregion

        /// <summary>
        /// Null means there is no connection. Only the four-argument ConnectToServer assigns it,
        /// and DisconnectFromServer or a failed open clears it.
        /// </summary>
        private SqlConnection _connection;
        /// <summary>
        /// Fixed at construction. When true, no method here opens a connection.
        /// </summary>
        private bool _standalone;

        public MsSQLDbConnector(bool standalone)
        {
            _standalone = standalone;
        }

        /// <summary>
        /// Static, so it ignores standalone mode. Only NotImplementedException is caught; any other
        /// exception from the enumerator reaches the caller.
        /// </summary>
        public static List<string> GetAvailableServerList()
        {
            List<string> serverNames = new List<string>();
            // The first column of the enumerator table is the server name. Instance names are in a
            // separate column, so named instances appear here only by host name.
            // Where the runtime cannot enumerate the network (Mono has no enumerator), the error is
            // logged and the list stays empty, so the server name is typed in.
            DataTable sqlServers;
            try
            {
                sqlServers = System.Data.Sql.SqlDataSourceEnumerator.Instance.GetDataSources();
            }
            catch (NotImplementedException ex)
            {
                TraceHelper.AddError(ex.Message);
                return serverNames;
            }
            
            foreach (System.Data.DataRow row in sqlServers.Rows)
            {
                string serverName = row.ItemArray[0].ToString();
                serverNames.Add(serverName);
            }
            return serverNames;
        }
        
        public bool SQLUseWindowsAuthentification { get; set; }
        public string SQLServerName { get; set; }
        public string SQLUserName { get; set; }
        public string SQLPassword { get; set; }

        /// <summary>
        /// Starts empty, so ConnectToServer skips ChangeDatabase until a name has been set.
        /// </summary>
        private string _sqlDataBaseName = string.Empty;
        public string SQLDataBaseName
        {
            get { return _sqlDataBaseName; }
            // When connected, the setter also switches the open connection to the new database at
            // once, and an error from ChangeDatabase, such as an unknown database, leaves the
            // setter. When not connected, the name is only stored and the next ConnectToServer
            // applies it. The value must not be null, because Replace is called on it.
            set
            {
                _sqlDataBaseName = value.Replace(@"\", @"\");                
                if (IsConnected())
                {
                    _connection.ChangeDatabase(_sqlDataBaseName);
                }
            }
        }
        
        /// <summary>
        /// Uses the stored settings, so SQLServerName and the authentication properties must be set
        /// before calling.
        /// </summary>
        public bool ConnectToServer()
        {
            if (_standalone)
                return false;

            return ConnectToServer(SQLServerName, SQLUseWindowsAuthentification, SQLUserName, SQLPassword);
        }

        /// <summary>
        /// Returns true even when there was no connection. Afterwards _connection is null, so the
        /// next ConnectToServer builds a new one.
        /// </summary>
        public bool DisconnectFromServer()
        {
            if (_standalone)
                return false;

            if (_connection != null)
                _connection.Close();
            _connection = null;

            return true;
        }

        /// <summary>
        /// Connecting, Open, Executing and Fetching count as connected. Closed, Broken and a null
        /// connection do not.
        /// </summary>
        public bool IsConnected()
        {
            if (_standalone)
                return false;

            bool isConnected = false;
            if (_connection != null)
            {
                switch (_connection.State)
                {
                    case ConnectionState.Connecting:
                    case ConnectionState.Open:
                    case ConnectionState.Executing:
                    case ConnectionState.Fetching:
                        {
                            isConnected = true;
                        }
                        break;
                }
            }

            return isConnected;
        }

        /// <summary>
        /// An existing connection is dropped and rebuilt only when its state is Closed or Broken.
        /// In any other state it is kept, and the arguments are then ignored.
        /// </summary>
        public bool ConnectToServer(string serverName, bool windowsAuthentification, string userName, string password)
        {
            if (_standalone)
                return false;

            if (_connection != null && _connection.State != ConnectionState.Open)
            {
                if (_connection.State != ConnectionState.Fetching && _connection.State != ConnectionState.Executing)
                {
                    if (_connection.State != ConnectionState.Fetching && _connection.State != ConnectionState.Connecting)
                    {
                        DisconnectFromServer();
                    }
                }
            }

            if (_connection == null)
            {
                // Example: server "SRV" with Windows authentication gives "Data
                // Source=SRV;Integrated Security=True;". With user "u" and password "p" it gives
                // "Data Source=SRV;user id=u;Password=p".
                string connectionString = "Data Source=";
                connectionString += serverName;

                if (windowsAuthentification)
                {
                    connectionString += ";Integrated Security=True;";
                }
                else
                {
                    connectionString += ";user id=";
                    connectionString += userName;
                    connectionString += ";";

                    connectionString += "Password=";
                    connectionString += password;
                }

                _connection = new SqlConnection();
                _connection.ConnectionString = connectionString;

                // Any failure to open the connection or to switch the database is swallowed
                // without logging. It leaves _connection null, so the method returns false instead
                // of throwing.
                try
                {
                    _connection.Open();

                    // The database is chosen after opening rather than in the connection string.
                    // With an empty name, the login's default database stays active.
                    if (string.IsNullOrEmpty(SQLDataBaseName) == false)
                    {
                        _connection.ChangeDatabase(SQLDataBaseName);
                    }
                }
                catch (Exception)
                {
                    _connection = null;
                }
            }

            if (_connection != null)
                return true;

            return false;
        }
                
        /// <summary>
        /// Runs sp_helpdb and takes the first column, the database name, of each result row.
        /// Returns null in standalone mode, otherwise a list that is empty if connecting or the
        /// query failed.
        /// </summary>
        public List<string> GetDataBaseNames()
        {
            if (_standalone)
                return null;

            List<string> dataBaseNames = new List<string>();

            bool isAlreadyConnected = IsConnected();
            SqlDataReader dataReader = null;
            
            try
            {
                if(!isAlreadyConnected)
                    ConnectToServer();

                if (IsConnected())
                {
                    var cmnd = new SqlCommand("sp_helpdb", _connection);
                    // With CloseConnection, closing the reader in finally also closes _connection.
                    // The field stays non-null in state Closed, which IsConnected reports as not
                    // connected and the next ConnectToServer replaces.
                    dataReader = cmnd.ExecuteReader(System.Data.CommandBehavior.CloseConnection);

                    while (dataReader.Read())
                    {
                        string dbName = dataReader[0].ToString();
                        dataBaseNames.Add(dbName);
                    }
                }
            }
            catch (Exception e)
            {
                TraceHelper.AddError(e.Message);
            }
            finally
            {
                if (dataReader != null)
                    dataReader.Close();

                if (!isAlreadyConnected)
                    DisconnectFromServer();
            }
            return dataBaseNames;
        }

        public List<SourceFileSQL> GetTableNames()
        {
            if (_standalone)
                return null;

            List<SourceFileSQL> dataBaseNames = new List<SourceFileSQL>();

            bool isAlreadyConnected = IsConnected();
            SqlDataReader dataReader = null;

            try
            {
                if (!isAlreadyConnected)
                    ConnectToServer();

                if (IsConnected())
                {
                    // Lists every entry of INFORMATION_SCHEMA.TABLES in the current database. Each
                    // one becomes a SourceFileSQL bound to this connector, given the table name
                    // first and the schema second.
                    var cmnd = new SqlCommand("SELECT Table_Name, table_schema FROM Information_Schema.Tables", _connection);
                    dataReader = cmnd.ExecuteReader();

                    while (dataReader.Read())
                    {
                        var sourceFileSql = new SourceFileSQL(this, dataReader[0].ToString(), dataReader[1].ToString());
                        dataBaseNames.Add(sourceFileSql);
                    }
                }
            }
            catch (Exception e)
            {
                TraceHelper.AddError(e.Message);
            }
            finally
            {
                dataReader?.Close();

                if (!isAlreadyConnected)
                    DisconnectFromServer();
            }
            return dataBaseNames;
        }

        public ColumnList GetColumns(string tableName)
        {
            if (_standalone)
                return null;

            ColumnList columns = new ColumnList();

            bool isAlreadyConnected = IsConnected();
            SqlDataReader dataReader = null;

            try
            {
                if (!isAlreadyConnected)
                    ConnectToServer();

                if (IsConnected())
                {
                    // The database name goes in as a bracketed identifier and the table name as a
                    // parameter. Matching is on TABLE_NAME only, so same-named tables in several
                    // schemas all add their columns. A null table name is sent as an empty string
                    // and matches nothing.
                    var cmdn = new SqlCommand("SELECT column_name FROM " + QuoteIdentifier(SQLDataBaseName) + ".INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = @tableName", _connection);
                    cmdn.Parameters.AddWithValue("@tableName", (object)tableName ?? string.Empty);
                    
                    dataReader = cmdn.ExecuteReader();                    
                    
                    while (dataReader.Read())
                    {
                        columns.Add(new DataColumn(dataReader[0].ToString(), tableName));
                    }
                }
            }
            catch (Exception e)
            {
                TraceHelper.AddError(e.Message);
            }
            finally
            {
                dataReader?.Close();

                if (!isAlreadyConnected)
                    DisconnectFromServer();
            }
            return columns;
        }

        /// <summary>
        /// Wraps the name in brackets and doubles every closing bracket, so "a]b" becomes "[a]]b]"
        /// and null becomes "[]".
        /// </summary>
        private static string QuoteIdentifier(string name)
        {
            return "[" + name?.Replace("]", "]]") + "]";
        }

    /// <summary>
    /// Builds SELECT [TOP n] columns FROM [db].[schema].[table] [WHERE ...] and runs it on the
    /// current connection, so the caller must already be connected and must close the returned
    /// reader.
    /// </summary>
    private SqlDataReader ExecuteReader(string schema, string table, int nCount, ColumnList columnList, FilterItemList filterItems)
        {
            if (_standalone)
                return null;

            var command = new SqlCommand();
            string sqlQuery = "SELECT ";

            // Example: nCount 10 gives "SELECT TOP 10 ". A value of 0 or less adds no TOP, so all
            // rows are read.
            if (nCount > 0)
            {
                sqlQuery += "TOP ";
                sqlQuery += nCount.ToString();
                sqlQuery += " ";
            }

            bool bFirst = true;
            foreach (DataColumn column in columnList)
            {
                if (!bFirst)
                {
                    sqlQuery += ",";
                }
                else
                {
                    bFirst = false;
                }

                sqlQuery += QuoteIdentifier(column.ExternalDataColumnName);

                // Every column must belong to the queried table, compared by exact string.
                // Otherwise the method throws before any query runs.
                if (!column.TableName.Equals(table))
                    throw new Exception("Dynamische Datenverknüpfungen sind für den Datenbanktyp MSSQL noch nicht implementiert");

            }

            sqlQuery += " FROM " + QuoteIdentifier(SQLDataBaseName) + "." + QuoteIdentifier(schema) + "." + QuoteIdentifier(table);

            // Filters become equality conditions joined with AND. Items without a Column are
            // skipped and do not use up a parameter number.
            if (filterItems != null && filterItems.Count > 0)
            {
                sqlQuery += " WHERE ";

                int parameterNumber = 0;
                foreach (FilterItem item in filterItems)
                {
                    if (item.Column != null)
                    {
                        if (parameterNumber > 0)
                        {
                            sqlQuery += " AND ";
                        }
                        ++parameterNumber;

                        sqlQuery += QuoteIdentifier(item.Column.ExternalDataColumnName);
                        sqlQuery += "=@";

                        // The parameter name is the column name plus a running number. Filters on
                        // Konto and Jahr give @Konto1 and @Jahr2, and a second filter on the same
                        // column still gets its own name. Values are always sent as strings.
                        string parameterNameString = item.Column.ExternalDataColumnName;
                        parameterNameString += parameterNumber.ToString();
                        sqlQuery += parameterNameString;

                        string valueString = item.FilterValue.ToString();

                        command.Parameters.Add(new SqlParameter(parameterNameString, valueString));                        
                    }
                }
            }

            command.CommandText = sqlQuery;
            command.Connection = _connection;
            return command.ExecuteReader();
        }

        /// <summary>
        /// Paging is done on the client. The query fetches at most nStartPosition + nCount rows
        /// with TOP, and the loop skips the first nStartPosition rows while reading.
        /// </summary>
        public List<DataRow> GetDataRows(string schema, string table, int nStartPosition, int nCount, ColumnList columnList, FilterItemList filterItems)
        {
            if (_standalone)
                return null;

            List<DataRow> dataRows = new List<DataRow>();

            bool isAlreadyConnected = IsConnected();
            SqlDataReader dataReader = null;

            
            try
            {
                if (!isAlreadyConnected)
                    ConnectToServer();

                if (IsConnected())
                {
                    // Example: start 20 and count 10 give TOP 30, skip rows 0 to 19 and return
                    // rows 20 to 29. Start 0 and count 10 give TOP 10. Count 0 gives no TOP, so
                    // every row after the start is returned.
                    int nLimit = (nCount > 0 && nStartPosition > 0) ? nStartPosition + nCount : nCount;
                    dataReader = ExecuteReader(schema, table, nLimit, columnList, filterItems);
                    
                    int nRow = 0;
                    while (dataReader.Read())
                    {
                        if (nRow++ < nStartPosition)
                            continue;

                        DataRow dataRow = new DataRow(columnList);

                        for (int i = 0; i < columnList.Count; i++)
                        {
                            // ExecuteReader selects the columns in columnList order, so reader
                            // index i belongs to columnList[i].
                            dataRow[columnList[i]] = dataReader[i];
                        }
                        dataRows.Add(dataRow);
                    }

                    dataReader.Close();
                }
            }
            catch (Exception e)
            {
                TraceHelper.AddError(e.Message);
            }
            finally
            {
                if (dataReader != null)
                    dataReader.Close();

                if (!isAlreadyConnected)
                    DisconnectFromServer();
            }
            return dataRows;
        }


        /// <summary>
        /// Appends one SQLConfiguration element under rootElement and always returns true. A
        /// password element is written only for SQL authentication, and only when Encrypt returns a
        /// non-null result.
        /// </summary>
        public bool SaveConfiguration(XmlDocument document, XmlElement rootElement)
        {
            XmlElement rootNode = document.CreateElement(XML_ELEMENT_ROOT);

            XmlElement node = document.CreateElement(XML_ELEMENT_SERVERNAME);
            node.InnerText = SQLServerName;
            rootNode.AppendChild(node);

            node = document.CreateElement(XML_ELEMENT_USERNAME);
            node.InnerText = SQLUserName;
            rootNode.AppendChild(node);

            node = document.CreateElement(XML_ELEMENT_DBNAME);
            node.InnerText = SQLDataBaseName;
            rootNode.AppendChild(node);

            node = document.CreateElement(XML_ELEMENT_WINDOWSAUTH);
            if (SQLUseWindowsAuthentification)
            {
                node.InnerText = "1";
            }
            else
            {
                node.InnerText = "0";
            }
            rootNode.AppendChild(node);

            if (!SQLUseWindowsAuthentification)
            {
                var encryptedPassword = DatabaseHelper.Encrypt(SQLPassword);

                if(encryptedPassword != null)
                {
                    node = document.CreateElement(XML_ELEMENT_DBPASSWORD);
                    // The encrypted bytes are stored as Base64 so they fit into XML text.
                    // LoadConfiguration decodes and decrypts them in reverse order.
                    node.InnerText = System.Convert.ToBase64String(encryptedPassword);
                    rootNode.AppendChild(node);
                }                
            }

            rootElement.AppendChild(rootNode);

            return true;
        }

        /// <summary>
        /// Reads the first SQLConfiguration element anywhere in the document. Unknown children are
        /// ignored, and missing ones leave their property unchanged. Setting SQLDataBaseName
        /// switches the database at once if a connection is open. Always returns true.
        /// </summary>
        public bool LoadConfiguration(XmlDocument document)
        {
            XmlNodeList sqlConfigurationNodeList = document.GetElementsByTagName(XML_ELEMENT_ROOT);
            if (sqlConfigurationNodeList.Count > 0)
            {
                foreach (XmlNode node in sqlConfigurationNodeList[0].ChildNodes)
                {
                    string name = node.Name;
                    switch (name)
                    {
                        case XML_ELEMENT_DBNAME:
                            {
                                SQLDataBaseName = node.InnerText;
                            }
                            break;

                        case XML_ELEMENT_SERVERNAME:
                            {
                                SQLServerName = node.InnerText;
                            }
                            break;

                        case XML_ELEMENT_USERNAME:
                            {
                                SQLUserName = node.InnerText;
                            }
                            break;

                        case XML_ELEMENT_WINDOWSAUTH:
                            {
                                // Any text other than "0", including an empty element, turns
                                // Windows authentication on.
                                if (node.InnerText.Equals("0"))
                                {
                                    SQLUseWindowsAuthentification = false;
                                }
                                else
                                {
                                    SQLUseWindowsAuthentification = true;
                                }
                            }
                            break;

                        case XML_ELEMENT_DBPASSWORD:
                            {
                                string decryptedPassword;
                                // Only FormatException from the Base64 decoding is caught. A null
                                // result from Decrypt also leads to the raw element text being
                                // used as the password, while other exceptions reach the caller.
                                try
                                {
                                    decryptedPassword = DatabaseHelper.Decrypt(System.Convert.FromBase64String(node.InnerText)); // Base64 decodierung + entschlüsselung
                                }
                                catch (FormatException)
                                {
                                    decryptedPassword = null;
                                }

                                if (decryptedPassword != null)
                                {                                    
                                    SQLPassword = decryptedPassword;
                                }
                                else
                                {
                                    // Not a decodable string -> Probably an old unencrypted password
                                    // update configfile on next save
                                    SQLPassword = node.InnerText;
                                }
                            }
                            break;
                    }
                }
            }
            return true;
        }
    }
