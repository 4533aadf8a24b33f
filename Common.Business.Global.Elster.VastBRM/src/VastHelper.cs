/*
 * Connects the tax advisor's VaSt workflow to a business-object library: sending authorisation
 * requests, fetching receipts and the rights list, choosing certificates, finding clients by
 * number or tax ID, writing a tab-separated VaStRecht.vdb file, and listing people still missing
 * an authorisation. Every library-backed method follows the same sequence under one static lock
 * shared by all instances: connect, then Lock a new context or ReLock the stored one, do the work,
 * and UnLock in a finally block. The context, the selected certificate and the client caches live
 * on the instance between calls. Dispose releases the context at the end.
 */
namespace Common.Business.Global.Elster.VastBRM {
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text;

    using Dorrinex.Configuration;
    using Dorrinex.Framework.Base;
    using WeldeVia.Definitions;
    using static WeldeVia.Definitions.Enums;

    using ResourceConnection = WeldeVia.Definitions.ResourceConnection;

    /// <summary>
    /// Hilfsklasse für die VastBRM-Funktionaliltäten vom Steuerberater aus
    /// </summary>
    public class VastHelper : IDisposable, IVastHelper {
        #region Fields

        // ReSharper disable once InconsistentNaming
        private static object _lockObject = new object();

        /// <summary>
        /// Library context kept between calls. The first library call creates it with Lock, and
        /// every later call hands it back through ReLock. When it is null after that step, the
        /// methods skip their work and return their default value.
        /// </summary>
        private IContext _context;

        /// <summary>
        /// Certificate used by the transfer, pickup and rights-list calls. It is set through
        /// SelectCert(string) or the Certificate property and can be null if no matching
        /// certificate was found.
        /// </summary>
        private CertInfo _certificate;

        /// <summary>
        /// Per-instance cache of client data, keyed by MandantId. LookupSteuerId fills it on first
        /// use and never removes entries, so a client's contacts are read only once for the life of
        /// this helper.
        /// </summary>
        private Dictionary<int, IMandantenDaten> _Mandantendaten = new Dictionary<int, IMandantenDaten>();

        /// <summary>
        /// Caching of IMandanten object for better performance.
        /// </summary>
        private IMandanten _mandantenCache;

        /// <summary>
        /// Caching of IMandanten object for better performance.
        /// </summary>
        private IMandanten _kanzleienCache;

        /// <summary>
        /// Connection type detected once in the constructor and reused for every ConnectToLibrary
        /// call, including the one in Dispose.
        /// </summary>
        private ResourceConnection.ConnectionType _ConnectionType;

        /// <summary>
        /// Switch read once from the local ini file, with default 0. A nonzero value adds children
        /// to the tax-ID lookup in LookupSteuerId and to the list built by GenerateNegativListe.
        /// </summary>
        private int _GetLokalenWert;

        #endregion

        #region enums

        /// <summary>
        /// Status codes for GenerateNegativListe, passed to PersonDataViewModel as Int16 values 0
        /// to 4. The method starts each person at beantragen and lets later checks override it.
        /// </summary>
        private enum VaStNegLHinweis {
            keinText = 0,
            keineStID = 1,
            keinGebDat = 2,
            keineStIDundkeinGebDat = 3,
            beantragen = 4
        }

        #endregion

        #region Properties

        /// <summary>
        /// Z.B. VS2A9B03-2CFE-4C5E-134D-DBAA19B17E4E
        /// </summary>
        public CertInfo Certificate {
            get {
                return this._certificate;
            }

            set {
                this._certificate = value;
            }
        }

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="VastHelper"/> class. 
        /// </summary>
        public VastHelper() {
            // Both settings are fixed for the helper's lifetime, so a changed connection or ini
            // value only takes effect in a new instance.
            this._ConnectionType = ResourceConnection.DetectConnectionType();
            // Reads section "Early Access", key "VastBRMChildren" from todebug.ini and falls back
            // to 0. Any nonzero result turns on the child handling.
            this._GetLokalenWert = IniAccess.GetLokalenWert("Early Access", "VastBRMChildren", 0, "todebug.ini", false);
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~VastHelper() {
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Only acts if a context was ever created. It opens a fresh library connection, ReLocks
        /// the stored context into it and then disposes that context. The client caches and the
        /// client-data dictionary are left as they are.
        /// </summary>
        public void Dispose() {
            if (this._context != null) {
                using (IBOLibrary boLibrary = ResourceConnection.ConnectToLibrary(this._ConnectionType)) {
                    this._context = boLibrary.ReLock(this._context);
                    this._context.Dispose();
                }
            }
        }

        /// <summary>
        /// Löscht die Liste der VastRechtEinträge im DMS-Postkorbes 
        /// Der Mandant wechselt in die Historie
        /// </summary>
        /// <param name="options"> 1 = ElsterTest 0 = produktiv </param>
        /// <param name="antraege">
        /// Ein IList der VastRecht-Einträge (Mussfelder siehe KonstantenVast.cs)
        /// </param>
        /// <param name="fehlerList"> Fehler</param>
        /// <param name="datenart">VaSt für E-Abzugsmerkmale (deprecated)</param>
        /// <returns> CS_OK (= 0, alle Ok),  CS_ERRTRANSFER, CS_ERRIN, CS_ERROUT, CS_ERRCERT, CS_ERRSYS, CS_ERR_OTHER</returns>
        /// <remarks></remarks>
        public int ElsterVastBRM(int options, IEnumerable<IVastRecht> antraege, IList<string> fehlerList, string datenart) {
            // -99 is what the caller gets when no context could be obtained, so no transfer was
            // attempted. -1 means antraege was null, and any other value comes from
            // UebertragungVastBRM.
            int retVal = -99;
            Static.Trace.TraceInformation("Start {0}", MethodBase.GetCurrentMethod());
            // _lockObject is static, so this lock serialises library sessions across all
            // VastHelper instances, not just this one.
            lock (_lockObject) {
                using (IBOLibrary boLib = ResourceConnection.ConnectToLibrary(this._ConnectionType)) {
                    if (this._context == null) {
                        this._context = boLib.Lock();
                    }
                    else {
                        // ReLock returns the context to use from now on, so the field is
                        // overwritten with its result instead of keeping the old reference.
                        this._context = boLib.ReLock(this._context);
                    }

                    if (this._context != null) {
                        try {
                            using (IVast vast = boLib.GetGlobalDataFactory().GetVast()) {
                                if (antraege != null) {
                                    // fehlerList is this method's own parameter passed by ref. If
                                    // the callee swaps in a new list, the caller does not see it;
                                    // only entries added to the passed list reach the caller.
                                    retVal = vast.UebertragungVastBRM(antraege, ref fehlerList, options, this._certificate, datenart);
                                }
                                else {
                                    retVal = -1;
                                }
                            }
                        }
                        finally {
                            // UnLock sits in finally so the library is released even when the
                            // transfer throws. The using block then disposes the connection.
                            boLib.UnLock();
                        }
                    }
                }
            }

            return retVal; 
        }

        /// <summary>
        /// Aktiviert das ausgewählte Zertifikat
        /// </summary>
        public void SelectCert(string certGuid) {
            // Selects a certificate by GUID. A GUID with no match sets Certificate to null and
            // drops any earlier selection. If no context is available, the previous certificate
            // stays in place.
            lock (_lockObject) {
                using (IBOLibrary boLib = ResourceConnection.ConnectToLibrary(this._ConnectionType)) {
                    if (this._context == null) {
                        this._context = boLib.Lock();
                    }
                    else {
                        this._context = boLib.ReLock(this._context);
                    }

                    if (this._context != null) {
                        try {
                            // The query dictionary carries one key, "guid". GetCertInfos returns
                            // the matches and the first one is taken.
                            IDictionary<string, string> querySelectionData = new Dictionary<string, string> { { "guid", certGuid } };
                            this.Certificate = boLib.GetGlobalDataFactory().GetCertInfos(querySelectionData).FirstOrDefault(); 
                        }
                        finally {
                            boLib.UnLock();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Liefert die verfügbaren Elster Zertifikate
        /// </summary>
        /// <param name="userName">Aktueller Windows-Anmeldename</param>
        /// <param name="scope">Projekt oder Programm</param>
        /// <returns></returns>
        public IList<CertInfo> SelectCert(string userName, CertScope scope) {
            // Stays null if no context was obtained. The return statement then turns that into an
            // empty list, so callers never get null.
            List<CertInfo> certificate = null;
            lock (_lockObject) {
                using (IBOLibrary boLib = ResourceConnection.ConnectToLibrary(this._ConnectionType)) {
                    if (this._context == null) {
                        this._context = boLib.Lock();
                    }
                    else {
                        this._context = boLib.ReLock(this._context);
                    }

                    if (this._context != null) {
                        try {
                            // A certificate qualifies when it has every bit of scope set, and when
                            // it is unprotected (BBSSchutz 0), owned by userName, or the current
                            // user is an admin. For example, with two scope bits requested, a
                            // certificate carrying only one of them is excluded. A scope of 0 lets
                            // every certificate pass the scope test.
                            certificate = (from c in boLib.GetGlobalDataFactory().GetCertInfos()
                                where (c.Scope & scope)==scope 
                                && (c.BBSSchutz == 0 || c.Owner == userName || ApplicationFactory.Application.IsUserAdmin)
                                select c).ToList();
                        }
                        finally {
                            boLib.UnLock();
                        }
                    }
                }
            }

            return certificate ?? new List<CertInfo>();
        }

        /// <summary>
        /// Erstellt eine VaStRecht.vdb-Datei mit festen 17 Datenfeldern 
        /// Exportiert nur Datensätze, bei denen die vorletzte Posotion mit der Steuer-Nr. angefüllt ist.
        /// Falls Eintrags-Felder leer sind, werden auch diese nicht exportiert.
        /// </summary>
        /// <param name="listVastRecht"></param>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public string ExportVdb(ref IList<IVastRecht> listVastRecht, string fileName) {
            // Builds the whole file in memory, writes it once at the end, and then shrinks the
            // caller's list to the records that were written.
            var sb = new StringBuilder();
            var listVastRechtExp = new List<IVastRecht>();
            var listFehlerDatensaetze = new StringBuilder();

            // wegen ü here UTF8 to ANSI
            StringBuilder header = new StringBuilder();
            // Seventeen tab-separated header fields, where the last placeholder is the line break.
            // The umlaut check field only comes out right because the file is written with code
            // page 1252 below.
            header.Append(String.Format(
                "{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}\t{8}\t{9}\t{10}\t{11}\t{12}\t{13}\t{14}\t{15}\t{16}",
                "Typ",
                "Aenderungstyp",
                "SteuerID",
                "Finanzamtsnummer1",
                "Steuernummer1",
                "TechnischerIdentifikator",
                "OrdnungsbegriffZentralerMandant",
                "NachnameVollmachtgeber",
                "VornameVollmachtgeber",
                "TitelVollmachtgeber",
                "GeburtsdatumVollmachtgeber",
                "NameUnternehmen",
                "RechtsformUnternehmen",
                "UStIDUnternehmen",
                "Version:2.0",
                "Prüfzeichen:ÄÖÜäöüß",
                Environment.NewLine));
            sb.Append(header);

            foreach (var vastRecht in listVastRecht) {
                string steuerNummer, who, titel;
                string Typ = "1";
                // Resolves the tax office number and also returns the formatted tax number, the
                // contact's title and the role. The role becomes the TechnischerIdentifikator
                // column and is also used in the error text.
                string faNummer = this.FaNummer(vastRecht, out steuerNummer, out titel, out who);

                // A record is written only when tax ID, tax office number, tax number, last name
                // and first name are non-empty and a birthday is set. An empty tax number also
                // covers the case where FaNummer found a number of six or fewer digits.
                if (!string.IsNullOrEmpty(vastRecht.SteuerId) &&
                    !string.IsNullOrEmpty(faNummer) &&
                    !string.IsNullOrEmpty(steuerNummer) &&
                    !string.IsNullOrEmpty(vastRecht.Name) &&
                    !string.IsNullOrEmpty(vastRecht.Vorname) &&
                    vastRecht.Geburtstag > DateTime.MinValue) {
                    // Change type 2 is written as 'A' and 3 as 'L'. Every other value, including 0
                    // or 1, is written as 'N'.
                    char mode = 'N';
                    if (vastRecht.Aenderungstyp == 2) {
                        mode = 'A';
                    }
                    else if (vastRecht.Aenderungstyp == 3) { 
                        mode = 'L';
                    }

                    // Width limits are applied by TruncateLongString: tax number 20, role 36, last
                    // and first name 30, title 15. The birthday uses the current culture's short
                    // date format. The empty trailing placeholders are concatenated without tabs,
                    // directly before the line break.
                    string s = String.Format(
                        "{0}\t{1}\t{2}\t{3}\t{4}\t{5}\t{6}\t{7}\t{8}\t{9}\t{10}\t{11}\t{12}\t{13}\t{14}{15}{16}",
                        Typ,
                        mode,
                        vastRecht.SteuerId,
                        faNummer,
                        steuerNummer.TruncateLongString(20),
                        who.TruncateLongString(36),
                        vastRecht.MandantNr,
                        vastRecht.Name.TruncateLongString(30),
                        vastRecht.Vorname.TruncateLongString(30),
                        titel.TruncateLongString(15),
                        vastRecht.Geburtstag.ToShortDateString(),
                        string.Empty,
                        string.Empty,
                        string.Empty,
                        string.Empty,
                        string.Empty,
                        Environment.NewLine);

                    sb.Append(s);
                    listVastRechtExp.Add(vastRecht);
                }
                else {
                    // A skipped record adds one line naming all of its missing required fields,
                    // for example " Steuernummer Geburtsdatum" when both are absent.
                    listFehlerDatensaetze.Append(string.Format("Eintrag für Mandant {0} {1} {2} {3} wurde nicht exportiert, weil folgende Pflichtfelder fehlen: ", vastRecht.MandantNr, vastRecht.Name, vastRecht.Vorname, who));
                    if (string.IsNullOrEmpty(vastRecht.SteuerId)) {
                        listFehlerDatensaetze.Append(" Steueridentifikationsnummer");
                    }

                    if (string.IsNullOrEmpty(faNummer)) {
                        listFehlerDatensaetze.Append(" Finanzamtsnummer");
                    }

                    if (string.IsNullOrEmpty(steuerNummer)) {
                        listFehlerDatensaetze.Append(" Steuernummer");
                    }

                    if (string.IsNullOrEmpty(vastRecht.Name)) {
                        listFehlerDatensaetze.Append(" Nachname");
                    }

                    if (string.IsNullOrEmpty(vastRecht.Vorname)) {
                        listFehlerDatensaetze.Append(" Vorname");
                    }

                    if (vastRecht.Geburtstag == DateTime.MinValue) {
                        listFehlerDatensaetze.Append(" Geburtsdatum");
                    }

                    listFehlerDatensaetze.AppendLine();
                }
            }

            // Overwrites any existing file at fileName. When no record qualifies, the file still
            // contains the header line.
            File.WriteAllText(fileName, sb.ToString(), Encoding.GetEncoding(1252)); // mit Codepage 1252
            // Replaces the caller's list, through ref, with only the exported records, in their
            // original order. The returned string is empty when every record was exported.
            listVastRecht = listVastRechtExp;
            return listFehlerDatensaetze.ToString();
        }

        /// <summary>
        /// Holt bereit übermittelte Steuerbelege ab und legt sie im POZ-Pfad ab 
        /// </summary>
        /// <param name="abholungAttribute"> Liste der abzuholenden Belege </param>
        /// <param name="returnXML"> DatenXML als base64cod für die spätere Alnzeige </param>
        /// <param name="fehler"> Fehler </param>
        /// <returns> OutOk = 0, OutFehler, OutError </returns>
        /// <remarks></remarks>
        public int AbholungPOZ(IList<AbholungAttribute> abholungAttribute, ref string returnXML, ref IList<string> fehler) {
            // Returns -99 if no context could be obtained. Otherwise it returns whatever
            // vast.AbholungPOZ reports. Unlike the transfer methods, abholungAttribute is passed
            // on without a null check.
            int retVal = -99;
            Static.Trace.TraceInformation("Start {0}", MethodBase.GetCurrentMethod());
            lock (_lockObject) {
                using (IBOLibrary boLib = ResourceConnection.ConnectToLibrary(this._ConnectionType)) {
                    if (this._context == null) {
                        this._context = boLib.Lock();
                    }
                    else {
                        this._context = boLib.ReLock(this._context);
                    }

                    if (this._context != null) {
                        try {
                            using (IVast vast = boLib.GetGlobalDataFactory().GetVast()) {
                                // returnXML and fehler are ref parameters of this method, so
                                // whatever the callee assigns to them reaches the original caller.
                                retVal = vast.AbholungPOZ(abholungAttribute, ref returnXML, ref fehler, this._certificate);
                            }
                        }
                        finally {
                            boLib.UnLock();
                        }
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Kopiert die Steuerbelege im Dokumentenordner des Mandanten
        /// Pro Mandant und Veranlagungsjahr wird eine Zipdatei angelegt
        /// </summary>
        /// <param name="antraege">Auswahl VastRecht</param>
        /// <param name="veranlagungsjahr">Jahr der Vorlaganlyse</param>
        /// <param name="variablen">Liste der MandantId für die eine Zip-Datei angelegt wird</param>
        /// <returns>  CS_OK (= 0, alle Ok),  CS_ERRTRANSFER, CS_ERRIN, CS_ERROUT, CS_ERRCERT, CS_ERRSYS, CS_ERR_OTHER</returns>
        /// <remarks></remarks>
        public int Beleganzeige(IEnumerable<IVastRecht> antraege, int veranlagungsjahr, Dictionary<string, string> variablen) {
            // Same result codes as ElsterVastBRM: -99 when no context was obtained, -1 for a null
            // antraege, otherwise the value from vast.Beleganzeige.
            int retVal = -99;
            Static.Trace.TraceInformation("Start {0}", MethodBase.GetCurrentMethod());
            lock (_lockObject) {
                using (IBOLibrary boLib = ResourceConnection.ConnectToLibrary(this._ConnectionType)) {
                    if (this._context == null) {
                        this._context = boLib.Lock();
                    }
                    else {
                        this._context = boLib.ReLock(this._context);
                    }

                    if (this._context != null) {
                        try {
                            using (IVast vast = boLib.GetGlobalDataFactory().GetVast()) {
                                if (antraege != null) {
                                    retVal = vast.Beleganzeige(antraege, veranlagungsjahr, variablen);
                                }
                                else {
                                    retVal = -1;
                                }
                            }
                        }
                        finally {
                            boLib.UnLock();
                        }
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Holt einen Mandanten anhand seiner Nummer
        /// wenn in der Mandantenliste die Steueridentifikationsnnummer nicht passt, gibt sie null zurück
        /// </summary>
        /// <param name="mandantNr">
        /// Mandantnummer aus der Eintragung 
        /// </param>
        /// <param name="isKanzlei">
        /// Wer wurde angefragt - Mandant falls False 
        /// </param>
        /// <returns>
        /// Der gefundene Mandant 
        /// </returns>
        /// <remarks>
        /// Die Datenbank schmeißt den Mandanten typenrichtig raus 
        /// </remarks>
        public IMandant GetMandantByNr(uint mandantNr, string steuerId, bool isKanzlei) {
            // Looks up the client by number and then requires the given tax ID to belong to that
            // client. A number match with a different tax ID gives null, the same as no match at
            // all.
            lock (_lockObject) {
                using (IBOLibrary boLib = ResourceConnection.ConnectToLibrary(this._ConnectionType)) {
                    if (this._context == null) {
                        this._context = boLib.Lock();
                    }
                    else {
                        this._context = boLib.ReLock(this._context);
                    }

                    if (this._context != null) {
                        try {
                            // The list comes from the instance cache, so clients added after the
                            // first lookup of this kind are not seen by this helper.
                            IMandanten mandanten = this.GetAllMandanten(isKanzlei, boLib);
                            IMandant ret = null;
                            // Linear search that keeps only the first client with that number.
                            foreach (IMandant mandant in mandanten) {
                                if (mandant.MandantNr == mandantNr) {
                                    ret = mandant;
                                    break;
                                }
                            }

                            if (ret != null && this.LookupSteuerId(ret, steuerId)) {
                                // Returning from inside try still runs the finally block, so the
                                // library is unlocked before the result leaves.
                                return ret;
                            }
                        }
                        finally {
                            boLib.UnLock();
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Holt einen Mandanten anhand seiner Steueridentifikationsnummer
        /// </summary>
        /// <param name="steuerId">
        /// Steueridentifikationsnummer aus der Eintragung 
        /// </param>
        /// <param name="isKanzlei">
        /// Wer wurde angefragt - Mandant falls False 
        /// </param>
        /// <returns>
        /// Der gefundene Mandant oder null, falls der Mandant nicht gefunden wird oder es nicht eindeutig ist 
        /// </returns>
        /// <remarks>
        /// Die Datenbank schmeißt den Mandanten typenrichtig raus 
        /// </remarks>
        public IMandant GetMandantBySteuerId(string steuerId, bool isKanzlei) {
            // Returns the first client, in list order, whose taxpayer, co-taxpayer or (with the
            // switch on) child carries steuerId. Later clients with the same ID are not checked.
            lock (_lockObject) {
                using (IBOLibrary boLib = ResourceConnection.ConnectToLibrary(this._ConnectionType)) {
                    if (this._context == null) {
                        this._context = boLib.Lock();
                    }
                    else {
                        this._context = boLib.ReLock(this._context);
                    }

                    if (this._context != null) {
                        try {
                            IMandanten mandanten = this.GetAllMandanten(isKanzlei, boLib);
                            foreach (IMandant mandant in mandanten) {
                                // Each check can load and cache that client's data, so one search
                                // over a long list fills _Mandantendaten for every client it
                                // passes.
                                if (this.LookupSteuerId(mandant, steuerId)) {
                                    return mandant;
                                }
                            }
                        }
                        finally {
                            boLib.UnLock();
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Checks the taxpayer first, then the co-taxpayer, then (only when the switch is nonzero)
        /// each child, and returns true at the first match. Comparison is exact and ordinal, so
        /// surrounding spaces cause a mismatch, and a null steuerId matches a person whose number
        /// is also null. This method takes no lock itself; it relies on its callers holding it.
        /// </summary>
        public bool LookupSteuerId(IMandant mandant, string steuerId) {
            // Client data is fetched once per MandantId and reused on later calls.
            if (!this._Mandantendaten.ContainsKey(mandant.MandantId)) {
                this._Mandantendaten.Add(mandant.MandantId, mandant.GetMandantenInterface());
            }

            var mandantData = this._Mandantendaten[mandant.MandantId];
            using (var stpfl = mandantData.GetKontaktInterface(KontaktType.Steuerpflichtiger)) {
                // Only contacts that are persons are compared; a contact of any other type is
                // skipped.
                if (stpfl != null && stpfl.IsPerson) {
                    using (IKontaktPerson stpflPerson = stpfl.PersonDaten) {
                        if (steuerId == stpflPerson.SteuerIdentnummer) {
                            return true;
                        }
                    }
                }
            }

            using (var cospouse = mandantData.GetKontaktInterface(KontaktType.CoSteuerpflichtiger)) {
                if (cospouse != null && cospouse.IsPerson) {
                    using (IKontaktPerson ehefrauPerson = cospouse.PersonDaten) {
                        if (steuerId == ehefrauPerson.SteuerIdentnummer) {
                            return true;
                        }
                    }
                }
            }

            // Children are searched only when the ini switch is on.
            if (this._GetLokalenWert != 0) {
                foreach (var kind in mandantData.GetKinder()) {
                    using (var contact = kind.Kontakt) {
                        using (IKontaktPerson kindPerson = contact.PersonDaten) {
                            if (steuerId == kindPerson.SteuerIdentnummer) {
                                return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Holt die abgerufenen Rechte der Steuerpflichtigen
        /// Eine Verbindung zur Datenbank ist zwingend notwendig!
        /// Die Ergebnisse sind in der XML hinterlegt
        /// </summary>
        /// <param name="returnXML"></param>
        /// <param name="fehler"></param>
        /// <returns> CS_OK, CS_ERRTRANSFER, CS_ERRIN, CS_ERROUT, CS_ERRCERT, CS_ERRSYS, CS_ERR_OTHER</returns>
        /// <remarks></remarks>
        public int AbrufRechteListe(ref string returnXML, IList<string> fehler) {
            // Returns -99 if no context could be obtained, otherwise the code from
            // vast.AbrufRechteListe. The XML and the error list come back through returnXML and
            // fehler.
            int retVal = -99;
            lock (_lockObject) {
                using (IBOLibrary boLib = ResourceConnection.ConnectToLibrary(this._ConnectionType)) {
                    if (this._context == null) {
                        this._context = boLib.Lock();
                    }
                    else {
                        this._context = boLib.ReLock(this._context);
                    }

                    if (this._context != null) {
                        try {
                            using (IVast vast = boLib.GetGlobalDataFactory().GetVast()) {
                                // A fixed option value, unlike ElsterVastBRM, where the caller
                                // supplies options.
                                int options = 96; //// 64 + 32
                                retVal = vast.AbrufRechteListe(ref returnXML, ref fehler, options, this._certificate);
                            }
                        }
                        finally {
                            boLib.UnLock();
                        }
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Holt aus der VastInterface-Klasse den Wert DataPath
        /// </summary>
        /// <returns></returns>
        public string GetDataPath() {
            // Returns the library's DataPath, or null when no context could be obtained. The value
            // is read before the finally block unlocks.
            lock (_lockObject) {
                using (IBOLibrary boLib = ResourceConnection.ConnectToLibrary(this._ConnectionType)) {
                    if (this._context == null) {
                        this._context = boLib.Lock();
                    }
                    else {
                        this._context = boLib.ReLock(this._context);
                    }

                    if (this._context != null) {
                        try {
                            return boLib.DataPath;
                        }
                        finally {
                            boLib.UnLock();
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Creates one inbound mailbox entry holding a single file titled "E-Steuerbeleg", created
        /// now by the current user, in the tax administration subject area. Every path returns
        /// null, so the result carries no information.
        /// </summary>
        public string CreateOfficeManagerEintrag(string fullPathName, string mandantNr, string veranlagungsjahr, string betreff) {
            lock (_lockObject) {
                using (IBOLibrary boLib = ResourceConnection.ConnectToLibrary(this._ConnectionType)) {
                    if (this._context == null) {
                        this._context = boLib.Lock();
                    }
                    else {
                        this._context = boLib.ReLock(this._context);
                    }

                    if (this._context != null) {
                        try {
                            // The mailbox object is disposed right after CreateEntry, but still
                            // before UnLock.
                            using (var postKorb = boLib.GetPostkorb()) {
                                Postkorbeintrag.Datei dateiliste = new Postkorbeintrag.Datei { 
                                    FullPath = fullPathName,
                                    Titel = "E-Steuerbeleg" };                                       
                                // UserData carries the assessment year, passed as a string and
                                // stored unchanged.
                                Postkorbeintrag eintrag = new Postkorbeintrag {
                                    Art = Postkorbeintrag.Richtung.eingang,
                                    Betreff = betreff,
                                    ClientId = mandantNr, // z.B 4125 (für Kanzleiliste leerer String)
                                    Dateien = new List<Postkorbeintrag.Datei>() { dateiliste },
                                    Ersteller = ApplicationFactory.Application.UserName,
                                    Erstellung = DateTime.Now, // Erstellung der Dateien
                                    Sachgebiet = ProjektSachgebiet.Steuerverwaltung,
                                    Typ = "VAST E-Steuerbeleg", 
                                    UserData = veranlagungsjahr
                                };

                                postKorb.CreateEntry(eintrag); 
                            }
                        }
                        finally {
                            boLib.UnLock();
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Holt die FA-Nummer. Falls Stpfl nicht vorhanden ist, sucht er die FA-nummer des Ehegatten
        /// </summary>
        /// <param name="vastRecht"></param>
        /// <param name="steuerNummer"></param>
        /// <returns></returns>
        private string FaNummer(IVastRecht vastRecht, out string steuerNummer, out string titel, out string wer) {
            // All out values start empty, so callers get empty strings rather than null when no
            // tax office entry matches.
            steuerNummer = string.Empty;
            titel = string.Empty;
            wer = string.Empty;
            var faNummer = string.Empty;
            // Loads the person data for the record's client number, tax ID and firm flag. The role
            // it reports decides which tax types are searched first.
            var mandantenDaten = new PersonDataProvider(vastRecht.MandantNr, vastRecht.SteuerId, vastRecht.IsKanzlei);
            if (mandantenDaten != null) {
                wer = mandantenDaten.Rolle;
                titel = mandantenDaten.KontaktPerson.Titel;
                // Search order by role. For "Stpfl": KESt, then the prepayment type, then ESt,
                // then NichtDefiniert. For "Ehegatte": KraftfahrzeugSteuer first, then the same
                // three. For any other role, only those three.
                List<Steuerart> steuerArtenEnum = new List<Steuerart>();
                if (mandantenDaten.Rolle == "Stpfl") {
                    steuerArtenEnum.Add(Steuerart.KESt);
                }

                if (mandantenDaten.Rolle == "Ehegatte") {
                    steuerArtenEnum.Add(Steuerart.KraftfahrzeugSteuer);
                }

                steuerArtenEnum.Add(Steuerart.EStSondervorauszahlungenVorauszahlungen);
                steuerArtenEnum.Add(Steuerart.ESt);
                steuerArtenEnum.Add(Steuerart.NichtDefiniert);
                SteuernummerFinanzamt steuernummerFinanzamt = null;
                // Stops at the first tax type that has an entry in the client's list, so an
                // earlier type in the order always wins over a later one.
                for (var i = 0; steuernummerFinanzamt == null && i < steuerArtenEnum.Count; i++) {
                    steuernummerFinanzamt = mandantenDaten.MandantenDaten.SteuernummerFinanzamtListe.FirstOrDefault(
                        finanzamt => finanzamt.Steuerart == steuerArtenEnum[i]);
                }

                if (steuernummerFinanzamt != null) {
                    faNummer = steuernummerFinanzamt.FinanzamtsNr.ToString();
                    // Only numbers longer than six characters are split into 3/3/rest, for example
                    // "1234567890" becomes "123/456/7890". Shorter numbers leave steuerNummer
                    // empty even though faNummer is set.
                    if (steuernummerFinanzamt.Steuernummer.Length > 6) {
                        steuerNummer = $"{steuernummerFinanzamt.Steuernummer.Substring(0, 3)}/{steuernummerFinanzamt.Steuernummer.Substring(3, 3)}/{steuernummerFinanzamt.Steuernummer.Substring(6)}";
                    }
                }

                // Disposed explicitly here because the provider is not wrapped in a using block.
                mandantenDaten.Dispose();
            }

            return faNummer;
        }

        /// <summary>
        /// Sammelt vom Mandanten die Steuerpflichtigen und Ehegatten mit STID und Geburtsdatum zur Anforderung der
        /// Steuerlichen Identifikationsnummer.
        /// </summary>
        public IList<PersonDataViewModel> GenerateNegativListe() {
            // Lists the people of active clients (no MandatEnde) who have no stored VaSt right:
            // taxpayer, co-taxpayer, and children when the switch is on. Each entry carries a
            // status saying whether the tax ID or birthday is missing.
            var liste = new List<PersonDataViewModel>();
            using (var provider = new RechteDataProvider()) {
                var dataSelect = new Dictionary<string, string>();
                // The existing rights are loaded with an empty selection before the lock is taken.
                // A null result means every person is listed.
                var vastRechte = provider.LoadVastRechte(dataSelect);
                lock (_lockObject) {
                    using (IBOLibrary boLib = ResourceConnection.ConnectToLibrary(this._ConnectionType)) {
                        if (this._context == null) {
                            this._context = boLib.Lock();
                        }
                        else {
                            this._context = boLib.ReLock(this._context);
                        }

                        if (this._context != null) {
                            try {
                                using (IMandanten mandanten = boLib.GetMandanten(false)) {
                                    int filesToSend = (int)mandanten.Count;
                                    ProgressEventArgs progress = new ProgressEventArgs(string.Empty, string.Empty, "Mandanten werden durchlaufen", 0, filesToSend);
                                    // Progress is raised once per active client, with the same
                                    // event object. After the loop, MaxCount is set to 0 and
                                    // raised once more.
                                    foreach (IMandant mandant in mandanten) {
                                        var mandantenDaten = mandant.GetMandantenInterface();
                                        if (null == mandantenDaten.MandatEnde) {
                                            string stpflname = string.Empty;
                                            using (var stpfl = mandantenDaten.GetKontaktInterface(KontaktType.Steuerpflichtiger)) {
                                                if (stpfl != null && stpfl.IsPerson) {
                                                    using (IKontaktPerson stpflPerson = stpfl.PersonDaten) {
                                                        stpflname = stpflPerson.Name;
                                                        var steuerId = string.Empty;
                                                        if (stpflPerson.SteuerIdentnummer != null) {
                                                            // The tax ID is trimmed for the output and the
                                                            // length checks, but the comparison with stored
                                                            // rights below uses the untrimmed value.
                                                            steuerId = stpflPerson.SteuerIdentnummer.Trim();
                                                        }

                                                        // Later checks override earlier ones. An ID with no
                                                        // birthday gives keinGebDat, no ID with a birthday
                                                        // gives keineStID, both missing gives
                                                        // keineStIDundkeinGebDat, and both present stays
                                                        // beantragen. A birthday of DateTime.MinValue counts
                                                        // as missing.
                                                        if (vastRechte == null || !vastRechte.Any(x => x.SteuerId == stpflPerson.SteuerIdentnummer)) {
                                                            var statusMeldung = VaStNegLHinweis.beantragen;
                                                            if (steuerId.Length == 0) {
                                                                statusMeldung = VaStNegLHinweis.keineStID;
                                                            }

                                                            if (!stpflPerson.Geburtstag.HasValue || stpflPerson.Geburtstag == DateTime.MinValue) {
                                                                statusMeldung = VaStNegLHinweis.keinGebDat;
                                                            }

                                                            if (steuerId.Length == 0 && (!stpflPerson.Geburtstag.HasValue || stpflPerson.Geburtstag == DateTime.MinValue)) {
                                                                statusMeldung = VaStNegLHinweis.keineStIDundkeinGebDat;
                                                            }

                                                            liste.Add(new PersonDataViewModel(mandant.MandantNr, string.Format("{0}, {1}", stpflPerson.Name, stpflPerson.Vorname), steuerId, stpflPerson.Geburtstag, Convert.ToInt16(statusMeldung)));
                                                        }
                                                    }
                                                }
                                            }

                                            using (var ehefrau = mandantenDaten.GetKontaktInterface(KontaktType.CoSteuerpflichtiger)) {
                                                if (ehefrau != null && ehefrau.IsPerson) {
                                                    using (IKontaktPerson ehefrauPerson = ehefrau.PersonDaten) {
                                                        var ehesteuerId = string.Empty;
                                                        if (ehefrauPerson.SteuerIdentnummer != null) {
                                                            ehesteuerId = ehefrauPerson.SteuerIdentnummer.Trim();
                                                        }

                                                        // A co-taxpayer without a first name is left out of
                                                        // the list.
                                                        if (!string.IsNullOrEmpty(ehefrauPerson.Vorname)) {
                                                            if (vastRechte == null || !vastRechte.Any(x => x.SteuerId == ehefrauPerson.SteuerIdentnummer)) {
                                                                var statusMeldung = VaStNegLHinweis.beantragen;
                                                                if (ehesteuerId.Length == 0) {
                                                                    statusMeldung = VaStNegLHinweis.keineStID;
                                                                }

                                                                if (!ehefrauPerson.Geburtstag.HasValue || ehefrauPerson.Geburtstag == DateTime.MinValue) {
                                                                    statusMeldung = VaStNegLHinweis.keinGebDat;
                                                                }

                                                                if (ehesteuerId.Length == 0 && (!ehefrauPerson.Geburtstag.HasValue || ehefrauPerson.Geburtstag == DateTime.MinValue)) {
                                                                    statusMeldung = VaStNegLHinweis.keineStIDundkeinGebDat;
                                                                }

                                                                // If the co-taxpayer has no last name of their own,
                                                                // the taxpayer's last name is used for the display
                                                                // name.
                                                                string name = ehefrauPerson.Name;
                                                                if (string.IsNullOrEmpty(name)) {
                                                                    name = stpflname;
                                                                }

                                                                liste.Add(new PersonDataViewModel(mandant.MandantNr, string.Format("{0}, {1}", name, ehefrauPerson.Vorname), ehesteuerId, ehefrauPerson.Geburtstag, Convert.ToInt16(statusMeldung)));
                                                            }
                                                        }
                                                    }
                                                }
                                            }

                                            if (this._GetLokalenWert != 0) {
                                                foreach (var kind in mandantenDaten.GetKinder()) {
                                                    using (var contact = kind.Kontakt) {
                                                        using (IKontaktPerson kindPerson = contact.PersonDaten) {
                                                            var steuerIdKind = string.Empty;
                                                            if (kindPerson.SteuerIdentnummer != null) {
                                                                steuerIdKind = kindPerson.SteuerIdentnummer.Trim();
                                                            }

                                                            // Children who already have a stored right are
                                                            // skipped. For children, only a birthday with no
                                                            // value counts as missing; a MinValue birthday
                                                            // counts as present.
                                                            if (vastRechte != null && vastRechte.Any(x => x.SteuerId == kindPerson.SteuerIdentnummer)) {
                                                                continue;
                                                            }

                                                            var statusMeldung = VaStNegLHinweis.beantragen;
                                                            if (steuerIdKind.Length == 0) {
                                                                statusMeldung = VaStNegLHinweis.keineStID;
                                                            }

                                                            if (!kindPerson.Geburtstag.HasValue) {
                                                                statusMeldung = VaStNegLHinweis.keinGebDat;
                                                            }

                                                            if (steuerIdKind.Length == 0 && !kindPerson.Geburtstag.HasValue) {
                                                                statusMeldung = VaStNegLHinweis.keineStIDundkeinGebDat;
                                                            }

                                                            // As with the co-taxpayer, a child without a last
                                                            // name is shown with the taxpayer's last name, or
                                                            // with an empty one if no taxpayer person was found.
                                                            string name = kindPerson.Name;
                                                            if (string.IsNullOrEmpty(name)) {
                                                                name = stpflname;
                                                            }

                                                            liste.Add(new PersonDataViewModel(mandant.MandantNr, string.Format("{0}, {1}", name, kindPerson.Vorname), steuerIdKind, kindPerson.Geburtstag, Convert.ToInt16(statusMeldung)));
                                                        }
                                                    }
                                                }
                                            }

                                            ApplicationFactory.Application.OnRaiseProgress(this, progress);
                                        }
                                    }

                                    progress.MaxCount = 0;
                                    ApplicationFactory.Application.OnRaiseProgress(this, progress);
                                }
                            }
                            finally {
                                boLib.UnLock();
                            }
                        }
                    }
                }
            }

            return liste;
        }

        public int Reorganisieren(IVastRecht vastRecht) {
            return 0;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Loads the firm list or the client list from the library the first time either is
        /// requested and keeps it for the instance's lifetime. Later calls return the stored object
        /// even though it came from a library connection that has since been disposed.
        /// </summary>
        private IMandanten GetAllMandanten(bool isKanzlei, IBOLibrary boLibrary) {
            IMandanten mandantenAlle;
            if (isKanzlei) {
                if (this._kanzleienCache == null) {
                    this._kanzleienCache = boLibrary.GetMandanten(isKanzlei);
                }

                mandantenAlle = this._kanzleienCache;
            }
            else {
                if (this._mandantenCache == null) {
                    this._mandantenCache = boLibrary.GetMandanten(isKanzlei);
                }

                mandantenAlle = this._mandantenCache;
            }

            return mandantenAlle;
        }

        #endregion
    }

    /// <summary>
    /// Shared helpers: a string truncation extension used for the fixed-width export fields, and
    /// the trace source used for the start messages.
    /// </summary>
    static class Static {
        /// <summary>
        /// Keeps at most maxLength characters, for example "Mustermann" with 4 becomes "Must";
        /// shorter strings are returned whole. str must not be null, because its Length is read.
        /// </summary>
        internal static string TruncateLongString(this string str, int maxLength) {
            return str.Substring(0, Math.Min(str.Length, maxLength));
        }

        /// <summary>
        /// The source is named after the executing assembly, so its output can be configured under
        /// that name.
        /// </summary>
        internal static TraceSource Trace = new TraceSource(Assembly.GetExecutingAssembly().GetName().Name);
    }
}
