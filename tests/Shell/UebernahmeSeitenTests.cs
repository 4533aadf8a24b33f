using System.IO;
using System.Linq;
using Common.Business.Anl.ImportTool.Convert;
using Xunit;

namespace Dorrinex.Tests.Shell
{
    /// <summary>
    /// The take-over pages as the shell opens them from a link: #Initialize lists the fiscal years of the target
    /// client's ledger, the host's OK writes the configuration into the .vdb5 beside the external data.
    /// </summary>
    public class UebernahmeSeitenTests : ShellSample
    {
        [Fact]
        public void HmdProOkWritesTheFiscalYearsToTransfer()
        {
            Assert.True(Dorrinex.Shell.Shell.HandleLink("dorrinex-net://Common/ApplicationComponents/Anl/ImportTool/HmdPro/UebernahmeDefinitionPage#Initialize?binImportAnlPath="
                + BinImportAnlPath + "&externalDataPath=" + Sample("hmdpro") + "&configurationFile=hmdpro.xml&externeMandantenNummer=1&zielMandantenNr=60&wirtschaftsjahreAusFibu=1"));

            Window<Common.App.Anl.ImportTool.ImportConfiguration.UebernahmeDefinitionPageBase>().OkButton.PerformClick();

            var vdb = Path.Combine(Sample("hmdpro"), "hmdpro.vdb5");
            var config = new VistaDBConverter(vdb).ReadConfigurationFromDb(DataFields(), null, true);
            Assert.Equal(new[] { 2024 }, config.ImportOptions.Wirtschaftsjahre.Where(w => w.TransferWj == true).Select(w => w.Von.Year));
            Assert.Empty(System.Windows.Forms.Application.OpenForms.OfType<Dorrinex.Shell.ShellWindow>());
        }
    }
}
