// Stand-in for the accounts of a bookkeeping fiscal year (IKonto): the year's record names its
// accounts by number ("Konto.<Nummer>" = short name). The stand-in keeps no standard chart of
// accounts, so GetKontenrahmen gives none. Members no job calls throw NotSupportedException.
using System;
using WeldeVia.Definitions;
using WeldeVia.Definitions.Fibu;

namespace weldevia
{
    public partial class FibuWj
    {
        public IKonto GetKonto(ulong ktoNr) => KontoStamm(ktoNr) is Satz stamm ? new FibuKonto(this, stamm)
            : _satz["Konto." + ktoNr] == null ? null : new FibuKonto(this, ktoNr, _satz["Konto." + ktoNr]);

        public IKontenrahmen GetKontenrahmen() => null;
    }

    public partial class FibuKonto : IKonto
    {
        private readonly FibuWj _wj;

        public FibuKonto(FibuWj wj, ulong nummer, string kurzbezeichnung)
        {
            _wj = wj;
            Nummer = nummer;
            Kurzbezeichnung = kurzbezeichnung;
        }

        public ulong Nummer { get; }
        public string Kurzbezeichnung { get; }
        public string Langbezeichnung => Kurzbezeichnung;
        public IWirtschaftsjahr GetWJ() => _wj;
        public void Dispose() { }

        Guid IKonto.GetCreateKontoGuid(bool createIfNotExist) => throw new NotSupportedException();
        DateTime? IKonto.LetzteStammdatenAenderungAm => throw new NotSupportedException();
        DateTime IKonto.KontenanlageAm => throw new NotSupportedException();
        decimal IKonto.AB(int periode, bool einzeln) => throw new NotSupportedException();
        decimal IKonto.Soll(int periode, bool einzeln) => throw new NotSupportedException();
        decimal IKonto.Haben(int periode, bool einzeln) => throw new NotSupportedException();
        decimal IKonto.Saldo(int periode, bool einzeln) => throw new NotSupportedException();
        decimal IKonto.AB(int periode, bool einzeln, Auswertungskreis info) => throw new NotSupportedException();
        decimal IKonto.Soll(int periode, bool einzeln, Auswertungskreis info) => throw new NotSupportedException();
        decimal IKonto.Haben(int periode, bool einzeln, Auswertungskreis info) => throw new NotSupportedException();
        decimal IKonto.Saldo(int periode, bool einzeln, Auswertungskreis info) => throw new NotSupportedException();
        IKontierungen IKonto.GetKontierungen() => throw new NotSupportedException();
        bool IKonto.Vortrag => throw new NotSupportedException();
    }
}
