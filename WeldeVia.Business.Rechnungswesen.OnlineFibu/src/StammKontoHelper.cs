/*
 * Builds KontoStammdaten from the base KontoHelper record for an IKonto or an IKRKonto, adding the
 * tax automation flag and the tax rate valid on a given date. For an IKonto with a Sachkonto it
 * also keeps the subaccounts. KontoStammdatenMitUnterkonten expands these into one record per
 * subaccount, each with a dotted number and an extended description.
 */
using System;
using WeldeVia.Business.Rechnungswesen.OnlineFibu.Definitions.DataObjects;
using WeldeVia.Definitions.Fibu;
using System.Collections.Generic;
using System.Linq;

namespace WeldeVia.Business.Rechnungswesen.OnlineFibu
{
    internal class StammKontoHelper : KontoHelper
    {
        private readonly KontoStammdaten _KontoStammdaten;
        private readonly IEnumerable<Unterkonto> _unterkonten;

        public StammKontoHelper(ulong mandantNr, bool isKanzlei, IKonto konto, DateTime gueltigAm) : base(mandantNr, isKanzlei, konto)
        {
            _KontoStammdaten = new KontoStammdaten(KontoBase);

            var skto = konto.GetSachKonto();
            // Without a Sachkonto only the base data is kept, and _unterkonten stays null, so the
            // list property yields just this one record.
            if (skto == null)
                return;
            _KontoStammdaten.HasSteuerAutomatik = skto.HasSteuerautomatik();
            _KontoStammdaten.Steuersatz = GetSteuerProzentsatz(skto.GetSteuersatz(gueltigAm));

            _unterkonten = skto.GetUnterkonten();
        }
        /// <summary>
        /// This overload never sets _unterkonten, so its list property always holds only the single
        /// record.
        /// </summary>
        public StammKontoHelper(ulong mandantNr, bool isKanzlei, IKRKonto konto, DateTime gueltigAm) : base(mandantNr, isKanzlei, konto)
        {
            var satz = GetSteuerProzentsatz(konto.GetSteuersatz(gueltigAm));

            _KontoStammdaten = new KontoStammdaten(KontoBase)
            {
                HasSteuerAutomatik = konto.HasSteuerautomatik(),
                Steuersatz = satz
            };
        }

        public KontoStammdaten KontoStammdaten
        {
            get { return _KontoStammdaten; }
        }

        /// <summary>
        /// Example: account 1200 described as X, with subaccounts 0 A and 3 B, gives 1200 described
        /// as X - A, then 1200.3 described as X - B. Without subaccount 0, the unchanged record
        /// comes first.
        /// </summary>
        public List<KontoStammdaten> KontoStammdatenMitUnterkonten
        {
            get
            {
                var kontostammdaten = new List<KontoStammdaten>() { _KontoStammdaten };

                if (_unterkonten == null)
                    return kontostammdaten;

                //Wenn keine Unterkonten dann nur einen Eintrag zurück
                if (!_unterkonten.Any())
                    return kontostammdaten;

                kontostammdaten = new List<KontoStammdaten>();
                // Subaccount 0 stands for the main account itself: its description extends the
                // main record instead of adding a numbered entry. Only the first such entry is
                // used, and the loop skips every entry numbered 0.
                var hauptKonto = _unterkonten.FirstOrDefault(u => u.UnterkontoNummer == 0);

                if (hauptKonto == null)
                    kontostammdaten.Add(_KontoStammdaten);
                else
                    kontostammdaten.Add(new KontoStammdaten(_KontoStammdaten)
                    {
                        LangBezeichnung = _KontoStammdaten.LangBezeichnung + $" - {hauptKonto.Bezeichnung}",
                    });

                foreach (var unterKonto in _unterkonten)
                {
                    if (unterKonto.UnterkontoNummer == 0)
                        continue;

                    // Each entry is built through the copy constructor, so _KontoStammdaten itself
                    // is not changed.
                    var ktoStamm = new KontoStammdaten(_KontoStammdaten)
                    {
                        Nummer = _KontoStammdaten.Nummer + $".{unterKonto.UnterkontoNummer}",
                        LangBezeichnung = _KontoStammdaten.LangBezeichnung + $" - {unterKonto.Bezeichnung}",
                    };

                    kontostammdaten.Add(ktoStamm);
                }

                return kontostammdaten;
            }
        }

        /// <summary>
        /// Returns null when no rate is given. Otherwise the format rounds to at most five decimals
        /// and drops trailing zeros before parsing back, so 19.00 becomes 19 and 7.123456 becomes
        /// 7.12346.
        /// </summary>
        private static decimal? GetSteuerProzentsatz(Steuersatz? satz)
        {
            decimal? steuerProzentsatz = null;
            if (satz != null)
                steuerProzentsatz = satz.Value.SteuerProzentsatz;

            if (steuerProzentsatz != null)
                steuerProzentsatz = Convert.ToDecimal(((decimal)steuerProzentsatz).ToString("###0.#####"));

            return steuerProzentsatz;
        }



    }
}
