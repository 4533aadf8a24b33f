// Stand-in for the native asset-engine bridge Dorrinex.Cli.Anl (AnlConnection and the Cli* objects
// behind 003's AnlConnect contracts), loaded by AnlConnectionManager by its type name. It works on
// the same records as the accounting engine stand-in (stubs/WeldeVia), which it opens through
// ResourceConnection. Members no job calls throw NotSupportedException.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dorrinex.BusinessModel.Anl.AnlConnect;
using WeldeVia.Definitions;
using weldevia;
using Wv = WeldeVia.Definitions.Anl;

namespace Dorrinex.Cli.Anl
{
    /// <summary>
    /// Each wrapper object holds the AnlConnection and works on the single data set behind its
    /// Bestand property, so transactions started on any asset or movement run on that one set. The
    /// constructor opens the library and throws AnlConnectException with code -1 when no library is
    /// returned, and Dispose releases it. Variant lists, asset lists and variant containers are
    /// rebuilt from the records each time they are read. A movement made by CreateBewegung joins
    /// the data set only when Save runs on a record whose Id is still 0.
    /// </summary>
    public class AnlConnection : IAnlConnection
    {
        private IBOLibrary _library;

        public AnlConnection()
        {
            _library = ResourceConnection.ConnectToLibrary(ResourceConnection.ConnectionType.DORRINEX, "", "");
            if (_library == null)
                throw new AnlConnectException("Die Anlagenbuchhaltung konnte nicht geöffnet werden.", -1);
        }

        internal Datenbestand Bestand => ((BOLibrary)_library).Bestand;

        /// <summary>Ohne Nummer gilt der Mandant, mit dem die Anwendung zuletzt gearbeitet hat.</summary>
        public IAnlProject GetAnlProject() => GetAnlProject(Bestand.AktuellerMandant);

        public IAnlProject GetAnlProject(ulong mandantNr)
        {
            var mandant = _library.GetMandant((uint)mandantNr, false);
            return mandant?.GetProject(ProjektSachgebiet.Anl, 0) is AnlProjekt projekt ? new CliAnlProject(this, projekt, mandant) : null;
        }

        public IWeldeViaAnlConnectHelper GetWeldeViaAnlConnectHelper() => new CliWeldeViaAnlConnectHelper(this);

        public void Dispose()
        {
            _library?.Dispose();
            _library = null;
        }
    }

    public class AnlConnectException : Exception
    {
        public AnlConnectException(string message, int code) : base(message) { Code = code; }
        public int Code { get; }
    }

    /// <summary>Transaktionen laufen über den Datenbestand, dem alle Objekte angehören.</summary>
    public abstract class CliAnlObject : IAnlObject
    {
        protected CliAnlObject(AnlConnection connection) { Connection = connection; }
        public AnlConnection Connection { get; }
        IAnlConnection IAnlConnectionObject.Connection => Connection;
        public int BeginUpdate(IAnlTransactionContext context) => Connection.Bestand.BeginTransaktion();
        public int CommitUpdate() => Connection.Bestand.CommitTransaktion();
        public int AbortUpdate() => Connection.Bestand.AbortTransaktion();
        public bool IsInUpdate() => Connection.Bestand.InTransaktion;
        public IAnlTransactionContext GetContext() => new CliAnlTransactionContext();
        public void Dispose() { }
    }

    public class CliAnlTransactionContext : IAnlTransactionContext
    {
        public void Dispose() { }
    }

    public class CliAnlProject : IAnlProject
    {
        private readonly AnlConnection _connection;
        private readonly AnlProjekt _projekt;
        private readonly IMandant _mandant;

        public CliAnlProject(AnlConnection connection, AnlProjekt projekt, IMandant mandant)
        {
            _connection = connection;
            _projekt = projekt;
            _mandant = mandant;
        }

        public IAnlConnection Connection => _connection;

        public IAnlWirtschaftsjahr FindWj(DateTime dateInWj) =>
            _projekt.FindWJ(dateInWj) is AnlWj wj ? new CliAnlWirtschaftsjahr(_connection, wj) : null;

        /// <summary>Das aktuelle Jahr ist das erste offene, sonst das letzte.</summary>
        public IAnlWirtschaftsjahr GetAktWj()
        {
            var wj = _projekt.Jahre.FirstOrDefault(w => !w.IsFestgeschrieben) ?? _projekt.Jahre.LastOrDefault();
            return wj == null ? null : new CliAnlWirtschaftsjahr(_connection, wj);
        }

        public ulong GetMandantenNummer() => _mandant.MandantNr;
        public string GetMandatenBezeichnung() => _mandant.GetKurzbezeichnung();
        public IIabVerwaltung GetIabVerwaltung(IABFilter filter) => new CliIabVerwaltung(_connection, _projekt, _mandant.MandantNr, filter?.DateInWj);
        public void Dispose() { }

        bool IAnlProject.IsInventurDataExchangeByFile() => throw new NotSupportedException();
        void IAnlProject.SetInventurDataExchangeByFile(bool exchangeByFile) => throw new NotSupportedException();
    }

    public class CliAnlWirtschaftsjahr : IAnlWirtschaftsjahr
    {
        private readonly AnlConnection _connection;
        private readonly AnlWj _wj;

        public CliAnlWirtschaftsjahr(AnlConnection connection, AnlWj wj)
        {
            _connection = connection;
            _wj = wj;
        }

        public DateTime Beginn => _wj.Beginn;
        public DateTime Ende => _wj.Ende;
        public IAnlAfAVariantenList AfAVarianten => new CliAfAVariantenList(_connection.Bestand, _wj);
        public IWirtschaftsgutVerwaltung WirtschaftsgutVerwaltung => new CliWirtschaftsgutVerwaltung(_connection, _wj);
        public void Dispose() { }

        IAnlInventurVerwaltung IAnlWirtschaftsjahr.InventurVerwaltung => throw new NotSupportedException();
        IAnlStandortVerwaltung IAnlWirtschaftsjahr.StandortVerwaltung => throw new NotSupportedException();
    }

    public class CliAfAVariantenList : IAnlAfAVariantenList
    {
        private readonly List<CliAfAVariante> _varianten;
        private readonly int _steuerrechtlich;

        public CliAfAVariantenList(Datenbestand bestand, AnlWj wj)
        {
            _varianten = bestand.Alle("AfAVariante", wj.Mandant).Select(s => new CliAfAVariante(s)).OrderBy(v => v.Nummer).ToList();
            _steuerrechtlich = wj.GetSteuerrechtlicheAfAVariante();
        }

        public IAnlAfAVariante GetSteuerrechtlicheAfAVariante() => _varianten.FirstOrDefault(v => v.Nummer == (ulong)_steuerrechtlich);
        public IEnumerator<IAnlAfAVariante> GetEnumerator() => _varianten.Cast<IAnlAfAVariante>().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public void Dispose() { }
    }

    public class CliAfAVariante : IAnlAfAVariante
    {
        private readonly Satz _satz;
        public CliAfAVariante(Satz satz) { _satz = satz; }
        public ulong Nummer => _satz.Get<ulong>("Nummer");
        public string Bezeichnung => _satz["Bezeichnung"];
        public void Dispose() { }
    }

    /// <summary>Die Wirtschaftsgüter des Jahres über alle AfA-Varianten, je Wirtschaftsgut einmal.</summary>
    public class CliWirtschaftsgutVerwaltung : IWirtschaftsgutVerwaltung
    {
        private readonly AnlConnection _connection;
        private readonly AnlWj _wj;

        public CliWirtschaftsgutVerwaltung(AnlConnection connection, AnlWj wj)
        {
            _connection = connection;
            _wj = wj;
        }

        public IAnlConnection Connection => _connection;

        private List<CliWirtschaftsgut> Alle() => ((IEnumerable)_wj.WirtschaftsgutVerwaltung).Cast<Wirtschaftsgut>()
            .GroupBy(w => w.Id).Select(g => new CliWirtschaftsgut(_connection, g.First().Stamm)).ToList();

        public IWirtschaftsgut FindWirtschaftsgut(ulong fibuKonto, ulong nummer, ulong zusatzNummer) =>
            Alle().FirstOrDefault(w => w.FibuKonto == fibuKonto && w.Nummer == nummer && w.ZusatzNummer == zusatzNummer);

        public IWirtschaftsgut FindWirtschaftsgutById(ulong wgId) => Alle().FirstOrDefault(w => w.Id == wgId);

        /// <summary>Nächste Nummer nach der höchsten des Kontos über alle Jahre.</summary>
        public ulong GetNextFreeWirtschaftsgutNummer(ulong fibuKonto) =>
            _connection.Bestand.Alle("Wg", _wj.Mandant).Where(s => s.Get<ulong>("FibuKonto") == fibuKonto)
                .Select(s => s.Get<ulong>("Nummer")).DefaultIfEmpty(0ul).Max() + 1;

        public long Count() => Alle().Count;
        public IEnumerator<IWirtschaftsgut> GetEnumerator() => Alle().Cast<IWirtschaftsgut>().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public void Dispose() { }
    }

    public class CliWirtschaftsgut : CliAnlObject, IWirtschaftsgut
    {
        private readonly Satz _stamm;

        public CliWirtschaftsgut(AnlConnection connection, Satz stamm) : base(connection)
        {
            _stamm = stamm;
        }

        public ulong Id => _stamm.Id;
        public ulong FibuKonto => _stamm.Get<ulong>("FibuKonto");
        public ulong Nummer => _stamm.Get<ulong>("Nummer");
        public ulong ZusatzNummer => _stamm.Get<ulong>("ZusatzNummer");
        public string Bezeichnung => _stamm["Bezeichnung"];
        public string KurzBezeichnung => _stamm["KurzBezeichnung"];
        public IWgVariantenContainer Varianten => new CliWgVariantenContainer(Connection,
            Connection.Bestand.Kinder("WgVar", _stamm).Select(v => new Wirtschaftsgut(Connection.Bestand, _stamm, v)).ToList());

        string IWirtschaftsgut.InventarNummer => throw new NotSupportedException();
        int IWirtschaftsgut.Menge => throw new NotSupportedException();
        ulong? IWirtschaftsgut.GetStandort(DateTime dateInWj) => throw new NotSupportedException();
        void IWirtschaftsgut.SetInventarNummer(string inventarNummer) => throw new NotSupportedException();
        void IWirtschaftsgut.SetStandort(ulong standortNummer, DateTime dateInWj) => throw new NotSupportedException();
        void IWirtschaftsgut.SetMenge(int menge) => throw new NotSupportedException();
        DateTime? IWirtschaftsgut.AbgangsDatum => throw new NotSupportedException();
        string IWirtschaftsgut.FibuKontoKurzBezeichnung => throw new NotSupportedException();
    }

    public class CliWgVariantenContainer : IWgVariantenContainer
    {
        private readonly List<CliWgVariante> _varianten;

        public CliWgVariantenContainer(AnlConnection connection, IEnumerable<Wirtschaftsgut> varianten)
        {
            _varianten = varianten.Select(v => new CliWgVariante(connection, v)).ToList();
        }

        public IWgVariante Find(ulong nummer) => _varianten.FirstOrDefault(v => v.Nummer == nummer);
        public IEnumerator<IWgVariante> GetEnumerator() => _varianten.Cast<IWgVariante>().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public void Dispose() { }
    }

    public class CliWgVariante : CliAnlObject, IWgVariante
    {
        public CliWgVariante(AnlConnection connection, Wirtschaftsgut wg) : base(connection) { Wg = wg; }

        public Wirtschaftsgut Wg { get; }
        public ulong Nummer => Wg.BuchungsKreisOderVariante;

        public IEnumerable<IBewegung> GetBewegungen(DateTime dateInWj)
        {
            var wj = new AnlProjekt(Connection.Bestand, Wg.Stamm.Mandant).FindWJ(dateInWj);
            return wj == null ? Enumerable.Empty<IBewegung>()
                : new BewegungenVerwaltung(Wg, new Wv.BewegungenFilter(wj.Beginn, wj.Ende)).Liste.Select(b => new CliBewegung(Connection, b)).ToList();
        }

        public bool IsFestgeschrieben(DateTime dateInWj) => Wg.IsFestgeschrieben(dateInWj);

        /// <summary>0: verknüpft; -2: kein Wirtschaftsgut; -3: das Wirtschaftsgut selbst.</summary>
        public int SetSanierungUmbuchungsWg(IWirtschaftsgut umbuchungsWirtschaftsgut)
        {
            if (umbuchungsWirtschaftsgut == null)
                return -2;
            if (umbuchungsWirtschaftsgut.Id == Wg.Id)
                return -3;
            return Wg.Variante.Set("SanierungUmbuchungsWg", umbuchungsWirtschaftsgut.Id);
        }

        public ulong? GetSanierungUmbuchungsWgId() => Wg.Variante.Get<ulong?>("SanierungUmbuchungsWg");

        /// <summary>Die Bewegung wird mit Save aufgenommen; ein Storno verweist auf die stornierte Bewegung.</summary>
        public IBewegung CreateBewegung(DateTime date, BuSchl buchungsSchl, decimal betrag, BewStatus status, string buchungsText, ulong stornoOriginalBelegLaufendeNummer)
        {
            var satz = new Satz { Art = "Bew", Mandant = Wg.Variante.Mandant, Eltern = Wg.Variante.Id };
            var bewegung = Bewegung.Erzeugen(satz);
            bewegung.Typ = buchungsSchl == BuSchl.Iab ? Wv.BuchungTyp.InvestitionsabzugsBetrag : Wv.BuchungTyp.Keine;
            bewegung.Datum = date;
            bewegung.BetragAKHK = betrag;
            bewegung.BuchungsText = buchungsText;
            satz.Set("BuSchl", buchungsSchl);
            satz.Set("BewStatus", status);
            if (buchungsSchl == BuSchl.Storno)
                satz.Set("StornoZu", stornoOriginalBelegLaufendeNummer);
            return new CliBewegung(Connection, bewegung);
        }
    }

    public class CliBewegung : IBewegung
    {
        public CliBewegung(AnlConnection connection, Bewegung bewegung)
        {
            Connection = connection;
            Bewegung = bewegung;
        }

        public IAnlConnection Connection { get; }
        public Bewegung Bewegung { get; }
        public ulong LfdNr => Bewegung.LfdNr;
        public DateTime Datum => Bewegung.Datum;
        public BuSchl BuchungsSchl => Bewegung.Datensatz.Get("BuSchl", Bewegung.Typ == Wv.BuchungTyp.InvestitionsabzugsBetrag ? BuSchl.Iab : BuSchl.Undefined);
        public decimal Betrag => Bewegung.BetragAKHK;
        public decimal AfAKorrektur => Bewegung.Datensatz.Get<decimal>("AfAKorrektur");

        public bool InBeginnWertenBeruecksichtigen
        {
            get => Bewegung.Datensatz.Get<bool>("InBeginnWerten");
            set => Bewegung.Datensatz.Set("InBeginnWerten", value);
        }

        public int Save()
        {
            if (Bewegung.Datensatz.Id == 0)
                ((AnlConnection)Connection).Bestand.Aufnehmen(Bewegung.Datensatz);
            return 0;
        }

        public int ForceDelete(int mode)
        {
            if (Bewegung.Datensatz.Id == 0)
                return -1;
            ((AnlConnection)Connection).Bestand.Loeschen(Bewegung.Datensatz);
            return 0;
        }

        public void Dispose() { }
    }

    public class CliWeldeViaAnlConnectHelper : IWeldeViaAnlConnectHelper
    {
        private readonly AnlConnection _connection;
        public CliWeldeViaAnlConnectHelper(AnlConnection connection) { _connection = connection; }

        public IWgVariante ConvertWeldeViaWirtschaftsgut(Wv.IWirtschaftsgut wirtschaftsgut) =>
            wirtschaftsgut is Wirtschaftsgut wg ? new CliWgVariante(_connection, wg) : null;

        public IBewegung ConvertWeldeViaBewegung(Wv.IBewegung bewegung, IWgVariante wgVariante) =>
            bewegung is Bewegung bew ? new CliBewegung(_connection, bew) : null;
    }
}
