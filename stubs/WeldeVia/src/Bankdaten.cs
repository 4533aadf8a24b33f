// Stand-in for the engine's bank details and communication entries as the online-bookkeeping export
// (021) reads them: bank details are records "Bankverbindung" below a client's or an account's record;
// a contact card's phone, fax and e-mail are its values Telefon, Fax and Email (each the preferred one).
using System;
using System.Collections.Generic;
using System.Linq;
using WeldeVia.Definitions;
using static WeldeVia.Definitions.Enums;

namespace weldevia
{
    internal static class Bankdaten
    {
        internal static List<Bankverbindung> Von(Datenbestand bestand, Satz eltern)
        {
            return bestand.Kinder("Bankverbindung", eltern).Select(s => new Bankverbindung
            {
                Bankbezeichnung = s["Bankbezeichnung"],
                BLZ = s.Get<ulong>("BLZ"),
                Konto = s["Konto"],
                IBAN = s["IBAN"],
                SwiftBIC = s["SwiftBIC"]
            }).ToList();
        }

        internal static List<Kommunikation> Kommunikation(Satz satz)
        {
            return new[] { KommunikationsTyp.Telefon, KommunikationsTyp.Fax, KommunikationsTyp.Email }.Where(t => satz[t.ToString()] != null)
                .Select(t => new Kommunikation(t.ToString(), satz[t.ToString()], null, null, t, true, Steuerart.Alle)).ToList();
        }
    }

    public partial class MandantenDaten
    {
        public List<Bankverbindung> Bankverbindungen => Bankdaten.Von(_bestand, _mandant);
    }

    public partial class Kontakt
    {
        public List<Kommunikation> Kommunikation
        {
            get { return Bankdaten.Kommunikation(_satz); }
            set { throw new NotSupportedException(); }
        }
    }
}
