/*
 * Collects the validation results of one AfA variant per fiscal year, and within a year the
 * external assets in a three-level dictionary keyed by account, number and additional number.
 * AddWgStamm and AddVirtualWgStamm register an asset and ignore one already present under the same
 * keys. AddWgMissingInSoftware and FindWgInfo later reach the same entries through those keys.
 * ValidationWgInfo carries the differences of one asset through what it inherits from
 * ValidationInfoBase.
 */
using System;
using System.Collections.Generic;
using Common.Business.Anl.ImportTool.Configuration;
using WeldeVia.Definitions.Anl;

namespace Common.Business.Anl.ImportTool.Validation
{
    /// <summary>
    /// Prüfergebnis einer AfA-Variante, je Wirtschaftsjahr (Schlüssel: Beginn).
    /// </summary>
    public class ValidationVariante
    {
        public ValidationVariante(ulong nummer)
        {
            Nummer = nummer;
        }

        public ulong Nummer { get; }
        /// <summary>
        /// Keyed by the fiscal year's Beginn; GetWjInfo returns null for a year that was never
        /// added.
        /// </summary>
        public Dictionary<DateTime, ValidationWjInfo> Wirtschaftsjahre { get; } = new Dictionary<DateTime, ValidationWjInfo>();

        public ValidationWjInfo GetWjInfo(DateTime wjBeginn)
        {
            Wirtschaftsjahre.TryGetValue(wjBeginn, out ValidationWjInfo wjInfo);
            return wjInfo;
        }
    }

    /// <summary>
    /// Prüfergebnis eines Wirtschaftsjahres: die Wirtschaftsgüter des Fremdsystems (Konto → Nummer →
    /// Zusatznummer) und die nur auf einer Seite vorhandenen.
    /// </summary>
    public class ValidationWjInfo
    {
        public ValidationWjInfo(DateTime von, DateTime bis, ConfigWirtschaftsjahr.WjState state, ulong vistaDbWjId)
        {
            WjBeginn = von;
            WjEnde = bis;
            WjState = state;
            VistaDbWjId = vistaDbWjId;
        }

        public bool Analyzed { get; set; }
        public ulong VistaDbWjId { get; }
        public DateTime WjBeginn { get; }
        public DateTime WjEnde { get; }
        public ConfigWirtschaftsjahr.WjState WjState { get; }
        /// <summary>
        /// Raised only by AddWgStamm for a newly added asset, so duplicates and virtual assets are
        /// not counted.
        /// </summary>
        public ulong AnzahlWgFremdsystem { get; set; }
        public ulong AnzahlWgSoftware { get; set; }
        public List<ValidationLineWgZuViel> WgTooMuchInSoftware { get; } = new List<ValidationLineWgZuViel>();
        public List<ValidationLineWgZuViel> WgMissingInSoftware { get; } = new List<ValidationLineWgZuViel>();
        /// <summary>
        /// The key order is FibuKonto, then Nummer, then ZusatzNummer; a missing Nummer or
        /// ZusatzNummer is stored under 0.
        /// </summary>
        public Dictionary<ulong, Dictionary<ulong, Dictionary<ulong, ValidationWgInfo>>> ExterneWg { get; } = new Dictionary<ulong, Dictionary<ulong, Dictionary<ulong, ValidationWgInfo>>>();

        public void AddWgStamm(WirtschaftsgutStamm wgStamm, ulong fibuKonto, uint afaVariante)
        {
            if (AddWgInfo(wgStamm, fibuKonto, afaVariante) != null)
                AnzahlWgFremdsystem++;
        }

        /// <summary>
        /// Ein nur durch eine Umbuchung entstehendes Wirtschaftsgut; es zählt nicht als Wirtschaftsgut des Fremdsystems.
        /// </summary>
        public void AddVirtualWgStamm(WirtschaftsgutStamm wgStamm, ulong fibuKonto, uint afaVariante)
        {
            AddWgInfo(wgStamm, fibuKonto, afaVariante);
        }

        public void AddWgMissingInSoftware(IAnlWirtschaftsjahr anlWj, WirtschaftsgutStamm wgStamm, ulong fibuKonto)
        {
            // The line is added even when no info exists for the asset; the flag is set only on an
            // existing info.
            WgMissingInSoftware.Add(new ValidationLineWgZuViel(anlWj, wgStamm, fibuKonto));
            ValidationWgInfo wgInfo = FindWgInfo(fibuKonto, wgStamm.Nummer ?? 0, wgStamm.ZusatzNummer ?? 0);
            if (wgInfo != null)
                wgInfo.MissingInSoftware = true;
        }

        public ValidationWgInfo FindWgInfo(ulong fibuKonto, ulong nummer, ulong zusatzNummer)
        {
            if (ExterneWg.TryGetValue(fibuKonto, out var nummern) && nummern.TryGetValue(nummer, out var zusatzNummern)
                && zusatzNummern.TryGetValue(zusatzNummer, out ValidationWgInfo wgInfo))
                return wgInfo;
            return null;
        }

        /// <summary>
        /// Legt die Info an; null, wenn das Wirtschaftsgut schon eingetragen ist.
        /// </summary>
        private ValidationWgInfo AddWgInfo(WirtschaftsgutStamm wgStamm, ulong fibuKonto, uint afaVariante)
        {
            // Null numbers count as 0 in the key, so on one account all assets without numbers
            // share one entry.
            ulong nummer = wgStamm.Nummer ?? 0, zusatzNummer = wgStamm.ZusatzNummer ?? 0;
            if (FindWgInfo(fibuKonto, nummer, zusatzNummer) != null)
                return null;
            if (!ExterneWg.TryGetValue(fibuKonto, out var nummern))
                ExterneWg.Add(fibuKonto, nummern = new Dictionary<ulong, Dictionary<ulong, ValidationWgInfo>>());
            if (!nummern.TryGetValue(nummer, out var zusatzNummern))
                nummern.Add(nummer, zusatzNummern = new Dictionary<ulong, ValidationWgInfo>());
            // The short name is preferred as Bezeichnung; the full name is used when the short one
            // is null or empty.
            var wgInfo = new ValidationWgInfo
            {
                FibuKonto = fibuKonto,
                AnlNummer = nummer,
                AnlZusatzNummer = zusatzNummer,
                Bezeichnung = string.IsNullOrEmpty(wgStamm.KurzBezeichnung) ? wgStamm.Bezeichnung : wgStamm.KurzBezeichnung,
                AfAVariante = afaVariante
            };
            zusatzNummern.Add(zusatzNummer, wgInfo);
            return wgInfo;
        }
    }

    /// <summary>
    /// Abweichungen und Hinweise zu einem Wirtschaftsgut des Fremdsystems.
    /// </summary>
    public class ValidationWgInfo : ValidationInfoBase
    {
        public ulong FibuKonto { get; set; }
        public ulong AnlNummer { get; set; }
        public ulong AnlZusatzNummer { get; set; }
        public string Bezeichnung { get; set; }
        public uint AfAVariante { get; set; }
        public bool MissingInSoftware { get; set; }
    }
}
