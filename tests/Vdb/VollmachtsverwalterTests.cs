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
            var view = Oeffnen("Vollmachtsverwalter", "28");

            var recht = Assert.Single(Zeilen(view));
            Assert.Equal("28 Alt, Gisela", recht.Ordnungsbegriff);
            Assert.Equal("60/145/12345", Assert.Single(recht.SteuernummerFinanzamtListe).Steuernummer);
        }

        [Fact]
        public void AddClientCreatesTaxpayerAndSpouseWithTheTaxNumbersOfTheirRole()
        {
            var view = Oeffnen("Vollmachtsverwalter", "25");

            Klicken(view, "barButtonItemAdd");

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
            Antworten(Ergebnis(DialogResult.OK));

            Klicken(view, "barButtonItemAddStkto");

            var recht = Assert.Single(Gespeichert(25));
            Assert.Equal("143/815/08155", Assert.Single(recht.SteuernummerFinanzamtListe).Steuernummer);
            Assert.Contains(Gesehen, g => g.Contains("Der Ehegatte Vogel, Jens der Mandantennummer 25") && g.Contains("Steuerkontoabfrage"));
        }
    }
}
