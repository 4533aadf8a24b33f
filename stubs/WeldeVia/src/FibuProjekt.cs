// Stand-in for the engine's bookkeeping project (IFibuProject) of a client: its fiscal years with
// their current period. Members no job calls throw NotSupportedException.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using WeldeVia.Definitions;
using WeldeVia.Definitions.Fibu;

namespace weldevia
{
    public partial class FibuProjekt : IFibuProject
    {
        private readonly Datenbestand _bestand;
        private readonly ulong _mandant;

        public FibuProjekt(Datenbestand bestand, ulong mandant)
        {
            _bestand = bestand;
            _mandant = mandant;
        }

        private List<FibuWj> Jahre => _bestand.Alle("FibuWj", _mandant).Select(s => new FibuWj(s) { Bestand = _bestand }).OrderBy(w => w.Beginn).ToList();

        public int AnzahlWJ => Jahre.Count;
        public IWirtschaftsjahr GetWJAt(int pos) => pos >= 0 && pos < AnzahlWJ ? Jahre[pos] : null;
        public IWirtschaftsjahr GetWJ(DateTime date) => Jahre.FirstOrDefault(w => w.Beginn <= date && date <= w.Ende);

        /// <summary>Das aktuelle Jahr ist das jüngste, dessen Periode noch nicht über 12 hinaus ist.</summary>
        public IWirtschaftsjahr AktuellesWJ => Jahre.LastOrDefault(w => w.AktuellePeriode <= 12) ?? Jahre.LastOrDefault();

        public void Dispose() { }

        UStVersteuerungsart IFibuProject.GetUStVersteuerungsart(DateTime gueltigAm) => throw new NotSupportedException();
        IOPs IFibuProject.GetOPs() => throw new NotSupportedException();
        IOPRinge IFibuProject.GetOPRinge() => throw new NotSupportedException();
        IFibuActionJournalManager IFibuProject.GetFibuActionJournalManager() => throw new NotSupportedException();
        List<Auswertungskreis> IFibuProject.GetAuswertungskreise(TargetTopic topic) => throw new NotSupportedException();
        string IProject.ProjektName => throw new NotSupportedException();
        string IProject.ProjektKuerzel => throw new NotSupportedException();
        ProjektSachgebiet IProject.ProjectID => throw new NotSupportedException();
        int IProject.Veranlagungsjahr => throw new NotSupportedException();
        bool IProject.LoadMandant(IMandant mandant, int prj, int vj) => throw new NotSupportedException();
    }

    public partial class FibuWj : IWirtschaftsjahr
    {
        private readonly Satz _satz;

        public FibuWj(Satz satz)
        {
            _satz = satz;
        }

        public DateTime Beginn => _satz.Get<DateTime>("Beginn");
        public DateTime Ende => _satz.Get<DateTime>("Ende");
        public int AktuellePeriode => _satz.Get<int>("AktuellePeriode", 1);
        public void Dispose() { }

        bool IWirtschaftsjahr.EinnahmeUeberschuss => throw new NotSupportedException();
        AbcAnalyseEinstellung IWirtschaftsjahr.GetAbcAnalyseEinstellung() => throw new NotSupportedException();
        State IWirtschaftsjahr.LandUndForstwirtschaft => throw new NotSupportedException();
        DateTime IWirtschaftsjahr.BuchenZeitstempel => throw new NotSupportedException();
        BilanzInfoParameter IWirtschaftsjahr.GetDefaultBilanzparameter() => throw new NotSupportedException();
        AuswSchemaInfos IWirtschaftsjahr.GetBilanzSchema(string uIdAuswertung) => throw new NotSupportedException();
        List<AuswSchemaInfos> IWirtschaftsjahr.GetBilanzSchemen(bool mandantenspezifisch) => throw new NotSupportedException();
        List<AuswSchemaInfos> IWirtschaftsjahr.GetBilanzSchemenFiltered(BilanzSchemenFilter filter) => throw new NotSupportedException();
        IBilanzInfo IWirtschaftsjahr.LoadInfo(BilanzInfoParameter parameter) => throw new NotSupportedException();
        IBilanzOptionen IWirtschaftsjahr.GetBilanzOptionen() => throw new NotSupportedException();
        IKKEInfo IWirtschaftsjahr.GetKKE(BilanzInfoParameter parameter) => throw new NotSupportedException();
        BwaInfoParameter IWirtschaftsjahr.GetDefaultBwaParameter(AuswSchemaInfos bwaSchema) => throw new NotSupportedException();
        AuswSchemaInfos IWirtschaftsjahr.GetBwaSchema(string uIdAuswertung) => throw new NotSupportedException();
        List<AuswSchemaInfos> IWirtschaftsjahr.BwaSchemen(bool mandantenspezifisch) => throw new NotSupportedException();
        IBwaInfo IWirtschaftsjahr.LoadInfo(BwaInfoParameter parameter) => throw new NotSupportedException();
        bool IWirtschaftsjahr.HasOPVerwaltung() => throw new NotSupportedException();
        List<ulong> IWirtschaftsjahr.GetKontonummernViaTaxonomie(string taxonomie, Kontenpool pool) => throw new NotSupportedException();
        IKumulierung IWirtschaftsjahr.GetKumulierung(KumulierungsInfoParameter parameter) => throw new NotSupportedException();
    }
}
