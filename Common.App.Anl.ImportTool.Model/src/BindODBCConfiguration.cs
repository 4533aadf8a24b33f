/*
 * Copies the ODBC DSN and connection string out of a Worker's configuration when it is an
 * ImportConfigurationODBC, and writes both back on save. For any other configuration type, both
 * properties start as null and saving writes nothing.
 */
using Common.Business.Anl.ImportTool.Configuration;
namespace Common.App.Anl.ImportTool.Model
{
    public class BindODBCConfiguration
    {
        private readonly Worker _worker;

        public string ODBCDSN { get; set; }
        public string ODBCConnectionString { get; set; }

        public BindODBCConfiguration(Worker worker)
        {
            _worker = worker;
            if (worker.Configuration is ImportConfigurationODBC configODBC)
            {
                ODBCDSN = configODBC.ODBCConnection.ODBCDSN;
                ODBCConnectionString = configODBC.ODBCConnection.ODBCConnectionString;
            }
        }

        public bool SaveODBCConfiguration()
        {

            if (_worker.Configuration is ImportConfigurationODBC configODBC)
            {
                configODBC.ODBCConnection.ODBCDSN = ODBCDSN;
                configODBC.ODBCConnection.ODBCConnectionString = ODBCConnectionString;
            }

            // Returns true whether or not the configuration was ODBC and anything was written.
            return true;
        }
    }
}
