// Stand-in for weldevia.BOLibrary, the accounting engine's entry point (IBOLibrary) that
// ResourceConnection loads from weldevia.dll: clients and their bookkeeping and asset projects over
// the records of Datenbestand. Members no job calls throw NotSupportedException.
using System;
using System.Collections.Generic;
using System.Linq;
using WeldeVia.Definitions;
using WeldeVia.Definitions.Common;
using WeldeVia.Definitions.Fibu;
using static WeldeVia.Definitions.Enums;

namespace weldevia
{
    public partial class BOLibrary : IBOLibrary
    {
        private Datenbestand _bestand;
        private Kontext _kontext;

        public Datenbestand Bestand => _bestand;

        public bool IsOpen() => _bestand != null;
        public bool Open(string user, string passwort, DatabaseInformation database) => Open(database);
        public bool Open(string user, string passwort) => Open(null);
        public bool Open(DatabaseInformation database)
        {
            _bestand = Datenbestand.Oeffnen();
            return true;
        }

        public bool Close()
        {
            _bestand?.Speichern();
            _bestand = null;
            return true;
        }

        public void Dispose()
        {
            Close();
        }

        public OpenMode OpenMode { get; set; }

        public IContext Lock() => _kontext = new Kontext();
        public IContext ReLock(IContext context) => context ?? Lock();
        public void UnLock() => _kontext = null;

        public IMandant GetMandant(uint mandnr, bool kanzlei)
        {
            // A firm and a client may share a number: the one of the asked class comes first.
            var satz = _bestand.Alle("Mandant", mandnr).OrderBy(s => s.Get("Kanzlei", false) != kanzlei).FirstOrDefault();
            if (satz == null)
                return null;
            if (!kanzlei)
                _bestand.AktuellerMandant = mandnr;
            return new Mandant(_bestand, satz);
        }

        bool IBOLibrary.IsEmbedded() => throw new NotSupportedException();
        string IBOLibrary.RootPath => throw new NotSupportedException();
        string IBOLibrary.CMSPath => throw new NotSupportedException();
        IMandant IBOLibrary.GetMandantById(int id) => throw new NotSupportedException();
        IGlobalProjectDataFactory IBOLibrary.GetGlobalProjectData(ProjektSachgebiet projekt, int veranlagungsjahr) => throw new NotSupportedException();
        IKanzlei IBOLibrary.GetKanzlei(uint Nr) => throw new NotSupportedException();
        Mitarbeiter IBOLibrary.GetMitarbeiter(uint KanzleiNr, uint MitarbeiterNr) => throw new NotSupportedException();
        IPortalMessageProcessing IBOLibrary.GetPortalMessageProcessing() => throw new NotSupportedException();
        IPortalNachrichtenVerwaltung IBOLibrary.GetPortalNachrichtenVerwaltung() => throw new NotSupportedException();
        IPortalInformation IBOLibrary.GetPortalInformation() => throw new NotSupportedException();
        IPortalSettingsManager IBOLibrary.GetPortalSettingsManager() => throw new NotSupportedException();
        IPostkorb IBOLibrary.GetPostkorb() => throw new NotSupportedException();
        List<AbgleichItem> IBOLibrary.GetAbgleichListe(AbgleichItemBereich Bereich) => throw new NotSupportedException();
        bool IBOLibrary.SetAbgleichItemStatus(uint Indent1, uint Indent2, uint Indent3, uint Indent4, uint Indent5, AbgleichItemStatus Status, AbgleichItemBereich Bereich) => throw new NotSupportedException();
        Guid IBOLibrary.GetDatenbankGuid() => throw new NotSupportedException();
        List<IKanzlei> IBOLibrary.GetKanzleiListe() => throw new NotSupportedException();
        IBetaFeatures IBOLibrary.GetBetaFeatures() => throw new NotSupportedException();
        List<IBank> IBOLibrary.GetBanken() => throw new NotSupportedException();
        MitarbeiterEx IBOLibrary.GetMitarbeiterEx(uint KanzleiNr, uint MitarbeiterNr) => throw new NotSupportedException();
    }

    /// <summary>Sperrkontext aus Lock(); hält nichts fest.</summary>
    public class Kontext : IContext
    {
        public void ReleaseAll() { }
        public void Dispose() { }
    }

    public partial class Mandant : IMandant
    {
        private readonly Datenbestand _bestand;
        private readonly Satz _satz;

        public Mandant(Datenbestand bestand, Satz satz)
        {
            _bestand = bestand;
            _satz = satz;
        }

        public uint MandantNr => (uint)_satz.Mandant;
        public int MandantId => (int)_satz.Id;
        public string GetKurzbezeichnung() => _satz["Kurzbezeichnung"];
        public bool IsKanzlei() => _satz.Get("Kanzlei", false);
        public void Dispose() { }

        public IProject GetProject(ProjektSachgebiet projekt, int veranlagungsjahr)
        {
            switch (projekt)
            {
                case ProjektSachgebiet.Fibu:
                    return _bestand.Alle("FibuWj", _satz.Mandant).Any() ? new FibuProjekt(_bestand, _satz.Mandant) : null;
                case ProjektSachgebiet.Anl:
                    return _bestand.Alle("AnlWj", _satz.Mandant).Any() ? new AnlProjekt(_bestand, _satz.Mandant) : null;
                case ProjektSachgebiet.Controlling:
                    return _bestand.Alle("Kostkreis", _satz.Mandant).Any() ? new ControllingProjekt(_bestand, _satz.Mandant) : null;
                default:
                    return null;
            }
        }

        IWuerfel IMandant.GetWuerfel() => throw new NotSupportedException();
        List<Auswertungskreis> IMandant.LoadAuswertungskreise() => throw new NotSupportedException();
        Auswertungskreis IMandant.GetAuswertungskreisSteuerbilanz(DateTime dateTime) => throw new NotSupportedException();
        Auswertungskreis IMandant.GetAuswertungskreisHandelsbilanz(DateTime dateTime) => throw new NotSupportedException();
        List<Buchungskreis> IMandant.LoadBuchungskreise(DateTime dateTime) => throw new NotSupportedException();
        IDbDataContainer IMandant.GetDataContainer(EnumDbDataType type) => throw new NotSupportedException();
        Mitarbeiter IMandant.GetHauptAnsprechpartner() => throw new NotSupportedException();
        int IMandant.GetAnsprechpartnerIds(ProjektSachgebiet projekt, ref ulong KanzleiNr, ref long MitarbeiterNr) => throw new NotSupportedException();
        MandantenGruppe IMandant.GetMandantenGruppe() => throw new NotSupportedException();
        uint? IMandant.Kundenkonto() => throw new NotSupportedException();
        Guid? IMandant.GetSDNMandantId() => throw new NotSupportedException();
        bool IMandant.GenerateSDNMandantId() => throw new NotSupportedException();
        Guid? IMandant.GetPortalOrganizationId() => throw new NotSupportedException();
        string IMandant.GetAbcKlasse() => throw new NotSupportedException();
        MandantenPortalStatus IMandant.GetPortalStatus() => throw new NotSupportedException();
    }
}
