/*
 * Tests the inventory Worker for client 40 against a per-test temp folder. The WELDEVIA_DATA
 * variable points the engine at a copy of engine.xml, and a registry Server value makes the same
 * folder the portal root. Counts are built in memory, serialized to JSON and encrypted with the
 * library's password key, so import, evaluation, applying differences and portal exchange can be
 * checked against the engine file and folder contents. Dispose ends the worker's connection, then
 * removes the variable, the registry value and the folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Common.Business.Anl.Inventur;
using Dorrinex.Security.Cryptography;
using Microsoft.Win32;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WeldeVia.Definitions;
using Xunit;

namespace Dorrinex.Tests.Inventur
{
    /// <summary>
    /// The inventory library's Worker on client 40 of the engine stand-in, as the desktop's inventory
    /// view calls it. The engine works on a copy of its seed data; the portal folder is a temp folder.
    /// </summary>
    public class InventurTests : IDisposable
    {
        /// <summary>
        /// Machine-wide key whose Server value becomes the temp folder; portal files then live
        /// below it, e.g. _dir/40/Anl/Inventur.
        /// </summary>
        private const string Destinations = @"HKEY_LOCAL_MACHINE\SOFTWARE\DORRINEX\setup\Destinations";
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "anl-inventur-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// xUnit makes a new instance per test, so each test has its own Worker bound to client 40,
        /// the "40" folder under the portal root.
        /// </summary>
        private readonly Worker _worker = new Worker(40);

        public InventurTests()
        {
            Directory.CreateDirectory(_dir);
            // The engine writes to this copy, so tests can reload it to see applied changes
            // without touching the seed file in the output folder.
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "engine.xml"), Engine);
            Environment.SetEnvironmentVariable("WELDEVIA_DATA", Engine);
            Registry.SetValue(Destinations, "Server", _dir);
            // Static, process-wide setting; Dispose does not reset it.
            ResourceConnection.CurrentConnectionType = ResourceConnection.ConnectionType.DORRINEX;
        }

        public void Dispose()
        {
            _worker.EndConnection();
            Environment.SetEnvironmentVariable("WELDEVIA_DATA", null);
            // Opens the key writable and deletes only the Server value; false means a missing
            // value does not throw.
            using (var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\DORRINEX\setup\Destinations", true))
                key?.DeleteValue("Server", false);
            Directory.Delete(_dir, true);
        }

        private string Engine => Path.Combine(_dir, "engine.xml");

        /// <summary>The library's file key (InventurKey) for a password, as the counting app shares it.</summary>
        private static TextEncryption Schluessel(string passwort)
        {
            // InventurKey is found by name and built through its non-public constructor (true), so
            // the test encrypts with the library's own key type.
            var typ = typeof(Worker).Assembly.GetType("Common.Business.Anl.Inventur.InventurKey");
            var keys = (Keys)Activator.CreateInstance(typ, true);
            typ.GetMethod("SetPassword").Invoke(keys, new object[] { passwort });
            return new TextEncryption(keys);
        }

        /// <summary>
        /// A count of 2024: 420-1 in location 1 (booked: 2), 420-2 with another inventory number,
        /// 490-1 with 8 pieces (booked: 10), 490-2 not counted, and one item without label.
        /// </summary>
        private string Zaehlung(string passwort, string ordner = null)
        {
            var erfasst = new DateTime(2024, 6, 28);
            var inventur = new DataInventur
            {
                GUID = "test-zaehlung", Mandant = 40, WjBeginn = new DateTime(2024, 1, 1), WjEnde = new DateTime(2024, 12, 31),
                Mitarbeiter = "Zähler", ErstelltDatum = erfasst,
                InventurEntryList = new List<DataInventurEntry>
                {
                    new DataInventurEntry { ID = 1, Fibukonto = 420, Anlagennummer = 1, Inventarnummer = "INV-001", Standortnummer = 1, Menge = 1, DatumErfasst = erfasst },
                    new DataInventurEntry { ID = 2, Fibukonto = 420, Anlagennummer = 2, Inventarnummer = "INV-002-N", Standortnummer = 3, Menge = 1, DatumErfasst = erfasst },
                    new DataInventurEntry { ID = 3, Fibukonto = 490, Anlagennummer = 1, Inventarnummer = "INV-003", Standortnummer = 1, Menge = 8, DatumErfasst = erfasst },
                    new DataInventurEntry { ID = 4, Inventarnummer = "", Standortnummer = 1, Menge = 1, DatumErfasst = erfasst },
                },
                WgOhneEtikett = new List<DataWirtschaftsgut> { new DataWirtschaftsgut(null, default) { Kurzbezeichnung = "Notebook", Standortnummer = 1, InventurEntryKey = 4 } },
            };
            // The encrypted text comes back through the out parameter; the return value is not
            // checked here.
            Schluessel(passwort).EncryptStringToString(JsonConvert.SerializeObject(inventur), out string text);
            // Without a folder the file is named after the password in _dir, e.g.
            // "geheim.inventur"; with a folder it is "portal.inventur", the prefix later expected
            // in the backup folder.
            var datei = Path.Combine(ordner ?? _dir, (ordner == null ? passwort : "portal") + ".inventur");
            File.WriteAllText(datei, text);
            return datei;
        }

        private BindInventur Importieren()
        {
            // The import decrypts with the stored password, so counts written under another
            // password are refused.
            _worker.SetInventurFilePasswordUnencrypted("geheim");
            _worker.ImportInventurJSONFile(Zaehlung("geheim"));
            return _worker.RefreshInventurAuswertung();
        }

        /// <summary>
        /// Reloads the engine file each call; Single throws if no Satz or several carry the Id.
        /// </summary>
        private XElement Wg(string id) => XDocument.Load(Engine).Root.Elements("Satz").Single(s => (string)s.Attribute("Id") == id);

        /// <summary>
        /// Null when the record has no W element with that key.
        /// </summary>
        private static string Wert(XElement satz, string name) => satz.Elements("W").SingleOrDefault(w => (string)w.Attribute("k") == name)?.Value;

        [Fact]
        public void ExportNeedsTheFilePasswordAndWritesTheAssetsEncryptedWithIt()
        {
            var datei = Path.Combine(_dir, "Inventardaten.inv");
            Assert.False(_worker.HasInventurFilePassword());
            // Without a stored password the export throws a plain Exception with this message.
            Assert.Equal("Kein Passwort hinterlegt", Assert.Throws<Exception>(() => _worker.ExportWgLookUpFile(datei)).Message);

            _worker.SetInventurFilePasswordUnencrypted("geheim");
            Assert.Equal("geheim", _worker.GetInventurFilePasswordDecrypted());
            _worker.ExportWgLookUpFile(datei);

            // A key from another password makes decryption return false rather than throw.
            Assert.False(Schluessel("anders").DecryptStringToString(File.ReadAllText(datei), out _));
            Assert.True(Schluessel("geheim").DecryptStringToString(File.ReadAllText(datei), out string json));
            var vorlage = JObject.Parse(json);
            Assert.Equal("01.01.2024 - 31.12.2024", (string)vorlage["Wirtschaftsjahr"]);
            Assert.Equal(new[] { "INV-001", "INV-002", "INV-003", "INV-004" }, vorlage["WgListe"].Select(w => (string)w["Inventarnummer"]));
            Assert.Equal(2UL, (ulong)vorlage["WgListe"][0]["Standortnummer"]);
        }

        [Fact]
        public void ImportRefusesAnotherPasswordAndTheEvaluationSortsTheCountedAssets()
        {
            _worker.SetInventurFilePasswordUnencrypted("geheim");
            // A count encrypted with "anders" fails against the stored "geheim".
            var ex = Assert.Throws<Exception>(() => _worker.ImportInventurJSONFile(Zaehlung("anders")));
            Assert.StartsWith("Die Importdaten konnten nicht gelesen werden", ex.Message);
            // The refused file added nothing: the filter list still holds only its one item
            // present before any import.
            Assert.Single(_worker.GetInventurFilterItems());

            var auswertung = Importieren();

            Assert.Equal(new[] { "420-1", "420-2", "490-1" }, auswertung.ErfassteWg.Select(e => e.DorrinexFibukonto + "-" + e.DorrinexAnlagennummer));
            // Rows follow the order checked above: 420-1 counted in location 1, 420-2 with
            // INV-002-N, 490-1 with 8 instead of 10.
            Assert.Equal(new[] { true, false, false }, auswertung.ErfassteWg.Select(e => e.IsStandortDiff()));
            Assert.Equal(new[] { false, true, false }, auswertung.ErfassteWg.Select(e => e.IsInventarnummerDiff()));
            Assert.Equal(new[] { false, false, true }, auswertung.ErfassteWg.Select(e => e.IsMengeDiff()));
            Assert.Equal("Notebook", auswertung.WgOhneEtikett.Single().InventurWgBezeichnung);
            // 490-2 has no entry in the count, so it is the only asset not counted.
            Assert.Equal("490-2 Laptop Vertrieb", auswertung.NichtErfassteWg.Single().DorrinexKontoUndNummer);
            Assert.Equal("Alle Standorte vom 28.06.2024, Zähler", _worker.GetInventurFilterItems()[1].ToString());
        }

        [Fact]
        public void AppliedDifferencesReachTheEngineDataFile()
        {
            var auswertung = Importieren();
            foreach (var e in auswertung.ErfassteWg)
            {
                // Chained assignment sets all three take-over flags at once.
                e.StandortUebernehmen = e.InventarnummerUebernehmen = e.MengeUebernehmen = true;
                e.MarkedGeprueft = true;
            }

            // The out counts report how many assets and entries were applied.
            Assert.True(auswertung.WgActionAll(auswertung.ErfassteWg, _worker, out int wgAnzahl, out int eintragAnzahl));

            Assert.Equal(3, wgAnzahl);
            // Three assets each with one applied difference give 3 and 3.
            Assert.Equal(3, eintragAnzahl);
            // Locations are stored under a key dated with the fiscal-year start 2024-01-01.
            Assert.Equal("1", Wert(Wg("4010"), "Standort@2024-01-01"));
            Assert.Equal("INV-002-N", Wert(Wg("4012"), "InventarNummer"));
            Assert.Equal("8", Wert(Wg("4014"), "Menge"));
            // After a refresh no counted asset shows a difference any more.
            Assert.All(_worker.RefreshInventurAuswertung().ErfassteWg, e => Assert.Equal("keine Abweichungen", e.GroupGeprueft));
        }

        [Fact]
        public void AnAssignedItemWithoutLabelTakesTheAssetOutOfTheNotCountedOnes()
        {
            var auswertung = Importieren();
            var laptop = auswertung.NichtErfassteWg.Single();

            // Assigning the unlabelled Notebook to 490-2 updates the in-memory evaluation at once;
            // the refresh below shows it persisted.
            _worker.WgZuordnen(auswertung, auswertung.WgOhneEtikett.Single(), laptop);

            Assert.Empty(auswertung.NichtErfassteWg);
            var neu = _worker.RefreshInventurAuswertung();
            Assert.Empty(neu.NichtErfassteWg);
            Assert.Equal("Wirtschaftsgüter ohne Etikett (zugeordnet)", neu.WgOhneEtikett.Single().GroupGeprueft);
            // The item now carries the account of the asset it was assigned to.
            Assert.Equal(490UL, neu.WgOhneEtikett.Single().DorrinexFibukonto);
        }

        [Fact]
        public void PortalUploadPutsTheInventoryDataIntoTheClientsPortalFolder()
        {
            // Null until the first upload.
            Assert.Null(_worker.GetLastPortalUploadDate());

            Assert.True(_worker.DoPortalUpload());

            Assert.NotNull(_worker.GetLastPortalUploadDate());
            // The uploaded file is plain JSON, parsed without decryption, under
            // Server/client/Anl/Inventur.
            var vorlage = JObject.Parse(File.ReadAllText(Path.Combine(_dir, "40", "Anl", "Inventur", "Inventardaten.json")));
            Assert.Equal("Inventur Demo GmbH", (string)vorlage["MandantBezeichnung"]);
            Assert.Equal(4, vorlage["WgListe"].Count());
            // Same four assets as the export, plus three locations.
            Assert.Equal(3, vorlage["StandortListe"].Count());
        }

        [Fact]
        public void PortalFilesAreListedImportedAndMovedToTheBackupFolder()
        {
            var ordner = Path.Combine(_dir, "40", "Anl", "Inventur");
            Directory.CreateDirectory(ordner);
            var datei = Zaehlung("<PORTAL_DEFAULT_PASSWORD>", ordner);

            // Result blocks on the asynchronous folder scan.
            var neu = _worker.CheckNewPortalFiles().Result;

            Assert.Equal("Alle Standorte", neu.Single().StandortBezeichnung);
            // The count's GUID has not been imported yet.
            Assert.False(neu.Single().BereitsVorhanden);
            _worker.ImportInventuren(neu);
            // The imported portal count is added as a second filter item.
            Assert.Equal(2, _worker.GetInventurFilterItems().Count);
            Assert.False(File.Exists(datei));
            // The source file leaves the folder and is kept in Backup under a name starting with
            // its old file name and an underscore.
            Assert.StartsWith("portal.inventur_", Path.GetFileName(Directory.GetFiles(Path.Combine(ordner, "Backup")).Single()));
        }

        [Fact]
        public void LockHoldsUntilUnlockAndClearingRemovesTheCountsAndThePassword()
        {
            Importieren();
            Assert.True(_worker.Lock());
            // A second Lock without UnLock fails, even from the same worker.
            Assert.False(_worker.Lock());
            _worker.UnLock();
            Assert.True(_worker.Lock());

            // Removes the imported counts, the file password and the export date.
            _worker.ClearWjInventurData();

            Assert.Single(_worker.GetInventurFilterItems());
            Assert.False(_worker.HasInventurFilePassword());
            // With no export left, the date falls back to DateTime.MinValue.
            Assert.Equal(DateTime.MinValue, _worker.GetLastInventarDatenExportDate());
        }
    }
}
