/*
 * Reads online-bookkeeping export data through a library that ResourceConnection opens on a temp
 * copy of engine.xml for each test. OnlineMandanten returns master data for clients and firms.
 * OnlineFibu gives one fiscal year's accounts, customers, suppliers and bookings, and
 * OnlineControlling gives cost centres and cost objects. Dispose releases the library before
 * deleting the folder and clearing WELDEVIA_DATA.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using WeldeVia.Business.Rechnungswesen.OnlineFibu;
using WeldeVia.Business.Rechnungswesen.OnlineFibu.Definitions.OnlineFibuEnums;
using WeldeVia.Definitions;
using Xunit;

namespace Dorrinex.Tests.OnlineFibu
{
    /// <summary>
    /// The online-bookkeeping export (021) on the engine stand-in, opened through ResourceConnection as
    /// the host opens it: clients 50 and 51, firm 59, on a copy of the seed data.
    /// </summary>
    public class OnlineFibuExportTests : IDisposable
    {
        /// <summary>
        /// Reference date for the queries: the last day of 2024.
        /// </summary>
        private static readonly DateTime Stichtag = new DateTime(2024, 12, 31);
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "onlinefibu-" + Guid.NewGuid().ToString("N"));
        private readonly IBOLibrary _boLibrary;

        public OnlineFibuExportTests()
        {
            Directory.CreateDirectory(_dir);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "engine.xml"), Path.Combine(_dir, "engine.xml"));
            Environment.SetEnvironmentVariable("WELDEVIA_DATA", Path.Combine(_dir, "engine.xml"));
            // Opened only after WELDEVIA_DATA points at the copy; the other two arguments are
            // empty.
            _boLibrary = ResourceConnection.ConnectToLibrary(ResourceConnection.ConnectionType.DORRINEX, "", "");
        }

        public void Dispose()
        {
            // The library is released before its data folder is deleted.
            _boLibrary.Dispose();
            Environment.SetEnvironmentVariable("WELDEVIA_DATA", null);
            Directory.Delete(_dir, true);
        }

        [Fact]
        public void MandantenStammdatenUeberspringenUnbekannteNummernUndFuehrenBankUndKasse()
        {
            var online = new OnlineMandanten(_boLibrary);
            // Unknown number 58 is skipped, and the result keeps the request order, 51 before 50,
            // rather than sorting.
            var mandanten = online.MandantenStammdaten(Stichtag, new List<uint> { 51, 58, 50 });

            Assert.Equal(new uint[] { 51, 50 }, mandanten.Select(m => m.MandantNr));
            var person = mandanten[0];
            Assert.Equal("Sonnenschein", person.FirmaBezeichnung);
            Assert.Equal(AnschriftTyp.Postanschrift, person.FirmaAnschrift.AnschriftTyp);
            // Client 51's fiscal year begins in month 7, and no transfer IBAN is set.
            Assert.Equal(7, person.BeginnMonatWj);
            Assert.Null(person.UeberweisungIBAN);
            var firma = mandanten[1];
            Assert.Equal("Nordlicht Handels GmbH", firma.FirmaBezeichnung);
            Assert.Equal("0431 123450", firma.TelefonNr);
            Assert.Equal(1001, firma.KontenrahmenNr);
            // Sub-account 1200.1 follows its parent 1200, and its long name includes the bank.
            Assert.Equal(new[] { "1200", "1200.1" }, firma.Bankkonten.Select(k => k.Nummer));
            Assert.Equal("Bank - Volksbank Kiel", firma.Bankkonten[1].LangBezeichnung);
            Assert.Equal(SachkontoArten.Kasse, Assert.Single(firma.Kassenkonten).SachkontoArt);
            Assert.Equal("DE02210501700001234567", firma.LastschriftIBAN);
            // Firm 59 comes from KanzleiStammdaten and is flagged as a firm.
            Assert.True(Assert.Single(online.KanzleiStammdaten(Stichtag, new List<uint> { 59 })).IsKanzlei);
        }

        [Fact]
        public void WirtschaftsjahrLiefertKontenPersonenUndBuchungen()
        {
            var wj = new WeldeVia.Business.Rechnungswesen.OnlineFibu.OnlineFibu(_boLibrary, 50, false, 2024).GetWirtschaftsjahr(Stichtag);

            // Accounts come in this order, sub-account 1200.1 included.
            Assert.Equal(new[] { "1000", "1200", "1200.1", "3400", "4210", "8400", "10000", "10001", "70000" },
                wj.KontenStammdatenMitUnterkonten(null).Select(k => k.Nummer));
            var rahmen = wj.Rahmenkonten(Stichtag, null);
            // The frame accounts exclude 8310 and 1400 and carry tax rates, for example 19 for
            // 8400.
            Assert.DoesNotContain(rahmen, k => k.Nummer == "8310" || k.Nummer == "1400");
            Assert.Equal(19m, rahmen.Single(k => k.Nummer == "8400").Steuersatz);
            var kunde = wj.KundenStammdaten(new DateTime(2024, 1, 1)).Single();
            Assert.True(kunde.LastschriftVerfahren);
            Assert.Equal("Möller", kunde.Ansprechpartner);
            var lieferant = wj.LieferantenStammdaten().Single();
            Assert.Equal(30, lieferant.ZahlungsZielTage);
            Assert.Equal("K-4711", lieferant.KundenNrBeimLieferanten);
            // Month 2 holds three bookings. The one on 1200 against 4210 is on the credit (Haben)
            // side.
            var februar = wj.GetKontobuchungen(2);
            Assert.Equal(3, februar.Count);
            Assert.True(februar.Single(b => b.KontoNr == 1200 && b.GegenKontoNr == 4210).IsHaben);
        }

        [Fact]
        public void ControllingLiefertKostenstellenUndKostentraeger()
        {
            var controlling = new OnlineControlling(_boLibrary, 50, false, 2024);

            Assert.True(controlling.HasData);
            // Cost centres are expected in the order 300, 100, 200, not sorted by number.
            Assert.Equal(new ulong[] { 300, 100, 200 }, controlling.KostenstellenStammdaten.Select(k => k.Nummer));
            Assert.All(controlling.KostentraegerStammdaten, k => Assert.Equal(2, k.KostenKreisNr));
            // Client 51 has no controlling data.
            Assert.False(new OnlineControlling(_boLibrary, 51, false, 2024).HasData);
        }
    }
}
