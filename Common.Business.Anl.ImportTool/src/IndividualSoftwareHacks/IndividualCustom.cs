/*
 * Adjusts the import for one source. Before transfer it replaces the configured fiscal years with
 * the target client's current fiscal year, marked for transfer. Its overrides report that empty
 * import data does not overwrite existing data, that import may be split per AfA variant, and that
 * duplicate WG numbers can occur.
 */
using Common.Business.Anl.ImportTool.Configuration;
using static Common.Business.Anl.ImportTool.Configuration.ImportOptions;
using WeldeVia.Definitions;
using WeldeVia.Definitions.Fibu;
using System;

namespace Common.Business.Anl.ImportTool.IndividualSoftwareHacks {
    class IndividualCustom : IndividualSoftwareHacksBase {
        public override void InitWjTransferSettings(ImportConfigurationBase configuration, ulong externeMandantenNr, ulong dorrinexMandantenNr) {
            // System.Convert.ToUInt32 throws OverflowException for client numbers above
            // uint.MaxValue; the helper is disposed when the block ends.
            using (WeldeViaHelper weldevia = new WeldeViaHelper(System.Convert.ToUInt32(dorrinexMandantenNr))) {
                var fibuProject = weldevia.GetFibuProject(weldevia.GetMandant());
                // Without a fibu project or a current fiscal year the configured list is left
                // untouched.
                if (fibuProject != null && fibuProject.AktuellesWJ != null) {
                    var configWj = new ConfigWirtschaftsjahr(fibuProject.AktuellesWJ.Beginn, fibuProject.AktuellesWJ.Ende, 0);
                    configWj.TransferWj = true;
                    if (configuration.ImportOptions.Wirtschaftsjahre == null) {
                        configuration.ImportOptions.Wirtschaftsjahre = new ConfigWirtschaftsjahrList();
                    }
                    // Clearing first leaves exactly one entry, so any fiscal years configured
                    // earlier are discarded.
                    configuration.ImportOptions.Wirtschaftsjahre.Clear();
                    configuration.ImportOptions.Wirtschaftsjahre.Add(configWj);
                }
            }
        }

        public override bool OverwriteDataIfImportDataIsEmpty() {
            return false;
        }

        public override bool ErlaubeGetrenntenImportJeAfAVariante() {
            return true;
        }

        public override bool SindDoppelteWgNummernMoeglich() {
            return true;
        }
    }
}
