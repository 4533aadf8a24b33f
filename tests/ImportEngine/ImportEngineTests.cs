/*
 * The tests write four header-less, semicolon-separated CSV files for two clients into a temporary
 * folder and build a file-system import configuration that assigns each column, by its position, a
 * data field from the catalogue XML. VistaDBConverter turns that configuration into .vdb5 files,
 * which are then queried back with plain SQL over a VistaDB connection. Other tests put a single
 * file into a subfolder of its own to check CSV quoting, upper-case extensions and fixed-width
 * parsing, load import options level by level, or read a written .vdb5 back into a configuration
 * and a .dta file. xUnit makes a new instance for each test, so each test gets a fresh folder from
 * the constructor, and Dispose deletes it.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Xml;
using Common.Business.Anl.ImportTool;
using Common.Business.Anl.ImportTool.Configuration;
using Common.Business.Anl.ImportTool.Convert;
using VistaDB.Provider;
using Xunit;

namespace Dorrinex.Tests.ImportEngine
{
    /// <summary>
    /// The import engine (010) on a CSV folder with two clients, called as the tool's Worker (007) does.
    /// </summary>
    public class ImportEngineTests : IDisposable
    {
        /// <summary>
        /// A new GUID for each instance keeps tests that run side by side out of each other's
        /// files.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "anlimport-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The field catalogue is loaded once in the constructor and shared by every configuration,
        /// and by ReadVistaDB.
        /// </summary>
        private readonly XmlDocument _dataFields = new XmlDocument();

        /// <summary>
        /// The converter needs a progress sink, and this one ignores every call.
        /// </summary>
        private class NoProgress : IProgress
        {
            public void SetCaption(string caption) { }
            public void SetMax(int nMax) { }
            public void Counter() { }
            public void Hide() { }
        }

        public ImportEngineTests()
        {
            // The CSV data holds German dates such as 01.03.2020 and decimal commas such as
            // 500,00, and Query's string results are parsed back with the current culture, so both
            // sides depend on de-DE.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            _dataFields.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "import", "anl", "ImportTool", "AnlDataFields.xml"));
            Directory.CreateDirectory(_dir);
            // There is no header line, so the column position alone decides the field through
            // Columns: client 1 has two assets on account 480, and client 2 has one on 490.
            File.WriteAllText(Path.Combine(_dir, "Anlagen.csv"), "1;480;1;Drucker;01.03.2020\n1;480;2;Regal;15.05.2020\n2;490;7;Bagger;01.07.2019\n");
            File.WriteAllText(Path.Combine(_dir, "Bewegungen.csv"), "1;480;1;01.03.2020;BUSCHL_VOLLZUGANG;500,00\n2;490;7;01.07.2019;BUSCHL_VOLLZUGANG;90000,00\n");
            File.WriteAllText(Path.Combine(_dir, "Werte.csv"), "1;480;1;500,00;5;AFAART_LINEAR\n1;480;2;300,00;10;AFAART_LINEAR\n2;490;7;90000,00;8;AFAART_LINEAR\n");
            // Each client gets one fiscal year, and the first test reads client 2's year start
            // back as 01.01.2019.
            File.WriteAllText(Path.Combine(_dir, "Wirtschaftsjahre.csv"), "1;1;01.01.2020;31.12.2020\n2;1;01.01.2019;31.12.2019\n");
        }

        public void Dispose()
        {
            // Deleting recursively also removes the .vdb5 and .dta files and any subfolders made
            // by OrdnerMitDatei.
            Directory.Delete(_dir, true);
        }

        /// <summary>
        /// The data field of each column of the (header-less) CSV files, by position; the reader adds an empty last column.
        /// </summary>
        private static readonly Dictionary<string, string[]> Columns = new Dictionary<string, string[]>
        {
            ["Anlagen.csv"] = new[] { "MDT_ID", "WG_FIBUKONTO", "WG_NUMMER", "WG_BEZEICHNUNG", "WG_ANSCHAFFUNGS_DATUM" },
            ["Bewegungen.csv"] = new[] { "MDT_ID", "WG_FIBUKONTO", "WG_NUMMER", "BEW_DATUM", "BEW_SCHLUESSEL", "BEW_BETRAG" },
            ["Werte.csv"] = new[] { "MDT_ID", "WG_FIBUKONTO", "WG_NUMMER", "PER_AKHK_BEGINN", "PER_NUTZUNGSDAUER_JAHRE", "PER_AFAART" },
            ["Wirtschaftsjahre.csv"] = new[] { "MDT_ID", "WJ_ID", "WJ_VON", "WJ_BIS" },
            ["Foerderungen.csv"] = new[] { "MDT_ID", "WG_FIBUKONTO", "WG_NUMMER", "FOERDERGEBER_NUMMER", "FOERDERUNG_AKHK_BEGINN", "FOERDERUNG_ERLAUETERUNG" },
        };

        /// <summary>
        /// A CSV-folder configuration with the columns assigned to the catalogue's data fields.
        /// </summary>
        private ImportConfigurationFileSystem CreateConfiguration()
        {
            // The loop below works on the files the configuration lists for SourcePath, so the
            // path has to be set before it runs.
            var configuration = new ImportConfigurationFileSystem(_dataFields)
            {
                ConfigType = ImportConfigurationBase.ConfigurationType.Base,
                ConfigFremdsystemTyp = ImportConfigurationBase.FremdsystemTyp.Kein,
                SourcePath = _dir
            };
            foreach (SourceFile file in configuration.SourceFileList)
            {
                foreach (IndexedDataColumn column in file.DataColumns)
                {
                    // Columns past the mapping stay unassigned. For example, Anlagen.csv maps five
                    // names, so the reader's extra empty column at index 5 fails 5 < 5. A file
                    // whose title has no entry in Columns would throw KeyNotFoundException.
                    if (column.Index < Columns[file.Title].Length)
                        column.AssignedDataField = configuration.DefaultDataFields.FindDataFieldByDorrinexID(Columns[file.Title][column.Index]);
                }
            }
            return configuration;
        }

        /// <summary>A folder of its own under the test folder, holding the one given file.</summary>
        private string OrdnerMitDatei(string ordner, string datei, string inhalt)
        {
            // CreateDirectory does nothing for a folder that already exists, and WriteAllText
            // replaces an earlier file of the same name.
            string dir = Path.Combine(_dir, ordner);
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, datei), inhalt);
            return dir;
        }

        /// <summary>
        /// Returns the first column of each result row as text, with a new connection for each
        /// query that closes when the using block ends.
        /// </summary>
        private static List<string> Query(string vdbFile, string sql)
        {
            var result = new List<string>();
            using (var connection = new VistaDBConnection("Data Source='" + vdbFile + "'"))
            {
                connection.Open();
                VistaDBDataReader reader = new VistaDBCommand(sql, connection).ExecuteReader();
                while (reader.Read())
                {
                    // ToString formats dates and decimals in the current culture (de-DE), and the
                    // callers parse them back with that same culture.
                    result.Add(reader[0].ToString());
                }
            }
            return result;
        }

        [Fact]
        public void ConvertWritesOneVdbPerClientAndReadVistaDBReadsItBack()
        {
            ImportConfigurationFileSystem configuration = CreateConfiguration();
            // The converter runs once per client, and the filter is cleared before each run so
            // that each .vdb5 receives only its own client's rows.
            foreach (ulong mandant in new ulong[] { 1, 2 })
            {
                configuration.MandantenFilter.Clear();
                configuration.MandantenFilter.Add(new MandantenFilterItem(mandant, mandant, null));
                new VistaDBConverter(Path.Combine(_dir, "mandant" + mandant + ".vdb5")).Convert(configuration, new NoProgress());
            }

            string vdb1 = Path.Combine(_dir, "mandant1.vdb5"), vdb2 = Path.Combine(_dir, "mandant2.vdb5");
            // ORDER BY WG_NUMMER puts asset 1 (Drucker) before asset 2 (Regal), which makes the
            // comparison independent of the order in which rows were stored.
            Assert.Equal(new[] { "Drucker", "Regal" }, Query(vdb1, "SELECT WG_BEZEICHNUNG FROM WirtschaftsgutStamm ORDER BY WG_NUMMER"));
            Assert.Equal(new[] { "Bagger" }, Query(vdb2, "SELECT WG_BEZEICHNUNG FROM WirtschaftsgutStamm"));
            Assert.Equal(new DateTime(2019, 1, 1), DateTime.Parse(Query(vdb2, "SELECT WJ_VON FROM Wirtschaftsjahr")[0]));
            Assert.Equal(500m, decimal.Parse(Query(vdb1, "SELECT BEW_BETRAG FROM Bewegung")[0]));

            // A second converter on client 1's file reads the file back into Configuration, and
            // ConvertToDorrinexDta writes from that configuration. Regal present and Bagger absent
            // shows that client 2's asset stayed out.
            var converter = new VistaDBConverter(vdb1);
            converter.ReadVistaDB(_dataFields, new NoProgress(), null);
            string dta = Path.Combine(_dir, "mandant1.dta");
            converter.ConvertToDorrinexDta(dta, converter.Configuration, new NoProgress());
            Assert.Contains("Regal", File.ReadAllText(dta));
            Assert.DoesNotContain("Bagger", File.ReadAllText(dta));
        }

        [Fact]
        public void ConvertGoesOnWhenAFileHasNoClientColumn()
        {
            // Removing the field from the values file's first column, which is MDT_ID, leaves the
            // client filter nothing to match in that file, and the conversion must still write the
            // asset master from the other files.
            ImportConfigurationFileSystem configuration = CreateConfiguration();
            // the values file without the client column: the client filter finds no column there
            SourceFile werte = configuration.SourceFileList.Find(f => f.Title == "Werte.csv");
            ((DataColumn)werte.DataColumns[0]).AssignedDataField = null;
            configuration.MandantenFilter.Clear();
            configuration.MandantenFilter.Add(new MandantenFilterItem(1, 1, null));
            string vdb1 = Path.Combine(_dir, "mandant1.vdb5");
            new VistaDBConverter(vdb1).Convert(configuration, new NoProgress());

            Assert.Equal(new[] { "Drucker", "Regal" }, Query(vdb1, "SELECT WG_BEZEICHNUNG FROM WirtschaftsgutStamm ORDER BY WG_NUMMER"));
        }

        [Fact]
        public void CsvLineWhoseLastFieldOpensWithAQuoteIsRead()
        {
            // Only the last field starts with a quote, and the quote closes before the field ends;
            // the expected value keeps both quote characters as written.
            string dir = OrdnerMitDatei("zitat", "Anlagen.csv", "1;480;1;01.03.2020;\"Kleiner\" Drucker\n1;480;2;15.05.2020;Regal\n");
            var configuration = new ImportConfigurationFileSystem(_dataFields) { SourcePath = dir };
            SourceFile file = Assert.Single(configuration.SourceFileList);

            var names = new List<object>();
            // Each row is indexed by the column object, and index 4 is the fifth field, which
            // holds the name.
            foreach (DataRow row in file.GetData(file.DataColumns))
                names.Add(row[file.DataColumns[4]]);

            Assert.Equal(new object[] { "\"Kleiner\" Drucker", "Regal" }, names);
        }

        [Fact]
        public void CsvFileWithUpperCaseExtensionIsRead()
        {
            // ANLAGEN.CSV must still appear as a source file and give its two data lines.
            string dir = OrdnerMitDatei("gross", "ANLAGEN.CSV", "1;480;1;Drucker\n1;480;2;Regal\n");
            SourceFile file = Assert.Single(new ImportConfigurationFileSystem(_dataFields) { SourcePath = dir }.SourceFileList);

            Assert.Equal(2, file.GetData(file.DataColumns).Count);
        }

        /// <summary>A fixed-width file whose second line is shorter than the first gives no rows, as in the preview.</summary>
        [Fact]
        public void FixedWidthFileWithALineOfAnotherLengthGivesNoRows()
        {
            // The lines are 16, 12 and 16 characters long. The short second line is enough to
            // empty the whole result, including the third line, which matches the first.
            string dir = OrdnerMitDatei("fest", "anlagen.txt", "480 0001 Drucker\n480 02 Regal\n480 0003 Bagger \n");
            SourceFile file = Assert.Single(new ImportConfigurationFileSystem_ColumnDefined(_dataFields) { SourcePath = dir }.SourceFileList);

            Assert.Empty(file.GetData(file.DataColumns));
        }

        /// <summary>A level without a fiscal-year list, loaded after the client level, keeps the client level's "years from the ledger".</summary>
        [Fact]
        public void OptionsWithoutYearListKeepYearsFromLedger()
        {
            var mandant = new XmlDocument();
            mandant.LoadXml("<Options><Wirtschaftsjahre><WirtschaftsjahreAusDorrinexFibu>true</WirtschaftsjahreAusDorrinexFibu></Wirtschaftsjahre></Options>");
            var individuell = new XmlDocument();
            individuell.LoadXml("<Options><AfABelegUebergabe>1</AfABelegUebergabe></Options>");
            // Two levels are loaded into the same options in the order client level, then
            // individual level, and the second level has no Wirtschaftsjahre element at all.
            var options = new ImportOptions();
            options.LoadFromXml(mandant.DocumentElement);
            options.LoadFromXml(individuell.DocumentElement);

            Assert.True(options.WirtschaftsjahreAusDorrinexFibu);
        }

        /// <summary>A .vdb5 written without a client filter holds no external client id; connecting to it again reads it back.</summary>
        [Fact]
        public void ReadVistaDBReadsAVdbWrittenWithoutClientFilter()
        {
            // No MandantenFilter entry is added, so the file is written for every client in the
            // folder.
            string vdb = Path.Combine(_dir, "alle.vdb5");
            new VistaDBConverter(vdb).Convert(CreateConfiguration(), new NoProgress());

            var converter = new VistaDBConverter(vdb);
            Assert.True(converter.ReadVistaDB(_dataFields, new NoProgress(), null));
            Assert.Null(converter.ExterneMandantId);
            Assert.NotNull(converter.Configuration);
        }

        /// <summary>The explanation of a grant is written into the .vdb5 and read back from it.</summary>
        [Fact]
        public void ConvertKeepsTheExplanationOfAGrant()
        {
            // This file is written after the constructor, so only this test's configuration lists
            // Foerderungen.csv, and the Columns entry maps its sixth column to
            // FOERDERUNG_ERLAUETERUNG.
            File.WriteAllText(Path.Combine(_dir, "Foerderungen.csv"), "1;480;1;3;100,00;Landesprogramm Digitalisierung\n");
            ImportConfigurationFileSystem configuration = CreateConfiguration();
            configuration.MandantenFilter.Add(new MandantenFilterItem(1, 1, null));
            string vdb = Path.Combine(_dir, "mandant1.vdb5");
            new VistaDBConverter(vdb).Convert(configuration, new NoProgress());

            Assert.Equal(new[] { "Landesprogramm Digitalisierung" }, Query(vdb, "SELECT FOERDERUNG_ERLAUETERUNG FROM Foerderung"));
        }
    }
}
