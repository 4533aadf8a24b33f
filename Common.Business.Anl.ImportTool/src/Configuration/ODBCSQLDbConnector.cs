/*
 * Manages an ODBC connection for the import tool and reads tables, columns and rows through it.
 * Each public read method connects on demand and disconnects afterwards only when it opened the
 * connection itself, so a caller that connects first keeps one connection open across several
 * calls. GetDataRows builds a SELECT through ExecuteReader; the first such query probes whether
 * the server accepts LIMIT or TOP and caches the answer for the lifetime of the instance. If
 * standalone mode is set in the constructor, every database operation returns false or null
 * without touching ODBC. The DSN and connection string are saved to and loaded from an XML
 * configuration, and loading also tries to connect.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Odbc;
using System.IO;
using System.Text;
using System.Xml;
using Dorrinex.Framework.Base;
using Dorrinex.Sys.Win32;
using Common.Business.Anl.ImportTool.Configuration;

namespace Common.Business.Anl.ImportTool.Configuration
{
  /// <summary>
  /// Klasse, die den Zugriff auf eine Datenbank über eine Verbindung mit ODBC verwaltet
  /// </summary>
  public class ODBCSQLDbConnector : IDbConnector
  {
    /// <summary>
    /// XML element names for SaveConfiguration and LoadConfiguration; changing them breaks reading
    /// of configurations that were already saved.
    /// </summary>
    private const string XML_ELEMENT_ROOT = "ODBCConfiguration";
    private const string XML_ELEMENT_DSN = "DSN";
    private const string XML_ELEMENT_CONNECTIONSTRING = "ConnectionString";

    /// <summary>
    /// The one connection shared by every method; null means no connection has been created, or it
    /// was disposed by DisconnectFromServer.
    /// </summary>
    private OdbcConnection _connection = null;
    /// <summary>
    /// Stays null unless the debug switch is found in the constructor; a null value turns off
    /// statement logging in ExecuteReader and ExecuteStatement.
    /// </summary>
    private string _odbcStatementDebugFilePath;
    /// <summary>
    /// Cached result of TestRowLimitMode; it starts as Undefined and is probed only once per
    /// instance, so the first table queried decides the syntax used for all later queries.
    /// </summary>
    private RowLimitMode _rowLimitMode = RowLimitMode.Undefined;
    /// <summary>
    /// When true, every database operation returns false, null or an empty result without opening
    /// ODBC.
    /// </summary>
    private bool _standalone = false;

    public ODBCSQLDbConnector(bool standalone)
    {
      this._standalone = standalone;
      string text = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DORRINEX"), "Todebug.ini");
      // The debug log is enabled only when the ini file exists and the ImportToolDebugLog key in
      // section ANL is non-zero; a missing key reads as 0, so logging stays off.
      if (File.Exists(text) && new IniFile(text).ReadIniInt32("ANL", "ImportToolDebugLog", 0) != 0)
      {
        this._odbcStatementDebugFilePath = ProfileHelper.GetProfileLocation(new ProfileContext(ProfileType.FileOut, Dorrinex.Configuration.ModuleNumber.ImportTool, 0, "ImportToolDebugLog"));
        this._odbcStatementDebugFilePath += "/importtooldebug.log";
      }
    }
    #region Accessors

    public string ODBCDSN
    {
      get;
      set;
    }

    public string ODBCConnectionString
    {
      get;
      set;
    }
    #endregion


    #region DB Operations

    /// <summary>
    /// Baut die Verbindung mit dem aktuellen ODBCDSN oder ODBCConnectionString auf
    /// </summary>
    public bool ConnectToServer()
    {
      // A DSN takes priority over a connection string; if both are empty, no connection is
      // attempted and the method returns false.
      if (_standalone) { return false; }

      // A DSN is turned into a connection string by prefixing it, so ODBCDSN "Sales" becomes
      // "DSN=Sales".
      if (!string.IsNullOrEmpty(ODBCDSN))
        return ConnectToServer("DSN=" + ODBCDSN);
      else if (!string.IsNullOrEmpty(ODBCConnectionString))
        return ConnectToServer(ODBCConnectionString);

      return false;
    }


    /// <summary>
    /// Baut die Verbindung mit einer ODBCDSN oder einem ODBCConnectionString auf
    /// </summary>
    /// <param name="odbcDSNOrConnectionString"></param>
    public bool ConnectToServer(string odbcDSNOrConnectionString)
    {
      if (_standalone) { return false; }

      // An existing open connection is kept as it is, and the method returns true even if a
      // different connection string was passed in.
      if (null == _connection)
      {
        try
        {
          _connection = new OdbcConnection(odbcDSNOrConnectionString);
          // If Open throws, _connection is left non-null but closed; the next call then takes the
          // else branch, disposes it and tries again.
          _connection.Open();
        }
        catch (Exception ex)
        {
          return false;
        }
      }
      else
      {
        // A connection that is busy connecting, fetching or executing is not replaced; the method
        // returns false instead of discarding work in progress. Any other state that is not Open,
        // such as Closed or Broken, is rebuilt from scratch.
        if (System.Data.ConnectionState.Open != _connection.State)
        {
          if ((System.Data.ConnectionState.Fetching != _connection.State) &&
              (System.Data.ConnectionState.Executing != _connection.State) &&
              (System.Data.ConnectionState.Connecting != _connection.State))
          {
            // Disposes the old connection before a new one is created, so the shared field never
            // holds two live connections.
            DisconnectFromServer();
            try
            {
              _connection = new OdbcConnection(odbcDSNOrConnectionString);
              _connection.Open();
            }
            catch (Exception ex)
            {
              return false;
            }
          }
          else
          {
            return false;
          }
        }
      }
      return true;
    }


    /// <summary>
    /// Closes and disposes the shared connection and nulls the field, so a later ConnectToServer
    /// creates a fresh one. It returns true even when there was nothing to close.
    /// </summary>
    public bool DisconnectFromServer()
    {
      if (_standalone) { return false; }

      if (_connection != null)
      {
        _connection.Close();
        _connection.Dispose();
        _connection = null;
      }
      return true;
    }


    /// <summary>
    /// Counts busy states as connected, which stops the read methods from opening or closing a
    /// connection that another operation is still using.
    /// </summary>
    public bool IsConnected()
    {
      if (_standalone) { return false; }

      bool bConnected = false;
      if (null != _connection)
      {
        switch (_connection.State)
        {
          case System.Data.ConnectionState.Open:
          case System.Data.ConnectionState.Connecting:
          case System.Data.ConnectionState.Fetching:
          case System.Data.ConnectionState.Executing:
            bConnected = true;
            break;
        }
      }

      return bConnected;
    }

    /// <summary>
    /// Prüft, ob die SQL-Implementierung LIMIT oder TOP unterstützt
    /// </summary>
    /// <param name="table"></param>
    private void TestRowLimitMode(string table)
    {
      if (_standalone) { return; }

      // The probe runs only when the mode is still Undefined and a connection is available;
      // otherwise the cached mode is left unchanged and ExecuteReader falls back to reading
      // without a row limit in SQL.
      if ((RowLimitMode.Undefined == _rowLimitMode) && IsConnected())
      {
        // Optimistically assumes LIMIT; a probe that runs without an exception confirms it, and a
        // failure falls through to the TOP test.
        _rowLimitMode = RowLimitMode.Limit;
        OdbcDataReader odbcDataReader = null;
        try
        {
          OdbcCommand odbcCommand = new OdbcCommand(String.Format("SELECT * FROM {0} LIMIT 1", table), _connection);
          odbcDataReader = odbcCommand.ExecuteReader();
        }
        catch (Exception ex)
        {
          _rowLimitMode = RowLimitMode.None;
        }
        finally
        {
          if (odbcDataReader != null)
            odbcDataReader.Close();
        }
        if (RowLimitMode.None == _rowLimitMode)
        {
          // Tries TOP only after LIMIT failed; if this also throws, the mode ends as None and
          // GetDataRows limits rows only by stopping its read loop.
          _rowLimitMode = RowLimitMode.Top;
          try
          {
            OdbcCommand odbcCommand = new OdbcCommand(String.Format("SELECT TOP(1) * FROM {0}", table), _connection);
            odbcDataReader = odbcCommand.ExecuteReader();
          }
          catch (Exception ex)
          {
            _rowLimitMode = RowLimitMode.None;
          }
          finally
          {
            if (odbcDataReader != null)
              odbcDataReader.Close();
          }
        }
      }
    }

    /// <summary>
    /// Liefert eine Liste der Strings, die den Tabellen in der Quelle entsprechen.
    /// </summary>
    /// <returns></returns>
    public List<SourceFileSQL> GetTableNames()
    {
      // Standalone mode returns null here, not an empty list, so callers must handle both.
      if (_standalone) { return null; }

      List<SourceFileSQL> list = new List<SourceFileSQL>();

      OdbcDataReader odbcDataReader = null;
      // Remembers whether a connection already existed so the finally block closes only a
      // connection this method opened.
      bool wasConnected = IsConnected();
      try
      {
        if (!wasConnected)
          ConnectToServer();
        if (IsConnected())
        {
          // Bei PostgreSQL müssen für eine Superuser-Verbindung auch die Tabellen in allen anderen Schemen erfasst werden.
          // Annahme: Eine Verbindung zum Mandanten wird immer mit Table-Owners-Rechten vorgenommen.
          OdbcCommand odbcCommand = new OdbcCommand("SELECT table_schema, table_name FROM information_schema.tables WHERE table_schema LIKE 'public'", _connection);

          odbcDataReader = odbcCommand.ExecuteReader();
          // The first query lists only tables in the 'public' schema; if it finds none, the reader
          // is closed and all tables are queried with mixed-case identifiers for servers whose
          // catalog names need that form.
          if (!odbcDataReader.HasRows)
          {
            odbcDataReader.Close();

            // Für mehr Kompatibilität, als Fallback-Lösung aber auch auf nicht lower-case-formatierten Namen abfragen.
            odbcCommand = new OdbcCommand("SELECT table_schema, Table_Name FROM Information_Schema.Tables", _connection);
            odbcDataReader = odbcCommand.ExecuteReader();
          }

          while (odbcDataReader.Read())
          {
            // Column 1 holds the table name and column 0 the schema, matching the order in both
            // SELECT statements.
            SourceFileSQL sourceFile = new SourceFileSQL(this, odbcDataReader[1].ToString(), odbcDataReader[0].ToString());
            list.Add(sourceFile);
          }
        }
      }
      catch (Exception ex)
      {
        TraceHelper.AddError(ex.Message);
      }
      finally
      {
        if (odbcDataReader != null)
          odbcDataReader.Close();
        if (!wasConnected)
          DisconnectFromServer();
      }
      // On an error the message is traced and the rows read so far are returned, so a partial or
      // empty list does not by itself mean the source has no tables.
      return list;
    }


    /// <summary>
    /// Retourniert eine Liste der Spalten zum SQL-Tabellen-Namen
    /// </summary>
    /// <param name="tableName"></param>
    /// <returns></returns>
    public ColumnList GetColumns(string tableName)
    {
      if (_standalone) { return null; }

      ColumnList list = new ColumnList();

      OdbcDataReader odbcDataReader = null;
      bool wasConnected = IsConnected();
      try
      {
        if (!wasConnected)
          ConnectToServer();
        if (IsConnected())
        {
          // Bei PostgreSQL müssen zum Wert "information_schema" im SchemaColumn zusätzlich auch die Spalten im "public"-Schema erfasst werden
          OdbcCommand odbcCommand = new OdbcCommand("SELECT column_name FROM information_schema.columns WHERE table_name LIKE ?"
                                                    + " AND table_schema LIKE 'public'", _connection);
          // The table name is bound to the positional '?' placeholder; a null name is sent as an
          // empty string, which matches no table.
          odbcCommand.Parameters.Add(new OdbcParameter("@tableName", tableName ?? string.Empty));

          odbcDataReader = odbcCommand.ExecuteReader();
          // The fallback drops the schema filter and uses an exact '=' match instead of LIKE.
          if (!odbcDataReader.HasRows)
          {
            odbcDataReader.Close();

            // Für mehr Kompatibilität, als Fallback-Lösung aber auch auf nicht lower-case-formatierten Namen abfragen.
            odbcCommand = new OdbcCommand("SELECT column_name FROM INFORMATION_SCHEMA.COLUMNS" +
                                          " WHERE TABLE_NAME = ?"
                                         , _connection);
            odbcCommand.Parameters.Add(new OdbcParameter("@tableName", tableName ?? string.Empty));
            odbcDataReader = odbcCommand.ExecuteReader();
          }

          while (odbcDataReader.Read())
          {
            // Each column records the requested table name as its TableName, which ExecuteReader
            // later uses as the prefix in the SELECT list.
            list.Add(new DataColumn(odbcDataReader[0].ToString(), tableName));
          }
        }
      }
      catch (Exception ex)
      {
        TraceHelper.AddError(ex.Message);
      }
      finally
      {
        if (odbcDataReader != null)
          odbcDataReader.Close();
        if (!wasConnected)
          DisconnectFromServer();
      }
      return list;
    }


    /// <summary>
    /// Zusammenbau der Join-Klausel
    /// </summary>
    /// <param name="command"></param>
    /// <param name="columnList"></param>
    private void CalculateJoins(ref StringBuilder command, ColumnList columnList)
    {
      // Tracks source names that already have a join, so each connected source gets only one LEFT
      // JOIN, taken from the first column that refers to it.
      Dictionary<string, bool> addedSources = new Dictionary<string, bool>();

      foreach (DataColumn dataColumn in columnList)
      {
        if ((null != dataColumn.AssignedDataField)
          && (!String.IsNullOrEmpty(dataColumn.AssignedDataField.ConnectedSourceFile))
          && !addedSources.ContainsKey(dataColumn.AssignedDataField.ConnectedSourceFile))
        {
          // Example: a column KdNr of table Orders connected to source Addr with key Nr produces "
          // LEFT JOIN Addr ON Addr.Nr = Orders.KdNr ".
          string joinCommand = String.Format(" LEFT JOIN {0} ON {1}.{2} = {3}.{4} ",
            dataColumn.AssignedDataField.ConnectedSourceFile,
            dataColumn.AssignedDataField.ConnectedSourceFile,
            dataColumn.AssignedDataField.ConnectedColumnKey,
            dataColumn.TableName,
            dataColumn.ExternalDataColumnName
            );
          command.Append(joinCommand);
          addedSources.Add(dataColumn.AssignedDataField.ConnectedSourceFile, true);
        }
      }
    }


    /// <summary>
    /// Erzeugt einen SQLCommand-Reader für eine ODBC SQL-Quelle mit gegebenen Rahmenbedingungen
    /// </summary>
    /// <param name="table"></param>
    /// <param name="nCount"></param>
    /// <param name="columnList"></param>
    /// <param name="filterItems"></param>
    /// <returns></returns>
    private OdbcDataReader ExecuteReader(string schema, string table, int nCount, ColumnList columnList, FilterItemList filterItems)
    {
      if (_standalone) { return null; }

      // The probe query uses the schema-qualified name, e.g. "public.orders".
      TestRowLimitMode(String.Format("{0}.{1}", schema, table));


      OdbcCommand odbcCommand = new OdbcCommand();
      StringBuilder commandBuilder = new StringBuilder("SELECT ");
      // TOP must come directly after SELECT, while LIMIT is appended at the very end after the
      // WHERE clause.
      if ((RowLimitMode.Top == _rowLimitMode) && (nCount > 0))
        commandBuilder.Append(String.Format("TOP({0}) ", nCount));

      bool isExternalColumn = false;
      bool isFirst = true;
      foreach (DataColumn col in columnList)
      {
        if (isFirst)
          isFirst = false;
        else
          commandBuilder.Append(",");

        commandBuilder.Append(String.Format("{0}.{1}", col.TableName, col.ExternalDataColumnName));
        // Any column whose TableName differs from the unqualified table name marks the query as
        // needing joins for its connected sources.
        if (!col.TableName.Equals(table))
          isExternalColumn = true;
      }
      commandBuilder.Append(" FROM ");
      commandBuilder.Append(String.Format("{0}.{1}", schema, table));
      if (isExternalColumn)
        CalculateJoins(ref commandBuilder, columnList);

      StringBuilder filterPart = new StringBuilder(" WHERE ");

      int filterCnt = 0;
      if ((null != filterItems) && (filterItems.Count > 0))
      {
        foreach (FilterItem filterItem in filterItems)
        {
          // Filter items without a column are skipped and do not count toward filterCnt, so they
          // add neither a condition nor a parameter.
          if (null != filterItem.Column)
          {
            if (filterCnt > 0)
              filterPart.Append(" AND ");
            filterCnt++;

            // The column is prefixed with its table only when it is a DataColumn with a non-empty
            // TableName; otherwise the bare column name is used.
            string fTableName = "";
            DataColumn dataColumn = filterItem.Column as DataColumn;
            if (null != dataColumn)
              fTableName = dataColumn.TableName;

            string columnName = "";
            if (!String.IsNullOrEmpty(fTableName))
              columnName = String.Format("{0}.{1}", fTableName, filterItem.Column.ExternalDataColumnName);
            else
              columnName = filterItem.Column.ExternalDataColumnName;

            filterPart.Append(columnName);
            filterPart.Append("=");

            // The parameter name is built from the column name plus the running count, e.g.
            // "@Konto2"; ODBC binds by the position of each '?', so parameters must be added in
            // the same order as the placeholders.
            string fParameterName = "@";
            fParameterName += filterItem.Column.ExternalDataColumnName;
            fParameterName += filterCnt.ToString();
            filterPart.Append("?");

            string fParameterValue = filterItem.FilterValue.ToString();

            // The filter value is always sent as its string form, leaving any conversion to the
            // driver.
            odbcCommand.Parameters.Add(new OdbcParameter(fParameterName, fParameterValue));
          }
        }
      }

      // Am Schluss an den CommandBuilder anhängen, damit für Debug-Zwecke alles in der richtigen Reihenfolge ist
      if (filterCnt > 0)
        commandBuilder.Append(filterPart);

      // With nCount 0 or less, no TOP or LIMIT clause is added and every matching row is returned.
      if ((RowLimitMode.Limit == _rowLimitMode) && (nCount > 0))
      {
        commandBuilder.Append(" LIMIT ");
        commandBuilder.Append(nCount);
      }

      string esql = commandBuilder.ToString();

      odbcCommand.CommandText = esql;
      odbcCommand.Connection = this._connection;

      //
      // Wenn das Debug-Logfile aktiviert ist, dann wird der resultierende Statement-String dort
      // mitgeschrieben. Dabei werden die Platzhalterangaben "?" im String mit den vorhandenen
      // Parameterangaben ersetzt
      //
      if (null != _odbcStatementDebugFilePath)
      {
        using (StreamWriter w = new StreamWriter(_odbcStatementDebugFilePath, true))
        {
          StringBuilder sb = new StringBuilder();

          // Rebuilds a readable statement by splitting on '?': each piece except the last is
          // followed by the parameter at the same position. Example: "a=? AND b=?" splits into
          // "a=", " AND b=" and "", so two values are inserted.
          string[] splits = esql.Split('?');

          int cnt = 1;
          foreach (string ss in splits)
          {
            if (cnt < splits.Length)
            {
              OdbcParameter parameter = odbcCommand.Parameters[cnt - 1];
              if ((parameter.GetType() == typeof(string)) || (parameter.GetType() == typeof(string)))
              {
                sb.Append(ss);
                sb.Append("'");
                sb.Append(parameter.Value);
                sb.Append("'");
              }
              else
              {
                sb.Append(ss);
                sb.Append(parameter.Value);
              }
            }
            else
            {
              sb.Append(ss);
            }
            cnt++;
          }
          w.WriteLine(sb);
        }
      }

      // The reader is returned open; the caller owns it and must close it, as GetDataRows does in
      // its finally block.
      return odbcCommand.ExecuteReader();
    }

    /// <summary>
    /// Liest einen Inhalt aus dem gegebenen Odbc-DataReader.
    /// Im Fehlerfall wird null geliefert.
    /// </summary>
    /// <param name="dataReader"></param>
    /// <param name="column"></param>
    /// <returns></returns>
    private object TryReadValue(OdbcDataReader dataReader, int column)
    {
      if (_standalone) { return null; }

      object oRetVal = null;

      try
      {
        // Any read error on a single field yields null for that cell instead of aborting the row,
        // so a null cell can mean either a failed read or a value the reader returned as null.
        oRetVal = dataReader.GetValue(column);
      }
      catch
      {
      }

      return oRetVal;
    }

    /// <summary>
    /// Liefert eine Anzahl von DataRows aus der ODBC-Tabelle
    /// bezogen auf die übergebene ColumnList
    /// </summary>
    /// <param name="table"></param>
    /// <param name="nStartPosition"></param>
    /// <param name="nCount"></param>
    /// <param name="columnList"></param>
    /// <param name="filterItems"></param>
    /// <returns></returns>
    public List<DataRow> GetDataRows(string schema, string table, int nStartPosition, int nCount, ColumnList columnList,
                                     FilterItemList filterItems)
    {
      if (_standalone) { return null; }

      List<DataRow> list = new List<DataRow>();

      OdbcDataReader odbcReader = null;
      bool wasConnected = IsConnected();
      try
      {
        if (!wasConnected)
          ConnectToServer();
        if (IsConnected())
        {
          // The SQL limit must cover the skipped rows as well. Example: start 10 and count 5 give
          // a limit of 15; rows 0 to 9 are skipped and rows 10 to 14 are returned. A count of 0
          // keeps the limit at 0, meaning unlimited.
          int nLimit = (nCount > 0 && nStartPosition > 0) ? nStartPosition + nCount : nCount;
          odbcReader = ExecuteReader(schema, table, nLimit, columnList, filterItems);

          int nRow = 0;
          int nRowCount = 0;
          while (odbcReader.Read())
          {
            // Skipping happens on the client because the statement has no offset clause.
            if (nRow++ < nStartPosition)
              continue;

            DataRow dataRow = new DataRow(columnList);

            for (int iCol = 0; iCol < columnList.Count; iCol++)
            {
              dataRow[columnList[iCol]] = TryReadValue(odbcReader, iCol);
            }

            list.Add(dataRow);

            // This break also enforces the count when the row-limit mode is None and the SQL had
            // no limit.
            if (nCount > 0)
            {
              nRowCount++;
              if (nRowCount >= nCount)
                break;
            }
          }
        }
      }
      catch (Exception ex)
      {
        TraceHelper.AddError(ex.Message);
      }
      finally
      {
        if (odbcReader != null)
          odbcReader.Close();

        if (!wasConnected)
          DisconnectFromServer();
      }
      return list;
    }
    #endregion

    #region Generelles

    /// <summary>
    /// Eingabe eines gewünschten SQL-Statements durch den User; Ergebnis ist eine Liste von DataRows
    /// passend zum Inhalt des SQL-Statements.
    /// </summary>
    /// <param name="sqlStatement"></param>
    /// <returns></returns>
    public List<DataRow> ExecuteStatement(string sqlStatement)
    {
      if (_standalone) { return null; }

      List<DataRow> list = new List<DataRow>();

      OdbcDataReader odbcReader = null;
      bool wasConnected = IsConnected();
      try
      {
        if (!wasConnected)
          ConnectToServer();
        if (IsConnected())
        {
          OdbcCommand sqlCommand = new OdbcCommand();
          sqlCommand.CommandText = sqlStatement;
          sqlCommand.Connection = this._connection;

          //
          // Wenn das Debug-Logfile aktiviert ist, dann wird der Statement-String dort
          // mitgeschrieben.
          //
          if (null != _odbcStatementDebugFilePath)
          {
            using (StreamWriter w = new StreamWriter(_odbcStatementDebugFilePath, true))
            {
              StringBuilder sb = new StringBuilder("Per ODBCSQLDbConnector.ExecuteStatement(): ");
              sb.Append(sqlStatement);
              w.WriteLine(sb);
            }
          }

          odbcReader = sqlCommand.ExecuteReader();

          ColumnList columnList = new ColumnList();
          // Columns are built from the names in the result set, with an empty table name, since an
          // arbitrary statement has no single source table.
          for (int iField = 0; iField < odbcReader.FieldCount; iField++)
          {
            columnList.Add(new DataColumn(odbcReader.GetName(iField), ""));
          }

          while (odbcReader.Read())
          {
            DataRow dataRow = new DataRow(columnList);

            for (int iCol = 0; iCol < columnList.Count; iCol++)
            {
              dataRow[columnList[iCol]] = TryReadValue(odbcReader, iCol);
            }

            list.Add(dataRow);
          }
        }
      }
      catch (Exception ex)
      {
        TraceHelper.AddError(ex.Message);
      }
      finally
      {
        if (odbcReader != null)
          odbcReader.Close();

        if (!wasConnected)
          DisconnectFromServer();
      }

      return list;
    }


    /// <summary>
    /// Speichert die Konfiguration für die Verbindung
    /// </summary>
    /// <param name="document"></param>
    /// <param name="rootElement"></param>
    /// <returns></returns>
    public bool SaveConfiguration(XmlDocument document, XmlElement rootElement)
    {
      // Writes an ODBCConfiguration element with DSN and ConnectionString children and appends it
      // under rootElement.
      XmlElement xmlRootElement = document.CreateElement(XML_ELEMENT_ROOT);

      XmlElement xmlElement = document.CreateElement(XML_ELEMENT_DSN);
      xmlElement.InnerText = ODBCDSN;
      xmlRootElement.AppendChild(xmlElement);

      xmlElement = document.CreateElement(XML_ELEMENT_CONNECTIONSTRING);
      xmlElement.InnerText = ODBCConnectionString;
      xmlRootElement.AppendChild(xmlElement);

      rootElement.AppendChild(xmlRootElement);

      return true;
    }

    /// <summary>
    /// Lädt die Informationen für die Verbindung und baut die Verbindung auf.
    /// </summary>
    /// <param name="document"></param>
    /// <returns></returns>
    public bool LoadConfiguration(XmlDocument document)
    {
      // Only the first ODBCConfiguration element is read; unknown child elements are ignored, and
      // missing ones leave the properties unchanged.
      XmlNodeList nodeList = document.GetElementsByTagName(XML_ELEMENT_ROOT);
      if (0 < nodeList.Count)
      {
        foreach (XmlNode xmlNode in nodeList[0].ChildNodes)
        {
          switch (xmlNode.Name)
          {
            case XML_ELEMENT_DSN:
              ODBCDSN = xmlNode.InnerText;
              break;
            case XML_ELEMENT_CONNECTIONSTRING:
              ODBCConnectionString = xmlNode.InnerText;
              break;
          }
        }
      }
      // The connection attempt's result is discarded; the method returns true even when connecting
      // fails.
      ConnectToServer();
      return true;
    }

    #endregion

    /// <summary>
    /// Enum für das Handling von Anforderungen in den SQL-Statements, wann nur eine
    /// bestimmte Anzahl von Zeilen gelesen werden soll.
    /// </summary>
    private enum RowLimitMode
    {
      /// <summary>
      /// Undefined means not probed yet, None means neither LIMIT nor TOP worked, and Limit or Top
      /// names the syntax that succeeded.
      /// </summary>
      Undefined,
      None,
      Limit,
      Top,
    }
  }
}
