/*
 * Presents a Worker's general import settings as editable values: the source type, CSV separator
 * and source directory, plus SQL and ODBC sub-bindings built from the same worker. The constructor
 * copies values out of the worker's configuration, and SaveConfiguration writes them back.
 * SaveConfiguration first calls the SQL and ODBC bindings' save methods, then handles the
 * file-system settings. The source type is different: it is never held here. Every read and write
 * of SourceType goes straight to the worker's CurrentSourceType and takes effect at once, while
 * the directory and separator reach the configuration only on save.
 */
using Common.Business.Anl.ImportTool.Configuration;
namespace Common.App.Anl.ImportTool.Model
{
    public class BindGeneralConfiguration
    {
        public delegate void ValueChangedDelegate();

        private readonly Worker _worker;

        private string _sourceDirectory;

        public event ValueChangedDelegate SourceTypeChanged;

        public string CsvSeparator { get; set; } = ";";

        public BindSQLConfiguration SQLConfiguration { get; set; }

        public BindODBCConfiguration ODBCConfiguration { get; set; }

        /// <summary>
        /// Reads through to the worker every time, so it always matches the latest SourceType
        /// assignment.
        /// </summary>
        public ImportConfigurationBase.SourceType eSourceType
        {
            get
            {
                return this._worker.CurrentSourceType;
            }
        }

        public int SourceType
        {
            get
            {
                // Maps the enum to a numeric index. None gives -1, and FileSystem through ODBC
                // give 0 to 3. Any other enum value also reads as 0, the same as FileSystem.
                switch (this._worker.CurrentSourceType)
                {
                case ImportConfigurationBase.SourceType.None:
                    return -1;
                case ImportConfigurationBase.SourceType.FileSystem:
                    return 0;
                case ImportConfigurationBase.SourceType.FileSystemColumnDefined:
                    return 1;
                case ImportConfigurationBase.SourceType.SQL:
                    return 2;
                case ImportConfigurationBase.SourceType.ODBC:
                    return 3;
                default:
                    return 0;
                }
            }
            set
            {
                // Only 0 to 3 change the worker's type. Any other value, including the -1 that
                // None reads as, leaves the type unchanged, but SourceTypeChanged is still raised.
                switch (value)
                {
                case 0:
                    this._worker.CurrentSourceType = ImportConfigurationBase.SourceType.FileSystem;
                    break;
                case 1:
                    this._worker.CurrentSourceType = ImportConfigurationBase.SourceType.FileSystemColumnDefined;
                    break;
                case 2:
                    this._worker.CurrentSourceType = ImportConfigurationBase.SourceType.SQL;
                    break;
                case 3:
                    this._worker.CurrentSourceType = ImportConfigurationBase.SourceType.ODBC;
                    break;
                }
                // The check skips the call when nobody has subscribed, because invoking a null
                // delegate would throw.
                if (this.SourceTypeChanged != null)
                {
                    this.SourceTypeChanged();
                }
            }
        }

        public string SourceDirectory
        {
            get
            {
                return this._sourceDirectory;
            }
            set
            {
                this._sourceDirectory = value;
            }
        }

        public BindGeneralConfiguration(Worker worker)
        {
            this._worker = worker;
            this.SQLConfiguration = new BindSQLConfiguration(worker);
            this.ODBCConfiguration = new BindODBCConfiguration(worker);
            // When the configuration is not an ImportConfigurationFileSystem, SourceDirectory
            // stays null and CsvSeparator keeps its default ";".
            if (worker.Configuration is ImportConfigurationFileSystem configFileSystem)
            {
                this.SourceDirectory = configFileSystem.SourcePath;
                this.CsvSeparator = configFileSystem.CsvSeparator;
            }
        }

        public void SaveConfiguration()
        {
            this.SQLConfiguration.SaveSQLConfiguration();
            this.ODBCConfiguration.SaveODBCConfiguration();
            // The write-back depends on both the current source type and the configuration's
            // actual class. If the two don't match, nothing is written for that branch.
            if (this.eSourceType == ImportConfigurationBase.SourceType.FileSystem)
            {
                if (this._worker.Configuration is ImportConfigurationFileSystem configFileSystem)
                {
                    configFileSystem.CsvSeparator = this.CsvSeparator;
                    configFileSystem.SourcePath = this.SourceDirectory;
                    // The worker's SourceFiles is reset after the source path is written.
                    this._worker.SourceFiles = null;
                }
            }
            // The column-defined configuration receives only the path; CsvSeparator is not written
            // for this source type.
            if (this.eSourceType == ImportConfigurationBase.SourceType.FileSystemColumnDefined)
            {
                if (this._worker.Configuration is ImportConfigurationFileSystem_ColumnDefined configColumnDefined)
                {
                    configColumnDefined.SourcePath = this.SourceDirectory;
                    this._worker.SourceFiles = null;
                }
            }
        }
    }
}
