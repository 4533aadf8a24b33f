/*
 * Runs the booking import for the Akte source. It sets default options on the import object,
 * starts the import for the client number, client type and file path, and returns the import's
 * result code unchanged.
 */
using System;
using Common.Business.Global.QueueWatcher;
using Common.Business.ReWe.ML.Business.Tools;
using WeldeVia.Definitions.Fibu;

namespace Common.Business.ReWe.ML.Business.Download.Import
{
    internal class FileImporterAkte : FileImporter
    {
        public FileImporterAkte(DBConnection dbConnection, MandantIdent mandantIdent, string importFilePath) :
            base(dbConnection, mandantIdent, importFilePath)
        {
        }

        protected override int ConfigureAndCallImport(IBuchungsImport buchungsImport)
        {
            buchungsImport.WarnungenUnterdrueckenDefault = true;
            // The default booking date is the current local time, taken anew on each call.
            buchungsImport.DefaultBuchungsdatum = DateTime.Now;

            var result = buchungsImport.StartImport(MandantIdent.MandantenNr, MandantIdent.IsKanzleiMandant, ImportFilePath);
            // Any non-zero code counts as a problem here. Each message in Fehlermeldungen is
            // traced with client number and file path, but the code is still returned as it is.
            if (result != 0)
            {
                foreach (var errorMessage in buchungsImport.Fehlermeldungen)
                {
                    Static.TraceError($"Problem beim Import der Buchungen M/K{MandantIdent.MandantenNr} {ImportFilePath}: {errorMessage}");
                }
            }
            return result;
        }
    }
}
