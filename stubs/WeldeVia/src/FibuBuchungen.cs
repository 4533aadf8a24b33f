// Stand-in for the engine's bookings of a fiscal year (IBuchung, IBuchungsDetail, IKontierungen):
// one record "Buchung" (Nr, Periode, Datum, Beleg1, Beleg2, Text, Buchungskreis, Konto, GegenKonto,
// Betrag) below the fiscal year gives a debit line on Konto and a credit line on GegenKonto.
// Members no job calls throw NotSupportedException.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using WeldeVia.Definitions.Fibu;

namespace weldevia
{
    public class Buchung : IBuchung
    {
        private readonly Satz _satz;

        public Buchung(Satz satz)
        {
            _satz = satz;
        }

        public int Periode => _satz.Get<int>("Periode");
        public ulong BuchungsNr => _satz.Get<ulong>("Nr");
        public int BuchungskreisNr => _satz.Get<int>("Buchungskreis");
        public DateTime BelegDatum => _satz.Get<DateTime>("Datum");

        /// <summary>Soll auf Konto, Haben (negativ) auf GegenKonto.</summary>
        internal IEnumerable<BuchungsDetail> Details
        {
            get
            {
                ulong konto = _satz.Get<ulong>("Konto"), gegenKonto = _satz.Get<ulong>("GegenKonto");
                var betrag = _satz.Get<decimal>("Betrag");
                yield return new BuchungsDetail(this, _satz, konto, gegenKonto, betrag);
                yield return new BuchungsDetail(this, _satz, gegenKonto, konto, -betrag);
            }
        }

        public void Dispose() { }

        IEnumerator IEnumerable.GetEnumerator() => throw new NotSupportedException();
        int IBuchung.BuchungsMonat => throw new NotSupportedException();
        int IBuchung.BuchungsJahr => throw new NotSupportedException();
        bool IBuchung.IsStornoBuchung => throw new NotSupportedException();
        bool IBuchung.IsABBuchung => throw new NotSupportedException();
        bool IBuchung.IsBuchungOhneWarenumsatz => throw new NotSupportedException();
        bool IBuchung.IsAufhebungSteuerschluesselAutomatik => throw new NotSupportedException();
        bool IBuchung.IsAbschlussBuchung => throw new NotSupportedException();
        bool IBuchung.IsAnlAfaBuchung => throw new NotSupportedException();
        bool IBuchung.IsLohnBuchung => throw new NotSupportedException();
        Guid IBuchung.GetCreateBuchungsGuid(bool createIfNotExist) => throw new NotSupportedException();
        int IBuchung.BuchungsschluesselNr => throw new NotSupportedException();
        Buchungsherkunft IBuchung.Herkunft => throw new NotSupportedException();
        Buchungsart IBuchung.Art => throw new NotSupportedException();
        string IBuchung.Herkunftstext => throw new NotSupportedException();
        DateTime? IBuchung.AnlageDatum => throw new NotSupportedException();
        string IBuchung.AnlageBenutzer => throw new NotSupportedException();
        DateTime? IBuchung.LetzteAenderungDatum => throw new NotSupportedException();
        string IBuchung.LetzteAenderungBenutzer => throw new NotSupportedException();
        IEnumerable<string> IBuchung.Beleglinks => throw new NotSupportedException();
        string IBuchung.GetFreiesFeld(int nummer) => throw new NotSupportedException();
        string IBuchung.GetFreiesFeldKategorie() => throw new NotSupportedException();
    }

    public class BuchungsDetail : IBuchungsDetail
    {
        private readonly Satz _satz;

        public BuchungsDetail(Buchung buchung, Satz satz, ulong kontoNr, ulong gegenKontoNr, decimal betrag)
        {
            Buchung = buchung;
            _satz = satz;
            KontoNr = kontoNr;
            GegenKontoNr = gegenKontoNr;
            Betrag = betrag;
        }

        public IBuchung Buchung { get; }
        public ulong KontoNr { get; }
        public ulong GegenKontoNr { get; }
        public decimal Betrag { get; }
        public string BelegNr1 => _satz["Beleg1"];
        public string BelegNr2 => _satz["Beleg2"];
        public string Buchungstext => _satz["Text"];
        public void Dispose() { }

        ulong IBuchungsDetail.UnterKontoNr => throw new NotSupportedException();
        string IBuchungsDetail.Kost1 => throw new NotSupportedException();
        string IBuchungsDetail.Kost2 => throw new NotSupportedException();
        string IBuchungsDetail.Kost3 => throw new NotSupportedException();
        decimal IBuchungsDetail.KostMenge => throw new NotSupportedException();
        string IBuchungsDetail.BuchungsDetailId => throw new NotSupportedException();
        Guid IBuchungsDetail.GetCreateBuchungsDetailId(bool createIfNotExist) => throw new NotSupportedException();
        int IBuchungsDetail.AbweichenderSortierschluessel => throw new NotSupportedException();
        int IBuchungsDetail.SteuerschluesselNr => throw new NotSupportedException();
        string IBuchungsDetail.UStId => throw new NotSupportedException();
        bool IBuchungsDetail.IsBrutto() => throw new NotSupportedException();
        bool IBuchungsDetail.IsKostRelevant() => throw new NotSupportedException();
        IEnumerable IBuchungsDetail.GetKostaufteilungen(int kreis) => throw new NotSupportedException();
    }

    /// <summary>Buchungszeilen eines Kontos; SetFilter beschränkt sie auf eine Periode.</summary>
    public class Kontierungen : IKontierungen
    {
        private readonly List<BuchungsDetail> _details;
        private Func<BuchungsDetail, bool> _filter = d => true;

        public Kontierungen(IEnumerable<BuchungsDetail> details)
        {
            _details = details.ToList();
        }

        public int SetFilter(int periode)
        {
            _filter = d => d.Buchung.Periode == periode;
            return _details.Count(_filter);
        }

        public IEnumerator GetEnumerator() => _details.Where(_filter).GetEnumerator();
        public void Dispose() { }
    }
}
