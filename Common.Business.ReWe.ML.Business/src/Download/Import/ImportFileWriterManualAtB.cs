/*
 * Writes predicted bookings to the import file as semicolon-separated rows, one row per booking
 * detail line. The header names 33 columns, and WriteBuchung appends the fields in the same order,
 * leaving empty fields for columns that have no source value. Both methods go through the
 * inherited FileWriter, and WriteBuchung writes nothing while it is null.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Common.Business.ReWe.ML.Business.Model;
using Common.Business.ReWe.ML.Business.Tools;

namespace Common.Business.ReWe.ML.Business.Download.Import
{
    internal class ImportFileWriterManualAtB : ImportFileWriter
    {
        public ImportFileWriterManualAtB(string importFilePath, MachineLearningSystem machineLearningSystem) : base(importFilePath, machineLearningSystem)
        {
        }

        internal override void WriteBuchungenHeaderLine()
        {
            // Column order here must match the append order in WriteBuchung; adding or moving a
            // field means changing both.
            FileWriter.WriteLine("Satzart B;Konto;Gegenkonto;Rating;Buchungsdatum;Belegdatum;Buchungstext;Belegnummer1;Belegnummer2;Betrag;Steuerschlüssel;Steuer in %;ReceiptID;Währung;Leistungsdatum;Buchungsschlüssel;IBAN;UmsatzsteuerID;Kost1;Kost2;Kost-Menge;Währungskurs;Nettofälligkeit;SkontoTage;Skonto%;Herkunft 1;Herkunft 2;Herkunftstext;Rating-Info;Sachverhalt 13b;Dokument;BuchungsID;Versteuerungszeitraum");
        }

        internal override void WriteBuchung(List<Buchung> predictedBuchungen)
        {
            // With no file writer the whole list is skipped without any trace.
            if (FileWriter != null)
            {
                // All rows for the list are built in memory and written in a single call at the
                // end.
                StringBuilder fileContent = new StringBuilder();

                foreach (var buchung in predictedBuchungen)
                {
                    // Record type: a booking with one detail line is written as B. With several
                    // lines, the first is A and every later line is G. Example: three detail lines
                    // give A, G, G.
                    var satzart = "B";
                    if (buchung.Buchungsdetails.Count > 1)
                    {
                        satzart = "A";
                    }

                    short bookingLineIndex = 1;

                    // Every row repeats the booking-level dates, Nettofälligkeit, first document
                    // link and BuchungsGuid. Betrag uses the custom format #.##, which drops
                    // trailing zeros (12.50 becomes 12.5), writes zero as an empty field and takes
                    // its decimal separator from the current culture.
                    foreach (var bookingLine in buchung.Buchungsdetails)
                    {
                        // The switch requires satzart to be A, so single-line bookings keep B;
                        // once set to G, it stays G for the rest of the booking.
                        if (bookingLineIndex > 1 && satzart.Equals("A"))
                        {
                            satzart = "G";
                        }

                        //Satzart
                        fileContent.Append(satzart);

                        //Konto
                        fileContent.Append($";{bookingLine.Konto.KontoNr}");

                        //Gegenkonto
                        fileContent.Append($";{bookingLine.GegenKonto.KontoNr}");

                        //Rating
                        fileContent.Append(";0");

                        //Buchungsdatum
                        fileContent.Append($";{buchung.BuchungsDatum:dd.MM.yyyy}");

                        //Belegdatum
                        fileContent.Append($";{buchung.BelegDatum:dd.MM.yyyy}");

                        //Buchungstext
                        fileContent.Append(";" + PrepareStringForCsvOutput(bookingLine.Buchungstext));

                        //Belegnummer1
                        fileContent.Append(";" + bookingLine.BelegNr1);

                        //Belegnummer2
                        fileContent.Append(";" + bookingLine.BelegNr2);

                        //Betrag
                        fileContent.Append($";{bookingLine.Betrag:#.##}");

                        //Steuerschlüssel
                        fileContent.Append($";{bookingLine.SteuerschluesselNrTorderel}");

                        //Steuer in %
                        fileContent.Append(";");

                        //ReceiptID
                        fileContent.Append(";");

                        //Währung
                        fileContent.Append(";" + bookingLine.WaehrungISO);

                        //Leistungsdatum
                        fileContent.Append(";");

                        //Buchungsschlüssel
                        fileContent.Append(";");

                        //IBAN
                        fileContent.Append(";");

                        //UmsatzsteuerID
                        fileContent.Append(";" + bookingLine.UStId);

                        //Kost1
                        fileContent.Append(";");

                        //Kost2
                        fileContent.Append(";");

                        //Kost-Menge
                        fileContent.Append(";");

                        //Währungskurs
                        fileContent.Append(";");

                        //Nettofälligkeit
                        fileContent.Append($";{buchung.NettoFaelligkeit:dd.MM.yyyy}");

                        //SkontoTage
                        fileContent.Append(";");

                        //Skonto%
                        fileContent.Append(";");

                        //Herkunft 1
                        fileContent.Append($";{BuchungsherkunftDetail:D}");

                        //Herkunft 2
                        fileContent.Append(";");

                        //Herkunftstext
                        fileContent.Append(";");

                        //Rating-Info
                        fileContent.Append(";");

                        //Sachverhalt 13b
                        fileContent.Append(";");

                        //Dokument
                        fileContent.Append(";" + PrepareStringForCsvOutput(buchung.BelegLinks.FirstOrDefault()));

                        //BuchungsID
                        fileContent.Append($";{buchung.BuchungsGuid}");

                        //Versteuerungszeitraum
                        fileContent.Append(";");

                        // Ends the row with one more separator and the line break.
                        fileContent.AppendLine(";");

                        // Used only to tell the first detail line from the later ones.
                        bookingLineIndex++;
                    }
                }

                // Nothing reaches the file until every booking in the list has been formatted.
                FileWriter.Write(fileContent.ToString());
            }
        }
    }
}
