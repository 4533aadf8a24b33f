using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Common.Business.Global.Elster.VdbVvw;
using Vdb;
using WeldeVia.Definitions;
using Xunit;

namespace Dorrinex.Tests.Elster
{
    /// <summary>The VDB stand-in in this process, unless one runs already (started by hand or by .ci/run).</summary>
    public sealed class VdbFixture : IDisposable
    {
        private readonly VdbServer _server;

        public VdbFixture()
        {
            try
            {
                _server = VdbServer.Start(VdbServer.StandardPort);
            }
            catch (HttpListenerException)
            {
                _server = null;
            }
        }

        public void Dispose() => _server?.Dispose();
    }

    /// <summary>
    /// The business part of the power-of-attorney manager (013) against stubs/Vdb, over a copy of the engine
    /// stand-in's seed data: authorisations of client 20 are created from its contact cards, transferred to the
    /// VDB and deleted there, as the view's buttons call them.
    /// </summary>
    public class VdbVvwTests : IClassFixture<VdbFixture>, IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "vdbvvw-" + Guid.NewGuid().ToString("N"));

        public VdbVvwTests()
        {
            Directory.CreateDirectory(_dir);
            File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "engine.xml"), Path.Combine(_dir, "engine.xml"));
            Environment.SetEnvironmentVariable("WELDEVIA_DATA", Path.Combine(_dir, "engine.xml"));
            ResourceConnection.CurrentConnectionType = ResourceConnection.ConnectionType.DORRINEX;
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("WELDEVIA_DATA", null);
            Directory.Delete(_dir, true);
        }

        private static IList<IVdbVvwRecht> Laden()
        {
            using (var provider = new RechteDataProvider())
                return provider.LoadVdbVvwRechte(new Dictionary<string, string> { { "mandant", "20" } });
        }

        [Fact]
        public async Task Vollmachten_anlegen_an_die_VDB_uebertragen_und_dort_loeschen()
        {
            IList<IVdbVvwRecht> rechte;
            using (var provider = new RechteDataProvider())
            {
                rechte = provider.AddNewVdbVvwRechte(new[] { new MandantOrKanzlei(20, false) }, null);
                foreach (var recht in rechte)
                    provider.SaveRecht(recht);
            }
            Assert.Equal(new[] { "12345678901", "23456789012" }, rechte.Select(r => r.SteuerId).OrderBy(s => s));
            Assert.All(rechte, r => Assert.Equal("2166015008150", r.SteuernummerFinanzamtListe.Single().Steuernummer));

            await new VdbVvwAPIHelper().VDBLogInAsync(Laden().ToList(), "PostBerechtigungEinzeln");
            var uebertragen = Laden();
            Assert.All(uebertragen, r => { Assert.True(r.AuthorisationId > 1000); Assert.Equal(4711, r.OrganisationId); Assert.Equal(AntragsStatus.Neu, r.Status); });

            await new VdbVvwAPIHelper().VDBLogInAsync(uebertragen.Where(r => r.Vorname == "Anna").ToList(), "DeleteBerechtigungEinzeln");
            var anna = Laden().Single(r => r.Vorname == "Anna");
            Assert.Equal(0, anna.AuthorisationId);
            Assert.Equal(AntragsStatus.OKGeloescht, anna.Status);
        }
    }
}
