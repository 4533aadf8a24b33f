/*
 * Holds the settings for reading from an ODBC database through one connector, which is created on
 * the first use of ODBCConnection and then kept. The connector loads and saves its own part of the
 * XML before the base settings, and BeginReading and EndReading open and close its server
 * connection.
 */
using System.Xml;

namespace Common.Business.Anl.ImportTool.Configuration
{
    /// <summary>
    /// Quelle ODBC Datenbank
    /// </summary>
    public class ImportConfigurationODBC : ImportConfigurationBase
    {
        /// <summary>
        /// Stays null until ODBCConnection is read.
        /// </summary>
        private ODBCSQLDbConnector _connector;


        /// <summary>
        /// Ctor
        /// </summary>
        public ImportConfigurationODBC(XmlDocument defaultDataFields) : base(SourceType.ODBCDataBase, defaultDataFields)
        {
        }

        public override bool BeginReading()
        {
            bool success = false;
            // If nothing has read ODBCConnection yet, there is no connector, so this returns false
            // without connecting.
            if (_connector != null)
            {
                success = _connector.ConnectToServer();
            }
            return success;
        }

        public override bool EndReading()
        {
            bool success = false;
            // Disconnects only when connected; otherwise it returns false.
            if (_connector != null && _connector.IsConnected())
            {
                success = _connector.DisconnectFromServer();
            }
            return success;
        }

        public override SourceFiles SourceFileList
        {
            get
            {
                // Built only when the source type is ODBCDataBase; otherwise this returns null.
                if (_sourceItems == null && ConfigSourceType == SourceType.ODBCDataBase)
                {
                    _sourceItems = new SourceFiles(ODBCConnection);
                }
                return _sourceItems;
            }
        }

        public ODBCSQLDbConnector ODBCConnection
        {
            get
            {
                if (_connector == null)
                {
                    _connector = new ODBCSQLDbConnector(IsStandalone);
                }
                return _connector;
            }
        }

        /// <summary>
        /// Returns true whatever the connector and the base report.
        /// </summary>
        protected override bool SaveConfiguration(XmlDocument document, XmlElement rootElement)
        {
            ODBCConnection.SaveConfiguration(document, rootElement);
            base.SaveConfiguration(document, rootElement);
            return true;
        }

        public override bool LoadConfiguration(XmlDocument document)
        {
            ODBCConnection.LoadConfiguration(document);
            base.LoadConfiguration(document);
            return true;
        }
    }
}
