// Stand-in for the authorisation-manager side of the accounting engine (weldevia.dll): the powers of attorney of the
// VDB (records "VdbVvwRecht", their tax numbers as child records "VdbVvwSteuernummer") and the tax-account (Steuerkonto)
// transmissions of IVast. The tax authority is played by the records "StKtoAntrag" (requests per tax number and their
// status there) and "StKtoPosten" (the account entries it holds): every answer is worked out from the request and these.
using System;
using System.Collections.Generic;
using System.Diagnostics;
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

        /// <summary>Eine neue Vollmacht; sie wird erst mit Store gespeichert.</summary>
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

    /// <summary>Eine Vollmacht (die Eigenschaften der Oberflächen-Vollmacht); sie stehen unter ihren Namen im Satz, die Steuernummern in Untersätzen.</summary>
    public class VdbVvwRecht : Common.UI.Global.Elster.VdbVvw.VdbVvwRechtDesign, IVdbVvwRecht
    {
        private static readonly PropertyInfo[] Felder = typeof(IVdbVvwRecht).GetProperties().Where(p => p.Name != nameof(SteuernummerFinanzamtListe)).ToArray();
        private static readonly PropertyInfo[] NummerFelder = typeof(SteuernummerFinanzamtDaten).GetProperties();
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
            foreach (var nummer in bestand.Kinder("VdbVvwSteuernummer", satz))
            {
                var daten = new SteuernummerFinanzamtDaten();
                foreach (var feld in NummerFelder)
                    if (nummer[feld.Name] != null)
                        feld.SetValue(daten, VastRecht.Lesen(nummer[feld.Name], feld.PropertyType));
                SteuernummerFinanzamtListe.Add(daten);
            }
        }

        /// <summary>Speichert die Vollmacht mit ihren Steuernummern (eine neue bekommt ihren Satz) und vermerkt den Bearbeiter.</summary>
        public new int Store()
        {
            lock (_bestand)
            {
                BearbeitetVon = Environment.UserName;
                if (_satz == null || !_bestand.Saetze.Contains(_satz))
                    _satz = _bestand.Neu("VdbVvwRecht", MandantNr);
                _satz.Mandant = MandantNr;
                foreach (var feld in Felder)
                    _satz[feld.Name] = VastRecht.Schreiben(feld.GetValue(this));
                foreach (var alt in _bestand.Kinder("VdbVvwSteuernummer", _satz))
                    _bestand.Loeschen(alt);
                foreach (var daten in SteuernummerFinanzamtListe ?? new List<SteuernummerFinanzamtDaten>())
                {
                    var nummer = _bestand.Neu("VdbVvwSteuernummer", MandantNr, _satz.Id);
                    foreach (var feld in NummerFelder)
                        nummer[feld.Name] = VastRecht.Schreiben(feld.GetValue(daten));
                }
                _bestand.Speichern();
            }
            return 0;
        }

        public new int Delete()
        {
            lock (_bestand)
            {
                if (_satz != null && _bestand.Saetze.Contains(_satz))
                    _bestand.Loeschen(_satz);
                _satz = null;
                _bestand.Speichern();
            }
            return 0;
        }

        /// <summary>Der Ordnungsbegriff folgt wieder Nummer und Namen.</summary>
        public new int Reorganize()
        {
            Ordnungsbegriff = MandantNr + " " + (string.IsNullOrEmpty(AuthorisationCompanyName) ? Name + ", " + Vorname : AuthorisationCompanyName);
            return Store();
        }

    }

    /// <summary>Die Steuerkonto-Übermittlungen an ELSTER. Antwortzeilen "Code;Text (Mandant_Steuernummer)", 0 = OK.</summary>
    public partial class Vast
    {
        private static string Ziffern(string steuernummer) => new string((steuernummer ?? "").Where(char.IsDigit).ToArray());

        private static IEnumerable<SteuernummerFinanzamtDaten> Nummern(IVdbVvwRecht recht) =>
            (recht.SteuernummerFinanzamtListe ?? new List<SteuernummerFinanzamtDaten>()).Where(n => Ziffern(n.Steuernummer).Length > 0);

        private IEnumerable<Satz> StKtoAntraege(IVdbVvwRecht recht, SteuernummerFinanzamtDaten nummer) =>
            _bestand.Saetze.Where(s => s.Art == "StKtoAntrag" && s.Mandant == recht.MandantNr && Ziffern(s["Steuernummer"]) == Ziffern(nummer.Steuernummer));

        public int UebertragungStKtoBRM(IEnumerable<IVdbVvwRecht> antraege, ref IList<string> fehler, CertInfo certificate, string datenart)
        {
            if (certificate == null)
            {
                fehler.Add("-1;Kein Zertifikat angegeben, die Daten wurden nicht übermittelt.");
                return 1;
            }
            int fehlerAnzahl = 0;
            foreach (var recht in antraege)
            {
                if (!Nummern(recht).Any())
                {
                    fehler.Add("610401010;Zur Vollmacht ist keine Steuernummer hinterlegt. (" + recht.MandantNr + ")");
                    fehlerAnzahl++;
                    continue;
                }
                foreach (var nummer in Nummern(recht))
                {
                    var aktiv = StKtoAntraege(recht, nummer).FirstOrDefault(s => s["Status"] != "storniert" && s["Status"] != "rejected");
                    string meldung;
                    if (datenart == "StKtoAntrag")
                    {
                        if (aktiv != null)
                            meldung = "610401020;Für die Steuernummer besteht bereits ein Antrag mit dem Status " + aktiv["Status"] + ".";
                        else
                        {
                            var satz = _bestand.Neu("StKtoAntrag", recht.MandantNr);
                            satz["Steuernummer"] = nummer.Steuernummer;
                            satz["FinanzamtsNr"] = nummer.FinanzamtsNr.ToString();
                            satz["CertGuid"] = certificate.Id;
                            satz["Status"] = "open";
                            satz["Antragsdatum"] = DateTime.Today.ToString("yyyy-MM-dd");
                            recht.Antragsdatum = DateTime.Today;
                            recht.CertGuid = certificate.Id;
                            recht.AuthorisationOverviewPrefilled_tax_return_status = TaxReturnStatus.open;
                            meldung = "0;OK";
                        }
                    }
                    else if (datenart == "StKtoStorno")
                    {
                        if (aktiv == null)
                            meldung = "610401030;Zu der Steuernummer gibt es keinen offenen oder genehmigten Antrag.";
                        else
                        {
                            aktiv["Status"] = "storniert";
                            recht.AuthorisationOverviewPrefilled_tax_return_status = TaxReturnStatus.UNSET;
                            meldung = "0;OK";
                        }
                    }
                    else
                        meldung = "610001001;Die Datenart " + datenart + " wird nicht unterstützt.";
                    if (!meldung.StartsWith("0;"))
                        fehlerAnzahl++;
                    nummer.TaxNumberStatusMessage = meldung.Substring(meldung.IndexOf(';') + 1);
                    fehler.Add(meldung + " (" + recht.MandantNr + "_" + nummer.Steuernummer + ")");
                }
                recht.Store();
            }
            _bestand.Speichern();
            return fehlerAnzahl == 0 ? 0 : 1;
        }

        /// <summary>Der Status der Steuerkontoabfragen bei ELSTER; ein genehmigter Antrag einer Steuernummer genügt.</summary>
        public int AbrufStKtoRechteListe(IEnumerable<IVdbVvwRecht> antraege, ref IList<string> fehler, CertInfo certificate)
        {
            if (certificate == null)
            {
                fehler.Add("-1;Kein Zertifikat angegeben, der Status wurde nicht abgerufen.");
                return 1;
            }
            foreach (var recht in antraege)
            {
                var stati = new List<TaxReturnStatus>();
                foreach (var nummer in Nummern(recht))
                {
                    var antrag = StKtoAntraege(recht, nummer).LastOrDefault(s => s["Status"] != "storniert");
                    if (antrag == null)
                        continue;
                    var status = (TaxReturnStatus)Enum.Parse(typeof(TaxReturnStatus), antrag["Status"]);
                    stati.Add(status);
                    nummer.TaxNumberStatusMessage = antrag["Meldung"] ?? antrag["Status"];
                }
                if (stati.Count == 0)
                    continue;
                recht.AuthorisationOverviewPrefilled_tax_return_status = stati.Contains(TaxReturnStatus.approved) ? TaxReturnStatus.approved : stati.First();
                recht.Store();
                fehler.Add("0;OK Status " + recht.AuthorisationOverviewPrefilled_tax_return_status + " (" + recht.MandantNr + ")");
            }
            return 0;
        }

        /// <summary>Holt die Buchungen der Steuerkonten mit genehmigter Abfrage ab und legt sie je Steuernummer als XML im Ordner StKto ab.</summary>
        public int AbholungStKto(IEnumerable<IVdbVvwRecht> antraege, ref IList<string> fehler, CertInfo certificate)
        {
            if (certificate == null)
            {
                fehler.Add("-1;Kein Zertifikat angegeben, es wurden keine Steuerkonten abgeholt.");
                return 1;
            }
            foreach (var recht in antraege)
                foreach (var nummer in Nummern(recht))
                {
                    if (!StKtoAntraege(recht, nummer).Any(s => s["Status"] == "approved"))
                    {
                        fehler.Add("610401050;Für die Steuernummer besteht keine genehmigte Steuerkontoabfrage. (" + recht.MandantNr + "_" + nummer.Steuernummer + ")");
                        continue;
                    }
                    var posten = _bestand.Saetze.Where(s => s.Art == "StKtoPosten" && Ziffern(s["Steuernummer"]) == Ziffern(nummer.Steuernummer)).ToList();
                    var datei = StKtoDatei(recht.MandantNr, nummer.Steuernummer);
                    Directory.CreateDirectory(Path.GetDirectoryName(datei));
                    new XElement("Steuerkonto", new XAttribute("Steuernummer", nummer.Steuernummer), new XAttribute("Finanzamt", nummer.FinanzamtsNr),
                        posten.Select(p => new XElement("Buchung", p.Werte.OrderBy(w => w.Key, StringComparer.Ordinal).Select(w => new XElement(w.Key, w.Value))))).Save(datei);
                    recht.LetzterBelegabruf = DateTime.Now;
                    recht.Store();
                    fehler.Add("0;OK " + posten.Count + " Buchung(en) abgeholt (" + recht.MandantNr + "_" + nummer.Steuernummer + ")");
                }
            return 0;
        }

        private string StKtoDatei(uint mandantNr, string steuernummer) => Path.Combine(Path.GetDirectoryName(_bestand.Pfad), "StKto", mandantNr + "_" + Ziffern(steuernummer) + ".xml");

        /// <summary>Zeigt die abgeholten Steuerkonten der Vollmachten (ihr Ordner im Dateimanager); gibt ihre Anzahl.</summary>
        public int BeleganzeigeStKto(IEnumerable<IVdbVvwRecht> antraege, Dictionary<string, string> variablen)
        {
            var dateien = antraege.SelectMany(r => Nummern(r).Select(n => StKtoDatei(r.MandantNr, n.Steuernummer))).Where(File.Exists).ToList();
            if (dateien.Count > 0)
                try
                {
                    Process.Start(Path.GetDirectoryName(dateien[0]));
                }
                catch (System.ComponentModel.Win32Exception)
                {
                    Trace.TraceInformation("Kein Dateimanager für {0}", Path.GetDirectoryName(dateien[0]));
                }
            return dateien.Count;
        }
    }
}
