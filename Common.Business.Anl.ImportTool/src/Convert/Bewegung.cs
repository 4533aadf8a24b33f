/*
 * Turns one imported asset movement row into a movement on an asset of the target fixed-asset
 * model. ReadDataRow fills the properties through the column table and settles amount-dependent
 * transfer keys. ImportToSoftware then drops cancelled rows, out-of-year rows and deduction detail
 * rows, locks the asset with BeginUpdate and picks a routine by the type from
 * ConvertStringToBuchungsTyp. It releases the asset with CommitUpdate afterwards. Several routines
 * take the full list of the asset's imported rows to find sibling rows with the same key, date and
 * external ID that carry AK/HK deduction details. CalcBetraege is the shared rule that turns the
 * nullable source amounts into the AK/HK, AfA and special AfA figures handed to the target model.
 */
using Dorrinex.BusinessModel.Anl.AnlConnect;
using Common.Business.Anl.ImportTool.Configuration;
using Common.Business.Anl.ImportTool.IndividualSoftwareHacks;
using Common.Business.Anl.ImportTool.Properties;
using WeldeVia.Definitions.Anl;
using System;
using System.Collections.Generic;
using IBewegung = WeldeVia.Definitions.Anl.IBewegung;
using IAnlWirtschaftsjahr = WeldeVia.Definitions.Anl.IAnlWirtschaftsjahr;
using IWirtschaftsgut = WeldeVia.Definitions.Anl.IWirtschaftsgut;

namespace Common.Business.Anl.ImportTool.Convert
{
    /// <summary>
    /// One row of the movement table. An instance is created per asset with its unique ID, filled
    /// by ReadDataRow and then imported with ImportToSoftware. Most amounts are nullable so that a
    /// missing source value can be told apart from zero, and the import routines branch on exactly
    /// that difference.
    /// </summary>
    public class Bewegung : VistaDBObject
    {
        /// <summary>
        /// Compared with == between rows to pair a movement with its AK/HK deduction rows; two rows
        /// whose IDs are both null count as the same.
        /// </summary>
        public ulong? ExterneID { get; set; }
        /// <summary>
        /// Read from AFAVAR_NUMMER; when the row gives none, ReadDataRow falls back to the variant
        /// passed to it, unless that is 0.
        /// </summary>
        public ulong? VarianteID { get; private set; }
        public ulong? LaufendeNummer { get; private set; }
        /// <summary>
        /// Set by the constructor and also read from WG_ID, the only column entry with extra
        /// arguments.
        /// </summary>
        private ulong _uniqueWGId;
        public ulong UniqueWGId
        {
            get { return _uniqueWGId; }
            set { _uniqueWGId = value; }
        }
        public ulong MandantID { get; set; }
        public ulong? FoerdergeberNummer { get; set; }
        /// <summary>
        /// Movement key text such as BUSCHL_VORTRAG. ReadDataRow may rewrite it before import, and
        /// ConvertStringToBuchungsTyp maps it to a BuchungTyp.
        /// </summary>
        public string BuSchl { get; set; }
        /// <summary>
        /// When set, marks the row as an AK/HK deduction detail. It refines the type chosen in
        /// ConvertStringToBuchungsTyp and is what ImportToSoftware and ImportBetriebspruefung use
        /// to tell detail rows from their main row.
        /// </summary>
        public string AKHKAbzugsArt { get; set; }
        public DateTime? Datum { get; set; }
        /// <summary>
        /// General amount whose use depends on the key; CalcBetraege, HandleSAfA, the grant branch
        /// of ImportToSoftware and ReadDataRow each read it with their own precedence.
        /// </summary>
        public decimal? Betrag { get; set; }
        public decimal? AKHKBetrag { get; set; }
        /// <summary>
        /// Book value; several routines derive AfA as AK/HK minus this value when no AfA amount is
        /// given.
        /// </summary>
        public decimal? BWBetrag { get; set; }
        public decimal? AfABetrag { get; set; }
        public decimal? SAfABetrag { get; set; }
        public decimal? IABBetrag { get; set; }
        public string BuchungsText { get; set; }
        public string AfAAbgangModus { get; set; }
        public string AfAIndividuell { get; set; }
        /// <summary>
        /// End of a shift-use item, passed unchanged to AddSchichtItem and allowed to be null.
        /// </summary>
        public DateTime? SchichtEnde { get; set; }
        /// <summary>
        /// Rate in percent; only exactly 25 and 50 select a specific shift kind in
        /// ImportSchichtZuschlag.
        /// </summary>
        public double? SchichtZuschlagsSatz { get; set; }
        public ulong? UmbuchKonto { get; set; }
        public ulong? UmbuchKostenstelle { get; set; }
        public ulong? UmbuchKostentraeger { get; set; }
        public ulong? UmbuchStandort { get; set; }
        public ulong? UmbuchAnlagennummer { get; set; }
        public ulong? UmbuchZusatznummer { get; set; }
        /// <summary>
        /// For the OneFile source, ReadDataRow overwrites these three with the transfer target
        /// values just read.
        /// </summary>
        public ulong? OriginalUmbuchKonto { get; set; }
        public ulong? OriginalUmuchAnlagennummer { get; set; }
        public ulong? OriginalUmbuchZusatznummer { get; set; }
        public decimal? Erloes { get; set; }
        public string ErloesTyp { get; set; }
        public string IABId { get; set; }
        public ulong? IABAnschaffungId { get; set; }
        /// <summary>
        /// BEW_STATUS_STORNIERT makes ImportToSoftware skip the row; BEW_STATUS_VERBUCHT is copied
        /// as booked status when the import options allow it.
        /// </summary>
        public string Status { get; set; }
        /// <summary>
        /// Only the exact text BOOL_TRUE has an effect, in UpdateBetriebspruefung.
        /// </summary>
        public string InBeginnWertenBeruecksichtigen { get; set; }
        /// <summary>
        /// Verweis auf den ursprünglich stornierten Buchungsvorgang
        /// </summary>
        public ulong? OriginalStornoBelegLaufendeNummer { get; set; }
        private const string _TABLE_NAME = "Bewegung";
        public static string TABLE_NAME { get { return _TABLE_NAME; } }
        /// <summary>
        /// Maps each column of the Bewegung table to a property. The first value is the column, the
        /// second matches a property name of this class exactly, including
        /// OriginalUmuchAnlagennummer, and the third names the column type. Keep column and
        /// property names in step when renaming. GetCols and Columns both return this one array.
        /// </summary>
        private static readonly VistaDBCol[] _columns = new VistaDBCol[]{
            new VistaDBCol("BEW_ID", "ExterneID", "BigInt", 1),
            new VistaDBCol("MDT_ID", "MandantID", "BigInt", 1),
            new VistaDBCol("AFAVAR_NUMMER", "VarianteID", "BigInt", 1),
            new VistaDBCol("WG_ID", "UniqueWGId", "BigInt", 1, true, false, VistaDBCol.ValidationTypeEnum.Undefined),
            new VistaDBCol("BEW_SCHLUESSEL", "BuSchl", "Text", 1),
            new VistaDBCol("BEW_LAUFENDE_NUMMER", "LaufendeNummer", "BigInt", 1),
            new VistaDBCol("BEW_AKHK_ABZUG_ART", "AKHKAbzugsArt", "Text", 1),
            new VistaDBCol("BEW_DATUM", "Datum", "DateTime", 1),
            new VistaDBCol("BEW_BETRAG", "Betrag", "Money", 1),
            new VistaDBCol("BEW_AKHK_BETRAG", "AKHKBetrag", "Money", 1),
            new VistaDBCol("BEW_BW_BETRAG", "BWBetrag", "Money", 1),
            new VistaDBCol("BEW_AFA_BETRAG", "AfABetrag", "Money", 1),
            new VistaDBCol("BEW_SAFA_BETRAG", "SAfABetrag", "Money", 1),
            new VistaDBCol("BEW_BUCHUNGSTEXT", "BuchungsText", "Text", 1),
            new VistaDBCol("BEW_IAB_BETRAG", "IABBetrag", "Money", 1),
            new VistaDBCol("BEW_FOERDERGEBER_NUMMER", "FoerdergeberNummer", "BigInt", 1),
            new VistaDBCol("BEW_AFA_ABGANG", "AfAAbgangModus", "Text", 1),
            new VistaDBCol("BEW_AFA_INDIVIDUELL", "AfAIndividuell", "Text", 1),
            new VistaDBCol("BEW_VERKAUFSERLOES", "Erloes", "Money", 1),
            new VistaDBCol("BEW_VERKAUFSERLOES_TYP", "ErloesTyp", "Text", 1),
            new VistaDBCol("AFAVAR_SCHICHT_ENDE", "SchichtEnde", "DateTime", 1),
            new VistaDBCol("AFAVAR_SCHICHT_ZUSCHLAGSSATZ", "SchichtZuschlagsSatz", "Float", 1),
            new VistaDBCol("BEW_UMBUCH_KONTO", "UmbuchKonto", "BigInt", 1),
            new VistaDBCol("BEW_UMBUCH_KOSTENSTELLE", "UmbuchKostenstelle", "BigInt", 1),
            new VistaDBCol("BEW_UMBUCH_KOSTENTRAEGER", "UmbuchKostentraeger", "BigInt", 1),
            new VistaDBCol("BEW_UMBUCH_STANDORT", "UmbuchStandort", "BigInt", 1),
            new VistaDBCol("BEW_UMBUCH_ANLAGENNUMMER", "UmbuchAnlagennummer", "BigInt", 1),
            new VistaDBCol("BEW_UMBUCH_ZUSATZNUMMER", "UmbuchZusatznummer", "BigInt", 1),

            new VistaDBCol("BEW_UMBUCH_KONTO_ORIGINAL", "OriginalUmbuchKonto", "BigInt", 1),
            new VistaDBCol("BEW_UMBUCH_ANLAGENNUMMER_ORIGINAL", "OriginalUmuchAnlagennummer", "BigInt", 1),
            new VistaDBCol("BEW_UMBUCH_ZUSATZNUMMER_ORIGINAL", "OriginalUmbuchZusatznummer", "BigInt", 1),
            new VistaDBCol("BEW_IAB_ID", "IABId", "Text", 1),
            new VistaDBCol("BEW_IAB_ANSCHAFFUNG_ID", "IABAnschaffungId", "BigInt", 1),
            new VistaDBCol("BEW_STATUS", "Status", "Text", 1),
            new VistaDBCol("BEW_BERUECK_IN_BEGINNWERTEN", "InBeginnWertenBeruecksichtigen", "Text", 1),
            new VistaDBCol("BEW_STORNO_ORIGINAL_LAUFENDE_NUMMER", "OriginalStornoBelegLaufendeNummer", "BigInt", 1) };
        /// <summary>
        /// Gives the same array as GetCols to code that has no instance.
        /// </summary>
        internal static VistaDBCol[] Columns { get { return _columns; } }
        /// <summary>
        /// LINQ-alike Where
        /// </summary>
        private bool IsGleicheBewegungMitAKHKAbzug(Bewegung iter)
        {
            // Predicate for rows with the same key, date and external ID as this one that carry a
            // deduction kind. The nullable comparisons treat two nulls as equal, so two rows
            // without a date count as having the same date.
            if (iter.BuSchl == BuSchl)
            {
                DateTime? d1 = iter.Datum;
                DateTime? d2 = Datum;
                if (d1 == d2)
                {
                    ulong? u1 = iter.ExterneID;
                    ulong? u2 = ExterneID;
                    if (u1 == u2)
                    {
                        // Only deduction detail rows match here; the counterpart below matches
                        // only the main row.
                        return !string.IsNullOrEmpty(iter.AKHKAbzugsArt);
                    }
                }
            }

            return false;
        }
        /// <summary>
        /// LINQ-alike Where
        /// </summary>
        private bool IsGleicheBewegungOhneAKHKAbzug(Bewegung iter)
        {
            // Same grouping test, with the key checked after the date. It matches only the row
            // without a deduction kind, that is the main row of a group.
            DateTime? d1 = iter.Datum;
            DateTime? d2 = Datum;
            if (d1 == d2 && (iter.BuSchl == BuSchl))
            {
                ulong? u1 = iter.ExterneID;
                ulong? u2 = ExterneID;
                if (u1 == u2)
                {
                    return string.IsNullOrEmpty(iter.AKHKAbzugsArt);
                }
            }
            return false;
        }

        public override VistaDBCol[] GetCols()
        {
            return _columns;
        }

        public override string TableName
        {
            get { return _TABLE_NAME; }
        }

        /// <summary>
        /// Only the asset ID is set here; every other value stays null until ReadDataRow or a
        /// caller fills it.
        /// </summary>
        public Bewegung(ulong uniqueWGId)
        {
            _uniqueWGId = uniqueWGId;
        }

        public override void ReadDataRow(DataRow row, ulong afaVariante, VistaDBObject.DataSource dataSource)
        {
            // The base class fills the mapped properties first; every step after it adjusts the
            // values just read.
            base.ReadDataRow(row, afaVariante, dataSource);
            // For a single-file source the original transfer target is taken to be the transfer
            // target itself, so anything reading the Original values sees the same account, asset
            // and extra number.
            if (dataSource == DataSource.OneFile)
            {
                OriginalUmbuchKonto          = UmbuchKonto;
                OriginalUmuchAnlagennummer   = UmbuchAnlagennummer;
                OriginalUmbuchZusatznummer   = UmbuchZusatznummer;
            }
            // A variant given in the row wins. The value 0 is taken as no variant, so VarianteID
            // then stays null.
            if (VarianteID == null && afaVariante != 0)
            {
                VarianteID = afaVariante;
            }
            // The key is settled by the sign of the amount: negative gives transfer out (AB), zero
            // or positive transfer in (ZU). AKHKBetrag is checked after Betrag, so it decides when
            // both are present: Betrag 100 with AKHKBetrag -50 gives BUSCHL_TEILUMBUCHAB. Without
            // either amount the key stays as read, and ConvertStringToBuchungsTyp later logs it
            // and returns KeinGWG.
            if ("BUSCHL_TEILUMBUCH_BETRAGSABHAENGIG".Equals(BuSchl))
            {
                if (Betrag.HasValue)
                {
                    BuSchl = (Betrag.Value < 0m) ? "BUSCHL_TEILUMBUCHAB" : "BUSCHL_TEILUMBUCHZU";
                }
                if (AKHKBetrag.HasValue)
                {
                    BuSchl = (AKHKBetrag.Value < 0m) ? "BUSCHL_TEILUMBUCHAB" : "BUSCHL_TEILUMBUCHZU";
                }
            }
            // Same rule, but the sign comes from the source's original BEW_BETRAG and
            // BEW_AKHK_BETRAG values through GetSourceOriginalDecimalValue instead of the
            // properties. This block never runs after the one above, because that one always
            // leaves a different key.
            if ("BUSCHL_TEILUMBUCH_ORIGINAL_BETRAGSABHAENGIG".Equals(BuSchl))
            {
                decimal? originalBetrag = this.GetSourceOriginalDecimalValue("BEW_BETRAG");
                decimal? originalAKHKBetrag = this.GetSourceOriginalDecimalValue("BEW_AKHK_BETRAG");
                if (originalBetrag.HasValue)
                {
                    this.BuSchl = ((originalBetrag.Value < 0m) ? "BUSCHL_TEILUMBUCHAB" : "BUSCHL_TEILUMBUCHZU");
                }
                if (originalAKHKBetrag.HasValue)
                {
                    this.BuSchl = ((originalAKHKBetrag.Value < 0m) ? "BUSCHL_TEILUMBUCHAB" : "BUSCHL_TEILUMBUCHZU");
                }
            }
        }

        /// <summary>
        /// Returns true for the listed types. AfA, SAfA, both GWG types, Storno, KeinGWG and
        /// KumulierteSonderAfAAufloesung are not listed, so they give false like any other value.
        /// </summary>
        public static bool IsManuelleBewegung(BuchungTyp buchungsTyp)
        {
            bool result = false;
            switch (buchungsTyp)
            {
                case BuchungTyp.Vortrag:
                case BuchungTyp.Zugang:
                case BuchungTyp.TeilZugang:
                case BuchungTyp.VollAbgang:
                case BuchungTyp.TeilAbgang:
                case BuchungTyp.Nachbelastung:
                case BuchungTyp.TeilUmbuchungAb:
                case BuchungTyp.TeilUmbuchungZu:
                case BuchungTyp.VollUmbuchungAb:
                case BuchungTyp.VollUmbuchungZu:
                case BuchungTyp.Gutschrift:
                case BuchungTyp.TeilWert:
                case BuchungTyp.Abschreibung:
                case BuchungTyp.AfAA:
                case BuchungTyp.ZuschreibAfA:
                case BuchungTyp.ZuschreibSAfA:
                case BuchungTyp.Investitionsabzugsbetrag:
                case BuchungTyp.Zuschuss:
                case BuchungTyp.StilleReserven:
                case BuchungTyp.IndividuellerAkHkAbzug:
                case BuchungTyp.AKHKDefault:
                case BuchungTyp.AKHKEmissionsarm:
                case BuchungTyp.AKHKAkustisch:
                case BuchungTyp.AKHKGefahrstoffe:
                case BuchungTyp.Foerderung:
                    result = true;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Works in two steps: the key text picks a type, then, for the four AK/HK deduction types,
        /// a set deduction kind replaces it. An unknown key, null included, is logged and yields
        /// KeinGWG, the same as BUSCHL_KEIN. The second step reads AKHKAbzugsArt of the instance
        /// the method is called on, so call it on the row whose key is passed, as
        /// CreateVortragAKHKAbzuege does with b.
        /// </summary>
        public BuchungTyp ConvertStringToBuchungsTyp(string buchSchl)
        {
            BuchungTyp buchungsTyp = BuchungTyp.KeinGWG;
            switch (buchSchl)
            {
                case "BUSCHL_AFA":
                    buchungsTyp = BuchungTyp.AfA;
                    break;
                case "BUSCHL_AFA_GWG_SOFORT":
                    buchungsTyp = BuchungTyp.GWGSofort;
                    break;
                case "BUSCHL_AFA_GWG_POOL":
                    buchungsTyp = BuchungTyp.GWGPool;
                    break;
                case "BUSCHL_AUSSERPLANM_AFA":
                    buchungsTyp = BuchungTyp.AfAA;
                    break;
                // BUSCHL_BETRPRUEFUNG yields TeilWert, which ImportToSoftware sends to
                // ImportBetriebspruefung; BUSCHL_TEILWERTAFA further down yields Abschreibung
                // instead.
                case "BUSCHL_BETRPRUEFUNG":
                    buchungsTyp = BuchungTyp.TeilWert;
                    break;
                case "BUSCHL_FOERDERUNG":
                    buchungsTyp = BuchungTyp.Foerderung;
                    break;
                case "BUSCHL_GUTSCHRIFT":
                    buchungsTyp = BuchungTyp.Gutschrift;
                    break;
                case "BUSCHL_IAB":
                    buchungsTyp = BuchungTyp.Investitionsabzugsbetrag;
                    break;
                case "BUSCHL_INDIVAKHKABZUG":
                    buchungsTyp = BuchungTyp.IndividuellerAkHkAbzug; 
                    break;
                case "BUSCHL_NACHBELASTUNG":
                    buchungsTyp = BuchungTyp.Nachbelastung;
                    break;
                case "BUSCHL_SAFA":
                    buchungsTyp = BuchungTyp.SAfA;
                    break;
                case "BUSCHL_STILLERESERVEN":
                    buchungsTyp = BuchungTyp.StilleReserven;
                    break;
                case "BUSCHL_TEILABGANG":
                    buchungsTyp = BuchungTyp.TeilAbgang;
                    break;
                case "BUSCHL_TEILUMBUCHAB":
                    buchungsTyp = BuchungTyp.TeilUmbuchungAb;
                    break;
                case "BUSCHL_TEILUMBUCHZU":
                    buchungsTyp = BuchungTyp.TeilUmbuchungZu;
                    break;
                case "BUSCHL_TEILWERTAFA":
                    buchungsTyp = BuchungTyp.Abschreibung;
                    break;
                case "BUSCHL_TEILZUGANG":
                    buchungsTyp = BuchungTyp.TeilZugang;
                    break;
                case "BUSCHL_VOLLABGANG":
                    buchungsTyp = BuchungTyp.VollAbgang;
                    break;
                case "BUSCHL_VOLLUMBUCHAB":
                    buchungsTyp = BuchungTyp.VollUmbuchungAb;
                    break;
                case "BUSCHL_VOLLUMBUCHZU":
                    buchungsTyp = BuchungTyp.VollUmbuchungZu;
                    break;
                case "BUSCHL_VOLLZUGANG":
                    buchungsTyp = BuchungTyp.Zugang;
                    break;
                case "BUSCHL_ZUSCHREIBUG":
                    buchungsTyp = BuchungTyp.ZuschreibAfA;
                    break;
                case "BUSCHL_ZUSCHREIBUNGSAFA":
                    buchungsTyp = BuchungTyp.ZuschreibSAfA;
                    break;
                case "BUSCHL_ZUSCHUSS":
                    buchungsTyp = BuchungTyp.Zuschuss;
                    break;
                case "BUSCHL_VORTRAG":
                    buchungsTyp = BuchungTyp.Vortrag;
                    break;
                case "BUSCHL_SAFA_AUFL":
                    buchungsTyp = BuchungTyp.KumulierteSonderAfAAufloesung;
                    break;
                case "BUSCHL_STORNO":
                    buchungsTyp = BuchungTyp.Storno;
                    break;
                case "BUSCHL_KEIN":
                    buchungsTyp = BuchungTyp.KeinGWG;
                    break;
                default:
                    SoftwareImportHelper.ANLINTERNALLOG("Unerwartetes Ereignis.");
                    buchungsTyp = BuchungTyp.KeinGWG;
                    break;
            }
            // Example: key BUSCHL_ZUSCHUSS with deduction kind AKHKABZUG_IAB gives
            // Investitionsabzugsbetrag. A deduction kind outside the four cases keeps the type
            // from the first step. For every other type the deduction kind is ignored.
            if ((!string.IsNullOrEmpty(AKHKAbzugsArt)) && (((buchungsTyp == BuchungTyp.Investitionsabzugsbetrag) ||
                (buchungsTyp == BuchungTyp.Zuschuss) ||
                (buchungsTyp == BuchungTyp.StilleReserven) ||
                (buchungsTyp == BuchungTyp.IndividuellerAkHkAbzug))))
            {
                switch (AKHKAbzugsArt)
                {
                    case "AKHKABZUG_IAB":
                        buchungsTyp = BuchungTyp.Investitionsabzugsbetrag;
                        break;
                    case "AKHKABZUG_INDIVIDUELL":
                        buchungsTyp = BuchungTyp.IndividuellerAkHkAbzug;
                        break;
                    case "AKHKABZUG_STILLE_RESERVERN":
                        buchungsTyp = BuchungTyp.StilleReserven;
                        break;
                    case "AKHKABZUG_ZUSCHUSS":
                        buchungsTyp = BuchungTyp.Zuschuss;
                        break;
                }
            }
            return buchungsTyp;
        }

        /// <summary>
        /// Keeps one full-acquisition movement per fiscal year. The first Zugang found in the
        /// year's range is updated; if there is none, one is created on Datum. Datum must have a
        /// value, which ImportToSoftware checks before calling.
        /// </summary>
        private void CreateOrUpdateVollzugang(IWirtschaftsgut wg, IAnlWirtschaftsjahr wj, out IBewegung anlBewegung)
        {
            BewegungenFilter filter = new BewegungenFilter(wj.Beginn, wj.Ende);
            filter.Typ = BuchungTyp.Zugang;
            IBewegungenVerwaltung bewegungenVerwaltung = wg.GetBewegungenVerwaltung(filter);
            IBewegung anlBewegung2 = null;
            foreach (IBewegung current in bewegungenVerwaltung)
            {
                anlBewegung2 = current;
                break;
            }
            if (anlBewegung2 == null)
            {
                bewegungenVerwaltung.CreateBewegung(BuchungTyp.Zugang, Datum.Value, out anlBewegung2);
            }
            // The null check covers the case where neither search nor creation produced a
            // movement; the out value is then null.
            if (anlBewegung2 != null)
            {
                // The AK/HK amount is the first present of AKHKBetrag, Betrag and BWBetrag; with
                // none, a found movement keeps its amount. Example: AKHKBetrag null, Betrag 5000,
                // BWBetrag 4000 gives 5000.
                if (AKHKBetrag.HasValue)
                {
                    anlBewegung2.BetragAKHK = AKHKBetrag.Value;
                }
                else if (Betrag.HasValue)
                {
                    anlBewegung2.BetragAKHK = Betrag.Value;
                }
                else if (BWBetrag.HasValue)
                {
                    anlBewegung2.BetragAKHK = BWBetrag.Value;
                }
                anlBewegung2.Datum = Datum.Value;
                anlBewegung2.BuchungsText = BuchungsText;
                bewegungenVerwaltung.SaveBewegung(anlBewegung2);
            }
            anlBewegung = anlBewegung2;
        }

        /// <summary>
        /// Maps the import-option presentation for individual deductions, as given by
        /// IndividualSoftwareHacksBase.Instance, onto the target model's enum; any other value
        /// becomes NichtDefiniert.
        /// </summary>
        private AKHKAbzugDarstellung GetDefaultDarstellungIndividuellerAKHKAbzug()
        {
            switch (IndividualSoftwareHacksBase.Instance.GetDefaultDarstellungIndivAKHKAbzug())
            {
                case ImportOptions.AKHKAbzugDarstellung.Abgang:
                    return AKHKAbzugDarstellung.Abgang;
                case ImportOptions.AKHKAbzugDarstellung.Abschreibung:
                    return AKHKAbzugDarstellung.Abschreibung;
                case ImportOptions.AKHKAbzugDarstellung.Zugang:
                    return AKHKAbzugDarstellung.Zugang;
                default:
                    return AKHKAbzugDarstellung.NichtDefiniert;
            }
        }

        /// <summary>
        /// Same mapping for grants, but the value comes from the variant master data and stays
        /// NichtDefiniert when afaVarStamm is null. Unlike ImportDefault, there is no fallback here
        /// to the import options or the hack default.
        /// </summary>
        private AKHKAbzugDarstellung GetDarstellungZuschuss(ImportConfigurationBase configuration, VariantenStamm afaVarStamm)
        {
            ImportOptions.AKHKAbzugDarstellung darstellungZuschuss = ImportOptions.AKHKAbzugDarstellung.NichtDefiniert;
            if (afaVarStamm != null)
            {
                darstellungZuschuss = afaVarStamm.GetDarstellungZuschuss(configuration);
            }
            switch (darstellungZuschuss)
            {
                case ImportOptions.AKHKAbzugDarstellung.Abgang:
                    return AKHKAbzugDarstellung.Abgang;
                case ImportOptions.AKHKAbzugDarstellung.Abschreibung:
                    return AKHKAbzugDarstellung.Abschreibung;
                case ImportOptions.AKHKAbzugDarstellung.Zugang:
                    return AKHKAbzugDarstellung.Zugang;
                default:
                    return AKHKAbzugDarstellung.NichtDefiniert;
            }
        }

        /// <summary>
        /// Adds AK/HK deduction entries to a carry-forward movement, at most one per deduction
        /// kind. Each kind's total starts from the period start value. When the matching period
        /// field is not mapped in the source files, earlier rows are added on top. Kinds already
        /// present on the movement are not replaced, so a second call on a saved carry-forward adds
        /// only missing kinds.
        /// </summary>
        private void CreateVortragAKHKAbzuege(IBewegungVortrag vortragsBewegung, List<Bewegung> bewegungen, PeriodenDaten periodenDaten, AKHKAbzugDarstellung darstellungZuschuss, SourceFiles sourceFileList)
        {
            // An IAB amount on this row is added first, so when IABBetrag is non-zero the IAB
            // total computed below is not added again.
            if (IABBetrag.HasValue)
            {
                if (IABBetrag.Value != decimal.Zero)
                {
                    VortragAKHKAbzug vortragAkHkAbzug = new VortragAKHKAbzug();
                    vortragAkHkAbzug.BetragVortrag = IABBetrag.Value;
                    vortragAkHkAbzug.Typ = AKHKAbzugArt.IAB;
                    vortragsBewegung.AKHKAbzuege.Add(vortragAkHkAbzug);
                }
            }

            // A null period data object and a null start value both count as 0.
            decimal iabAkHkBeginn = periodenDaten != null ? periodenDaten.IABAKHKBeginn.GetValueOrDefault() : decimal.Zero;
            decimal individuellerAkHkAbzugWgAkHk = periodenDaten != null ? periodenDaten.IndividuellerAKHKAbzugAKHKBeginn.GetValueOrDefault() : decimal.Zero;
            decimal stilleReservenAkHkAbzugWgAkHk = periodenDaten != null ? periodenDaten.StilleReservenAKHKBeginn.GetValueOrDefault() : decimal.Zero;
            decimal zuschussAkHkAbzugWgAkHk = periodenDaten != null ? periodenDaten.ZuschussAKHKBeginn.GetValueOrDefault() : decimal.Zero;

            // Whether a period field was mapped in the source decides between taking its start
            // value as it is and adding up the movement history for that kind.
            bool iabFieldAssigned = sourceFileList.IsDataFieldAssigned("PER_IAB_AKHK_BEGINN");
            bool individuellerAkHkAbzugFieldAssigned = sourceFileList.IsDataFieldAssigned("PER_INDIVAKHKABZUG_AKHK_BEGINN");
            bool stilleReservenFieldAssigned = sourceFileList.IsDataFieldAssigned("PER_STILLE_RESERVEN_AKHK_BEGINN");
            bool zuschussFieldAssigned = sourceFileList.IsDataFieldAssigned("PER_ZUSCHUSS_AKHK_BEGINN");

            if (!iabFieldAssigned || !individuellerAkHkAbzugFieldAssigned 
                || !stilleReservenFieldAssigned || !zuschussFieldAssigned)
                //Durchsuche Bewegungen nach Belegen aus der Vorperiode!!!
            {
                // Only rows dated strictly before this carry-forward that have an AK/HK amount
                // count. The type is converted on each row b, so that b's own deduction kind
                // refines it. Example: grant field unmapped, earlier grant rows with 2000 and 500
                // add 2500 to the period value.
                foreach (Bewegung b in bewegungen)
                {
                    if (!(b.Datum.HasValue) || b.Datum.Value >= Datum.Value)
                    {
                        continue;
                    }
                    if (!(b.AKHKBetrag.HasValue))
                        continue;
                    BuchungTyp buchUngsTyp = b.ConvertStringToBuchungsTyp(b.BuSchl);

                    switch (buchUngsTyp)
                    {
                        case BuchungTyp.IndividuellerAkHkAbzug:
                            if (!individuellerAkHkAbzugFieldAssigned)
                            {
                                individuellerAkHkAbzugWgAkHk += b.AKHKBetrag.Value;
                            }
                            break;
                        case BuchungTyp.Investitionsabzugsbetrag:
                            if (!iabFieldAssigned)
                            {
                                iabAkHkBeginn += b.AKHKBetrag.Value;
                            }
                            break;
                        case BuchungTyp.Zuschuss:
                            if(!zuschussFieldAssigned)
                            {
                                zuschussAkHkAbzugWgAkHk += b.AKHKBetrag.Value;
                            }
                            break;
                        case BuchungTyp.StilleReserven:
                            if (!stilleReservenFieldAssigned)
                            {
                                stilleReservenAkHkAbzugWgAkHk += b.AKHKBetrag.Value;
                            }
                            break;
                        default:
                            // Other types add nothing; continue has the same effect as break here,
                            // since nothing follows the switch in the loop.
                            continue;

                    }
                }
            }

            // When there is no period data, the asset has no depreciation type, or its type is one
            // of the two "none" values, no accumulated release is set. Only the carried-forward
            // amount is kept.
            bool wirBetrachtenWertMitAbschreibung = true;
            // AFAART_KEINE and AFAART_KEINE_AFA are compared exactly; any other non-empty type
            // keeps the accumulated release.
            if (periodenDaten == null || string.IsNullOrEmpty(periodenDaten.AfAArt) || periodenDaten.AfAArt.Equals("AFAART_KEINE") ||    periodenDaten.AfAArt.Equals("AFAART_KEINE_AFA"))
            {
                wirBetrachtenWertMitAbschreibung = false;
            }

            // The carried amount is the computed total, but the accumulated release is start AK/HK
            // minus start book value from the period data. Example: start AK/HK 2500 and start
            // book value 2000 give a release of 500, even when the total was built from earlier
            // rows.
            if (individuellerAkHkAbzugWgAkHk != decimal.Zero)
            {
                VortragAKHKAbzug indivAkHkAbzugHeute =
                    vortragsBewegung.AKHKAbzuege.Find(iter => iter.Typ == AKHKAbzugArt.Individuell);
                if (indivAkHkAbzugHeute == null)
                {
                    //Create new vortrag
                    VortragAKHKAbzug vortragAkHkAbzug = new VortragAKHKAbzug();
                    vortragAkHkAbzug.BetragVortrag = individuellerAkHkAbzugWgAkHk;
                    if (wirBetrachtenWertMitAbschreibung)
                    {
                        vortragAkHkAbzug.BetragKumulierteAufloesung =
                            periodenDaten.IndividuellerAKHKAbzugAKHKBeginn.GetValueOrDefault() -
                            periodenDaten.IndividuellerAKHKAbzugBWBeginn.GetValueOrDefault();
                    }
                    vortragAkHkAbzug.Typ = AKHKAbzugArt.Individuell;
                    // Only the individual and grant entries get a presentation; the IAB and
                    // hidden-reserve entries get none here.
                    vortragAkHkAbzug.DarstellungsArt = this.GetDefaultDarstellungIndividuellerAKHKAbzug();
                    vortragsBewegung.AKHKAbzuege.Add(vortragAkHkAbzug);
                }
            }
            if (iabAkHkBeginn != decimal.Zero)
            {
                VortragAKHKAbzug iabAkHkAbzugHeute = vortragsBewegung.AKHKAbzuege.Find(iter => iter.Typ == AKHKAbzugArt.IAB);
                if (iabAkHkAbzugHeute == null)
                {
                    VortragAKHKAbzug vortragAkHkAbzug = new VortragAKHKAbzug();
                    vortragAkHkAbzug.BetragVortrag = iabAkHkBeginn;
                    if (wirBetrachtenWertMitAbschreibung)
                    {
                        vortragAkHkAbzug.BetragKumulierteAufloesung = periodenDaten.IABAKHKBeginn.GetValueOrDefault() - periodenDaten.IABBWBeginn.GetValueOrDefault();
                    }
                    vortragAkHkAbzug.Typ = AKHKAbzugArt.IAB;
                    vortragsBewegung.AKHKAbzuege.Add(vortragAkHkAbzug);
                }
            }
            if (zuschussAkHkAbzugWgAkHk != decimal.Zero)
            {
                VortragAKHKAbzug zuschussAkHkAbzugHeute =
                    vortragsBewegung.AKHKAbzuege.Find(iter => iter.Typ == AKHKAbzugArt.Zuschuss);
                if (zuschussAkHkAbzugHeute == null)
                {
                    VortragAKHKAbzug vortragAkHkAbzug = new VortragAKHKAbzug();
                    vortragAkHkAbzug.BetragVortrag = zuschussAkHkAbzugWgAkHk;
                    if (wirBetrachtenWertMitAbschreibung)
                    {
                        vortragAkHkAbzug.BetragKumulierteAufloesung = periodenDaten.ZuschussAKHKBeginn.GetValueOrDefault() - periodenDaten.ZuschussBWBeginn.GetValueOrDefault();
                    }
                    vortragAkHkAbzug.Typ = AKHKAbzugArt.Zuschuss;
                    // The grant presentation is worked out once by the caller and passed in.
                    vortragAkHkAbzug.DarstellungsArt = darstellungZuschuss;
                    vortragsBewegung.AKHKAbzuege.Add(vortragAkHkAbzug);
                }
            }
            if (stilleReservenAkHkAbzugWgAkHk != decimal.Zero)
            {
                VortragAKHKAbzug stilleReseAbzugHeute =
                    vortragsBewegung.AKHKAbzuege.Find(iter => iter.Typ == AKHKAbzugArt.StilleReserve);
                if (stilleReseAbzugHeute == null)
                {
                    VortragAKHKAbzug vortragAkHkAbzug = new VortragAKHKAbzug();
                    vortragAkHkAbzug.BetragVortrag = stilleReservenAkHkAbzugWgAkHk;
                    if (wirBetrachtenWertMitAbschreibung)
                    {
                        vortragAkHkAbzug.BetragKumulierteAufloesung = periodenDaten.StilleReservenAKHKBeginn.GetValueOrDefault() -
                                                         periodenDaten.StilleReservenBWBeginn.GetValueOrDefault();
                    }
                    vortragAkHkAbzug.Typ = AKHKAbzugArt.StilleReserve;
                    vortragsBewegung.AKHKAbzuege.Add(vortragAkHkAbzug);
                }
            }
        }

        /// <summary>
        /// Writes the carry-forward movement of the fiscal year from this row and the period start
        /// values. The out value stays null in two cases: the row only feeds special AfA of a prior
        /// year, or no carry-forward exists and festSchreiben is false, since no new one is created
        /// then.
        /// </summary>
        private void CreateOrUpdateVortrag(IWirtschaftsgut wg, IAnlWirtschaftsjahr wj, PeriodenDaten periodenDaten, Boolean festSchreiben, List<Bewegung> bewegungen, AKHKAbzugDarstellung zuschussDarstellung, ImportConfigurationBase configuration, out IBewegung anlBewegung)
        {
            anlBewegung = null;
            // A carry-forward dated before the year, with a special AfA amount, on an asset that
            // has special AfA, only feeds the prior year's special AfA value, and only when the
            // hack allows it. Either way it returns without touching the carry-forward. Without
            // special AfA on the asset the code goes on as usual.
            if ((Datum.HasValue) && (Datum.Value < wj.Beginn))
            {
                if (SAfABetrag.HasValue)
                {
                    if(wg.SonderAfA != null)
                    { 
                        if (IndividualSoftwareHacksBase.Instance.IsImportiereSonderAfAVonVortraegenAusVorjahren())
                    {
                        wg.SonderAfA.SetJahr(SAfABetrag.Value, Datum.Value);
                    }
                        return;
                    }
                }
            }
            IBewegung anlBewegung2 = null;
            BewegungenFilter filter = new BewegungenFilter(wj.Beginn, wj.Ende);
            filter.Typ = BuchungTyp.Vortrag;
            IBewegungenVerwaltung bewegungenVerwaltung = wg.GetBewegungenVerwaltung(filter);
            // Only the first carry-forward within the year's range is used.
            foreach (IBewegung current in bewegungenVerwaltung)
            {
                anlBewegung2 = current;
                break;
            }
            if (anlBewegung2 == null)
            {
                if (festSchreiben)
                {
                    bewegungenVerwaltung.CreateBewegung(BuchungTyp.Vortrag, Datum.Value, out anlBewegung2);
                }
                else
                {
                    return;
                }
            }
            if (anlBewegung2 is IBewegungVortrag)
            {
                IBewegungVortrag vortragsBewegung = (IBewegungVortrag)anlBewegung2;
                // AK/HK comes from the row, 0 when missing, and is replaced by the period start
                // AK/HK when that is set.
                vortragsBewegung.BetragAKHK = AKHKBetrag.GetValueOrDefault();

                if (periodenDaten != null)
                {
                    if (periodenDaten.AKHKBeginn.HasValue)
                    {
                        vortragsBewegung.BetragAKHK = periodenDaten.AKHKBeginn.Value;
                    }
                }
                // Depreciation is AfABetrag, or 0 when missing; if only a book value is given, it
                // is AK/HK minus book value. Example: AK/HK 10000, BWBetrag 7000, no AfA or SAfA
                // gives 3000.
                vortragsBewegung.BetragAfA = this.AfABetrag.GetValueOrDefault();// If this is null(no value) use 0
                if (AfABetrag.HasValue)
                {
                    vortragsBewegung.BetragAfA = this.AfABetrag.Value;
                }
                if (BWBetrag.HasValue)
                {
                    if ((!AfABetrag.HasValue) && (!SAfABetrag.HasValue))
                    {
                        vortragsBewegung.BetragAfA = vortragsBewegung.BetragAKHK - this.BWBetrag.Value;
                    }
                }
                vortragsBewegung.BetragSAfA = SAfABetrag.GetValueOrDefault();
                if (SAfABetrag.HasValue)
                {
                    vortragsBewegung.BetragSAfA = SAfABetrag.Value;
                }
                // Special AfA is included in BetragAfA. Example: AfA 3000 and SAfA 1000 give
                // BetragAfA 4000 with BetragSAfA 1000.
                vortragsBewegung.BetragAfA += vortragsBewegung.BetragSAfA;

                // A period start book value overrides everything above, since AfA then becomes
                // AK/HK minus it, special AfA included. Example: AK/HK 10000 and start book value
                // 5500 give 4500.
                if (periodenDaten != null)
                {
                    if (periodenDaten.BWBeginn.HasValue)
                    {
                        vortragsBewegung.BetragAfA = vortragsBewegung.BetragAKHK - periodenDaten.BWBeginn.Value;
                    }
                }
                vortragsBewegung.BuchungsText = BuchungsText;

                // A non-zero special AfA replaces the first yearly value or becomes the first one;
                // zero or null leaves the list as it is.
                if (SAfABetrag.HasValue)
                {
                    if (SAfABetrag.Value != decimal.Zero)
                    {
                        if (vortragsBewegung.VortragSonderAfA.JahresWerte.Count > 0)
                        {
                            vortragsBewegung.VortragSonderAfA.JahresWerte[0] = SAfABetrag.Value;
                        }
                        else
                        {
                            vortragsBewegung.VortragSonderAfA.JahresWerte.Add(SAfABetrag.Value);
                        }
                    }
                }

                // The deduction entries are added before saving so that they are stored with the
                // carry-forward; the release below runs only when at least one entry exists.
                CreateVortragAKHKAbzuege(vortragsBewegung, bewegungen, periodenDaten, zuschussDarstellung, configuration.SourceFileList);
                bewegungenVerwaltung.SaveBewegung(vortragsBewegung);

                // The release of the special item needs period data, so it is skipped when there
                // is none.
                if (periodenDaten != null && vortragsBewegung.AKHKAbzuege.Count > 0)
                {
                    periodenDaten.ImportSoPoAufloesung(wj, wg);
                }
            }
            anlBewegung = anlBewegung2;
        }

        /// <summary>
        /// Adds this row's special AfA to the asset's value for the year of Datum and records a
        /// SAfA movement. The amount is Betrag if set, else SAfABetrag, and AfABetrag only when
        /// neither is present. Example: a year value of 1200 and Betrag 300 set the year to 1500.
        /// Nothing happens without special AfA on the asset, without an amount or without a date.
        /// </summary>
        public void HandleSAfA(IWirtschaftsgut wg, IAnlWirtschaftsjahr wj, bool nurInanspruchnahme,  out IBewegung anlBewegung)
        {
            anlBewegung = null;
            if (wg.SonderAfA != null)
            {
                decimal? sonderAfABetrag = null;
                if (SAfABetrag.HasValue)
                {
                    sonderAfABetrag = SAfABetrag.Value;
                }
                if (Betrag.HasValue)
                {
                    sonderAfABetrag = Betrag.Value;
                }
                if (!sonderAfABetrag.HasValue)
                {
                    if (AfABetrag.HasValue)
                    {
                        sonderAfABetrag = AfABetrag;
                    }
                }
                if (sonderAfABetrag.HasValue)
                {
                    if (Datum.HasValue)
                    {
                        decimal sonderAfA = wg.SonderAfA.GetJahr(Datum.Value);
                        wg.SonderAfA.SetJahr(sonderAfA + sonderAfABetrag.Value, Datum.Value);
                        BewegungenFilter filter = new BewegungenFilter(wj.Beginn, wj.Ende);
                        IBewegungenVerwaltung bewegungenVerwaltung = wg.GetBewegungenVerwaltung(filter);
                        // The movement holds only this row's amount, while the year value set
                        // above is the running total.
                        bewegungenVerwaltung.CreateBewegung(BuchungTyp.SAfA, Datum.Value, sonderAfABetrag.Value, 0, 0, out anlBewegung);
                    }
                }
            }
        }

        /// <summary>
        /// Derives the three amounts from the nullable source values. AK/HK is Betrag, or
        /// AKHKBetrag when that is non-zero. AfA is AfABetrag plus SAfABetrag, each 0 when null,
        /// and betragSAfA is always 0. The key then adjusts the result; a null key or any key not
        /// named below leaves it as it is.
        /// </summary>
        public void CalcBetraege(out decimal betragAKHK, out decimal betragAfA, out decimal betragSAfA)
        {
            betragAKHK = decimal.Zero;
            betragSAfA = decimal.Zero;
            if (Betrag.HasValue)
            {
                betragAKHK = Betrag.Value;
            }
            if (AKHKBetrag.HasValue)
            {
                if (AKHKBetrag.Value != decimal.Zero)
                {
                    betragAKHK = AKHKBetrag.Value;
                }
            }
            decimal num = (!AfABetrag.HasValue) ? decimal.Zero : AfABetrag.Value;
            betragAfA = num + ((!SAfABetrag.HasValue) ? decimal.Zero : SAfABetrag.Value);
            string buSchl = BuSchl;
            if (buSchl != null)
            {
                // Disposal keys go to the else branch; the other keys are checked in turn.
                if (!(buSchl == "BUSCHL_TEILABGANG") && !(buSchl == "BUSCHL_VOLLABGANG"))
                {
                    if (!(buSchl == "BUSCHL_TEILWERTAFA"))
                    {
                        // Hidden reserves and IAB: when AKHKBetrag is null or 0 and AfABetrag is
                        // non-zero, the AfA value moves to AK/HK and AfA becomes 0. Example: AfA
                        // 500 and SAfA 100 give AK/HK 500 and AfA 0.
                        if (!(buSchl == "BUSCHL_STILLERESERVEN") && !(buSchl == "BUSCHL_IAB"))
                        {
                            return;
                        }
                        if (AKHKBetrag.GetValueOrDefault() != decimal.Zero || !AfABetrag.HasValue || !(AfABetrag.GetValueOrDefault() != decimal.Zero))
                        {
                            return;
                        }
                        betragAKHK = AfABetrag.Value;
                        betragAfA = decimal.Zero;
                        return;
                    }
                    else
                    {
                        // Partial value write-down: when AKHKBetrag is null or 0 and a book value
                        // is given, that book value becomes AK/HK and AfA is kept. Example: Betrag
                        // 800, BWBetrag 600, no AKHKBetrag gives AK/HK 600.
                        if (AKHKBetrag.GetValueOrDefault() != decimal.Zero || !BWBetrag.HasValue)
                        {
                            return;
                        }
                        betragAKHK = BWBetrag.Value;
                        return;
                    }
                }
                else
                {
                    // Disposals always get a positive AK/HK. A partial disposal without any
                    // depreciation amount gets AK/HK minus book value as AfA, when the book value
                    // lies between 0 and AK/HK. Example: Betrag -1000 and BWBetrag 400 give AK/HK
                    // 1000 and AfA 600.
                    betragAKHK = Math.Abs(betragAKHK);
                    if (buSchl == "BUSCHL_TEILABGANG" && BWBetrag.GetValueOrDefault() > decimal.Zero && BWBetrag.GetValueOrDefault() < betragAKHK && betragAfA == decimal.Zero)
                    {
                        betragAfA = betragAKHK - BWBetrag.GetValueOrDefault();
                        return;
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Imports every type that has no routine of its own, and transfers in without a target
        /// asset number. Rows outside the fiscal year are skipped with a null out value; the method
        /// returns true in every case.
        /// </summary>
        private bool ImportDefault(IWirtschaftsgut wg, IAnlWirtschaftsjahr wj, ImportConfigurationBase configuration,
            VariantenStamm afaVarStamm, out IBewegung anlBewegung)
        {
            anlBewegung = null;
            BuchungTyp buchSchl = ConvertStringToBuchungsTyp(BuSchl);
            if (Datum.HasValue && Datum.Value >= wj.Beginn && Datum.Value <= wj.Ende)
            {
                //Sonstige Bewegungen "wie wir es alle kennen"   (NICHT ImportVortrag)
                BewegungenFilter filter = new BewegungenFilter(wj.Beginn, wj.Ende);
                IBewegungenVerwaltung bewegungenVerwaltung = wg.GetBewegungenVerwaltung(filter);
                decimal betragAKHK = default(decimal);
                decimal betragAfA = default(decimal);
                decimal betragSAfA = default(decimal);
                this.CalcBetraege(out betragAKHK, out betragAfA, out betragSAfA);
                // For AfA rows the depreciation amount is also added to the AK/HK figure passed to
                // CreateBewegung, on top of any Betrag.
                if (buchSchl == BuchungTyp.AfA)
                {
                    if (AfABetrag.HasValue)
                    {
                        if (IndividualSoftwareHacksBase.Instance.IsSchichtZuschlagByBewegung())
                        {
                            // The first shift item whose range contains Datum is used; an item
                            // without an end date has no upper bound. The surcharge is rounded to
                            // a whole amount by Math.Round's default round-half-to-even rule.
                            // Example: AfA 1003 at rate 25 gives 250.75, rounded to 251, so
                            // AfABetrag becomes 1254.
                            ISchichtItem gefundenesItem = null;
                            foreach (ISchichtItem item in wg.SchichtNutzung)
                            {
                                if (item.Von <= Datum.Value)
                                {
                                    if (item.Bis.HasValue)
                                    {
                                        if (!(item.Bis.Value >= Datum.Value))
                                        {
                                            continue;
                                        }
                                    }
                                    gefundenesItem = item;
                                    break;
                                }

                            }
                            if (gefundenesItem != null)
                            {
                                decimal zusatzSchichtAfA = Math.Round(AfABetrag.Value * System.Convert.ToDecimal(gefundenesItem.Satz) / 100);
                                // AfABetrag itself is raised, so the row keeps the surcharged
                                // value after this call and the AK/HK addition below uses it;
                                // betragAfA was computed earlier, without the surcharge.
                                AfABetrag = AfABetrag + zusatzSchichtAfA;
                                wg.SchichtNutzung.SetSchichtAfABetrag(zusatzSchichtAfA, Datum.Value);
                            }
                        }
                        betragAKHK += AfABetrag.Value;
                    }
                }
                // A book value without an AfA amount sets AfA to AK/HK minus book value, replacing
                // what CalcBetraege gave, special AfA included. Example: AK/HK 1000 and BWBetrag
                // 700 give 300.
                if (BWBetrag.HasValue)
                {
                    if (!AfABetrag.HasValue)
                    {
                        betragAfA = betragAKHK - BWBetrag.Value;
                    }
                }
                // The special AfA slot is filled here from SAfABetrag, since CalcBetraege always
                // returns 0 for it.
                decimal betragSAfAjj = SAfABetrag.HasValue ? SAfABetrag.Value : 0m;
                betragSAfA = betragSAfAjj;

                // For IAB rows the IAB amount replaces the computed AK/HK when present.
                if (buchSchl == BuchungTyp.Investitionsabzugsbetrag)
                {
                    if (IABBetrag.HasValue)
                    {
                        betragAKHK = IABBetrag.Value;
                    }
                }

                if (buchSchl == BuchungTyp.IndividuellerAkHkAbzug || buchSchl == BuchungTyp.Zuschuss)
                {
                    AKHKAbzugArt akHkAbzugArt = AKHKAbzugArt.Individuell;
                    if (buchSchl == BuchungTyp.Zuschuss)
                    {
                        akHkAbzugArt = AKHKAbzugArt.Zuschuss;
                    }
                    AKHKAbzugDarstellung akHkAbzugDarstellung = wg.GetAKHKAbzugDarstellung(akHkAbzugArt, wj.Beginn);

                    // A presentation is set for the asset only when none has been set yet for this
                    // year and there is a non-zero amount. The order for a grant is: import
                    // options, then the WeldeVia variant, then the hack default. The result stays
                    // Abschreibung if none of them gives a known value.
                    if (akHkAbzugDarstellung == AKHKAbzugDarstellung.NichtDefiniert && betragAKHK != 0)
                    {
                        akHkAbzugDarstellung = AKHKAbzugDarstellung.Abschreibung;
                        if (akHkAbzugArt == AKHKAbzugArt.Zuschuss)
                        {
                            ImportOptions.AKHKAbzugDarstellung darstellungZuschuss = configuration.ImportOptions.DarstellungZuschuss;
                            if (afaVarStamm != null)
                            {
                                darstellungZuschuss = afaVarStamm.GetDarstellungZuschuss(configuration); //WeldeVia-Variante
                            }
                            if (darstellungZuschuss == ImportOptions.AKHKAbzugDarstellung.NichtDefiniert)
                            {
                                darstellungZuschuss = IndividualSoftwareHacksBase.Instance.GetDefaultDarstellungZuschuss();
                            }
                            switch (darstellungZuschuss)
                            {
                                case ImportOptions.AKHKAbzugDarstellung.Abgang:
                                    akHkAbzugDarstellung = AKHKAbzugDarstellung.Abgang;
                                    break;
                                case ImportOptions.AKHKAbzugDarstellung.Abschreibung:
                                    akHkAbzugDarstellung = AKHKAbzugDarstellung.Abschreibung;
                                    break;
                                case ImportOptions.AKHKAbzugDarstellung.Zugang:
                                    akHkAbzugDarstellung = AKHKAbzugDarstellung.Zugang;
                                    break;
                            }
                        }
                        wg.SetAKHKAbzugDarstellung(akHkAbzugDarstellung, akHkAbzugArt, wj.Beginn);
                    }
                }

                // A return value of 0 is taken as success. The three amounts are set again on the
                // created movement before UpdateBewegung copies the remaining fields and saves.
                if (bewegungenVerwaltung.CreateBewegung(buchSchl, Datum.Value, betragAKHK, betragAfA, betragSAfA, out anlBewegung) == 0)
                {
                    anlBewegung.BetragAKHK = betragAKHK;
                    anlBewegung.BetragAfA = betragAfA;
                    anlBewegung.BetragSAfA = betragSAfA;
                    UpdateBewegung(anlBewegung, bewegungenVerwaltung, configuration.ImportOptions);
                }
            }
            return true;
        }

        /// <summary>
        /// Copies status, disposal details and booking text from the row to a created movement. It
        /// saves once, and only when at least one value was set.
        /// </summary>
        private void UpdateBewegung(IBewegung anlBewegung, IBewegungenVerwaltung bewegungenVerwaltung, ImportOptions importOptions)
        {
            bool changesMade = false;
            if (importOptions.BuchungsStatusUebernehmen && Status == "BEW_STATUS_VERBUCHT")
            {
                anlBewegung.Status = BewegungStatus.Verbucht;
                changesMade = true;
            }

            // Disposal details are written only when the movement is typed as a disposal and also
            // implements IBewegungAbgang.
            if(anlBewegung.Typ == BuchungTyp.VollAbgang || anlBewegung.Typ == BuchungTyp.TeilAbgang)
            {
                IBewegungAbgang anlBewegungAbgang = anlBewegung as IBewegungAbgang;
                if(anlBewegungAbgang != null)
                {
                    if(!String.IsNullOrEmpty(AfAAbgangModus))
                    {
                        anlBewegungAbgang.AfAAbgang = (AfAAbgangEnum)EnumToDorrinexIDConverter.AfAAbgangConverter.GetEnumVal(AfAAbgangModus);
                        changesMade = true;
                    }
                    if(!String.IsNullOrEmpty(AfAIndividuell))
                    {
                        // Only the exact text AFA_ABGANG_INDIVIDUELL_TRUE gives true; any other
                        // non-empty text gives false.
                        if(AfAIndividuell.Equals("AFA_ABGANG_INDIVIDUELL_TRUE"))
                        {
                            anlBewegungAbgang.AfAAbgangIndividuell = true;
                        } else
                        {
                            anlBewegungAbgang.AfAAbgangIndividuell = false;
                        }
                        changesMade = true;
                    }
                    // An unknown proceeds type still counts as a change, so the movement is saved
                    // without a new type.
                    if(!String.IsNullOrEmpty(ErloesTyp))
                    {
                        changesMade = true;
                        switch(ErloesTyp)
                        {
                            case "ERLOES_TYP_AUTOMATISCH":
                                anlBewegungAbgang.VerkaufsErloesTyp = AbgangErloesTyp.Automatisch;
                                break;
                            case "ERLOES_TYP_GEWINN":
                                anlBewegungAbgang.VerkaufsErloesTyp = AbgangErloesTyp.Gewinn;
                                break;
                            case "ERLOES_TYP_VERLUST":
                                anlBewegungAbgang.VerkaufsErloesTyp = AbgangErloesTyp.Verlust;
                                break;
                        }
                    }
                    if(Erloes.HasValue)
                    {
                        anlBewegungAbgang.VerkaufsErloes = Erloes.Value;
                        changesMade = true;
                    }
                }
            }

            // An empty booking text leaves the movement's own text unchanged.
            if(!String.IsNullOrEmpty(BuchungsText))
            {
                anlBewegung.BuchungsText = BuchungsText;
                changesMade = true;
            }
            if(changesMade)
            {
                bewegungenVerwaltung.SaveBewegung(anlBewegung);
            }
        }

        /// <summary>
        /// Adds a shift-use item from Datum to SchichtEnde at the given rate. Only the exact rates
        /// 25 and 50 get a specific kind; any other rate is stored as Undefiniert. Without a rate
        /// nothing is added, and the result is true either way.
        /// </summary>
        private bool ImportSchichtZuschlag(IWirtschaftsgut wg)
        {
            if (SchichtZuschlagsSatz.HasValue)
            {
                SchichtNutzungArt zuschlagsTyp = SchichtNutzungArt.Undefiniert;
                if (SchichtZuschlagsSatz.Value == 25.0)
                {
                    zuschlagsTyp = SchichtNutzungArt.SchichtNurEin25;
                }
                if (SchichtZuschlagsSatz.Value == 50.0)
                {
                    zuschlagsTyp = SchichtNutzungArt.SchichtNurEin50;
                }
                wg.SchichtNutzung.AddSchichtItem(Datum.Value, SchichtEnde, SchichtZuschlagsSatz.Value, zuschlagsTyp);
            }
            return true;
        }

        /// <summary>
        /// True only when virtual transfers are enabled, the key is a full or partial transfer out,
        /// a target account differing from the asset's own is given, and there is no target asset
        /// number (null or 0). Example: asset account 100, UmbuchKonto 200, asset number 0 gives
        /// true.
        /// </summary>
        public bool IsVirtuelleFibuKontoUmbuchung(ulong fibuKonto)
        {
            bool virtuelleFibuKontoUmbuchung = false;
            if (IndividualSoftwareHacksBase.Instance.HasVirtuelleUmbuchungen())
            {
                if (!String.IsNullOrEmpty(BuSchl))
                {
                    if (BuSchl.Equals("BUSCHL_VOLLUMBUCHAB") || BuSchl.Equals("BUSCHL_TEILUMBUCHAB"))
                    {
                        if (UmbuchKonto.HasValue)
                        {
                            if (UmbuchKonto.Value != fibuKonto)
                            {
                                if ((!UmbuchAnlagennummer.HasValue) || (UmbuchAnlagennummer.Value == 0))
                                {
                                    virtuelleFibuKontoUmbuchung = true;
                                }
                            }
                        }
                    }
                }
            }
            return virtuelleFibuKontoUmbuchung;
        }

        /// <summary>
        /// Handles transfers out in two ways. A virtual account transfer moves the values to the
        /// asset with the same number on the target account and sets that asset's master data.
        /// Otherwise either cost allocations are created on this asset or values move to the given
        /// target asset. The result is true only when the virtual transfer was created.
        /// </summary>
        private bool ImportUmbuchungAb(IWirtschaftsgut wg, IAnlWirtschaftsjahr wj, ImportConfigurationBase configuration, VariantenStamm afaVarStamm)
        {
            bool result = false;
            bool virtuelleFibuKontoUmbuchung = IsVirtuelleFibuKontoUmbuchung(wg.FibuKonto);
            if (virtuelleFibuKontoUmbuchung == true)
            {
                // The target is looked up by this asset's number, extra number and variant under
                // the target account; if none is found, nothing is imported.
                IWirtschaftsgut wgZu = wj.WirtschaftsgutVerwaltung.FindWirtschaftsgut(UmbuchKonto.Value, wg.Nummer, wg.ZusatzNummer, wg.BuchungsKreisOderVariante);
                if (wgZu != null)
                {
                    decimal betragAKHK = default(decimal);
                    decimal betragAfA = default(decimal);
                    decimal betragSAfA = default(decimal);
                    CalcBetraege(out betragAKHK, out betragAfA, out betragSAfA);
                    IBewegung anlBewegung = null;
                    IBewegungenVerwaltung bewegungenVerwaltung = wg.GetBewegungenVerwaltung(default);
                    // The target asset is locked for its own update because the transfer and the
                    // master data below change it. Its master data is set even when the transfer
                    // was not created, and CommitUpdate closes the lock in both cases.
                    if (wgZu.BeginUpdate() == 0)
                    {
                        if (bewegungenVerwaltung.CreateUmbuchung(this.ConvertStringToBuchungsTyp(this.BuSchl), Datum.Value, betragAKHK, betragAfA, wgZu, out anlBewegung) == 0)
                        {
                            result = true;
                            this.UpdateBewegung(anlBewegung, bewegungenVerwaltung, configuration.ImportOptions);
                        }
                        // Cost centre, cost unit and location of the target are only set for
                        // values above 0.
                        if(UmbuchKostenstelle.HasValue)
                        {
                            if (UmbuchKostenstelle.Value > 0)
                            {
                                wgZu.StammDaten.SetStammKostenStelle(KostKreis.KostStelle, UmbuchKostenstelle.Value);
                            }
                        }
                        if (UmbuchKostentraeger.HasValue)
                        {
                            if (UmbuchKostentraeger.Value > 0)
                            {
                                wgZu.StammDaten.SetStammKostenStelle(KostKreis.KostTraeger, UmbuchKostentraeger.Value);
                            }
                        }
                        if (UmbuchStandort.HasValue)
                        {
                            if (UmbuchStandort.Value > 0)
                            {
                                wgZu.StammDaten.SetStandort(UmbuchStandort.Value, Datum.Value);
                            }
                        }
                        wgZu.CommitUpdate();
                    }
                }
            }
            else
            {
                //Default Umbuchung
                bool aufteilungde = false;
                // With virtual transfers enabled, a positive cost centre or cost unit becomes a
                // 100 percent allocation to it from Datum on, within the fiscal year's range, and
                // no value transfer follows. A positive location cannot be imported and throws.
                if (IndividualSoftwareHacksBase.Instance.HasVirtuelleUmbuchungen())
                {
                    //Aufteilung ohne Wertumbuchung
                    if (UmbuchKostenstelle.HasValue)
                    {
                        if (UmbuchKostenstelle.Value > 0)
                        {
                            aufteilungde = true;
                            wg.GetKostVerteilungen(KostKreis.KostStelle, wj.Beginn, wj.Ende).CreateKostVerteilung(Datum.Value, null).CreateAufteilung(UmbuchKostenstelle.Value, 100);
                        }
                    }
                    if (UmbuchKostentraeger.HasValue)
                    {
                        if (UmbuchKostentraeger.Value > 0)
                        {
                            aufteilungde = true;
                            wg.GetKostVerteilungen(KostKreis.KostTraeger, wj.Beginn, wj.Ende).CreateKostVerteilung(Datum.Value, null).CreateAufteilung(UmbuchKostentraeger.Value, 100);
                        }
                    }
                    if(UmbuchStandort.HasValue)
                    {
                        if (UmbuchStandort.Value > 0)
                        {
                            aufteilungde = true;
                            throw new Exception("Standortaufteilung kann nicht importiert werden.");
                        }
                    }

                }
                if (!aufteilungde)
                {
                    decimal betragAKHK = default(decimal);
                    decimal betragAfA = default(decimal);
                    decimal betragSAfA = default(decimal);
                    CalcBetraege(out betragAKHK, out betragAfA, out betragSAfA);

                    // A target asset is only looked up when both account and asset number are
                    // given, with extra number 0 when missing; otherwise CreateUmbuchung gets null
                    // as target. Convert.ToUInt32 throws OverflowException for an extra number
                    // above uint.MaxValue.
                    IWirtschaftsgut wgZu = null;
                    if (UmbuchKonto.HasValue)
                    {
                        if (UmbuchAnlagennummer.HasValue)
                        {
                            uint zusatznr = this.UmbuchZusatznummer.HasValue ? System.Convert.ToUInt32(this.UmbuchZusatznummer.Value) : 0;
                            wgZu = wj.WirtschaftsgutVerwaltung.FindWirtschaftsgut(this.UmbuchKonto.Value, this.UmbuchAnlagennummer.Value, zusatznr, wg.BuchungsKreisOderVariante);
                        }
                    }
                    IBewegung anlBewegung = null;
                    IBewegungenVerwaltung bewegungenVerwaltung = wg.GetBewegungenVerwaltung(default);
                    if (bewegungenVerwaltung.CreateUmbuchung(this.ConvertStringToBuchungsTyp(this.BuSchl), Datum.Value, betragAKHK, betragAfA, wgZu, out anlBewegung) == 0)
                    {
                        // Only the booking text is copied in this branch; status and disposal
                        // details are not passed on through UpdateBewegung here.
                        anlBewegung.BuchungsText = BuchungsText;

                        bewegungenVerwaltung.SaveBewegung(anlBewegung);
                    }

                }
            }
            return result;
        }

        /// <summary>
        /// Creates a TeilWert movement for this row and attaches one deduction entry per detail
        /// row, meaning each row with the same key, date and external ID that has a deduction kind.
        /// The row itself is among them when it has a deduction kind.
        /// </summary>
        private void ImportBetriebspruefung(List<Bewegung> bewegungen, VariantenStamm afaVarStamm, ImportConfigurationBase configuration,
            IAnlWirtschaftsjahr wj, IWirtschaftsgut wg, IAnlConnection anlConnection, out IBewegung anlBewegung)
        {
            List<Bewegung> akHkBewegungenList = bewegungen.FindAll(iter => (iter.BuSchl == BuSchl)
                && (iter.Datum == Datum)
                && (iter.ExterneID == ExterneID)
                && (!string.IsNullOrEmpty(iter.AKHKAbzugsArt)) );
            decimal betragAKHK;
            decimal betragAfA;
            decimal betragSAfA;
            CalcBetraege(out betragAKHK, out betragAfA, out betragSAfA);
            IBewegung anlBewegung2 = null;
            BewegungenFilter filter = new BewegungenFilter(wj.Beginn, wj.Ende);
            IBewegungenVerwaltung bewegungenVerwaltung = wg.GetBewegungenVerwaltung(filter);
            // A missing Datum would become DateTime.MinValue through GetValueOrDefault;
            // ImportToSoftware only calls this with a date.
            bewegungenVerwaltung.CreateBewegung(BuchungTyp.TeilWert, Datum.GetValueOrDefault(), betragAKHK, betragAfA, betragSAfA, out anlBewegung2);
            if (anlBewegung2 is IBewegungBetriebsPruefung)
            {
                bool bewegungVeraendert = false;
                IBewegungBetriebsPruefung anlBetriebsPruefBew = (IBewegungBetriebsPruefung)anlBewegung2;
                if (akHkBewegungenList != null)
                {
                    if (akHkBewegungenList.Count > 0)
                    {
                        bewegungVeraendert = true;
                        foreach (var akHkBew in akHkBewegungenList)
                        {
                            VortragAKHKAbzug vortragAkHkAbzug = new VortragAKHKAbzug();
                            // Each entry takes the detail row's Betrag as carried amount and, when
                            // a book value is given, Betrag minus BWBetrag as accumulated release.
                            // Example: Betrag 3000 and BWBetrag 2400 give a release of 600.
                            vortragAkHkAbzug.BetragVortrag = akHkBew.Betrag.GetValueOrDefault();
                            if (akHkBew.BWBetrag.HasValue)
                            {
                                vortragAkHkAbzug.BetragKumulierteAufloesung = vortragAkHkAbzug.BetragVortrag - akHkBew.BWBetrag.GetValueOrDefault();
                            }
                            // The deduction kind text is converted to AKHKAbzugArt; individual and
                            // grant entries also get a presentation.
                            vortragAkHkAbzug.Typ = (AKHKAbzugArt)EnumToDorrinexIDConverter.AkhkAbzugArtConverter.GetEnumVal(akHkBew.AKHKAbzugsArt);
                            if (vortragAkHkAbzug.Typ == AKHKAbzugArt.Individuell)
                            {
                                vortragAkHkAbzug.DarstellungsArt = this.GetDefaultDarstellungIndividuellerAKHKAbzug();
                            }
                            else if (vortragAkHkAbzug.Typ == AKHKAbzugArt.Zuschuss)
                            {
                                if (afaVarStamm != null)
                                {
                                    afaVarStamm.GetDarstellungZuschuss(configuration); //WeldeVia-Variante
                                }
                                vortragAkHkAbzug.DarstellungsArt = GetDarstellungZuschuss(configuration, afaVarStamm);
                            }
                            anlBetriebsPruefBew.AKHKAbzuege.Add(vortragAkHkAbzug);
                        }
                    }
                }
                if (!string.IsNullOrEmpty(BuchungsText))
                {
                    anlBetriebsPruefBew.BuchungsText = BuchungsText;
                    bewegungVeraendert = true;
                }
                // Saved only when entries or text were added; UpdateBetriebspruefung runs either
                // way.
                if (bewegungVeraendert)
                {
                    bewegungenVerwaltung.SaveBewegung(anlBetriebsPruefBew);
                }
                UpdateBetriebspruefung(anlBetriebsPruefBew, wg, anlConnection);
            }
            anlBewegung = anlBewegung2;
        }

        /// <summary>
        /// Die Bewegung auf dem Anlagenconnect wird aktualisiert
        /// </summary>
        private void UpdateBetriebspruefung(IBewegungBetriebsPruefung betriebsPruefung, IWirtschaftsgut wg, IAnlConnection anlConnection)
        {
            // Runs only when the row's flag is exactly BOOL_TRUE, so it can set
            // InBeginnWertenBeruecksichtigen to true but never clear it. The asset and then the
            // movement are converted to the AnlConnect model and saved there. A failed conversion
            // is traced as an error and nothing is saved.
            if ("BOOL_TRUE".Equals(InBeginnWertenBeruecksichtigen))
            {
                IWgVariante wgVarcf = anlConnection.GetWeldeViaAnlConnectHelper().ConvertWeldeViaWirtschaftsgut(wg);
                if (wgVarcf != null)
                {
                    Dorrinex.BusinessModel.Anl.AnlConnect.IBewegung gefundeneBewegung = anlConnection.GetWeldeViaAnlConnectHelper().ConvertWeldeViaBewegung(betriebsPruefung, wgVarcf);
                    if (gefundeneBewegung != null)
                    {
                        gefundeneBewegung.InBeginnWertenBeruecksichtigen = "BOOL_TRUE".Equals(InBeginnWertenBeruecksichtigen);
                        gefundeneBewegung.Save();
                    }
                    else
                    {
                        Static.TraceError(String.Format("Weldevia-Bewegung({0}-{1}/{2} {3})", wg.FibuKonto, wg.Nummer, wg.ZusatzNummer, BuSchl) + " konnte nicht in AnlConnect-Bewegung konvertiert werden", 1088);
                    }
                }
                else
                {
                    Static.TraceError(String.Format("Weldevia-WG({0}-{1}/{2}) konnte nicht in AnlConnect-WG konvertiert werden", wg.FibuKonto, wg.Nummer, wg.ZusatzNummer), 1094);
                }
            }
        }

        /// <summary>
        /// Entry point for one row. Returns false for a cancelled row, for a dated row outside the
        /// fiscal year that is not a carry-forward, and for a deduction detail row whose main row
        /// is in the list. Otherwise it returns true, also when nothing was imported or the asset
        /// could not be locked. A row without date or key is skipped and returns true.
        /// </summary>
        internal bool ImportToSoftware(IWirtschaftsgut wg, IAnlWirtschaftsjahr wj, PeriodenDaten periodenDaten, Boolean festSchreiben, ImportConfigurationBase configuration,
            List<Bewegung> bewegungen, VariantenStamm afaVarStamm, IAnlConnection anlConnection, out IBewegung anlBewegung)
        {
            anlBewegung = null;
            if (!String.IsNullOrEmpty(Status))
            {
                if (Status.Equals("BEW_STATUS_STORNIERT"))
                {
                    return false;
                }
            }
            if (Datum.HasValue && !string.IsNullOrEmpty(BuSchl))
            {
                if ((BuSchl != "BUSCHL_VORTRAG") && (!Datum.HasValue || Datum.Value < wj.Beginn || Datum.Value > wj.Ende))
                {
                    return false;
                }

                // A detail row is skipped when its main row, with the same date, key and external
                // ID but no deduction kind, is in the list; ImportBetriebspruefung, for one,
                // attaches such rows to that main row. Without a main row, the detail row is
                // imported on its own.
                if (!string.IsNullOrEmpty(AKHKAbzugsArt))
                {
                    //AK/HK relevante Bewegungspostenvorperiode

                    if (bewegungen.Find(iter => (iter.Datum == Datum) && (iter.BuSchl == BuSchl)
                                                && (iter.ExterneID == ExterneID &&
                                                    (String.IsNullOrEmpty(iter.AKHKAbzugsArt)))) != null)
                    {
                        return false;
                        //AK/HK Darstellung für Vorperiode schon in Vortrag vorgefunden 
                    }
                }

                BuchungTyp buchSchl = ConvertStringToBuchungsTyp(BuSchl);

                // All changes to the asset happen between BeginUpdate and CommitUpdate. A non-zero
                // result means the asset could not be locked; that is logged and the row is not
                // imported.
                if (wg.BeginUpdate() == 0)
                {
                    // BUSCHL_SCHICHT has no mapping in ConvertStringToBuchungsTyp, so after the
                    // shift item is added the row also reaches the KeinGWG branch below.
                    if (BuSchl.Equals("BUSCHL_SCHICHT"))
                    {
                        this.ImportSchichtZuschlag(wg);
                    }
                    // Keys without a mapped type, unknown keys included, are left to
                    // IndividualSoftwareHacksBase.Instance.
                    if (buchSchl == BuchungTyp.KeinGWG)
                    {
                        IndividualSoftwareHacksBase.Instance.HandleBuchSchlImportWithoutMapping(BuSchl, periodenDaten);
                    }
                    else
                    {
                        if (buchSchl == BuchungTyp.TeilWert)
                        {
                            if (periodenDaten != null)
                            {
                                periodenDaten.AddValidationMessage(Resources.HINWEIS_BETR_PRUEFUNG);
                            }
                        }

                        switch (buchSchl)
                        {
                            // Storno rows create nothing.
                            case BuchungTyp.Storno:
                                break;
                            case BuchungTyp.Zugang:
                                if ((Datum.HasValue) && !(Datum.Value < wj.Beginn || Datum.Value > wj.Ende))
                                {
                                    CreateOrUpdateVollzugang(wg, wj, out anlBewegung);

                                }
                                break;
                            // A carry-forward is the only type that gets here with a date outside
                            // the fiscal year; CreateOrUpdateVortrag handles prior-year dates
                            // itself.
                            case BuchungTyp.Vortrag:
                                {
                                    AKHKAbzugDarstellung zuschussDarstellung = GetDarstellungZuschuss(configuration, afaVarStamm);
                                    CreateOrUpdateVortrag(wg, wj, periodenDaten, festSchreiben, bewegungen, zuschussDarstellung, configuration, out anlBewegung);
                                    break;
                                }
                            case BuchungTyp.SAfA:
                                if((Datum.HasValue) && !(Datum.Value < wj.Beginn || Datum.Value > wj.Ende))
                                {
                                    HandleSAfA(wg, wj, false, out anlBewegung);
                                }
                                break;
                            // The grant giver number is 0 when missing. AK/HK is Betrag, or
                            // AKHKBetrag when non-zero, else 0, the same rule CalcBetraege starts
                            // with.
                            case BuchungTyp.Foerderung:
                                if ((Datum.HasValue) && !(Datum.Value < wj.Beginn || Datum.Value > wj.Ende))
                                {
                                    BewegungenFilter filter = new BewegungenFilter(wj.Beginn, wj.Ende);
                                    IBewegungenVerwaltung bewegungenVerwaltung = wg.GetBewegungenVerwaltung(filter);
                                    IBewegungFoerderung anlBewegungFoerderung = null;
                                    ulong fgNr = 0;
                                    if (FoerdergeberNummer.HasValue)
                                    {
                                        fgNr = FoerdergeberNummer.Value;
                                    }
                                    if (bewegungenVerwaltung.CreateFoerderung(Datum.Value, fgNr, out anlBewegungFoerderung) == 0)
                                    {
                                        anlBewegungFoerderung.BetragAKHK = 0;
                                        if (Betrag.HasValue)
                                        {
                                            anlBewegungFoerderung.BetragAKHK = Betrag.Value;
                                        }
                                        if (AKHKBetrag.HasValue)
                                        {
                                            if (AKHKBetrag.Value != decimal.Zero)
                                            {
                                                anlBewegungFoerderung.BetragAKHK = AKHKBetrag.Value;
                                            }
                                        }
                                        anlBewegungFoerderung.BuchungsText = BuchungsText;
                                        bewegungenVerwaltung.SaveBewegung(anlBewegungFoerderung);
                                    }
                                }
                                break;
                            case BuchungTyp.VollUmbuchungAb:
                            case BuchungTyp.TeilUmbuchungAb:
                                if ((Datum.HasValue) && !(Datum.Value < wj.Beginn || Datum.Value > wj.Ende))
                                {
                                    ImportUmbuchungAb(wg, wj, configuration, afaVarStamm);
                                }
                                break;
                            // A transfer in with a target asset number is not imported here; only
                            // one without a number, or with 0, is booked like any other movement.
                            case BuchungTyp.VollUmbuchungZu:
                            case BuchungTyp.TeilUmbuchungZu:
                                if ((!UmbuchAnlagennummer.HasValue) || (UmbuchAnlagennummer.Value == 0))
                                {
                                    ImportDefault(wg, wj, configuration, afaVarStamm, out anlBewegung);
                                }
                                break;
                            case BuchungTyp.TeilWert:
                                ImportBetriebspruefung(bewegungen, afaVarStamm, configuration, wj, wg, anlConnection, out anlBewegung);
                                break;
                            default:
                                ImportDefault(wg, wj, configuration, afaVarStamm, out anlBewegung);
                                break;
                        }
                    }
                    wg.CommitUpdate();
                }
                else
                {
                    TraceHelper.AddError("Wirtschaftsgut konnte nicht in Transaktion gesetzt werden", wg);
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the German display caption for a key. Keys without a caption, such as
        /// BUSCHL_AFA, BUSCHL_SAFA, BUSCHL_VORTRAG or null, give an empty string.
        /// </summary>
        public string GetCaption()
        {
            string result = "";
            switch (BuSchl)
            {
                case "BUSCHL_VOLLZUGANG":
                    result = "Vollzugang";
                    break;
                case "BUSCHL_TEILZUGANG":
                    result = "Teilzugang";
                    break;
                case "BUSCHL_NACHBELASTUNG":
                    result = "Nachbelastung";
                    break;
                case "BUSCHL_TEILABGANG":
                    result = "Teilabgang";
                    break;
                case "BUSCHL_VOLLABGANG":
                    result = "Vollabgang";
                    break;
                case "BUSCHL_TEILUMBUCHZU":
                    result = "Teilumbuchung (Zugang)";
                    break;
                case "BUSCHL_VOLLUMBUCHZU":
                    result = "Vollumbuchung (Zugang)";
                    break;
                case "BUSCHL_TEILUMBUCHAB":
                    result = "Teilumbuchung (Abgang)";
                    break;
                case "BUSCHL_VOLLUMBUCHAB":
                    result = "Vollumbuchung (Abgang)";
                    break;
                case "BUSCHL_TEILWERTAFA":
                    result = "Teilwertabschreibung";
                    break;
                case "BUSCHL_AUSSERPLANM_AFA":
                    result = "Außerplanmäßige Abnutzung (AfaA)";
                    break;
                case "BUSCHL_STILLERESERVEN":
                    result = "Übertragung stille Reserven";
                    break;
                case "BUSCHL_IAB":
                    result = "Investitionsabzugsbetrag";
                    break;
                case "BUSCHL_ZUSCHUSS":
                    result = "Zuschuss";
                    break;
                case "BUSCHL_INDIVAKHKABZUG":
                    result = "Individueller AK/HK-Abzug";
                    break;
                case "BUSCHL_FOERDERUNG":
                    result = "Förderung";
                    break;
                case "BUSCHL_ZUSCHREIBUG":
                    result = "Zuschreibung (Abschreibung)";
                    break;
                case "BUSCHL_ZUSCHREIBUNGSAFA":
                    result = "Zuschreibung (Sonderabschreibung)";
                    break;
                case "BUSCHL_BETRPRUEFUNG":
                    result = "Betriebsprüfung";
                    break;
                case "BUSCHL_STORNO":
                    result = "Abschreibung (Storno)";
                    break;
            }
            return result;
        }

        /// <summary>
        /// Clone-Methode, die manuell überschrieben werden muss, da Implizit die abgeleiteten Felder nicht von einer generischen Liste der Basisklasse
        /// Bewegung geklont werden können.
        /// </summary>
        public Bewegung Clone()
        {
            // MemberwiseClone makes a shallow copy. Every field declared in this class is a value
            // type or a string, so changing the clone's properties leaves the source row
            // unchanged; any reference-type fields of the base class are shared by both.
            return MemberwiseClone() as Bewegung;
        }

    }
}
