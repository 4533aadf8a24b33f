/*
 * Builds one grid row for an inventory review by joining a counted entry from the inventory app
 * with the booked asset and, where given, a record of an asset without label. The constructor
 * takes UUID, employee and ID from the inventory run and then calls RefreshData. RefreshData
 * derives InvStatus, fills the Inventur fields from the entry and calls RefreshDorrinexData for
 * the booked values. A label-less record then overrides name, location and Group. The Dorrinex
 * display properties show either the booked value or, when the matching Uebernehmen flag is set,
 * the counted value with a leading "*", and HasDifferenzen with the Is...Diff checks and
 * GetGeprueftStatus turn booked-versus-counted results into group text and sort order.
 */
using WeldeVia.Definitions.Anl;
using WeldeVia.Definitions.Fibu;

namespace Common.Business.Anl.Inventur
{
    public class BindInventurEntry
    {
        /// <summary>
        /// Erfasst is the starting value; RefreshData switches to NichtErfasst when no entry is
        /// given and to WgOhneEtikett when no booked asset is given, or when an entry comes with
        /// both a booked asset and a label-less record.
        /// </summary>
        public enum InventurStatusEnum
        {
            Erfasst,
            WgOhneEtikett,
            NichtErfasst
        }

        public InventurStatusEnum InvStatus { get; set; }

        private DataInventurEntry.StatusEnum EntryStatus { get; set; }

        // eindeutiger Schlüssel
        public ulong Key { get; set; }

        #region AppDorrinexData

        public ulong DorrinexInventurId { get; private set; }
        public ulong ZugeordnetesWgId { get; set; }
        private string dorrinexOriginalInventarnummer;

        /// <summary>
        /// With InventarnummerUebernehmen set the counted number is shown with a leading "*", e.g.
        /// "*" plus InventurInventarnummer; otherwise the number stored from the booked asset.
        /// </summary>
        public string DorrinexInventarnummer
        {
            get
            {
                if (InventarnummerUebernehmen)
                    return "*" + InventurInventarnummer;
                return dorrinexOriginalInventarnummer;
            }
        }

        private string dorrinexOriginalStandort;

        /// <summary>
        /// Same pattern for the location: "*" plus InventurStandort when StandortUebernehmen is
        /// set, else the booked "number - name" text.
        /// </summary>
        public string DorrinexStandort
        {
            get
            {
                if (StandortUebernehmen)
                    return "*" + InventurStandort;
                return dorrinexOriginalStandort;
            }
        }
        public ulong DorrinexStandortNummer { get; set; }
        public string DorrinexStandortBezeichnung { get; set; }

        private int dorrinexOriginalMenge;

        /// <summary>
        /// With MengeUebernehmen set and InventurMenge 3 the result is "*3"; otherwise the booked
        /// quantity as text.
        /// </summary>
        public string DorrinexMenge
        {
            get
            {
                if (MengeUebernehmen)
                    return "*" + InventurMenge;
                return dorrinexOriginalMenge.ToString();
            }
        }

        public string FibuKontoBezeichnung { get; set; }

        public ulong DorrinexFibukonto { get; set; }

        public ulong DorrinexAnlNummer { get; set; }

        public ulong DorrinexZusatzNummer { get; set; }

        /// <summary>
        /// Fibukonto 420, asset number 1234/2 and name "PC" give "420-1234/2 PC"; an account of 0
        /// yields an empty string.
        /// </summary>
        public string DorrinexKontoUndNummer
        {
            get
            {
                if (DorrinexFibukonto > 0)
                {
                    return string.Format("{0}-{1} {2}", DorrinexFibukonto, DorrinexAnlagennummer, DorrinexBezeichnung);
                }

                return "";
            }
        }

        /// <summary>
        /// The additional number is appended after a slash only when above 0: 1234 with 2 gives
        /// "1234/2", with 0 just "1234".
        /// </summary>
        public string DorrinexAnlagennummer
        {
            get
            {
                string nummer = DorrinexAnlNummer.ToString();
                if (DorrinexZusatzNummer > 0)
                {
                    nummer += "/";
                    nummer += DorrinexZusatzNummer;
                }

                return nummer;
            }
        }

        public string DorrinexBezeichnung { get; set; }


        public string DorrinexQuelle
        {
            get { return "Dorrinex"; }
        }

        /// <summary>
        /// Set by RefreshDorrinexData when the disposal date lies before the fiscal year's end;
        /// IsAbgangErfassenEnabled reads it.
        /// </summary>
        private bool DorrinexHasVollabgang { get; set; }
        #endregion

        #region Inventurdaten

        public string InventurInventarnummer { get; set; }

        public string InventurStandort { get; set; }
        public ulong InventurStandortNummer { get; set; }

        public int InventurMenge { get; set; }

        public ulong InventurFibukonto { get; set; }

        public ulong InventurAnlNummer { get; set; }

        public ulong InventurZusatzNummer { get; set; }

        public string InventurAnlagennummer { get; set; }

        public string InventurWgBezeichnung { get; set; }

        public string InventurStatus { get; set; }

        public string InventurNotiz { get; set; }

        public string InventurErfasst { get; set; }

        public string InventurQuelle
        {
            get { return "Inventur"; }
        }
        #endregion

        #region Gruppierung

        public string Group { get; set; }

        public string GroupFibuKonto { get; set; }

        public string GroupAnlNummer { get; set; }

        public string GroupStandort { get; set; }

        /// <summary>
        /// Only the text is used here; the sort order from GetGeprueftStatus is discarded.
        /// </summary>
        public string GroupGeprueft
        {
            get
            {
                int order;
                return GetGeprueftStatus(out order);
            }
        }

        /// <summary>
        /// Liefert einen Status-Text der die Gruppe im Grid näher beschreibt.
        /// gridOrder setzt die Reihenfolge im Grid fest
        /// </summary>
        /// <param name="gridOrder"></param>
        /// <returns></returns>
        public string GetGeprueftStatus(out int gridOrder)
        {
            // Checks run in fixed priority: IsWgOhneEtikett, then IsNichtInAppErfasst, then
            // HasDifferenzen. For example, a NichtErfasst row whose full disposal is already
            // booked has no differences and gets the "Vollabgang bereits angelegt" text with order
            // 1.
            gridOrder = 0;

            // These are the public boolean flags, not InvStatus; RefreshData sets IsWgOhneEtikett
            // when a label-less record is given.
            if (IsWgOhneEtikett)
            {
                // A label-less asset already matched to a booked one gets order 1 whatever
                // Geprueft says.
                if (!IsDorrinexErfasst)
                {
                    if (Geprueft)
                    {
                        gridOrder = 2;
                        return "Wirtschaftsgüter ohne Etikett (geprüft)";
                    }
                    gridOrder = 0;
                    return "Wirtschaftsgüter ohne Etikett";
                }

                gridOrder = 1;
                return "Wirtschaftsgüter ohne Etikett (zugeordnet)";
            }

            if (IsNichtInAppErfasst)
            {
                if (HasDifferenzen())
                {
                    if (Geprueft)
                    {
                        gridOrder = 2;
                        return "Nicht erfasste Wirtschaftsgüter (geprüft)";
                    }
                    gridOrder = 0;
                    return "Nicht erfasste Wirtschaftsgüter";
                }

                gridOrder = 1;
                return "Nicht erfasste Wirtschaftsgüter (Vollabgang bereits angelegt)";
            }

            // For ordinary rows a checked difference sorts at 1, an unchecked one at 0 and a row
            // without differences at 2.
            if (HasDifferenzen())
            {
                if (Geprueft)
                {
                    gridOrder = 1;
                    return "Abweichungen (geprüft)";
                }

                gridOrder = 0;
                return "Abweichungen (ungeprüft)";

            }

            gridOrder = 2;
            return "keine Abweichungen";
        }

        #endregion

        public bool MengeUebernehmen { get; set; }
        public bool StandortUebernehmen { get; set; }
        public bool InventarnummerUebernehmen { get; set; }
        public bool MarkedGeprueft { get; set; }
        public bool Geprueft { get; set; }
        public bool IsDorrinexErfasst { get; set; }
        public bool IsWgOhneEtikett { get; set; }
        public bool IsNichtInAppErfasst { get; set; }

        public string InventurUUID { get; set; }
        public string Mitarbeiter { get; set; }

        /// <summary>
        /// inventur must not be null; entry may be null, and then Key, Geprueft and MarkedGeprueft
        /// keep their defaults. MarkedGeprueft starts equal to the stored Geprueft flag.
        /// </summary>
        public BindInventurEntry(
            IAnlInventur inventur,
            IAnlInventurEintrag entry,
            IAnlWirtschaftsjahr wj,
            IWirtschaftsgut wg,
            WeldeVia.Definitions.Anl.IAnlInventurWgOhneEtikett wgOhneEtikett, Worker worker)
        {
            InventurUUID = inventur.GetUUIDFromApp();
            Mitarbeiter = inventur.GetMitarbeiter();
            DorrinexInventurId = inventur.GetID();
            // Mitarbeiter is assigned before this call because RefreshData appends it to
            // InventurErfasst.
            RefreshData(wj, wg, wgOhneEtikett, entry, worker);
            if (entry != null)
            {

                Key = entry.GetEintragKey();
                Geprueft = entry.IsGeprueft();
                MarkedGeprueft = Geprueft;
            }
        }

            /// <summary>
            /// Can be called again on an existing row; each later step may override InvStatus, so a
            /// call without wg always ends as WgOhneEtikett. wj is needed for location lookups and
            /// for RefreshDorrinexData.
            /// </summary>
            public void RefreshData(IAnlWirtschaftsjahr wj, IWirtschaftsgut wg, IAnlInventurWgOhneEtikett wgOhneEtikett, IAnlInventurEintrag entry, Worker worker)
        {
            // A WgOhneEtikett status from an earlier call survives a refresh; any other status
            // restarts as Erfasst.
            if (InvStatus != InventurStatusEnum.WgOhneEtikett)
                InvStatus = InventurStatusEnum.Erfasst;

            // Both present means the label-less record has been matched to a booked asset.
            if(wgOhneEtikett != null && wg != null)
            {
                IsDorrinexErfasst = true;
                InvStatus = InventurStatusEnum.WgOhneEtikett;
            }

            if (entry != null)
            {

                ZugeordnetesWgId = entry.GetZugeordnetesWgId();

                InventurInventarnummer = entry.GetInventarnummer();
                // For a matched label-less asset the booked inventory number replaces the counted
                // one and also becomes the original value, so both sides show the same number.
                if(InvStatus == InventurStatusEnum.WgOhneEtikett && wg != null)
                {
                    InventurInventarnummer = dorrinexOriginalInventarnummer = wg.StammDaten.GetInventarNummer();
                }

                ulong standortnummer = entry.GetStandortnummer();
                if (standortnummer > 0)
                {
                    // The text is only set when the number resolves to a location, but the number
                    // is stored either way, so InventurStandortNummer can change while
                    // InventurStandort keeps its previous value.
                    var standort = wj.StandortVerwaltung.FindStandort(standortnummer);
                    if (standort != null)
                        InventurStandort = string.Format("{0} - {1}", standort.Nummer, standort.GetBezeichnung());

                    InventurStandortNummer = standortnummer;
                }

                InventurMenge = entry.GetMenge();

                // Only these two statuses map to text; any other status leaves InventurStatus as
                // it was.
                switch (entry.GetStatus())
                {
                    case InventurEintragStatusEnum.Vorhanden:
                        InventurStatus = "Vorhanden";
                        break;
                    case InventurEintragStatusEnum.Verschrottet:
                        InventurStatus = "Verschrottet";
                        break;
                }

                InventurNotiz = entry.GetKommentar();
                InventurErfasst = entry.GetDatumErfasst().ToString("dd.MM.yyyy");
                if(!string.IsNullOrWhiteSpace(Mitarbeiter))
                {
                    InventurErfasst += "\n";
                    InventurErfasst += Mitarbeiter;
                }

                InventurFibukonto = entry.GetFibukonto();

                InventurAnlNummer = entry.GetAnlagennummer();
                InventurZusatzNummer = entry.GetZusatznummer();

                // Same slash rule as DorrinexAnlagennummer: asset 1234 with additional number 2
                // gives "1234/2".
                InventurAnlagennummer = InventurAnlNummer.ToString();
                if (InventurZusatzNummer > 0)
                {
                    InventurAnlagennummer += "/";
                    InventurAnlagennummer += InventurZusatzNummer;
                }
            }
            else
            {
                InvStatus = InventurStatusEnum.NichtErfasst;
            }

            // Without a booked asset the Dorrinex fields are left untouched, so on a first call
            // they keep their defaults, and the row is grouped by the counted location.
            if (wg != null)
            {
                RefreshDorrinexData(wg, wj, worker);
            }
            else
            {
                InvStatus = InventurStatusEnum.WgOhneEtikett;
                GroupStandort = InventurStandort;
            }

            // This block runs after RefreshDorrinexData and so overrides its name, booked location
            // and Group with the label-less record's values; the booked quantity is copied from
            // the counted quantity.
            if (wgOhneEtikett != null)
            {
                IsWgOhneEtikett = true;
                DorrinexBezeichnung = wgOhneEtikett.GetBezeichnung();
                InventurWgBezeichnung = DorrinexBezeichnung;
                if (entry != null)
                    dorrinexOriginalMenge = entry.GetMenge();

                ulong standortnummer = wgOhneEtikett.GetStandort();
                if (standortnummer > 0)
                {
                    var standort = wj.StandortVerwaltung.FindStandort(standortnummer);
                    if (standort != null)
                        dorrinexOriginalStandort = string.Format("{0} - {1}", standort.Nummer, standort.GetBezeichnung());

                    DorrinexStandortNummer = standortnummer;
                    DorrinexStandortBezeichnung = standort?.GetBezeichnung();
                }

                // Group reads the DorrinexInventarnummer property, so it carries a leading "*"
                // when InventarnummerUebernehmen is already set.
                Group = $"{DorrinexInventarnummer} - {DorrinexBezeichnung}";
            }

        }

        /// <summary>
        /// Fills the booked side from wg and the fiscal year, then builds the group texts; a null
        /// wg yields numbers of 0 and null texts, but worker and wj must be non-null.
        /// </summary>
        public void RefreshDorrinexData(WeldeVia.Definitions.Anl.IWirtschaftsgut wg, WeldeVia.Definitions.Anl.IAnlWirtschaftsjahr wj, Worker worker)
        {
            DorrinexBezeichnung = wg?.GetBezeichnung();
            DorrinexFibukonto = wg != null ? wg.FibuKonto : 0;
            DorrinexAnlNummer = wg != null ? wg.Nummer : 0;
            DorrinexZusatzNummer = wg != null ? wg.ZusatzNummer : 0;
            FibuKontoBezeichnung = worker.GetKontoBezeichnung(DorrinexFibukonto);

            dorrinexOriginalInventarnummer = wg?.StammDaten.GetInventarNummer();
            // For a WgOhneEtikett row the counted inventory number is replaced by the booked one.
            if (InvStatus == InventurStatusEnum.WgOhneEtikett)
                InventurInventarnummer = dorrinexOriginalInventarnummer;

            dorrinexOriginalMenge = wg?.StammDaten.GetMenge() ?? 0;

            ulong standortnummer = 0;
            string standortBezeichnung = null;
            // The location is read as of the fiscal year's start; when GetStandort returns false
            // the booked location fields keep their earlier values.
            if (wg != null && wg.StammDaten.GetStandort(wj.Beginn, out standortnummer, out standortBezeichnung))
            {
                dorrinexOriginalStandort = string.Format("{0} - {1}", standortnummer, standortBezeichnung);
                DorrinexStandortNummer = standortnummer;
                DorrinexStandortBezeichnung = standortBezeichnung;
            }

            // Vollabgang im Abgangsdatum prüfen
            DorrinexHasVollabgang = false;
            // With a null wg the lifted comparison on the null result is false; a disposal dated
            // exactly wj.Ende does not count.
            if (wg?.GetAbgangsDatum() < wj.Ende)
            {
                DorrinexHasVollabgang = true;
            }

            // Fibukonto 420, asset 1234/2 and name "PC" give Group "420 - 1234/2 - PC",
            // GroupFibuKonto "Konto 420" and GroupAnlNummer "1234/2 - PC".
            string fibuKtoAnl = $"{DorrinexFibukonto} - {DorrinexAnlagennummer}";
            Group = $"{fibuKtoAnl} - {DorrinexBezeichnung}";
            GroupFibuKonto = $"Konto {DorrinexFibukonto.ToString()}";
            GroupAnlNummer = $"{DorrinexAnlagennummer} - {DorrinexBezeichnung}";

            // standortnummer stays 0 when wg is null, giving "ohne Standort".
            if (standortnummer > 0)
                GroupStandort = $"{standortnummer} - {standortBezeichnung}";
            else
                GroupStandort = "ohne Standort";
        }

        /// <summary>
        /// A row differs when a field comparison fails (only possible for Erfasst rows), when a
        /// NichtErfasst row still allows booking a disposal, or when a label-less asset is not yet
        /// matched to a booked one.
        /// </summary>
        public bool HasDifferenzen()
        {
            if (IsStandortDiff() || IsInventarnummerDiff() || IsMengeDiff() || (IsAbgangErfassenEnabled() && InvStatus != InventurStatusEnum.Erfasst) || (InvStatus == InventurStatusEnum.WgOhneEtikett && !IsDorrinexErfasst))
                return true;

            return false;
        }

        /// <summary>
        /// All three field checks return false for any status other than Erfasst; the static
        /// string.Equals treats two nulls as equal.
        /// </summary>
        public bool IsStandortDiff()
        {
            if (InvStatus != InventurStatusEnum.Erfasst)
                return false;

            return !string.Equals(dorrinexOriginalStandort, InventurStandort);
        }

        /// <summary>
        /// The comparison is ordinal and case-sensitive.
        /// </summary>
        public bool IsInventarnummerDiff()
        {
            if (InvStatus != InventurStatusEnum.Erfasst)
                return false;

            return !dorrinexOriginalInventarnummer.Equals(InventurInventarnummer);
        }

        public bool IsMengeDiff()
        {
            if (InvStatus != InventurStatusEnum.Erfasst)
                return false;

            return dorrinexOriginalMenge != InventurMenge;
        }

        /// <summary>
        /// True for Erfasst and NichtErfasst rows unless a full disposal within the fiscal year is
        /// already booked; always false for WgOhneEtikett.
        /// </summary>
        public bool IsAbgangErfassenEnabled()
        {
            bool isDiff = false;
            if(InvStatus == InventurStatusEnum.NichtErfasst)
                isDiff = true;
            else if (InvStatus == InventurStatusEnum.Erfasst)
                isDiff = true;

            if (isDiff && DorrinexHasVollabgang)
                isDiff = false;

            return isDiff;
        }
    }
}
