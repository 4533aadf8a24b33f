// Stand-in for the ELSTER side of the accounting engine (weldevia.dll): the VaSt rights container (records
// "VastRecht"), the ELSTER certificates (records "Zertifikat") and the VaSt transmissions of IVast. The tax
// authority is played by the records "ElsterAntrag" (what was requested, cancelled and activated there) and
// "ElsterBeleg" (the e-receipts it holds): every answer is worked out from the request and these records.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using WeldeVia.Definitions;

namespace weldevia
{
    public class GlobalDataFactory : IGlobalDataFactory
    {
        private readonly Datenbestand _bestand;

        public GlobalDataFactory(Datenbestand bestand)
        {
            _bestand = bestand;
        }

        public bool IsAbstract => false;
        public IVastRechtContainer GetVastRechtContainer() => new VastRechtContainer(_bestand);
        public IVdbVvwRechtContainer GetVdbVvwRechtContainer() => new VdbVvwRechtContainer(_bestand);
        public IVast GetVast() => new Vast(_bestand);

        /// <summary>Die Zertifikate, mit "guid" auf eines eingeschränkt.</summary>
        public IList<CertInfo> GetCertInfos(IDictionary<string, string> param = null)
        {
            string guid = null;
            param?.TryGetValue("guid", out guid);
            return _bestand.Saetze.Where(s => s.Art == "Zertifikat" && (guid == null || s["Guid"] == guid)).Select(s => new CertInfo
            {
                Id = s["Guid"],
                Owner = s["Owner"],
                PathToKeystore = s["PathToKeystore"],
                Scope = (CertScope)s.Get("Scope", 0),
                BBSSchutz = s.Get("BBSSchutz", 0),
                DeviceType = s.Get("DeviceType", (int)DeviceType.DEVICE_HARDDISC),
            }).ToList();
        }

        public void Dispose() { }

        IWirtschaftsauskunftContainer IGlobalDataFactory.GetWirtschaftsauskunftContainer() => throw new NotSupportedException();
        IWirtschaftsauftragContainer IGlobalDataFactory.GetWirtschaftsauftragContainer() => throw new NotSupportedException();
        IWirtschaftsauskunftZugangsdaten IGlobalDataFactory.GetWirtschaftsauskunftZugangsdaten() => throw new NotSupportedException();
        IAuftragContainer IGlobalDataFactory.GetAuftragContainer() => throw new NotSupportedException();
        IElster IGlobalDataFactory.GetElster() => throw new NotSupportedException();
        IChangeLogEntryManager IGlobalDataFactory.GetChangeLogManager() => throw new NotSupportedException();
    }

    public class VastRechtContainer : IVastRechtContainer
    {
        private readonly Datenbestand _bestand;

        public VastRechtContainer(Datenbestand bestand)
        {
            _bestand = bestand;
        }

        /// <summary>Ein neues Recht; es wird erst mit Store gespeichert.</summary>
        public IVastRecht AddNewVastRecht() => new VastRecht(_bestand, null);

        public int DeleteVastRecht(IVastRecht vastRecht) => vastRecht.Delete();

        /// <summary>Die Rechte, mit "mandant" auf einen Mandanten, mit "aktentype" auf Mandanten oder Kanzleien eingeschränkt.</summary>
        public IList<IVastRecht> GetVastRechte(IDictionary<string, string> variablen)
        {
            var saetze = _bestand.Saetze.Where(s => s.Art == "VastRecht");
            if (variablen != null && variablen.TryGetValue("mandant", out var mandant) && ulong.TryParse(mandant, out var nr))
                saetze = saetze.Where(s => s.Mandant == nr);
            if (variablen != null && variablen.TryGetValue("aktentype", out var aktentype) && aktentype != "None")
                saetze = saetze.Where(s => s.Get("IsKanzlei", false) == (aktentype == "Kanzlei"));
            return saetze.ToList().Select(s => (IVastRecht)new VastRecht(_bestand, s)).ToList();
        }

        public uint GetCount() => (uint)_bestand.Saetze.Count(s => s.Art == "VastRecht");

        public void Dispose() { }
    }

    /// <summary>Ein VaSt-Recht; die Eigenschaften stehen unter ihren Namen im Satz.</summary>
    public class VastRecht : VastRechtDesign
    {
        private static readonly PropertyInfo[] Felder = typeof(IVastRecht).GetProperties();
        private readonly Datenbestand _bestand;
        private Satz _satz;

        public VastRecht(Datenbestand bestand, Satz satz)
        {
            _bestand = bestand;
            _satz = satz;
            if (satz == null)
                return;
            foreach (var feld in Felder)
            {
                var text = satz[feld.Name];
                if (text != null)
                    feld.SetValue(this, Lesen(text, feld.PropertyType));
            }
            MandantNr = (uint)satz.Mandant;
        }

        internal static object Lesen(string text, Type typ)
        {
            typ = Nullable.GetUnderlyingType(typ) ?? typ;
            if (typ.IsEnum)
                return Enum.Parse(typ, text);
            return TypeDescriptor.GetConverter(typ).ConvertFromInvariantString(text);
        }

        internal static string Schreiben(object wert) => wert is DateTime d ? d.ToString("s", CultureInfo.InvariantCulture)
            : wert is Enum e ? Convert.ToInt32(e).ToString(CultureInfo.InvariantCulture) : Convert.ToString(wert, CultureInfo.InvariantCulture);

        /// <summary>Speichert das Recht (ein neues bekommt seinen Satz) und vermerkt Bearbeiter und Zeit.</summary>
        public override int Store()
        {
            lock (_bestand)
            {
                BearbeitetAm = DateTime.Now;
                BearbeitetVon = Environment.UserName;
                if (_satz == null || !_bestand.Saetze.Contains(_satz))
                    _satz = _bestand.Neu("VastRecht", MandantNr);
                _satz.Mandant = MandantNr;
                foreach (var feld in Felder)
                    _satz[feld.Name] = Schreiben(feld.GetValue(this));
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

        /// <summary>Ordnet das Recht seinem (geänderten) Mandanten oder seiner Kanzlei zu; der Ordnungsbegriff folgt der Nummer.</summary>
        public override int Reorganize()
        {
            Ordnungsbegriff = MandantNr + " " + Name + ", " + Vorname;
            return Store();
        }
    }

    /// <summary>
    /// Die VaSt-Übermittlungen an ELSTER. Antwortzeilen "Code;Text (Ticket)", 0 = OK.
    /// </summary>
    public partial class Vast : IVast
    {
        private readonly Datenbestand _bestand;

        public Vast(Datenbestand bestand)
        {
            _bestand = bestand;
        }

        private IEnumerable<Satz> Antraege => _bestand.Saetze.Where(s => s.Art == "ElsterAntrag");

        public int UebertragungVastBRM(IEnumerable<IVastRecht> antraege, ref IList<string> fehler, int options, CertInfo certificate, string datenart)
        {
            if (certificate == null)
            {
                fehler.Add("-1;Kein Zertifikat angegeben, die Daten wurden nicht übermittelt.");
                return 1;
            }
            int fehlerAnzahl = 0;
            foreach (var recht in antraege)
            {
                string ticket = "et" + Guid.NewGuid().ToString("N").Substring(0, 20);
                string meldung;
                var elster = Antraege.FirstOrDefault(s => !string.IsNullOrEmpty(recht.AntragsId) && s["AntragsID"] == recht.AntragsId);
                switch (datenart)
                {
                    case "SpezRechtAntrag":
                        meldung = Beantragen(recht, certificate, elster, ticket);
                        break;
                    case "SpezRechtStorno":
                        meldung = Stornieren(recht, elster);
                        break;
                    case "SpezRechtFreischaltung":
                        meldung = Freischalten(recht, elster);
                        break;
                    default:
                        meldung = "610001001;Die Datenart " + datenart + " wird nicht unterstützt.";
                        break;
                }
                recht.Fehler = meldung.StartsWith("0;") ? string.Empty : meldung;
                if (meldung.StartsWith("0;"))
                    recht.Transferticket = ticket;
                else
                    fehlerAnzahl++;
                recht.Store();
                fehler.Add(meldung + " (" + ticket + "_" + recht.MandantNr + "_" + recht.SteuerId + ")");
            }
            _bestand.Speichern();
            return fehlerAnzahl == 0 ? 0 : 1;
        }

        private string Beantragen(IVastRecht recht, CertInfo certificate, Satz elster, string ticket)
        {
            if (string.IsNullOrEmpty(recht.SteuerId) || !Regex.IsMatch(recht.SteuerId, @"^\d{11}$"))
                return "610301010;Die Identifikationsnummer des Dateninhabers fehlt oder ist ungültig.";
            if (recht.Geburtstag <= DateTime.MinValue)
                return "610301011;Das Geburtsdatum des Dateninhabers fehlt.";
            var offen = Antraege.FirstOrDefault(s => s["DateninhaberIdNr"] == recht.SteuerId && s["CertGuid"] == certificate.Id
                && (s["AntragsStatus"] == "offen" || s["AntragsStatus"] == "genehmigt"));
            if (offen != null)
                return "610301020;Für den Dateninhaber besteht bereits ein Antrag mit dem Status " + offen["AntragsStatus"] + ".";
            var satz = _bestand.Neu("ElsterAntrag", 0);
            satz["AntragsID"] = Guid.NewGuid().ToString("N");
            satz["AntragsStatus"] = "offen";
            satz["AntragsDatum"] = DateTime.Today.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
            satz["DateninhaberIdNr"] = recht.SteuerId;
            satz["DateninhaberOrdnungsbegriff"] = recht.Ordnungsbegriff;
            satz["CertGuid"] = certificate.Id;
            satz["Transferticket"] = ticket;
            recht.AntragsId = satz["AntragsID"];
            recht.Antragsdatum = DateTime.Today;
            recht.CertGuid = certificate.Id;
            recht.Status = AntragsStatus.Offen;
            return "0;OK";
        }

        private static string Stornieren(IVastRecht recht, Satz elster)
        {
            if (elster == null || (elster["AntragsStatus"] != "offen" && elster["AntragsStatus"] != "genehmigt"))
                return "610301030;Zu diesem Antrag gibt es keine offene oder genehmigte Berechtigung.";
            elster["AntragsStatus"] = "storniert";
            recht.Status = AntragsStatus.Storniert;
            return "0;OK";
        }

        private static string Freischalten(IVastRecht recht, Satz elster)
        {
            if (elster == null || elster["AntragsStatus"] != "offen")
                return "610301040;Zu diesem Antrag gibt es keine offene Berechtigung.";
            if (string.IsNullOrWhiteSpace(recht.Freischaltcode))
                return "610301041;Der Freischaltcode fehlt.";
            elster["AntragsStatus"] = "genehmigt";
            elster["Freischaltcode"] = recht.Freischaltcode;
            recht.Status = AntragsStatus.Genehmigt;
            return "0;OK";
        }

        /// <summary>Die Liste der mit dem Zertifikat gestellten Anträge und ihr Status bei ELSTER.</summary>
        public int AbrufRechteListe(ref string returnXML, ref IList<string> fehler, int nOptions, CertInfo certInfo)
        {
            if (certInfo == null)
            {
                fehler.Add("-1;Kein Zertifikat angegeben, die Rechteliste wurde nicht abgerufen.");
                return 1;
            }
            XNamespace xsi = "http://www.w3.org/2001/XMLSchema-instance";
            var liste = Antraege.Where(s => s["CertGuid"] == certInfo.Id).ToList();
            returnXML = new XElement("Rechteliste",
                liste.Select(s => new XElement("Antrag", new XAttribute(XNamespace.Xmlns + "xsi", xsi), new XAttribute(xsi + "type", "BeraterAntragCType"),
                    new XElement("AntragsID", s["AntragsID"]),
                    new XElement("AntragsStatus", s["AntragsStatus"]),
                    new XElement("AntragsDatum", s["AntragsDatum"]),
                    new XElement("DateninhaberIdNr", s["DateninhaberIdNr"]),
                    new XElement("DateninhaberOrdnungsbegriff", s["DateninhaberOrdnungsbegriff"])))).ToString();
            fehler.Add("0;OK (0)");
            return 0;
        }

        /// <summary>
        /// Holt die Belege der Dateninhaber mit genehmigter Berechtigung (bei ELSTER oder, ohne Zertifikat, über die
        /// Vollmachtsdatenbank) für den Veranlagungszeitraum ab und legt sie je Mandant und Jahr als ZIP im POZ-Ordner ab.
        /// </summary>
        public int AbholungPOZ(IList<AbholungAttribute> abholungAttribute, ref string returnXML, ref IList<string> fehler, CertInfo certificate)
        {
            if (certificate == null)
            {
                fehler.Add("-1;Kein Zertifikat angegeben, es wurden keine Belege abgeholt.");
                return 1;
            }
            var ergebnis = new XElement("Abholung");
            foreach (var abholung in abholungAttribute)
            {
                string ticket = "(POZ_" + abholung.MandantNr + "_" + abholung.Idnr + "_" + abholung.PeriodOfAssessment + ")";
                var recht = _bestand.Alle("VastRecht", abholung.MandantNr).FirstOrDefault(s => s["SteuerId"] == abholung.Idnr);
                bool berechtigt = Antraege.Any(s => s["DateninhaberIdNr"] == abholung.Idnr && s["AntragsStatus"] == "genehmigt")
                    || (recht != null && string.IsNullOrEmpty(recht["CertGuid"]) && recht.Get("Status", AntragsStatus.Nicht_Beantragt) == AntragsStatus.Genehmigt);
                if (!berechtigt)
                {
                    fehler.Add("610301050;Für den Dateninhaber besteht keine genehmigte Berechtigung " + ticket);
                    continue;
                }
                var belege = _bestand.Saetze.Where(s => s.Art == "ElsterBeleg" && s["Idnr"] == abholung.Idnr && s["Jahr"] == abholung.PeriodOfAssessment).ToList();
                if (belege.Count > 0)
                {
                    var zip = PozDatei(abholung.MandantNr, abholung.PeriodOfAssessment);
                    Directory.CreateDirectory(Path.GetDirectoryName(zip));
                    using (var archiv = ZipFile.Open(zip, ZipArchiveMode.Update))
                    {
                        foreach (var beleg in belege)
                        {
                            var name = beleg["Belegart"] + "_" + abholung.Idnr + "_" + beleg.Id + ".xml";
                            archiv.GetEntry(name)?.Delete();
                            using (var writer = new StreamWriter(archiv.CreateEntry(name).Open()))
                                writer.Write(BelegXml(beleg).ToString());
                        }
                    }
                }
                ergebnis.Add(new XElement("Dateninhaber", new XAttribute("IdNr", abholung.Idnr), new XAttribute("Mandant", abholung.MandantNr), belege.Select(BelegXml)));
                if (recht != null)
                    recht["LetzterBelegabruf"] = VastRecht.Schreiben(DateTime.Now);
                fehler.Add("0;OK " + belege.Count + " Beleg(e) abgeholt " + ticket);
            }
            _bestand.Speichern();
            returnXML = ergebnis.ToString();
            return 0;
        }

        private static XElement BelegXml(Satz beleg) => new XElement("Beleg", beleg.Werte.OrderBy(w => w.Key, StringComparer.Ordinal).Select(w => new XElement(w.Key, w.Value)));

        private string PozDatei(uint mandantNr, string jahr) => Path.Combine(Path.GetDirectoryName(_bestand.Pfad), "POZ", mandantNr + "_" + jahr + ".zip");

        /// <summary>Zeigt die abgeholten Belege der genehmigten Rechte (je Mandant und Jahr entpackt im Dateimanager); gibt ihre Anzahl.</summary>
        public int Beleganzeige(IEnumerable<IVastRecht> antraege, int veranlagungsJahr, Dictionary<string, string> variablen = null)
        {
            int anzahl = 0;
            foreach (var mandantNr in antraege.Where(r => r.Status == AntragsStatus.Genehmigt).Select(r => r.MandantNr).Distinct())
            {
                var zip = PozDatei(mandantNr, veranlagungsJahr.ToString(CultureInfo.InvariantCulture));
                if (!File.Exists(zip))
                    continue;
                var ordner = Path.ChangeExtension(zip, null);
                if (Directory.Exists(ordner))
                    Directory.Delete(ordner, true);
                ZipFile.ExtractToDirectory(zip, ordner);
                anzahl += Directory.GetFiles(ordner).Length;
                try
                {
                    Process.Start(ordner);
                }
                catch (System.ComponentModel.Win32Exception)
                {
                    Trace.TraceInformation("Kein Dateimanager für {0}", ordner);
                }
            }
            return anzahl;
        }

        public void Dispose() { }
    }
}
