/*
 * Adjusts the shared import behaviour for one source program by overriding base hooks with fixed
 * answers, and by changing the variant object the base creates for an external number.
 */
using Common.Business.Anl.ImportTool.Configuration;
using static Common.Business.Anl.ImportTool.Configuration.ImportOptions;
using Common.Business.Anl.ImportTool.Convert;
using WeldeVia.Definitions;
using WeldeVia.Definitions.Anl;
using WeldeVia.Definitions.Fibu;

namespace Common.Business.Anl.ImportTool.IndividualSoftwareHacks {
    class IndividualACF : IndividualSoftwareHacksBase {
        public override bool CanImportIfNoPeriodenDaten() {
            return false;
        }

        public override bool AlwaysDeleteExistingBewegungen() {
            return true;
        }

        /// <summary>
        /// Variants missing from the configuration are still created, imported under the external
        /// number itself and marked for transfer.
        /// </summary>
        public override ConfigAfAVariante NichtkonfigurierteAfAVarianteAnlegen(ulong externeNummer) {
            // The base class builds the variant first; only its number and transfer flag are
            // overwritten afterwards, so all other fields keep the values the base set.
            ConfigAfAVariante afaVar = base.NichtkonfigurierteAfAVarianteAnlegen(externeNummer);

            afaVar.DorrinexNumber = externeNummer;
            afaVar.Uebernehmen = true;

            return afaVar;
        }
    }
}
