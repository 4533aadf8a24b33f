/*
 * Imports a booking file into a client's Fibu project. The static factory picks an importer
 * subclass from the library's source type. Import then walks from the connection through the
 * library, the client and its project to the booking-import object. At each step it logs and stops
 * if the object is missing. Once it reaches the booking-import object, it hands that object to the
 * subclass's ConfigureAndCallImport and logs the outcome. The connection, client identity and file
 * path are fixed in the constructor and shared by Import and the subclasses.
 */
using System;
using System.IO;
using Common.Business.Global.QueueWatcher;
using Common.Business.ReWe.ML.Business.Tools;
using WeldeVia.Definitions;
using WeldeVia.Definitions.Fibu;

namespace Common.Business.ReWe.ML.Business.Download.Import
{
    /// <summary>
    /// Imports a written booking file into the client's Fibu project. Subclasses set up the import
    /// for their source type.
    /// </summary>
    internal abstract class FileImporter
    {
        /// <summary>
        /// Import treats a null connection as a logged failure and returns without throwing.
        /// </summary>
        private readonly DBConnection _dbConnection;
        protected readonly MandantIdent MandantIdent;
        protected readonly string ImportFilePath;

        internal FileImporter(DBConnection dbConnection, MandantIdent mandantIdent, string importFilePath)
        {
            _dbConnection = dbConnection;
            ImportFilePath = importFilePath;
            MandantIdent = mandantIdent;
        }

        /// <summary>
        /// The factory reads the library from the connection here, and Import reads it again later.
        /// Only Dorrinex and Akte are mapped. Any other source type throws
        /// ArgumentOutOfRangeException before an importer exists.
        /// </summary>
        internal static FileImporter GetSuitableFileImporter(DBConnection dbConnection, MandantIdent mandantIdent, string importFilePath)
        {
            var library = dbConnection.GetBOLibrary();
            switch (library.SourceType)
            {
                case Implementierung.Dorrinex:
                    return new FileImporterDorrinex(dbConnection, mandantIdent, importFilePath);

                case Implementierung.Akte:
                    return new FileImporterAkte(dbConnection, mandantIdent, importFilePath);

                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Each missing step from connection to Fibu project is logged and ends the import without
        /// throwing.
        /// </summary>
        internal void Import()
        {
            if (_dbConnection != null)
            {
                var library = _dbConnection.GetBOLibrary();
                if (library != null)
                {
                    // The client is looked up by number together with the flag from MandantIdent,
                    // so both must match the intended client.
                    IMandant mandant = library.GetMandant(MandantIdent.MandantenNr, MandantIdent.IsKanzleiMandant);
                    if (mandant != null)
                    {
                        IProject project = mandant.GetProject(ProjektSachgebiet.Fibu, 0);
                        // An abstract project is logged with the same message as a missing one. A
                        // concrete project that is not an IFibuProject is logged separately below.
                        if (project != null && !project.IsAbstract)
                        {
                            IFibuProject fibuProject = project as IFibuProject;
                            if (fibuProject != null)
                            {
                                IBuchungsImport buchungsImport = fibuProject.GetBuchungsImport();

                                // The subclass both configures and runs the import on this object.
                                // Its result code alone decides which branch below is logged.
                                int importResult = ConfigureAndCallImport(buchungsImport);
                                // Any nonzero code from ConfigureAndCallImport counts as failure,
                                // and the collected error messages are logged one per line.
                                if (importResult != 0)
                                {
                                    Static.TraceError("ML-Buchungsimport " + ImportFilePath + " fehlerhaft");
                                    // Fehlermeldungen is only read when the result code is
                                    // nonzero. Messages from a successful run are never logged.
                                    if (buchungsImport.Fehlermeldungen.Count > 0)
                                    {
                                        foreach (var fehler in buchungsImport.Fehlermeldungen)
                                        {
                                            Static.TraceError("Fehler: " + fehler);
                                        }
                                    }
                                }
                                else
                                {
                                    Static.TraceInformation("ML-Buchungsimport " + ImportFilePath + " war erfolgreich");
                                }
                            }
                            else
                            {
                                Static.TraceError("Fibuprojekt konnte nicht gelesen werden.");
                            }
                        }
                        else
                        {
                            Static.TraceError("Projekt konnte nicht gelesen werden.");
                        }
                    }
                    else
                    {
                        Static.TraceError("Mandant konnte nicht gelesen werden.");
                    }
                }
                else
                {
                    Static.TraceError("BOLibrary konnte nicht gelesen werden.");
                }
            }
            else
            {
                Static.TraceError("Keine DBConnection vorhanden.");
            }
        }

        /// <summary>
        /// Subclasses return 0 for success. Any other value makes Import log a failure together
        /// with every entry in buchungsImport.Fehlermeldungen.
        /// </summary>
        protected abstract int ConfigureAndCallImport(IBuchungsImport buchungsImport);

        /// <summary>
        /// The config file lives under the resolved application path, for example
        /// &lt;path&gt;\import\fibu\MLImport.cfg.
        /// </summary>
        protected string GetConfigFile()
        {
            // The folder is resolved from the application name "dorrinex" in the base class, so it
            // is the same whatever the source type.
            var dorrinexPath = HelperFunctions.ResolveLegacyApplicationPath("dorrinex");
            return Path.Combine(dorrinexPath, "import", "fibu", "MLImport.cfg");
        }
    }
}
