/*
 * Adapts the import to a layout where each client database sits in its own subfolder of the data
 * path. Conversion visits the subfolders in ddMMyyyy date order, while the result-collecting
 * variant visits them in enumeration order and concatenates each call's list. The class also fills
 * a missing SonderAfAArt, subtracts certain booking-key amounts from AfAZugang and fixes two
 * defaults.
 */
using Common.Business.Anl.ImportTool.Configuration;
using static Common.Business.Anl.ImportTool.Configuration.ImportOptions;
using Common.Business.Anl.ImportTool.Convert;
using WeldeVia.Definitions;
using WeldeVia.Definitions.Anl;
using WeldeVia.Definitions.Fibu;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Common.Business.Anl.ImportTool.IndividualSoftwareHacks {
    class IndividualAgenda : IndividualSoftwareHacksBase {
        public override void IterateAllDirectories(string externalDataPath, string vistaDBFileName, DirectoryIterateDelegate convertDelegate) {
            foreach (string dir in Directory.EnumerateDirectories(externalDataPath)
                .OrderBy(s => s, new DirectorySortddmmyyyy())) {

                // The file path is only joined, not checked, so the delegate also runs for
                // subfolders that lack the file.
                string file = Path.Combine(dir, vistaDBFileName);

                // Aufruf pro Mandantendatenbank
                convertDelegate(dir, file);
            }
        }

        public override List<T> IterateAllDirectories<T>(string externalDataPath, string vistaDBFileName, DirectoryIterateDelegateWithResult<T> dirDelegate) {
            List<T> returnValue = new List<T> ();

            // Unlike the overload above this is not sorted, so result order follows
            // Directory.EnumerateDirectories.
            foreach (string dir in Directory.EnumerateDirectories(externalDataPath)) {
                string file = Path.Combine(dir, vistaDBFileName);

                List<T> tempReturnValue = dirDelegate(dir, file);

                // AddRange throws ArgumentNullException if a delegate returns null instead of an
                // empty list.
                returnValue.AddRange(tempReturnValue);
            }

            return returnValue;
        }

        public override string GetCorrectExternalDataPath(string externalDataPathBase, string vistaDBFileExtension) {
            return ExternalDataPathTool.GetExternalDataPathFromSubFolder(externalDataPathBase, vistaDBFileExtension);
        }

        internal override void HandleMissingSonderAfAArt(VariantenDaten variantenDaten) {
            // Für Agenda kommt es bei SAfASatz vor, dass keine SAfAArt gefüllt worden ist
            // Wenn es Werte für SAfASatz UND SAfABGZJahre gibt bzw. UND SAfABGZ, dann als SAfAArt 'Zusätzlich' setzen, da es wohl so angedacht war.
            if (variantenDaten.SonderAfASatz > 0) {
                // Example: SonderAfASatz 20 with SonderAfABGZJahre 0 and SonderAfABGZ 0 leaves the
                // type unchanged; any positive BGZ value sets it, overwriting a type that is
                // already present.
                if (variantenDaten.SonderAfABGZJahre > 0 || variantenDaten.SonderAfABGZ > 0) {
                    variantenDaten.SonderAfAArt = "SAFAART_ZUSAETZLICH_NORMAL_AFA";
                }
            }
        }

        /// <summary>
        /// Returns AfAZugang minus the AfABetrag of movements dated inside the fiscal year, both
        /// bounds inclusive, whose BuSchl is one of three keys; a null AfABetrag counts as 0.
        /// </summary>
        internal override decimal? CalcNormalAfAZugang(PeriodenDaten periodenDaten, List<Bewegung> bewegungen, DateTime wjVon, DateTime wjBis) {
            decimal? befAfaZugang = periodenDaten.AfAZugang;

            // A null AfAZugang is returned as null without looking at the movements.
            if (befAfaZugang != null) {
                var moeglichenDenkfehler = bewegungen.Where(bewegung => bewegung.Datum >= wjVon && bewegung.Datum <= wjBis).Where(bewegung =>
                            "BUSCHL_IAB".Equals(bewegung.BuSchl) ||
                            "BUSCHL_STILLERESERVEN".Equals(bewegung.BuSchl) ||
                            "BUSCHL_BETRPRUEFUNG".Equals(bewegung.BuSchl)
                        ).Sum(bewegung => bewegung.AfABetrag ?? 0);

                // Example: AfAZugang 1000 with an in-year BUSCHL_IAB movement of 200 and one of 50
                // dated after wjBis gives 800.
                befAfaZugang = befAfaZugang - moeglichenDenkfehler;
            }

            return befAfaZugang;
        }

        public override GWGAbgangsfiktionEnum GetDefaultGWGAbgangsfiktion() {
            return GWGAbgangsfiktionEnum.Keine;
        }

        public override bool IsAfASatzGerundet() {
            return true;
        }
    }
}
