using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Common.Business.Anl.ImportTool.Configuration;

namespace Common.Business.Anl.ImportTool.Convert
{
    /// <summary>
    /// Eine Kontenumsetzung: Quellkonto des Fremdsystems auf Zielkonto.
    /// </summary>
    public class KontoMapping
    {
        public KontoMapping()
        {
        }

        public KontoMapping(ulong quelle, ulong ziel)
        {
            Quelle = quelle;
            Ziel = ziel;
        }

        public ulong Quelle { get; set; }
        public ulong Ziel { get; set; }
    }

    /// <summary>
    /// Kontenumsetzungen aus einer CSV-Datei (je Zeile "Quelle;Ziel") und die Umnummerierung der
    /// Wirtschaftsgüter beim Kontowechsel.
    /// </summary>
    public class KontoMappingList : BindingList<KontoMapping>
    {
        private readonly Dictionary<ulong, ulong> _letzteNummer = new Dictionary<ulong, ulong>();

        public void LoadByCsvFile(string csvFile)
        {
            Clear();
            CsvReader reader = new CsvReader();
            reader.ReadCsv(csvFile, ';', '"');
            foreach (CsvLineInfo line in reader.LineInfoList)
            {
                if (line.Count >= 2 && ulong.TryParse(line[0].FieldValue?.Trim(), out ulong quelle) && ulong.TryParse(line[1].FieldValue?.Trim(), out ulong ziel))
                    Add(new KontoMapping(quelle, ziel));
            }
        }

        /// <summary>
        /// Zielkonto zum Konto; ohne (oder mit leerem) Eintrag bleibt das Konto.
        /// </summary>
        public ulong ConvertKonto(ulong konto)
        {
            KontoMapping mapping = this.FirstOrDefault(iter => iter.Quelle == konto);
            return mapping != null && mapping.Ziel != 0 ? mapping.Ziel : konto;
        }

        /// <summary>
        /// Neue Wirtschaftsgut-Nummer: ChangeKontoPart tauscht ein führendes altes Konto in der Nummer
        /// gegen das neue, Renumber zählt je neuem Konto ab 1 hoch, NummernumsetzungWennMoeglichSonstNeuNummern tauscht
        /// wie ChangeKontoPart und zählt hoch, wo das nicht geht; sonst bleibt die Nummer.
        /// </summary>
        public ulong ConvertWgNummer(ulong oldKonto, ulong newKonto, ulong oldNummer, ImportOptions.WgNummerVergabeEnum wgNummernVergabe)
        {
            switch (wgNummernVergabe)
            {
                case ImportOptions.WgNummerVergabeEnum.ChangeKontoPart:
                    string nummer = oldNummer.ToString(), konto = oldKonto.ToString();
                    return nummer.StartsWith(konto) && ulong.TryParse(newKonto + nummer.Substring(konto.Length), out ulong result) ? result : oldNummer;
                case ImportOptions.WgNummerVergabeEnum.NummernumsetzungWennMoeglichSonstNeuNummern:
                    ulong umgesetzt = ConvertWgNummer(oldKonto, newKonto, oldNummer, ImportOptions.WgNummerVergabeEnum.ChangeKontoPart);
                    return umgesetzt != oldNummer || oldKonto == newKonto ? umgesetzt : ConvertWgNummer(oldKonto, newKonto, oldNummer, ImportOptions.WgNummerVergabeEnum.Renumber);
                case ImportOptions.WgNummerVergabeEnum.Renumber:
                    _letzteNummer.TryGetValue(newKonto, out ulong letzte);
                    return _letzteNummer[newKonto] = letzte + 1;
                default:
                    return oldNummer;
            }
        }

        public KontoMappingList CreateCopy()
        {
            KontoMappingList copy = new KontoMappingList();
            foreach (KontoMapping mapping in this)
                copy.Add(new KontoMapping(mapping.Quelle, mapping.Ziel));
            return copy;
        }

        public bool HasChanged(KontoMappingList other)
        {
            return other == null || other.Count != Count || this.Where((mapping, i) => mapping.Quelle != other[i].Quelle || mapping.Ziel != other[i].Ziel).Any();
        }
    }
}
