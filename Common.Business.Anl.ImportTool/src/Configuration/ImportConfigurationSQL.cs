/*
 * Holds the settings for reading from an MS SQL database through one connector, which is created
 * on the first use of SQLConnection and then kept. The connector loads and saves its own part of
 * the XML before the base settings, and BeginReading and EndReading open and close its server
 * connection.
 */
using System.Xml;
using Dorrinex.Diagnostics;

namespace Common.Business.Anl.ImportTool.Configuration
{
    /// <summary>
    /// Quelle Ms-SQL-Datenbank
    /// </summary>
    public class ImportConfigurationSQL : ImportConfigurationBase
    {
        /// <summary>
        /// Stays null until SQLConnection is read.
        /// </summary>
        private MsSQLDbConnector _connector;

        /// <summary>
        /// Ctor
        /// </summary>
        public ImportConfigurationSQL(XmlDocument defaultDataFields) : base(SourceType.SQLDataBase, defaultDataFields)
        {
        }

        public override bool BeginReading()
        {
            bool success = false;
            // If nothing has read SQLConnection yet, there is no connector, so this returns false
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
                // Built only when the source type is SQLDataBase; otherwise this returns null.
                if (_sourceItems == null && ConfigSourceType == SourceType.SQLDataBase)
                {
                    _sourceItems = new SourceFiles(SQLConnection);
                }
                return _sourceItems;
            }
        }

        public MsSQLDbConnector SQLConnection
        {
            get
            {
                if (_connector == null)
                {
                    _connector = new MsSQLDbConnector(IsStandalone);
                }
                return _connector;
            }
        }

        protected override bool SaveConfiguration(XmlDocument document, XmlElement rootElement)
        {
            SQLConnection.SaveConfiguration(document, rootElement);
            base.SaveConfiguration(document, rootElement);
            return true;
        }

        /// <summary>
        /// Returns true whatever the connector and the base report.
        /// </summary>
        public override bool LoadConfiguration(XmlDocument document)
        {
            SQLConnection.LoadConfiguration(document);
            base.LoadConfiguration(document);
            return true;
        }
    }
}
