// Example for the inventory library (011): does the part of the desktop's inventory view for client 40
// of the engine stand-in, and the part of the counting app in between (it reads the inventory file and
// writes a counted one, encrypted with the same file key).
//   Inventur.exe [work folder]
using System;
using System.IO;
using System.Linq;
using Common.Business.Anl.Inventur;
using Dorrinex.Framework.Base;
using Dorrinex.Security.Cryptography;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WeldeVia.Definitions;

namespace Dorrinex.Examples.Inventur
{
    public static class Program
    {
        private const uint Mandant = 40;
        private const string Passwort = "Lager2024";

        public static int Main(string[] args)
        {
            string ordner = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "inventur-beispiel");
            Directory.CreateDirectory(ordner);

            // The host's part: the connection type of this process and the application that takes the links.
            ResourceConnection.CurrentConnectionType = ResourceConnection.ConnectionType.DORRINEX;
            ((DefaultApplication)ApplicationFactory.Application).LinkHandler = link =>
            {
                // Returning false reports each link as not opened, because no host program is
                // there to take it.
                Console.WriteLine("  an die Anwendung: " + link + " (kein Rahmenprogramm, nicht geöffnet)");
                return false;
            };

            // One Worker serves every step, so the file password set in step 1 is still in force
            // when step 2 imports and when steps 3 to 6 read the evaluation.
            var worker = new Worker(Mandant);
            string inventardatei = Path.Combine(ordner, "Inventardaten.inv");

            Console.WriteLine("1. Inventardatei exportieren");
            // This runs only while no file password is stored. The export without a password goes
            // through Versuche, so a rejection is printed and the program continues. On a later
            // run the password is already stored, and this whole block is skipped.
            if (!worker.HasInventurFilePassword())
            {
                Versuche("  ohne Dateipasswort", () => worker.ExportWgLookUpFile(inventardatei));
                worker.SetInventurFilePasswordUnencrypted(Passwort);
            }
            // This export, made with the password, writes the file that App.Zaehlen decrypts with
            // the same password in step 2.
            worker.ExportWgLookUpFile(inventardatei);
            worker.UpdateLastInventarDatenExportDate();
            Console.WriteLine("  mit Dateipasswort: " + inventardatei + " (" + new FileInfo(inventardatei).Length + " Bytes verschlüsselt), Export am " + worker.GetLastInventarDatenExportDate());
            Console.WriteLine("  Portal-Upload: " + worker.DoPortalUpload() + ", am " + worker.GetLastPortalUploadDate());

            Console.WriteLine("2. Gezählte Inventurdatei der App importieren");
            string gezaehlt = Path.Combine(ordner, "Zaehlung.inventur");
            // The counting app reads the file from step 1 and returns its counted result already
            // encrypted. The result is written as text.
            File.WriteAllText(gezaehlt, App.Zaehlen(inventardatei, Passwort));
            string falsch = Path.Combine(ordner, "Zaehlung-anderes-Passwort.inventur");
            // Holds the same counted content under a different password: it decrypts with the
            // right one and encrypts again under another. It is imported through Versuche, so its
            // outcome is printed, and the correctly keyed file is imported next.
            File.WriteAllText(falsch, App.Verschluesseln(App.Entschluesseln(File.ReadAllText(gezaehlt), Passwort), "anderes Passwort"));
            Versuche("  " + Path.GetFileName(falsch), () => worker.ImportInventurJSONFile(falsch));
            worker.ImportInventurJSONFile(gezaehlt);
            Console.WriteLine("  " + Path.GetFileName(gezaehlt) + " importiert; Inventuren: " + string.Join(", ", worker.GetInventurFilterItems()));

            Console.WriteLine("3. Auswertung");
            // Steps 4 and 5 act on this one evaluation object. Step 6 asks for a new one.
            var auswertung = worker.RefreshInventurAuswertung();
            Zeigen(auswertung);

            Console.WriteLine("4. Abweichungen übernehmen");
            // For every counted asset, the location, inventory number and quantity are taken over
            // only where they differ. Each entry is marked checked. WgActionAll then gets the
            // whole list and returns two counts through its out parameters.
            foreach (var eintrag in auswertung.ErfassteWg)
            {
                eintrag.StandortUebernehmen = eintrag.IsStandortDiff();
                eintrag.InventarnummerUebernehmen = eintrag.IsInventarnummerDiff();
                eintrag.MengeUebernehmen = eintrag.IsMengeDiff();
                eintrag.MarkedGeprueft = true;
            }
            auswertung.WgActionAll(auswertung.ErfassteWg, worker, out int wgAnzahl, out int eintragAnzahl);
            Console.WriteLine("  " + wgAnzahl + " Wirtschaftsgüter geändert, " + eintragAnzahl + " Einträge geprüft");
            // First throws InvalidOperationException on an empty list. App.Zaehlen leaves the last
            // exported asset uncounted and adds one entry without a label, which is what these two
            // lists are expected to hold.
            var offen = auswertung.NichtErfassteWg.First();
            var ohneEtikett = auswertung.WgOhneEtikett.First();
            Console.WriteLine("  Vollabgang für " + offen.DorrinexKontoUndNummer + ":");
            auswertung.WgAction(offen, worker, BindInventur.WgActionType.VollabgangGUI);
            Console.WriteLine("  Neuanlage für " + ohneEtikett.InventurWgBezeichnung + ":");
            auswertung.WgNeuanlage(ohneEtikett, worker);

            Console.WriteLine("5. Wirtschaftsgut ohne Etikett zuordnen: " + ohneEtikett.InventurWgBezeichnung + " -> " + offen.DorrinexKontoUndNummer);
            // Both objects come from the evaluation of step 3, taken before the actions of step 4
            // ran.
            worker.WgZuordnen(auswertung, ohneEtikett, offen);

            Console.WriteLine("6. Auswertung danach (aus der Datendatei der Engine)");
            // A fresh evaluation, so the output shows the state after steps 4 and 5 rather than
            // the objects changed in memory.
            Zeigen(worker.RefreshInventurAuswertung());
            return 0;
        }

        /// <summary>
        /// Runs the action and prints whether it completed or threw. Every exception is caught
        /// here, and line breaks in its message become spaces so each result stays on one line.
        /// </summary>
        private static void Versuche(string text, Action aktion)
        {
            try
            {
                aktion();
                Console.WriteLine(text + ": ausgeführt");
            }
            catch (Exception ex)
            {
                Console.WriteLine(text + ": abgelehnt: " + ex.Message.Replace(Environment.NewLine, " "));
            }
        }

        private static void Zeigen(BindInventur auswertung)
        {
            // The three lists are printed in a fixed order. Each row shows the engine's location,
            // inventory number and quantity, then the counted ones, then the checked state. The
            // negative widths pad left-aligned columns.
            foreach (var (liste, name) in new[] { (auswertung.ErfassteWg, "erfasst"), (auswertung.WgOhneEtikett, "ohne Etikett"), (auswertung.NichtErfassteWg, "nicht erfasst") })
            {
                Console.WriteLine("  " + name + ":");
                foreach (var e in liste)
                    Console.WriteLine(string.Format("    {0,-34} Standort {1,-16} Inventar-Nr. {2,-8} Menge {3,-3} | gezählt: {4,-16} {5,-8} {6,-3} | {7}",
                        e.DorrinexKontoUndNummer, e.DorrinexStandort, e.DorrinexInventarnummer, e.DorrinexMenge,
                        e.InventurStandort, e.InventurInventarnummer, e.InventurMenge, e.GroupGeprueft));
            }
        }
    }

    /// <summary>
    /// The counting app: it opens the inventory file with the file password and sends back what it counted.
    /// </summary>
    internal static class App
    {
        public static string Zaehlen(string inventardatei, string passwort)
        {
            // The exported file is decrypted with the file password and parsed as JSON. Only its
            // client number, fiscal year and asset list are used.
            var vorlage = JObject.Parse(Entschluesseln(File.ReadAllText(inventardatei), passwort));
            // The fiscal year text is split at " - " into two dates in dd.MM.yyyy form. The first
            // becomes the start and the second the end. If the text has another form, ParseExact
            // throws FormatException, or jahr has fewer than two elements.
            var jahr = ((string)vorlage["Wirtschaftsjahr"]).Split(new[] { " - " }, StringSplitOptions.None).Select(d => DateTime.ParseExact(d, "dd.MM.yyyy", null)).ToArray();
            var zaehlung = new DataInventur
            {
                GUID = "7d0c9e61-inventur-beispiel",
                Mandant = (ulong)vorlage["MandantNummer"],
                WjBeginn = jahr[0],
                WjEnde = jahr[1],
                Mitarbeiter = "M. Zähler",
                ErstelltDatum = new DateTime(2024, 6, 28, 15, 30, 0),
                Status = (int)BindInventur.InventurStatusEnum.Übermittelt,
                InventurEntryList = new System.Collections.Generic.List<DataInventurEntry>(),
            };
            // A 1-based counter that serves as each entry's ID and also picks which deviation that
            // entry gets.
            ulong id = 1;
            // Counted: the first asset in another location, the second with another inventory number,
            // the third with fewer pieces; the last one is not found.
            var wgListe = vorlage["WgListe"].ToList();
            // Take(Count - 1) leaves out the last asset. With four assets, for example, entry 1
            // gets location 1, entry 2 gets its inventory number with "-N" appended, entry 3 gets
            // quantity 8, and the fourth asset is not counted. Any assets between them and the
            // last are counted unchanged.
            foreach (var wg in wgListe.Take(wgListe.Count - 1))
            {
                zaehlung.InventurEntryList.Add(new DataInventurEntry
                {
                    ID = id,
                    Fibukonto = (ulong)wg["Fibukonto"],
                    Anlagennummer = (ulong)wg["Anlagennummer"],
                    Zusatznummer = (ulong)wg["Zusatznummer"],
                    Inventarnummer = id == 2 ? wg["Inventarnummer"] + "-N" : (string)wg["Inventarnummer"],
                    Standortnummer = id == 1 ? 1 : (ulong?)wg["Standortnummer"],
                    Menge = id == 3 ? 8 : 1,
                    Status = DataInventurEntry.StatusEnum.Gescannt,
                    DatumErfasst = zaehlung.ErstelltDatum,
                    Kommentar = id == 3 ? "2 Stühle defekt entsorgt" : null,
                });
                // After the loop, id is one more than the number of counted assets, so it gives
                // the next free ID for the entry without a label.
                id++;
            }
            // An item without label, found in the administration.
            zaehlung.InventurEntryList.Add(new DataInventurEntry { ID = id, Inventarnummer = "", Standortnummer = 1, Menge = 1, DatumErfasst = zaehlung.ErstelltDatum, Status = DataInventurEntry.StatusEnum.Gescannt });
            // InventurEntryKey = id links this asset to the entry without a label that was just
            // added, because both carry the same ID.
            zaehlung.WgOhneEtikett = new System.Collections.Generic.List<DataWirtschaftsgut>
            {
                new DataWirtschaftsgut(null, default) { Kurzbezeichnung = "Notebook ohne Etikett", Standortnummer = 1, InventurEntryKey = id }
            };
            // The whole DataInventur object is serialized with Json.NET, then encrypted with the
            // same file key the export used.
            return Verschluesseln(JsonConvert.SerializeObject(zaehlung), passwort);
        }

        public static string Verschluesseln(string text, string passwort)
        {
            // A new TextEncryption is built for each call. The encrypted text comes back through
            // the out parameter, and the method's own return value is not used.
            new TextEncryption(DateiSchluessel(passwort)).EncryptStringToString(text, out string result);
            return result;
        }

        public static string Entschluesseln(string text, string passwort)
        {
            new TextEncryption(DateiSchluessel(passwort)).DecryptStringToString(text, out string result);
            return result;
        }

        /// <summary>The app shares the library's file key (InventurKey with the file password).</summary>
        private static Keys DateiSchluessel(string passwort)
        {
            // The key type is looked up by name in Worker's assembly. GetType returns null if the
            // name is not found, and CreateInstance then throws. The true argument allows a
            // non-public parameterless constructor, and SetPassword is also called through
            // reflection.
            var typ = typeof(Worker).Assembly.GetType("Common.Business.Anl.Inventur.InventurKey");
            var schluessel = (Keys)Activator.CreateInstance(typ, true);
            typ.GetMethod("SetPassword").Invoke(schluessel, new object[] { passwort });
            return schluessel;
        }
    }
}
