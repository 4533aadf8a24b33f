// Stand-in for the engine's office stamps (IKanzleistempelContainer) and a client's master data
// (IMandantenDaten: the firm's name and address), read from the records of Datenbestand: a
// "Kanzleistempel" record per client, the firm's values on the client's "Mandant" record.
// Members no job calls throw NotSupportedException.
using System;
using System.Collections.Generic;
using System.Linq;
using WeldeVia.Definitions;
using WeldeVia.Definitions.Common;

namespace weldevia
{
    public partial class BOLibrary
    {
        public IKanzleistempelContainer KanzleistempelContainer => new Kanzleistempel(_bestand);
    }

    public partial class Mandant
    {
        public IMandantenDaten GetMandantenInterface(DateTime? dateTime) => new MandantenDaten(_satz);
    }

    public class Kanzleistempel : IKanzleistempelContainer
    {
        private readonly Datenbestand _bestand;

        public Kanzleistempel(Datenbestand bestand)
        {
            _bestand = bestand;
        }

        /// <summary>Der Stempel des Mandanten; einer mit Projekt gilt nur für dieses, einer ohne für alle.</summary>
        public KanzleistempelItem GetStempel(KanzleistempelProjektEnum projektEnum, uint mandantNr)
        {
            var satz = _bestand.Alle("Kanzleistempel", mandantNr)
                .FirstOrDefault(s => s["Projekt"] == null || s.Get<KanzleistempelProjektEnum>("Projekt") == projektEnum);
            return satz == null ? null : new KanzleistempelItem
            {
                Name1 = satz["Name1"], Name2 = satz["Name2"], Strasse = satz["Strasse"], PLZ = satz["PLZ"], Ort = satz["Ort"],
            };
        }

        List<KanzleistempelItem> IKanzleistempelContainer.KanzleistempelListAll => throw new NotSupportedException();
        KanzleistempelItem IKanzleistempelContainer.GetStempel(int Kanzlei, int Standort) => throw new NotSupportedException();
        int IKanzleistempelContainer.SaveItem(KanzleistempelItem item) => throw new NotSupportedException();
        int IKanzleistempelContainer.AddKanzlei() => throw new NotSupportedException();
        int IKanzleistempelContainer.DelKanzlei(int KanzleiNr) => throw new NotSupportedException();
        int IKanzleistempelContainer.AddStandort(int KanzleiNr) => throw new NotSupportedException();
        int IKanzleistempelContainer.DelStandort(int KanzleiNr, int StandortNr) => throw new NotSupportedException();
        int IKanzleistempelContainer.SetZuordnung(KanzleistempelProjektEnum projektEnum, int kanzleiNr, int standortNr, int mandantNr) => throw new NotSupportedException();
        int IKanzleistempelContainer.GetZuordnung(KanzleistempelProjektEnum projektEnum, int mandantNr, out int kanzleiNr, out int standortNr) => throw new NotSupportedException();
        bool IKanzleistempelContainer.GetKanzleistempelDrucken(int nMandantNr) => throw new NotSupportedException();
        int IKanzleistempelContainer.SetKanzleistempelDrucken(int nMandantNr, bool bKanzleistempelDrucken) => throw new NotSupportedException();
        bool IKanzleistempelContainer.GetBeraternummerDrucken(int nMandantNr) => throw new NotSupportedException();
        int IKanzleistempelContainer.SetBeraternummerDrucken(int nMandantNr, bool bBeraternummerDrucken) => throw new NotSupportedException();
        List<KanzleistempelPerMandant> IKanzleistempelContainer.GetZugeordneteMandantenMitProjekten(int nKanzleiNr, int nStandortNr) => throw new NotSupportedException();
        int IKanzleistempelContainer.SetLogo(int nKanzlei, int nStandort, int logo, byte[] image) => throw new NotSupportedException();
        byte[] IKanzleistempelContainer.GetLogo(int nKanzlei, int nStandort, int logo) => throw new NotSupportedException();
        int IKanzleistempelContainer.DelLogo(int nKanzlei, int nStandort, int logo) => throw new NotSupportedException();
        bool IKanzleistempelContainer.ExistProjekt(KanzleistempelProjektEnum projEnum, int mandantNr) => throw new NotSupportedException();
        void IKanzleistempelContainer.Protokoll() => throw new NotSupportedException();
        AutomVorbelgegungType IKanzleistempelContainer.GetAutomVorbelegungType(int kanzleiNr, int standortNr) => throw new NotSupportedException();
        int IKanzleistempelContainer.SetAutomVorbelegungType(AutomVorbelgegungType type, int kanzleiNr, int standortNr) => throw new NotSupportedException();
        List<KanzleistempelProjektEnum> IKanzleistempelContainer.GetProjektChecks(int kanzleiNr, int standortNr) => throw new NotSupportedException();
        int IKanzleistempelContainer.SetProjektCheck(KanzleistempelProjektEnum projEnum, bool bSet, int kanzleiNr, int standortNr) => throw new NotSupportedException();
        IList<ZuordnungIntervall> IKanzleistempelContainer.GetMandantenIntervalle(int kanzleiNr, int standortNr) => throw new NotSupportedException();
        ZuordnungIntervall IKanzleistempelContainer.CreateMandantenIntervall(uint von, uint bis, int kanzleiNr, int standortNr) => throw new NotSupportedException();
        bool IKanzleistempelContainer.DeleteMandantenIntervall(ZuordnungIntervall zuordnungIntervall, int kanzleiNr, int standortNr) => throw new NotSupportedException();
        int IKanzleistempelContainer.PruefeProjektCheck(KanzleistempelProjektEnum projEnum, int kanzleiNr, int standortNr, out int kanzleiUeberschneidung, out int standortUeberschneidung) => throw new NotSupportedException();
        bool IKanzleistempelContainer.SetzeStempelInMandanten(List<KanzleistempelPerMandant> listKanzleistempelPerMandant, int kanzleiNr, int standortNr) => throw new NotSupportedException();
        int IKanzleistempelContainer.SetMandantenIntervall(ZuordnungIntervall zuordnungIntervall, int kanzleiNr, int standortNr) => throw new NotSupportedException();
        int IKanzleistempelContainer.PruefeMandantenIntervall(ZuordnungIntervall intervall, int kanzleiNr, int standortNr, out int kanzleiUeberschneidung, out int standortUeberschneidung) => throw new NotSupportedException();
    }

    public class MandantenDaten : IMandantenDaten
    {
        private readonly Satz _satz;

        public MandantenDaten(Satz satz)
        {
            _satz = satz;
        }

        /// <summary>Die Firma mit Name und Anschrift des Mandantensatzes.</summary>
        public IKontakt GetKontaktInterface(Enums.KontaktType kontaktType) =>
            kontaktType == Enums.KontaktType.Firma && _satz["Name"] != null ? new Kontakt(_satz) : null;

        public void Dispose() { }

        List<IKontakt> IMandantenDaten.GetStandorte() => throw new NotSupportedException();
        List<IKontakt> IMandantenDaten.GetSonstigeAdressen() => throw new NotSupportedException();
        List<IKind> IMandantenDaten.GetKinder() => throw new NotSupportedException();
        DateTime? IMandantenDaten.MandatBeginn => throw new NotSupportedException();
        DateTime? IMandantenDaten.MandatEnde => throw new NotSupportedException();
        Enums.Rechtsform IMandantenDaten.Rechtsform { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        string IMandantenDaten.RechtsformBezeichnung => throw new NotSupportedException();
        string IMandantenDaten.UmsatzsteuerIdentnummer { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
        string IMandantenDaten.UnternehmensArt => throw new NotSupportedException();
        List<SteuernummerFinanzamt> IMandantenDaten.SteuernummerFinanzamtListe => throw new NotSupportedException();
        List<Bankverbindung> IMandantenDaten.Bankverbindungen => throw new NotSupportedException();
        List<Gesellschafter> IMandantenDaten.GesellschafterListe => throw new NotSupportedException();
        List<Gesellschafter> IMandantenDaten.GetGesellschafterListe(DateTime dateBegin, DateTime dateEnd) => throw new NotSupportedException();
        bool IMandantenDaten.GetBranche(out string key, out string bezeichnung) => throw new NotSupportedException();
        Enums.MandantenType IMandantenDaten.MandantTyp => throw new NotSupportedException();
        string IMandantenDaten.Profession => throw new NotSupportedException();
    }

    public class Kontakt : IKontakt
    {
        public Kontakt(Satz satz)
        {
            Name = satz["Name"];
            Adresse = new List<Adresse> { new Adresse { Strasse = satz["Strasse"], Plz = satz["Plz"], Ort = satz["Ort"] } };
        }

        public Enums.KontaktType KontaktType { get; set; } = Enums.KontaktType.Firma;
        public string TypBeschreibung { get; set; }
        public string Name { get; set; }
        public string Name2 { get; set; }
        public string Name3 { get; set; }
        public string Name4 { get; set; }
        public List<Adresse> Adresse { get; set; }
        public List<Kommunikation> Kommunikation { get; set; }
        public bool IsFirma => true;
        public bool IsPerson => false;
        public void Dispose() { }
        IKontaktFirma IKontakt.FirmenDaten => throw new NotSupportedException();
        IKontaktPerson IKontakt.PersonDaten => throw new NotSupportedException();
    }
}
