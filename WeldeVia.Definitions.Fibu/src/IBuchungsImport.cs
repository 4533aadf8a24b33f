/*
 * Configures and runs an import of bookings. Callers set the driver name, config file, default
 * batch name and date and the behaviour flags, then call StartImport with a client number and an
 * import file. AbbruchPosition and Fehlermeldungen are get-only, so they are read after
 * StartImport has run.
 */
using System;
using System.Collections.Generic;

namespace WeldeVia.Definitions.Fibu
{
    public interface IBuchungsImport : IDisposable
    {
        string Treibername { get; set; }
        string ConfigDatei { get; set; }
        string DefaultStapelname { get; set; }
        DateTime DefaultBuchungsdatum { get; set; }
        string Variante { get; set; }
        bool ExclusiveIfPossible { get; set; }
        bool AnhaengenAnDefaultStapelname { get; set; }
        bool SofortAktualisieren { get; set; }
        bool SichernUndLoeschen { get; set; }
        string SicherungsPfad { get; set; }
        bool Mandantenwechsel { get; set; }
        bool NurNeueKonten { get; set; }
        bool ASCIIFormat { get; set; }

        bool BeiFehlernAbbrechenDefault { get; set; }
        bool BeiAktualisierungsfehlerAbbrechenDefault { get; set; }
        bool BeiTreiberfehlerAbbrechenDefault { get; set; }
        bool WarnungenUnterdrueckenDefault { get; set; }

        int AbbruchPosition { get; }
        /// <summary>
        /// BelegOrdner is write-only, so callers cannot read back the value they set.
        /// </summary>
        string BelegOrdner { set; }

        /// <summary>
        /// This obsolete overload lacks isKanzlei; new code calls the three-argument form.
        /// </summary>
        [Obsolete]
        int StartImport(uint mandantNr, string importDateiName);
        int StartImport(uint mandantNr, bool isKanzlei, string importDateiName);

        List<string> Fehlermeldungen { get; }
    }
}
