using System.Collections.Generic;

namespace Common.Business.Anl.ImportTool.Configuration
{
    /// <summary>
    /// Stellt Funktionalitäten für die Zugriffe auf SQL-Server bereit.
    /// </summary>
    public interface IDbConnector
    {            
        /// <summary>
        /// Verbindet sich mit dem lokalen/entfernten SQL-Server Instanz. Der Server muss dazu auf dem
        /// betreffenden Rechner laufen.
        /// </summary>
        bool ConnectToServer();

        /// <summary>
        /// Beendet die aktuell bestehende Verbindung zum SQL-Server.
        /// </summary>
        bool DisconnectFromServer();

        /// <summary>
        /// Prüft, ob bereits eine Verbindung zum SQL Server besteht.
        /// </summary>
        bool IsConnected();

        /// <summary>
        /// May return null. The SQL Server implementation does so in standalone mode and otherwise
        /// logs errors and returns an empty or partial list.
        /// </summary>
        ColumnList GetColumns(string tableName);
        /// <summary>
        /// columnList decides both which columns are selected and their order in each returned row.
        /// </summary>
        List<DataRow> GetDataRows(string schema, string table, int nStartPosition, int nCount, ColumnList columnList, FilterItemList filterItems);

        List<SourceFileSQL> GetTableNames();
    }
}
