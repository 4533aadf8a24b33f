// Stand-in for the ML document service: reads an uploaded receipt. A text receipt holds one field a
// line ("Rechnungsnummer: RE-1", "Brutto: 119,00", ...); the first line "Rechnung" marks an invoice.
// Other file kinds (PDF, images) are stored but carry no readable fields.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace Coraixx
{
    public sealed class Beleg
    {
        private readonly Dictionary<string, string> _felder = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public bool IstRechnung { get; private set; }
        public List<string> Warnungen { get; } = new List<string>();

        public string this[string feld] => _felder.TryGetValue(feld, out var wert) ? wert : null;

        public static Beleg Lesen(byte[] inhalt)
        {
            var beleg = new Beleg();
            string text = Encoding.UTF8.GetString(inhalt);
            if (text.IndexOf('\0') >= 0)
            {
                beleg.Warnungen.Add("Beleg ist keine Textdatei; keine Felder gelesen");
                return beleg;
            }
            var zeilen = text.Split('\n').Select(z => z.Trim()).Where(z => z.Length > 0).ToList();
            beleg.IstRechnung = zeilen.FirstOrDefault()?.Equals("Rechnung", StringComparison.OrdinalIgnoreCase) == true;
            foreach (var zeile in zeilen.Skip(1))
            {
                int doppelpunkt = zeile.IndexOf(':');
                if (doppelpunkt > 0)
                    beleg._felder[zeile.Substring(0, doppelpunkt).Trim()] = zeile.Substring(doppelpunkt + 1).Trim();
                else
                    beleg.Warnungen.Add("Zeile ohne Feldnamen: " + zeile);
            }
            return beleg;
        }

        /// <summary>Date as yyyy-MM-dd (the receipt may give dd.MM.yyyy), or null.</summary>
        public string Datum(string feld)
        {
            string wert = this[feld];
            if (wert == null)
                return null;
            return DateTime.TryParseExact(wert, new[] { "yyyy-MM-dd", "dd.MM.yyyy" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out var datum)
                ? datum.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) : null;
        }

        /// <summary>Amount (German "1.234,56" or "1234.56"), or null.</summary>
        public decimal? Betrag(string feld)
        {
            string wert = this[feld]?.Replace("EUR", "").Replace("€", "").Trim();
            if (string.IsNullOrEmpty(wert))
                return null;
            var kultur = wert.Contains(",") ? CultureInfo.GetCultureInfo("de-DE") : CultureInfo.InvariantCulture;
            return decimal.TryParse(wert, NumberStyles.Number, kultur, out var betrag) ? betrag : (decimal?)null;
        }

        public IEnumerable<string> Ibans => (this["IBAN"] ?? "").Split(new[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
    }
}
