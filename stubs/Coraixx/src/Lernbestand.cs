// Stand-in for the ML document service: the bookings learned from the training CSV files of the
// queue service (a "B" line per booking, a "KZ" line per posting line) and the details of a receipt
// computed from them. The accounting prediction is the account pattern booked most often for the
// receipt's creditor (found by VAT id, else IBAN, else name), scaled to the receipt's gross total;
// its confidence is the share of that creditor's bookings with this pattern.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Coraixx
{
    public sealed class Lernbestand
    {
        private sealed class Zeile
        {
            public string Konto, Gegenkonto;
            public decimal Betrag;
        }

        private sealed class Kreditor
        {
            public string Name, UStId;
            public HashSet<string> Ibans = new HashSet<string>();
        }

        private sealed class Buchung
        {
            public string Guid;
            public Kreditor Kreditor;
            public List<Zeile> Zeilen = new List<Zeile>();
            public string Muster => string.Join("|", Zeilen.Select(z => z.Konto + ">" + z.Gegenkonto));
        }

        private const string KreditorTaxonomie = "Kreditor";
        private readonly List<Buchung> _buchungen = new List<Buchung>();

        public int Anzahl { get { lock (_buchungen) return _buchungen.Count; } }

        /// <summary>Learns the bookings of a training CSV; a booking learned again replaces the earlier one.</summary>
        public List<string> Lernen(string csv)
        {
            var warnungen = new List<string>();
            var neu = new List<Buchung>();
            foreach (var zeile in csv.Split('\n').Select(z => z.TrimEnd('\r')))
            {
                string[] f = zeile.Split(';').Select(w => w.Trim('"')).ToArray();
                if (f[0] == "B" && f.Length >= 5)
                    neu.Add(new Buchung { Guid = f[4] });
                else if (f[0] == "KZ" && f.Length >= 28 && neu.Count > 0)
                {
                    var buchung = neu.Last();
                    buchung.Zeilen.Add(new Zeile { Konto = f[3], Gegenkonto = f[14], Betrag = decimal.Parse(f[26], CultureInfo.InvariantCulture) });
                    int seite = f[3] == KreditorTaxonomie ? 1 : f[14] == KreditorTaxonomie ? 12 : 0;
                    if (seite > 0 && buchung.Kreditor == null)
                    {
                        buchung.Kreditor = new Kreditor { Name = f[seite + 1], UStId = f[seite + 6] };
                        foreach (var iban in f.Skip(seite + 8).Take(3).Where(i => i.Length > 0))
                            buchung.Kreditor.Ibans.Add(iban);
                    }
                }
                else if (zeile.Length > 0 && !zeile.StartsWith("Kennz_"))
                    warnungen.Add("Zeile nicht gelesen: " + zeile);
            }
            lock (_buchungen)
            {
                _buchungen.RemoveAll(alt => neu.Any(b => b.Guid == alt.Guid));
                _buchungen.AddRange(neu.Where(b => b.Zeilen.Count > 0));
            }
            return warnungen;
        }

        private List<Buchung> BuchungenDesKreditors(Beleg beleg)
        {
            lock (_buchungen)
            {
                var mitKreditor = _buchungen.Where(b => b.Kreditor != null).ToList();
                var treffer = mitKreditor.Where(b => !string.IsNullOrEmpty(beleg["USt-IdNr"]) && b.Kreditor.UStId == beleg["USt-IdNr"]).ToList();
                if (treffer.Count == 0)
                    treffer = mitKreditor.Where(b => beleg.Ibans.Any(b.Kreditor.Ibans.Contains)).ToList();
                if (treffer.Count == 0)
                    treffer = mitKreditor.Where(b => string.Equals(b.Kreditor.Name, beleg["Kreditor"], StringComparison.OrdinalIgnoreCase)).ToList();
                return treffer;
            }
        }

        private static object[] Wert(string value, string confidence = "1.0") =>
            value == null ? new object[0] : new object[] { new { value, confidence, comment = "" } };

        private static string Zahl(decimal? betrag) => betrag?.ToString("0.00", CultureInfo.InvariantCulture);

        public object Details(Beleg beleg)
        {
            var accounting = new List<object>();
            var buchungen = BuchungenDesKreditors(beleg);
            decimal? brutto = beleg.Betrag("Brutto");
            if (buchungen.Count > 0 && brutto.HasValue)
            {
                var muster = buchungen.GroupBy(b => b.Muster).OrderByDescending(g => g.Count()).First();
                string confidence = ((double)muster.Count() / buchungen.Count).ToString("0.00", CultureInfo.InvariantCulture);
                var vorbild = muster.Last();
                decimal gelerntBrutto = vorbild.Zeilen.Where(z => z.Konto == KreditorTaxonomie || z.Gegenkonto == KreditorTaxonomie).Sum(z => Math.Abs(z.Betrag));
                decimal faktor = gelerntBrutto == 0 ? 0 : brutto.Value / gelerntBrutto;
                int position = 0;
                foreach (var zeile in vorbild.Zeilen)
                {
                    accounting.Add(new
                    {
                        position = Wert((++position).ToString(CultureInfo.InvariantCulture), confidence),
                        amount = Wert(Zahl(decimal.Round(zeile.Betrag * faktor, 2)), confidence),
                        account = Wert(zeile.Konto, confidence),
                        contra_account = Wert(zeile.Gegenkonto, confidence)
                    });
                }
            }
            return new
            {
                document = new
                {
                    doc_type = Wert(beleg.IstRechnung ? "Rechnung" : "Sonstiges"),
                    doc_details = new
                    {
                        extraction = new
                        {
                            invoice_details = new
                            {
                                invoice_number = Wert(beleg["Rechnungsnummer"]),
                                invoice_date = Wert(beleg.Datum("Rechnungsdatum")),
                                due = new { due_date = Wert(beleg.Datum("Fällig")), due_days = new object[0] },
                                currency = Wert(beleg["Währung"] ?? "EUR"),
                                gross_total = Wert(Zahl(brutto)),
                                net_total = Wert(Zahl(beleg.Betrag("Netto"))),
                                tax_total = Wert(Zahl(beleg.Betrag("Steuer"))),
                                tax_details = new object[0]
                            },
                            creditor = new
                            {
                                creditor_name = Wert(beleg["Kreditor"]),
                                creditor_street = Wert(beleg["Straße"]),
                                creditor_postcode = Wert(beleg["PLZ"]),
                                creditor_city = Wert(beleg["Ort"]),
                                creditor_country = Wert(beleg["Land"]),
                                creditor_vat_id = Wert(beleg["USt-IdNr"]),
                                creditor_bank_account = beleg.Ibans.Select(iban => new { creditor_iban = Wert(iban), creditor_bic = Wert(beleg["BIC"]) }).ToArray()
                            },
                            debtor = new
                            {
                                debtor_name = Wert(beleg["Empfänger"]),
                                debtor_street = Wert(beleg["Empfänger-Straße"]),
                                debtor_postcode = Wert(beleg["Empfänger-PLZ"]),
                                debtor_city = Wert(beleg["Empfänger-Ort"]),
                                debtor_country = Wert(beleg["Empfänger-Land"]),
                                debtor_vat_id = Wert(beleg["Empfänger-USt-IdNr"]),
                                debtor_bank_account = new object[0]
                            },
                            line_items = new object[0]
                        },
                        prediction = new { accounting }
                    }
                }
            };
        }
    }
}
