// Stand-in for the engine's office stamps (IKanzleistempelContainer), read from the records of
// Datenbestand: a "Kanzleistempel" record per client.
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
}
