// Stand-in for the power-of-attorney side of the accounting engine (weldevia.dll): the VdbVvw rights container
// (records "VdbVvwRecht" with their tax numbers as records "VdbStNr" below them) and the tax-account queries
// (StKto) of IVast. The tax authority's side is the records "ElsterStKto" (what was requested and its status)
// and "ElsterKontoBuchung" (the tax account entries it holds); every answer is worked out from them and the request.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using WeldeVia.Definitions;

namespace weldevia
{
    public class VdbVvwRechtContainer : IVdbVvwRechtContainer
    {
        private readonly Datenbestand _bestand;

        public VdbVvwRechtContainer(Datenbestand bestand)
        {
            _bestand = bestand;
        }

        public IVdbVvwRecht AddNewVdbVvwRecht() => new VdbVvwRecht(_bestand, null);

        /// <summary>Die Vollmachten, mit "mandant" auf einen Mandanten, mit "aktentype" auf Mandanten oder Kanzleien eingeschränkt.</summary>
        public IList<IVdbVvwRecht> GetVdbVvwRechte(IDictionary<string, string> variablen)
        {
            var saetze = _bestand.Saetze.Where(s => s.Art == "VdbVvwRecht");
            if (variablen != null && variablen.TryGetValue("mandant", out var mandant) && ulong.TryParse(mandant, out var nr))
                saetze = saetze.Where(s => s.Mandant == nr);
            if (variablen != null && variablen.TryGetValue("aktentype", out var aktentype) && aktentype != "None")
                saetze = saetze.Where(s => s.Get("IsKanzlei", false) == (aktentype == "Kanzlei"));
            return saetze.ToList().Select(s => (IVdbVvwRecht)new VdbVvwRecht(_bestand, s)).ToList();
        }

        public void Dispose() { }
    }

    /// <summary>Eine Vollmacht; die Eigenschaften stehen unter ihren Namen im Satz, die Steuernummern in Sätzen darunter.</summary>
    public class VdbVvwRecht : Common.UI.Global.Elster.VdbVvw.VdbVvwRechtDesign
    {
        private static readonly PropertyInfo[] Felder = typeof(IVastRecht).GetProperties().Concat(typeof(IVdbVvwRecht).GetProperties()).Where(p => p.Name != nameof(SteuernummerFinanzamtListe)).ToArray();
        private readonly Datenbestand _bestand;
        private Satz _satz;

        public VdbVvwRecht(Datenbestand bestand, Satz satz)
        {
            _bestand = bestand;
            _satz = satz;
            SteuernummerFinanzamtListe = new List<SteuernummerFinanzamtDaten>();
            if (satz == null)
                return;
            foreach (var feld in Felder)
            {
                var text = satz[feld.Name];
                if (text != null)
                    feld.SetValue(this, VastRecht.Lesen(text, feld.PropertyType));
            }
            MandantNr = (uint)satz.Mandant;
            SteuernummerFinanzamtListe = bestand.Kinder("VdbStNr", satz).Select(s => new SteuernummerFinanzamtDaten
            {
                Steuerart = s.Get("Steuerart", Enums.Steuerart.Alle),
                FinanzamtsNr = s.Get("FinanzamtsNr", 0),
                FinanzamtsName = s["FinanzamtsName"],
                Steuernummer = s["Steuernummer"],
                Quelle = s.Get("Quelle", Quelle.Leer),
                TaxNumberStatusMessage = s["TaxNumberStatusMessage"],
            }).ToList();
        }

        internal Satz Satz => _satz;

        /// <summary>Speichert die Vollmacht mit ihren Steuernummern und vermerkt Bearbeiter und Zeit.</summary>
        public override int Store()
        {
            lock (_bestand)
            {
                BearbeitetAm = DateTime.Now;
                BearbeitetVon = Environment.UserName;
                if (_satz == null || !_bestand.Saetze.Contains(_satz))
                    _satz = _bestand.Neu("VdbVvwRecht", MandantNr);
                _satz.Mandant = MandantNr;
                foreach (var feld in Felder)
                    _satz[feld.Name] = VastRecht.Schreiben(feld.GetValue(this));
                foreach (var alt in _bestand.Kinder("VdbStNr", _satz))
                    _bestand.Loeschen(alt);
                foreach (var nr in SteuernummerFinanzamtListe ?? new List<SteuernummerFinanzamtDaten>())
                {
                    var kind = _bestand.Neu("VdbStNr", MandantNr, _satz.Id);
                    kind.Set("Steuerart", nr.Steuerart);
                    kind.Set("FinanzamtsNr", nr.FinanzamtsNr);
                    kind["FinanzamtsName"] = nr.FinanzamtsName;
                    kind["Steuernummer"] = nr.Steuernummer;
                    kind.Set("Quelle", nr.Quelle);
                    kind["TaxNumberStatusMessage"] = nr.TaxNumberStatusMessage;
                }
                _bestand.Speichern();
            }
            return 0;
        }

        public override int Delete()
        {
            lock (_bestand)
            {
                if (_satz != null)
                    _bestand.Loeschen(_satz);
                _satz = null;
                _bestand.Speichern();
            }
            return 0;
        }

        /// <summary>Ordnet die Vollmacht ihrem (geänderten) Mandanten zu; der Ordnungsbegriff folgt der Nummer.</summary>
        public override int Reorganize()
        {
            Ordnungsbegriff = MandantNr + " " + Name + ", " + Vorname;
            return Store();
        }
    }

    public partial class Vast
    {
        private IEnumerable<Satz> StKtoAntraege => _bestand.Saetze.Where(s => s.Art == "ElsterStKto");

        /// <summary>
        /// Beantragt ("StKtoAntrag") oder storniert ("StKtoStorno") die Steuerkontoabfrage der Vollmachten für ihre Steuernummern.
        /// </summary>
        public int UebertragungStKto(IEnumerable<IVdbVvwRecht> antraege, ref IList<string> fehler, CertInfo certificate, string datenart)
        {
            if (certificate == null)
            {
                fehler.Add("-1;Kein Zertifikat angegeben, die Daten wurden nicht übermittelt.");
                return 1;
            }
            int fehlerAnzahl = 0;
            foreach (var recht in antraege)
            {
                string ticket = " (StKto_" + recht.MandantNr + "_" + recht.SteuerId + ")";
                var satz = StKtoAntraege.FirstOrDefault(s => s["VollmachtsId"] == recht.AuthorisationId.ToString(CultureInfo.InvariantCulture) && s["Status"] != "storniert");
                string meldung;
                if (datenart == "StKtoAntrag")
                {
                    if (recht.AuthorisationId == 0)
                        meldung = "610401010;Für die Vollmacht liegt keine Vollmacht der VDB vor.";
                    else if (recht.SteuernummerFinanzamtListe == null || recht.SteuernummerFinanzamtListe.Count == 0)
                        meldung = "610401011;Für die Vollmacht ist keine Steuernummer angegeben.";
                    else if (satz != null)
                        meldung = "610401020;Für die Vollmacht besteht bereits eine Steuerkontoabfrage mit dem Status " + satz["Status"] + ".";
                    else
                    {
                        satz = _bestand.Neu("ElsterStKto", 0);
                        satz["VollmachtsId"] = recht.AuthorisationId.ToString(CultureInfo.InvariantCulture);
                        satz["Steuernummern"] = string.Join(",", recht.SteuernummerFinanzamtListe.Select(s => s.Steuernummer));
                        satz["Status"] = "open";
                        satz["Datum"] = DateTime.Today.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
                        recht.AuthorisationOverviewPrefilled_tax_return_status = TaxReturnStatus.open;
                        recht.Antragsdatum = DateTime.Today;
                        recht.CertGuid = certificate.Id;
                        meldung = "0;OK";
                    }
                }
                else if (datenart == "StKtoStorno")
                {
                    if (satz == null)
                        meldung = "610401030;Für die Vollmacht besteht keine Steuerkontoabfrage.";
                    else
                    {
                        satz["Status"] = "storniert";
                        recht.AuthorisationOverviewPrefilled_tax_return_status = TaxReturnStatus.none;
                        meldung = "0;OK";
                    }
                }
                else
                    meldung = "610001001;Die Datenart " + datenart + " wird nicht unterstützt.";
                if (!meldung.StartsWith("0;"))
                    fehlerAnzahl++;
                recht.Fehler = meldung.StartsWith("0;") ? "" : meldung;
                recht.Store();
                fehler.Add(meldung + ticket);
            }
            _bestand.Speichern();
            return fehlerAnzahl == 0 ? 0 : 1;
        }

        /// <summary>
        /// Status der Steuerkontoabfragen bei der Finanzverwaltung: eine offene wird genehmigt, wenn die VDB die Vollmacht
        /// an die Finanzverwaltung übermittelt hat, sonst abgelehnt.
        /// </summary>
        public int AbrufStKtoStatus(IEnumerable<IVdbVvwRecht> antraege, ref IList<string> fehler, CertInfo certificate)
        {
            foreach (var recht in antraege)
            {
                var satz = StKtoAntraege.FirstOrDefault(s => s["VollmachtsId"] == recht.AuthorisationId.ToString(CultureInfo.InvariantCulture) && s["Status"] != "storniert");
                if (satz == null)
                {
                    fehler.Add("610401030;Für die Vollmacht besteht keine Steuerkontoabfrage. (StKto_" + recht.MandantNr + "_" + recht.SteuerId + ")");
                    continue;
                }
                if (satz["Status"] == "open")
                    satz["Status"] = recht.TransferStatus == AuthorisationTransferStatus.TransferOn ? "approved" : "rejected";
                recht.AuthorisationOverviewPrefilled_tax_return_status = (TaxReturnStatus)Enum.Parse(typeof(TaxReturnStatus), satz["Status"]);
                recht.Store();
                fehler.Add("0;OK " + satz["Status"] + " (StKto_" + recht.MandantNr + "_" + recht.SteuerId + ")");
            }
            _bestand.Speichern();
            return 0;
        }

        /// <summary>Holt die Buchungen der Steuerkonten genehmigter Abfragen ab (POZ/StKto_&lt;Mandant&gt;.xml).</summary>
        public int AbholungStKto(IEnumerable<IVdbVvwRecht> antraege, ref IList<string> fehler, CertInfo certificate)
        {
            foreach (var recht in antraege)
            {
                string ticket = " (StKto_" + recht.MandantNr + "_" + recht.SteuerId + ")";
                if (recht.AuthorisationOverviewPrefilled_tax_return_status != TaxReturnStatus.approved)
                {
                    fehler.Add("610401050;Für die Vollmacht besteht keine genehmigte Steuerkontoabfrage." + ticket);
                    continue;
                }
                var nummern = (recht.SteuernummerFinanzamtListe ?? new List<SteuernummerFinanzamtDaten>()).Select(s => s.Steuernummer).ToList();
                var buchungen = _bestand.Saetze.Where(s => s.Art == "ElsterKontoBuchung" && nummern.Contains(s["Steuernummer"])).ToList();
                var datei = StKtoDatei(recht.MandantNr);
                Directory.CreateDirectory(Path.GetDirectoryName(datei));
                new XElement("Steuerkonto", new XAttribute("Mandant", recht.MandantNr), new XAttribute("Abruf", DateTime.Now.ToString("s", CultureInfo.InvariantCulture)),
                    buchungen.Select(b => new XElement("Buchung", b.Werte.OrderBy(w => w.Key, StringComparer.Ordinal).Select(w => new XAttribute(w.Key, w.Value))))).Save(datei);
                recht.LetzterBelegabruf = DateTime.Now;
                recht.Store();
                fehler.Add("0;OK " + buchungen.Count + " Buchung(en) abgeholt" + ticket);
            }
            return 0;
        }

        private string StKtoDatei(uint mandantNr) => Path.Combine(Path.GetDirectoryName(_bestand.Pfad), "POZ", "StKto_" + mandantNr + ".xml");

        /// <summary>Zeigt die abgeholten Steuerkonten der Vollmachten; gibt ihre Anzahl.</summary>
        public int BeleganzeigeStKto(IEnumerable<IVdbVvwRecht> antraege, Dictionary<string, string> variablen)
        {
            int anzahl = 0;
            foreach (var datei in antraege.Select(r => StKtoDatei(r.MandantNr)).Distinct().Where(File.Exists))
            {
                anzahl++;
                try
                {
                    Process.Start(datei);
                }
                catch (System.ComponentModel.Win32Exception)
                {
                    Trace.TraceInformation("Kein Programm zur Anzeige von {0}", datei);
                }
            }
            return anzahl;
        }
    }
}
