// Stand-in for the native engine's investment deductions (IAB, §7g EStG) behind 003's IIab
// contracts: "IAB" records of the client with their year values, acquisitions and reversals.
// Members no job calls throw NotSupportedException.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dorrinex.BusinessModel.Anl.AnlConnect;
using weldevia;

namespace Dorrinex.Cli.Anl
{
    public class CliIabVerwaltung : IIabVerwaltung
    {
        private readonly AnlConnection _connection;
        private readonly AnlProjekt _projekt;
        private readonly ulong _mandant;
        private readonly DateTime? _dateInWj;

        public CliIabVerwaltung(AnlConnection connection, AnlProjekt projekt, ulong mandant, DateTime? dateInWj)
        {
            _connection = connection;
            _projekt = projekt;
            _mandant = mandant;
            _dateInWj = dateInWj;
        }

        /// <summary>Mit Datum nur die IABs, die bis zum Ende dieses Jahres gebildet sind.</summary>
        private List<CliIab> Alle()
        {
            var wj = _dateInWj.HasValue ? _projekt.FindWJ(_dateInWj.Value) : null;
            return _connection.Bestand.Alle("IAB", _mandant).Select(s => new CliIab(_connection, _projekt, s))
                .Where(i => wj == null || i.BildungsDatum <= wj.Ende).ToList();
        }

        public IIab CreateIAB(string name, DateTime bildung, DateTime anlageInWjBeginn, decimal akhk, decimal betrag, Guid? guid = null)
        {
            var satz = _connection.Bestand.Neu("IAB", _mandant);
            satz.Set("Bezeichnung", name);
            satz.Set("BildungsDatum", bildung);
            satz.Set("Guid", guid ?? Guid.NewGuid());
            var iab = new CliIab(_connection, _projekt, satz);
            iab.SetWert(bildung, IabWert.AKHKBildung7g1, akhk);
            iab.SetWert(bildung, IabWert.IABBildung7g1, betrag);
            return iab;
        }

        public IIab FindById(ulong iabId) => Alle().FirstOrDefault(i => i.EindeutigeId == iabId);
        public IEnumerator<IIab> GetEnumerator() => Alle().Cast<IIab>().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public void Dispose() { }
    }

    public class CliIab : CliAnlObject, IIab
    {
        private readonly AnlProjekt _projekt;
        private readonly Satz _satz;

        public CliIab(AnlConnection connection, AnlProjekt projekt, Satz satz) : base(connection)
        {
            _projekt = projekt;
            _satz = satz;
        }

        public string Bezeichnung { get => _satz["Bezeichnung"]; set => _satz.Set("Bezeichnung", value); }
        public DateTime BildungsDatum { get => _satz.Get<DateTime>("BildungsDatum"); set => _satz.Set("BildungsDatum", value); }
        public string FremdId { get => _satz["FremdId"]; set => _satz.Set("FremdId", value); }
        public ulong EindeutigeId => _satz.Id;
        public Guid? Guid => _satz["Guid"] == null ? (Guid?)null : System.Guid.Parse(_satz["Guid"]);

        /// <summary>Die Werte gelten je Wirtschaftsjahr; ein Datum außerhalb aller Jahre ergibt -1.</summary>
        public int GetWert(DateTime dateInWj, IabWert wertArt, out decimal wert)
        {
            var wj = _projekt.FindWJ(dateInWj);
            wert = wj == null ? 0m : _satz.Get(Satz.JeJahr("Wert." + wertArt, wj.Beginn), 0m);
            return wj == null ? -1 : 0;
        }

        public int SetWert(DateTime dateInWj, IabWert wertArt, decimal wert)
        {
            var wj = _projekt.FindWJ(dateInWj);
            return wj == null ? -1 : _satz.Set(Satz.JeJahr("Wert." + wertArt, wj.Beginn), wert);
        }

        public int CreateAnschaffung(DateTime datum, ulong? wgId, decimal akhk, decimal iabBetrag, bool bewegungHinterlegen, decimal betragAmWg, out IIabAnschaffung anschaffung)
        {
            var satz = Connection.Bestand.Neu("IABAnschaffung", _satz.Mandant, _satz.Id);
            satz.Set("Datum", datum);
            satz.Set("WgId", wgId);
            satz.Set("AKHK", akhk);
            satz.Set("Betrag", iabBetrag);
            satz.Set("BewegungHinterlegen", bewegungHinterlegen);
            satz.Set("BetragAmWg", betragAmWg);
            anschaffung = new CliIabAnschaffung(Connection, satz);
            return 0;
        }

        public int DeleteAnschaffung(IIabAnschaffung anschaffung)
        {
            var satz = (anschaffung as CliIabAnschaffung)?.Satz;
            if (satz == null)
                return -1;
            Connection.Bestand.Loeschen(satz);
            return 0;
        }

        public IEnumerable<IIabAnschaffung> GetAnschaffungen(DateTime? dateInWj)
        {
            var wj = dateInWj.HasValue ? _projekt.FindWJ(dateInWj.Value) : null;
            return Connection.Bestand.Kinder("IABAnschaffung", _satz)
                .Where(s => wj == null || (s.Get<DateTime>("Datum") >= wj.Beginn && s.Get<DateTime>("Datum") <= wj.Ende))
                .Select(s => (IIabAnschaffung)new CliIabAnschaffung(Connection, s)).ToList();
        }

        public int CreateRueckgaengigmachung(DateTime datum, decimal akhk, decimal betrag)
        {
            var satz = Connection.Bestand.Neu("IABRueckgaengig", _satz.Mandant, _satz.Id);
            satz.Set("Datum", datum);
            satz.Set("AKHK", akhk);
            return satz.Set("Betrag", betrag);
        }

        public int DeleteRueckgaengigmachung(DateTime datum)
        {
            var satz = Connection.Bestand.Kinder("IABRueckgaengig", _satz).FirstOrDefault(s => s.Get<DateTime>("Datum") == datum.Date);
            if (satz == null)
                return -1;
            Connection.Bestand.Loeschen(satz);
            return 0;
        }

        public DateTime? GetRueckgaengigmachungDatum(DateTime dateInWj)
        {
            var wj = _projekt.FindWJ(dateInWj);
            return wj == null ? null : Connection.Bestand.Kinder("IABRueckgaengig", _satz).Select(s => s.Get<DateTime?>("Datum"))
                .FirstOrDefault(d => d >= wj.Beginn && d <= wj.Ende);
        }

        /// <summary>0 für das Jahr der Bildung, 1 bis 3 für die Folgejahre; -1 ohne Jahr.</summary>
        public int GetWjIndexByDatum(DateTime dtInWj)
        {
            var jahre = _projekt.Jahre;
            int bildung = jahre.FindIndex(w => w.Beginn <= BildungsDatum && BildungsDatum <= w.Ende);
            int index = jahre.FindIndex(w => w.Beginn <= dtInWj && dtInWj <= w.Ende);
            return bildung < 0 || index < 0 ? -1 : index - bildung;
        }
    }

    public class CliIabAnschaffung : CliAnlObject, IIabAnschaffung
    {
        public CliIabAnschaffung(AnlConnection connection, Satz satz) : base(connection) { Satz = satz; }
        public Satz Satz { get; }
        public bool KorrekturenVorgenommen { get => Satz.Get<bool>("Korrekturen"); set => Satz.Set("Korrekturen", value); }
        public bool PrivateNutzung { get => Satz.Get<bool>("PrivateNutzung"); set => Satz.Set("PrivateNutzung", value); }

        public int VerknuepfeMitBewegung(IWgVariante wgVariante, IBewegung bewegung)
        {
            Satz.Set("WgId", (wgVariante as CliWgVariante)?.Wg.Id);
            return Satz.Set("BewegungLfdNr", bewegung.LfdNr);
        }
    }
}
