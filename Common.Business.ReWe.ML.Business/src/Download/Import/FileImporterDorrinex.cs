/*
 * Runs the booking import for the Dorrinex source through the ASCII import driver, using the
 * configuration file from GetConfigFile. The batch is named after the current time, and the start
 * result is mapped to the code that gets returned.
 */
using System;
using Common.Business.Global.QueueWatcher;
using Common.Business.ReWe.ML.Business.Tools;
using WeldeVia.Definitions.Fibu;

namespace Common.Business.ReWe.ML.Business.Download.Import
{
    internal class FileImporterDorrinex : FileImporter
    {
        public FileImporterDorrinex(DBConnection dbConnection, MandantIdent mandantIdent, string importFilePath) :
            base(dbConnection, mandantIdent, importFilePath)
        {
        }

        protected override int ConfigureAndCallImport(IBuchungsImport buchungsImport)
        {
            // The batch name carries the local time to the second, so two imports started within
            // the same second get the same name.
            buchungsImport.DefaultStapelname = String.Format("Machine-Learning {0:dd.MM.yyyy HH:mm:ss}", DateTime.Now);
            buchungsImport.Variante = "extension";
            buchungsImport.Treibername = "Fibu ASCII-Import";
            buchungsImport.ConfigDatei = GetConfigFile();
            int blockWarnungNr = buchungsImport.StartImport(MandantIdent.MandantenNr, MandantIdent.IsKanzleiMandant, ImportFilePath);
            // A start result of 1000 is treated like 0, so both go on to the abort check below.
            if (blockWarnungNr == 1000)
            {
                blockWarnungNr = 0;
            }

            // A successful start still returns -667 when AbbruchPosition is 0 or more, so 1000
            // with AbbruchPosition 5 gives -667. Every other non-zero result passes through
            // unchanged.
            if (blockWarnungNr == 0 && buchungsImport.AbbruchPosition > -1)
            {
                blockWarnungNr = -667;
            }
            return blockWarnungNr;
        }
    }
}
