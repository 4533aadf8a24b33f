/*
 * Drives the authorisation manager and tax-account views through xunit facts against a stub VDB
 * server. Each test opens a view for a client number, presses named toolbar items, answers the
 * dialogs those presses raise, and then checks what was stored for the client, what the server
 * holds and which messages were seen. Answers are registered before the click that raises the
 * dialogs, so the order of the answer list must match the order of those dialogs. Server state
 * carries from one action to the next within a test, as in transfer followed by delete or sync.
 */
using System.Linq;
using System.Windows.Forms;
using WeldeVia.Definitions;
using Xunit;

namespace Dorrinex.Tests.Vdb
{
    /// <summary>The jobs of the authorisation manager (009/013) through the shell's link, against stubs/Vdb.</summary>
    public class VollmachtsverwalterTests : VdbSample
    {
        [Fact]
        public void ListShowsTheClientsAuthorisationsWithTheirTaxNumbers()
        {
            // Client 28 already has one authorisation, so the list must hold exactly one row for
            // it.
            var view = Oeffnen("Vollmachtsverwalter", "28");

            var recht = Assert.Single(Zeilen(view));
            Assert.Equal("28 Alt, Gisela", recht.Ordnungsbegriff);
            Assert.Equal("60/145/12345", Assert.Single(recht.SteuernummerFinanzamtListe).Steuernummer);
        }

        [Fact]
        public void AddClientCreatesTaxpayerAndSpouseWithTheTaxNumbersOfTheirRole()
        {
            var view = Oeffnen("Vollmachtsverwalter", "25");

            // For a married client one add creates two records: the taxpayer gets both tax
            // numbers, the spouse only the one of the spouse's own role.
            Klicken(view, "barButtonItemAdd");

            // Ordering by first name fixes the indexes, so index 0 is the taxpayer with two
            // numbers and index 1 the spouse with one.
            var rechte = Gespeichert(25).OrderBy(r => r.Vorname).ToList();
            Assert.Equal(new[] { "Hanna", "Jens" }, rechte.Select(r => r.Vorname));
            Assert.Equal(new[] { "143/815/08155", "143/815/08156" }, rechte[0].SteuernummerFinanzamtListe.Select(n => n.Steuernummer));
            Assert.Equal("143/815/08156", Assert.Single(rechte[1].SteuernummerFinanzamtListe).Steuernummer);
            Assert.Equal(2, Zeilen(view).Count);
        }

        [Fact]
        public void AddClientForTaxAccountTakesOnlyNumbersReleasedForTheAccountAndReportsTheSpouse()
        {
            var view = Oeffnen("Steuerkontoabfrage", "25");
            // The single OK answers the notice about the spouse; in this variant only the number
            // released for the account is kept.
            Antworten(Ergebnis(DialogResult.OK));

            Klicken(view, "barButtonItemAddStkto");

            var recht = Assert.Single(Gespeichert(25));
            Assert.Equal("143/815/08155", Assert.Single(recht.SteuernummerFinanzamtListe).Steuernummer);
            Assert.Contains(Gesehen, g => g.Contains("Der Ehegatte Vogel, Jens der Mandantennummer 25") && g.Contains("Steuerkontoabfrage"));
        }

        [Fact]
        public void TransferPostsEachAuthorisationAndKeepsTheIdTheVdbGave()
        {
            // Both of client 25's records are posted, so the server must hold two entries keyed by
            // the ids written back into the local records.
            Uebertragen("25");

            var rechte = Gespeichert(25);
            Assert.Equal(2, Server.Vollmachten.Count);
            Assert.All(rechte, r => Assert.True(Server.Vollmachten.ContainsKey(r.AuthorisationId)));
            // Each transferred record must carry organisation 1, status Offen and the prefilled
            // status AngekommenNichtAbgeholt.
            Assert.All(rechte, r => Assert.Equal((1, AntragsStatus.Offen, TaxReturnStatus.AngekommenNichtAbgeholt), (r.OrganisationId, r.Status, r.AuthorisationOverviewPrefilled_tax_return_status)));
            // The spouse's posted body is read through tax_number[0].tax_number and must hold only
            // the spouse's number.
            Assert.Equal("143/815/08156", (string)Server.Vollmachten.Values.Single(v => (string)v["firstname"] == "Jens")["tax_number"][0]["tax_number"]);
        }

        [Fact]
        public void SyncAllTakesOverClientsTheVdbHasWithTheirStatus()
        {
            // The authorisation exists only on the server before the sync, so the local record can
            // only come from the fetch.
            InVdbAnlegen("{\"person_type\":\"natural_person\",\"firstname\":\"Hanna\",\"lastname\":\"Vogel\",\"date_of_birth\":\"12.04.1975\",\"tax_id\":\"56789012345\",\"client_id\":25,"
                + "\"signature_date\":\"01.02.2026\",\"is_unlimited_data_retrieval\":true,\"tax_number\":[{\"tax_number\":\"143/815/08155\",\"tax_office_id\":9143}]}");
            // An empty client number opens the view over all clients, which the sync of all
            // authorisations works on.
            var view = Oeffnen("Vollmachtsverwalter", "");

            Klicken(view, "barButtonItemVDBAbrufBerechtigungen");

            var neu = Assert.Single(Gespeichert(25));
            // Keys.Single ties the new local id to the only server entry; Genehmigt and Ok come
            // from the fetched status.
            Assert.Equal((Server.Vollmachten.Keys.Single(), AntragsStatus.Genehmigt, TaxReturnStatus.Ok), (neu.AuthorisationId, neu.Status, neu.AuthorisationOverviewPrefilled_tax_return_status));
            Assert.Equal("Steuerkonto freigegeben", neu.SteuernummerFinanzamtListe.Single(n => n.Steuernummer == "143/815/08155").TaxNumberStatusMessage);
            Assert.Contains(Zeilen(view), r => r.MandantNr == 25);
        }

        [Fact]
        public void SyncAllTakesOverACompanyTheVdbHoldsWithoutTaxNumbers()
        {
            // A legal person with an empty tax_number array must still be taken over.
            InVdbAnlegen("{\"person_type\":\"legal_person\",\"company_name\":\"Nordlicht Technik GmbH\",\"client_id\":26,\"tax_number\":[]}");
            var view = Oeffnen("Vollmachtsverwalter", "");

            Klicken(view, "barButtonItemVDBAbrufBerechtigungen");

            Assert.Equal(Server.Vollmachten.Keys.Single(), Assert.Single(Gespeichert(26)).AuthorisationId);
        }

        [Fact]
        public void SyncSelectedReportsStaleIdsAndShowsTaxNumbersTheVdbHasBeyondTheClients()
        {
            var view = Oeffnen("Vollmachtsverwalter", "");
            // Answers the client selection raised by Add: the item starting with "26 " is checked
            // and OK pressed, so client 26 gets a record that the transfer then posts.
            Antworten(form =>
            {
                var liste = Finden<CheckedListBox>(form, c => true);
                liste.SetItemChecked(liste.Items.Cast<string>().ToList().FindIndex(i => i.StartsWith("26 ")), true);
                Finden<Button>(form, b => b.Name == "buttonOk").PerformClick();
            });
            Klicken(view, "barButtonItemAdd");
            Klicken(view, "barButtonItemUebertragungStammdatenVDB");
            var vollmacht = Server.Vollmachten.Values.Single();
            ((Newtonsoft.Json.Linq.JArray)vollmacht["tax_number"]).Add(Newtonsoft.Json.Linq.JObject.Parse("{\"tax_number\":\"17/293/99999\",\"tax_office_id\":2217}"));
            using (var client = new System.Net.Http.HttpClient())
                client.PutAsync(Server.BaseUrl + "organisations/1/authorisations/" + vollmacht["id"], new System.Net.Http.StringContent(vollmacht.ToString(), System.Text.Encoding.UTF8, "application/json")).Wait();
            // Client 28 was never transferred, so its id is unknown to the server and is reported
            // as stale.
            Auswaehlen(view, "26 ", "28 ");
            // OK closes the stale-id report and Cancel closes the list of new tax numbers.
            Antworten(Ergebnis(DialogResult.OK), Ergebnis(DialogResult.Cancel));

            Klicken(view, "barButtonItemVDBAbrufBerechtigungenEinzeln");

            Assert.Contains("weil sie in der VDB nicht vorhanden sind:\n\n Mandant 28 | Alt, Gisela", Gesehen[1]);
            Assert.StartsWith("Neue Steuernummern in der VDB", Gesehen[2]);
            // The extra number is checked in a static list, which outlives this view.
            Assert.Equal("17/293/99999", Assert.Single(Common.Business.Global.Elster.VdbVvw.API.BerechtigungenGet.listeVollmachtMitNeuerStNr).TaxNumber);
            // After this sync the prefilled status of client 26 is open.
            Assert.Equal(TaxReturnStatus.open, Assert.Single(Gespeichert(26)).AuthorisationOverviewPrefilled_tax_return_status);
        }

        [Fact]
        public void DeleteRemovesTheAuthorisationInTheVdbAndLocally()
        {
            var view = Uebertragen("26");
            Auswaehlen(view, "26 ");
            // The confirmation form is answered with checkEditVVW ticked; afterwards both the
            // server and the local store must be empty.
            Antworten(form =>
            {
                Finden<CheckBox>(form, c => c.Name == "checkEditVVW").Checked = true;
                Finden<Button>(form, b => b.Name == "simpleButtonOk").PerformClick();
            });

            Klicken(view, "barButtonItemVDBBerechtigungLoeschen");

            Assert.Empty(Server.Vollmachten);
            Assert.Empty(Gespeichert(26));
        }

        [Fact]
        public void AuthorisationAsPdfIsWrittenToTheDocumentsFolder()
        {
            // The file name is built from the taxpayer's tax id; deleting it first keeps an
            // earlier run's file from ending the wait early.
            string pdf = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal), "Standardvollmacht_56789012345.pdf");
            System.IO.File.Delete(pdf);
            var view = Oeffnen("Vollmachtsverwalter", "25");
            Klicken(view, "barButtonItemAdd");
            Auswaehlen(view, "25 Vogel, Hanna");

            Klicken(view, "barButtonItemAnzeigeAuthorisationPDF");
            // The file is written after the click returns, so the test waits until it appears.
            Pumpen(() => System.IO.File.Exists(pdf));

            // Code page 1252 maps every byte to one character, so the PDF header and plain text
            // runs can be searched as a string.
            string text = System.Text.Encoding.GetEncoding(1252).GetString(System.IO.File.ReadAllBytes(pdf));
            System.IO.File.Delete(pdf);
            Assert.StartsWith("%PDF", text);
            Assert.Contains("Steuernummer 143/815/08155 beim Finanzamt 9143", text);
        }

        [Fact]
        public void ShowAndEditStoresTheChosenNotificationAddressAndSignature()
        {
            var view = Uebertragen("26");
            Auswaehlen(view, "26 ");
            Antworten(form =>
            {
                // The form has one combo box; its items are matched by their Text property through
                // reflection because their type is not known here.
                var adresse = Finden<ComboBox>(form, c => true);
                adresse.SelectedIndex = adresse.Items.Cast<object>().ToList().FindIndex(i => i.GetType().GetProperty("Text").GetValue(i).ToString().Contains("Zweigstelle"));
                // The only empty text box takes the place of signature.
                Finden<TextBox>(form, t => t.Text == "").Text = "Hamburg";
                Finden<Button>(form, b => b.Name == "simpleButtonOk").PerformClick();
            });

            Klicken(view, "barButtonItemAnzeigeAuthorisation");

            var recht = Assert.Single(Gespeichert(26));
            // 12 is the id the stub holds for the chosen branch address.
            Assert.Equal(12, recht.AuthorisationAnnouncementId);
            Assert.Contains("Nordlicht Technik GmbH", Gesehen.Single());
        }

        [Fact]
        public void CsvExportWritesOneLineATaxNumber()
        {
            string datei = System.IO.Path.Combine(Dir, "vdb-export.csv");
            var view = Oeffnen("Vollmachtsverwalter", "25");
            Klicken(view, "barButtonItemAdd");
            // The save dialog is answered with the target path, then the closing message with OK.
            Antworten(Datei(datei), Ergebnis(DialogResult.OK));

            Klicken(view, "barButtonItemVdbExport");

            var zeilen = System.IO.File.ReadAllLines(datei, System.Text.Encoding.GetEncoding(1252));
            // Two numbers for the taxpayer plus one for the spouse give three lines, so the file
            // has no header line.
            Assert.Equal(3, zeilen.Length);
            // Fields are tab separated, and the spouse's line carries the spouse's own tax number.
            Assert.Contains(zeilen, z => z.StartsWith("25\tnatural_person\t\tVogel\tJens\t01.09.1973\t67890123456\t") && z.EndsWith("\t9143\tDE-BY\t143/815/08156\tESt_VZ"));
        }

        [Fact]
        public void TaxAccountFetchAndDisplayOfTheAccountApprovedByHand()
        {
            var view = Oeffnen("Steuerkontoabfrage", "26");
            Klicken(view, "barButtonItemAddStkto");
            Auswaehlen(view, "26 ");
            // Marking the account approved by hand sets the prefilled status without a server
            // round trip.
            Klicken(view, "barButtonItemStatusGenehmigt");
            Assert.Equal(TaxReturnStatus.approved, Assert.Single(Gespeichert(26)).AuthorisationOverviewPrefilled_tax_return_status);
            // The two OK answers close the messages of the fetch and of the display.
            Antworten(Ergebnis(DialogResult.OK), Ergebnis(DialogResult.OK));

            Klicken(view, "barButtonItemBelegabruf");
            Klicken(view, "barButtonItemBeleganzeige");

            // The fetched bookings are stored per client under StKto, and their texts must come
            // back in booking order.
            var konto = System.Xml.Linq.XDocument.Load(System.IO.Path.Combine(Dir, "StKto", "26_1729304711.xml"));
            Assert.Equal(new[] { "Vorauszahlung I/2026", "Zahlung" }, konto.Root.Elements("Buchung").Select(b => (string)b.Element("Text")));
            Assert.Contains("0;OK 2 Buchung(en) abgeholt", Gesehen.Last());
        }

        [Fact]
        public void SmartcardToggleIsWrittenToTheIni()
        {
            var view = Oeffnen("Vollmachtsverwalter", "25");
            // Yes confirms the toggle; the ini value is reset to "0" afterwards so later tests
            // start from the default.
            Antworten(Ergebnis(DialogResult.Yes));

            Klicken(view, "barCheckItemAbweichendesZertifikat");

            Assert.Equal("1", Dorrinex.Configuration.IniAccess.GetLokaleEinstellung("Elster", "VDBSmartcardUsed", "0", "trojamdi.ini"));
            Dorrinex.Configuration.IniAccess.SetLokaleEinstellung("Elster", "VDBSmartcardUsed", "0", "trojamdi.ini");
        }

        [Fact]
        public void FailedLoginShowsTheMessageOfTheView()
        {
            var view = Oeffnen("Vollmachtsverwalter", "");
            // Disposing the server before the click makes the login fail, and the single OK closes
            // the error, which must be the only message seen.
            Server.Dispose();
            Antworten(Ergebnis(DialogResult.OK));

            Klicken(view, "barButtonItemVDBAbrufBerechtigungen");

            Assert.Equal("VDB Login: Beim Login ist ein Problem aufgetreten!  Die Aufgabe wird beendet.", Assert.Single(Gesehen));
        }

        [Fact]
        public void FailedLoginWhenShowingAnAuthorisationShowsTheMessageOfTheView()
        {
            var view = Oeffnen("Vollmachtsverwalter", "28");
            Auswaehlen(view, "28 ");
            // The server is disposed only after the row is selected, so the list was still loaded
            // and only the login for showing fails.
            Server.Dispose();
            Antworten(Ergebnis(DialogResult.OK));

            Klicken(view, "barButtonItemAnzeigeAuthorisation");

            Assert.Equal("VDB Login: Beim Login ist ein Problem aufgetreten!  Die Aufgabe wird beendet.", Assert.Single(Gesehen));
        }
    }
}
