/*
 * Adjusts the generic asset import for one source: fixed switch values for the shared import
 * pipeline, and a PrepareImportData pass that rewrites each asset's imported postings in place
 * before conversion. That pass works per asset and per AfA variant on the posting lists from
 * WirtschaftsgutVerwaltung. It first rescales pre-2002 deduction postings, then folds SAFA_AUFL
 * amounts into AFA postings for indirect variants, then adds a running deduction tally onto
 * disposal postings. InitWjTransferSettings reads the fiscal years from the configured database
 * file to mark configured fiscal years done or open. The last method replaces an asset's number
 * with the one from its latest period.
 */
using Dorrinex.BusinessModel.Anl.AnlConnect;
using Common.Business.Anl.ImportTool.Configuration;
using static Common.Business.Anl.ImportTool.Configuration.ImportOptions;
using Common.Business.Anl.ImportTool.Convert;
using WeldeVia.Definitions.Anl;
using WeldeVia.Definitions.Fibu;
using IAnlWirtschaftsjahr = WeldeVia.Definitions.Anl.IAnlWirtschaftsjahr;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Common.Business.Anl.ImportTool.IndividualSoftwareHacks
{
    public class IndividualTorderelDB : IndividualSoftwareHacksBase
    {
        /// <summary>
        /// Returns false only when CalcIABKumWerte yields zero for both the cumulative correction
        /// and the cumulative valid value at dateInWj. Any non-zero value keeps the default true.
        /// </summary>
        public override bool CanValidateIABBezeichnung(IIab anlIAB, DateTime dateInWj)
        {
            bool toReturn = true;

            decimal KumoKorrektur, KumoGueltig;
            Convert.IAB.CalcIABKumWerte(anlIAB, dateInWj, out KumoKorrektur, out KumoGueltig);
            if (KumoKorrektur == 0 && KumoGueltig == 0)
            {
                toReturn = false;
            }

            return toReturn;
        }

        /// <summary>
        /// These one-line overrides return fixed values for this source and read no configuration.
        /// </summary>
        public override bool CanImportIfNoPeriodenDaten() { return false; }

        public override bool IsSchichtZuschlagByBewegung() { return true; }

        public override ImportOptions.AKHKAbzugDarstellung GetDefaultDarstellungZuschuss() { return ImportOptions.AKHKAbzugDarstellung.NichtDefiniert; }

        public override ImportOptions.AKHKAbzugDarstellung GetDefaultDarstellungIndivAKHKAbzug() { return ImportOptions.AKHKAbzugDarstellung.Abgang; }

        public override bool HasVirtuelleUmbuchungen() { return true; }

        public override bool IsAfASatzGerundet() { return true; }

        /// <summary>
        /// Runs three passes per asset, in order, and mutates the posting objects it gets from
        /// wgVerwaltung. Rescaling of pre-2002 postings happens before the disposal pass, so scaled
        /// amounts feed into the disposal totals when they fall into the same period.
        /// </summary>
        internal override void PrepareImportData(ImportConfigurationBase configuration, WirtschaftsgutVerwaltung wgVerwaltung, WirtschaftsjahrVerwaltung wjVerwaltung)
        {
            foreach (WirtschaftsgutStamm wgStamm in wgVerwaltung.WgDictByUniqueID.Values)
            {
                // Only assets with a known acquisition date before 2002 are rescaled; the others,
                // including undated ones, still go through the later passes.
                if (wgStamm.AnschaffungsDatum != null && wgStamm.AnschaffungsDatum.Value.Year < 2002)
                {
                    foreach (VariantenDaten varDat in wgVerwaltung.GetVariantenDatenList(wgStamm.UniqueID))
                    {
                        List<Bewegung> bewList = wgVerwaltung.GetBewegungenList(wgStamm.UniqueID, varDat.Nummer);
                        // Candidates are carry-forward postings dated in 2002. The one whose
                        // BuchungsText is "DEM" is removed from them below, so the first remaining
                        // one serves as its counterpart.
                        List<Bewegung> pseudoVortraegeList = bewList.FindAll(bewIter => bewIter.BuSchl == "BUSCHL_VORTRAG" && bewIter.Datum != null && bewIter.Datum.Value.Year == 2002);
                        // Find returns the first match or null; the "DEM" posting may have any
                        // date.
                        Bewegung bewVortrag = bewList.Find(vortrag => vortrag.BuSchl == "BUSCHL_VORTRAG" && "DEM".Equals(vortrag.BuchungsText));
                        // Has no effect when bewVortrag is null or not dated in 2002.
                        pseudoVortraegeList.Remove(bewVortrag);
                        Bewegung pseudoVortrag = null;
                        if (pseudoVortraegeList.Count > 0)
                        {
                            pseudoVortrag = pseudoVortraegeList[0];
                        }
                        // Both AKHK amounts must be present and non-zero, because the "DEM" amount
                        // is the divisor of the ratio and a zero counterpart would zero the
                        // postings.
                        if (bewVortrag != null && pseudoVortrag != null && (bewVortrag.AKHKBetrag != null && bewVortrag.AKHKBetrag != 0) && (pseudoVortrag.AKHKBetrag != null && pseudoVortrag.AKHKBetrag != 0))
                        {
                            // Used as a multiplier: counterpart AKHK over "DEM" AKHK. Example: a
                            // "DEM" carry-forward of 1000 and a counterpart of 500 give 0.5, so a
                            // pre-2002 IAB posting with AKHKBetrag 200 becomes 100.
                            decimal divisor = pseudoVortrag.AKHKBetrag.Value / bewVortrag.AKHKBetrag.Value;
                            // Only the four deduction keys dated before 2002 are scaled. Each of
                            // the six amount fields is multiplied, and null fields stay null.
                            foreach (Bewegung bewIter in bewList.FindAll(bewIter => bewIter.Datum != null && bewIter.Datum.Value.Year < 2002 &&
                                    (bewIter.BuSchl.Equals("BUSCHL_INDIVAKHKABZUG") || bewIter.BuSchl.Equals("BUSCHL_STILLERESERVEN") || bewIter.BuSchl.Equals("BUSCHL_ZUSCHUSS") || bewIter.BuSchl.Equals("BUSCHL_IAB"))))
                            {
                                if (bewIter.AfABetrag != null)
                                {
                                    bewIter.AfABetrag = bewIter.AfABetrag * divisor;
                                }
                                if (bewIter.AKHKBetrag != null)
                                {
                                    bewIter.AKHKBetrag = bewIter.AKHKBetrag * divisor;
                                }
                                if (bewIter.Betrag != null)
                                {
                                    bewIter.Betrag = bewIter.Betrag * divisor;
                                }
                                if (bewIter.BWBetrag != null)
                                {
                                    bewIter.BWBetrag = bewIter.BWBetrag * divisor;
                                }
                                if (bewIter.IABBetrag != null)
                                {
                                    bewIter.IABBetrag = bewIter.IABBetrag * divisor;
                                }
                                if (bewIter.SAfABetrag != null)
                                {
                                    bewIter.SAfABetrag = bewIter.SAfABetrag * divisor;
                                }
                            }
                        }
                    }
                }

                // This pass and the disposal pass run for every asset, whatever its acquisition
                // date.
                foreach (VariantenDaten varDat in wgVerwaltung.GetVariantenDatenList(wgStamm.UniqueID))
                {
                    List<Bewegung> bewList = wgVerwaltung.GetBewegungenList(wgStamm.UniqueID, varDat.Nummer);
                    // Only variants with indirect AfA display merge SAFA_AUFL amounts into AFA
                    // postings.
                    if (varDat.AfAAusweis != null && varDat.AfAAusweis.Equals("AFAVAR_AFA_AUSWEIS_INDIREKT"))
                    {
                        // FindAll returns a separate list, so adding to bewList inside this loop
                        // does not disturb the iteration. An AFA posting created here is found by
                        // later SAFA_AUFL postings on the same day, which then add to it.
                        foreach (Bewegung safaAuflBewegung in bewList.FindAll(iter => iter.BuSchl.Equals("BUSCHL_SAFA_AUFL")))
                        {
                            Bewegung afaBewegung = bewList.Find(iter =>
                            {
                                if (iter.BuSchl.Equals("BUSCHL_AFA"))
                                {
                                    // Postings are matched by calendar date only, ignoring time;
                                    // two postings without a date count as the same day.
                                    return iter.Datum?.Date == safaAuflBewegung.Datum?.Date;
                                }

                                return false;
                            });
                            // With no AFA posting on that day, the SAFA_AUFL posting is cloned and
                            // relabelled so that its SAfABetrag shows as AfABetrag. The SAFA_AUFL
                            // posting itself stays in the list.
                            if (afaBewegung == null)
                            {
                                afaBewegung = safaAuflBewegung.Clone();
                                afaBewegung.AfABetrag = safaAuflBewegung.SAfABetrag;
                                afaBewegung.BuSchl = "BUSCHL_AFA";
                                bewList.Add(afaBewegung);
                            }
                            else
                            {
                                // Otherwise the amount goes onto the first AFA posting of that
                                // day.
                                afaBewegung.AfABetrag = afaBewegung.AfABetrag + safaAuflBewegung.SAfABetrag;
                            }
                        }
                    }

                    // The disposal pass covers full and partial disposals as well as full and
                    // partial outgoing transfers.
                    List<Bewegung> bewAbgList = bewList.FindAll(iter =>
                                                                    iter.BuSchl.Equals("BUSCHL_VOLLABGANG") ||
                                                                    iter.BuSchl.Equals("BUSCHL_TEILABGANG") ||
                                                                    iter.BuSchl.Equals("BUSCHL_VOLLUMBUCHAB") ||
                                                                    iter.BuSchl.Equals("BUSCHL_TEILUMBUCHAB"));
                    if (bewAbgList != null && bewAbgList.Count > 0)
                    {
                        List<VariantenStamm> listAfAVar = wjVerwaltung.GetAllAfAVarianten();
                        // Holds the period handled last, so each period's postings are adjusted
                        // once even when several disposals fall into it. A disposal without a
                        // matching period sets it to null, so the next disposal searches again.
                        PeriodenDaten perDatBisher = null;
                        foreach (Bewegung abgang in bewAbgList)
                        {
                            // Once a period is held, a disposal without a date compares false
                            // against both bounds and reuses that period without adjusting again.
                            if (perDatBisher == null || abgang.Datum < perDatBisher.PeriodenBeginn || abgang.Datum > perDatBisher.PeriodenEnde)
                            {
                                List<PeriodenDaten> perDatList = wgVerwaltung.GetPeriodenDatenList(wgStamm.UniqueID, varDat.Nummer.GetValueOrDefault());
                                PeriodenDaten perDat = perDatList.Find(iter => iter.PeriodenBeginn <= abgang.Datum && iter.PeriodenEnde >= abgang.Datum);
                                perDatBisher = perDat;
                                if (perDat != null)
                                {
                                    // The variant settings for the period's fiscal year; they
                                    // supply the Zuschuss presentation checked below.
                                    VariantenStamm var = listAfAVar.Find(iter => iter.ID == varDat.Id && iter.WjId == perDat.WirtschaftsJahrID);
                                    // All postings dated in the period, walked in list order, not
                                    // sorted. The running totals depend on that order: a deduction
                                    // listed after a partial disposal no longer changes that
                                    // disposal.
                                    List<Bewegung> bewList2 = bewList.FindAll(iter => iter.Datum >= perDat.PeriodenBeginn && iter.Datum <= perDat.PeriodenEnde);
                                    // BetragAKHK is the running cost base: opening AKHK plus the
                                    // opening values of silent reserves, IAB and individual
                                    // deduction.
                                    decimal BetragAKHK = perDat.AKHKBeginn.GetValueOrDefault() + perDat.StilleReservenBWBeginn.GetValueOrDefault() + perDat.IABAKHKBeginn.GetValueOrDefault() + perDat.IndividuellerAKHKAbzugAKHKBeginn.GetValueOrDefault();
                                    // BetragAKHKZuschuss starts from the same sum and collects
                                    // deducted amounts. It is the amount spread over the disposal
                                    // postings.
                                    decimal BetragAKHKZuschuss = BetragAKHK;

                                    // The opening Zuschuss joins the tally only for indirect
                                    // display or when the variant presents Zuschuss as Abgang.
                                    if (varDat.AfAAusweis.Equals("AFAVAR_AFA_AUSWEIS_INDIREKT") ||
                                        var.GetDarstellungZuschuss(configuration) == ImportOptions.AKHKAbzugDarstellung.Abgang)
                                    {
                                        BetragAKHKZuschuss += perDat.ZuschussAKHKBeginn.GetValueOrDefault();
                                    }

                                    foreach (Bewegung bewAbgang in bewList2)
                                    {
                                        decimal AKHK = 0;
                                        decimal AfA = 0;
                                        decimal BW = 0;
                                        // Only the AKHK result is used below.
                                        bewAbgang.CalcBetraege(out AKHK, out AfA, out BW);
                                        string buSchl = bewAbgang.BuSchl;
                                        // A set AKHKAbzugsArt replaces the key used by the switch.
                                        // Unknown values keep BuSchl, and the posting's stored
                                        // BuSchl is not changed.
                                        if (!string.IsNullOrEmpty(bewAbgang.AKHKAbzugsArt))
                                        {
                                            switch (bewAbgang.AKHKAbzugsArt)
                                            {
                                                case "AKHKABZUG_INDIVIDUELL":
                                                    buSchl = "BUSCHL_INDIVAKHKABZUG";
                                                    break;
                                                case "AKHKABZUG_STILLE_RESERVERN":
                                                    buSchl = "BUSCHL_STILLERESERVEN";
                                                    break;
                                                case "AKHKABZUG_ZUSCHUSS":
                                                    buSchl = "BUSCHL_ZUSCHUSS";
                                                    break;
                                                case "AKHKABZUG_IAB":
                                                    buSchl = "BUSCHL_IAB";
                                                    break;
                                            }
                                        }

                                        switch (buSchl)
                                        {
                                            // Additions raise the cost base but not the tally.
                                            case "BUSCHL_VOLLZUGANG":
                                            case "BUSCHL_TEILZUGANG":
                                            case "BUSCHL_VOLLUMBUCHZU":
                                            case "BUSCHL_TEILUMBUCHZU":
                                                BetragAKHK = BetragAKHK + AKHK;
                                                break;
                                            // A full disposal takes the whole tally onto both AKHK
                                            // and AfA. Both totals then restart at zero, so later
                                            // partial disposals in the period are skipped by the
                                            // positive-base check.
                                            case "BUSCHL_VOLLABGANG":
                                            case "BUSCHL_VOLLUMBUCHAB":
                                                bewAbgang.AKHKBetrag = bewAbgang.AKHKBetrag + BetragAKHKZuschuss;
                                                bewAbgang.AfABetrag = bewAbgang.AfABetrag + BetragAKHKZuschuss;
                                                BetragAKHK = 0;
                                                BetragAKHKZuschuss = 0;
                                                break;
                                            case "BUSCHL_INDIVAKHKABZUG":
                                            case "BUSCHL_STILLERESERVEN":
                                            case "BUSCHL_IAB":
                                                // Deductions move their amount from the cost base
                                                // into the tally.
                                                BetragAKHK = BetragAKHK - AKHK;
                                                BetragAKHKZuschuss = BetragAKHKZuschuss + AKHK;
                                                break;
                                            case "BUSCHL_ZUSCHUSS":
                                                // A Zuschuss counts like the other deductions only
                                                // when presented as Abgang; otherwise it changes
                                                // nothing.
                                                if (var.GetDarstellungZuschuss(configuration) == ImportOptions.AKHKAbzugDarstellung.Abgang)
                                                {
                                                    BetragAKHK = BetragAKHK - AKHK;
                                                    BetragAKHKZuschuss = BetragAKHKZuschuss + AKHK;
                                                }
                                                break;
                                            case "BUSCHL_TEILABGANG":
                                            case "BUSCHL_TEILUMBUCHAB":
                                                // Guards the division. With a zero or negative base,
                                                // the posting is left unchanged. Example: base 800
                                                // and tally 1200, with a partial disposal of AKHK
                                                // 200, give a share of 0.25. AKHKBetrag and
                                                // AfABetrag each grow by 300, the base drops to 600
                                                // and the tally to 900.
                                                if (BetragAKHK > 0)
                                                {
                                                    decimal anteil = AKHK / BetragAKHK;
                                                    bewAbgang.AKHKBetrag = bewAbgang.AKHKBetrag + BetragAKHKZuschuss * anteil;
                                                    bewAbgang.AfABetrag = bewAbgang.AfABetrag + BetragAKHKZuschuss * anteil;
                                                    BetragAKHK = BetragAKHK - AKHK;
                                                    BetragAKHKZuschuss = BetragAKHKZuschuss - BetragAKHKZuschuss * anteil;
                                                }
                                                break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        public override bool HasBeraternummer() { return true; }

        public override bool HatWechselndeWgNummern() { return true; }

        public override int? GetDefaultLaengeSachkonten() { return 8; }

        /// <summary>
        /// Runs only without manual settings. It opens the configured database file, reads its
        /// fiscal years, and sets the configured fiscal years from the latest VormonateAbschluss
        /// among all AfA variants.
        /// </summary>
        public override void InitWjTransferSettings(ImportConfigurationBase configuration, ulong externeMandantenNr, ulong dorrinexMandantenNr)
        {
            //fixed wj list for this converter type
            if (!configuration.ImportOptions.HasManualSettings)
            {
                VistaDBConverter vdbConverter = new VistaDBConverter(configuration.VistaDBFilePath);
                vdbConverter.ConnectToVistaDb();
                vdbConverter.ReadWirtschaftsjahrVerwaltungFromVistaDB(configuration);

                // Max over nullable dates skips nulls and gives null when no variant has a value.
                // In that case every state is left as it was.
                DateTime? dPeriodeVon = vdbConverter.WirtschaftsjahrVerwaltung.GetAllAfAVarianten().Max(stamm => stamm.VormonateAbschluss);
                if (dPeriodeVon != null)
                {
                    foreach (ConfigWirtschaftsjahr cfgWj in configuration.ImportOptions.Wirtschaftsjahre)
                    {
                        // Fiscal years ending on or before that date are marked Done and all later
                        // ones Open.
                        if (cfgWj.Bis <= dPeriodeVon)
                        {
                            cfgWj.State = ConfigWirtschaftsjahr.WjState.Done;
                        }
                        else
                        {
                            cfgWj.State = ConfigWirtschaftsjahr.WjState.Open;
                        }
                    }
                }
                vdbConverter.DisconnectFromVistaDb();
            }
        }

        public override bool IsImportiereSonderAfAVonVortraegenAusVorjahren() { return false; }

        /// <summary>
        /// Sets wgStamm.Nummer from the WgNummer of the latest period of the variant. Returns -1
        /// when no period list is found and 0 otherwise. With a null wirtschaftsjahr, it returns 0
        /// and changes nothing.
        /// </summary>
        internal override int WirtschaftsgutKontonummerMitKontonummerDerJuengstenPeriodeUeberschreiben(IAnlWirtschaftsjahr wirtschaftsjahr, WirtschaftsgutVerwaltung wirtschaftsgutVerwaltung, ulong wgStammUniqueId, ulong configVarianteExternalId, ref WirtschaftsgutStamm wgStamm)
        {
            if (wirtschaftsjahr != null)
            {
                List<PeriodenDaten> periodenDaten = wirtschaftsgutVerwaltung.GetPeriodenDatenList(wgStammUniqueId, configVarianteExternalId);
                if (periodenDaten != null)
                {
                    // Zero and missing numbers are skipped. Periods without a start date sort as
                    // oldest, and the stable ordering keeps list order among equal start dates, so
                    // the earliest listed wins a tie.
                    IEnumerable<ulong?> wgNrList = periodenDaten.Where(perIter => perIter.WgNummer.HasValue && perIter.WgNummer.Value != default(ulong))
                        .OrderByDescending(perIter => perIter.PeriodenBeginn.GetValueOrDefault()).Select(perIter => perIter.WgNummer);
                    // When no period carries a usable number, the asset keeps its current number.
                    if (wgNrList.Any())
                    {
                        wgStamm.Nummer = wgNrList.First().Value;
                    }
                }
                else
                {
                    return -1;
                }
            }

            return 0;
        }
    }
}
