/*
 * Writes a client record that holds one bank account, and a plain account list, to two XML files
 * with OnlineFibuSerializer. It then reads both back through the matching DeSerialize methods and
 * compares the values. The files go into a new temporary folder.
 */
using System.Collections.Generic;
using System.IO;
using WeldeVia.Business.Rechnungswesen.OnlineFibu.Definitions;
using WeldeVia.Business.Rechnungswesen.OnlineFibu.Definitions.DataObjects;
using WeldeVia.Business.Rechnungswesen.OnlineFibu.Definitions.OnlineFibuEnums;
using Xunit;

public class OnlineFibuSerializerTests
{
    [Fact]
    public void MandantenUndKontenLassenSichSchreibenUndWiederLesen()
    {
        // GetRandomFileName gives a fresh name, so each run writes its m.xml and k.xml into a
        // folder of its own.
        string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(dir);
        // The long name carries the control character U+0001, which the last assertion expects to
        // be gone after reading back. The value 1500.25m checks that the opening balance keeps
        // both fraction digits.
        var bank = new KontoStammdaten { MandantNr = 7, Nummer = "1200", LangBezeichnung = "Bank \u0001Sparkasse", KontoArt = KontoArten.Sachkonto, SachkontoArt = SachkontoArten.Bank, Anfangsbestand = 1500.25m };
        var mandant = new Mandant { MandantNr = 7, FirmaBezeichnung = "Muster GmbH", BeginnMonatWj = 1, Bankkonten = new List<KontoStammdaten> { bank }, Kassenkonten = new List<KontoStammdaten>() };

        OnlineFibuSerializer.Serialize(Path.Combine(dir, "m.xml"), new List<Mandant> { mandant });
        OnlineFibuSerializer.Serialize(Path.Combine(dir, "k.xml"), new List<KontoStammdaten> { bank });

        var mandanten = OnlineFibuSerializer.DeSerializeMandantenStammdaten(Path.Combine(dir, "m.xml"));
        var konten = OnlineFibuSerializer.DeSerializeKontoStammdaten(Path.Combine(dir, "k.xml"));
        Assert.Equal("Muster GmbH", Assert.Single(mandanten).FirmaBezeichnung);
        Assert.Equal("1200", Assert.Single(mandanten[0].Bankkonten).Nummer);
        var konto = Assert.Single(konten);
        Assert.Equal(SachkontoArten.Bank, konto.SachkontoArt);
        Assert.Equal(1500.25m, konto.Anfangsbestand);
        // Only the absence of U+0001 is checked; whether it was dropped or replaced is left open.
        Assert.DoesNotContain('\u0001', konto.LangBezeichnung);
    }
}
