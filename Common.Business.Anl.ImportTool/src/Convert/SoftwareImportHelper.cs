/*
 * Imports fixed-asset data for one Mandant into its Anl project, one Wirtschaftsjahr at a time.
 * The constructor stores the options and calls Init, which finds the Anl project. When the import
 * is limited to the current year, Init also takes that year's dates from the Fibu project, and
 * those dates then send every WG into that single Wj. Callers import years, Foerdergeber,
 * Kostenstellen, Standorte and IABs, then WGs one by one. For each WG, ImportWirtschaftsgut
 * chooses the matching period row, and ImportWgToSingleWj finds or creates the asset, writes its
 * master, variant and period data, movements and Förderungen, and then adjusts either the asset's
 * settings or booked correction movements toward the imported AfA values. Several pieces of state
 * are shared across calls: the Stamm caches, the per-Wj account map, the list of WGs created in
 * this run and the counters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using Dorrinex.BusinessModel.Anl.AnlConnect;
using Common.Business.Anl.ImportTool.Configuration;
using Common.Business.Anl.ImportTool.Helper;
using Common.Business.Anl.ImportTool.IndividualSoftwareHacks;
using Common.Business.Anl.ImportTool.Validation;
using Dorrinex.Configuration;
using WeldeVia.Definitions;
using WeldeVia.Definitions.Anl;
using WeldeVia.Definitions.Fibu;
using Dorrinex.Diagnostics;
using Common.Business.Anl.ImportTool.Convert.Protokoll;
using Common.Business.Anl.ImportTool.Properties;
using ImportOptions = Common.Business.Anl.ImportTool.Configuration.ImportOptions;
using IAnlProject = WeldeVia.Definitions.Anl.IAnlProject;
using IAnlWirtschaftsjahr = WeldeVia.Definitions.Anl.IAnlWirtschaftsjahr;
using IBewegung = WeldeVia.Definitions.Anl.IBewegung;
using IWirtschaftsgut = WeldeVia.Definitions.Anl.IWirtschaftsgut;
using AfAArt = WeldeVia.Definitions.Anl.AfAArt;
using BuchungTyp = WeldeVia.Definitions.Anl.BuchungTyp;

namespace Common.Business.Anl.ImportTool.Convert
{
    /// <summary>
    /// One instance serves one Mandant for a whole run and keeps state between calls. The import
    /// methods for Foerdergeber, Kostenstellen, Standorte, IABs and WGs, and also
    /// AktuellesJahrFestschreiben and Jahreswechsel, first check _anlProject and do nothing when
    /// Init could not find it. Dispose releases the connection helper and the Anl connection that
    /// the constructor opened.
    /// </summary>
    internal class SoftwareImportHelper : IDisposable
    {
        #region variablen

        #region set in ctor
        /// <summary>
        /// Set only in the constructor; Init passes it to the connection helper, which resolves the
        /// Mandant and its projects from it.
        /// </summary>
        private uint _mandantenNummer;

        /// <summary>
        /// Decides whether a WG whose Stamm is flagged as unchanged is skipped. NeueWg skips it;
        /// the other modes continue, and AlleWg never enters that check. The mode is also passed to
        /// every IsSelectedForImport call and controls whether Förderungen of unselected existing
        /// WGs are reconciled.
        /// </summary>
        private ImportOptions.WirtschaftsgutImportModus _wgImportModus; 
        /// <summary>
        /// When true, existing Foerdergeber, Kostenstellen, Standorte and IABs are left as they are
        /// and only missing ones are created. When false, existing ones are overwritten, or deleted
        /// and recreated. ImportFoerdergeber passes the negated value as its overwrite flag.
        /// </summary>
        private bool _bestehendeStammDatenBeibehalten;

        /// <summary>
        /// Import configuration. It supplies the source system type, the ImportOptions flags and
        /// the Erinnerungswert defaults; it is also handed to every ImportToSoftware and
        /// CompareToSoftware call.
        /// </summary>
        private ImportConfigurationBase _configuration;
        #endregion

        /// <summary>
        /// Created in Init for the Mandant and disposed in Dispose. ImportIABs also uses it to look
        /// up the Wj in the update path.
        /// </summary>
        private WeldeViaHelper _connectHelper;
        private IAnlProject _anlProject;

        /// <summary>
        /// Connection used to write changed period rows and Stamm rows back after each WG import.
        /// </summary>
        private VistaDB.Provider.VistaDBConnection _vistaDBConnection;
        /// <summary>
        /// Field definitions. Only the PER_AFAART field is read here, to turn AfAArt ids into
        /// captions for validation messages.
        /// </summary>
        private DataFields _defaultDataFields;

        /// <summary>
        /// Pairs of a source WG and the transfer target WG that CreateUmbuchungsWg created for it.
        /// Created lazily, read by UpdateUmbuchungsWg to copy the source settings onto each target,
        /// and then cleared.
        /// </summary>
        private List<KeyValuePair<IWirtschaftsgut, IWirtschaftsgut>> _tempUmbuchungsWg;

        /// <summary>
        /// Together with _importWjBis, set only in Init, and only when the import is limited to the
        /// current year and the Fibu project has a current Wj. A non-null value switches
        /// ImportWirtschaftsgut to single-Wj mode and enables AktuellesJahrFestschreiben and the
        /// early locking of newly created WGs.
        /// </summary>
        private DateTime? _importWjVon = null;
        private DateTime? _importWjBis = null;

        /// <summary>
        /// Init always sets this to true or false, so it is null only if Init never ran. It is true
        /// only when both the current-year restriction and current-year locking were requested.
        /// </summary>
        bool? _bAktuellesJahrFestschreiben = null;

        /// <summary>
        /// Holds the list most recently passed to ImportWirtschaftsjahre.
        /// </summary>
        private List<Wirtschaftsjahr> _jahre;

        /// <summary>
        /// Liste der in diesem Import neu angelegten WGs
        /// </summary>
        private WgNummernListe<bool> AngelegteWg { get; set; } = new WgNummernListe<bool>();

        /// <summary>
        /// ExternalWGID zu Fibukonto die im Importlauf verwendet wird,
        /// Wird im Lauf des Imports angepasst und als Fibukonto verwendet.
        /// </summary>
        private Dictionary<ulong, ulong> currentWgIdToFibuKontoDict = new Dictionary<ulong, ulong>();

        /// <summary>
        /// Wird fortlaufend aktualisiert!
        /// </summary>
        private Dictionary<KeyValuePair<ulong, ulong>, WirtschaftsgutStamm> _wgCurrentStammCache = new Dictionary<KeyValuePair<ulong, ulong>, WirtschaftsgutStamm>();

        /// <summary>
        /// Returns the live dictionary, not a copy. GetOrCreateWirtschaftsgut adds the first Stamm
        /// seen for each key of external WG id and booking circle; later Stämme with the same key
        /// do not replace it.
        /// </summary>
        public Dictionary<KeyValuePair<ulong, ulong>, WirtschaftsgutStamm> CurrentStammCache
        {
            get { return _wgCurrentStammCache; }
        }

        /// <summary>
        /// Read before each lookup to reuse the account, number and Zusatznummer of the Stamm seen
        /// earlier under the same external id and booking circle. GetOrCreateWirtschaftsgut creates
        /// it lazily and adds a Stamm only after a WG was found or created. A caller may also set
        /// it, for example to carry Stämme over from an earlier run.
        /// </summary>
        public Dictionary<KeyValuePair<ulong, ulong>, WirtschaftsgutStamm> PreviousStammCache { get; set; }

		/// <summary>
		/// Maps the external IAB id and DatumBildung to the string form of the EindeutigeId of the
		/// IAB created for it. A later ImportIABs call that finds the key skips the search and goes
		/// straight to the update path. Created lazily on the first creation that has an external
		/// id.
		/// </summary>
		public Dictionary<KeyValuePair<string,DateTime>,string> IABExternalIdToInternalIDMap { get; set; }

        /// <summary>
        /// Start of the latest Wj handled by ImportWgToSingleWj. A later start date resets the
        /// per-Wj account map, so account mappings are kept for one Wj only. The initial MinValue
        /// makes the first call reset the map.
        /// </summary>
        private DateTime lastWjBeginn = DateTime.MinValue;
        /// <summary>
        /// Opened in the constructor and disposed in Dispose. It converts assets and movements into
        /// the connection-side objects used for lock checks, ForceDelete, sequence numbers and
        /// Storno bookings, and it is also passed to Bewegung.ImportToSoftware.
        /// </summary>
        private IAnlConnection anlConnection;
        private ImportProtokoll importProtokoll;

        /// <summary>
        /// Counts WGs created in this run, both through GetOrCreateWirtschaftsgut and as transfer
        /// targets in CreateUmbuchungsWg.
        /// </summary>
        public int AnzahlNeueWg { get; set; }
        public int AnzahlNeueAfAVarianten { get; set; }
        /// <summary>
        /// Counts existing WGs that received changes. CreateUmbuchungsWg also increments it when a
        /// transfer target already exists.
        /// </summary>
        public int AnzahlUpdatedWg { get; set; }
        public WirtschaftsgutVerwaltung WirtschaftsgutVerwaltung { get; private set; }
        public WirtschaftsjahrVerwaltung WjVerwaltung { get; private set; }

        /// <summary>
        /// Combined with the per-call flag in ImportWgToSingleWj by OR, so either one switches a WG
        /// into locked import.
        /// </summary>
        public bool WgFestschreiben { get; set; }

        #endregion

        #region ctor

        /// <summary>
        /// The fields are stored before Init runs because Init reads _mandantenNummer and
        /// importProtokoll. The Anl connection is opened here even if Init later finds no Mandant,
        /// so Dispose must still run.
        /// </summary>
        public SoftwareImportHelper(uint mandant, bool nurAufAktuellesJahr, bool aktuellesJahrFestschreiben, ImportOptions.WirtschaftsgutImportModus wgImportModus,
            bool bestehendeStammDatenBeibehalten, VistaDB.Provider.VistaDBConnection vistaDBConnection, DataFields defaultDataFields, ImportConfigurationBase configuration,
            WirtschaftsjahrVerwaltung wjVerwaltung, WirtschaftsgutVerwaltung wgVerwaltung, ImportProtokoll importProtokoll)
        {
            this.importProtokoll = importProtokoll;
            this.WjVerwaltung = wjVerwaltung;
            this.WirtschaftsgutVerwaltung = wgVerwaltung;
            _wgImportModus = wgImportModus;
            _bestehendeStammDatenBeibehalten = bestehendeStammDatenBeibehalten;
            _configuration = configuration;
            _mandantenNummer = mandant;            
            _vistaDBConnection = vistaDBConnection;
            _defaultDataFields = defaultDataFields;

            anlConnection = AnlConnectionManager.CreateConnection();

            // Init needs the Mandant number, the protocol and the connection helper it creates;
            // calling it last guarantees the fields are already set.
            Init(nurAufAktuellesJahr, aktuellesJahrFestschreiben);
        }
        #endregion

        #region properties

        public uint MandantenNummer
        {
            get { return _mandantenNummer; }
        }

        public DateTime? ImportWjVon
        {
            get { return _importWjVon; }
        }

        public DateTime? ImportWjBis
        {
            get { return _importWjBis; }
        }

        public ImportOptions.WirtschaftsgutImportModus WgImportModus
        {
            get { return _wgImportModus; }
        }
        #endregion
        #region methods

        /// <summary>
        /// Resolves the Mandant and its Anl project and, for current-year imports, the import
        /// dates. If the Mandant is not found, _anlProject stays null and the guarded import
        /// methods do nothing.
        /// </summary>
        private void Init(bool nurAufAktuellesJahr, bool aktuellesJahrFestschreiben)
        {
            _connectHelper = new WeldeViaHelper(_mandantenNummer);

            // Locking the current year only applies together with the current-year restriction; if
            // either flag is false, AktuellesJahrFestschreiben does nothing.
            if (nurAufAktuellesJahr && aktuellesJahrFestschreiben)
                _bAktuellesJahrFestschreiben = true;
            else
                _bAktuellesJahrFestschreiben = false;

            IMandant mandant = _connectHelper.GetMandant();
            if (mandant != null)
            {
                // Records the Mandant number and short name in the import protocol before any data
                // is written.
                importProtokoll.SetMandant(mandant.MandantNr, mandant.GetKurzbezeichnung());
                _anlProject = _connectHelper.GetAnlProject(mandant);

                // Aktuelles Jahr ermitteln
                if (nurAufAktuellesJahr && mandant != null)
                {
                    IFibuProject fibuProject = GetFibuProject(mandant);
                    // If the Fibu project or its current Wj is missing, both dates stay null.
                    // Imports then run in per-Wj mode even though only the current year was
                    // requested, and AktuellesJahrFestschreiben does nothing because it needs both
                    // dates.
                    if (fibuProject != null && fibuProject.AktuellesWJ != null)
                    {
                        _importWjVon = fibuProject.AktuellesWJ.Beginn;
                        _importWjBis = fibuProject.AktuellesWJ.Ende;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the number of WGs in the Wj that starts at wjVon, or 0 when that Wj cannot be
        /// found. The lookup goes through GetWirtschaftsjahr and can therefore trigger a
        /// Jahreswechsel.
        /// </summary>
        public int GetAnzahlWgInSoftware(DateTime wjVon, DateTime wjBis, ulong ulAfAVariante)
        {
            int iAnzahlWg = 0;

            IAnlWirtschaftsjahr anlWj = GetWirtschaftsjahr(_anlProject, wjVon, wjBis);
            if (anlWj != null)
            {
                iAnzahlWg = anlWj.WirtschaftsgutVerwaltung.GetAnzahl();
            }

            return iAnzahlWg;
        }

        /// <summary>
        /// Runs only for imports that are not locked, and only after the WG has been recalculated.
        /// Each step compares the computed AfAZugang with the imported one and keeps a change only
        /// if the gap shrinks. The order matters: the rate rounding and the transition test both
        /// measure against the result of the rounding and AfAArt search, and the negative book
        /// value check runs last on the final values.
        /// </summary>
        private void Calc(IWirtschaftsgut wg, IAnlWirtschaftsjahr anlWj, PeriodenDaten periodenDaten)
        {
            CalcRundungUndAfAArt(wg, anlWj, periodenDaten);
            CalcAfASatzRundung(wg, anlWj, periodenDaten);
            CalcUebergangDegressivLinear(wg, anlWj, periodenDaten);
            CalcBuchwertKleinerNull(wg, anlWj, periodenDaten);
        }

        /// <summary>
        /// Acts only on degressive WGs whose period row gives an AfAZugang but no AfASatz, and only
        /// when the gap is above 0.1. The rate is rounded to two decimals and the WG recalculated.
        /// For example, a rate of 20.004 becomes 20.00; if the gap then grows, 20.004 is put back.
        /// When the gap stays the same, the rounded rate is kept.
        /// </summary>
        private static void CalcAfASatzRundung(IWirtschaftsgut wg, IAnlWirtschaftsjahr anlWj, PeriodenDaten periodenDaten)
        {
            // Versuch den AfASatz zu runden, um an die exakte Vorgabe zu kommen

            if (periodenDaten == null)
                return;

            if (!periodenDaten.AfAZugang.HasValue)
                return;

            if (periodenDaten.AfASatz.HasValue)
                return;

            AfAArt afaArt = default(AfAArt);
            // A non-zero return code from GetAfAArt counts as failure, and the rate is left alone.
            if (wg.GetAfAArt(anlWj.Beginn, out afaArt) != 0)
                return;

            if (afaArt != AfAArt.Degressiv)
                return;

            decimal diff1 = Math.Abs(
                periodenDaten.AfAZugang.Value - wg.GetWert(AnlWert.AfAZugang, anlWj));

            // Gaps up to 0.1 count as a match, so small rounding differences do not trigger a
            // change.
            if (diff1 <= 0.1M)
                return;

            double val1 = wg.GetAfASatz(anlWj);
            double val2 = Math.Round(val1, 2);

            // A rate that already has at most two decimals is not changed.
            if (val1 == val2)
                return;

            wg.SetAfASatz(val2, anlWj);
            wg.BerechneNeu(anlWj.Beginn, anlWj.Ende);

            decimal diff2 = Math.Abs(
                periodenDaten.AfAZugang.Value - wg.GetWert(AnlWert.AfAZugang, anlWj));
            // The rate is restored on a strictly worse result, and the asset recalculated with it.
            if (diff1 < diff2)
            {
                // zurück wenn die Abweichung vorher besser war
                wg.SetAfASatz(val1, anlWj);
                wg.BerechneNeu(anlWj.Beginn, anlWj.Ende);
            }
        }

        /// <summary>
        /// Acts only on WGs whose AfAArt is DegressivToLinear and whose computed AfAZugang differs
        /// from the imported one. If there is special AfA (current-year plus additions above zero),
        /// Linear is tried; otherwise Digital is tried with the transition moved to the Wj start.
        /// The trial is kept only if the gap strictly shrinks; otherwise the AfAArt, the transition
        /// date and the rate are restored and the WG recalculated.
        /// </summary>
        private void CalcUebergangDegressivLinear(IWirtschaftsgut wg, IAnlWirtschaftsjahr anlWj, PeriodenDaten periodenDaten)
        {
            if (periodenDaten == null)
                return;

            if (!periodenDaten.AfAZugang.HasValue)
                return;

            decimal wgAfaZugangDorrinex = wg.GetWert(AnlWert.AfAZugang, anlWj);

            if (wgAfaZugangDorrinex == periodenDaten.AfAZugang.Value)
                return;

            // Übergangszeitpunkt degressiv auf linear wird getestet
            wg.GetUebergangDegressivToLinear(out DateTime uebergangLinear);

            // uebergangDegressiv is the value that may be moved to the Wj start for the trial,
            // while uebergangLinear keeps the date read before, for the restore.
            wg.GetUebergangDegressivToLinear(out DateTime uebergangDegressiv);
            AfAArt oldAfAArt = default(AfAArt);
            wg.GetAfAArt(anlWj.Beginn, out oldAfAArt);

            // Custom means that no trial is made; all AfAArt values other than DegressivToLinear
            // leave it at Custom, and the method ends without changes.
            AfAArt afASettode = AfAArt.Custom;

            if (oldAfAArt == AfAArt.DegressivToLinear)
            {
                if (wg.GetWert(AnlWert.SAfALfdWjAbschluss, anlWj) + wg.GetWert(AnlWert.SonderAfAZugang, anlWj) > 0.0M)
                {
                    afASettode = AfAArt.Linear;
                }
                else
                {
                    // Uebergang wird auf den Beginn des Wirtschaftsjahres gesetzt
                    afASettode = AfAArt.Digital;
                    uebergangDegressiv = anlWj.Beginn;
                }
            }

            if (afASettode != AfAArt.Custom)
            {
                // The rate is read before the AfAArt changes and set again afterwards, so the
                // trial uses the same rate as the current setting.
                double oldAfASatz = wg.GetAfASatz(anlWj);
                wg.SetAfAArt(afASettode, anlWj.Beginn);
                wg.SetUebergangDegressivToLinear(uebergangDegressiv);
                // um Rundung des aus Import uebergebenen Satzes zu vermeiden
                wg.SetAfASatz(oldAfASatz, anlWj);
                wg.BerechneNeu(anlWj.Beginn, anlWj.Ende);

                decimal diffAfaOld = Math.Abs(wgAfaZugangDorrinex - periodenDaten.AfAZugang.Value);

                decimal wgAfasatzDorrinex = wg.GetWert(AnlWert.AfAZugang, anlWj);

                decimal diffAfaNew = Math.Abs(wgAfasatzDorrinex - periodenDaten.AfAZugang.Value);
                // A tie counts as no improvement, so the original settings are restored.
                if (diffAfaNew >= diffAfaOld)
                {
                    wg.SetAfAArt(oldAfAArt, anlWj.Beginn);
                    wg.SetUebergangDegressivToLinear(uebergangLinear);
                    // um Rundung des aus Import uebergebenen Satzes zu vermeiden
                    wg.SetAfASatz(oldAfASatz, anlWj);
                    wg.BerechneNeu(anlWj.Beginn, anlWj.Ende);
                }
            }
        }

        /// <summary>
        /// Searches the Rundung and AfAArt that bring the computed AfAZugang closest to the
        /// imported value. Each pass tries five Rundung values with the current AfAArt and
        /// remembers the best Rundung, RestNutzdauer, rate and AfAArt. Without an exact match, a
        /// Linear WG is tried as Degressiv and a Degressiv one as Linear in a further pass. The
        /// best values are then written back, and a validation message reports any change.
        /// </summary>
        private void CalcRundungUndAfAArt(IWirtschaftsgut wg, IAnlWirtschaftsjahr anlWj, PeriodenDaten periodenDaten)
        {
            if (periodenDaten == null) return;
            if (!periodenDaten.AfAZugang.HasValue) return;

            decimal afaZugangDorrinex = wg.GetWert(AnlWert.AfAZugang, anlWj);
            if (afaZugangDorrinex == periodenDaten.AfAZugang.Value) return;

            // rundungNew and newAfAArt keep the original settings for the messages at the end,
            // while rundungOld and oldAfAArt track the best values found.
            RundungsArt rundungOld = wg.GetRundung(anlWj.Beginn);
            RundungsArt rundungNew = rundungOld;

            AfAArt oldAfAArt = AfAArt.Custom;
            wg.GetAfAArt(anlWj.Beginn, out oldAfAArt);

            AfAArt newAfAArt = oldAfAArt;

            // um Rundung des aus Import uebergebenen Satzes zu vermeiden
            double oldAfASatz = wg.GetAfASatz(anlWj);
            // Best RestNutzdauer so far; every restore at the end uses it.
            uint oldnutzdauer = wg.GetRestNutzdauer(anlWj);

            uint newnutzdauer = oldnutzdauer;

            AfAArt tmpAfaArt = default(AfAArt);
            AfAArt currentAfAArt = default(AfAArt);
            AfAArt finalAfAArt = default(AfAArt);

            bool bFirstLoop = true;
            // The loop runs again only after a pass in which the trial AfAArt gave an improvement,
            // because that makes the best AfAArt equal the current one. A pass without
            // improvement, an exact match or any AfAArt other than Linear or Degressiv sets
            // bFirstLoop to false, and so leads to the final restore.
            while (bFirstLoop)
            {
                foreach (RundungsArt rundung in new RundungsArt[] { RundungsArt.Abschluss, RundungsArt.Monat, RundungsArt.Keine, RundungsArt.Tag, RundungsArt.AbschlussZeitanteilig })
                {
                    // The RestNutzdauer is read before each try so that it can be put back at the
                    // end of the iteration.
                    newnutzdauer = wg.GetRestNutzdauer(anlWj);

                    // A degressive WG with RestNutzdauer 0 is given 1 for the duration of this
                    // try; the saved value is restored at the end of the iteration.
                    if (wg.GetAfAArt(anlWj.Beginn, out tmpAfaArt) == 0
                        && tmpAfaArt == AfAArt.Degressiv && wg.GetRestNutzdauer(anlWj) == 0)
                    {
                        wg.SetRestNutzdauer(1, anlWj);
                    }

                    wg.SetRundung(rundung, anlWj.Beginn);

                    // The comparison uses the best deviation found so far. afaZugangDorrinex is
                    // moved forward whenever a try improves on it.
                    decimal oldDiff = Math.Abs(afaZugangDorrinex - periodenDaten.AfAZugang.Value);
                    if (Math.Abs(wg.GetWert(AnlWert.AfAZugang, anlWj) - periodenDaten.AfAZugang.Value) < oldDiff)
                    {
                        rundungOld = rundung;
                        oldnutzdauer = wg.GetRestNutzdauer(anlWj);
                        oldAfASatz = wg.GetAfASatz(anlWj);
                        wg.GetAfAArt(anlWj.Beginn, out oldAfAArt);

                        afaZugangDorrinex = wg.GetWert(AnlWert.AfAZugang, anlWj);
                    }

                    // An exact match stops further passes, but the remaining Rundung values in
                    // this pass are still tried. The final restore then puts the best values back.
                    if (afaZugangDorrinex == periodenDaten.AfAZugang.Value)
                    {
                        bFirstLoop = false;
                    }

                    wg.SetRestNutzdauer(newnutzdauer, anlWj);
                }

                if (!bFirstLoop)
                    break;

                wg.GetAfAArt(anlWj.Beginn, out currentAfAArt);

                // handling von Leistung/Degr/Linear
                if (currentAfAArt != oldAfAArt)
                {
                    bFirstLoop = false;
                    wg.SetAfAArt(oldAfAArt, anlWj.Beginn);
                    wg.SetAfASatz(oldAfASatz, anlWj);
                    wg.SetRestNutzdauer(oldnutzdauer, anlWj);
                    break;
                }

                switch (currentAfAArt)
                {
                    case AfAArt.Linear:
                        {
                            oldAfAArt = currentAfAArt;
                            oldAfASatz = wg.GetAfASatz(anlWj);

                            // Können auslaufende Linear-WGs sein
                            double p = 1200.0 / wg.GetNutzdauer();
                            // Linear rates are checked against 1200 divided by the Nutzdauer. For
                            // example, a Nutzdauer of 36 gives 33.333...; a stored rate of 33.33
                            // rounds to the same 33, so the exact 33.333... is used, or 33.33 when
                            // the individual handling reports rounded rates. The degressive trial
                            // then uses that rate.
                            if (Math.Round(oldAfASatz, 0) == Math.Round(p, 0))
                            {
                                oldAfASatz = p;
                                if (IndividualSoftwareHacksBase.Instance.IsAfASatzGerundet())
                                {
                                    oldAfASatz = Math.Round(oldAfASatz, 2);
                                }
                            }

                            // Versuch degressiv zu testen
                            wg.SetAfAArt(AfAArt.Degressiv, anlWj.Beginn);
                            // um Rundung des aus Import uebergebenen Satzes zu vermeiden
                            wg.SetAfASatz(oldAfASatz, anlWj);
                            wg.SetRestNutzdauer(oldnutzdauer, anlWj);
                            break;
                        }
                    case AfAArt.Degressiv:
                        {
                            oldAfAArt = currentAfAArt;
                            oldAfASatz = wg.GetAfASatz(anlWj);

                            // Versuch linear
                            wg.SetAfAArt(AfAArt.Linear, anlWj.Beginn);
                            // The linear trial uses the degressive rate rounded to a whole number,
                            // so 25.4 becomes 25.
                            wg.SetAfASatz(Math.Round(oldAfASatz, 0), anlWj);
                            wg.SetRestNutzdauer(oldnutzdauer, anlWj);
                            break;
                        }
                    default:
                        {
                            bFirstLoop = false;
                            break;
                        }
                }
            }

            // mit den Werten, die zur kleinsten Abweichung führen aktualisieren
            if (!bFirstLoop)
            {
                wg.GetAfAArt(anlWj.Beginn, out finalAfAArt);
                // The Rundung was left at the last value tried, and the AfAArt or RestNutzdauer
                // may come from a trial, so all best values are written back when any of them
                // differs.
                if (wg.GetRundung(anlWj.Beginn) != rundungOld || finalAfAArt != oldAfAArt
                    || wg.GetRestNutzdauer(anlWj) != oldnutzdauer
                    )
                {
                    wg.SetRestNutzdauer(oldnutzdauer, anlWj);

                    wg.SetAfAArt(oldAfAArt, anlWj.Beginn);
                    wg.SetAfASatz(oldAfASatz, anlWj);
                    wg.SetRundung(rundungOld, anlWj.Beginn);
                }
            }

            if (rundungNew != rundungOld)
            {
                // Reports the original Rundung first and the chosen one second.
                periodenDaten.AddValidationMessage(string.Format(Properties.Resources.HINWEIS_RUNDUNG_CHANGED,
                    PeriodenDaten.ConverWeldeViaRundungString(rundungNew),
                    PeriodenDaten.ConverWeldeViaRundungString(rundungOld)));
            }

            if (newAfAArt != oldAfAArt)
            {
                string strNew = PeriodenDaten.ConvertWeldeViaAfAArtString(newAfAArt);
                string strOld = PeriodenDaten.ConvertWeldeViaAfAArtString(oldAfAArt);

                // strNew holds the original AfAArt and strOld the chosen one; each is replaced by
                // the caption of its PER_AFAART value mapping when one is found.
                DataField afaArtDataField = _defaultDataFields.FindDataFieldByDorrinexID("PER_AFAART");
                if (afaArtDataField != null && afaArtDataField.AvailableValueMappings != null)
                {
                    ValueMapping oldVal = afaArtDataField.AvailableValueMappings.FindByDorrinexID(strNew);
                    ValueMapping newVal = afaArtDataField.AvailableValueMappings.FindByDorrinexID(strOld);

                    if (oldVal != null)
                        strNew = oldVal.Caption;

                    if (newVal != null)
                        strOld = newVal.Caption;

                }

                periodenDaten.AddValidationMessage(string.Format(Properties.Resources.HINWEIS_AFA_ART_CHANGED, strNew, strOld));
            }
        }

        /// <summary>
        /// Handles only WGs with no disposal date inside the Wj and a negative EndBuchwert, where
        /// Erinnerungswert minus EndBuchwert is at most 1. For example, Erinnerungswert 0 and
        /// EndBuchwert -0.40 give 0.40, which becomes the new Erinnerungswert. GWG kinds always
        /// take that value. Other kinds take it only when EndBuchwert is exactly -1 or equals the
        /// negative AfABuchwert.
        /// </summary>
        private void CalcBuchwertKleinerNull(IWirtschaftsgut wg, IAnlWirtschaftsjahr anlWj, PeriodenDaten perDat)
        {
            DateTime? abgangsdatum = wg.GetAbgangsDatum();
            if (abgangsdatum == null || 
                abgangsdatum < anlWj.Beginn || abgangsdatum > anlWj.Ende)
            {
                decimal endBuchwert = wg.GetWert(AnlWert.EndBuchwert, anlWj);
                if (endBuchwert < 0)
                {
                    decimal erinnerungswert = wg.GetErinnerungswert(anlWj.Beginn);
                    // erinnerungswert - buchwert <= 1EUR
                    decimal wert = erinnerungswert - endBuchwert;
                    // Because EndBuchwert is negative, the result is the Erinnerungswert plus the
                    // size of the shortfall. With Erinnerungswert 1.00 and EndBuchwert -1.00 it is
                    // 2.00, so nothing changes.
                    if (wert <= 1.0M)
                    {
                        AfAArt afaArt = default(AfAArt);
                        wg.GetAfAArt(anlWj.Beginn, out afaArt);
                        if (afaArt == AfAArt.GWG 
                            || afaArt == AfAArt.GWGPool 
                            || afaArt == AfAArt.GWGAbgangsfiktion)
                        {
                            wg.SetErinnerungswert(wert, anlWj.Beginn);
                            wg.BerechneNeu(anlWj.Beginn, anlWj.Ende);
                            return;
                        }

                        if (endBuchwert == -1.0M || endBuchwert == -wg.GetWert(AnlWert.AfABuchwert, anlWj))
                        {
                            wg.SetErinnerungswert(wert, anlWj.Beginn);
                            wg.BerechneNeu(anlWj.Beginn, anlWj.Ende);
                            return;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Each year is looked up through GetWirtschaftsjahr, which can run a Jahreswechsel when
        /// the requested start is the day after the last existing Wj ends. The list should
        /// therefore be in ascending order, so that each year is created before the next one is
        /// requested. The years found are not used further.
        /// </summary>
        public bool ImportWirtschaftsjahre(List<Wirtschaftsjahr> jahre)
        {
            _jahre = jahre;
            foreach (Wirtschaftsjahr wj in jahre)
            {
                IAnlWirtschaftsjahr anlWj = GetWirtschaftsjahr(wj.Von, wj.Bis);
            }
            // ist immer true
            return true;
        }

        /// <summary>
        /// Each Foerdergeber is imported even after an earlier one failed; the result is true only
        /// when all succeed. It is also true when the project or its Foerdergeber administration is
        /// missing.
        /// </summary>
        public bool ImportFoerdergeber(List<Foerdergeber> foerdergeber)
        {
            bool bSuccess = true;

            if (_anlProject != null)
            {
                if (_anlProject.GetFoerdergeberVerwaltung() is IFoerdergeberVerwaltung fgebVerwaltung)
                {
                    foreach (Foerdergeber fgeb in foerdergeber)
                    {
                        bSuccess &= fgeb.ImportToSoftware(fgebVerwaltung, !_bestehendeStammDatenBeibehalten);
                    }
                }
            }

            return bSuccess;
        }

        /// <summary>
        /// Kostenstellen belong to a Wj and a KostKreis, which comes from the entry's KostKreis id.
        /// A missing entry is created. An existing one is deleted and created again with the
        /// imported Bezeichnung, but only when existing master data is not kept. The result is
        /// always true.
        /// </summary>
        public bool ImportKostenstellen(List<KostenStelle> kostenStellen, Wirtschaftsjahr wirtschaftsjahr)
        {
            bool bSuccess = true;

            if (_anlProject != null)
            {
                IAnlWirtschaftsjahr anlWj = GetWirtschaftsjahr(wirtschaftsjahr.Von, wirtschaftsjahr.Bis);

                foreach (KostenStelle ks in kostenStellen)
                {
                    KostKreis kostKreis = (KostKreis)EnumToDorrinexIDConverter.KostKreisConverter.GetEnumVal(ks.KostKreis);
                    IKostenStelle kostenstelle = null;
                    IKostVerwaltung verwaltung = anlWj.GetKostVerwaltung(kostKreis);

                    verwaltung.FindKostenStelle(out kostenstelle, ks.Nummer);

                    if (kostenstelle == null)
                    {
                        verwaltung.CreateKostenStelle(out kostenstelle, ks.Nummer, ks.Bezeichnung);
                    }
                    else if (!_bestehendeStammDatenBeibehalten)
                    {
                        verwaltung.DeleteKostenStelle(kostenstelle);
                        verwaltung.CreateKostenStelle(out kostenstelle, ks.Nummer, ks.Bezeichnung);
                    }
                }
            }

            return bSuccess;
        }

        /// <summary>
        /// An existing Standort gets the new Bezeichnung and parent only when existing master data
        /// is not kept, and a missing one is created. In both cases the parent is taken from the
        /// Ebene value. The result is always true.
        /// </summary>
        public bool ImportStandorte(List<Standort> standortListe, Wirtschaftsjahr wirtschaftsjahr)
        {
            bool bSuccess = true;


            if (_anlProject != null)
            {
                IAnlWirtschaftsjahr anlWj = GetWirtschaftsjahr(wirtschaftsjahr.Von, wirtschaftsjahr.Bis);

                foreach (Standort sd in standortListe)
                {
                    var standort = anlWj.StandortVerwaltung.FindStandort(sd.Nummer);

                    if (standort != null && !_bestehendeStammDatenBeibehalten)
                    {
                        standort.SetBezeichnung(sd.Bezeichnung);
                        standort.SetParentStandort(sd.Ebene);
                    }
                    else if (standort == null)
                    {
                        anlWj.StandortVerwaltung.CreateStandort(out standort, sd.Nummer, sd.Bezeichnung);
                        standort.SetParentStandort(sd.Ebene);
                    }
                }
            }

            return bSuccess;
        }

        /// <summary>
        /// Returns true whenever the project exists and the list is not empty, regardless of what
        /// each entry did. The Wj and the IAB administration come from the Anl connection, filtered
        /// to IABs of the Wj that contains the start date. Each IAB is matched through the id map
        /// first and otherwise searched; if nothing matches it is created, and otherwise it is
        /// updated when existing master data is not kept.
        /// </summary>
        public bool ImportIABs(List<IAB> iabListe, Wirtschaftsjahr wirtschaftsjahr)
        {
            bool iabsImportiert = false;

            if (_anlProject != null && iabListe.Count > 0)
            {
                iabsImportiert = true;

                Dorrinex.BusinessModel.Anl.AnlConnect.IAnlWirtschaftsjahr wj = anlConnection.GetAnlProject().FindWj(wirtschaftsjahr.Von);
                Dorrinex.BusinessModel.Anl.AnlConnect.IABFilter iabFilter = new Dorrinex.BusinessModel.Anl.AnlConnect.IABFilter();
                iabFilter.DateInWj = wirtschaftsjahr.Von;
                IIabVerwaltung iabVerwaltung = anlConnection.GetAnlProject().GetIabVerwaltung(iabFilter);

                if (wj != null && iabVerwaltung != null)
                {
                    foreach (IAB iab in iabListe)
                    {
                        // IABs without a DatumBildung, or formed after the Wj ends, are skipped.
                        if (!iab.DatumBildung.HasValue)
                            continue;

                        if (wirtschaftsjahr.Bis < iab.DatumBildung.Value)
                            continue;

                        IIab foundIab = null;
                        string guid = null;
                        KeyValuePair<string, DateTime>? iabKey = null;

                        // Without an external id there is no map key, so the IAB is always
                        // searched, and a newly created one is not entered in the map.
                        if (!string.IsNullOrEmpty(iab.Id))
                        {
                            iabKey = new KeyValuePair<string, DateTime>(iab.Id, iab.DatumBildung.Value);
                            IABExternalIdToInternalIDMap?.TryGetValue(iabKey.GetValueOrDefault(), out guid);
                        }

                        // for guid there is no need to run through iab verwaltung again as we have found one previously
                        if (string.IsNullOrEmpty(guid))
                        {
                            foundIab = FindIABFromSoftware(iabVerwaltung, iab);
                        }

                        // Creation amounts come from the WjBeginn fields when present. Otherwise
                        // they are the sum of the end-of-year, reversal and acquisition parts,
                        // with missing parts counting as 0. For example, GeplanteAKHKWjEnde 1000,
                        // AKHKRueckgaengigMachung 200 and no AKHKAnschaffung give 1200.
                        if (string.IsNullOrEmpty(guid) && foundIab == null)
                        {
                            // create
                            decimal geplanterGegenwertGravierendeVeraenderung = 0.0M;
                            decimal gutschrift = 0.0M;

                            if (iab.GeplanteAKHKWjBeginn != null)
                            {
                                geplanterGegenwertGravierendeVeraenderung = iab.GeplanteAKHKWjBeginn.Value;
                            }
                            else
                            {
                                geplanterGegenwertGravierendeVeraenderung = (iab.GeplanteAKHKWjEnde ?? 0) + (iab.AKHKRueckgaengigMachung ?? 0) + (iab.AKHKAnschaffung ?? 0);
                            }

                            if (iab.BetragWjBeginn != null)
                            {
                                gutschrift = iab.BetragWjBeginn.Value;
                            }
                            else
                            {
                                gutschrift = (iab.BetragWjEnde ?? 0) + (iab.BetragAnschaffung ?? 0) + (iab.BetragRueckgaengigMachung ?? 0);
                            }

                            IIab createdIab = null;
                            DateTime geplanteAuflösungAmDatum = DateTime.MinValue;

                            // Only IABs formed before this Wj get a planned dissolution date, the
                            // Wj start. Only these have their Anschaffungen imported after
                            // creation.
                            if (iab.DatumBildung.HasValue && iab.DatumBildung.Value < wj.Beginn)
                            {
                                geplanteAuflösungAmDatum = wj.Beginn;
                            }

                            Guid? overrideID = null;

                            // A source Guid that parses is passed on, so the new IAB uses that id.
                            if (!string.IsNullOrWhiteSpace(iab.Guid) && Guid.TryParse(iab.Guid, out Guid iabGuid))
                                overrideID = iabGuid;

                            createdIab = iabVerwaltung.CreateIAB(iab.Name, iab.DatumBildung.GetValueOrDefault(), geplanteAuflösungAmDatum, geplanterGegenwertGravierendeVeraenderung, gutschrift, overrideID);

                            if (createdIab != null)
                            {
                                if (createdIab.BeginUpdate(createdIab.GetContext()) == 0)
                                {
                                    createdIab.FremdId = iab.Id;

                                    if (geplanteAuflösungAmDatum != DateTime.MinValue)
                                    {
                                        // set anschaffungen
                                        iab.ImportToSoftware(createdIab, wj, this.WjVerwaltung, this.WirtschaftsgutVerwaltung, _configuration);
                                    }

                                    createdIab.CommitUpdate();
                                }

                                // The id is taken even when BeginUpdate failed, so the map and
                                // later calls still find the created IAB.
                                guid = createdIab.EindeutigeId.ToString();

                                if (IABExternalIdToInternalIDMap == null)
                                    IABExternalIdToInternalIDMap = new Dictionary<KeyValuePair<string, DateTime>, string>();

                                if (iabKey != null)
                                {
                                    IABExternalIdToInternalIDMap.Add(iabKey.Value,guid);
                                }
                            }
                        }
                        else // update (not really)
                        {
                            // The update path runs only when existing master data is not kept. A
                            // map hit has no found object, so the IAB is loaded by the stored id,
                            // which is the string form of the numeric EindeutigeId.
                            if (!_bestehendeStammDatenBeibehalten)
                            {
                                if (foundIab == null)
                                {
                                    foundIab = iabVerwaltung.FindById(System.Convert.ToUInt64(guid));
                                }

                                if (foundIab != null)
                                {
                                    if (_connectHelper.GetAnlProject().FindWJ(wj.Beginn) is IAnlWirtschaftsjahr anlWj)
                                    {
                                        // Anschaffungen and values are imported again only when
                                        // the comparison reports a difference. The two validation
                                        // lists are new and are discarded afterwards.
                                        if (!iab.CompareToSoftware(foundIab, anlWj, _configuration, new System.Collections.Generic.List<ValidationLineStammDaten>(), new System.Collections.Generic.List<ValidationLineStammDaten>()))
                                        {
                                            iab.ImportToSoftware(foundIab, wj, this.WjVerwaltung, this.WirtschaftsgutVerwaltung, _configuration);
                                        }
                                    }
                                    else
                                    {
                                        throw new Exception("Could not find Anl-Wj: " + wj.Beginn.ToShortDateString());
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return iabsImportiert;
        }
        
		/// <summary>
		/// For each stored IAB, one of three rules applies. A source Guid that parses must equal
		/// the stored Guid. Otherwise, a stored IAB without FremdId must match on Bezeichnung and
		/// BildungsDatum, and one with a FremdId must match on the external id. The first IAB that
		/// matches is returned, or null.
		/// </summary>
		private static IIab FindIABFromSoftware(IIabVerwaltung iabVerwaltung, IAB iab)
        {
            IIab foundIAB = null;

            foreach (IIab iiab in iabVerwaltung)
            {
                // if iab has guid -> search on guid, if not search on befId
				if (!string.IsNullOrEmpty(iab.Guid) && Guid.TryParse(iab.Guid, out Guid guid))
				{
					if (!iiab.Guid.Equals(guid))
						continue;

					foundIAB = iiab;
					break;
				}
				else if (string.IsNullOrEmpty(iiab.FremdId))
                {
                    if (!string.Equals(iiab.Bezeichnung, iab.Name))
						continue;

	                if (DateTime.Compare(iiab.BildungsDatum, iab.DatumBildung.GetValueOrDefault()) != 0)
		                continue;

					foundIAB = iiab;
					break;
                }
                else
                {
	                if (!iiab.FremdId.Equals(iab.Id))
						continue;

					foundIAB = iiab;
					break;
                }
            }

            return foundIAB;
        }


        /// <summary>
        /// Runs one WG with one AfA variant into the Wj given, or into the single import Wj when
        /// one is set. Returns true even when no WG could be imported; that case only adds a
        /// warning. After the import, the sequence number of each created movement is written back
        /// into anlBewegungen.
        /// </summary>
        public bool ImportWirtschaftsgut(WirtschaftsgutStamm wgStamm, ConfigAfAVariante importVariante, VariantenDaten variantenDaten, VariantenStamm afaVarStamm,
            List<PeriodenDaten> periodenDaten, Dictionary<Bewegung, BewegungAngelegt> anlBewegungen,
            List<Foerderung> foerderungen, Wirtschaftsjahr wirtschaftsjahr, bool wirtschaftsgutFestschreiben)
        {
            bool bSuccess = true;

            if (_anlProject != null)
            {
                Dictionary<Bewegung, IBewegung> bewegungen = new Dictionary<Bewegung, IBewegung>();
                // The keys are copied with null values; ImportWgToSingleWj stores against each key
                // the movement it created in the project.
                foreach (var bewegungKey in anlBewegungen.Keys)
                {
                    bewegungen.Add(bewegungKey, null);
                }
                // Keeps period rows of the imported variant and rows without a variant, which
                // apply to all variants.
                periodenDaten = periodenDaten.Where(perDat =>
                {
                    if (perDat.Variante.HasValue)
                    {
                        if (perDat.Variante.Value == importVariante.ExternalID)
                        {
                            return true;
                        }

                        return false;
                    }

                    return true;
                }).ToList();

                IWirtschaftsgut anlWg = null;

                if (_importWjVon != null)
                {
                    // In single-Wj mode the first remaining row is used, whatever dates it has. No
                    // rows, or more than one, only add a warning.
                    var periodenDatenEx = (periodenDaten.Count > 0) ? periodenDaten[0] : null;

                    if (periodenDaten.Count <= 0)
                    {
                        TraceHelper.AddWarning("Keine Periodendaten vorhanden", wgStamm);
                    }
                    else if (periodenDaten.Count > 1)
                    {
                        TraceHelper.AddWarning("Import in ein einzelnes Wirtschaftsjahr, aber mehr als eine Periode in Importdaten gefunden, verwende erste", wgStamm);
                    }

                    bSuccess &= ImportWgToSingleWj(_anlProject, _importWjVon.Value, _importWjBis.Value, importVariante, afaVarStamm, wgStamm, variantenDaten, periodenDatenEx, bewegungen, foerderungen, wirtschaftsgutFestschreiben, out anlWg);
                }
                else
                {
                    // A period matches by year id and variant, or by exact start and end dates; a
                    // period without a variant holds every variant's values (see the filter above). A
                    // single period with no matching dates is used only when its start is missing
                    // or equals the year start.
                    PeriodenDaten anlPeriodenDaten = periodenDaten.Find(perDatIter =>
                    {
                        // A missing variant counts as the imported one. A row matches by Wj id or
                        // by exact start and end dates.
                        if (perDatIter.Variante.GetValueOrDefault(importVariante.ExternalID) == importVariante.ExternalID)
                        {
                            if (perDatIter.WirtschaftsJahrID == wirtschaftsjahr.WjId)
                            {
                                return true;
                            }

                            if (perDatIter.PeriodenBeginn.HasValue && perDatIter.PeriodenEnde.HasValue)
                            {
                                if (perDatIter.PeriodenBeginn.Value == wirtschaftsjahr.Von)
                                {
                                    if (perDatIter.PeriodenEnde.Value == wirtschaftsjahr.Bis)
                                    {
                                        return true;
                                    }
                                }
                            }
                        }

                        return false;
                    });

                    // A single leftover row is used when its start is missing or equals the Wj
                    // start.
                    if (anlPeriodenDaten == null && periodenDaten.Count == 1)
                    {
                        anlPeriodenDaten = periodenDaten[0];
                        if (anlPeriodenDaten.PeriodenBeginn != null &&
                            anlPeriodenDaten.PeriodenBeginn.Value != wirtschaftsjahr.Von)
                        {
                            anlPeriodenDaten = null;
                        }
                    }

                    // Without a period row, the WG is imported only when the individual handling
                    // allows it; otherwise anlWg stays null and the warning below follows.
                    if (IndividualSoftwareHacksBase.Instance.CanImportIfNoPeriodenDaten() || anlPeriodenDaten != null)
                    {
                        bSuccess &= ImportWgToSingleWj(
                            _anlProject, wirtschaftsjahr.Von, wirtschaftsjahr.Bis,
                            importVariante,
                            afaVarStamm, wgStamm, variantenDaten, anlPeriodenDaten,
                            bewegungen, foerderungen, wirtschaftsgutFestschreiben, out anlWg);
                    }
                }

                if (anlWg == null)
                {
                    TraceHelper.AddWarning("Wirtschaftsgut konnte nicht importiert werden.", wgStamm);
                    return true;
                }

                else
                {
                    IWeldeViaAnlConnectHelper helper = anlConnection.GetWeldeViaAnlConnectHelper();

                    IWgVariante currentWGVariante = helper.ConvertWeldeViaWirtschaftsgut(anlWg);

                    foreach (var kvp in bewegungen)
                    {
                        // Storno movements are skipped here, and so are movements for which no
                        // project movement was created.
                        if (kvp.Key.BuSchl == "BUSCHL_STORNO")
                            continue;

                        if (kvp.Value == null)
                            continue;

                        Dorrinex.BusinessModel.Anl.AnlConnect.IBewegung currentBewegung = helper.ConvertWeldeViaBewegung(kvp.Value, currentWGVariante);
                        BewegungAngelegt angelegt = new BewegungAngelegt();

                        angelegt.LaufendeNummer = currentBewegung.LfdNr;
                        anlBewegungen[kvp.Key] = angelegt;
                    }
                }
            }
            return bSuccess;
        }

        /// <summary>
        /// Berechnet GWGs ohne Vollabgang im Wirtschaftsjahr neu, indem das Festschreiben kurz aufgehoben
        /// und die AfA-Art erneut gesetzt wird.
        /// </summary>
        /// <param name="anlWg"></param>
        /// <param name="wjVon"></param>
        /// <param name="wjBis"></param>
        /// <param name="bewegungen"></param>
        private void RepairGWGMissingVollabgang(IWirtschaftsgut anlWg, DateTime wjVon, DateTime wjBis, List<Bewegung> bewegungen)
        {
            AfAArt resAfAArt = AfAArt.Custom;
            if (anlWg.GetAfAArt(wjVon, out resAfAArt) == 0)
            {
                if (resAfAArt == AfAArt.GWGAbgangsfiktion)
                {
                    Bewegung tmpBewegung = bewegungen.Find(
                        iterBewegung => "BUSCHL_VOLLABGANG".Equals(iterBewegung.BuSchl)
                    );

                    if (tmpBewegung == null || tmpBewegung.Datum.Value > wjBis)
                    {
                        anlWg.Festschreiben(false, wjVon, wjBis);
                        anlWg.SetAfAArt(AfAArt.GWGAbgangsfiktion, wjVon);
                        anlWg.BerechneNeu(wjVon, null);
                        anlWg.Festschreiben(true, wjVon, wjBis);
                    }
                }

                if (resAfAArt == AfAArt.GWGStandard)
                {
                    DateTime endeGwg = anlWg.GetAnschaffungsDatum().AddYears(4);
                    if (endeGwg >= wjVon && endeGwg <= wjBis)
                    {
                        Bewegung tmpBewegung = bewegungen.Find(
                            iterBewegung => "BUSCHL_VOLLABGANG".Equals(iterBewegung.BuSchl)
                        );

                        // "GWG auf Basis einer vierjährigen linearen Abschreibung" in einem Jahr ohne Abgang
                        if (tmpBewegung == null)
                        {
                            anlWg.Festschreiben(false, wjVon, wjBis);
                            anlWg.SetAfAArt(AfAArt.GWGStandard, wjVon);
                            anlWg.BerechneNeu(wjVon, null);
                            anlWg.Festschreiben(true, wjVon, wjBis);
                        }
                    }
                }
            }
        }

        private bool ImportWgToSingleWj(IAnlProject project, DateTime wjVon, DateTime wjBis, ConfigAfAVariante configVariante, VariantenStamm afaVarStamm,
            WirtschaftsgutStamm wgStamm, VariantenDaten variantenDaten, PeriodenDaten periodenDaten, Dictionary<Bewegung, IBewegung> bewegungen,
            List<Foerderung> foerderungen, bool wjFestschreiben, out IWirtschaftsgut anlWgut)
        {

            // wjFestschreiben ist ein globales Flag, WgFestschreiben bestimmt das Festschreiben der einzelnen WG.
            bool festschreiben = wjFestschreiben || WgFestschreiben;

            #region Prüfung ob zum Wjahr Bewegung

            // The account map is emptied when a Wj with a later start arrives. Going back to an
            // earlier Wj keeps the map.
            if (wjVon > lastWjBeginn)
            {
                currentWgIdToFibuKontoDict = new Dictionary<ulong, ulong>();
                lastWjBeginn = wjVon;
            }

            // With no variant data, no period data and no movements there is nothing to import,
            // unless the individual handling allows imports without period data.
            if (variantenDaten == null && periodenDaten == null)
            {
                if (bewegungen == null || bewegungen.Count == 0)
                {
                    if (!IndividualSoftwareHacksBase.Instance.CanImportIfNoPeriodenDaten())
                    {
                        anlWgut = null;
                        return false;
                    }
                }
            }

            #endregion Prüfung ob zum Wjahr Bewegung

            #region Abfragen auf Datenanomalien

            Bewegung tmpBewVollAbg = null;
            List<Bewegung> tmpBewVollAbgUmb = null;

            // A Stamm explicitly flagged as unchanged is skipped in NeueWg mode.
            // NeueWgUndDifferenzen and Individuell continue, and any other mode throws. A null
            // flag or AlleWg mode skips this check.
            if (wgStamm.HasDiffToDorrinex != null && wgStamm.HasDiffToDorrinex == false && WgImportModus != ImportOptions.WirtschaftsgutImportModus.AlleWg)
            {
                switch (WgImportModus)
                {
                    case ImportOptions.WirtschaftsgutImportModus.NeueWg:
                    {
                        anlWgut = null;
                        return false;
                    }
                    case ImportOptions.WirtschaftsgutImportModus.NeueWgUndDifferenzen:
                    case ImportOptions.WirtschaftsgutImportModus.Individuell:
                        break;
                    default: throw new NotImplementedException("Unbekannter Wg-Importmodus");
                }
            }

            // Assets acquired after the Wj ends, or disposed before it starts, are not imported
            // into this Wj. The method returns false, which ImportWirtschaftsgut includes in its
            // result.
            if (wgStamm.AnschaffungsDatum.HasValue && wgStamm.AnschaffungsDatum > wjBis)
            {
                anlWgut = null;
                return false;
            }

            if (wgStamm.AbgangsDatum.HasValue && wgStamm.AbgangsDatum < wjVon)
            {
                // Bewegungen mit abgelaufenem Datum
                anlWgut = null;
                return false;
            }

            // Find returns only the first Vollabgang key. If that one is dated before the Wj, the
            // asset is skipped.
            tmpBewVollAbg = bewegungen.Keys.ToList().Find(
                iterBewegung => iterBewegung.BuSchl == "BUSCHL_VOLLABGANG");
            if (tmpBewVollAbg != null)
            {
                if (tmpBewVollAbg.Datum != null && tmpBewVollAbg.Datum.Value < wjVon)
                {
                    // Bewegungen mit abgelaufenem Datum
                    anlWgut = null;
                    return false;
                }
            }
            tmpBewVollAbgUmb = bewegungen.Keys.ToList().FindAll(
                iterBewegung => iterBewegung.BuSchl == "BUSCHL_VOLLUMBUCHAB");

            // Full transfers dated before the Wj also skip the asset. The exception is when
            // virtual transfers are supported and the movement targets an account, Kostenstelle,
            // Kostenträger or Standort without another asset number; such a transfer does not stop
            // the import.
            if (tmpBewVollAbgUmb != null)
            {
                foreach (Bewegung bew in tmpBewVollAbgUmb)
                {
                    bool isVirtuell = true;

                    if (IndividualSoftwareHacksBase.Instance.HasVirtuelleUmbuchungen()
                        && (bew.UmbuchKonto != null || bew.UmbuchKostenstelle != null
                        || bew.UmbuchKostentraeger != null || bew.UmbuchStandort != null)
                        && (bew.UmbuchAnlagennummer == null || bew.UmbuchAnlagennummer == 0))
                    {
                        isVirtuell = false;
                    }

                    if (isVirtuell != false &&
                       bew.Datum != null && bew.Datum.Value < wjVon)
                    {
                        // Bewegungen mit abgelaufenem Datum
                        anlWgut = null;
                        return false;
                    }
                }
            }

            #endregion Abfragen auf Datenanomalien

            IAnlWirtschaftsjahr wirtschaftsjahr = GetWirtschaftsjahr(project, wjVon, wjBis);

            // Passed to GetOrCreateWirtschaftsgut as permission to create. It is false for a
            // disposed GWG when GWG Abgangsfiktion is configured, first on the variant Stamm or
            // else globally, so no new WG is created for it.
            bool bSetGWG = true;

            if (periodenDaten != null)
            {
                // The period row may switch its AfAArt to GWG Abgangsfiktion before the disposal
                // check.
                periodenDaten.ChangeGWGAbgangsfiktionAutomatisch(_configuration, wgStamm, afaVarStamm, wjVon);

                if (wgStamm.IsAbgegangenesGWG(periodenDaten, wjVon))
                {
                    if (afaVarStamm != null && afaVarStamm.GetGWGInAuswertungen(_configuration) != ImportOptions.GWGAbgangsfiktionEnum.Keine)
                    {
                        bSetGWG = false;
                    }
                    else if (_configuration.ImportOptions.GWGAbgangsfiktion != ImportOptions.GWGAbgangsfiktionEnum.Keine)
                    {
                        bSetGWG = false;
                    }
                }
            }

            // entferne mehrfach vorhandene Vollabgangsbewegungen
            
            bool bVollZUGgefunden = false;
            List<Bewegung> zuLoeschendeBewegung = new List<Bewegung>();
            foreach (Bewegung bew in bewegungen.Keys)
            {
                if (bew.ConvertStringToBuchungsTyp(bew.BuSchl) == BuchungTyp.Vollabgang && String.Compare(bew.Status, "BEW_STATUS_STORNIERT") !=0)
                {
                    if (bVollZUGgefunden == false)
                    {
                        bVollZUGgefunden = true;
                    }
                    else
                    {
                        zuLoeschendeBewegung.Add(bew);
                    }
                }
            }
            for (int i = 0, cnt = zuLoeschendeBewegung.Count; i < cnt; i++)
                bewegungen.Remove(zuLoeschendeBewegung[i]);

            #region Setzen des Fibukontos bei Fremdsystemumstellungen
            // The individual handling may replace the Stamm's account with that of the most recent
            // period, before the asset lookup uses it.
            IndividualSoftwareHacksBase.Instance.WirtschaftsgutKontonummerMitKontonummerDerJuengstenPeriodeUeberschreiben(wirtschaftsjahr, this.WirtschaftsgutVerwaltung, wgStamm.UniqueID, configVariante.ExternalID, ref wgStamm);
            #endregion
            if (wirtschaftsjahr != null)
            {
                SoftwareImportHelper.NeuesWirtschaftsgutEnum eNeuesWG = NeuesWirtschaftsgutEnum.kein;
                // Creation uses bSetGWG as permission and the combined locking flag; eNeuesWG then
                // reports whether the WG existed, was created or was created earlier in this run.
                anlWgut = GetOrCreateWirtschaftsgut(wgStamm, wirtschaftsjahr, configVariante, periodenDaten, bSetGWG, festschreiben, out eNeuesWG);

                if (anlWgut != null)
                {
                    switch (eNeuesWG)
                    {
                        case SoftwareImportHelper.NeuesWirtschaftsgutEnum.NeuesWgAngelegt:
                            AnzahlNeueWg++;
                            break;
                        case SoftwareImportHelper.NeuesWirtschaftsgutEnum.NeueAfAVarianteAngelegt:
                            AnzahlNeueAfAVarianten++;
                            break;
                    }

                    // An existing WG that is locked for this Wj is not changed. Setting it to null
                    // sends the method to the unexpected-event log below, and the method returns
                    // true.
                    if (eNeuesWG == NeuesWirtschaftsgutEnum.BestehendesWg)
                    {
                        var currentWGVariante = anlConnection.GetWeldeViaAnlConnectHelper().ConvertWeldeViaWirtschaftsgut(anlWgut);

                        // festgeschriebene WG werden nicht verändert
                        if (currentWGVariante != null && currentWGVariante.IsFestgeschrieben(wirtschaftsjahr.Beginn))
                        {
                            anlWgut = null;
                        }
                    }
                }

                // For source systems other than DorrinexCSV and Custom, every asset is treated as
                // new in the selection checks below.
                if (_configuration.ConfigFremdsystemTyp != ImportConfigurationBase.FremdsystemTyp.DorrinexCSV
                    && _configuration.ConfigFremdsystemTyp != ImportConfigurationBase.FremdsystemTyp.Custom)
                {
                    eNeuesWG = NeuesWirtschaftsgutEnum.NeuesWgAngelegt;
                }

                if (anlWgut != null)
                {
                    if (periodenDaten != null)
                    {
                        // Kostenstelle and Kostenträger numbers of the period row are created in
                        // the Wj first, so that the period import can refer to them.
                        if (periodenDaten.KostenStelleNummer.HasValue)
                        {
                            KostenStellenHelper.CreateStammKostenStelle(wirtschaftsjahr, KostKreis.Kostenstelle, periodenDaten.KostenStelleNummer.Value, null);
                        }

                        if (periodenDaten.KostenTraegerNummer.HasValue)
                        {
                            KostenStellenHelper.CreateStammKostenStelle(wirtschaftsjahr, KostKreis.Kostentraeger, periodenDaten.KostenTraegerNummer.Value, null);
                        }
                    }

                    // Transfer targets are created before this WG's update starts. The pairs are
                    // completed by UpdateUmbuchungsWg once this WG has been recalculated.
                    CreateUmbuchungsWg(bewegungen.Keys.ToList(), wirtschaftsjahr, anlWgut, wgStamm, periodenDaten, festschreiben);

                    // A return code of 0 means the update started. BeginNoCalcMode is ended before
                    // the recalculation further below, and every successful path ends with
                    // CommitUpdate.
                    if (anlWgut.BeginUpdate() == 0)
                    {
                        anlWgut.BeginNoCalcMode();

                        // Bewegungen vorher löschen, so dass keine Wertkonsistenzprobleme bei
                        // Korrekturbewegungen für AE-Abgänge mehr auftreten.
                        if (festschreiben)
                        {
                            anlWgut.Festschreiben(true, wjVon, wjBis);
                        
                            if (bewegungen.Count > 0)
                            {
                                var bewegungenVerwaltung = anlWgut.GetBewegungenVerwaltung(new WeldeVia.Definitions.Anl.BewegungenFilter(wjVon, wjBis));
                                List<IBewegung> oldBewegungen = new List<IBewegung>();
                                foreach (IBewegung oldBew in bewegungenVerwaltung)
                                {
                                    if (!Bewegung.IsManuelleBewegung(oldBew.Typ))
                                    {
                                        oldBewegungen.Add(oldBew);
                                    }
                                }

                                foreach (IBewegung oldBew in oldBewegungen)
                                {
                                    bewegungenVerwaltung.DeleteBewegung(oldBew);
                                }
                            }
                        }

                        bool bWgUpdated = false;

                        #region ISelektiert und Wg-Import
                        // Master data, variant data and period data each have their own selection
                        // check. bPreventImport ends with the last of these checks.
                        bool bPreventImport = !wgStamm.IsSelectedForImport(eNeuesWG, WgImportModus, wirtschaftsjahr, anlWgut, _configuration);

                        if (!bPreventImport)
                        {
                            bWgUpdated = true;
                            wgStamm.ImportToSoftware(anlWgut, wirtschaftsjahr);
                        }

                        // The period row's message is saved and cleared, so that a difference at
                        // the end shows that the import changed it and the row must be written
                        // back.
                        string strOldWarning = null;
                        if (periodenDaten != null)
                        {
                            strOldWarning = periodenDaten.ValidationMessage;
                            periodenDaten.ClearValidationMessage();
                        }

                        if (variantenDaten != null)
                        {
                            bPreventImport = !variantenDaten.IsSelectedForImport(eNeuesWG, WgImportModus, wirtschaftsjahr, anlWgut, _configuration);
                            if (!bPreventImport)
                            {
                                bWgUpdated = true;
                                variantenDaten.ImportToSoftware(anlWgut, periodenDaten, wirtschaftsjahr);
                            }
                        }

                        if (periodenDaten != null)
                        {
                            bPreventImport = !periodenDaten.IsSelectedForImport(eNeuesWG, WgImportModus, wirtschaftsjahr, anlWgut, _configuration);

                            // For existing selected WGs there are two steps. When the source is
                            // the CSV type, booking status is kept, and a non-manual import
                            // movement is booked, all movements in the Wj are force-deleted. Then,
                            // if the import has movements or the individual handling always
                            // deletes, manual-kind movements other than Manuell are removed.
                            if (!bPreventImport && eNeuesWG == NeuesWirtschaftsgutEnum.BestehendesWg)
                            {
                                // bei verbuchten Bewegungen werden alle vorhandenen Bewegungen im Wj entfernt
                                if ((bewegungen.Count > 0 && _configuration.ConfigFremdsystemTyp == ImportConfigurationBase.FremdsystemTyp.DorrinexCSV)
                                    && (_configuration.ImportOptions.BuchungsStatusUebernehmen && (eNeuesWG == NeuesWirtschaftsgutEnum.BestehendesWg)))
                                {
                                    bool bHasVerbuchubg = false;

                                    foreach (Bewegung bewegung in bewegungen.Keys)
                                    {
                                        if (!Bewegung.IsManuelleBewegung(bewegung.ConvertStringToBuchungsTyp(bewegung.BuSchl)) && bewegung.Status == "BEW_STATUS_VERBUCHT")
                                        {
                                            bHasVerbuchubg = true;
                                            break;
                                        }
                                    }

                                    if (bHasVerbuchubg == true)
                                    {
                                        var bewegungenVerwaltung = anlWgut.GetBewegungenVerwaltung(new WeldeVia.Definitions.Anl.BewegungenFilter(
                                             wirtschaftsjahr.Beginn, wirtschaftsjahr.Ende));

                                        List<IBewegung> loeschBewegungen = new List<IBewegung>();

                                        foreach (IBewegung bewegungEx in bewegungenVerwaltung)
                                        {
                                            loeschBewegungen.Add(bewegungEx);
                                        }

                                        IWeldeViaAnlConnectHelper helper = anlConnection.GetWeldeViaAnlConnectHelper();

                                        IWgVariante currentWGVariante = helper.ConvertWeldeViaWirtschaftsgut(anlWgut);
                                        if (currentWGVariante != null)
                                        {
                                            foreach (var loeschBewegung in loeschBewegungen)
                                            {
                                                Dorrinex.BusinessModel.Anl.AnlConnect.IBewegung currentBewegung = helper.ConvertWeldeViaBewegung(loeschBewegung, currentWGVariante);
                                                if (currentBewegung != null)
                                                {
                                                    currentBewegung.ForceDelete(1);
                                                }
                                                else
                                                {
                                                    ANLINTERNALLOG("Unerwartetes Ereignis.");
                                                }
                                            }
                                        }
                                        else
                                        {
                                            ANLINTERNALLOG("Unerwartetes Ereignis.");
                                        }
                                    }
                                }

                                if (bewegungen.Count > 0 || IndividualSoftwareHacksBase.Instance.AlwaysDeleteExistingBewegungen())
                                {
                                    var bewegungenVerwaltung = anlWgut.GetBewegungenVerwaltung(new WeldeVia.Definitions.Anl.BewegungenFilter(
                                         wirtschaftsjahr.Beginn, wirtschaftsjahr.Ende));
                                    foreach (IBewegung bewegungEx in bewegungenVerwaltung)
                                    {
                                        if (Bewegung.IsManuelleBewegung(bewegungEx.Typ) && bewegungEx.Typ != BuchungTyp.Manuell)
                                            bewegungenVerwaltung.DeleteBewegung(bewegungEx);
                                    }
                                }
                            }

                            if (!bPreventImport)
                            {
                                bWgUpdated = true;
                                // Fills a missing Erinnerungswert from the variant configuration
                                // before the period row is written.
                                SetErinnerunsWertIfEmpty(configVariante, periodenDaten);

                                periodenDaten.ImportToSoftware(anlWgut, wirtschaftsjahr, bewegungen.Keys.ToList(), (_configuration.ConfigFremdsystemTyp == ImportConfigurationBase.FremdsystemTyp.DorrinexCSV), festschreiben);
                            }
                        }

                        // Bei GWG mit Buchwert am Beginn und ohne Buchwert am Ende wird ein Vollabgang ergänzt
                        if (periodenDaten != null && afaVarStamm != null)
                        {
                            // A GWG, or a GWG Abgangsfiktion acquired before the Wj, whose row
                            // goes from a positive start book value to an end book value of 0 gets
                            // a Vollabgang at the Wj end. This needs the variant to report GWG
                            // disposals as Abgang and no Vollabgang already kept in the import.
                            if (periodenDaten.AfAArt == "AFAART_GWG" || 
                                (periodenDaten.AfAArt == "AFAART_GWG_ABGANGSFIKTION" && wgStamm.AnschaffungsDatum.HasValue 
                                 && wgStamm.AnschaffungsDatum.Value < wjVon))
                            {
                                if (periodenDaten.BWBeginn > 0 && periodenDaten.BWEnde == 0 && afaVarStamm.GWGInAuswertungen.Equals("GWG_IN_AUSWERTUNGEN_ABGANG") &&
                                    !bVollZUGgefunden)
                                {
                                    Bewegung newBewVollAbg = new Bewegung(wgStamm.UniqueID);
                                    newBewVollAbg.BuSchl = "BUSCHL_VOLLABGANG";
                                    newBewVollAbg.Datum = wjBis;

                                    bewegungen.Add(newBewVollAbg, null);
                                }
                            }
                        }

                        // For the Custom source type, an unselected existing WG is still imported
                        // in AlleWg and NeueWgUndDifferenzen mode.
                        if (bPreventImport && _configuration.ConfigFremdsystemTyp == ImportConfigurationBase.FremdsystemTyp.Custom && eNeuesWG == NeuesWirtschaftsgutEnum.BestehendesWg)
                        {
                            var option = this.WgImportModus;

                            switch (option)
                            {
                                case ImportOptions.WirtschaftsgutImportModus.AlleWg:
                                case ImportOptions.WirtschaftsgutImportModus.NeueWgUndDifferenzen:

                                    bPreventImport = false;
                                    break;

                                default:
                                    /* nothing */
                                    break;
                            }
                        }

                        if (!bPreventImport)
                        {
                            // A new WG acquired before the Wj without a Vortrag movement inside it
                            // is passed to the individual handling, which receives a copy of the
                            // key list.
                            if (eNeuesWG != NeuesWirtschaftsgutEnum.BestehendesWg)
                            {
                                if (wgStamm.AnschaffungsDatum.HasValue && wgStamm.AnschaffungsDatum.Value < wjVon)
                                {
                                    // Vortrag vorhanden?
                                    if (bewegungen.Keys.ToList().Find(
                                        iterBewegung => iterBewegung.BuSchl == "BUSCHL_VORTRAG"
                                        && iterBewegung.Datum >= wjVon && iterBewegung.Datum <= wjBis
                                        ) == null)
                                    {
                                        IndividualSoftwareHacksBase.Instance.HandleFehlendeVortragsbewegung(bewegungen.Keys.ToList(), wjVon);
                                    }
                                }
                            }

                            // Vollabgangsbewegung hinzufügen wenn kein Abgangsbewegung angelegt ist
                            if (wgStamm.AbgangsDatum.HasValue && wgStamm.AbgangsDatum.Value >= wirtschaftsjahr.Beginn && wgStamm.AbgangsDatum.Value <= wirtschaftsjahr.Ende)
                            {
                                if (!bewegungen.Keys.Any(bewegung =>
                                                            {
                                                                if ("BUSCHL_VOLLABGANG".Equals(bewegung.BuSchl) || "BUSCHL_VOLLUMBUCHAB".Equals(bewegung.BuSchl))
                                                                {
                                                                    return bewegung.Datum == wgStamm.AbgangsDatum;
                                                                }
                                                                return false;
                                                            })) 
                                {
                                    Bewegung tmpNewBewVollAbg = new Bewegung(wgStamm.UniqueID);
                                    tmpNewBewVollAbg.BuSchl = "BUSCHL_VOLLABGANG";
                                    tmpNewBewVollAbg.Datum = wgStamm.AbgangsDatum;

                                    bewegungen.Add(tmpNewBewVollAbg, null);
                                }
                            }

                            ImportBewegungen(wgStamm, afaVarStamm, periodenDaten, bewegungen, festschreiben, wirtschaftsjahr, anlWgut, ref bWgUpdated);

                        }
                        else if (eNeuesWG == NeuesWirtschaftsgutEnum.BestehendesWg)
                        {
                            bool bVerifyFoerderungen = false;
                            var option = this.WgImportModus;

                            switch (option)
                            {
                                case ImportOptions.WirtschaftsgutImportModus.AlleWg:
                                case ImportOptions.WirtschaftsgutImportModus.NeueWgUndDifferenzen:

                                    bVerifyFoerderungen = true;
                                    break;

                                case ImportOptions.WirtschaftsgutImportModus.Individuell:
                                    throw new NotImplementedException("Individual-Wg-Auswahl für Förderungen");

                                default:
                                    /* noting to do */
                                    break;
                            }

                            if (bVerifyFoerderungen)
                            {
                                ValidationInfoBase info = new ValidationInfoBase();
                                bool bImport = !bPreventImport;
                                if (ImportFoerderungsBewegungen(wirtschaftsjahr, anlWgut, foerderungen, bewegungen, periodenDaten, ref bImport))
                                {
                                    bWgUpdated = true;
                                }
                                bPreventImport = !bImport;
                            }
                        }



                        // Only Förderungen that differ from the stored ones are written.
                        if (!bPreventImport)
                        {
                            foreach (Foerderung foerderung in foerderungen)
                            {
                                if (!foerderung.CompareToSoftware(wirtschaftsjahr, anlWgut, _configuration, null))
                                {
                                    bWgUpdated = true;
                                    foerderung.ImportToSoftware(anlWgut, wirtschaftsjahr);
                                }
                            }
                        }
                            #endregion ISelektiert und Wg-Import



                        anlWgut.EndNoCalcMode();

                        bool bCopyCurrentParams = false;
                        // A missing option counts as true, so settings are carried into later
                        // years unless they are explicitly disabled.
                        if (_configuration.ImportOptions.WjAbhDatenVortragen == null || _configuration.ImportOptions.WjAbhDatenVortragen.Value)
                        {
                            bCopyCurrentParams = true;
                        }

                        if (!bPreventImport)
                        {
                            if (bCopyCurrentParams)
                            {
                                anlWgut.TrageEinstellungenInFolgejahreVor(wirtschaftsjahr.Beginn);
                            }
                        }

                        // The WG is recalculated from the Wj start with no end. If its AfA
                        // changed, the settings are carried forward again so that later years use
                        // them. The transfer targets then take the settings of their source.
                        if (!bPreventImport || bWgUpdated)
                        {
                            wgStamm.HasBeenImported = true;

                            decimal oldAfA = anlWgut.GetWert(AnlWert.AfA, wirtschaftsjahr);
                            anlWgut.BerechneNeu(wirtschaftsjahr.Beginn, null);
                            decimal newAfA = anlWgut.GetWert(AnlWert.AfA, wirtschaftsjahr);

                            if (oldAfA != newAfA && bCopyCurrentParams)
                            {
                                anlWgut.TrageEinstellungenInFolgejahreVor(wirtschaftsjahr.Beginn);
                            }

                            UpdateUmbuchungsWg(wirtschaftsjahr);
                        }

                        // Locked imports correct the GWG kinds and book manual correction
                        // movements against the period values. Imports that are not locked adjust
                        // the settings through Calc instead.
                        if (!bPreventImport)
                        {
                            // GWG-Sonderfall
                            if (festschreiben)
                            {
                                RepairGWGMissingVollabgang(anlWgut, wjVon, wjBis, bewegungen.Keys.ToList<Bewegung>());

                                if (periodenDaten != null)
                                {
                                    CalcManuelleBewegungen(afaVarStamm, wgStamm, periodenDaten, bewegungen.Keys.ToList(), anlWgut, wirtschaftsjahr);
                                }
                            }
                            else
                            {
                                Calc(anlWgut, wirtschaftsjahr, periodenDaten);
                            }

                        }

                        anlWgut.CommitUpdate();

                        // Only existing WGs count as updated; new ones were already counted after
                        // GetOrCreateWirtschaftsgut.
                        if (bWgUpdated && eNeuesWG == NeuesWirtschaftsgutEnum.BestehendesWg)
                        {
                            this.AnzahlUpdatedWg++;
                        }

                        // The period row is written back only when the import changed its message.
                        if (periodenDaten != null && string.Compare(strOldWarning, periodenDaten.ValidationMessage) != 0)
                        {
                            if (string.IsNullOrEmpty(periodenDaten.ValidationMessage))
                            {
                                periodenDaten.AddValidationMessage("");
                            }

                            periodenDaten.UpdateToVistaDB(_vistaDBConnection);
                        }

                        if (wgStamm != null)
                        {
                            wgStamm.UpdateToVistaDB(_vistaDBConnection);
                        }
                    }
                    else
                    {
                        ANLINTERNALLOG("Unerwartetes Ereignis.");
                    }
                }
                else
                {
                    ANLINTERNALLOG("Unerwartetes Ereignis.");
                }
            }
            else
            {
                ANLINTERNALLOG("Unerwartetes Ereignis.");
                anlWgut = null;
            }
            // Returns true on every path that gets this far, including a Wj that could not be
            // found and an update that could not start; only the early skip checks return false.
            return true;
        }

        /// <summary>
        /// Changes only a missing Erinnerungswert. GWG and GWG pool take the GWG default of the
        /// variant configuration, all others its general default, and a null configuration leaves
        /// the value null.
        /// </summary>
        private static void SetErinnerunsWertIfEmpty(ConfigAfAVariante configVariante, PeriodenDaten periodenDaten)
        {
            if (periodenDaten.Erinnerungswert == null)
            {
                switch (periodenDaten.AfAArt)
                {
                    case "AFAART_GWG":
                    case "AFAART_GWG_POOL":
                    {
                        periodenDaten.Erinnerungswert = configVariante?.ErinnerungswertGWG;
                        break;
                    }
                    default:
                    {
                        periodenDaten.Erinnerungswert = configVariante?.Erinnerungswert;
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Books AFA, SAFA and SAFA_AUFL movements for the amounts by which the calculated values
        /// fall short of the period row. If any was booked, the disposal and transfer movements in
        /// the Wj are deleted and booked again from the import list, and the WG is recalculated.
        /// </summary>
        private void CalcManuelleBewegungen(VariantenStamm afaVarStamm, WirtschaftsgutStamm wgStamm, PeriodenDaten periodenDaten, List<Bewegung> bewegungen, IWirtschaftsgut anlWgut, IAnlWirtschaftsjahr wirtschaftsjahr)
        {
            bool bNewBew = false;
            // Starting at 0.1 means the amount never falls below 0.1, so an AfA movement is booked
            // only when a difference exceeds 0.1.
            decimal minDiffAfaAbschluss = 0.1M;

            // AFA
            if (bewegungen.Find(bew => "BUSCHL_AFA".Equals(bew.BuSchl)) == null)
            {
                if (periodenDaten.BWEnde.HasValue)
                {
                    minDiffAfaAbschluss = Math.Max(minDiffAfaAbschluss, anlWgut.GetWert(AnlWert.EndBuchwert, wirtschaftsjahr) - periodenDaten.BWEnde.GetValueOrDefault());
                }

                if (periodenDaten.AfAEnde.HasValue)
                {
                    minDiffAfaAbschluss = Math.Max(minDiffAfaAbschluss, periodenDaten.AfAEnde.Value - anlWgut.GetWert(AnlWert.AfAAbschluss, wirtschaftsjahr));
                }

                decimal? minimalAfAZugang = IndividualSoftwareHacksBase.Instance.CalcNormalAfAZugang(periodenDaten, bewegungen, wirtschaftsjahr.Beginn, wirtschaftsjahr.Ende);
                if (minimalAfAZugang != null)
                {
                    minDiffAfaAbschluss = Math.Max(minDiffAfaAbschluss, minimalAfAZugang.Value - anlWgut.GetWert(AnlWert.AfAZugang, wirtschaftsjahr));
                }

                if (minDiffAfaAbschluss > 0.1M)
                {
                    IBewegung newManuelleBewegung = null;
                    CreateManuelleBewegung(afaVarStamm, wgStamm, periodenDaten, bewegungen, anlWgut, wirtschaftsjahr, minDiffAfaAbschluss, "BUSCHL_AFA", out newManuelleBewegung);
                    bNewBew = true;
                }
            }

            // SAFA
            decimal minDiffSAfAAbschluss = 0.1M;
            // Special AfA corrections run only when the WG has SonderAfA, and use the same 0.1
            // threshold.
            if (anlWgut.SonderAfA != null)
            {
                if (periodenDaten.SAfAEnde.HasValue)
                {
                    minDiffSAfAAbschluss = Math.Max(minDiffSAfAAbschluss, periodenDaten.SAfAEnde.Value - anlWgut.GetWert(AnlWert.SAfAAbschluss, wirtschaftsjahr));
                }

                if (periodenDaten.SAfALfdWj.HasValue)
                {
                    minDiffSAfAAbschluss = Math.Max(minDiffSAfAAbschluss, periodenDaten.SAfALfdWj.GetValueOrDefault() - anlWgut.GetWert(AnlWert.SAfALfdWjAbschluss, wirtschaftsjahr));
                }

                if (minDiffSAfAAbschluss > 0.1M)
                {
                    IBewegung newManuelleBewegung = null;
                    CreateManuelleBewegung(afaVarStamm, wgStamm, periodenDaten, bewegungen, anlWgut, wirtschaftsjahr, minDiffSAfAAbschluss, "BUSCHL_SAFA", out newManuelleBewegung);
                    bNewBew = true;
                }

                // The dissolution amount is booked whenever the period row has one, even if the
                // difference is zero or negative.
                if (periodenDaten.SAfAAuflWj.HasValue)
                {
                    decimal minDiffSAfAAbschlusAufl = periodenDaten.SAfAAuflWj.Value - anlWgut.GetWert(AnlWert.SAfAAuflWJ, wirtschaftsjahr);
                    if (periodenDaten.SAfAAuflWj != null)
                    {
                        IBewegung dummy = null;
                        CreateManuelleBewegung(afaVarStamm, wgStamm, periodenDaten, bewegungen, anlWgut, wirtschaftsjahr, minDiffSAfAAbschlusAufl, "BUSCHL_SAFA_AUFL", out dummy);
                        bNewBew = true;
                    }
                }
            }

            if (bNewBew)
            {
                var bewegungenVerwaltung = anlWgut.GetBewegungenVerwaltung(new WeldeVia.Definitions.Anl.BewegungenFilter(
                    wirtschaftsjahr.Beginn, wirtschaftsjahr.Ende));

                List<IBewegung> loeschBewegungen = new List<IBewegung>();

                // Disposal and transfer movements are removed so that the import's own ones, dated
                // within the Wj, are booked again after the new corrections.
                foreach (IBewegung bewegung in bewegungenVerwaltung)
                {
                    switch (bewegung.Typ)
                    {
                        case BuchungTyp.Vollabgang:
                        case BuchungTyp.VollUmbuchung:
                        case BuchungTyp.TeilAbgang:
                        case BuchungTyp.TeilUmbuchung:

                            loeschBewegungen.Add(bewegung);
                            break;

                        default:
                            /*nothing*/
                            break;
                    }
                }

                foreach (var bewegung in loeschBewegungen)
                {
                    bewegungenVerwaltung.DeleteBewegung(bewegung);
                }

                foreach (var bewegung in bewegungen.FindAll(
                                            bew => bew.Datum.GetValueOrDefault() >= wirtschaftsjahr.Beginn && bew.Datum.GetValueOrDefault() <= wirtschaftsjahr.Ende
                                                && ("BUSCHL_VOLLABGANG".Equals(bew.BuSchl) || "BUSCHL_TEILABGANG".Equals(bew.BuSchl) || "BUSCHL_TEILUMBUCHAB".Equals(bew.BuSchl) || "BUSCHL_VOLLUMBUCHAB".Equals(bew.BuSchl))))
                {
                    IBewegung dummyBewegung = null;

                    bewegung.ImportToSoftware(anlWgut, wirtschaftsjahr, periodenDaten, true, _configuration, bewegungen, afaVarStamm, anlConnection, out dummyBewegung);
                }

                anlWgut.BerechneNeu(wirtschaftsjahr.Beginn, wirtschaftsjahr.Ende);
            }
        }

        /// <summary>
        /// The booking date is the first Vollabgang date inside the Wj, or the Wj end when there is
        /// none. The movement is booked with status VERBUCHT. If it cannot be created, a warning
        /// with its date and amount is traced and the out value is null.
        /// </summary>
        private void CreateManuelleBewegung(VariantenStamm afaVarStamm, WirtschaftsgutStamm wgStamm, PeriodenDaten periodenDaten, List<Bewegung> bewegungen, IWirtschaftsgut anlWgut, IAnlWirtschaftsjahr wirtschaftsjahr, decimal betrag, string buschl, out IBewegung manuelleBewegung)
        {
            // Buchungsdatum ist das Abgangsdatum im Wj oder das Ende des Wj
            DateTime? date = bewegungen.Find(
                                i => (i.Datum.GetValueOrDefault() >= wirtschaftsjahr.Beginn 
                                        && i.Datum.GetValueOrDefault() <= wirtschaftsjahr.Ende
                                        && ("BUSCHL_VOLLABGANG".Equals(i.BuSchl) || "BUSCHL_VOLLABGANG".Equals(i.BuSchl)))
            )?.Datum;
            
            DateTime buchungsDatum = date ?? wirtschaftsjahr.Ende;
            
            Bewegung manBewegung = new Bewegung(wgStamm.UniqueID)
            {
                BuSchl = buschl,
                Betrag = betrag,
                Status = "BEW_STATUS_VERBUCHT",
                Datum = buchungsDatum
            };

            manBewegung.ImportToSoftware(anlWgut, wirtschaftsjahr, periodenDaten, true, _configuration, bewegungen, afaVarStamm, anlConnection, out IBewegung dummyBewegung);

            if (dummyBewegung != null)
            {
                manuelleBewegung = dummyBewegung;
            }        
            else
            {
                TraceHelper.AddWarning($"{buschl}-Bewegung konnte nicht angelegt werden: {manBewegung.Datum.Value:dd.MM.yyyy} {manBewegung.Betrag}");
                manuelleBewegung = null;
            }
        }
        
        /// <summary>
        /// Erstellt neue Wirtschaftsgüter für die Umbuchungsbewegungen.
        /// </summary>
        private void CreateUmbuchungsWg(List<Bewegung> bewegungen, IAnlWirtschaftsjahr wj, IWirtschaftsgut wg, WirtschaftsgutStamm wgStamm, PeriodenDaten perDat, bool wgFestschreiben)
        {
            foreach (Bewegung bew in bewegungen)
            {
                if (bew.Datum != null && (bew.Datum.Value >= wj.Beginn && bew.Datum.Value <= wj.Ende))
                {
                    BuchungTyp typ = bew.ConvertStringToBuchungsTyp(bew.BuSchl);
                    if (typ == BuchungTyp.TeilAbgang || typ == BuchungTyp.TeilUmbuchung)
                    {
                        if (perDat != null)
                        {
                            ulong fibuKonto = perDat.FibuKonto ?? wg.FibuKonto;

                            if (!(bew.UmbuchKonto.HasValue && bew.UmbuchKonto.Value != fibuKonto))
                            {
                                if (false ==bew.UmbuchAnlagennummer.HasValue)
                                {
                                    continue;
                                }

                                if (0 == bew.UmbuchAnlagennummer.Value)
                                {
                                    continue;
                                }
                            }

                            // A missing target account gives 0, and then no target is looked up or
                            // created.
                            ulong uKonto = (ulong)((bew.UmbuchKonto.HasValue) ? (long)bew.UmbuchKonto.Value : 0L);
                            ulong wgNummer = 0;
                            ulong zusatzNummer = 0;

                            if (bew.UmbuchAnlagennummer != null && bew.UmbuchAnlagennummer.Value != 0)
                            {
                                wgNummer = bew.UmbuchAnlagennummer.Value;
                                zusatzNummer = bew.UmbuchZusatznummer.HasValue ? bew.UmbuchZusatznummer.Value : 0;
                            }
                            else
                            {
                                if (IndividualSoftwareHacksBase.Instance.HasVirtuelleUmbuchungen())
                                {
                                    if (bew.UmbuchKonto != null && bew.UmbuchKonto.Value != fibuKonto)
                                    {
                                        wgStamm.IsVirtuellesUmbuchungsWgTemp = true;
                                        wgNummer = wg.Nummer;
                                        zusatzNummer = wg.ZusatzNummer;
                                    }
                                }
                            }

                            // Both the account and the number must be non-zero. A new target is
                            // counted, locked when requested, paired with its source and given the
                            // movement date as acquisition date. An existing target is only
                            // counted as updated.
                            if (uKonto != 0 && wgNummer != 0)
                            {
                                IWirtschaftsgut currentWGObject = wj.WirtschaftsgutVerwaltung.FindWirtschaftsgut(uKonto, wgNummer, zusatzNummer, wg.BuchungsKreisOderVariante);
                                if (currentWGObject == null)
                                {
                                    if (wj.WirtschaftsgutVerwaltung.CreateWirtschaftsgut(bew.UmbuchKonto.Value, wgNummer, zusatzNummer, wg.BuchungsKreisOderVariante, out currentWGObject) == 0)
                                    {
                                        AnzahlNeueWg++;
                                        
                                        if (wgFestschreiben)
                                        {
                                            currentWGObject.Festschreiben(true, wj.Beginn, wj.Ende);
                                        }
                                        if (_tempUmbuchungsWg == null)
                                            _tempUmbuchungsWg = new List<KeyValuePair<IWirtschaftsgut, IWirtschaftsgut>>();

                                        _tempUmbuchungsWg.Add(new KeyValuePair<IWirtschaftsgut, IWirtschaftsgut>(
                                            wg, currentWGObject));

                                        if (currentWGObject.BeginUpdate() == 0)
                                        {
                                            currentWGObject.SetAnschaffungsDatum((DateTime)bew.Datum);
                                            currentWGObject.CommitUpdate();
                                        }
                                    }
                                }
                                else
                                {
                                    AnzahlUpdatedWg++;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies Bezeichnung, Nutzdauer, RestNutzdauer, Erinnerungswert, AfAArt and rate from each
        /// source to its target for the Wj, carries them forward and recalculates from the Wj
        /// start. Called after the source was recalculated. The pair list is then cleared.
        /// </summary>
        private void UpdateUmbuchungsWg(IAnlWirtschaftsjahr wj)
        {
            IWirtschaftsgut src, tgt;
            AfAArt afaArt = default(AfAArt);

            if (_tempUmbuchungsWg != null)
            {
                foreach (var kvp in _tempUmbuchungsWg)
                {
                    src = kvp.Key;
                    tgt = kvp.Value;

                    if (tgt.BeginUpdate() == 0)
                    {
                        tgt.SetBezeichnung(src.GetBezeichnung());
                        tgt.SetKurzBezeichnung(src.GetKurzBezeichnung());
                        tgt.SetNutzdauer(src.GetNutzdauer());
                        tgt.SetRestNutzdauer(src.GetRestNutzdauer(wj), wj);
                        tgt.SetErinnerungswert(src.GetErinnerungswert(wj.Beginn), wj.Beginn);

                        // The AfAArt is copied only when reading it from the source succeeds.
                        if (src.GetAfAArt(wj.Beginn, out afaArt) == 0)
                            tgt.SetAfAArt(afaArt, wj.Beginn);

                        tgt.SetAfASatz(src.GetAfASatz(wj), wj);
                        tgt.TrageEinstellungenInFolgejahreVor(wj.Beginn);
                        tgt.BerechneNeu(wj.Beginn, null);
                        tgt.CommitUpdate();
                    }
                }
                _tempUmbuchungsWg.Clear();
            }
        }

        /// <summary>
        /// Movements are imported in the order given by BewegungenForImportComparer, and each
        /// created movement is stored against its import key.
        /// </summary>
        private void ImportBewegungen(WirtschaftsgutStamm wgStamm, VariantenStamm afaVarStamm, PeriodenDaten periodenDaten, Dictionary<Bewegung, IBewegung> bewegungen,
            bool wirtschaftsgutFestschreiben, IAnlWirtschaftsjahr wirtschaftsjahr, IWirtschaftsgut anlWgut, ref bool bWgUpdated)
        {
            bool vollZugangImportiert = false;
            IWirtschaftsgut betrUmbuchWg = null;

            foreach (Bewegung bewegung in bewegungen.Keys.OrderBy(bewegung => bewegung, new BewegungenForImportComparer()))
            {
                // Manual-kind movements are always imported. Other movements are imported here
                // only for locked imports from a non-CSV source, or when they are booked and the
                // booking status is kept. Otherwise they are skipped, apart from the SAfA handling
                // below.
                bool doWriteToBewegung = !Bewegung.IsManuelleBewegung(bewegung.ConvertStringToBuchungsTyp(bewegung.BuSchl));
                if (doWriteToBewegung && bewegung.Status == "BEW_STATUS_VERBUCHT" && _configuration.ImportOptions.BuchungsStatusUebernehmen)
                {
                    doWriteToBewegung = false;
                }

                if (doWriteToBewegung)
                {
                    // On unlocked imports from sources other than DorrinexCSV, only special
                    // depreciation within the year is applied, directly on the asset.
                    if (!wirtschaftsgutFestschreiben && _configuration.ConfigFremdsystemTyp != ImportConfigurationBase.FremdsystemTyp.DorrinexCSV
                        && bewegung.BuSchl == "BUSCHL_SAFA")
                    {
                        if (bewegung.Datum != null && (bewegung.Datum.Value >= wirtschaftsjahr.Beginn && bewegung.Datum.Value <= wirtschaftsjahr.Ende))
                        {
                            IBewegung dummyBewegung;
                            bewegung.HandleSAfA(anlWgut, wirtschaftsjahr, true, out dummyBewegung);
                            bewegungen[bewegung] = dummyBewegung;
                        }
                    }

                    if (_configuration.ConfigFremdsystemTyp == ImportConfigurationBase.FremdsystemTyp.DorrinexCSV || !wirtschaftsgutFestschreiben)
                    {
                        continue;
                    }
                }

                if (bewegung.BuSchl != null)
                {
                    // A second Vollzugang in the sorted order is imported as Teilzugang, so only
                    // one Vollzugang is booked.
                    if (bewegung.BuSchl.Equals("BUSCHL_VOLLZUGANG") && bewegung.BuSchl.Equals("BUSCHL_VOLLZUGANG"))
                    {
                        if (vollZugangImportiert)
                        {
                            bewegung.BuSchl = "BUSCHL_TEILZUGANG";
                        }
                        vollZugangImportiert = true;
                    }
                }

                // After a virtual account transfer, the following movements go to the same asset
                // number on the target account.
                IWirtschaftsgut lclWg = anlWgut;
                if (betrUmbuchWg != null)
                {
                    lclWg = betrUmbuchWg;
                }
                
                IBewegung importierteBewegung;
                bool importedBewegung = bewegung.ImportToSoftware(lclWg, wirtschaftsjahr, periodenDaten, wirtschaftsgutFestschreiben, _configuration, bewegungen.Keys.ToList(), afaVarStamm, anlConnection, out importierteBewegung);
                if (importedBewegung)
                {
                    bWgUpdated = true;
                    bewegungen[bewegung] = importierteBewegung;
                }

                // Links the IAB Anschaffung to the WG and to the imported movement. It uses the
                // Anschaffung of this WG with the movement's Anschaffung id, or, when the movement
                // has no such id yet, the first Anschaffung of the IAB.
                if ((bewegung.BuSchl == "BUSCHL_IAB" || bewegung.AKHKAbzugsArt == "AKHKABZUG_IAB") && !String.IsNullOrEmpty(bewegung.IABId))
                {
                    List<IABAnschaffung> iabAnsch = WjVerwaltung.GetIABAnschaffungen(bewegung.MandantID, periodenDaten.WirtschaftsJahrID, bewegung.IABId);

                    IABAnschaffung foundIABAnschaffung = iabAnsch.Find(iter => iter.WgId == wgStamm.ExternalWGId.GetValueOrDefault() && iter.Id == bewegung.IABAnschaffungId);
					if ( foundIABAnschaffung == null)                   
					{
						if ( !bewegung.IABAnschaffungId.HasValue )
						{
							// Anschaffung zu gegebener IAB-ID finden wenn noch keine Referenz angelegt ist.
							foundIABAnschaffung = iabAnsch.FirstOrDefault();
						}
					}
                    

                    if (foundIABAnschaffung != null)
                    {
                        foundIABAnschaffung.TempWirtschaftsgut = lclWg;
                        foundIABAnschaffung.TempBewegung = importierteBewegung;
                    }
                }

                // A virtual account transfer inside the Wj switches the target for later
                // movements; the lookup returns null when no such asset exists.
                if (bewegung.Datum != null && (bewegung.Datum.Value >= wirtschaftsjahr.Beginn && bewegung.Datum.Value <= wirtschaftsjahr.Ende)
                    && bewegung.IsVirtuelleFibuKontoUmbuchung(anlWgut.FibuKonto))
                {
                    betrUmbuchWg = wirtschaftsjahr.WirtschaftsgutVerwaltung.FindWirtschaftsgut(bewegung.UmbuchKonto.Value, lclWg.Nummer, lclWg.ZusatzNummer, lclWg.BuchungsKreisOderVariante);
                }
            }
        }

        /// <summary>
        /// Collects the Förderungswert movements in the Wj. A Förderung that matches the software
        /// keeps its movements. Every other collected movement is deleted, and import FOERDERUNG
        /// movements for Förderer that differ are booked again. Returns true when anything was
        /// deleted or booked. bImport is only ever set to true here.
        /// </summary>
        private bool ImportFoerderungsBewegungen(IAnlWirtschaftsjahr wirtschaftsjahr, IWirtschaftsgut anlWgut, List<Foerderung> foerderungen, Dictionary<Bewegung, IBewegung> bewegungen, PeriodenDaten periodenDaten, ref bool bImport)
        {
            bool bbewegungGeloescht = false;

            WeldeVia.Definitions.Anl.BewegungenFilter bewegungenFilter = new WeldeVia.Definitions.Anl.BewegungenFilter(wirtschaftsjahr.Beginn, wirtschaftsjahr.Ende)
            {

                Typ = BuchungTyp.Foerderungswert
            };

            var bewegungenVerwaltung = anlWgut.GetBewegungenVerwaltung(bewegungenFilter);

            // erstmal alle anlegen
            List<ulong> neueFoerderungen = new List<ulong>();
            List<IBewegungFoerderung> oldFoerdBewegungen = new List<IBewegungFoerderung>();

            foreach (IBewegung bewegung in bewegungenVerwaltung)
            {
                oldFoerdBewegungen.Add(bewegung as IBewegungFoerderung);
            }

            foreach (Foerderung foerderung in foerderungen)
            {
                if (!foerderung.CompareToSoftware(wirtschaftsjahr, anlWgut, _configuration, null))
                {
                    bImport = true;
                    neueFoerderungen.Add(foerderung.FoerdergeberNummer);
                }
                else
                {
                    oldFoerdBewegungen.RemoveAll(bewegungFoerderung => bewegungFoerderung.FoerdergeberNummer == foerderung.FoerdergeberNummer);
                }
            }

            foreach (IBewegungFoerderung bewegung in oldFoerdBewegungen)
            {
                bbewegungGeloescht = true;
                bewegungenVerwaltung.DeleteBewegung(bewegung);
            }

            foreach (Bewegung bewegung in bewegungen.Keys)
            {
                if (bewegung.BuSchl == "BUSCHL_FOERDERUNG")
                {
                    if (bewegung.FoerdergeberNummer != null)
                    {
                        if (neueFoerderungen.Contains(bewegung.FoerdergeberNummer.Value))
                        {
                            bbewegungGeloescht = true;

                            IBewegung dummyBewegung;

                            bewegung.ImportToSoftware(anlWgut, wirtschaftsjahr, periodenDaten, false, _configuration, bewegungen.Keys.ToList(), null, anlConnection, out dummyBewegung);
                            bewegungen[bewegung] = dummyBewegung;
                        }
                    }
                }
            }

            return bbewegungGeloescht;
        }

        /// <summary>
        /// Returns 0 after booking a Storno, and -1 when the movement lacks a date, an amount or an
        /// original sequence number, or when the Stamm, the period row spanning the Wj, the
        /// existing asset or its update is missing. An unknown status is only logged, and Unknown
        /// is booked.
        /// </summary>
        public int ImportBewegungenStorno(ConfigAfAVariante configVariante, IAnlWirtschaftsjahr wirtschaftsjahr, Bewegung bewegung)
        {
            if (bewegung.Datum == null)
            {
                ANLINTERNALLOG("Unerwartetes Ereignis.");
                return -1;
            }

            if (bewegung.Betrag == null)
            {
                ANLINTERNALLOG("Unerwartetes Ereignis.");
                return -1;
            }

            if (bewegung.OriginalStornoBelegLaufendeNummer == null)
            {
                ANLINTERNALLOG("Unerwartetes Ereignis.");
                return -1;
            }

            BewStatus eFlag = BewStatus.Unknown;

            if (bewegung.Status == "BEW_STATUS_VERBUCHT")
            {
                eFlag = BewStatus.Validiert;
            }
            else if (bewegung.Status == "BEW_STATUS_STORNIERT")
            {
                eFlag = BewStatus.Storniert;
            }
            else
            {
                ANLINTERNALLOG("Unerwartetes Ereignis.");
            }

            WirtschaftsgutStamm anlWg = this.WirtschaftsgutVerwaltung.FindWirtschaftsgutStamm(bewegung.UniqueWGId);
            if (anlWg == null)
            {
                ANLINTERNALLOG("Unerwartetes Ereignis.");
                return -1;
            }

            // The period row must cover the whole Wj; the first such row for the variant is used.
            PeriodenDaten anlPeriodenDaten = this.WirtschaftsgutVerwaltung.GetPeriodenDatenList(anlWg.UniqueID, configVariante.ExternalID).FirstOrDefault(
                periode => periode.PeriodenBeginn <= wirtschaftsjahr.Beginn && periode.PeriodenEnde >= wirtschaftsjahr.Ende);

            if (anlPeriodenDaten == null)
            {
                ANLINTERNALLOG("Unerwartetes Ereignis.");
                return -1;
            }

            SoftwareImportHelper.NeuesWirtschaftsgutEnum eNeuesWG = SoftwareImportHelper.NeuesWirtschaftsgutEnum.kein;
            // No creation and no locking; only WGs that already exist, or that were created
            // earlier in this run, can receive a Storno.
            IWirtschaftsgut anlWgut = GetOrCreateWirtschaftsgut(anlWg, wirtschaftsjahr, configVariante, anlPeriodenDaten, false, false, out eNeuesWG);

            switch (eNeuesWG)
            {
                case SoftwareImportHelper.NeuesWirtschaftsgutEnum.BestehendesWg:
                case SoftwareImportHelper.NeuesWirtschaftsgutEnum.NeuAberBereitsAngelegt:
                {
                    if (anlWgut == null)
                    {
                        ANLINTERNALLOG("Unerwartetes Ereignis.");
                        return -1;
                    }

                    IWeldeViaAnlConnectHelper helper = anlConnection.GetWeldeViaAnlConnectHelper();
                    if (helper == null)
                    {
                        ANLINTERNALLOG("Unerwartetes Ereignis.");
                        return -1;
                    }

                    IWgVariante currentWGVariante = helper.ConvertWeldeViaWirtschaftsgut(anlWgut);
                    if (currentWGVariante == null)
                    {
                        ANLINTERNALLOG("Unerwartetes Ereignis.");
                        return -1;
                    }

                    if (currentWGVariante.BeginUpdate(currentWGVariante.GetContext()) == 0)
                    {
                        // The Storno refers to the original booking by its sequence number, and it
                        // is saved before the update is committed.
                        Dorrinex.BusinessModel.Anl.AnlConnect.IBewegung currentStornoBewegung = currentWGVariante.CreateBewegung(bewegung.Datum.Value, BuSchl.Storno, bewegung.Betrag.Value, eFlag, bewegung.BuchungsText, bewegung.OriginalStornoBelegLaufendeNummer.Value);
                        if (currentStornoBewegung == null)
                            return -1;

                        currentStornoBewegung.Save();    
                        currentWGVariante.CommitUpdate();
                    }
                    else
                    {
                        ANLINTERNALLOG("Unerwartetes Ereignis.");
                        return -1;
                    }

                    return 0;
                }
            }

            ANLINTERNALLOG("Unerwartetes Ereignis.");
            return -1;
        }

        /// <summary>
        /// Marks the import Wj as Festgeschrieben through Jahreswechsel, only when current-year
        /// locking was requested and both import dates are known. Always returns 0.
        /// </summary>
        public int AktuellesJahrFestschreiben()
        {
            if (_bAktuellesJahrFestschreiben == true && _anlProject != null)
            {
                if (_importWjVon.HasValue && _importWjBis.HasValue)
                {
                    IAnlWirtschaftsjahr wj = GetWirtschaftsjahr(_anlProject, _importWjVon.Value, _importWjBis.Value);
                    if (wj != null)
                    {
                        _anlProject.Jahreswechsel(StatusWj.Festgeschrieben, wj);
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Sets the Wj that starts at wjVon to Inaktiv; nothing happens when it cannot be found.
        /// </summary>
        public void Jahreswechsel(DateTime wjVon, DateTime wjBis)
        {
            if (_anlProject != null)
            {
                IAnlWirtschaftsjahr wj = GetWirtschaftsjahr(_anlProject, wjVon, wjBis);
                if (wj != null)
                {
                    _anlProject.Jahreswechsel(StatusWj.Inaktiv, wj);
                }
            }
        }

        /// <summary>
        /// Sucht das Wirtschaftsgut im Wirtschaftsjahr und legt es an, wenn es fehlt und die Neuanlage erlaubt ist.
        /// </summary>
        /// <param name="wgStamm">Stammdaten des Wirtschaftsguts.</param>
        /// <param name="wj">Das aktuelle Wirtschaftsjahr.</param>
        /// <param name="importVariante"></param>
        /// <param name="periodenDaten">Periodendaten des Wirtschaftsjahres.</param>
        /// <param name="bErlaubeNeuanlage">Darf ein neues Wirtschaftsgut angelegt werden?</param>
        /// <param name="wgFestschreiben">Neu angelegtes Wirtschaftsgut im Importzeitraum festschreiben.</param>
        /// <param name="neuesWG">Gibt an, ob das Wirtschaftsgut bestand oder neu angelegt wurde.</param>
        /// <returns>WG.</returns>
        private IWirtschaftsgut GetOrCreateWirtschaftsgut(WirtschaftsgutStamm wgStamm, IAnlWirtschaftsjahr wj, ConfigAfAVariante importVariante, PeriodenDaten periodenDaten, bool bErlaubeNeuanlage, bool wgFestschreiben, out NeuesWirtschaftsgutEnum neuesWG)
        {
            // setze Flag neuesWG auf Standardwert
            neuesWG = NeuesWirtschaftsgutEnum.BestehendesWg;

            // Parameter nach Stamm vorbelegung.
            ulong fibuKonto = (ulong)((wgStamm.FibuKonto.HasValue) ? (long)wgStamm.FibuKonto.Value : 0L);
            // The period row's account overrides the Stamm's account, and tempFibuKonto keeps this
            // value before any cache override.
            if (periodenDaten != null)
            {
                if (periodenDaten.FibuKonto.HasValue)
                {
                    fibuKonto = periodenDaten.FibuKonto.Value;
                }
            }

            ulong tempFibuKonto = fibuKonto;

            ulong wgNummer = (ulong)((wgStamm.Nummer.HasValue) ? (long)wgStamm.Nummer.Value : 0L);
            ulong zusatzNummer = (ulong)((wgStamm.ZusatzNummer.HasValue) ? (long)wgStamm.ZusatzNummer.Value : 0L);

            // The booking circle comes from the Stamm's variant unless an import variant is given,
            // whose number then applies.
            uint buchungsKreis = (uint)((wgStamm.Variante.HasValue) ? (int)wgStamm.Variante.Value : 0);
            if (importVariante != null)
            {
                buchungsKreis = System.Convert.ToUInt32(importVariante.DorrinexNumber);
            }

            IWirtschaftsgut wg = null;

            // With an external id, a Stamm cached under the same key supplies the account when it
            // is above 0, and also the number, unless either Stamm is a virtual transfer WG; the
            // Zusatznummer always comes from the cached Stamm.
            if (wgStamm.ExternalWGId != null)
            {
                var currentWGId = new KeyValuePair<ulong, ulong>(wgStamm.ExternalWGId.Value, (ulong)buchungsKreis);

                if (PreviousStammCache != null && PreviousStammCache.TryGetValue(currentWGId, out WirtschaftsgutStamm wgRefStamm))
                {
                    if (!wgStamm.IsVirtuellesUmbuchungsWgTemp && !wgRefStamm.IsVirtuellesUmbuchungsWgTemp)
                    {
                        if (wgRefStamm.FibuKonto > 0)
                        {
                            fibuKonto = wgRefStamm.FibuKonto.Value;
                        }

                        wgNummer = wgRefStamm.Nummer != null ? wgRefStamm.Nummer.Value : 0LU;
                    }

                    zusatzNummer = wgRefStamm.ZusatzNummer != null ? wgRefStamm.ZusatzNummer.Value : 0LU;
                }

                // The first lookup for an external id in a Wj uses fibuKonto but stores
                // tempFibuKonto; later lookups in that Wj use the stored value. For example, a
                // period account of 400 with a cached account of 410 finds the WG under 410 first,
                // and later under 400.
                if (!currentWgIdToFibuKontoDict.TryGetValue(wgStamm.ExternalWGId.Value, out ulong wgCurrentFibukonto))
                {
                    wgCurrentFibukonto = fibuKonto;
                    currentWgIdToFibuKontoDict.Add(wgStamm.ExternalWGId.Value, tempFibuKonto);
                }

                wg = wj.WirtschaftsgutVerwaltung.FindWirtschaftsgut(wgCurrentFibukonto, wgNummer, zusatzNummer, buchungsKreis);

                if (!CurrentStammCache.ContainsKey(currentWGId))
                {
                    CurrentStammCache.Add(currentWGId, wgStamm);
                }
            }
            else
            {
                wg = wj.WirtschaftsgutVerwaltung.FindWirtschaftsgut(fibuKonto, wgNummer, zusatzNummer, buchungsKreis);
            }

            // A WG created earlier in this run is reported as new but already created, not as
            // existing.
            if (wg != null && AngelegteWg.Contains(wg.FibuKonto, wg.Nummer, wg.ZusatzNummer, buchungsKreis))
            {
                neuesWG = NeuesWirtschaftsgutEnum.NeuAberBereitsAngelegt;
            }

            // Creation needs permission, no match and a valid Stamm. When separate import per AfA
            // variant is allowed and the asset exists under booking circle 0, the new WG counts as
            // a new AfA variant.
            if (bErlaubeNeuanlage && wg == null && wgStamm.IsValid())
            {
                bool bVarianteImportGetrennt = false;
                if (IndividualSoftwareHacksBase.Instance.ErlaubeGetrenntenImportJeAfAVariante())
                {
                    // existiert Stamm mit buchungsKreis 0 schon -> VarianteGetrennt vorbelegen wenn eine neue angelegt wird!
                    if (wj.WirtschaftsgutVerwaltung.FindWirtschaftsgut(fibuKonto, wgNummer, zusatzNummer, 0) != null)
                    {
                        bVarianteImportGetrennt = true;
                    }
                }

                int resCode = wj.WirtschaftsgutVerwaltung.CreateWirtschaftsgut(fibuKonto, wgNummer, zusatzNummer, buchungsKreis, out wg);
                if (resCode == 0)
                {
                    // stimmen Nummern nicht überein -> im Protokoll vermerken
                    if (wgStamm.OriginalNummer.GetValueOrDefault() != wgStamm.Nummer.GetValueOrDefault())
                    {
                        importProtokoll.AddChangedAssetNumber(fibuKonto, wgStamm);
                    }

                    if (bVarianteImportGetrennt)
                        neuesWG = NeuesWirtschaftsgutEnum.NeueAfAVarianteAngelegt;
                    else
                        neuesWG = NeuesWirtschaftsgutEnum.NeuesWgAngelegt;

                    AngelegteWg.Add(wg.FibuKonto, wg.Nummer, wg.ZusatzNummer, buchungsKreis);

                    // A new WG is locked for the whole import range at once, but only when both
                    // import dates are known.
                    if (wgFestschreiben)
                    {
                        if (_importWjVon.HasValue && _importWjBis.HasValue)
                        {
                            // festschreiben vorholen
                            wg.Festschreiben(true, _importWjVon.Value, _importWjBis.Value);
                        }
                    }
                }
                else
                {
                    TraceHelper.AddError(string.Format("Wirtschaftsgut {0}/{1}/{2} konnte nicht angelegt werden.", fibuKonto, wgNummer, zusatzNummer));
                }
            }

            // The Stamm is cached under its key only after a WG was found or created, so failed
            // lookups leave no entry.
            if (wg != null)
            {
                if (wgStamm.ExternalWGId.HasValue)
                {
                    if (PreviousStammCache == null)
                    {
                        PreviousStammCache = new Dictionary<KeyValuePair<ulong, ulong>, WirtschaftsgutStamm>();
                    }

                    var currentWGId = new KeyValuePair<ulong, ulong>(wgStamm.ExternalWGId.Value, (ulong)buchungsKreis);

                    if (!PreviousStammCache.ContainsKey(currentWGId))
                    {
                        PreviousStammCache.Add(currentWGId, wgStamm);
                    }
                }
            }

            // The Stamm keeps the account from the period row or the cache. It can differ from the
            // account used for the lookup when the per-Wj map already had an entry.
            wgStamm.FibuKonto = fibuKonto;

            return wg;
        }

        public IAnlWirtschaftsjahr GetWirtschaftsjahr(DateTime von, DateTime bis)
        {
            return GetWirtschaftsjahr(_anlProject, von, bis);
        }

        /// <summary>
        /// Finds the Wj by its start date; bis is used only in the message. If the date is missing
        /// and it is the day after the last Wj ends, that Wj is closed to Inaktiv and the search
        /// repeated. For example, a last Wj ending on a year's final day lets a request for the
        /// next day create the following year.
        /// </summary>
        public IAnlWirtschaftsjahr GetWirtschaftsjahr(IAnlProject project, DateTime von, DateTime bis)
        {
            IAnlWirtschaftsjahr wj = null;

            wj = project.FindWJ(von);

            // letzes WJ ermitteln und prüfen ob das von auf das bis passt -> Jahreswechsel
            if (wj == null)
            {
                IAnlWirtschaftsjahr wjEx = project.GetWJAt(project.AnzahlWJ - 1);
                if (wjEx != null)
                {
                    // prüfe ob von = wjEx + 1 Tag
                    DateTime tmpPlusTage = wjEx.Ende.AddDays(1);
                    // Only the date parts are compared, so a time of day on von does not prevent
                    // the year change.
                    if (tmpPlusTage.Year == von.Year && tmpPlusTage.Month == von.Month && tmpPlusTage.Day == von.Day)
                    {
                        string jahreswechsel = string.Format("Jahreswechsel {0}-{1}", wjEx.Beginn.ToString("dd.MM.yyyy"), wjEx.Ende.ToString("dd.MM.yyyy"));

                        int rc = project.Jahreswechsel(StatusWj.Inaktiv, wjEx);
                        if (rc == 0)
                        {
                            wj = project.FindWJ(von);
                            if (wj != null)
                            {
                                TraceHelper.AddProtokollMessage(string.Format("{0} nach {1}-{2} durchgeführt", jahreswechsel, wj.Beginn.ToString("dd.MM.yyyy"), wj.Ende.ToString("dd.MM.yyyy")), TraceHelper.BuchungsKreisOderVarianteKeine);
                            }
                            else
                            {
                                // -2 marks a year change that succeeded but still did not produce
                                // the requested Wj, so the error message is traced.
                                rc = -2;
                            }
                        }

                        if (rc != 0)
                        {
                            TraceHelper.AddProtokollMessage(string.Format("Fehler bei {0}: {1}", jahreswechsel, rc), TraceHelper.BuchungsKreisOderVarianteKeine);
                        }
                    }
                }
            }

            if (wj == null)
            {
                TraceHelper.AddProtokollMessage(string.Format("Das angeforderte Wirtschaftsjahr {0}-{1} konnte in der Anlagenbuchhaltung nicht ermittelt werden", von.ToString("dd.MM.yyyy"), bis.ToString("dd.MM.yyyy")), TraceHelper.BuchungsKreisOderVarianteKeine);
            }

            return wj;
        }

        /// <summary>
        /// Takes the Fibu project with index 0 from the Mandant; the as cast gives null when that
        /// project is of another type.
        /// </summary>
        public IFibuProject GetFibuProject(IMandant mandant)
        {
            return mandant.GetProject(WeldeVia.Definitions.ProjektSachgebiet.Fibu, 0) as IFibuProject;
        }

        public bool? GetAktuellesJahrFestschreiben()
        {
            return _bAktuellesJahrFestschreiben;
        }

        /// <summary>
        /// Protokolliert eine interne Nachricht im Trace und optional in einer Datei.
        /// </summary>
        /// <param name="message">Nachricht.</param>
        /// <param name="lineNumber">Zeile an der geloggt wurde.</param>
        /// <param name="file">File in dem geloggt wurde.</param>
        /// <returns>Immer 0.</returns>
        public static int ANLINTERNALLOG(string message, [CallerLineNumber] int lineNumber = 0, [CallerFilePath] string file = null)
        {
            DateTime utcNow = DateTime.UtcNow;

            if (file == null)
                file = "?";
            // The entry has the form "[UTC time in round-trip format; file, LN#line] message". The
            // caller-info attributes fill in file and line, and a missing file shows as "?".
            string fileCurLine = ("[" + utcNow.ToString("o") + "; " + file + ", LN#" + (lineNumber.ToString()) + "] " + message);
            Static.Trace.TraceInformation("ANLINTERNALLOG: " + fileCurLine);

            // Bit 4 des lokalen Logmodus: zusätzlich in Datei schreiben
            int bLogAnl = Dorrinex.Configuration.IniAccess.GetLokalenWert("debug", "AnlInternalLogMode", 0, "todebug.ini", false);
            if (0 != (bLogAnl & 4))
            {
                string logAnlDir = Dorrinex.Configuration.IniAccess.GetLokaleEinstellung("debug", "AnlInternalLogPath", "", "todebug.ini", false);
                if (logAnlDir.Length > 0)
                {
                    System.IO.File.AppendAllText(logAnlDir, fileCurLine + "\n");
                }
            }
            return 0;
        }

        #endregion

        /// <summary>
        /// Disposes the connection helper when Init created it, and the Anl connection that the
        /// constructor always opens.
        /// </summary>
        public void Dispose()
        {
            if (_connectHelper != null)
            {
                _connectHelper.Dispose();
            }

            this.anlConnection.Dispose();
        }



        /// <summary>
        /// The outcome of GetOrCreateWirtschaftsgut, which decides the counters, the lock check and
        /// the selection checks in ImportWgToSingleWj.
        /// </summary>
        public enum NeuesWirtschaftsgutEnum
        {
            /// <summary>
            /// Used only as the initial value before GetOrCreateWirtschaftsgut sets the outcome;
            /// that method never returns it.
            /// </summary>
            kein = 0,

            /// <summary>
            /// The default result, also returned when no WG was found or created.
            /// </summary>
            BestehendesWg = 1,
            NeuesWgAngelegt = 2,
            /// <summary>
            /// Created while a WG with the same numbers already exists under booking circle 0,
            /// which is possible only when the individual handling allows a separate import per AfA
            /// variant.
            /// </summary>
            NeueAfAVarianteAngelegt = 3,
            /// <summary>
            /// The WG was found, but this run had created it earlier; ImportBewegungenStorno
            /// accepts it like an existing WG.
            /// </summary>
            NeuAberBereitsAngelegt = 4
        }

    }
}
