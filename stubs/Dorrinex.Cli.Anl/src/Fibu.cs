// Stand-in for the engine's bookkeeping as the desktop host hands it to the views (IFibu of
// Dorrinex.Business.ReWe.Base, registered through FibuFactory.Create): the client's accounts of the
// engine stand-in (stubs/WeldeVia "FibuKonto" records), the account search as a plain list of them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Dorrinex.Business.ReWe.Base;
using weldevia;
using ReWe = Dorrinex.Business.ReWe.Base;

namespace Dorrinex.Cli.Anl
{
    public class CliFibu : IFibu
    {
        private readonly AnlFibuDaten _daten = AnlFibuDaten.Oeffnen();

        private IEnumerable<Satz> Konten(ulong mandant) => _daten.Bestand.Alle("FibuKonto", mandant).OrderBy(k => k.Get<double>("Nummer"));

        private static ReWe.FibuKonto Konto(Satz k) => new ReWe.FibuKonto
        {
            Nummer = k.Get<double>("Nummer"),
            Bezeichnung = AnlFibuDaten.Bezeichnung(k),
            KontenTyp = k.Get<bool>("Anlagenkonto") ? Kontentyp.Anlagen : Kontentyp.Sachkonto,
        };

        public ReWe.IWirtschaftsjahr GetAktuellesWirtschaftsjahr(int mandantNr)
        {
            var wj = _daten.Bestand.Alle("FibuWj", (ulong)mandantNr).OrderBy(w => w.Get<DateTime>("Beginn"))
                .LastOrDefault(w => w.Get<int>("AktuellePeriode", 1) <= 12);
            return wj == null ? null : new Wirtschaftsjahr(this, (ulong)mandantNr, wj.Get<DateTime>("Beginn"));
        }

        /// <summary>Die Konten des aktuellen Mandanten zur Auswahl; von und bis tragen das gewählte Konto.</summary>
        public int StarteKontensuchdialog(IntPtr owner, DateTime datum, KontenBereich bereich, ref double kontoVon, ref string bezeichnung, ref double kontoBis)
        {
            var konten = Konten(_daten.Mandant).Where(k => bereich != KontenBereich.Anlagenbuchhaltung || k.Get<bool>("Anlagenkonto"))
                .Select(k => Tuple.Create(k.Get<double>("Nummer"), AnlFibuDaten.Bezeichnung(k)));
            using (var dialog = new CliAnlFibuZuordnungsManager.Kontensuche(konten))
            {
                if (dialog.ShowDialog(Control.FromHandle(owner)) != DialogResult.OK || dialog.Auswahl == null)
                    return -1;
                kontoVon = kontoBis = dialog.Auswahl.Item1;
                bezeichnung = dialog.Auswahl.Item2;
                return 0;
            }
        }

        public IList<ReWe.FibuKonto> SelectKonten(int mandant, DateTime datum, double kontoVon, double kontoBis) =>
            Konten((ulong)mandant).Where(k => k.Get<double>("Nummer") >= kontoVon && k.Get<double>("Nummer") <= kontoBis).Select(Konto).ToList();

        public void Dispose() { }

        private sealed class Wirtschaftsjahr : ReWe.IWirtschaftsjahr
        {
            private readonly CliFibu _fibu;
            private readonly ulong _mandant;

            public Wirtschaftsjahr(CliFibu fibu, ulong mandant, DateTime beginn)
            {
                _fibu = fibu;
                _mandant = mandant;
                Beginn = beginn;
            }

            public DateTime Beginn { get; }

            public ReWe.IKonto GetKonto(double kontoNr, bool anlegen)
            {
                var konto = _fibu.Konten(_mandant).FirstOrDefault(k => k.Get<double>("Nummer") == kontoNr);
                return konto == null ? null : new KontoInfo { KurzBezeichnung = AnlFibuDaten.Bezeichnung(konto) };
            }

            public void Dispose() { }
        }

        private sealed class KontoInfo : ReWe.IKonto
        {
            public string KurzBezeichnung { get; set; }
        }
    }
}
