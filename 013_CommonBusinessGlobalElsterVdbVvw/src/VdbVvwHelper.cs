using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows.Forms;
using Common.UI.Global.Elster;
using Dorrinex.Framework.Base;
using WeldeVia.Definitions;
using static WeldeVia.Definitions.Enums;

namespace Common.Business.Global.Elster.VdbVvw
{
    /// <summary>
    /// Hilfsklasse des Vollmachtsverwalters: Steuerkontoabfrage (StKto-BRM) über ELSTER (IVast der BO-Library),
    /// Zertifikate, CSV-Export der Vollmachten, Mandantensuche und die Umsetzung von Steuernummer, Rechtsform
    /// und Bundesland in die Form der VDB.
    /// </summary>
    public class VdbVvwHelper : IVdbVvwHelper
    {
        private static readonly object _lockObject = new object();

        public CertInfo Certificate { get; set; }

        private static T MitLibrary<T>(Func<IBOLibrary, T> aktion)
        {
            lock (_lockObject)
            {
                using (var boLibrary = ResourceConnection.ConnectToLibrary(ResourceConnection.DetectConnectionType()))
                {
                    boLibrary.Lock();
                    try
                    {
                        return aktion(boLibrary);
                    }
                    finally
                    {
                        boLibrary.UnLock();
                    }
                }
            }
        }

        public void SelectCert(string certGuid)
        {
            Certificate = MitLibrary(l => l.GetGlobalDataFactory().GetCertInfos(new Dictionary<string, string> { { "guid", certGuid } }).FirstOrDefault());
        }

        public IList<CertInfo> SelectCert(string userName, CertScope scope)
        {
            return MitLibrary(l => l.GetGlobalDataFactory().GetCertInfos()
                .Where(c => (c.Scope & scope) == scope && (c.BBSSchutz == 0 || c.Owner == userName || ApplicationFactory.Application.IsUserAdmin)).ToList());
        }

        /// <summary>Ohne gewähltes Zertifikat: das eine für die Steuerkontoabfrage, bei mehreren das im Dialog gewählte.</summary>
        private bool ZertifikatWaehlen()
        {
            if (Certificate != null)
                return true;
            var zertifikate = SelectCert(ApplicationFactory.Application.UserName, CertScope.STEUERKONTENABFRAGE);
            if (zertifikate.Count == 1)
                Certificate = zertifikate[0];
            else if (zertifikate.Count > 1)
            {
                using (var dialog = new ZertifikatsAuswahlDialog(zertifikate))
                {
                    if (dialog.ShowDialog() == DialogResult.OK)
                        Certificate = dialog.Certificate;
                }
            }
            else
                MessageBox.Show("Es wurden keine Zertifikate für die Steuerkontoabfrage gefunden!", "Keine Zertifikate vorhanden", MessageBoxButtons.OK, MessageBoxIcon.Error);
            return Certificate != null;
        }

        /// <summary>Führt eine StKto-Übermittlung aus und zeigt ihre Antwortzeilen, wenn nicht alle "0;OK" sind.</summary>
        private int StKto(string titel, Func<IVast, IList<string>, int> aufruf)
        {
            if (!ZertifikatWaehlen())
                return -97;
            IList<string> fehler = new List<string>();
            int ergebnis = MitLibrary(l =>
            {
                using (var vast = l.GetGlobalDataFactory().GetVast())
                    return aufruf(vast, fehler);
            });
            if (fehler.Count > 0 && fehler.Any(s => !s.StartsWith("0;OK")))
            {
                using (var dialog = new FehlerDialog(titel, fehler))
                    dialog.ShowDialog();
            }
            else if (fehler.Count > 0)
                MessageBox.Show(string.Join(Environment.NewLine, fehler), titel);
            return ergebnis;
        }

        public int UebertragungVdbVvwBRM(IEnumerable<IVdbVvwRecht> antraege) =>
            StKto("Steuerkonto beantragen", (vast, fehler) => vast.UebertragungStKto(antraege, ref fehler, Certificate, "StKtoAntrag"));

        public int StornierungStKtoBRM(IEnumerable<IVdbVvwRecht> antraege) =>
            StKto("Steuerkonto stornieren", (vast, fehler) => vast.UebertragungStKto(antraege, ref fehler, Certificate, "StKtoStorno"));

        public int AbholungPOZ(IEnumerable<IVdbVvwRecht> antraege) =>
            StKto("Steuerkontoabruf", (vast, fehler) => vast.AbholungStKto(antraege, ref fehler, Certificate));

        public int AbrufRechteListe(IEnumerable<IVdbVvwRecht> antraege) =>
            StKto("Status Steuerkontoabfrage", (vast, fehler) => vast.AbrufStKtoStatus(antraege, ref fehler, Certificate));

        public int Beleganzeige(IEnumerable<IVdbVvwRecht> antraege, Dictionary<string, string> variablen) =>
            MitLibrary(l =>
            {
                using (var vast = l.GetGlobalDataFactory().GetVast())
                    return vast.BeleganzeigeStKto(antraege, variablen);
            });

        /// <summary>
        /// Schreibt die Vollmachten mit Steuer-IdNr, Namen, Geburtsdatum und Steuernummer als Tabulator-Datei in
        /// Codepage 1252; die Liste enthält danach nur die exportierten, die Rückgabe nennt die übrigen mit den fehlenden Feldern.
        /// </summary>
        public string ExportVdb(ref IList<IVdbVvwRecht> listVdbVvwRecht, string fileName)
        {
            var sb = new StringBuilder();
            var exportiert = new List<IVdbVvwRecht>();
            var fehlend = new StringBuilder();
            sb.Append(string.Join("\t", "Typ", "Aenderungstyp", "SteuerID", "Finanzamtsnummer1", "Steuernummer1", "TechnischerIdentifikator",
                "OrdnungsbegriffZentralerMandant", "NachnameVollmachtgeber", "VornameVollmachtgeber", "TitelVollmachtgeber", "GeburtsdatumVollmachtgeber",
                "NameUnternehmen", "RechtsformUnternehmen", "UStIDUnternehmen", "Version:2.0", "Prüfzeichen:ÄÖÜäöüß", Environment.NewLine));
            foreach (var recht in listVdbVvwRecht)
            {
                var steuernummer = recht.SteuernummerFinanzamtListe?.FirstOrDefault(s => !string.IsNullOrEmpty(s.Steuernummer));
                bool firma = recht.AuthorisationPersonType == MandantenType.TypFirma;
                var fehlt = new List<string>();
                if (!firma && string.IsNullOrEmpty(recht.SteuerId)) fehlt.Add("Steueridentifikationsnummer");
                if (steuernummer == null) fehlt.Add("Finanzamtsnummer Steuernummer");
                if (firma ? string.IsNullOrEmpty(recht.AuthorisationCompanyName) : string.IsNullOrEmpty(recht.Name)) fehlt.Add(firma ? "Name des Unternehmens" : "Nachname");
                if (!firma && string.IsNullOrEmpty(recht.Vorname)) fehlt.Add("Vorname");
                if (!firma && recht.Geburtstag <= DateTime.MinValue) fehlt.Add("Geburtsdatum");
                if (fehlt.Count > 0)
                {
                    fehlend.AppendLine(string.Format("Eintrag für Mandant {0} {1} {2} wurde nicht exportiert, weil folgende Pflichtfelder fehlen: {3}",
                        recht.MandantNr, recht.Name, recht.Vorname, string.Join(", ", fehlt)));
                    continue;
                }
                char mode = recht.Aenderungstyp == 2 ? 'A' : recht.Aenderungstyp == 3 ? 'L' : 'N';
                sb.Append(string.Join("\t", firma ? "2" : "1", mode, firma ? "" : recht.SteuerId, steuernummer.FinanzamtsNr, steuernummer.Steuernummer,
                    recht.AntragsId, recht.MandantNr, firma ? "" : recht.Name, firma ? "" : recht.Vorname, firma ? "" : recht.Titel,
                    firma ? "" : recht.Geburtstag.ToShortDateString(), firma ? recht.AuthorisationCompanyName : "",
                    firma ? MappingAddToVDBRechtsform(recht.AuthorisationRechtsform).ToString() : "", firma ? recht.AuthorisationUStId : "") + Environment.NewLine);
                exportiert.Add(recht);
            }
            File.WriteAllText(fileName, sb.ToString(), Encoding.GetEncoding(1252));
            listVdbVvwRecht = exportiert;
            return fehlend.ToString();
        }

        /// <summary>
        /// Steuernummer im bundeseinheitlichen 13-stelligen Format: vierstellige Finanzamtsnummer, 0 und die letzten acht
        /// Ziffern (Bezirk, Unterscheidungsnummer, Prüfziffer); schon 13-stellige bleiben, zu kurze werden unverändert zurückgegeben.
        /// </summary>
        public string FormatierungSteuernummer(int faNr, string stNr, uint mandantNr)
        {
            var ziffern = new string((stNr ?? "").Where(char.IsDigit).ToArray());
            if (ziffern.Length == 13)
                return ziffern;
            if (ziffern.Length < 8 || faNr <= 0)
                return stNr;
            return faNr.ToString("D4") + "0" + ziffern.Substring(ziffern.Length - 8);
        }

        /// <summary>Schlüssel der Rechtsform in der VDB (die Nummer der Rechtsform).</summary>
        public static int MappingAddToVDBRechtsform(Rechtsform rechtsform) => (int)rechtsform;

        /// <summary>Das Bundesland eines Finanzamts nach den ersten Ziffern seiner Nummer (Länderkennung der Finanzverwaltung).</summary>
        public static string MappingAddToVDBBundesland(int faNr)
        {
            var nr = faNr.ToString("D4");
            switch (nr.Substring(0, 2))
            {
                case "10": return "SL";
                case "11": return "BE";
                case "21": return "SH";
                case "22": return "HH";
                case "23": return "NI";
                case "24": return "HB";
                case "26": return "HE";
                case "27": return "RP";
                case "28": return "BW";
                case "30": return "BB";
                case "31": return "ST";
                case "32": return "SN";
                case "40": return "MV";
                case "41": return "TH";
            }
            return nr[0] == '5' ? "NW" : nr[0] == '9' ? "BY" : "";
        }

        public IMandant GetMandantByNr(uint mandantNr, string steuerId, bool isKanzlei) =>
            MitLibrary(l => l.GetMandanten(isKanzlei).Cast<IMandant>().FirstOrDefault(m => m.MandantNr == mandantNr && LookupSteuerId(m, steuerId)));

        public IMandant GetMandantBySteuerId(string steuerId, bool isKanzlei) =>
            MitLibrary(l => l.GetMandanten(isKanzlei).Cast<IMandant>().FirstOrDefault(m => LookupSteuerId(m, steuerId)));

        /// <summary>Trägt der Steuerpflichtige oder der Ehegatte des Mandanten die Steuer-IdNr?</summary>
        public bool LookupSteuerId(IMandant mandant, string steuerId)
        {
            var daten = mandant.GetMandantenInterface();
            foreach (var art in new[] { KontaktType.Stpfl, KontaktType.Ehepartner })
            {
                using (var kontakt = daten.GetKontaktInterface(art))
                {
                    if (kontakt != null && kontakt.IsPerson && kontakt.PersonDaten.SteuerIdentnummer == steuerId)
                        return true;
                }
            }
            return false;
        }

        public int Reorganisieren(IVdbVvwRecht vdbVvwRecht) => vdbVvwRecht.Reorganize();

        public string GetDataPath() => MitLibrary(l => l.DataPath);

        public string CreateOfficeManagerEintrag(string fullPathName, string mandantNr, string veranlagungsjahr, string betreff) =>
            MitLibrary(l =>
            {
                using (var postkorb = l.GetPostkorb())
                {
                    return postkorb.CreateEntry(new Postkorbeintrag
                    {
                        Art = Postkorbeintrag.Richtung.Eingang,
                        Betreff = betreff,
                        ClientId = mandantNr,
                        Dateien = new List<Postkorbeintrag.Datei> { new Postkorbeintrag.Datei { FullPath = fullPathName, Titel = "Steuerkonto" } },
                        Ersteller = ApplicationFactory.Application.UserName,
                        Erstellung = DateTime.Now,
                        Sachgebiet = ProjektSachgebiet.Steuerverwaltung,
                        Typ = "VDB Steuerkonto",
                        UserData = veranlagungsjahr
                    });
                }
            });

        /// <summary>Die Steuerpflichtigen und Ehegatten aller Mandanten, für die noch keine Vollmacht besteht.</summary>
        public IList<PersonDataViewModel> GenerateNegativListe()
        {
            IList<IVdbVvwRecht> rechte;
            using (var provider = new RechteDataProvider())
                rechte = provider.LoadVdbVvwRechte(new Dictionary<string, string>());
            return MitLibrary(l =>
            {
                var liste = new List<PersonDataViewModel>();
                foreach (IMandant mandant in l.GetMandanten(false))
                {
                    var daten = mandant.GetMandantenInterface();
                    foreach (var art in new[] { KontaktType.Stpfl, KontaktType.Ehepartner })
                    {
                        using (var kontakt = daten.GetKontaktInterface(art))
                        {
                            if (kontakt == null || !kontakt.IsPerson || rechte.Any(r => r.SteuerId == kontakt.PersonDaten.SteuerIdentnummer))
                                continue;
                            var person = kontakt.PersonDaten;
                            short hinweis = (short)(string.IsNullOrEmpty(person.SteuerIdentnummer) ? 1 : person.Geburtstag == null ? 2 : 0);
                            liste.Add(new PersonDataViewModel(mandant.MandantNr, person.Name + ", " + person.Vorname, mandant.GetKurzbezeichnung(), person.SteuerIdentnummer, person.Geburtstag, hinweis));
                        }
                    }
                }
                return liste;
            });
        }

        public void Dispose()
        {
        }
    }
}
