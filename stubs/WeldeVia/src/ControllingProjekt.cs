// Stand-in for the engine's controlling project of a client (IControllingProject): its cost circles
// (records "Kostkreis" with Nummer; 1 cost centres, 2 cost units) and their cost centres (records
// "Kostenstelle" with Nummer, Bezeichnung, optional GueltigAb/GueltigBis).
using System;
using System.Collections.Generic;
using System.Linq;
using WeldeVia.Definitions;
using WeldeVia.Definitions.Controlling;

namespace weldevia
{
    public class ControllingProjekt : IControllingProject
    {
        private readonly Datenbestand _bestand;
        private readonly ulong _mandant;

        public ControllingProjekt(Datenbestand bestand, ulong mandant)
        {
            _bestand = bestand;
            _mandant = mandant;
        }

        private List<Satz> Kostkreise => _bestand.Alle("Kostkreis", _mandant).OrderBy(s => s.Get<int>("Nummer")).ToList();

        public bool IsAbstract => false;

        /// <summary>Das Controlling führt die Wirtschaftsjahre der Buchhaltung.</summary>
        public int AnzahlWJ => _bestand.Alle("FibuWj", _mandant).Count();
        public int AnzahlKostkreise => Kostkreise.Count;
        public IKostkreis GetKostkreisAt(int pos) => pos >= 0 && pos < AnzahlKostkreise ? new Kostkreis(_bestand, Kostkreise[pos]) : null;
        public void Dispose() { }

        string IProject.ProjektName => throw new NotSupportedException();
        string IProject.ProjektKuerzel => throw new NotSupportedException();
        ProjektSachgebiet IProject.ProjectID => throw new NotSupportedException();
        int IProject.Veranlagungsjahr => throw new NotSupportedException();
        bool IProject.LoadMandant(IMandant mandant, int prj, int vj) => throw new NotSupportedException();
    }

    public class Kostkreis : IKostkreis
    {
        private readonly Datenbestand _bestand;
        private readonly Satz _satz;

        public Kostkreis(Datenbestand bestand, Satz satz)
        {
            _bestand = bestand;
            _satz = satz;
        }

        /// <summary>Ohne Tag alle Kostenstellen, sonst die an dem Tag gültigen.</summary>
        public IKostenstellenVerwaltung GetKostenstellen(DateTime? gueltigAm)
        {
            var verwaltung = new Kostenstellen();
            verwaltung.AddRange(_bestand.Kinder("Kostenstelle", _satz)
                .Where(s => gueltigAm == null || s.Get("GueltigAb", DateTime.MinValue) <= gueltigAm && gueltigAm <= s.Get("GueltigBis", DateTime.MaxValue))
                .OrderBy(s => s.Get<long>("Nummer")).Select(s => new Kostenstelle(s)));
            return verwaltung;
        }
    }

    public class Kostenstellen : List<IKostenstelle>, IKostenstellenVerwaltung
    {
    }

    public class Kostenstelle : IKostenstelle
    {
        private readonly Satz _satz;

        public Kostenstelle(Satz satz)
        {
            _satz = satz;
        }

        public long Nummer => _satz.Get<long>("Nummer");
        public string GetBezeichnung() => _satz["Bezeichnung"];
    }
}
