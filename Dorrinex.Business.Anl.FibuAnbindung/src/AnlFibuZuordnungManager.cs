/*
 * Finds and edits account assignments for asset-accounting movements at standard, individual,
 * mandant or combined level; each assignment links a movement and an assignment account to a
 * Konto, a GegenKonto and a booking text. Derived classes of the abstract
 * IAnlFibuZuordnungsManager supply the per-level collections, taxonomy lookup and account
 * services. AnlFibuZuordnungsManager builds on them: it looks entries up by movement and
 * assignment account, optionally narrowed by Konto and GegenKonto, matching by number or by
 * taxonomy ID. It edits entries inside each entry's Lock, BeginUpdate, CommitUpdate and UnLock
 * sequence. When an entry is marked as standard, it clears that flag on other entries with the
 * same movement in the same level. Two static helpers describe an editing situation: GetInfoText
 * builds explanatory German text, and GetSteuerung sets flags for which account fields are active
 * or limited to asset accounts.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Dorrinex.Business.Base;
using Dorrinex.Diagnostics;

namespace Dorrinex.Business.Anl.FibuAnbindung
{
    /// <summary>
    /// Derived classes must expose the level collections as List&lt;AnlFibuZuordnung&gt; for
    /// FindZuordnung to search them, because it converts them with as;
    /// SaveStandardZuordnungEinstellung accepts any ICollection.
    /// </summary>
    public abstract class AnlFibuZuordnungsManager : IAnlFibuZuordnungsManager
    {
        /// <summary>
        /// Names the editing situation GetInfoText explains: which level is edited, and whether the
        /// entry is new, edited in place, copied from another level, or blocked because a copy
        /// already exists. Empty has no case in GetInfoText.
        /// </summary>
        public enum InfoTextTyp
        {
            Empty,
            StandardZuordnungNeuanlage,
            StandardZuordnungBearbeiten,
            KrStandardZuordnungNeuanlage,
            KrStandardZuordnungBearbeiten,
            IndividuellZuordnungNeuanlage,
            IndividuellZuordnungBearbeiten,
            IndividuellZuordnungKopieVonStandard,
            IndividuellZuordnungKopieVonMandant,
            IndividuellZuordnungKopieBereitsVorhanden,
            MandantZuordnungNeuanlage,
            MandantZuordnungBearbeiten,
            MandantZuordnungKopieVonStandard,
            MandantZuordnungKopieVonIndividuell,
            MandantZuordnungKopieBereitsVorhanden
        }

        #region Infotext
        /// <summary>
        /// Fragments GetInfoText joins in this order: an existence prefix, a case-specific action
        /// sentence, then a scope sentence. The scope sentence says the change reaches every
        /// mandant using the chart of accounts, or only the current mandant.
        /// </summary>
        private const string INFO_ZUORDNUNG_VORHANDEN = "Für die aktuellen Einstellungen ist bereits eine Zuordnung vorhanden. ";
        private const string INFO_ZUORDNUNG_NICHT_VORHANDEN = "Für die aktuellen Einstellungen ist noch keine Zuordnung vorhanden. ";
        private const string INFO_AUSWIRKUNG_KR = "Die Änderung wirkt sich auf alle Mandanten aus, die diesen Kontenrahmen verwenden. ";
        private const string INFO_AUSWIRKUNG_MANDANT = "Die Änderung wirkt sich nur auf den aktuellen Mandanten aus. ";

        /// <summary>
        /// Mandant cases append INFO_IMPORT_NICHTS, stating that re-importing the program
        /// connection leaves these changes in place.
        /// </summary>
        private const string INFO_IMPORT_UEBERSCHRIEBEN = "Wird die Programmverbindung neu importiert, werden diese Änderungen überschrieben. ";
        private const string INFO_IMPORT_NICHTS = "Wird die Programmverbindung neu importiert, werden diese Änderungen nicht überschrieben. ";
        #endregion

        /// <summary>
        /// Overwrites infoText in every listed case and returns Constants.cErrOk when the text is
        /// non-empty, otherwise 1. Empty matches no case, so infoText keeps the caller's value and
        /// the return depends on it; an empty string passed in gives 1. Example:
        /// MandantZuordnungBearbeiten joins four fragments: existence prefix, "saving changes it",
        /// mandant-only scope and the import note.
        /// </summary>
        public static int GetInfoText(InfoTextTyp textTyp, ref string infoText)
        {
            switch (textTyp)
            {
                // Individual-level texts use the chart-of-accounts scope sentence. The "copy
                // already exists" case stops after its blocking sentence and adds no scope.
                case InfoTextTyp.IndividuellZuordnungBearbeiten:
                    infoText = INFO_ZUORDNUNG_VORHANDEN;
                    infoText += "Beim Speichern wird diese geändert. ";
                    infoText += INFO_AUSWIRKUNG_KR;
                    break;
                // Copying from standard and copying from mandant share one text: editing saves a
                // copy in the individual schema.
                case InfoTextTyp.IndividuellZuordnungKopieVonStandard:
                case InfoTextTyp.IndividuellZuordnungKopieVonMandant:
                    infoText = INFO_ZUORDNUNG_VORHANDEN;
                    infoText += "Beim Bearbeiten wird eine Kopie im individuellen Schema gespeichert.";
                    infoText += INFO_AUSWIRKUNG_KR;
                    break;
                case InfoTextTyp.IndividuellZuordnungKopieBereitsVorhanden:
                    infoText = INFO_ZUORDNUNG_VORHANDEN;
                    infoText += "Die Zuordnung kann nicht bearbeitet werden, da am individuellen Schema bereits eine Zuordnung für diese Einstellungen existiert.";
                    break;
                case InfoTextTyp.IndividuellZuordnungNeuanlage:
                    infoText = INFO_ZUORDNUNG_NICHT_VORHANDEN;
                    infoText += "Beim Speichern wird eine neue Zuordnung im individuellen Schema angelegt.";
                    infoText += INFO_AUSWIRKUNG_KR;
                    break;
                // Mandant-level texts use the mandant-only scope and add the import note. The
                // blocked-copy case again ends after its blocking sentence.
                case InfoTextTyp.MandantZuordnungBearbeiten:
                    infoText = INFO_ZUORDNUNG_VORHANDEN;
                    infoText += "Beim Speichern wird diese geändert. ";
                    infoText += INFO_AUSWIRKUNG_MANDANT;
                    infoText += INFO_IMPORT_NICHTS;
                    break;
                case InfoTextTyp.MandantZuordnungKopieVonStandard:
                case InfoTextTyp.MandantZuordnungKopieVonIndividuell:
                    infoText = INFO_ZUORDNUNG_VORHANDEN;
                    infoText += "Beim Bearbeiten wird eine Kopie für den Mandanten angelegt. ";
                    infoText += INFO_AUSWIRKUNG_MANDANT;
                    infoText += INFO_IMPORT_NICHTS;
                    break;
                case InfoTextTyp.MandantZuordnungKopieBereitsVorhanden:
                    infoText = INFO_ZUORDNUNG_VORHANDEN;
                    infoText += "Die Zuordnung kann nicht bearbeitet werden, da bereits am Mandanten eine Zuordnung für diese Einstellungen existiert.";
                    break;
                case InfoTextTyp.MandantZuordnungNeuanlage:
                    infoText = INFO_ZUORDNUNG_NICHT_VORHANDEN;
                    infoText += "Beim Speichern wird eine neue Zurodnung für den Mandanten angelegt. ";
                    infoText += INFO_AUSWIRKUNG_MANDANT;
                    infoText += INFO_IMPORT_NICHTS;
                    break;
                // Standard and KR-standard editing share a fixed text that starts with
                // StandardProgrammVerbindungAdmin=1. It has no existence prefix or scope sentence.
                case InfoTextTyp.StandardZuordnungBearbeiten:
                case InfoTextTyp.KrStandardZuordnungBearbeiten:
                    infoText = "StandardProgrammVerbindungAdmin=1; ";
                    infoText += "!Standardzuordnung wird bearbeitet!";
                    break;
                case InfoTextTyp.StandardZuordnungNeuanlage:
                case InfoTextTyp.KrStandardZuordnungNeuanlage:
                    infoText = "StandardProgrammVerbindungAdmin=1";
                    infoText += "!Standardzuordnung wird angelegt!";
                    break;
            }

            return infoText.Length > 0 ? Constants.cErrOk : 1;
        }

        #region Steuerung
        /// <summary>
        /// Holds flags for one movement's account fields: whether Konto and GegenKonto are active,
        /// whether each is limited to asset accounts, and whether uebergreifendeZuordnungAktiv
        /// applies. It also records whether the movement needs no asset assignment and whether
        /// several assignments are allowed.
        /// </summary>
        public struct AnzeigeSteuerung
        {
            public bool nurAnlageKontenKonto;
            public bool KontoAktiv;
            public bool nurAnlageKontenGegenKonto;
            public bool GegenKontoAktiv;
            public bool uebergreifendeZuordnungAktiv;
            public bool ohneAnlZuordnung;
            public bool erlaubeMehrfachZuordnung;

            /// <summary>
            /// With initDefault true, Konto, GegenKonto and uebergreifendeZuordnungAktiv are
            /// active. With false, every flag is cleared. Both paths leave the asset-account
            /// limits, ohneAnlZuordnung and erlaubeMehrfachZuordnung false.
            /// </summary>
            public AnzeigeSteuerung(bool initDefault)
            {
                this.erlaubeMehrfachZuordnung = false;
                if (initDefault)
                {
                    nurAnlageKontenKonto = false;
                    KontoAktiv = true;
                    nurAnlageKontenGegenKonto = false;
                    GegenKontoAktiv = true;
                    uebergreifendeZuordnungAktiv = true;
                    ohneAnlZuordnung = false;
                }
                else
                {
                    nurAnlageKontenKonto = false;
                    KontoAktiv = false;
                    nurAnlageKontenGegenKonto = false;
                    GegenKontoAktiv = false;
                    uebergreifendeZuordnungAktiv = false;
                    ohneAnlZuordnung = false;
                }
            }
        };

        /// <summary>
        /// Writes the flags for bewegung into steuerung and returns Constants.cErrOk for every
        /// value, because the default branch covers all movements not listed.
        /// uebergreifendeZuordnungAktiv and erlaubeMehrfachZuordnung are reset first.
        /// ohneAnlZuordnung is set only for IAB movements; every other movement keeps the caller's
        /// value, so start from a struct built by the constructor.
        /// </summary>
        public static int GetSteuerung(AnlEnums.Bewegung bewegung, bool uebergreifendeZuordnung, ref AnzeigeSteuerung steuerung)
        {
            int ret_gd = Constants.cErrFailed;
            steuerung.uebergreifendeZuordnungAktiv = true;
            steuerung.erlaubeMehrfachZuordnung = false;

            switch (bewegung)
            {
                // For AfA, GWG and the other movements listed here, Konto stays free and
                // GegenKonto is limited to asset accounts. GegenKonto is disabled when
                // uebergreifendeZuordnung is set. Example: AfA with uebergreifendeZuordnung true
                // gives KontoAktiv true, GegenKontoAktiv false and nurAnlageKontenGegenKonto true.
                case AnlEnums.Bewegung.AfA:
                case AnlEnums.Bewegung.SofortGWG:
                case AnlEnums.Bewegung.PoolGWG:
                case AnlEnums.Bewegung.SAfA:
                case AnlEnums.Bewegung.SAfAPar7g:
                case AnlEnums.Bewegung.TAfA:
                case AnlEnums.Bewegung.AfaA:
                case AnlEnums.Bewegung.Par7g:
                case AnlEnums.Bewegung.Zusch:
                case AnlEnums.Bewegung.Par6b:
                case AnlEnums.Bewegung.Indiv:
                    steuerung.nurAnlageKontenKonto = false;
                    steuerung.nurAnlageKontenGegenKonto = true;
                    steuerung.KontoAktiv = true;
                    steuerung.GegenKontoAktiv = uebergreifendeZuordnung ? false : true;
                    ret_gd = Constants.cErrOk;
                    break;
                // Disposal movements receive exactly the same flags as the group above.
                case AnlEnums.Bewegung.Abgang_Gewinn:
                case AnlEnums.Bewegung.Abgang_Verlust:
                case AnlEnums.Bewegung.SoPoSAfA_Abgang:
                case AnlEnums.Bewegung.SoPoPar7g_Abgang:
                    steuerung.nurAnlageKontenKonto = false;
                    steuerung.nurAnlageKontenGegenKonto = true;
                    steuerung.KontoAktiv = true;
                    steuerung.GegenKontoAktiv = uebergreifendeZuordnung ? false : true;
                    ret_gd = Constants.cErrOk;
                    break;
                // Proceeds movements are the only ones that allow several assignments. Konto is
                // disabled, and GegenKonto is active and open to all accounts.
                case AnlEnums.Bewegung.Erloes_Gewinn:
                case AnlEnums.Bewegung.Erloes_Verlust:
                    steuerung.erlaubeMehrfachZuordnung = true;
                    steuerung.nurAnlageKontenKonto = false;
                    steuerung.nurAnlageKontenGegenKonto = false;
                    steuerung.KontoAktiv = false;
                    steuerung.GegenKontoAktiv = true;
                    ret_gd = Constants.cErrOk;
                    break;
                // Zuschr movements limit Konto to asset accounts. With uebergreifendeZuordnung,
                // Konto is disabled; otherwise both fields stay active.
                case AnlEnums.Bewegung.Zuschr:
                case AnlEnums.Bewegung.ZuschrSAfA:
                    if (uebergreifendeZuordnung)
                    {
                        steuerung.nurAnlageKontenKonto = true;
                        steuerung.KontoAktiv = false;
                        steuerung.nurAnlageKontenGegenKonto = false;
                        steuerung.GegenKontoAktiv = true;
                    }
                    else
                    {
                        steuerung.nurAnlageKontenKonto = true;
                        steuerung.KontoAktiv = true;
                        steuerung.nurAnlageKontenGegenKonto = false;
                        steuerung.GegenKontoAktiv = true;
                    }
                    ret_gd = Constants.cErrOk;
                    break;
                // IAB movements enable both fields without limits and set ohneAnlZuordnung. This
                // is the only branch that sets ohneAnlZuordnung.
                case AnlEnums.Bewegung.IABBildung:
                case AnlEnums.Bewegung.IABAufloesung:
                case AnlEnums.Bewegung.IABRueckgaengigmachung:
                case AnlEnums.Bewegung.IABAufloesungJahr1:
                case AnlEnums.Bewegung.IABAufloesungJahr2:
                case AnlEnums.Bewegung.IABAufloesungJahr3:
                case AnlEnums.Bewegung.IABRueckgaengigmachungJahr1:
                case AnlEnums.Bewegung.IABRueckgaengigmachungJahr2:
                case AnlEnums.Bewegung.IABRueckgaengigmachungJahr3:
                case AnlEnums.Bewegung.IABAufloesungJahr4:
                case AnlEnums.Bewegung.IABRueckgaengigmachungJahr4:
                    steuerung.nurAnlageKontenKonto = false;
                    steuerung.KontoAktiv = true;
                    steuerung.nurAnlageKontenGegenKonto = false;
                    steuerung.GegenKontoAktiv = true;
                    steuerung.uebergreifendeZuordnungAktiv = true;
                    steuerung.ohneAnlZuordnung = true;
                    ret_gd = Constants.cErrOk;
                    break;
                default: // alle anderen
                    steuerung.nurAnlageKontenKonto = false;
                    steuerung.KontoAktiv = true;
                    steuerung.nurAnlageKontenGegenKonto = false;
                    steuerung.GegenKontoAktiv = true;
                    ret_gd = Constants.cErrOk;
                    break;
            }

            return ret_gd;
        }

        #endregion

        #region Standard Methoden
        /// <summary>
        /// Matches on movement, assignment account and status only, so Konto and GegenKonto filter
        /// nothing.
        /// </summary>
        public AnlFibuZuordnung FindZuordnung(AnlEnums.Bewegung bewegung, double zuordnungsKonto, AnlEnums.ZuordnungsStatus status)
        {
            return FindZuordnung(bewegung, zuordnungsKonto, null, null, status);
        }

        /// <summary>
        /// Chooses the collection for status and returns its first matching entry, using List.Find.
        /// An entry matches when its movement and status are equal to the arguments and either its
        /// Zuordnung equals zuordnungsKonto or its non-empty ZuordnungTax equals that account's
        /// taxonomy ID. A non-null konto or gegenKonto must also match, by number or by taxonomy
        /// ID. Returns null when nothing matches or when the collection is not a
        /// List&lt;AnlFibuZuordnung&gt;.
        /// </summary>
        public AnlFibuZuordnung FindZuordnung(AnlEnums.Bewegung bewegung, double zuordnungsKonto, double? konto, double? gegenKonto, AnlEnums.ZuordnungsStatus status)
        {
            List<AnlFibuZuordnung> list = null;
            string sTaxonomie = "";
            string sTaxonomieKonto = "";
            string sTaxonomieGegenKonto = "";

            // Fetched for every status. The return code is ignored; an ID that stays empty simply
            // switches off the taxonomy comparison for the assignment account.
            GetKontoTaxonomieID(zuordnungsKonto, ref sTaxonomie);

            // Taxonomy IDs for konto and gegenKonto are looked up only for the combined view. For
            // other statuses they stay empty, so those filters match on the account number only.
            if (status == AnlEnums.ZuordnungsStatus.Kombiniert)
            {
                if (konto != null)
                {
                    GetKontoTaxonomieID(konto.Value, ref sTaxonomieKonto);
                }

                if (gegenKonto != null)
                {
                    GetKontoTaxonomieID(gegenKonto.Value, ref sTaxonomieGegenKonto);
                }
            }

            // Kombiniert and any status not listed search the combined collection. The predicate
            // still requires each entry's own status to equal status.
            switch (status)
            {
                case AnlEnums.ZuordnungsStatus.Individuell:
                    list = ZuordnungenIndividuell as List<AnlFibuZuordnung>;
                    break;
                case AnlEnums.ZuordnungsStatus.Mandant:
                    list = ZuordnungenMandant as List<AnlFibuZuordnung>;
                    break;
                case AnlEnums.ZuordnungsStatus.Standard:
                    list = ZuordnungenStandard as List<AnlFibuZuordnung>;
                    break;
                default:
                    list = ZuordnungenKombiniert as List<AnlFibuZuordnung>;
                    break;
            }

            AnlFibuZuordnung zuordnung = null;
            if (list != null)
            {
                // Example: bewegung AfA, zuordnungsKonto 100, konto 200, gegenKonto null, status
                // Mandant. An entry with Zuordnung 100 and Konto 200 matches. One with Zuordnung
                // 100 and Konto 300 does not, because sTaxonomieKonto stays empty outside
                // Kombiniert.
                zuordnung = list.Find(delegate (AnlFibuZuordnung itZuordnung)
                {
                    bool found = false;
                    bool bZuordnungGefunden = false;

                    // Bewegungsart und Zuordnungskonto einmal pruefen
                    if (itZuordnung.Bewegung == bewegung && itZuordnung.Zuordnung == zuordnungsKonto && itZuordnung.ZuordnungsStatus == status)
                    {
                        bZuordnungGefunden = true;
                    }

                    // Bewegungsart und Zuordnungskonto beim TAX-Konto pruefen
                    if (bZuordnungGefunden == false && sTaxonomie.Length > 0 && itZuordnung.ZuordnungTax.Length > 0 && sTaxonomie.Equals(itZuordnung.ZuordnungTax) && itZuordnung.Bewegung == bewegung && itZuordnung.ZuordnungsStatus == status)
                    {
                        bZuordnungGefunden = true;
                    }

                    if (bZuordnungGefunden == true)
                    {
                        found = true;
                        // After a Zuordnung match, found starts true, so a null konto and a null
                        // gegenKonto accept any entry. Each non-null filter can only turn found
                        // false.
                        if (konto != null)
                        {
                            found = false;
                            double? dKonto = konto;

                            // Matches on the account number or on a non-empty taxonomy ID.
                            if (dKonto == itZuordnung.Konto || (sTaxonomieKonto.Length > 0 && sTaxonomieKonto.Equals(itZuordnung.KontoTax)))
                            {
                                found = true;
                            }
                        }

                        // Checked only when the konto test passed, so both filters must hold.
                        if (found == true && gegenKonto != null)
                        {
                            found = false;

                            double? dGegenKonto = gegenKonto;

                            if (dGegenKonto == itZuordnung.GegenKonto || (sTaxonomieGegenKonto.Length > 0 && sTaxonomieGegenKonto.Equals(itZuordnung.GegenKontoTax)))
                            {
                                found = true;
                            }
                        }
                    }
                    return found;
                });
            }

            return zuordnung;
        }

        /// <summary>
        /// True when the three-argument FindZuordnung finds an entry. Konto and GegenKonto play no
        /// part.
        /// </summary>
        public bool ExistsZuordnung(AnlEnums.Bewegung bewegung, double konto, AnlEnums.ZuordnungsStatus status)
        {
            if (FindZuordnung(bewegung, konto, status) != null)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Returns false for every argument.
        /// </summary>
        public bool HasChanged(AnlFibuZuordnung zuordnung)
        {
            return false;
        }

        /// <summary>
        /// Sets Konto, GegenKonto, booking text and standard flag while holding the entry's lock.
        /// Returns cErrFailed for a null entry or a failed Lock; otherwise it returns the result of
        /// CommitUpdate. The lock is released after the commit, whatever the commit returns.
        /// </summary>
        public int ChangeZuordnung(AnlFibuZuordnung zuordnung, double Konto, double GegenKonto, string buchungsText, bool bStandardZuordnung)
        {
            int err_code = Constants.cErrFailed;

            if (zuordnung != null)
            {
                if (zuordnung.Lock() == Constants.cErrOk)
                {
                    if (zuordnung.BeginUpdate() == Constants.cErrOk)
                    {
                        zuordnung.Konto = Konto;
                        zuordnung.GegenKonto = GegenKonto;
                        zuordnung.BuchungsText = buchungsText;
                        // The lock and update are already held here, so
                        // SaveStandardZuordnungEinstellung neither commits nor unlocks this entry.
                        // The CommitUpdate below stores its flag change together with the account
                        // fields.
                        SaveStandardZuordnungEinstellung(zuordnung, bStandardZuordnung);
                    }
                    err_code = zuordnung.CommitUpdate();
                    zuordnung.UnLock();
                }
            }

            return err_code;
        }

        /// <summary>
        /// Follows the same sequence as the numeric overload, but writes taxonomy IDs into KontoTax
        /// and GegenKontoTax and leaves the account numbers unchanged.
        /// </summary>
        public int ChangeZuordnung(AnlFibuZuordnung zuordnung, string KontoTax, string GegenKontoTax, string buchungsText, bool bStandardZuordnung)
        {
            int err_code = Constants.cErrFailed;

            if (zuordnung != null)
            {
                if (zuordnung.Lock() == Constants.cErrOk)
                {
                    if (zuordnung.BeginUpdate() == Constants.cErrOk)
                    {
                        zuordnung.KontoTax = KontoTax;
                        zuordnung.GegenKontoTax = GegenKontoTax;
                        zuordnung.BuchungsText = buchungsText;
                        SaveStandardZuordnungEinstellung(zuordnung, bStandardZuordnung);
                    }
                    err_code = zuordnung.CommitUpdate();
                    zuordnung.UnLock();
                }
            }

            return err_code;
        }

        /// <summary>
        /// Sets StandardZuordnung. When the flag becomes true, clears it on every other entry in
        /// the same level collection with the same movement, leaving one standard entry per
        /// movement there. The method can be called with or without the entry already locked and in
        /// update; it acquires only what the caller has not, and closes only what it acquired
        /// itself.
        /// </summary>
        public void SaveStandardZuordnungEinstellung(AnlFibuZuordnung zuordnung, bool isStandardZuordnung)
        {
            int err_code = Constants.cErrOk;
            // These flags stay true when the caller already holds the lock or update. They are set
            // false when this method acquires them, and false means the method must close them
            // itself.
            bool bLockedByThis = true;
            bool bModeByThis = true;

            // wenn die Zuordnung noch nicht auf geschrieben werden kann (Lock+BeginUpdate noch nicht ausgefuehrt)
            if (!zuordnung.IsLocked)
            {
                bLockedByThis = false;
                err_code = zuordnung.Lock();
            }

            if (err_code == Constants.cErrOk && !zuordnung.IsInUpdate)
            {
                bModeByThis = false;
                err_code = zuordnung.BeginUpdate();
            }

            if (err_code == Constants.cErrOk)
            {
                zuordnung.StandardZuordnung = isStandardZuordnung;
                if (isStandardZuordnung)
                {
                    ICollection<AnlFibuZuordnung> zuordnungen = null;
                    // Kombiniert or any other status leaves zuordnungen null, and the foreach
                    // below then has nothing to clear. Only the three concrete levels are handled.
                    switch (zuordnung.ZuordnungsStatus)
                    {
                        case AnlEnums.ZuordnungsStatus.Individuell:
                            zuordnungen = ZuordnungenIndividuell;
                            break;
                        case AnlEnums.ZuordnungsStatus.Mandant:
                            zuordnungen = ZuordnungenMandant;
                            break;
                        case AnlEnums.ZuordnungsStatus.Standard:
                            zuordnungen = ZuordnungenStandard;
                            break;
                    }
                    // Each entry to clear recurses with false. That call locks, updates, commits
                    // and unlocks the entry itself, because the entry is not held yet. With false,
                    // the recursion goes no deeper.
                    foreach (var itZuordnung in zuordnungen ?? new List<AnlFibuZuordnung>())
                    {
                        // ReferenceEquals skips the entry being marked, so it is not cleared again
                        // straight away.
                        if (itZuordnung.StandardZuordnung && itZuordnung.Bewegung == zuordnung.Bewegung && !ReferenceEquals(itZuordnung, zuordnung))
                        {
                            SaveStandardZuordnungEinstellung(itZuordnung, false);
                        }
                    }
                }
            }

            // wenn BeginUpdate in dieser Methode zuvor ausgefuehrt wurde, auch wieder abschliessen
            if (!bModeByThis)
            {
                // Runs only when this method called BeginUpdate. On success the flag change is
                // committed; if BeginUpdate failed, the update is aborted.
                if (err_code == Constants.cErrOk)
                    zuordnung.CommitUpdate();
                else
                    zuordnung.AbortUpdate();
            }
            // gleichermassen auch bei Lock verfahren, da wenn das Lock in dieser Methode zuvor ausgefuehrt wurde, auch wieder freigegeben werden muss.
            if (!bLockedByThis)
            {
                zuordnung.UnLock();
            }
        }
        #endregion
    }

    /// <summary>
    /// Declares what the base class works against: per-level assignment collections, account and
    /// taxonomy lookup, creation and deletion, calculatory assignments, initialisation by mandant
    /// and chart of accounts, and locking per level.
    /// </summary>
    public abstract class IAnlFibuZuordnungsManager : IDisposable
    {
        #region Abstrakte Properties
        /// <summary>
        /// FindZuordnung searches this collection for Kombiniert and any status it does not list,
        /// but only if the collection is a List&lt;AnlFibuZuordnung&gt;.
        /// </summary>
        public abstract ICollection<AnlFibuZuordnung> ZuordnungenKombiniert { get; }
        /// <summary>
        /// FindZuordnung reads the three level collections through an as conversion to List.
        /// SaveStandardZuordnungEinstellung reads them as any ICollection.
        /// </summary>
        public abstract ICollection<AnlFibuZuordnung> ZuordnungenStandard { get; }
        public abstract ICollection<AnlFibuZuordnung> ZuordnungenIndividuell { get; }
        public abstract ICollection<AnlFibuZuordnung> ZuordnungenMandant { get; }
        public abstract ICollection<KontoItem> MandantenKonten { get; }
        #endregion

        #region Abstrakte Methoden
        // BOTest: BOTest_AnlFibuZuordnung.TestCreate
        public abstract int Create(
            AnlEnums.Bewegung bewegung,
            double zuordnungsKonto,
            double konto,
            double gegenKonto,
            string buchungsText,
            AnlEnums.ZuordnungsStatus status,
            ref AnlFibuZuordnung zuordnung);

        // BOTest: BOTest_AnlFibuZuordnung.TestDelete
        public abstract int Delete(AnlFibuZuordnung zuordnung);

        // Durchsucht die Anlagenbuchhaltung(true) oder die FiBu(false) nach Konten und gibt das gefundene Konto zurueck.
        // BOTest: BOTest_AnlFibuZuordnung.TestSelectFibuKonto
        public abstract int SelectFibuKonto(bool anlageKonten, ref double konto, ref String kontoBezeichnung);

        public abstract bool IsAnlagenKonto(double konto);

        // BOTest: BOTest_AnlFibuZuordnung.TestGetKontoBezeichnung
        public abstract int GetKontoBezeichnung(double konto, ref String kontoBezeichnung);

        /// <summary>
        /// FindZuordnung passes in an empty string and treats a taxID that is still empty as "no
        /// taxonomy match". FindZuordnung does not check the return code.
        /// </summary>
        public abstract int GetKontoTaxonomieID(double konto, ref string taxID);

        public abstract void Dispose();

        public abstract int Init(int mandantNr, int kontenrahmenNr, int krVersionIndex);

        public abstract void SetDirty();

        public abstract DateTime GetWJVon();
        public abstract DateTime GetWJBis();

        // BOTest: BOTest_AnlFibuZuordnung.TestGetKalkulatorischeZuordnung
        /// <summary>
        /// Gibt die kalkulatorische Zuordnung zurueck. 
        /// (Bewegung.Kalkulatorisch)
        /// </summary>
        /// <param name="status">zuordnung für mandant oder kr</param>
        /// <returns>zugeordnete konten</returns>
        public abstract int GetKalkulatorischeZuordnung(
            AnlEnums.ZuordnungsStatus status,
            out double KontoKalkulatorisch,
            out double KontoKalkVerrechnung,
            out double GegenKontoKalkVerrechnung
            );


        // BOTest: BOTest_AnlFibuZuordnung.TestGetKalkulatorischeZuordnung
        /// <summary>
        /// Setzt die kalkulatorische Zuordnung. 
        /// (Bewegung.Kalkulatorisch)
        /// </summary>
        /// <param name="status">zuordnung für mandant oder kr</param>
        /// <returns>zugeordnete konten</returns>
        public abstract int SetKalkulatorischeZuordnung(
            AnlEnums.ZuordnungsStatus status,
            double KontoKalkulatorisch,
            double KontoKalkVerrechnung,
            double GegenKontoKalkVerrechnung
            );


        /// <summary>
        /// String counterpart of GetKalkulatorischeZuordnung for the same three accounts.
        /// </summary>
        public abstract int GetKalkulatorischeZuordnungTax(
            AnlEnums.ZuordnungsStatus status,
            out string KontoKalkulatorisch,
            out string KontoKalkVerrechnung,
            out string GegenKontoKalkVerrechnung
            );


        public abstract int SetKalkulatorischeZuordnungTax(
            AnlEnums.ZuordnungsStatus status,
            string KontoKalkulatorisch,
            string KontoKalkVerrechnung,
            string GegenKontoKalkVerrechnung
            );



        public abstract bool KontenrahmenHatStandardSteuerung(int nKr);


        // BOTest: BOTest_AnlFibuZuordnung.TestDeleteMandantenSteuerung
        /// <summary>
        /// loescht die mandantenabhaengige steuerung. danach wird wieder auf die
        /// standardzuordnung verwiesen.
        /// </summary>
        /// <returns>err/warn-code</returns>
        public abstract int DeleteMandantenSteuerung();

        /// <summary>
        /// Locks a whole level. This differs from the per-entry Lock on AnlFibuZuordnung that
        /// ChangeZuordnung and SaveStandardZuordnungEinstellung use.
        /// </summary>
        public abstract int Lock(AnlEnums.ZuordnungsStatus ebene);
        public abstract int UnLock(AnlEnums.ZuordnungsStatus ebene);
        public abstract bool IsLocked(AnlEnums.ZuordnungsStatus ebene);


        #endregion
    }

    /// <summary>
    /// Holds the number and description of one account. The number is a double, like the account
    /// parameters throughout this file.
    /// </summary>
    public class KontoItem
    {
        double _nummer;
        public double Nummer { get { return _nummer; } set { _nummer = value; } }
        string _bezeichnung;
        public string Bezeichnung { get { return _bezeichnung; } set { _bezeichnung = value; } }
    }

    static class Static
    {
        /// <summary>
        /// Trace source shared within the assembly, named after the executing assembly and created
        /// once, when Static is first used.
        /// </summary>
        internal static TraceSource Trace = new TraceSource(Assembly.GetExecutingAssembly().GetName().Name);
    }
}
