/*
 * Writes bookings (Buchung) as semicolon-separated UTF-8 text into a new GUID-named file under a
 * fixed subfolder of the temp directory. OpenFileForWriting creates the file and writes two header
 * lines, AddBuchung appends one "B" line per booking plus one "KZ" line per detail, and CloseFile
 * or Dispose flushes and releases it. Quoted text fields are kept on one line with no inner double
 * quotes, and amounts always use a decimal point. Failures are passed to Static.TraceError instead
 * of being thrown, so callers must check the return value of OpenFileForWriting.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using Common.Business.ReWe.ML.Business;
using Common.Business.ReWe.ML.Business.Model;

namespace Common.Business.ReWe.ML.QueueWatcher.Business
{
    /// <summary>
    /// Helper class to create a csv file for the komponente
    /// </summary>
    internal class CSVWriter : IDisposable
    {
        /// <summary>
        /// Null whenever no file is open; AddBuchung checks it before writing, and CloseFile resets
        /// it so repeated calls do nothing.
        /// </summary>
        StreamWriter _fileWriter = null;

        /// <summary>
        /// The path to the newly opened file.
        /// </summary>
        public string FilePath { get; private set; }

        /// <summary>
        /// Count of lines in the file.
        /// </summary>
        public long Count { get; private set; }

        /// <summary>
        /// CTor
        /// </summary>
        public CSVWriter() { }
        /// <summary>
        /// Freigabe der Resourcen ( => CloseFile)
        /// </summary>
        public void Dispose() { CloseFile(); }

        /// <summary>
        /// Open the file for writing. If it exists already it will be overwritten. If the Dir does not exists the Dir wird angelegt
        /// </summary>
        public bool OpenFileForWriting()
        {
            // Any file that is still open is flushed and closed first, so each call starts a
            // separate new file.
            CloseFile();

            try
            {
                // Lowercases the whole temp path and, where it contains a "\local\" segment, swaps
                // it for "\roaming\".
                string directory = Path.GetTempPath().ToLower().Replace("\\local\\", "\\roaming\\"); // Kann nach Upgrade zu Windows Server 2019 wieder entfernt werden
                directory = Path.Combine(directory, "2971eb62-566d-41b5-9918-d9129e4aa3a7");
                if (!Directory.Exists(directory))
                {
                    Directory.CreateDirectory(directory);
                }
                string name = Guid.NewGuid().ToString("D") + ".csv";
                name = Path.Combine(directory, name);

                // Passing false truncates any existing file; Encoding.UTF8 makes StreamWriter
                // write a byte order mark first.
                _fileWriter = new StreamWriter(name, false, System.Text.Encoding.UTF8);

                AddHeader();

                // FilePath and Count are only updated once the file and header exist; on an
                // exception they keep their previous values.
                FilePath = name;
                Count = 0;
                return true;
            }
            catch (Exception exc)
            {
                Static.TraceError(exc);
                return false;
            }
        }

        /// <summary>
        /// Close the File
        /// </summary>
        public void CloseFile()
        {
            if (_fileWriter != null)
            {
                _fileWriter.Flush();
                _fileWriter.Close();
                _fileWriter.Dispose();
                _fileWriter = null;
            }
        }

        private void AddHeader()
        {
            // Two header lines, one per record type: 5 columns for the "B" line and 28 for the
            // "KZ" line, matching what AddBuchung writes.
            _fileWriter.WriteLine("Kennz_Buchung;Buchung.BuchungsNr;Buchung.BuchungsDatum;Buchung.BelegDatum;Buchung.BuchungsGuid/Dokumentname");
            _fileWriter.WriteLine("Kennz_Kontierzeile;Konto.KontoNr;Konto.KurzBezeichnung;Konto.Taxonomy;Konto.StrasseNr;Konto.PLZ;Konto.Ort;Konto.UStId;Konto.Steuernummer;Konto.Iban1;Konto.Iban2;Konto.Iban3;Gegenkonto.KontoNr;Gegenkonto.KurzBezeichnung;Gegenkonto.Taxonomy;Gegenkonto.StrasseNr;Gegenkonto.PLZ;Gegenkonto.Ort;Gegenkonto.UStId;Gegenkonto.Steuernummer;Gegenkonto.Iban1;Gegenkonto.Iban2;Gegenkonto.Iban3;Kontierzeile.Steuerschlüssel;Kontierzeile.BelegNr1;Kontierzeile.BelegNr2;Kontierzeile.Betrag;Kontierzeile.Buchungstext");
        }

        /// <summary>
        /// Fügt dem file die Zeilen für eine Buchung
        /// </summary>
        public void AddBuchung(Buchung buchung)
        {
            if (_fileWriter != null)
            {
                try
                {
                    // Dates are written as dd.MM.yyyy, e.g. 05.03.2021.
                    _fileWriter.WriteLine("B;" +
                        $"{buchung.BuchungsNr};" +
                        $"{buchung.BuchungsDatum:dd.MM.yyyy};" +
                        $"{buchung.BelegDatum:dd.MM.yyyy};" +
                        $"{buchung.BuchungsGuid}");

                    foreach (Buchungsdetail buchungsdetail in buchung.Buchungsdetails)
                    {
                        StringBuilder strBuilder = new StringBuilder();
                        strBuilder.Append("KZ;");
                        AppendBuchungskonto(strBuilder, buchungsdetail.Konto);
                        AppendBuchungskonto(strBuilder, buchungsdetail.GegenKonto);
                        // Each KZ line has "KZ", 11 fields for each of the two accounts, then 5
                        // detail fields: 28 columns.
                        strBuilder.Append($"{buchungsdetail.SteuerschluesselNrTorderel};");
                        strBuilder.Append("\"" + buchungsdetail.BelegNr1 + "\";");
                        strBuilder.Append("\"" + buchungsdetail.BelegNr2 + "\";");
                        strBuilder.Append(FormatDecimalCSV(buchungsdetail.Betrag) + ";");
                        strBuilder.Append("\"" + FormatStringCSV(buchungsdetail.Buchungstext) + "\"");
                        _fileWriter.WriteLine(strBuilder.ToString());
                    }
                    // Flushing after every booking keeps the file on disk up to date with every
                    // booking written without error so far.
                    _fileWriter.Flush();
                    // Count grows by one per booking, not per written line, and is skipped if an
                    // exception occurs, even if some lines were already written.
                    Count++;
                }
                catch (Exception exc)
                {
                    Static.TraceError(exc);
                }
            }
            else
            {
                Static.TraceError("FileWriter is null");
            }
        }

        void AppendBuchungskonto(StringBuilder stringBuilder, Buchungskonto buchungskonto)
        {
            // Momentan können maximal drei IBANS übergeben werden.
            int anzIban = 3;

            // Each account always yields exactly 11 fields, each ending in ';', so columns stay
            // aligned whether or not the account is present.
            if (buchungskonto != null)
            {
                string[] ibans = new string[anzIban];
                int i = 0;
                // Only the first three IBANs are kept; missing ones stay null and are written as
                // empty fields, e.g. two IBANs give "iban1;iban2;;".
                foreach (string iban in buchungskonto.Ibans)
                {
                    if (i < anzIban)
                    {
                        ibans[i] = iban;
                    }

                    i++;
                }

                stringBuilder.Append($"{buchungskonto.KontoNr};");
                stringBuilder.Append("\"" + FormatStringCSV(buchungskonto.KontoKurzBezeichnung) + "\";");
                stringBuilder.Append(buchungskonto.KontoTaxonomySL + ";");
                stringBuilder.Append("\"" + FormatStringCSV(buchungskonto.StrasseHausNr) + "\";");
                stringBuilder.Append(buchungskonto.Plz + ";");
                stringBuilder.Append("\"" + FormatStringCSV(buchungskonto.Ort) + "\";");
                stringBuilder.Append(buchungskonto.UStId + ";");
                stringBuilder.Append(buchungskonto.Steuernummer + ";");
                stringBuilder.Append(ibans[0] + ";");
                stringBuilder.Append(ibans[1] + ";");
                stringBuilder.Append(ibans[2] + ";");
            }
            else
            {
                // Runs 3 + 8 = 11 times, giving the same 11 empty fields as a present account.
                for (int i = 1; i <= anzIban + 8; i++)
                {
                    stringBuilder.Append(";");
                }
            }
        }

        string FormatStringCSV(string input)
        {
            if (string.IsNullOrEmpty(input))
                return "";

            // "\r\n" and "\n\r" are replaced before single "\r" and "\n", so "a\r\nb" becomes "a
            // b" rather than "a  b".
            input = input.Replace("\r\n", " "); // https://de.wikipedia.org/wiki/Newline
            input = input.Replace("\n\r", " ");
            input = input.Replace("\r", " ");
            input = input.Replace("\n", " ");
            // Double quotes become single quotes so the value can be wrapped in quotes without
            // escaping.
            input = input.Replace("\"", "'");

            return input;
        }

        string FormatDecimalCSV(decimal input)
        {
            // The en-US culture makes the decimal separator a point, and "0.00" rounds to two
            // places with no grouping, e.g. 1234.5 gives "1234.50".
            return input.ToString("0.00", CultureInfo.CreateSpecificCulture("en-US"));
        }
    }
}
