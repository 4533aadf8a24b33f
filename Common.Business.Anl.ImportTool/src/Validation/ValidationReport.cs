/*
 * Compares the imported asset data held by a converter with what already exists in the target
 * software for one client, and collects the differences. Analyze is the entry point. It stores the
 * converter and opens a helper for the client and a connection. It then runs three passes in a
 * fixed order: source assets per transferred year and variant, then target assets with no
 * registered source asset, then master data (funding bodies, cost centres, locations and IABs).
 * Results per variant and year live in ValidationVariante and ValidationWjInfo objects held in
 * _varianten, and master-data results go into two shared line lists. The public analysis methods
 * read _converter and _connectHelper, which only Analyze sets, and Analyze clears the converter
 * when it finishes.
 */
using Dorrinex.BusinessModel.Anl.AnlConnect;
using Common.Business.Anl.ImportTool.Configuration;
using Common.Business.Anl.ImportTool.Convert;
using Common.Business.Anl.ImportTool.IndividualSoftwareHacks;
using WeldeVia.Definitions;
using WeldeVia.Definitions.Anl;
using IAnlProject = WeldeVia.Definitions.Anl.IAnlProject;
using IAnlWirtschaftsjahr = WeldeVia.Definitions.Anl.IAnlWirtschaftsjahr;
using IWirtschaftsgut = WeldeVia.Definitions.Anl.IWirtschaftsgut;
using IWirtschaftsgutVerwaltung = WeldeVia.Definitions.Anl.IWirtschaftsgutVerwaltung;
using System;
using System.Collections.Generic;

namespace Common.Business.Anl.ImportTool.Validation
{
    /// <summary>
    /// Klasse zur Sammlung von Validierungsergebnissen einer Überleitung
    /// </summary>
    public class ValidationReport
    {
        /// <summary>
        /// Client number given to the constructor; used to read the client's fiscal years and to
        /// open the helper in Analyze.
        /// </summary>
        private uint _mandantNr;
        /// <summary>
        /// Helper and connection are assigned only inside the using blocks of Analyze, so every
        /// method that reads them must run within that call.
        /// </summary>
        private WeldeViaHelper _connectHelper;
        private IAnlConnection _anlConnection;
        /// <summary>
        /// Source of the imported data and the configuration; assigned at the start of Analyze and
        /// set back to null at its end.
        /// </summary>
        private VistaDBConverter _converter;

        /// <summary>
        /// UniqueIDs of disposed GWGs that already received the 'already disposed' warning. The
        /// warning is therefore added once per asset for the whole report, across all years and
        /// variants.
        /// </summary>
        private Dictionary<ulong, bool> _gwgGefiltert = new Dictionary<ulong, bool>();
        /// <summary>
        /// Results per depreciation variant, keyed by the software-side variant number, filled
        /// lazily by GetValidationVariante.
        /// </summary>
        private Dictionary<ulong, ValidationVariante> _varianten;

        /// <summary>
        /// Lines for differing values and lines for items missing in the software. They are filled
        /// by the CompareToSoftware calls for funding bodies, cost centres, locations and IABs, and
        /// by AnalyzeVistaDB for missing fiscal years.
        /// </summary>
        private List<ValidationLineStammDaten> _stammDatenDiffLines = new List<ValidationLineStammDaten>();
        private List<ValidationLineStammDaten> _stammDatenFehlendLines = new List<ValidationLineStammDaten>();

        /// <summary>
        /// Short name of the client, set at the end of Analyze when the helper returns a client;
        /// stays null otherwise.
        /// </summary>
        public string MandantKurzBez { get; private set; }

        /// <summary>
        /// Returns the live list rather than a copy, so changes made by the caller affect the
        /// report.
        /// </summary>
        public List<ValidationLineStammDaten> StammDatenDiffLines
        {
            get
            {
                return _stammDatenDiffLines;
            }
        }
        public List<ValidationLineStammDaten> StammDatenFehlendLines
        {
            get
            {
                return _stammDatenFehlendLines;
            }
        }

        /// <summary>
        /// Only stores the client number and an empty variant map; nothing is analysed until
        /// Analyze runs.
        /// </summary>
        public ValidationReport(uint mandantNr)
        {
            _mandantNr = mandantNr;
            _varianten = new Dictionary<ulong, ValidationVariante>();
        }

        /// <summary>
        /// Get-or-create: returns the stored variant for this number or adds a new one. It
        /// therefore never returns null, and each number maps to exactly one instance.
        /// </summary>
        public ValidationVariante GetValidationVariante(ulong variante)
        {
            ValidationVariante validationVar = null;
            if (!_varianten.TryGetValue(variante, out validationVar))
            {
                validationVar = new ValidationVariante(variante);
                _varianten.Add(variante, validationVar);
            }
            return validationVar;
        }

        /// <summary>
        /// Builds a new list on each access, so adding or removing items does not change the
        /// report; the order follows the dictionary's enumeration.
        /// </summary>
        public List<ValidationVariante> ValidationVarianten
        {
            get
            {
                List<ValidationVariante> validationVarianten = new List<ValidationVariante>();
                foreach (ValidationVariante validationVariante in _varianten.Values)
                {
                    validationVarianten.Add(validationVariante);
                }
                return validationVarianten;
            }
        }

        /// <summary>
        /// Runs the whole comparison for the client with the given converter. The returned code is
        /// 0 on every completed run.
        /// </summary>
        public int Analyze(VistaDBConverter converter, IProgress progress)
        {
            _converter = converter;
            bool changesReported = false;
            // PrepareWirtschaftsjahre reports whether it changed the year list; only then is the
            // preset transfer status applied again.
            _converter.Configuration.PrepareWirtschaftsjahre(out changesReported);
            if (changesReported)
            {
                _converter.Configuration.WirtschaftsjahreStatusVorbelegungAnwenden();
            }
            int retCode = 0;
            // Helper and connection exist only for this block, so all three analysis passes and
            // the client lookup must run inside it.
            using (this._connectHelper = new WeldeViaHelper(this._mandantNr))
            using (this._anlConnection = AnlConnectionManager.CreateConnection())
            {
                progress.SetCaption("Vergleiche Wirtschaftsgüter mit Fremddaten...");
                // Counts only variants marked for transfer, the same filter AnalyzeVistaDB and
                // AnalyzeSoftware use.
                var variationenCount = 0;
                foreach (var variation in _converter.Configuration.ImportOptions.Variations)
                {
                    if (variation.Uebernehmen)
                    {
                        variationenCount += 1;
                    }
                }
                var wjCount = 0;

                // A year counts only when TransferWj is explicitly true; null and false are
                // skipped, as in AnalyzeVistaDB.
                foreach (var jahr in _converter.Configuration.GetWirtschaftsjahre(false, _mandantNr, _connectHelper))
                {
                    if (jahr.TransferWj.HasValue)
                    {
                        if (jahr.TransferWj.Value)
                        {
                            wjCount += 1;
                        }
                    }
                }
                //Number of all wg There are
                var totalCount = _converter.WirtschaftsgutVerwaltung.WgDictByUniqueID.Count * wjCount * variationenCount;

                // Progress maximum is assets times transferred years times transferred variants.
                // For example, 50 assets, 2 years and 3 variants give 300 steps, and
                // AnalyzeVistaDB advances one step per asset in the same loops. AnalyzeIABs later
                // replaces this maximum.
                progress.SetMax(totalCount);

                // Order matters. AnalyzeVistaDB creates the year infos and registers source
                // assets. AnalyzeSoftware then looks each target asset up in them and marks the
                // years as analysed. AnalyzeStammdaten does not depend on either.
                AnalyzeVistaDB(progress);
                AnalyzeSoftware();
                AnalyzeStammdaten(progress);
                // The short name is read after the passes, while the helper is still open.
                var mandant = _connectHelper.GetMandant();
                if (mandant != null)
                {
                    MandantKurzBez = mandant.GetKurzbezeichnung();
                }
            }
            // After this the analysis methods have no converter, so running them again needs a new
            // Analyze call.
            _converter = null;
            return retCode;
        }

        /// <summary>
        /// Compares master data with the client's target project, with IABs compared last. Nothing
        /// is compared when the helper finds no project.
        /// </summary>
        public void AnalyzeStammdaten(IProgress progress)
        {
            IMandant mandant = this._connectHelper.GetMandant();
            IAnlProject anlProject = this._connectHelper.GetAnlProject(mandant);
            if (anlProject != null)
            {
                // Förderer laden
                foreach (Foerdergeber foerderGeber in this._converter.Stammdaten.FoerdergeberList)
                {
                    // Funding bodies with number 0 are not compared.
                    if (foerderGeber.Nummer != 0)
                    {
                        foerderGeber.CompareToSoftware(anlProject, this._converter.Configuration, this._stammDatenDiffLines, this._stammDatenFehlendLines);
                    }
                }

                // Alle WJs auslesen und nach den im aktuellen Mandant vorhandenen Wjs filtern
                List<Wirtschaftsjahr> allWJs = this._converter.WirtschaftsjahrVerwaltung.GetWirtschaftsjahreCurrentMandant();

                // Kostenstellen vergleichen
                foreach (KostenStelle kostenStelle in this._converter.WirtschaftsjahrVerwaltung.GetAllKostenStellen())
                {
                    // A cost centre's year is resolved by its WjId. Without an id (0) it falls
                    // back to the only year when exactly one exists; otherwise it is skipped. For
                    // example, WjId 0 with two years leads to no comparison.
                    Wirtschaftsjahr wj = null;
                    if (allWJs != null)
                    {
                        if (kostenStelle.WjId > 0)
                        {
                            wj = allWJs.Find(
                                delegate (Wirtschaftsjahr iter)
                                {
                                    return iter.WjId == kostenStelle.WjId;
                                }
                                );
                        }
                        else if (allWJs.Count == 1) // nur ein einziges WJ, muss es wohl gehören
                        {
                            wj = allWJs[0];
                        }
                    }
                    if (wj != null)
                    {
                        // Source and target years are matched by start date, not by id. If the
                        // target has no year with that start, the item is not compared.
                        IAnlWirtschaftsjahr weldeviaWJ = anlProject.FindWJ(wj.Von);
                        if (weldeviaWJ != null)
                        {
                            kostenStelle.CompareToSoftware(weldeviaWJ, this._converter.Configuration, this._stammDatenDiffLines, this._stammDatenFehlendLines);
                        }
                    }
                }

                // Standorte vergleichen
                foreach (Standort standort in this._converter.WirtschaftsjahrVerwaltung.GetAllStandorte())
                {
                    // Same year resolution as for cost centres: id first, then the single-year
                    // fallback.
                    Wirtschaftsjahr wj = null;
                    if (allWJs != null)
                    {
                        if (standort.WjId > 0)
                        {
                            wj = allWJs.Find(
                                delegate (Wirtschaftsjahr iter)
                                {
                                    return iter.WjId == standort.WjId;
                                }
                                );
                        }
                        else if (allWJs.Count == 1) // nur ein einziges WJ, muss es wohl gehören
                        {
                            wj = allWJs[0];
                        }
                    }
                    if (wj != null)
                    {
                        IAnlWirtschaftsjahr weldeviaWJ = anlProject.FindWJ(wj.Von);
                        if (weldeviaWJ != null)
                        {
                            standort.CompareToSoftware(weldeviaWJ, this._converter.Configuration, this._stammDatenDiffLines, this._stammDatenFehlendLines);
                        }
                    }
                }

                // Passes the already resolved year list, so IABs use the same id or single-year
                // fallback.
                AnalyzeIABs(progress, anlProject, allWJs);
            }
        }

        /// <summary>
        /// Matches each source IAB to a target IAB through three lookup maps and compares them; an
        /// unmatched IAB is compared against null.
        /// </summary>
        private void AnalyzeIABs(IProgress progress, IAnlProject weldeviaProject, List<Wirtschaftsjahr> jahre)
        {
            // Opens its own connection for the IAB management, separate from the one held by
            // Analyze.
            using (IAnlConnection anlConnection = AnlConnectionManager.CreateConnection())
            {
                Dorrinex.BusinessModel.Anl.AnlConnect.IAnlProject anlProject = anlConnection.GetAnlProject();
                IIabVerwaltung iabVerwaltung = anlProject?.GetIabVerwaltung(null);
                // Unterscheide: Mit FremdID; Ohne FremdID, mit Guid; Ohne FremdID, ohne GUID
                Dictionary<KeyValuePair<string, DateTime>, IIab> dictIABsMitFremdID = new Dictionary<KeyValuePair<string, DateTime>, IIab>();
                // An IAB with both a foreign id and a GUID goes into both maps; only IABs with
                // neither are keyed by name and date. Foreign-id keys keep the full formation date
                // and time, while the name key uses only the date part.
                Dictionary<Guid, IIab> dictIABsMitGuid = new Dictionary<Guid, IIab>();
                Dictionary<KeyValuePair<string, DateTime>, IIab> dictIABsOhneExternID = new Dictionary<KeyValuePair<string, DateTime>, IIab>();

                foreach (IIab iab in iabVerwaltung)
                {
                    bool hasFremdIdentification = false;
                    string fremdId = iab.FremdId;
                    // An empty foreign id counts as none.
                    if (!String.IsNullOrEmpty(fremdId))
                    {
                        hasFremdIdentification = true;
                        var key = new KeyValuePair<string, DateTime>(fremdId, iab.BildungsDatum);
                        // On a duplicate key the first IAB stays in the map and the later one is
                        // only reported as a warning; the same holds for the other two maps.
                        if (dictIABsMitFremdID.ContainsKey(key))
                        {
                            TraceHelper.AddWarning(String.Format("Mehrere IABs mit der Fremd-ID {0} gefunden.", fremdId));
                        }
                        else
                        {
                            dictIABsMitFremdID.Add(key, iab);
                        }
                    }

                    Guid? iabGuid = iab.Guid;
                    if (iabGuid.HasValue)
                    {
                        hasFremdIdentification = true;
                        if (!dictIABsMitGuid.ContainsKey(iabGuid.Value))
                        {
                            dictIABsMitGuid.Add(iabGuid.Value, iab);
                        }
                        else
                        {
                            TraceHelper.AddWarning(String.Format("Ein IAB mit der GUID {0} ist bereits hinzugefügt", iabGuid));
                        }
                    }

                    // Only IABs with neither a foreign id nor a GUID get a name and date key.
                    if (!hasFremdIdentification)
                    {
                        var key = new KeyValuePair<string, DateTime>(iab.Bezeichnung, iab.BildungsDatum.Date);
                        if (!dictIABsOhneExternID.ContainsKey(key))
                        {
                            dictIABsOhneExternID.Add(key, iab);
                        }
                        else
                        {
                            TraceHelper.AddWarning(String.Format("IAB {0} {1} ist bereits hinzugefügt", key.Key, key.Value));
                        }
                    }
                }

                var vistaDbIabs = this._converter.WirtschaftsjahrVerwaltung.GetAllIABs();

                // Replaces the asset-based maximum set in Analyze with one step per source IAB
                // plus one.
                progress.SetMax(vistaDbIabs.Count + 1);
                progress.SetCaption("Vergleiche Investitionsabzugsbeträge...");

                // Jedes VistaDB IAB soll möglichst exakt gesucht werden
                foreach (var iab in vistaDbIabs)
                {
                    progress.Counter();
                    // IABs without a formation date are not compared at all.
                    if (iab.DatumBildung.HasValue)
                    {
                        Wirtschaftsjahr wj = null;
                        // Year resolution is the same as for cost centres: id first, then the
                        // single-year fallback.
                        if (jahre != null)
                        {
                            if (iab.WjId > 0)
                            {
                                wj = jahre.Find(
                                    delegate (Wirtschaftsjahr iter)
                                    {
                                        return iter.WjId == iab.WjId;
                                    }
                                    );
                            }
                            else if (jahre.Count == 1) // nur ein einziges WJ, muss es wohl gehören
                            {
                                wj = jahre[0];
                            }
                        }
                        if (wj != null)
                        {
                            IAnlWirtschaftsjahr weldeviaWJ = weldeviaProject.FindWJ(wj.Von);
                            if (weldeviaWJ != null)
                            {
                                // Only IABs formed on or before the target year's end are
                                // compared; one formed after the year end is skipped for this
                                // year.
                                if (weldeviaWJ.Ende >= iab.DatumBildung.Value)
                                {
                                    IIab dorrinexIAB = null;
                                    Guid iabGuid;
                                    // Lookup priority: a parseable GUID uses only the GUID map,
                                    // with no fallback when no entry exists. A GUID that is empty
                                    // or fails to parse falls through to the foreign id, matched
                                    // with full date and time, and finally to name plus date. For
                                    // example, unparseable GUID text with Id '12' searches the
                                    // foreign-id map.
                                    if (!String.IsNullOrEmpty(iab.Guid) && Guid.TryParse(iab.Guid, out iabGuid))
                                    {
                                        dictIABsMitGuid.TryGetValue(iabGuid, out dorrinexIAB);
                                    }
                                    else if (!String.IsNullOrEmpty(iab.Id))
                                    {
                                        var key = new KeyValuePair<string, DateTime>(iab.Id, iab.DatumBildung.Value);
                                        dictIABsMitFremdID.TryGetValue(key, out dorrinexIAB);
                                    }
                                    else
                                    {
                                        var key = new KeyValuePair<string, DateTime>(iab.Name, iab.DatumBildung.Value.Date);
                                        dictIABsOhneExternID.TryGetValue(key, out dorrinexIAB);
                                    }
                                    // The matched target IAB may be null here; CompareToSoftware
                                    // receives it either way.
                                    iab.CompareToSoftware(dorrinexIAB, weldeviaWJ, this._converter.Configuration, this._stammDatenDiffLines, this._stammDatenFehlendLines);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each transferred variant and each year not yet analysed, counts the target assets of
        /// that variant and adds a 'too many' line for each one without a registered source asset.
        /// </summary>
        public void AnalyzeSoftware()
        {
            IAnlProject weldeviaProject = this._connectHelper.GetAnlProject(this._connectHelper.GetMandant());
            if (weldeviaProject != null)
            {
                // check if software has too much in it
                foreach (var afaVariante in this._converter.Configuration.ImportOptions.Variations)
                {
                    if (afaVariante.Uebernehmen)
                    {
                        var valVariante = GetValidationVariante(afaVariante.DorrinexNumber);
                        if (valVariante != null)
                        {
                            foreach (var valWJInfo in valVariante.Wirtschaftsjahre.Values)
                            {
                                // Years already analysed are skipped, so repeated calls do not
                                // count or report twice.
                                if (!valWJInfo.Analyzed)
                                {
                                    IAnlWirtschaftsjahr weldeviaWj = weldeviaProject.FindWJ(valWJInfo.WjBeginn);
                                    // For the custom foreign system type nothing is counted or
                                    // reported, but the year is still marked as analysed below.
                                    if (weldeviaWj != null && this._converter.Configuration.ConfigFremdsystemTyp != ImportConfigurationBase.FremdsystemTyp.Custom)
                                    {
                                        IWirtschaftsgutVerwaltung wgVerw = weldeviaWj.WirtschaftsgutVerwaltung;
                                        // The filter limits enumeration to the variant number as
                                        // posting circle. It changes the state of this year's
                                        // asset management.
                                        wgVerw.SetFilter(new WirtschaftsgutFilter()
                                        {
                                            BuchungsKreisOderVariante = System.Convert.ToUInt32(valVariante.Nummer)
                                        });
                                        foreach (IWirtschaftsgut wg in wgVerw)
                                        {
                                            valWJInfo.AnzahlWgSoftware += 1;
                                            // A target asset counts as too many when no source
                                            // asset was registered under its account, number and
                                            // additional number.
                                            if (valWJInfo.FindWgInfo(wg.FibuKonto, wg.Nummer, wg.ZusatzNummer) == null)
                                            {
                                                ValidationLineWgZuViel diffLine = new ValidationLineWgZuViel(weldeviaWj, wg);
                                                valWJInfo.WgTooMuchInSoftware.Add(diffLine);
                                            }
                                        }
                                    }
                                    // Marked even when the target year is missing or was skipped,
                                    // so later passes leave this year alone.
                                    valWJInfo.Analyzed = true;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks each transferred year and accepted variant, creates the year info on first use,
        /// and analyses every source asset that falls into that year and variant. A target year
        /// missing by start date is reported as a missing master-data line.
        /// </summary>
        public void AnalyzeVistaDB(IProgress progress)
        {
            List<ConfigWirtschaftsjahr> jahre = this._converter.Configuration.GetWirtschaftsjahre(false, this._mandantNr, this._connectHelper);
            if (jahre != null)
            {
                IAnlProject weldeviaProject = this._connectHelper.GetAnlProject(this._connectHelper.GetMandant());
                if (weldeviaProject != null)
                {
                    foreach (ConfigWirtschaftsjahr jahr in jahre)
                    {
                        // TransferWj must be explicitly true for the year to be analysed.
                        if (jahr.TransferWj != null && (bool)jahr.TransferWj)
                        {
                            // Runs once per transferred year before the assets are analysed, so
                            // duplicate assets already share the reference asset's lists.
                            this.MergeWgStammdatenAusAfAVariantenDuplikaten();

                            foreach (var afaVariante in this._converter.Configuration.ImportOptions.Variations)
                            {
                                if (afaVariante.Uebernehmen)
                                {
                                    ValidationVariante validationVariante = GetValidationVariante(afaVariante.DorrinexNumber);
                                    if (validationVariante != null)
                                    {
                                        bool doIt = true;
                                        ValidationWjInfo valWjInfo = null;
                                        // Year info is keyed by year start. A new one is only
                                        // created when the import options contain a year with the
                                        // same start; otherwise valWjInfo stays null and this
                                        // variant skips the year.
                                        if (!validationVariante.Wirtschaftsjahre.TryGetValue(jahr.Von, out valWjInfo))
                                        {
                                            ConfigWirtschaftsjahr configWj = this._converter.Configuration.ImportOptions.Wirtschaftsjahre.Find(
                                                delegate (ConfigWirtschaftsjahr iterWj)
                                                {
                                                    return iterWj.Von == jahr.Von;
                                                });
                                            if (configWj != null)
                                            {
                                                // The source year id stays 0 when no external client
                                                // id is set or the year is not found. AnalyzeWgStamm
                                                // falls back to this id to match period data that
                                                // have no stored start.
                                                ulong vistaDbId = 0;
                                                if (this._converter.ExterneMandantId != null)
                                                {
                                                    Wirtschaftsjahr wjSoft =
                                                        this._converter.WirtschaftsjahrVerwaltung.FindWirtschaftsjahr((ulong)_converter.ExterneMandantId, jahr.Von);
                                                    if (wjSoft != null)
                                                    {
                                                        vistaDbId = wjSoft.WjId;
                                                    }
                                                }

                                                valWjInfo = new ValidationWjInfo(jahr.Von, jahr.Bis, configWj.State, vistaDbId);
                                                validationVariante.Wirtschaftsjahre.Add(jahr.Von, valWjInfo);
                                            }
                                        }
                                        else
                                        {
                                            // A year already marked as analysed, for example by
                                            // AnalyzeSoftware, is not analysed again.
                                            if (valWjInfo.Analyzed)
                                            {
                                                doIt = false;
                                            }
                                        }

                                        if (doIt && valWjInfo != null)
                                        {
                                            IAnlWirtschaftsjahr weldeviaWj = weldeviaProject.FindWJ(jahr.Von);
                                            if (weldeviaWj != null)
                                            {
                                                foreach (WirtschaftsgutStamm wgStamm in this._converter.WirtschaftsgutVerwaltung.WgDictByUniqueID.Values)
                                                {
                                                    // Counted before the filters, so each asset advances
                                                    // progress once per year and variant, matching the
                                                    // maximum set in Analyze.
                                                    progress.Counter();
                                                    if (wgStamm.FibuKonto != null && wgStamm.Nummer != null)
                                                    {
                                                        // Assets disposed of before the year start or
                                                        // acquired after the year end are skipped. An asset
                                                        // with no variant (null or 0, as the import reads it) belongs to every variant.
                                                        if (wgStamm.AbgangsDatum != null && wgStamm.AbgangsDatum.Value < jahr.Von)
                                                        {
                                                            continue;
                                                        }

                                                        // For a year from 01.01.2023 to 31.12.2023: an asset
                                                        // disposed on 30.06.2022 is skipped above, and one
                                                        // acquired on 01.02.2024 is skipped here. Dates
                                                        // exactly on the year's start or end are kept.
                                                        if (wgStamm.AnschaffungsDatum != null && wgStamm.AnschaffungsDatum.Value > jahr.Bis)
                                                        {
                                                            continue;
                                                        }

                                                        // With ExternalID 5, an asset with Variante 2 is
                                                        // skipped, while Variante null, 0 or 5 goes on.
                                                        if (wgStamm.Variante != null && wgStamm.Variante.Value != 0 && wgStamm.Variante.Value != afaVariante.ExternalID)
                                                        {
                                                            continue;
                                                        }

                                                        // Source and target year objects, the validation
                                                        // variant and the external variant id all travel
                                                        // together so the later lookups use the same year
                                                        // and variant.
                                                        this.AnalyzeWgStamm(wgStamm, weldeviaWj, validationVariante, afaVariante.ExternalID, valWjInfo);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                // Each variant keeps its own year infos, so one such
                                                // line is added per accepted variant that reaches
                                                // this point for the year.
                                                ValidationLineStammDaten missingLine = new ValidationLineStammDaten(jahr);
                                                missingLine.ValueSoftware = "Nicht Vorhanden";
                                                missingLine.ValueVistaDB = String.Format("Wirtschaftsjahr {0}-{1}", jahr.Von.ToString("dd.MM.yyyy"), jahr.Bis.ToString("dd.MM.yyyy"));
                                                this._stammDatenFehlendLines.Add(missingLine);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                TraceHelper.AddError("Keine Wirtschaftsjahre in der VistaDB gefunden.");
            }
        }

        /// <summary>
        /// Normalises the period's depreciation type and useful life before the comparison, then
        /// recomputes the accrual depreciation.
        /// </summary>
        private void PreComparePeriodendaten(WirtschaftsgutStamm wgStamm, PeriodenDaten periodenDaten, VariantenStamm afaVarStamm, DateTime wjVon, DateTime wjBis, List<Bewegung> bewegungen)
        {
            int gwgNutzungsdauer = 1;

            if (!String.IsNullOrEmpty(periodenDaten.AfAArt))
            {
                // Abgangsfiktion becomes plain GWG when the asset was acquired before the year
                // start; without an acquisition date the type stays.
                if (periodenDaten.AfAArt.Equals("AFAART_GWG_ABGANGSFIKTION"))
                {
                    if (wgStamm.AnschaffungsDatum != null)
                    {
                        if (wgStamm.AnschaffungsDatum.Value < wjVon)
                        {
                            periodenDaten.AfAArt = "AFAART_GWG";
                        }
                    }
                }

                // Runs after the conversion above and may change the type again, so the following
                // checks read its result.
                periodenDaten.ChangeGWGAbgangsfiktionAutomatisch(this._converter.Configuration, wgStamm, afaVarStamm, wjVon);

                if (periodenDaten.AfAArt.Equals("AFAART_GWG"))
                {
                    if (periodenDaten.NutzungsdauerMonate != null)
                    {
                        // The useful life of a GWG is capped at 12 months, so 36 months become 12.
                        if (periodenDaten.NutzungsdauerMonate > 12)
                        {
                            periodenDaten.NutzungsdauerMonate = 12;
                        }
                    }
                }

                // Total life is months plus rounded years times 12. Math.Round on decimal rounds
                // halves to even, so 0.5 years gives 0 and 1.5 gives 2. When the total is 0 for
                // either GWG type, the years are set to gwgNutzungsdauer, which is 1.
                if ((periodenDaten.NutzungsdauerMonate ?? 0) + (Math.Round(periodenDaten.NutzungsdauerJahre ?? 0m) * 12) == 0)
                {
                    if ("AFAART_GWG".Equals(periodenDaten.AfAArt) || "AFAART_GWG_ABGANGSFIKTION".Equals(periodenDaten.AfAArt))
                    {
                        periodenDaten.NutzungsdauerJahre = gwgNutzungsdauer;
                    }
                }
            }

            // Runs even when the type is empty and replaces any earlier AfAZugang with the value
            // computed from the movements and the year range.
            periodenDaten.AfAZugang = IndividualSoftwareHacksBase.Instance.CalcNormalAfAZugang(periodenDaten, bewegungen, wjVon, wjBis);

        }

        /// <summary>
        /// Finds the matching variant data, period data and target asset for one source asset, and
        /// registers the asset with the year info when the data allow it. It then hands on to
        /// AnalyzeWgStammWerte.
        /// </summary>
        private void AnalyzeWgStamm(WirtschaftsgutStamm wgStamm, IAnlWirtschaftsjahr anlWj, ValidationVariante valVar, UInt64 externalVarianteId, ValidationWjInfo wjInfo)
        {
            // A missing additional number is treated as 0 for the target lookup.
            ulong zusatzNummer = wgStamm.ZusatzNummer != null ? (ulong)wgStamm.ZusatzNummer : 0;

            List<VariantenDaten> variantenDatenList = _converter.WirtschaftsgutVerwaltung.GetVariantenDatenList(wgStamm.UniqueID);
            VariantenDaten variantenDaten = null;
            if (variantenDatenList != null)
            {
                // Predicate per entry: a stored Id must equal the external variant id. Without an
                // Id, a stored Nummer must equal the variant number. With neither, a single entry
                // matches.
                variantenDaten = variantenDatenList.Find(
                    delegate (VariantenDaten varianteIter)
                    {
                        bool rv = false;
                        if (varianteIter.Id != null) // entweder Varianten Id, wenn sie schon drin steht
                        {
                            rv = varianteIter.Id == externalVarianteId;
                        }
                        else if (varianteIter.Nummer != null) // oder die Varianten-Nummer (bei Alabus fremd)
                        {
                            rv = varianteIter.Nummer == valVar.Nummer;
                        }
                        else if (variantenDatenList.Count == 1) // sollte ja nur eine AfA-Variante geben
                        {
                            rv = true;
                        }

                        return rv;
                    }
                );
                //achtung: Wenn es nur eine Variantendaten-Tabelle gib und die keine Varianten-Nummer hat, so wird angenommen, dass das die Richtige ist
                if(variantenDaten == null)
                    if (variantenDatenList.Count==1)
                    {
                        // Fallback for a single entry that failed the predicate: it is taken
                        // unless its Nummer is above 0. For example, Id 7 against external id 5
                        // with Nummer null is accepted, while the same entry with Nummer 3 is not.
                        variantenDaten = variantenDatenList[0];
                        if (variantenDaten.Nummer > 0)
                            variantenDaten = null;
                    }
                

            }

            // The variant number doubles as the posting circle for the target lookup and for
            // registration.
            UInt32 buchungsKreisNr = System.Convert.ToUInt32(valVar.Nummer);

            List<PeriodenDaten> periodenListe = _converter.WirtschaftsgutVerwaltung.GetPeriodenDatenList(wgStamm.UniqueID, externalVarianteId);
            PeriodenDaten periodenDaten = null;

            if (periodenListe != null)
            {
                // A period matches when its start equals the target year start. When it has no
                // stored start, it matches by the source year id held in the year info.
                periodenDaten = periodenListe.Find(
                    delegate(PeriodenDaten perDatIter)
                    {
                        bool rv = false;
                        if (perDatIter.PeriodenBeginn != null)
                        {
                            rv = (perDatIter.PeriodenBeginn.Value == anlWj.Beginn);
                        }
                        else
                        {
                            rv = (perDatIter.WirtschaftsJahrID == wjInfo.VistaDbWjId);
                        }
                        return rv;
                    }
                    );
            }

            // The account comes from the asset, or 0 when it has none, and is overridden by the
            // period's own account when that is set.
            ulong fibuKonto = wgStamm.FibuKonto ?? 0;
            if (periodenDaten != null)
            {
                if (periodenDaten.FibuKonto != null)
                {
                    fibuKonto = periodenDaten.FibuKonto.Value;
                }
            }
            // The hook may replace wgStamm by reference after fibuKonto is fixed. The local
            // account is not updated, while AnalyzeWgStammWerte reads the asset's account again.
            IndividualSoftwareHacksBase.Instance.WirtschaftsgutKontonummerMitKontonummerDerJuengstenPeriodeUeberschreiben(anlWj, _converter.WirtschaftsgutVerwaltung, wgStamm.UniqueID, externalVarianteId, ref wgStamm);
            // The target asset is looked up by account, number, additional number and posting
            // circle, and may be null.
            IWirtschaftsgut anlWg = anlWj.WirtschaftsgutVerwaltung.FindWirtschaftsgut(fibuKonto, (UInt64)wgStamm.Nummer, zusatzNummer, buchungsKreisNr);

            var performAnalysis = true;
            // Registration is skipped when period data are missing and the hook disallows that
            // case, or when variant data exist but none matched.
            if (periodenDaten == null && !IndividualSoftwareHacksBase.Instance.CanImportIfNoPeriodenDaten())
            {
                performAnalysis = false;
            }

            if (variantenDaten == null && variantenDatenList != null && variantenDatenList.Count > 0)
            {
                performAnalysis = false;
            }

            if (performAnalysis)
            {
                // Analyse registrieren
                wjInfo.AddWgStamm(wgStamm, fibuKonto, buchungsKreisNr);
            }


            // Called even when registration was skipped; AnalyzeWgStammWerte applies its own
            // conditions.
            this.AnalyzeWgStammWerte(wgStamm, periodenDaten, variantenDaten, anlWj, anlWg, wjInfo, externalVarianteId);
        }

        /// <summary>
        /// Decides between comparing with the target asset and reporting the source asset as
        /// missing.
        /// </summary>
        private void AnalyzeWgStammWerte(WirtschaftsgutStamm wgStamm, PeriodenDaten periodenDaten, VariantenDaten variantenDaten, IAnlWirtschaftsjahr anlWj, IWirtschaftsgut anlWg, ValidationWjInfo wjInfo, ulong externalVarianteId)
        {
            ulong externesMandantId = this._converter.ExterneMandantId != null ? (ulong)_converter.ExterneMandantId : 0;
            // Variant master for the external client id (0 if unset) and the source year id,
            // picked by external variant id. It is null when not found and is passed on as is.
            VariantenStamm afaVarStamm = this._converter.WirtschaftsjahrVerwaltung.GetAfAVarianten(externesMandantId, wjInfo.VistaDbWjId).Find(
                delegate (VariantenStamm varStammIter)
                {
                    return varStammIter.ID == externalVarianteId;
                }
            );

            List<Foerderung> foerderungen = this._converter.WirtschaftsgutVerwaltung.GetFoerderungenList(wgStamm.UniqueID, externalVarianteId);

            // Nothing happens when neither variant nor period data exist and the hook disallows
            // imports without period data.
            if (variantenDaten != null || periodenDaten != null || IndividualSoftwareHacksBase.Instance.CanImportIfNoPeriodenDaten())
            {
                // Reads the asset's account after the hook in AnalyzeWgStamm ran; the period's
                // account still takes precedence.
                ulong fibuKonto = (ulong)wgStamm.FibuKonto;

                if (periodenDaten != null)
                {
                    if (periodenDaten.FibuKonto != null)
                    {
                        fibuKonto = (ulong)periodenDaten.FibuKonto;
                    }
                }

                if (anlWg != null)
                {
                    // Unterschiede Vergleichen und weitere
                    this.CompareWirtschaftsgut(wgStamm, periodenDaten, variantenDaten, anlWj, anlWg, wjInfo, fibuKonto, afaVarStamm, foerderungen);
                }
                else if (periodenDaten != null || IndividualSoftwareHacksBase.Instance.CanImportIfNoPeriodenDaten())
                {
                    // Without a target asset, a missing line needs period data or the hook's
                    // permission, so variant data alone report nothing.
                    this.HandleWgMissingInSoftware(wgStamm, periodenDaten, variantenDaten, anlWj, wjInfo, fibuKonto);
                }
            }
        }

        /// <summary>
        /// Reports a source asset with no target counterpart. Disposed GWGs are the exception and
        /// are filtered instead, unless the import option is Abgangsfiktion.
        /// </summary>
        private void HandleWgMissingInSoftware(WirtschaftsgutStamm wgStamm, PeriodenDaten periodenDaten, VariantenDaten variantenDaten, IAnlWirtschaftsjahr anlWj, ValidationWjInfo wjInfo, ulong fibuKonto)
        {
            if (variantenDaten != null)
            {
                if (variantenDaten.Nummer != null)
                {
                    // Writes the variant number back into the source asset.
                    wgStamm.Variante = System.Convert.ToUInt32(variantenDaten.Nummer.Value);
                }
            }

            if (wgStamm.IsAbgegangenesGWG(periodenDaten, anlWj.Beginn) && this._converter.Configuration.ImportOptions.GWGAbgangsfiktion != ImportOptions.GWGAbgangsfiktionEnum.Abgangsfiktion )
            {
                // Projekt 22383 - Abgänge.
                // Ein GWG, das vor dem Wirtschaftsjahr abgegangen ist, soll überlesen werden
                // Bug 20211 - Filter in Validation nur für GWGs anwenden
                wjInfo.AnzahlWgFremdsystem -= 1;
                // The source count drops on every call, while the warning is added only the first
                // time for this UniqueID. It only lands when the year info already holds the
                // asset.
                if (!this._gwgGefiltert.ContainsKey(wgStamm.UniqueID))
                {
                    var line = new ValidationLineWarning(Properties.Resources.HINWEIS_WG_BEREITS_ABGEGANGEN_GWG, anlWj, wgStamm, fibuKonto);
                    ulong nummer = (ulong)(wgStamm.Nummer ?? 0);
                    ulong zusNummer = (ulong)(wgStamm.ZusatzNummer ?? 0);
                    ValidationWgInfo wgInfo = wjInfo.FindWgInfo(fibuKonto, nummer, zusNummer);
                    if (wgInfo != null)
                    {
                        wgInfo.Warnings.Add(line);
                    }
                    this._gwgGefiltert.Add(wgStamm.UniqueID, true);
                }
            }
            else
            {
                // All other assets become missing lines under the resolved account.
                wjInfo.AddWgMissingInSoftware(anlWj, wgStamm, fibuKonto);
            }
        }

        /// <summary>
        /// Compares one matched pair in a fixed order. Nothing is compared when the year info holds
        /// no entry for the target asset's account, number and additional number.
        /// </summary>
        private void CompareWirtschaftsgut(WirtschaftsgutStamm wgStamm, PeriodenDaten periodenDaten, VariantenDaten variantenDaten, IAnlWirtschaftsjahr anlWj, IWirtschaftsgut anlWg, ValidationWjInfo wjInfo, ulong fibuKonto, VariantenStamm afaVarStamm, List<Foerderung> foerderungen)
        {
            // find wg validation info in AfA variation
            ValidationWgInfo wgInfo = wjInfo.FindWgInfo(anlWg.FibuKonto, anlWg.Nummer, anlWg.ZusatzNummer);
            if (wgInfo != null)
            {
                // WgStamm vergleichen
                wgStamm.CompareToSoftware(anlWj, anlWg, this._converter.Configuration, wgInfo);

                // Bewegungen laden
                ulong? variantenDatenId = null;
                if (variantenDaten != null)
                {
                    variantenDatenId = variantenDaten.Id;
                }
                // Movements are selected by the variant data id, or by null when there are no
                // variant data.
                List<Bewegung> bewList = this._converter.WirtschaftsgutVerwaltung.GetBewegungenList(wgStamm.UniqueID, variantenDatenId);

                // Must run before the period comparison because it changes period amounts for
                // virtual transfers.
                this.HandleVirtuelleUmbuchungen(bewList, wgStamm, variantenDaten, periodenDaten, fibuKonto, wjInfo);

                if (variantenDaten != null)
                {
                    // Sets the display text that the variant comparison right after it uses.
                    this.FillTempSanierungsUmbuchungsWg(wgStamm, variantenDaten);
                    variantenDaten.CompareToSoftware(anlWj, anlWg, this._converter.Configuration, wgInfo);
                }


                if (periodenDaten != null)
                {
                    // Normalisation runs before CompareToSoftware, so the comparison sees the
                    // adjusted type, life and accrual.
                    this.PreComparePeriodendaten(wgStamm, periodenDaten, afaVarStamm, anlWj.Beginn, anlWj.Ende, bewList);
                    // Periodendaten Validierung
                    periodenDaten.CompareToSoftware(anlWj, anlWg, this._converter.Configuration, wgInfo);
                    // Der ValidierungFehler muss NACH den anderen Vergleichen stehen, denn wir wollen die
                    // Unterschiede draufpacken
                    if (!String.IsNullOrEmpty(periodenDaten.ValidationMessage))
                    {
                        // The '|' separators become line breaks in the warning text.
                        var warnLine = new ValidationLineWarning(periodenDaten.ValidationMessage.Replace("|", "\r\n"), anlWj, anlWg);
                        wgInfo.Warnings.Add(warnLine);
                    }
                }

                // Förderungen vergleichen
                this.AnalyzeFoerderungen(foerderungen, anlWj, anlWg, wgInfo);

                // Bewegungen
                if (this._converter.Configuration.ConfigFremdsystemTyp == ImportConfigurationBase.FremdsystemTyp.Custom)
                {
                    // For the custom system type, movements of the year are listed only when
                    // differences already exist.
                    if (wgInfo.DiffLines.Count > 0)
                    {
                        AnalyzeBewegungen(bewList, wgInfo, anlWj, anlWg);
                    }
                }

                // The asset's difference flag becomes true on any warning or difference. It is set
                // to false only while still null, so a true from another year or variant is not
                // reset here.
                if (wgInfo.Warnings.Count > 0 || wgInfo.DiffLines.Count > 0)
                {
                    wgStamm.HasDiffToDorrinex = true;
                }
                else if (wgStamm.HasDiffToDorrinex == null)
                {
                    wgStamm.HasDiffToDorrinex = false;
                }
            }
        }

        /// <summary>
        /// Builds the label 'account-number/additional' for the transfer asset that the variant
        /// data reference, for example '420-17/0' when the additional number is null. The label
        /// stays unchanged when that asset is not found.
        /// </summary>
        private void FillTempSanierungsUmbuchungsWg(WirtschaftsgutStamm wgStamm, VariantenDaten variantenDaten)
        {
            if (variantenDaten.SanierungsGebietUmbuchungWgId != null)
            {
                // suche sanierungsumbuchungs-WG um [fibuKonto]/[nummer]/[zusnummer] für die Validierung zu erstellen
                WirtschaftsgutStamm wgUmbuchung = this._converter.WirtschaftsgutVerwaltung.FindWirtschaftsgutStamm((ulong)variantenDaten.SanierungsGebietUmbuchungWgId);
                if (wgUmbuchung != null)
                {
                    variantenDaten.SanierungsGebietUmbuchungWgDisplayString =
                        String.Format(
                            "{0}-{1}/{2}",
                            wgUmbuchung.FibuKonto ?? 0,
                            wgUmbuchung.Nummer ?? 0,
                            wgUmbuchung.ZusatzNummer ?? 0);
                }
            }
        }

        /// <summary>
        /// When the hook reports virtual transfers, handles full transfers out to an account
        /// without a target asset number. It creates a counterpart and moves the amounts out of the
        /// period, and later movements in the list are then offset against the accruals.
        /// </summary>
        private void HandleVirtuelleUmbuchungen(List<Bewegung> bewegungen, WirtschaftsgutStamm wgStamm, VariantenDaten variantenDaten, PeriodenDaten periodenDaten, ulong fibuKonto, ValidationWjInfo wjInfo)
        {
            if (IndividualSoftwareHacksBase.Instance.HasVirtuelleUmbuchungen())
            {
                bool virtuellerUmbuchAbgangWegenBeschriftungEnthalten = false;
                foreach (Bewegung beweg in bewegungen)
                {
                    // Only movements dated within the year info's start and end, both inclusive,
                    // are considered. The order of the list decides which movements count as
                    // later.
                    if (beweg.Datum != null && beweg.Datum.Value >= wjInfo.WjBeginn && beweg.Datum.Value <= wjInfo.WjEnde)
                    {
                        if (beweg.UmbuchKonto != null && beweg.BuSchl.Equals("BUSCHL_VOLLUMBUCHAB") && beweg.UmbuchAnlagennummer == null)
                        {
                            // A transfer to the asset's own account is ignored.
                            if (beweg.UmbuchKonto == fibuKonto)
                            {
                                continue;
                            }

                            WirtschaftsgutStamm umbuchWg;
                            umbuchWg = this._converter.WirtschaftsgutVerwaltung.FindGegenWgStamm(wgStamm, beweg);
                            if (umbuchWg == null)
                            {
                                // With no counterpart found, an in-memory one with UniqueID 0
                                // copies number, additional number and names. It uses the transfer
                                // account, and the movement date as acquisition date.
                                umbuchWg = new WirtschaftsgutStamm(0) { Nummer = wgStamm.Nummer, ZusatzNummer = wgStamm.ZusatzNummer, AnschaffungsDatum = beweg.Datum.Value, FibuKonto = beweg.UmbuchKonto.Value, Bezeichnung = wgStamm.Bezeichnung, KurzBezeichnung = wgStamm.KurzBezeichnung };
                            }
                            // Registered under the transfer account, with the variant number as
                            // posting circle, or 0 without variant data.
                            wjInfo.AddVirtualWgStamm(umbuchWg, beweg.UmbuchKonto.Value, System.Convert.ToUInt32(variantenDaten?.Nummer ?? 0));

                            decimal akhkBetrag = 0;
                            decimal bwBetrag = 0;

                            // Book value defaults to the cost amount and is replaced by BWBetrag
                            // when present. For example, AKHK 1000 with no BW adds 1000 to both
                            // transfer-out sums.
                            if (beweg.AKHKBetrag != null)
                            {
                                akhkBetrag = beweg.AKHKBetrag.Value;
                                bwBetrag = akhkBetrag;
                            }
                            if (beweg.BWBetrag != null)
                            {
                                bwBetrag = (decimal)beweg.BWBetrag;
                            }

                            if (periodenDaten != null)
                            {
                                // The period ends empty: end depreciation, cost and book value are
                                // zeroed, while the amounts move into the transfer-out sums.
                                periodenDaten.AfAEnde = 0;
                                periodenDaten.AKHKUmbuchAb = periodenDaten.AKHKUmbuchAb + akhkBetrag;
                                periodenDaten.AKHKEnde = 0;
                                periodenDaten.BWUmbuchAb = periodenDaten.BWUmbuchAb + bwBetrag;
                                periodenDaten.BWEnde = 0;
                            }
                            wgStamm.IsVirtuellesUmbuchungsWgTemp = true;

                            
                            // From here on, later movements of this list go through the correction
                            // below.
                            virtuellerUmbuchAbgangWegenBeschriftungEnthalten = true;
                            continue;
                        }

                        // Hier gibt es in der VistaDB keinen Umbuchungs-Eintrag weil das Umbuchungs-WG gar nicht in der VistaDB vorhanden ist
                        // und die Beschriftung mit dem virtuellen WG "(Umbuchung)/1018-1-0" wird überschrieben
                        if (virtuellerUmbuchAbgangWegenBeschriftungEnthalten && periodenDaten != null && !IndividualSoftwareHacksBase.Instance.HasVirtuelleUmbuchungsPeriodenDaten())
                        {
                            // Applies only after a virtual transfer was seen in this list, with
                            // period data present, and when the hook has no virtual period data.
                            // Each later movement then corrects the period.
                            decimal virtualUmbuchAfaBetrag = 0;
                            decimal virtualUmbuchAkhkBetrag = 0;
                            switch (beweg.BuSchl)
                            {
                                case "BUSCHL_TEILUMBUCHAB":
                                case "BUSCHL_VOLLUMBUCHAB":
                                    // Transfers out reduce the transfer-out sums. Book value uses
                                    // the absolute BW or, without it, the absolute of AKHK minus
                                    // AfA, so AKHK 800 and AfA 300 subtract 500.
                                    periodenDaten.AKHKUmbuchAb = periodenDaten.AKHKUmbuchAb - (beweg.AKHKBetrag ?? 0);
                                    if (beweg.BWBetrag != null)
                                    {
                                        periodenDaten.BWUmbuchAb = periodenDaten.BWUmbuchAb - Math.Abs((decimal)beweg.BWBetrag);
                                    }
                                    else if (beweg.AfABetrag != null && beweg.AKHKBetrag != null)
                                    {
                                        periodenDaten.BWUmbuchAb = periodenDaten.BWUmbuchAb - Math.Abs((decimal)beweg.AKHKBetrag - (decimal)beweg.AfABetrag);
                                    }
                                    break;
                                case "BUSCHL_TEILABGANG":
                                case "BUSCHL_VOLLABGANG":
                                    // Disposals collect negative absolute amounts, which the
                                    // subtraction below turns into additions, so AfA 200 raises
                                    // AfAZugang by 200.
                                    if (beweg.AfABetrag != null)
                                        virtualUmbuchAfaBetrag = virtualUmbuchAfaBetrag - Math.Abs((decimal)beweg.AfABetrag);
                                    if (beweg.AKHKBetrag != null)
                                        virtualUmbuchAkhkBetrag = virtualUmbuchAkhkBetrag - Math.Abs((decimal)beweg.AKHKBetrag);
                                    break;
                                case "BUSCHL_KEIN":
                                    // Nicht BW-wirksame Buchung darf KEINEN Einfluss auf den Zugang haben!
                                    break;
                                default:
                                    // Any other key adds its signed amounts, which are then
                                    // subtracted from the accruals.
                                    if (beweg.AfABetrag != null)
                                        virtualUmbuchAfaBetrag = virtualUmbuchAfaBetrag + (decimal)beweg.AfABetrag;
                                    if (beweg.AKHKBetrag != null)
                                        virtualUmbuchAkhkBetrag = virtualUmbuchAkhkBetrag + (decimal)beweg.AKHKBetrag;
                                    break;
                            }
                            periodenDaten.AfAZugang = periodenDaten.AfAZugang - virtualUmbuchAfaBetrag;
                            periodenDaten.AKHKZugang = periodenDaten.AKHKZugang - virtualUmbuchAkhkBetrag;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Matches source funding to the target asset's special items of type funding, by funding
        /// body number. It runs only when the source has funding, so target-only items on an asset
        /// without source funding are not reported.
        /// </summary>
        private void AnalyzeFoerderungen(List<Foerderung> foerderungen, IAnlWirtschaftsjahr anlWj, IWirtschaftsgut anlWg, ValidationWgInfo wgInfo)
        {
            if (foerderungen != null && foerderungen.Count > 0)
            {
                List<ISonderPosten> dorrinexFoerderungList = new List<ISonderPosten>();
                foreach (ISonderPosten dorrinexFoerderung in anlWg.GetSonderpostenVerwaltung())
                {
                    if (dorrinexFoerderung.Art == SonderPostenArt.Foerderung)
                    {
                        dorrinexFoerderungList.Add(dorrinexFoerderung);
                    }
                }

                foreach (Foerderung foerderung in foerderungen)
                {
                    ISonderPosten dorrinexFoerderung = dorrinexFoerderungList.Find(
                        delegate (ISonderPosten foerderungIter)
                        {
                            return foerderungIter.Nummer == foerderung.FoerdergeberNummer;
                        }
                    );
                    if (dorrinexFoerderung != null)
                    {
                        foerderung.CompareToSoftware(anlWj, anlWg, this._converter.Configuration, wgInfo);
                        // Removing the match lets each target item pair with at most one source
                        // funding; whatever remains afterwards is target-only.
                        dorrinexFoerderungList.Remove(dorrinexFoerderung);
                    }
                    else
                    {
                        // Source-only funding: the source value names the funding body and the
                        // software value reads 'nicht vorhanden'.
                        wgInfo.DiffLines.Add(new ValidationLineValueDiff(anlWg, anlWj, "Förderung", String.Format("Fördergeber {0}", foerderung.FoerdergeberNummer), "nicht vorhanden"));
                    }
                }

                foreach (ISonderPosten remainingDorrinexFoerd in dorrinexFoerderungList)
                {
                    // Target-only funding: the two values are swapped compared with the line for
                    // source-only funding.
                    wgInfo.DiffLines.Add(new ValidationLineValueDiff(anlWg, anlWj, "Förderung", "nicht vorhanden", String.Format("Fördergeber {0}", remainingDorrinexFoerd.Nummer)));
                }
            }
        }

        /// <summary>
        /// Lists each movement of the year that has a caption as its own difference line, using the
        /// same text for caption, source value and software value.
        /// </summary>
        private void AnalyzeBewegungen(List<Bewegung> bewegungen, ValidationWgInfo wgInfo, IAnlWirtschaftsjahr wj, IWirtschaftsgut wg)
        {
            foreach (var bw in bewegungen)
            {
                if (bw.Datum != null && bw.Datum.Value >= wj.Beginn && bw.Datum.Value <= wj.Ende)
                {
                    String bwCaption = bw.GetCaption();
                    if (!String.IsNullOrEmpty(bwCaption))
                    {
                        decimal bwBetrag = 0.0M;
                        decimal bwBetragAk = 0.0M;
                        decimal bwBetragOhneAk = 0.0M;
                        // Only the first amount from CalcBetraege is shown, as an absolute value,
                        // and it is left out when zero.
                        bw.CalcBetraege(out bwBetrag, out bwBetragAk, out bwBetragOhneAk);
                        bwBetrag = Math.Abs(bwBetrag);
                        String diffCaption = String.Format("Bewegung {0} ({1})", bwCaption, bw.Datum.Value.ToString("dd.MM.yyyy"));
                        if (bwBetrag != 0.0M)
                        {
                            diffCaption += String.Format(", Betrag: {0}", bwBetrag.ToString("N"));
                        }
                        if (!String.IsNullOrEmpty(bw.BuchungsText))
                        {
                            diffCaption += String.Format(", Buchungstext: {0}", bw.BuchungsText);
                        }
                        ValidationLineValueDiff line = new ValidationLineValueDiff(wg, wj, diffCaption, diffCaption, diffCaption);
                        wgInfo.DiffLines.Add(line);
                    }
                }
            }
        }

        /// <summary>
        /// Einige AfA-Varianten kommen doppelt vor, aber die WG-Daten landen nur bei der ersten, bei einer anderen Variante dann gar nicht.
        /// 
        /// Also haut diese Funktion sie einmal zusammen (mappt die Kostenaufteilung und Frei-Felder aus den Duplikaten in das erste Vorkommen.
        /// </summary>
        public void MergeWgStammdatenAusAfAVariantenDuplikaten()
        {
            // Assets are keyed by number and additional number only, for example '17-2' or '17',
            // so the account does not separate them. The first asset in the dictionary's
            // enumeration order becomes the reference.
            Dictionary<string, WirtschaftsgutStamm> wgs = new Dictionary<string, WirtschaftsgutStamm>();
            foreach (WirtschaftsgutStamm wgStamm in this._converter.WirtschaftsgutVerwaltung.WgDictByUniqueID.Values)
            {
                // Assets without a number are logged and skipped.
                if (!wgStamm.Nummer.HasValue)
                {
                    SoftwareImportHelper.ANLINTERNALLOG("Unerwartetes Ereignis.");
                    continue;
                }
                string identifier = wgStamm.Nummer.Value.ToString();
                if (wgStamm.ZusatzNummer.HasValue)
                {
                    identifier += String.Format("-{0}", wgStamm.ZusatzNummer.Value);
                }
                if (!wgs.ContainsKey(identifier))
                {
                    wgs.Add(identifier, wgStamm);
                }
                else
                {
                    // Merge wgStamm into wgs[identifier]
                    if (wgStamm.KostAufteilungList != null && wgs[identifier].KostAufteilungList == null)
                    {
                        // When only the duplicate has a cost split, this is logged and the
                        // duplicate keeps its own. Otherwise the duplicate receives the
                        // reference's list, the same instance, even when that is null.
                        SoftwareImportHelper.ANLINTERNALLOG("Unerwartetes Ereignis.");
                    }
                    else
                    {
                        wgStamm.KostAufteilungList = wgs[identifier].KostAufteilungList;
                    }
                    // The same rule applies to the free-field values.
                    if (wgStamm.FreiesFeldValueList != null && wgs[identifier].FreiesFeldValueList == null)
                    {
                        SoftwareImportHelper.ANLINTERNALLOG("Unerwartetes Ereignis.");
                    }
                    else
                    {
                        wgStamm.FreiesFeldValueList = wgs[identifier].FreiesFeldValueList;
                    }
                }
            }
        }

    }
}
