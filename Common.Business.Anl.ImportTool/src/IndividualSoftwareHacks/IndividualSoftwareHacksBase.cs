using System.Collections.Generic;
using System.IO;
using System.Linq;

using WeldeVia.Definitions.Anl;
using Common.Business.Anl.ImportTool.Configuration;
using static Common.Business.Anl.ImportTool.Configuration.DataField;
using static Common.Business.Anl.ImportTool.Configuration.ImportOptions;
using Common.Business.Anl.ImportTool.Convert;

using Dorrinex.BusinessModel.Anl.AnlConnect;
using WeldeVia.Definitions.Fibu;
using IAnlWirtschaftsjahr = WeldeVia.Definitions.Anl.IAnlWirtschaftsjahr;
using AKHKAbzugDarstellung = Common.Business.Anl.ImportTool.Configuration.ImportOptions.AKHKAbzugDarstellung;


namespace Common.Business.Anl.ImportTool.IndividualSoftwareHacks
{
    public class IndividualSoftwareHacksBase
    {
        /// <summary>
        /// Shared across calls: CreateInstance overwrites it and Instance returns whatever was
        /// created last, or null before the first call.
        /// </summary>
        private static IndividualSoftwareHacksBase instance;

        /// <summary>
        /// Picks the source-system-specific subclass and stores it as the current instance.
        /// </summary>
        public static IndividualSoftwareHacksBase CreateInstance(ImportConfigurationBase.FremdsystemTyp fremdSystemTyp)
        {
            switch (fremdSystemTyp)
            {
                case ImportConfigurationBase.FremdsystemTyp.HmdReweHoch3:
                    instance = new IndividualHMDHoch3();
                    break;
                case ImportConfigurationBase.FremdsystemTyp.TorderelGDPdU:
                    instance = new IndividualTorderelGDPdU();
                    break;
                case ImportConfigurationBase.FremdsystemTyp.Custom:
                    instance = new IndividualCustom();
                    break;
                case ImportConfigurationBase.FremdsystemTyp.TorderelDB:
                    instance = new IndividualTorderelDB();
                    break;
                case ImportConfigurationBase.FremdsystemTyp.DorrinexCSV:
                    instance = new IndividualACF();
                    break;
                case ImportConfigurationBase.FremdsystemTyp.Agenda:
                    instance = new IndividualAgenda(); 
                    break;


                // For an unknown type an already existing instance of another system is kept and
                // returned; the base implementation is only created, with a warning, when none
                // exists yet.
                default:
                    if (instance == null)
                    {
                        TraceHelper.AddWarning(string.Format("unbekannter Fremdsystemtyp {0}", fremdSystemTyp));
                        instance = new IndividualSoftwareHacksBase();
                    }
                    break;
            }
            return instance;
        }

        public static IndividualSoftwareHacksBase Instance
        {
            get { return instance; }
        }

        public virtual void InitWjTransferSettings(ImportConfigurationBase configuration,
            ulong externeMandantenNr,
            ulong dorrinexMandantenNr)
        {
        }

        public delegate void DirectoryIterateDelegate(string directory, string vistaDBPath);

        /// <summary>
        /// Default layout: the VistaDB file lies directly in the given folder, so the delegate runs
        /// exactly once.
        /// </summary>
        public virtual void IterateAllDirectories(string externalDataPath, string vistaDBFileName, DirectoryIterateDelegate convertDelegate)
        {
            string vistaDBPath = Path.Combine(externalDataPath, vistaDBFileName);
            convertDelegate(externalDataPath, vistaDBPath);
        }

        public delegate List<T> DirectoryIterateDelegateWithResult<T>(string directory, string vistaDBPath);

        /// <summary>
        /// Single-folder variant returning the delegate's list as is.
        /// </summary>
        public virtual List<T> IterateAllDirectories<T>(string externalDataPath, string vistaDBFileName, DirectoryIterateDelegateWithResult<T> dirDelegate)
        {
            string vistaDBPath = Path.Combine(externalDataPath, vistaDBFileName);
            return dirDelegate(externalDataPath, vistaDBPath);
        }

        /// <summary>
        /// By default the given base path is used unchanged.
        /// </summary>
        public virtual string GetCorrectExternalDataPath(string externalDataPathBase, string vistaDBFileExtension)
        {
            return externalDataPathBase;
        }

        public virtual void OnBeforeAnalyzeRows(AnlType type, List<DataRow> rows)
        { }

        public virtual bool UseExternalWjData()
        {
            return true;
        }

        internal virtual void HandleBuchSchlImportWithoutMapping(string buchSchl, PeriodenDaten perDat)
        {
        }

        /// <summary>
        /// Prüft, ob IAB-Bezeichnungen auf passende Länge überprüft werden dürfen
        /// </summary>
        /// <param name="anlIAB"></param>
        /// <param name="dateInWj">Datum zur Bestimmung der WJ-Nummer, wird für Anlagen-Individuallayer benötigt</param>
        /// <returns></returns>
        public virtual bool CanValidateIABBezeichnung(IIab anlIAB,
            System.DateTime dateInWj)
        {
            return true;
        }

        /// <summary>
        /// Bei Forderungen mit Zuschüssen: Zuschuss-AfA von den AK/HK abziehen,
        /// oder als Zu- bzw. Abgang darstellen?
        /// (Hängt von AfA-Kennziffer ab; per Torderel-DB-Import ist Abzug von den AK/HK sinnvoll)
        /// </summary>
        /// <returns></returns>
        public virtual AKHKAbzugDarstellung GetDefaultDarstellungZuschuss()
        {
            return AKHKAbzugDarstellung.Abgang;
        }

        /// <summary>
        /// Wenn keine individuellen AKHK-Abzüge in den Options gesetzt sind, wird hier die Standardeinstellung hinterlegt, 
        /// ansonsten wird das dort hinterlegte Setting angewendet
        /// </summary>
        /// <returns></returns>
        public virtual AKHKAbzugDarstellung GetDefaultDarstellungIndivAKHKAbzug()
        {
            return AKHKAbzugDarstellung.Abschreibung;
        }

        /// <summary>
        /// Bei WG-AGn <= 150 € wird eine Orginalanlage importiert; bei Vollabschreibung können
        /// WG-AGn von 150,01 bis 1000 € als Sofortabgang statt GWG-Sammelposten behandelt werden. 
        /// Je nach Fremdsystem ist diese Fiktion anzuwenden oder nicht.
        /// </summary>
        public virtual GWGAbgangsfiktionEnum GetDefaultGWGAbgangsfiktion()
        {
            return GWGAbgangsfiktionEnum.NichtDefiniert;
        }

        public virtual bool CanImportIfNoPeriodenDaten()
        {
            return true;
        }

        public virtual bool IsSchichtZuschlagByBewegung()
        {
            return false;
        }

        public virtual bool HasVirtuelleUmbuchungen()
        {
            return false;
        }

        public virtual bool HasVirtuelleUmbuchungsPeriodenDaten()
        {
            return false;
        }

        internal virtual void PrepareImportData(ImportConfigurationBase configuration,
            WirtschaftsgutVerwaltung wgVerwaltung,
            WirtschaftsjahrVerwaltung wjVerwaltung)
        {
        }

        /// <summary>
        /// In Österreich ist der AfA-Satz bei Logistikimmos etc. vorgegeben. Werte wie 7,34% sind zugelässig.
        /// Kreuzchen wäre eigentlich nicht nötig; gibt es aber eine schlechte Fibu-Implementierung und es sind
        /// krumme Sätze trotzdem notwendig, dann ist das Flag zu aktivieren.
        /// </summary>
        /// <returns></returns>
        public virtual bool IsAfASatzGerundet()
        {
            return false;
        }

        /// <summary>
        /// Wenn es im Import-Batch doppelte Wirtschaftsgüter mit gleichen Buchungen
        /// oder ohne Buchungen gibt, wird standard-mäßig der Import unterdrückt, also
        /// die Bestandsdaten aus der Fibu übernommen.
        /// Sollen hingegen die fehlenden Buchungen aus der Fibu nachgetragen werden
        /// und die existierenden unverändert bleiben, muss OverwriteDataIfImportDataIsEmpty false sein.
        /// </summary>
        /// <returns></returns>
        public virtual bool OverwriteDataIfImportDataIsEmpty()
        {
            return true;
        }

        public virtual bool ErlaubeGetrenntenImportJeAfAVariante()
        {
            return false;
        }

        public virtual bool HasBeraternummer()
        {
            return false;
        }

        /// <summary>
        /// Es gibt auch Mandanten, die keine numerische Mandantennummer haben, die mit numerischen Nummern der DFS konkurrieren.
        /// Darum ist es hier möglich, die Mandantenzuordnung nicht über die Nummer abzuwickeln, sondern über den internen Schlüssel.
        /// </summary>
        /// <returns></returns>
        public virtual bool CanMixWgIdAndNummer()
        {
            return false;
        }

        public virtual bool HatWechselndeWgNummern()
        {
            return false;
        }

        
        /// <summary>
        /// Sind in den importierten Bewegungen mehr als 0,00 EUR vorhanden, so wird eine Abgangsbewegung in WJ x+1 eingefügt,
        /// andernfalls wird eine neue Zugangsbewegung in WJ x+1 angelegt.
        /// => Der WG-Bestand aus der Fibu wird übernommen; die Bewegungen dazu von VistaDB.
        /// </summary>
        /// <param name="bewegungen"></param>
        /// <param name="wjBeginn"></param>
        public virtual void HandleFehlendeVortragsbewegung(List<Bewegung> bewegungen, System.DateTime wjBeginn)
        {
        }

        public virtual int? GetDefaultLaengeSachkonten()
        {
            return null;
        }

        public virtual bool SindDoppelteWgNummernMoeglich()
        {
            return false;
        }

        /// <summary>
        /// Händisch angelegte Sonder-AfA-Arten sind einmal in DVO übernommen worden; aber in VDB gab es denen gar nicht, also fehlten die
        /// Global. Diese fehlende Definition ist in den VariantenDaten anzulegen.
        /// </summary>
        /// <param name="variantenDaten"></param>
        internal virtual void HandleMissingSonderAfAArt(VariantenDaten variantenDaten)
        {
        }

        public virtual bool VerwendeWirtschaftsjahreAusFibu()
        {
            return false;
        }

        /// <summary>
        /// GWGAbgangsfiktion.Physischer_Abgang entspricht der Standardregel des Dorrinex-Imports.
        /// Wenn die Afa im ZugangsWJ beim Import 0,00 war, dann wird keine Zugangsbewegung erzeugt, und ein Datensatz ist im WG nicht vorhanden.
        /// Wird nun in Dorrinex AnlConnect aber die Zugangsbewegung nachträglich angelegt, dann wird der WG-Datensatz auch komplettiert/neu angelegt.
        /// Allerdings sind nach dem Import die G&V-Werte und die AfA im ZugangsWJ bereits im WJ_Daten-Datensatz im Backoffice vorhanden.
        /// Bei synchronen G&V zeigt sich dadurch ein VerwendungsNetto > Verwendungsbrutto.
        /// Dieser Aufschlag wird mit diesem Durchgriff behoben.
        /// </summary>
        /// <param name="periodenDaten"></param>
        /// <param name="bewegungen"></param>
        /// <param name="wjVon"></param>
        /// <param name="wjBis"></param>
        /// <returns></returns>
        internal virtual decimal? CalcNormalAfAZugang(PeriodenDaten periodenDaten, List<Bewegung> bewegungen, System.DateTime wjVon, System.DateTime wjBis)
        {
            // Default returns the stored acquisition-year depreciation unchanged; the posting list
            // and fiscal-year bounds are ignored here.
            return periodenDaten.AfAZugang;
        }

        /// <summary>
        /// Builds the list of fiscal years to import and replaces the configured fiscal years with
        /// it in standalone mode; in connected mode the list comes from the configuration.
        /// </summary>
        public virtual List<ConfigWirtschaftsjahr> InitAvailableWirtschaftsjahre(ImportConfigurationBase configuration,
            ulong externeMandantNr,
            bool useExternalData,
            ulong zielMandantenNr,
            bool statusVorbelegen,
            string vistaDbFile
            )
        {
            List<ConfigWirtschaftsjahr> result = null;
            // In connected mode the years are read through the configuration; the standalone
            // branch reads them from the VistaDB file and matches them against the target client's
            // ledger.
            if (!configuration.IsStandalone)
            {
                var sourceMandantId = configuration.GetSourceMandantIdByNumber(externeMandantNr);
                // A client with no known source id is passed on with id 0.
                var mandItem = new MandantenFilterItem(externeMandantNr, sourceMandantId ?? 0, null);
                // Evaluated before GetWirtschaftsjahre so it reflects the options as they were on
                // entry.
                bool imporOptionsWjsEmpty = configuration.ImportOptions.Wirtschaftsjahre == null ||
                                      configuration.ImportOptions.Wirtschaftsjahre.Count == 0;
                result = configuration.GetWirtschaftsjahre(true, useExternalData && !configuration.IsStandalone, mandItem, zielMandantenNr, null);
                // Workaround für R20RZ-282: Sollten keine Wirtschaftsjahre gelesen werden können (weil
                // der Zielmandant evtl. no2008-verwaltet ist) dann setze hier trotzdem die Status-Defaults
                //   (Wirtschaftsjahre liegen nicht im gateway, d. h. darauf ist kein Zugriff möglich.)
                if (imporOptionsWjsEmpty && statusVorbelegen)
                    configuration.WirtschaftsjahreStatusVorbelegungAnwenden();
            }
            else
            {
                result = new List<ConfigWirtschaftsjahr>();
                // Standalone mode takes the fiscal years from the VistaDB file and keeps only
                // those that also exist in the ledger.
                VistaDBConverter vistaDBConverter = new VistaDBConverter(vistaDbFile);
                vistaDBConverter.ConnectToVistaDb();
                vistaDBConverter.ReadWirtschaftsjahrVerwaltungFromVistaDB(configuration);
                // wjsChanged is only acted on after the options have been replaced with the
                // matched list.
                configuration.PrepareWirtschaftsjahre(out bool wjsChanged);

                WeldeViaHelper weldeViaHelper = new WeldeViaHelper(System.Convert.ToUInt32(zielMandantenNr));
                using (weldeViaHelper)
                {
                    // The ledger's latest prior year is requested only when status defaults come
                    // from the ledger.
                    bool includeMaxVorjahr = configuration.ImportOptions.StatusVorbelegungsoption ==
                                             WjStatusVorbelegenEnum.AusFibu;
                    var wjAusFibu = weldeViaHelper.GetSoftwareFibuWjDict(includeMaxVorjahr);
                    List<Wirtschaftsjahr> fehlendeWirtschaftsjahre = new List<Wirtschaftsjahr>();
                    var wjDflt = vistaDBConverter.WirtschaftsjahrVerwaltung.GetWirtschaftsjahreCurrentMandant();
                    if (wjDflt != null)
                    {
                        foreach (var vistaDbJahr in wjDflt)
                        {
                            // Years are matched by start date only; a ledger year with the same
                            // start but a different end still counts as a match.
                            if (wjAusFibu.TryGetValue(vistaDbJahr.Von, out var fibuJahr))
                            {
                                // in GetWirtschaftsjahre wird die Verwendung von Wirtschaftsjahren aus Fibu nicht berücksichtigt, wenn die Konfiguration aus VistaDB gelesen wurde
                                // in diesem Fall werden die in der Fibu nicht vorhandenen WJ einfach nicht berücksichtigt
                                var wjOpt = configuration.ImportOptions.Wirtschaftsjahre.Where(jahrIter => jahrIter.Von == vistaDbJahr.Von).FirstOrDefault();
                                // An existing option entry is preferred only when its transfer
                                // flag has been set explicitly; otherwise the ledger year is used.
                                if (wjOpt != null && wjOpt.TransferWj != null)
                                    result.Add(wjOpt);
                                else
                                {
                                    // kein WJ-Settings vorhanden oder Transfer default trotzdem anwenden, wenn dieses von der Definition in UebernahmeAbWj betroffen ist
                                    if (configuration.ImportOptions.UebernahmeAbWj != null && fibuJahr.Von.Year < configuration.ImportOptions.UebernahmeAbWj)
                                        fibuJahr.TransferWj = false;
                                    result.Add(fibuJahr);
                                }
                            }
                            else
                                fehlendeWirtschaftsjahre.Insert(0, vistaDbJahr);
                        }
                    }
                    foreach (var fehlJahr in fehlendeWirtschaftsjahre)
                        TraceHelper.AddWarning(
                            string.Format(
                                "Das WJ {0} - {1} ist nicht in der Fibu vorhanden.\r\n",
                                fehlJahr.Von.ToString("dd.MM.yyyy"),
                                fehlJahr.Bis.ToString("dd.MM.yyyy")));

                    // Checked before the options are replaced below, so it sees the option list as
                    // it was before this run.
                    if (configuration.ImportOptions.Wirtschaftsjahre.Count == 0 && statusVorbelegen)
                        configuration.WirtschaftsjahreStatusVorbelegungAnwenden();
                }
                // The options now hold only years present in both VistaDB and the ledger; all
                // other entries are dropped.
                configuration.ImportOptions.Wirtschaftsjahre.Clear();
                configuration.ImportOptions.Wirtschaftsjahre.AddRange(result);
                // Status defaults are applied again when PrepareWirtschaftsjahre reported a
                // change, so the newly set years receive them.
                if (wjsChanged && statusVorbelegen)
                {
                    configuration.WirtschaftsjahreStatusVorbelegungAnwenden();
                }
                // Only reached without an exception; a failure above leaves the VistaDB connection
                // open.
                vistaDBConverter.DisconnectFromVistaDb();
            }

            return result;
        }

        public virtual bool AlwaysDeleteExistingBewegungen()
        {
            return false;
        }

        public virtual ConfigAfAVariante NichtkonfigurierteAfAVarianteAnlegen(ulong externeNummer)
        {
            // An unconfigured depreciation variant gets only its external id; every other setting
            // keeps its default.
            return new ConfigAfAVariante()
            {
                ExternalID = externeNummer
            };
        }

        public virtual bool IsImportiereSonderAfAVonVortraegenAusVorjahren()
        {
            return true;
        }

        /// <summary>
        /// Einige Fremdsysteme unterstützen das Umnummerieren von WGs; andere massive Fremdsysteme verwenden zwar nach wie vor intern
        /// die alte WG-Nr, nutzen aber für die Reports und damit letztendlich für Synergies die neue WG-Nr.
        /// R20RZ:0329394: Massive übergibt die letzte Nummer wo ein WG aufgetaucht ist. Darum wird hier die jüngste WG-Nr der WG verwendet,
        ///   bzw. für das WJ von Interesse.
        /// </summary>
        /// <param name="wirtschaftsjahr">Selektiertes WJ</param>
        /// <param name="wirtschaftsgutVerwaltung">Wirtschaftsgutverwaltung, mit wgStammUniqueId das WG finden, das er überschreibt.</param>
        /// <param name="wgStammUniqueId">Die neue (ursprüngliche) WG-Stamm-ID des ersten WGs, das umnummeriert worden ist, wo wir den letzten Eintrag verwenden wollen.</param>
        /// <param name="configVarianteExternalId">Der Start-Varianten-ID</param>
        /// <param name="wgStamm">Wird ersetzt mit dem WG-Stamm, das den letzten PerDat-Eintrag enthält</param>
        /// <returns>Die WG-Nr-Gap-Kopfzeile, die in der WGNR-GAP-Datei um eins inkrementiert werden soll.</returns>
        internal virtual int WirtschaftsgutKontonummerMitKontonummerDerJuengstenPeriodeUeberschreiben(IAnlWirtschaftsjahr wirtschaftsjahr,
            WirtschaftsgutVerwaltung wirtschaftsgutVerwaltung,
            ulong wgStammUniqueId,
            ulong configVarianteExternalId,
            ref WirtschaftsgutStamm wgStamm
            )
        {
            // The base implementation leaves wgStamm unchanged and always returns 1.
            return 1;
        }
    }
}
