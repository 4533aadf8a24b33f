// Stand-in for the native account mapping of the asset engine (004's CliAnlFibuZuordnungsManager and
// CliAnlfibuZuordnung over ANL.TAnlFibuKontenSteuerung): the mappings of a movement type to ledger
// account, contra account and booking text on the levels standard (per chart of accounts),
// chart-individual (per chart and version), client, and combined, held as records of the engine
// stand-in's data (stubs/WeldeVia) and saved with it. Accounts come from the client's bookkeeping.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Dorrinex.Business.Anl.FibuAnbindung;
using Dorrinex.Business.Base;
using WeldeVia.Definitions;
using weldevia;
using Status = Dorrinex.Business.Anl.FibuAnbindung.AnlEnums.ZuordnungsStatus;

namespace Dorrinex.Cli.Anl
{
    public class CliAnlFibuZuordnungsManager : AnlFibuZuordnungsManager
    {
        /// <summary>Gesperrte Ebenen im Prozess: Ebene|Kontenrahmen|Version|Mandant.</summary>
        private static readonly HashSet<string> GesperrteEbenen = new HashSet<string>();
        private readonly HashSet<string> _eigeneSperren = new HashSet<string>();
        private IBOLibrary _library;
        private int _mandant, _kontenrahmen, _version;
        private List<AnlFibuZuordnung> _kombiniert, _standard, _individuell, _mandantListe;

        internal Datenbestand Bestand => ((BOLibrary)_library).Bestand;

        public override int Init(int mandantNr, int kontenrahmenNr, int krVersionIndex)
        {
            _library = _library ?? ResourceConnection.ConnectToLibrary(ResourceConnection.ConnectionType.DORRINEX, "", "");
            _mandant = mandantNr;
            _kontenrahmen = kontenrahmenNr;
            _version = krVersionIndex;
            SetDirty();
            return _library != null ? Constants.cErrOk : Constants.cErrFailed;
        }

        /// <summary>Die Sätze einer Ebene: Standard je Kontenrahmen, individuell je Kontenrahmen und Version, Mandant je Mandant.</summary>
        private IEnumerable<Satz> Saetze(string art, Status ebene)
        {
            return Bestand.Saetze.Where(s => s.Art == art && s.Get<Status>("Ebene") == ebene
                && (ebene == Status.Mandant ? s.Mandant == (ulong)_mandant
                    : s.Mandant == 0 && s.Get<int>("Kontenrahmen") == _kontenrahmen && (ebene == Status.Standard || s.Get<int>("Version") == _version)));
        }

        private Satz NeuerSatz(string art, Status ebene)
        {
            var satz = Bestand.Neu(art, ebene == Status.Mandant ? (ulong)_mandant : 0);
            satz.Set("Ebene", ebene);
            if (ebene != Status.Mandant)
            {
                satz.Set("Kontenrahmen", _kontenrahmen);
                if (ebene == Status.Individuell)
                    satz.Set("Version", _version);
            }
            return satz;
        }

        private List<AnlFibuZuordnung> Liste(Status ebene) =>
            Saetze("AnlFibuZuordnung", ebene).Select(s => (AnlFibuZuordnung)new CliAnlfibuZuordnung(this, s)).ToList();

        public override ICollection<AnlFibuZuordnung> ZuordnungenStandard => _standard ?? (_standard = Liste(Status.Standard));
        public override ICollection<AnlFibuZuordnung> ZuordnungenIndividuell => _individuell ?? (_individuell = Liste(Status.Individuell));
        public override ICollection<AnlFibuZuordnung> ZuordnungenMandant => _mandantListe ?? (_mandantListe = Liste(Status.Mandant));

        /// <summary>Mandant vor Kontenrahmen vor Standard: eine Zuordnung einer tieferen Ebene gilt nur,
        /// wenn keine höhere dieselbe Bewegung für dasselbe Anlagenkonto regelt.</summary>
        public override ICollection<AnlFibuZuordnung> ZuordnungenKombiniert
        {
            get
            {
                if (_kombiniert == null)
                {
                    _kombiniert = new List<AnlFibuZuordnung>(ZuordnungenMandant);
                    foreach (var ebene in new[] { ZuordnungenIndividuell, ZuordnungenStandard })
                    {
                        var geregelt = new HashSet<string>(_kombiniert.Select(z => z.Bewegung + "|" + z.Zuordnung));
                        _kombiniert.AddRange(ebene.Where(z => !geregelt.Contains(z.Bewegung + "|" + z.Zuordnung)));
                    }
                }
                return _kombiniert;
            }
        }

        /// <summary>Die Anlagenkonten der Finanzbuchhaltung des Mandanten.</summary>
        public override ICollection<KontoItem> MandantenKonten =>
            Konten().Where(k => k.Anlagenkonto).Select(k => new KontoItem { Nummer = k.Nummer, Bezeichnung = k.Bezeichnung }).ToList();

        /// <summary>Die Konten des jüngsten Fibu-Wirtschaftsjahres: "Konto.&lt;Nummer&gt;" = Bezeichnung, dazu
        /// "Anlagenkonto.&lt;Nummer&gt;" und "Taxonomie.&lt;Nummer&gt;".</summary>
        private List<Konto> Konten()
        {
            var wj = Bestand.Alle("FibuWj", (ulong)_mandant).OrderBy(w => w.Get<DateTime>("Beginn")).LastOrDefault();
            if (wj == null)
                return new List<Konto>();
            return wj.Werte.Keys.Where(k => k.StartsWith("Konto.", StringComparison.Ordinal)).Select(k => k.Substring("Konto.".Length))
                .Select(nr => new Konto
                {
                    Nummer = double.Parse(nr, CultureInfo.InvariantCulture),
                    Bezeichnung = wj["Konto." + nr],
                    Anlagenkonto = wj.Get("Anlagenkonto." + nr, false),
                    TaxonomieId = wj["Taxonomie." + nr] ?? "",
                })
                .OrderBy(k => k.Nummer).ToList();
        }

        private Konto FindeKonto(double nummer) => Konten().FirstOrDefault(k => k.Nummer == nummer);

        private sealed class Konto
        {
            public double Nummer;
            public string Bezeichnung;
            public bool Anlagenkonto;
            public string TaxonomieId;
        }

        public override void SetDirty()
        {
            _kombiniert = _standard = _individuell = _mandantListe = null;
        }

        public override int Create(AnlEnums.Bewegung bewegung, double zuordnungsKonto, double konto, double gegenKonto, string buchungsText,
            Status status, ref AnlFibuZuordnung zuordnung)
        {
            if (status != Status.Standard && status != Status.Individuell && status != Status.Mandant)
                return Constants.cErrFailed;
            var satz = NeuerSatz("AnlFibuZuordnung", status);
            satz.Set("Bewegung", bewegung);
            satz.Set("Zuordnung", zuordnungsKonto);
            satz.Set("Konto", konto);
            satz.Set("GegenKonto", gegenKonto);
            satz.Set("BuchungsText", buchungsText);
            Bestand.Speichern();
            zuordnung = new CliAnlfibuZuordnung(this, satz);
            SetDirty();
            return Constants.cErrOk;
        }

        public override int Delete(AnlFibuZuordnung zuordnung)
        {
            var satz = (zuordnung as CliAnlfibuZuordnung)?.Satz;
            if (satz == null || !Bestand.Saetze.Contains(satz))
                return Constants.cErrFailed;
            Bestand.Loeschen(satz);
            Bestand.Speichern();
            return Constants.cErrOk;
        }

        /// <summary>Kontensuche: die Konten des Mandanten (nur Anlagenkonten oder alle) in einer Liste zur Auswahl.</summary>
        public override int SelectFibuKonto(bool anlageKonten, ref double konto, ref string kontoBezeichnung)
        {
            var konten = Konten().Where(k => !anlageKonten || k.Anlagenkonto).ToList();
            using (var dialog = new Kontensuche(konten.Select(k => Tuple.Create(k.Nummer, k.Bezeichnung))))
            {
                if (dialog.ShowDialog() != DialogResult.OK || dialog.Auswahl == null)
                    return Constants.cErrFailed;
                konto = dialog.Auswahl.Item1;
                kontoBezeichnung = dialog.Auswahl.Item2;
                return Constants.cErrOk;
            }
        }

        public override bool IsAnlagenKonto(double konto) => FindeKonto(konto)?.Anlagenkonto ?? false;

        public override int GetKontoBezeichnung(double konto, ref string kontoBezeichnung)
        {
            var satz = FindeKonto(konto);
            if (satz == null)
                return Constants.cErrFailed;
            kontoBezeichnung = satz.Bezeichnung ?? "";
            return Constants.cErrOk;
        }

        public override int GetKontoTaxonomieID(double konto, ref string taxID)
        {
            var satz = FindeKonto(konto);
            taxID = satz?.TaxonomieId ?? "";
            return satz != null ? Constants.cErrOk : Constants.cErrFailed;
        }

        /// <summary>Das jüngste Wirtschaftsjahr der Anlagenbuchhaltung des Mandanten.</summary>
        private Satz Wirtschaftsjahr => Bestand.Alle("AnlWj", (ulong)_mandant).OrderBy(w => w.Get<DateTime>("Beginn")).LastOrDefault();
        public override DateTime GetWJVon() => Wirtschaftsjahr?.Get<DateTime>("Beginn") ?? new DateTime(DateTime.Today.Year, 1, 1);
        public override DateTime GetWJBis() => Wirtschaftsjahr?.Get<DateTime>("Ende") ?? new DateTime(DateTime.Today.Year, 12, 31);

        private Satz KalkSatz(Status status, bool anlegen)
        {
            var satz = Saetze("AnlFibuKalkZuordnung", status).FirstOrDefault();
            return satz ?? (anlegen ? NeuerSatz("AnlFibuKalkZuordnung", status) : null);
        }

        public override int GetKalkulatorischeZuordnung(Status status, out double kontoKalkulatorisch, out double kontoKalkVerrechnung, out double gegenKontoKalkVerrechnung)
        {
            var satz = KalkSatz(status, false);
            kontoKalkulatorisch = satz?.Get<double>("Konto") ?? 0;
            kontoKalkVerrechnung = satz?.Get<double>("VerrechnungsKonto") ?? 0;
            gegenKontoKalkVerrechnung = satz?.Get<double>("VerrechnungsGegenKonto") ?? 0;
            return satz != null ? Constants.cErrOk : Constants.cErrFailed;
        }

        public override int SetKalkulatorischeZuordnung(Status status, double kontoKalkulatorisch, double kontoKalkVerrechnung, double gegenKontoKalkVerrechnung)
        {
            var satz = KalkSatz(status, true);
            satz.Set("Konto", kontoKalkulatorisch);
            satz.Set("VerrechnungsKonto", kontoKalkVerrechnung);
            satz.Set("VerrechnungsGegenKonto", gegenKontoKalkVerrechnung);
            Bestand.Speichern();
            return Constants.cErrOk;
        }

        public override int GetKalkulatorischeZuordnungTax(Status status, out string kontoKalkulatorisch, out string kontoKalkVerrechnung, out string gegenKontoKalkVerrechnung)
        {
            var satz = KalkSatz(status, false);
            kontoKalkulatorisch = satz?["KontoTax"] ?? "";
            kontoKalkVerrechnung = satz?["VerrechnungsKontoTax"] ?? "";
            gegenKontoKalkVerrechnung = satz?["VerrechnungsGegenKontoTax"] ?? "";
            return satz != null ? Constants.cErrOk : Constants.cErrFailed;
        }

        public override int SetKalkulatorischeZuordnungTax(Status status, string kontoKalkulatorisch, string kontoKalkVerrechnung, string gegenKontoKalkVerrechnung)
        {
            var satz = KalkSatz(status, true);
            satz.Set("KontoTax", kontoKalkulatorisch);
            satz.Set("VerrechnungsKontoTax", kontoKalkVerrechnung);
            satz.Set("VerrechnungsGegenKontoTax", gegenKontoKalkVerrechnung);
            Bestand.Speichern();
            return Constants.cErrOk;
        }

        public override bool KontenrahmenHatStandardSteuerung(int nKr) =>
            Bestand.Saetze.Any(s => s.Art == "AnlFibuZuordnung" && s.Get<Status>("Ebene") == Status.Standard && s.Get<int>("Kontenrahmen") == nKr);

        public override int DeleteMandantenSteuerung()
        {
            foreach (var satz in Saetze("AnlFibuZuordnung", Status.Mandant).Concat(Saetze("AnlFibuKalkZuordnung", Status.Mandant)).ToList())
                Bestand.Loeschen(satz);
            Bestand.Speichern();
            SetDirty();
            return Constants.cErrOk;
        }

        /// <summary>Die kombinierte Ebene sperrt die Ebene, auf der bearbeitet wird (Kontenrahmen individuell).</summary>
        private string Sperre(Status ebene)
        {
            if (ebene == Status.Kombiniert)
                ebene = Status.Individuell;
            return string.Join("|", ebene, _kontenrahmen, ebene == Status.Individuell ? _version : 0, ebene == Status.Mandant ? _mandant : 0);
        }

        public override int Lock(Status ebene)
        {
            string sperre = Sperre(ebene);
            lock (GesperrteEbenen)
            {
                if (_eigeneSperren.Contains(sperre))
                    return Constants.cErrOk;
                if (!GesperrteEbenen.Add(sperre))
                    return Constants.cErrFailed;
            }
            _eigeneSperren.Add(sperre);
            return Constants.cErrOk;
        }

        public override int UnLock(Status ebene)
        {
            string sperre = Sperre(ebene);
            if (!_eigeneSperren.Remove(sperre))
                return Constants.cErrFailed;
            lock (GesperrteEbenen)
                GesperrteEbenen.Remove(sperre);
            return Constants.cErrOk;
        }

        public override bool IsLocked(Status ebene) => _eigeneSperren.Contains(Sperre(ebene));

        public override void Dispose()
        {
            lock (GesperrteEbenen)
                foreach (var sperre in _eigeneSperren)
                    GesperrteEbenen.Remove(sperre);
            _eigeneSperren.Clear();
            _library?.Dispose();
            _library = null;
        }

        /// <summary>Die Kontensuche der Finanzbuchhaltung: eine Liste der Konten, Doppelklick oder OK wählt.</summary>
        internal sealed class Kontensuche : Form
        {
            private readonly ListBox _liste = new ListBox { Dock = DockStyle.Fill };

            public Kontensuche(IEnumerable<Tuple<double, string>> konten)
            {
                Text = "Kontensuche";
                Size = new System.Drawing.Size(360, 400);
                StartPosition = FormStartPosition.CenterParent;
                foreach (var konto in konten)
                    _liste.Items.Add(new Eintrag { Konto = konto });
                var ok = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
                _liste.DoubleClick += (s, e) => { if (_liste.SelectedItem != null) DialogResult = DialogResult.OK; };
                Controls.Add(_liste);
                Controls.Add(ok);
                AcceptButton = ok;
            }

            public Tuple<double, string> Auswahl => (_liste.SelectedItem as Eintrag)?.Konto;

            private sealed class Eintrag
            {
                public Tuple<double, string> Konto;
                public override string ToString() => Konto.Item1.ToString(CultureInfo.CurrentCulture) + "  " + Konto.Item2;
            }
        }
    }

    /// <summary>Eine Zuordnung als Satz des Datenbestands; Änderungen gelten nach BeginUpdate und werden mit CommitUpdate gespeichert.</summary>
    public class CliAnlfibuZuordnung : AnlFibuZuordnung
    {
        private readonly CliAnlFibuZuordnungsManager _manager;
        private Dictionary<string, string> _sicherung;
        private bool _gesperrt;

        public CliAnlfibuZuordnung(CliAnlFibuZuordnungsManager manager, Satz satz)
        {
            _manager = manager;
            Satz = satz;
        }

        internal Satz Satz { get; }

        public override void Dispose() { }

        public override int Lock()
        {
            if (_gesperrt)
                return Constants.cErrFailed;
            _gesperrt = true;
            return Constants.cErrOk;
        }

        public override int UnLock()
        {
            _gesperrt = false;
            return Constants.cErrOk;
        }

        public override bool IsLocked => _gesperrt;
        public override bool IsInUpdate => _sicherung != null && _gesperrt;

        public override int BeginUpdate()
        {
            if (!_gesperrt || _sicherung != null)
                return Constants.cErrFailed;
            _sicherung = new Dictionary<string, string>(Satz.Werte);
            return Constants.cErrOk;
        }

        public override int CommitUpdate()
        {
            if (_sicherung == null)
                return Constants.cErrFailed;
            _sicherung = null;
            _manager.Bestand.Speichern();
            return Constants.cErrOk;
        }

        public override int AbortUpdate()
        {
            if (_sicherung == null)
                return Constants.cErrFailed;
            Satz.Werte = _sicherung;
            _sicherung = null;
            return Constants.cErrOk;
        }

        /// <summary>Schreibt einen Wert; außerhalb von BeginUpdate bleibt der Satz unverändert.</summary>
        private void Setze(string name, object wert)
        {
            if (_sicherung != null)
                Satz.Set(name, wert);
        }

        public override double Zuordnung { get => Satz.Get<double>("Zuordnung"); set => Setze("Zuordnung", value); }
        public override string ZuordnungTax { get => Satz["ZuordnungTax"] ?? ""; set => Setze("ZuordnungTax", value); }
        public override AnlEnums.Bewegung Bewegung { get => Satz.Get<AnlEnums.Bewegung>("Bewegung"); set => Setze("Bewegung", value); }

        public override string BewegungsBezeichnung
        {
            get
            {
                string text = "";
                AnlEnums.GetBewegungstext(Bewegung, ref text);
                return text;
            }
        }

        public override double Konto { get => Satz.Get<double>("Konto"); set => Setze("Konto", value); }
        public override string KontoTax { get => Satz["KontoTax"] ?? ""; set => Setze("KontoTax", value); }
        public override double GegenKonto { get => Satz.Get<double>("GegenKonto"); set => Setze("GegenKonto", value); }
        public override string GegenKontoTax { get => Satz["GegenKontoTax"] ?? ""; set => Setze("GegenKontoTax", value); }
        public override string BuchungsText { get => Satz["BuchungsText"] ?? ""; set => Setze("BuchungsText", value); }
        public override Status ZuordnungsStatus { get => Satz.Get<Status>("Ebene"); set => Setze("Ebene", value); }
        public override AnlEnums.BewegungsTyp BewegungsTyp => AnlEnums.GetBewegungsTyp(Bewegung);
        public override bool StandardZuordnung { get => Satz.Get<bool>("StandardZuordnung"); set => Setze("StandardZuordnung", value); }
    }
}
