/*
 * Serialises all engine calls through one static lock and keeps a locked engine context across
 * calls. Mit connects, locks or relocks that context, runs the call and unlocks, and MitVast adds
 * a disposable IVast on top. The tax-account transmissions first settle on a certificate, run
 * through MitVast and show the engine's error lines in a dialog. The rest is pure mapping:
 * tax-number layout, legal-form and federal-state codes for the VDB, the tab-separated export, and
 * client lookup by number or tax ID.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Dorrinex.Framework.Base;
using WeldeVia.Definitions;
using static WeldeVia.Definitions.Enums;

namespace Common.Business.Global.Elster.VdbVvw
{
    /// <summary>
    /// Engine side of the authorisation manager: tax-number formatting, the VDB CSV export, client
    /// lookup and the tax-account (StKto) transmissions through the engine's IVast.
    /// </summary>
    public class VdbVvwHelper : IVdbVvwHelper
    {
        /// <summary>
        /// Static, so engine calls from every instance run one at a time, while each instance keeps
        /// its own context.
        /// </summary>
        private static readonly object _lockObject = new object();
        /// <summary>
        /// Detected once, when the instance is created.
        /// </summary>
        private readonly ResourceConnection.ConnectionType _connectionType = ResourceConnection.DetectConnectionType();
        /// <summary>
        /// Locked on the first Mit and relocked by later ones, so it stays held between calls until
        /// Dispose.
        /// </summary>
        private IContext _context;

        public CertInfo Certificate { get; set; }

        public void Dispose()
        {
            // Relocks the stored context only to dispose it. Nothing happens when no call ever
            // locked one.
            if (_context != null)
                using (IBOLibrary boLibrary = ResourceConnection.ConnectToLibrary(_connectionType))
                    boLibrary.ReLock(_context).Dispose();
            _context = null;
        }

        /// <summary>Runs the call on the locked engine; default(T) when no context could be locked.</summary>
        private T Mit<T>(Func<IBOLibrary, T> aufruf)
        {
            lock (_lockObject)
            {
                using (IBOLibrary boLib = ResourceConnection.ConnectToLibrary(_connectionType))
                {
                    // The first call locks a new context, and later calls relock the stored one.
                    _context = _context == null ? boLib.Lock() : boLib.ReLock(_context);
                    if (_context == null)
                        return default(T);
                    try
                    {
                        return aufruf(boLib);
                    }
                    finally
                    {
                        // Unlocks even when the call throws, but keeps _context for the next
                        // ReLock.
                        boLib.UnLock();
                    }
                }
            }
        }

        private int MitVast(Func<IVast, int> aufruf) => Mit(boLib =>
        {
            // A fresh IVast per call, disposed before the lock is released.
            using (IVast vast = boLib.GetGlobalDataFactory().GetVast())
                return aufruf(vast);
        });

        public void SelectCert(string certGuid)
        {
            // The first certificate with that guid, or null when none matches or no context could
            // be locked.
            Certificate = Mit(boLib => boLib.GetGlobalDataFactory().GetCertInfos(new Dictionary<string, string> { { "guid", certGuid } }).FirstOrDefault());
        }

        public IList<CertInfo> SelectCert(string userName, CertScope scope)
        {
            // A certificate needs every bit of scope. It must also be unprotected (BBSSchutz 0),
            // owned by the user, or the user must be an admin. No context gives an empty list.
            return Mit(boLib => boLib.GetGlobalDataFactory().GetCertInfos()
                .Where(c => (c.Scope & scope) == scope && (c.BBSSchutz == 0 || c.Owner == userName || ApplicationFactory.Application.IsUserAdmin)).ToList()) ?? new List<CertInfo>();
        }

        /// <summary>Tax-account request for the tax numbers of the authorisations (answer lines shown as errors).</summary>
        public int UebertragungVdbVvwBRM(IEnumerable<IVdbVvwRecht> antraege) => Uebertragung(antraege, "StKtoAntrag");

        public int StornierungStKtoBRM(IEnumerable<IVdbVvwRecht> antraege) => Uebertragung(antraege, "StKtoStorno");

        private int Uebertragung(IEnumerable<IVdbVvwRecht> antraege, string datenart)
        {
            // -97 means no certificate, and the engine is not called.
            if (!ZertifikatGewaehlt())
                return -97;
            IList<string> fehler = new List<string>();
            // fehler goes by ref, so the engine may fill or replace it before Melden shows it.
            int ret = MitVast(vast => vast.UebertragungStKtoBRM(antraege, ref fehler, Certificate, datenart));
            Melden(datenart == "StKtoAntrag" ? "Steuerkontoabfrage beantragen" : "Steuerkontoabfrage stornieren", fehler);
            return ret;
        }

        public int AbholungPOZ(IEnumerable<IVdbVvwRecht> antraege)
        {
            if (!ZertifikatGewaehlt())
                return -97;
            IList<string> fehler = new List<string>();
            int ret = MitVast(vast => vast.AbholungStKto(antraege, ref fehler, Certificate));
            Melden("Steuerkontoabruf", fehler);
            return ret;
        }

        public int AbrufRechteListe(IEnumerable<IVdbVvwRecht> antraege)
        {
            if (!ZertifikatGewaehlt())
                return -97;
            IList<string> fehler = new List<string>();
            int ret = MitVast(vast => vast.AbrufStKtoRechteListe(antraege, ref fehler, Certificate));
            Melden("Status der Steuerkontoabfrage", fehler);
            return ret;
        }

        /// <summary>
        /// Unlike the transmissions, this call needs no certificate and shows no error dialog.
        /// </summary>
        public int Beleganzeige(IEnumerable<IVdbVvwRecht> antraege, Dictionary<string, string> variablen) => MitVast(vast => vast.BeleganzeigeStKto(antraege, variablen));

        /// <summary>The ELSTER certificate for the transmissions: the only one of the user, else the one chosen.</summary>
        private bool ZertifikatGewaehlt()
        {
            // Once chosen, the certificate is reused by every later transmission of this instance
            // without asking again.
            if (Certificate != null)
                return true;
            var zertifikate = SelectCert(ApplicationFactory.Application.UserName, CertScope.Elstbank);
            // With no certificates the user is told and the result is false, a single one is taken
            // silently, and with several a cancelled dialog leaves Certificate null.
            if (zertifikate.Count == 0)
                MessageBox.Show("Es wurden keine Zertifikate gefunden! Bitte legen sie in der Elster-Verwaltung ein entsprechendes Zertifikat an!", "Keine Zertifikate vorhanden", MessageBoxButtons.OK, MessageBoxIcon.Error);
            else if (zertifikate.Count == 1)
                Certificate = zertifikate[0];
            else
                using (var dialog = new Common.UI.Global.Elster.ZertifikatsAuswahlDialog(zertifikate))
                    if (dialog.ShowDialog() == DialogResult.OK)
                        Certificate = dialog.Certificate;
            return Certificate != null;
        }

        private static void Melden(string caption, IList<string> zeilen)
        {
            // The dialog appears only when there is at least one line.
            if (zeilen.Count > 0)
                using (var dialog = new Common.UI.Global.Elster.FehlerDialog(caption, zeilen))
                    dialog.ShowDialog();
        }

        /// <summary>
        /// The tax number in the form of the federal state (10 digits FF/BBB/UUUUP, 11 digits FFF/BBB/UUUUP, in
        /// Nordrhein-Westfalen FFF/BBBB/UUUP), "NEU" when the client has none yet.
        /// </summary>
        public string FormatierungSteuernummer(int faNr, string stNr, uint mandantNr)
        {
            // Keeps digits only. "21/815/08150" becomes "2181508150", which has 10 digits and
            // comes back as "21/815/08150". A null or digit-free input gives "NEU", and any length
            // other than 10 or 11 returns stNr unchanged.
            string z = new string((stNr ?? "").Where(char.IsDigit).ToArray());
            if (z.Length == 0)
                return "NEU";
            if (z.Length == 10)
                return z.Substring(0, 2) + "/" + z.Substring(2, 3) + "/" + z.Substring(5);
            if (z.Length != 11)
                return stNr;
            // For 11 digits the middle group is 4 digits long in NW and 3 elsewhere. With faNr
            // 5117 ("51" is NW), "12345678901" gives "123/4567/8901". With faNr 9181 it gives
            // "123/456/78901".
            int bezirk = MappingAddToVDBBundesland(faNr) == "DE-NW" ? 4 : 3;
            return z.Substring(0, 3) + "/" + z.Substring(3, bezirk) + "/" + z.Substring(3 + bezirk);
        }

        /// <summary>The legal form as the VDB names it.</summary>
        public static string MappingAddToVDBRechtsform(Rechtsform rechtsform)
        {
            switch (rechtsform)
            {
                case Rechtsform.GmbH: return "gmbh";
                case Rechtsform.AG: return "ag";
                case Rechtsform.KG: return "kg";
                case Rechtsform.OHG: return "ohg";
                case Rechtsform.GbR: return "gbr";
                case Rechtsform.GmbHCoKG: return "gmbh_co_kg";
                case Rechtsform.Unternehmergesellschaft: return "ug";
                case Rechtsform.Vereine: return "ev";
                case Rechtsform.Genossenschaften: return "eg";
                case Rechtsform.Einzelunternehmen:
                // Both sole-trader forms map to "ek", and any unlisted form becomes "other".
                case Rechtsform.Einzelunternehmen_eK: return "ek";
                default: return "other";
            }
        }

        /// <summary>The federal state (ISO 3166-2 code) of a tax office, from the first two digits of its number.</summary>
        public static string MappingAddToVDBBundesland(int faNr)
        {
            // Pads to four digits before taking two: 912 gives "0912", prefix "09", and so "".
            // Longer numbers also use their first two digits, and an unknown prefix gives "".
            switch (faNr.ToString("0000").Substring(0, 2))
            {
                case "10": return "DE-SL";
                case "11": return "DE-BE";
                case "21": return "DE-SH";
                case "22": return "DE-HH";
                case "23": return "DE-NI";
                case "24": return "DE-HB";
                case "26": return "DE-HE";
                case "27": return "DE-RP";
                case "28": return "DE-BW";
                case "30": return "DE-BB";
                case "31": return "DE-ST";
                case "32": return "DE-SN";
                case "40": return "DE-MV";
                case "41": return "DE-TH";
                case "51": case "52": case "53": case "54": case "55": case "56": return "DE-NW";
                case "91": case "92": return "DE-BY";
                default: return "";
            }
        }

        /// <summary>
        /// Writes the authorisations with at least one tax number as a tab-separated file (code page 1252), one line
        /// a tax number; returns the lines that could not be exported.
        /// </summary>
        public string ExportVdb(ref IList<IVdbVvwRecht> listVdbVvwRecht, string fileName)
        {
            var sb = new StringBuilder();
            var fehler = new StringBuilder();
            foreach (IVdbVvwRecht recht in listVdbVvwRecht)
            {
                // Empty numbers and the placeholder "NEU" are not exported.
                var nummern = (recht.SteuernummerFinanzamtListe ?? new List<SteuernummerFinanzamtDaten>()).Where(s => !string.IsNullOrEmpty(s.Steuernummer) && s.Steuernummer != "NEU").ToList();
                if (nummern.Count == 0)
                {
                    fehler.AppendLine(recht.Ordnungsbegriff + ": keine Steuernummer");
                    continue;
                }
                // An empty company name marks a natural person, whose line carries the birthday
                // and no legal form. A legal person's line is the reverse.
                bool person = string.IsNullOrEmpty(recht.AuthorisationCompanyName);
                foreach (var nr in nummern)
                    sb.AppendLine(string.Join("\t", recht.MandantNr, person ? "natural_person" : "legal_person", recht.Titel, recht.Name, recht.Vorname,
                        person ? recht.Geburtstag.ToString("dd.MM.yyyy") : "", recht.SteuerId, recht.AuthorisationCompanyName,
                        person ? "" : MappingAddToVDBRechtsform(recht.AuthorisationRechtsform), recht.AuthorisationUStId,
                        nr.FinanzamtsNr, MappingAddToVDBBundesland(nr.FinanzamtsNr), nr.Steuernummer, nr.Steuerart));
            }
            // Overwrites the file, even when no line qualified.
            File.WriteAllText(fileName, sb.ToString(), Encoding.GetEncoding(1252));
            return fehler.ToString();
        }

        public IMandant GetMandantByNr(uint mandantNr, string steuerId, bool isKanzlei) => Mit(boLib =>
        {
            // Only the first client with the number counts, and a tax ID that does not match gives
            // null without searching further.
            foreach (IMandant mandant in boLib.GetMandanten(isKanzlei))
                if (mandant.MandantNr == mandantNr)
                    return LookupSteuerId(mandant, steuerId) ? mandant : null;
            return null;
        });

        public IMandant GetMandantBySteuerId(string steuerId, bool isKanzlei) => Mit(boLib =>
        {
            // The first client whose taxpayer or spouse carries the tax ID.
            foreach (IMandant mandant in boLib.GetMandanten(isKanzlei))
                if (LookupSteuerId(mandant, steuerId))
                    return mandant;
            return null;
        });

        /// <summary>Whether the taxpayer or the spouse of the client carries the tax ID.</summary>
        public bool LookupSteuerId(IMandant mandant, string steuerId)
        {
            IMandantenDaten daten = mandant.GetMandantenInterface();
            // Each contact is disposed after the check. Missing contacts and non-person contacts
            // are skipped, and the tax ID must match exactly.
            foreach (var typ in new[] { KontaktType.Anschrift, KontaktType.Ehepartner })
                using (IKontakt kontakt = daten.GetKontaktInterface(typ))
                    if (kontakt != null && kontakt.IsPerson && kontakt.PersonDaten.SteuerIdentnummer == steuerId)
                        return true;
            return false;
        }

        public int Reorganisieren(IVdbVvwRecht vdbVvwRecht) => vdbVvwRecht.Reorganize();

        /// <summary>
        /// These three members always throw.
        /// </summary>
        public string CreateOfficeManagerEintrag(string fullPathName, string mandantNr, string veranlagungsjahr, string betreff) => throw new NotSupportedException();

        public IList<PersonDataViewModel> GenerateNegativListe() => throw new NotSupportedException();

        public string GetDataPath() => throw new NotSupportedException();
    }
}
