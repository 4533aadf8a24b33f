// Stand-in for the engine's client master data (IMandant.GetMandantenInterface): contacts with
// addresses and communication, and bank details, as records of Datenbestand below the client's
// record. Members no job calls throw NotSupportedException.
using System;
using System.Collections.Generic;
using System.Linq;
using WeldeVia.Definitions;
using static WeldeVia.Definitions.Enums;

namespace weldevia
{
    public partial class Mandant
    {
        public IMandantenDaten GetMandantenInterface(DateTime? dateTime) => new MandantenDaten(_bestand, _satz);
    }

    /// <summary>Kontakte (Sätze "Kontakt" mit Wert Typ) und Bankverbindungen unter dem Mandantensatz.</summary>
    public class MandantenDaten : IMandantenDaten
    {
        private readonly Datenbestand _bestand;
        private readonly Satz _satz;

        public MandantenDaten(Datenbestand bestand, Satz satz)
        {
            _bestand = bestand;
            _satz = satz;
        }

        public IKontakt GetKontaktInterface(KontaktType kontaktType)
        {
            var kontakt = _bestand.Kinder("Kontakt", _satz).FirstOrDefault(k => k.Get<KontaktType>("Typ") == kontaktType);
            return kontakt == null ? null : new Kontakt(_bestand, kontakt);
        }

        public List<Bankverbindung> Bankverbindungen => Kontakt.Bankverbindungen(_bestand, _satz);

        public void Dispose() { }

        List<IKontakt> IMandantenDaten.GetStandorte() => throw new NotSupportedException();
        List<IKontakt> IMandantenDaten.GetSonstigeAdressen() => throw new NotSupportedException();
        List<IKind> IMandantenDaten.GetKinder() => throw new NotSupportedException();
        DateTime? IMandantenDaten.MandatBeginn => throw new NotSupportedException();
        DateTime? IMandantenDaten.MandatEnde => throw new NotSupportedException();
        Rechtsform IMandantenDaten.Rechtsform { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        string IMandantenDaten.RechtsformBezeichnung => throw new NotSupportedException();
        string IMandantenDaten.UmsatzsteuerIdentnummer { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        string IMandantenDaten.UnternehmensArt => throw new NotSupportedException();
        List<SteuernummerFinanzamt> IMandantenDaten.SteuernummerFinanzamtListe => throw new NotSupportedException();
        List<Gesellschafter> IMandantenDaten.GesellschafterListe => throw new NotSupportedException();
        List<Gesellschafter> IMandantenDaten.GetGesellschafterListe(DateTime dateBegin, DateTime dateEnd) => throw new NotSupportedException();
        bool IMandantenDaten.GetBranche(out string key, out string bezeichnung) => throw new NotSupportedException();
        MandantenType IMandantenDaten.MandantTyp => throw new NotSupportedException();
        string IMandantenDaten.Profession => throw new NotSupportedException();
    }

    /// <summary>
    /// Ein Kontakt: Name, Firma (dann Firmenkontakt), Nachname/Vorname/Anrede (dann Personenkontakt);
    /// darunter Sätze "Adresse" (Typ, Strasse, Plz, Ort, Land) und "Kommunikation" (Typ, Nummer, Bevorzugt).
    /// </summary>
    public class Kontakt : IKontakt, IKontaktFirma, IKontaktPerson
    {
        private readonly Datenbestand _bestand;
        private readonly Satz _satz;

        public Kontakt(Datenbestand bestand, Satz satz)
        {
            _bestand = bestand;
            _satz = satz;
        }

        public static List<Bankverbindung> Bankverbindungen(Datenbestand bestand, Satz eltern)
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

        public KontaktType KontaktType
        {
            get { return _satz.Get<KontaktType>("Typ"); }
            set { throw new NotSupportedException(); }
        }

        public string Name
        {
            get { return _satz["Name"]; }
            set { throw new NotSupportedException(); }
        }

        public List<Adresse> Adresse
        {
            get
            {
                return _bestand.Kinder("Adresse", _satz).Select(s => new Adresse
                {
                    AdressTyp = s.Get<AdressTyp>("Typ"),
                    Strasse = s["Strasse"],
                    Plz = s["Plz"],
                    Ort = s["Ort"],
                    Land = s["Land"]
                }).ToList();
            }
            set { throw new NotSupportedException(); }
        }

        public List<Kommunikation> Kommunikation
        {
            get
            {
                return _bestand.Kinder("Kommunikation", _satz).Select(s => new Kommunikation(s["Typ"], s["Nummer"], null, null,
                    s.Get<KommunikationsTyp>("Typ"), s.Get<bool>("Bevorzugt"), Steuerart.Alle)).ToList();
            }
            set { throw new NotSupportedException(); }
        }

        public bool IsFirma => _satz["Firma"] != null;
        public bool IsPerson => _satz["Nachname"] != null;
        public IKontaktFirma FirmenDaten => IsFirma ? this : null;
        public IKontaktPerson PersonDaten => IsPerson ? this : null;

        string IKontaktFirma.Bezeichnung
        {
            get { return _satz["Firma"]; }
            set { throw new NotSupportedException(); }
        }

        string IKontaktPerson.Name
        {
            get { return _satz["Nachname"]; }
            set { throw new NotSupportedException(); }
        }

        string IKontaktPerson.Vorname
        {
            get { return _satz["Vorname"]; }
            set { throw new NotSupportedException(); }
        }

        string IKontaktPerson.Anrede
        {
            get { return _satz["Anrede"]; }
            set { throw new NotSupportedException(); }
        }

        public void Dispose() { }

        string IKontakt.TypBeschreibung { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        string IKontakt.Name2 { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        string IKontakt.Name3 { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        string IKontakt.Name4 { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        string IKontaktPerson.Titel { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        string IKontaktPerson.AkadGrad { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        DateTime? IKontaktPerson.Geburtstag { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        string IKontaktPerson.eTIN { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        string IKontaktPerson.SteuerIdentnummer { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
    }
}
