/*
 * Exposes the SQL Server connection settings of the worker's import configuration as editable
 * properties. The constructor copies the settings in, and SaveSQLConfiguration writes them back.
 * GetDataBaseList uses the current property values to connect, read the database names and
 * disconnect. When the configuration is not an ImportConfigurationSQL, the properties keep their
 * defaults, the database list is empty and saving changes nothing.
 */
using System.Collections.Generic;
using Common.Business.Anl.ImportTool.Configuration;

namespace Common.App.Anl.ImportTool.Model {
    public class BindSQLConfiguration {
        private readonly Worker _worker;

        public BindSQLConfiguration(Worker worker) {
            _worker = worker;
            var cfgSQL = _worker.Configuration as ImportConfigurationSQL;
            if (cfgSQL != null) {
                this.WindowsAuthentification = cfgSQL.SQLConnection.SQLUseWindowsAuthentification;
                this.ServerName = cfgSQL.SQLConnection.SQLServerName;
                this.DataBase = cfgSQL.SQLConnection.SQLDataBaseName;
                this.UserName = cfgSQL.SQLConnection.SQLUserName;
                this.Password = cfgSQL.SQLConnection.SQLPassword;
            }
        }

        public List<string> GetAvailableServerList() {
            return MsSQLDbConnector.GetAvailableServerList();
        }

        public List<string> GetDataBaseList() {
            var dbNames = new List<string>();
            var cfgSql = _worker.Configuration as ImportConfigurationSQL;
            // The connection is built from the edited properties, not from the saved
            // configuration, so databases can be listed before saving. If connecting fails, the
            // empty list is returned.
            if (cfgSql != null && cfgSql.SQLConnection.ConnectToServer(this.ServerName, this.WindowsAuthentification, this.UserName, this.Password)) {
                    dbNames = cfgSql.SQLConnection.GetDataBaseNames();
                    cfgSql.SQLConnection.DisconnectFromServer();
            }
            return dbNames;
        }

        public bool WindowsAuthentification { get; set; }
        public string ServerName { get; set; }
        public string DataBase { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }

        public bool SaveSQLConfiguration() {
            var cfgSQL = _worker.Configuration as ImportConfigurationSQL;
            if (cfgSQL != null) {
                cfgSQL.SQLConnection.SQLUseWindowsAuthentification = WindowsAuthentification;
                cfgSQL.SQLConnection.SQLServerName = this.ServerName;
                cfgSQL.SQLConnection.SQLUserName = this.UserName;
                cfgSQL.SQLConnection.SQLPassword = this.Password;
                // A null database name is stored as an empty string; the other values are written
                // exactly as they are.
                cfgSQL.SQLConnection.SQLDataBaseName = this.DataBase ?? string.Empty;
            }
            // Returns true even when the configuration is not SQL-based and nothing was written.
            return true;
        }
    }
}
