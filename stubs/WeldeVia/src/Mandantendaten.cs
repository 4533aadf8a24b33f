// Stand-in for the client master data of the accounting engine (weldevia.dll): the list of clients, their
// contact cards with person or company data, children and tax numbers, as records of Datenbestand
// (Art "Kontakt", "Kind", "Steuernummer"), and the system messages collected for the user.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using WeldeVia.Definitions;
using static WeldeVia.Definitions.Enums;

namespace weldevia
{
    public partial class BOLibrary
    {
        public IMandanten GetMandanten(bool kanzlei) => new Mandanten(_bestand, kanzlei);

        public ISystemMessages GetSystemMessages() => SystemMessages.Instance;

        public IGlobalDataFactory GetGlobalDataFactory() => new GlobalDataFactory(_bestand);
    }

    public partial class Mandant
    {
        public IMandantenDaten GetMandantenInterface(DateTime? dateTime = null) => new MandantenDaten(_bestand, _satz);
    }

    /// <summary>Mandanten (oder Kanzleien, Wert "Kanzlei" = True) in der Reihenfolge ihrer Nummern.</summary>
    public class Mandanten : IMandanten
    {
        private readonly List<IMandant> _liste;

        public Mandanten(Datenbestand bestand, bool kanzlei)
        {
            Kanzlei = kanzlei;
            _liste = bestand.Saetze.Where(s => s.Art == "Mandant" && s.Get("Kanzlei", false) == kanzlei)
                .OrderBy(s => s.Mandant).Select(s => (IMandant)new Mandant(bestand, s)).ToList();
        }

        public bool Kanzlei { get; }
        public uint Count => (uint)_liste.Count;
        public IEnumerator GetEnumerator() => _liste.GetEnumerator();
        public void Dispose() { }
    }

    /// <summary>Meldungen für den Benutzer, prozessweit gesammelt; GetMessageList gibt sie einmal heraus.</summary>
    public class SystemMessages : ISystemMessages
    {
        public static readonly SystemMessages Instance = new SystemMessages();
        private readonly Queue<string> _zeilen = new Queue<string>();

        public void AddLine(string message)
        {
            lock (_zeilen) _zeilen.Enqueue(message);
        }

        public string GetNextLine()
        {
            lock (_zeilen) return _zeilen.Count > 0 ? _zeilen.Dequeue() : null;
        }

        public List<string> GetMessageList()
        {
            lock (_zeilen)
            {
                var liste = _zeilen.ToList();
                _zeilen.Clear();
                return liste;
            }
        }
    }

    public partial class MandantenDaten : IMandantenDaten
    {
        private readonly Datenbestand _bestand;
        private readonly Satz _mandant;

        public MandantenDaten(Datenbestand bestand, Satz mandant)
        {
            _bestand = bestand;
            _mandant = mandant;
        }

        /// <summary>Die Kontaktkarte der Art (Typ als Name gespeichert, Aliasnamen gelten gleich).</summary>
        public IKontakt GetKontaktInterface(KontaktType kontaktType)
        {
            var satz = _bestand.Alle("Kontakt", _mandant.Mandant).FirstOrDefault(s => s.Get("Typ", KontaktType.Kontakt) == kontaktType);
            return satz == null ? null : new Kontakt(_bestand, satz);
        }

        public List<IKind> GetKinder() => _bestand.Alle("Kind", _mandant.Mandant).Select(s => (IKind)new Kind(new Kontakt(_bestand, s))).ToList();

        public List<SteuernummerFinanzamt> SteuernummerFinanzamtListe => Steuernummern(_bestand, _bestand.Alle("Steuernummer", _mandant.Mandant).Where(s => s.Eltern == 0));

        internal static List<SteuernummerFinanzamt> Steuernummern(Datenbestand bestand, IEnumerable<Satz> saetze)
        {
            return saetze.Select(s => new SteuernummerFinanzamt
            {
                Steuerart = s.Get("Steuerart", Steuerart.Alle),
                FinanzamtsNr = s.Get("FinanzamtsNr", 0),
                FinanzamtsName = s["FinanzamtsName"],
                Steuernummer = s["Steuernummer"] ?? "",
                IsSteuerkontoabfrage = s.Get("IsSteuerkontoabfrage", false),
            }).ToList();
        }

        public Rechtsform Rechtsform { get => _mandant.Get("Rechtsform", Rechtsform.Keine); set => _mandant.Set("Rechtsform", value); }
        public MandantenType MandantTyp => _mandant.Get("MandantTyp", MandantenType.TypPrivat);
        public string UmsatzsteuerIdentnummer { get => _mandant["UStIdNr"]; set => _mandant["UStIdNr"] = value; }
        public void Dispose() { }

        List<IKontakt> IMandantenDaten.GetStandorte() => throw new NotSupportedException();
        List<IKontakt> IMandantenDaten.GetSonstigeAdressen() => throw new NotSupportedException();
        DateTime? IMandantenDaten.MandatBeginn => throw new NotSupportedException();
        DateTime? IMandantenDaten.MandatEnde => throw new NotSupportedException();
        string IMandantenDaten.RechtsformBezeichnung => throw new NotSupportedException();
        string IMandantenDaten.UnternehmensArt => throw new NotSupportedException();
        List<Gesellschafter> IMandantenDaten.GesellschafterListe => throw new NotSupportedException();
        List<Gesellschafter> IMandantenDaten.GetGesellschafterListe(DateTime dateBegin, DateTime dateEnd) => throw new NotSupportedException();
        bool IMandantenDaten.GetBranche(out string key, out string bezeichnung) => throw new NotSupportedException();
        string IMandantenDaten.Profession => throw new NotSupportedException();
    }

    public class Kind : IKind
    {
        public Kind(IKontakt kontakt) { Kontakt = kontakt; }
        public IKontakt Kontakt { get; set; }
        public void Dispose() { }
    }

    /// <summary>Eine Kontaktkarte: Person (Name, Vorname, Titel, Geburtstag, SteuerId) oder Firma (Bezeichnung).</summary>
    public partial class Kontakt : IKontakt, IKontaktPerson, IKontaktFirma
    {
        private readonly Datenbestand _bestand;
        private readonly Satz _satz;

        public Kontakt(Datenbestand bestand, Satz satz)
        {
            _bestand = bestand;
            _satz = satz;
        }

        internal Satz Satz => _satz;

        public KontaktType KontaktType { get => _satz.Get("Typ", KontaktType.Kontakt); set => _satz.Set("Typ", value); }
        public bool IsPerson => _satz.Get("IsPerson", true);
        public bool IsFirma => !IsPerson;
        public IKontaktPerson PersonDaten => IsPerson ? this : null;
        public IKontaktFirma FirmenDaten => IsFirma ? this : null;

        public string Name { get => _satz["Name"] ?? ""; set => _satz["Name"] = value; }
        public string Vorname { get => _satz["Vorname"] ?? ""; set => _satz["Vorname"] = value; }
        public string Titel { get => _satz["Titel"] ?? ""; set => _satz["Titel"] = value; }
        public string Anrede { get => _satz["Anrede"] ?? ""; set => _satz["Anrede"] = value; }
        public string AkadGrad { get => _satz["AkadGrad"] ?? ""; set => _satz["AkadGrad"] = value; }
        public DateTime? Geburtstag { get => _satz.Get<DateTime?>("Geburtstag"); set => _satz.Set("Geburtstag", value); }
        public string eTIN { get => _satz["eTIN"] ?? ""; set => _satz["eTIN"] = value; }
        public string SteuerIdentnummer { get => _satz["SteuerId"] ?? ""; set => _satz["SteuerId"] = value; }
        public string Bezeichnung { get => _satz["Bezeichnung"] ?? Name; set => _satz["Bezeichnung"] = value; }
        public string LangBezeichnung => _satz["LangBezeichnung"] ?? Bezeichnung;
        /// <summary>Die Steuernummern der Karte (Sätze "Steuernummer" unter ihr).</summary>
        public List<SteuernummerFinanzamt> SteuernummerFinanzamtListe => MandantenDaten.Steuernummern(_bestand, _bestand.Kinder("Steuernummer", _satz));

        public List<Adresse> Adresse
        {
            get => new List<Adresse> { new Adresse { AdressTyp = _satz.Get("AdressTyp", AdressTyp.Hausanschrift), Strasse = _satz["Strasse"], Plz = _satz["Plz"], Ort = _satz["Ort"], Land = _satz["Land"] } };
            set => throw new NotSupportedException();
        }

        public void Dispose() { }

        string IKontakt.TypBeschreibung { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        string IKontakt.Name2 { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        string IKontakt.Name3 { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        string IKontakt.Name4 { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
    }
}
