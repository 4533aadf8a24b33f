/*
 * Holds the settings for one asset import and moves them to and from an XML configuration element.
 * A new instance takes its GWG and subsidy defaults from the
 * `IndividualSoftwareHacksBase.Instance` hooks. LoadFromXml overwrites only the settings whose
 * element is present and parses, except for the final block of helper-read settings, which it
 * assigns every time. SaveToXml writes different subsets depending on the configuration type, so a
 * full set of settings is spread over several saved configurations. CopyFrom transfers the scalar
 * settings but not the two lists. RemoveAllWjExceptCurrentFibuWj needs ZielMandant to be set
 * before it is called.
 */
using Ionic.Zip;
using WeldeVia.Definitions.Fibu;
using System;
using System.Globalization;
using System.Xml;

namespace Common.Business.Anl.ImportTool.Configuration {
	public class ImportOptions {
		/// <summary>
		/// Element names shared by LoadFromXml and SaveToXml; renaming one stops existing
		/// configuration files from being read back for that setting.
		/// </summary>
		private const string XML_NODE_WJ_LIST = "Wirtschaftsjahre";
		private const string XML_NODE_WJ = "Wirtschaftsjahr";
		private const string XML_NODE_WJ_AUS_DORRINEX_FIBU = "WirtschaftsjahreAusDorrinexFibu";
		private const string XML_NODE_AFA_VAR_MAPPINGS = "AfAVarMappings";
		private const string XML_NODE_AFA_VAR = "AfAVar";
		private const string XML_NODE_AFA_BELEGUEBERGABE = "AfABelegUebergabe";
		private const string XML_NODE_UEBERNAHME_AB_WJ = "UebernahmeAbWj";
		private const string XML_NODE_STATUS_VORBELEGUNGSOPTION = "StatusVorbelegungsoption";
		private const string XML_NODE_ANZAHL_OFFENE_WIRTSCHAFTSJAHRE = "AnzahlOffeneWirtschaftsjahre";
		private const string XML_NODE_GWG_ABGANGSFIKTION = "GWGAbgangsfiktion";
		private const string XML_NODE_DARSTELLUNG_ZUSCHUSS = "DarstellungZuschuss";
		private const string XML_NODE_AFA_AUSWEIS = "AfAAusweis";
		private const string XML_NODE_ERINNERUNGSWERT = "Erinnerungswert";
		private const string XML_NODE_ERINNERUNGSWERT_GWG = "ErinnerungswertGWG";
		private const string XML_NODE_BUCHUNGSSTATUS = "UebernahmeBuchungsstatus";
		private const string XML_NODE_KONTO_MAPPING_FILE = "KontoMapping";
		private const string XML_NODE_WG_NUMMER_VERGABE = "WgNummerVergabe";
		private const string XML_NODE_ENABLE_KONTO_MAPPING = "EnableKontoMapping";
		private const string XML_NODE_ENABLE_WG_ZUSATZNUMMER_VERGABE = "EnableZusatznummerVergabe";
		private const string XML_NODE_WG_ZUSATZNUMMER_VERGABE = "ZusatznummerVergabe";
		private const string XML_NODE_HAS_MANUAL_SETTINGS = "ManualSettings";

		/// <summary>
		/// Starts as an empty list, while _variations starts as null; LoadFromXml creates either
		/// list on demand before filling it.
		/// </summary>
		private ConfigWirtschaftsjahrList _wirtschaftsjahre = new ConfigWirtschaftsjahrList();
		private ConfigAfAVariantenList _variations;

		private bool _wirtschaftsjahreAusDorrinexFibu;

		public ulong? ZielMandant { get; set; }
		public bool AfABelegUebergabe { get; set; }
		public int? UebernahmeAbWj { get; set; }
		public enum WjStatusVorbelegenEnum {Undefiniert = 0, AnzahlVorbelegen = 1, AusFibu = 2, LetztesBilanzJahrOffen = 3 };
		public WjStatusVorbelegenEnum StatusVorbelegungsoption { get; set; }
		public int AnzahlOffeneWirtschaftsjahre { get; set; }
		/// <summary>
		/// Several names share one value (NICHT_GESETZT and AlsAbgangBuchen are both -1). Values
		/// are stored as numbers, so any alias read back from XML becomes the same number.
		/// </summary>
		public enum GWGAbgangsfiktionEnum {NichtDefiniert = -1, Keine = 0, Abgangsfiktion = 1, NICHT_GESETZT = NichtDefiniert, Ignorieren = Keine, AlsAbgangBuchen = NichtDefiniert, AusbuchenOA = Abgangsfiktion} // Namen der Oberfläche (Common.App.Anl.ImportTool) für dieselben Werte
		public ImportOptions.GWGAbgangsfiktionEnum GWGAbgangsfiktion { get; set; }
		public enum AKHKAbzugDarstellung { NichtDefiniert = -1, Abschreibung = 0, Zugang = 1, Abgang = 2, NNICHT_GESETZT = NichtDefiniert, NichtDargestellt = NichtDefiniert, Aktiviert = Abschreibung, Passiviert = Zugang} // Namen der Oberfläche (Common.App.Anl.ImportTool) für dieselben Werte
		public AKHKAbzugDarstellung DarstellungZuschuss { get; set; }
		public ConfigAfAVariante.AfAAusweisMethode AfAAusweis { get; set; }
		public enum AfAAusweisEnum {NichtDefiniert = -1, Direkt = 1, Indirekt = 2}
		public decimal Erinnerungswert { get; set; }
		public decimal ErinnerungswertGWG { get; set; }

		public bool EnableKontoMapping { get; set; }
		public string KontoMappingCsvFile { get; set; }

		public enum WgNummerVergabeEnum {Undefiniert = 0, ChangeKontoPart = 1, Renumber = 2, Keep = 3,
			KontoTeil = ChangeKontoPart, ANLAGEN_NUMMER = ChangeKontoPart, HochzaehlendeNummer = Renumber, ANLAGEN_NUMMER_NEU = Renumber, DateiNummer = Keep, BUCH_NR = Keep,
			NummernumsetzungWennMoeglichSonstNeuNummern = 4 }; // Namen der Oberfläche (Common.App.Anl.ImportTool) für dieselben Werte
		public WgNummerVergabeEnum WgNummerVergabe { get; set; }

		public bool EnableZusatzNummerVergabe { get; set; }
		public uint ZusatzNummerVergabe { get; set; }

		public bool? WjAbhDatenVortragen { get; set; }

		public ConfigAfAVariantenList Variations {
			get => _variations;
			set => _variations = value;
		}

		public ConfigWirtschaftsjahrList Wirtschaftsjahre {
			get => _wirtschaftsjahre;
			set => _wirtschaftsjahre = value;
		}

		public bool WirtschaftsjahreAusDorrinexFibu {
			get => _wirtschaftsjahreAusDorrinexFibu;
			set => _wirtschaftsjahreAusDorrinexFibu = value;
		}

		public bool BuchungsStatusUebernehmen { get; set; }
		public enum WirtschaftsgutImportModus {NeueWg = 0, NeueWgUndDifferenzen = 1, AlleWg = 2, Individuell = 3,
			OVERRIDE_NEW_OBJECTS = NeueWg, OVERRIDE_NEW_AND_CHANGED_OBJECTS = NeueWgUndDifferenzen, OVERRIDE_ALL_OBJECTS = AlleWg, USER_DEFINED = Individuell,
			New = NeueWg, NewAndUpdate = NeueWgUndDifferenzen, BestehendeWirtschaftsgueterBeibehalten = NeueWg, BestehendeWirtschaftsgueterAktualisieren = NeueWgUndDifferenzen,
			// Auswahlen der Prüfprotokoll-Listen, die die Oberfläche nennt, dieser Stand aber nicht vergibt
			Update = 100, None = 101, AlleNeuenWgsImportieren = 102, AlleNeuenWgsNichtImportieren = 103, AlleGeaendertenWgsImportieren = 104, AlleGeaendertenWgsNichtImportieren = 105}; // Namen der Oberfläche (Common.App.Anl.ImportTool) für dieselben Werte
		public bool HasManualSettings { get; set; }

		public ImportOptions() {
			// Defaults come from a singleton hook, so they can differ per installation;
			// LoadFromXml replaces them only when its element is present and parses as an integer.
			GWGAbgangsfiktion = IndividualSoftwareHacks.IndividualSoftwareHacksBase.Instance.GetDefaultGWGAbgangsfiktion();
			DarstellungZuschuss = IndividualSoftwareHacks.IndividualSoftwareHacksBase.Instance.GetDefaultDarstellungZuschuss();
			// Default used when the XML carries no parsable StatusVorbelegungsoption element.
			StatusVorbelegungsoption = WjStatusVorbelegenEnum.LetztesBilanzJahrOffen;
		}

		/// <summary>
		/// Copies scalar settings only. Variations and Wirtschaftsjahre are not touched, so the
		/// target keeps its own lists.
		/// </summary>
		public void CopyFrom(ImportOptions copyFrom) {
			AfAAusweis = copyFrom.AfAAusweis;
			AfABelegUebergabe = copyFrom.AfABelegUebergabe;
			AnzahlOffeneWirtschaftsjahre = copyFrom.AnzahlOffeneWirtschaftsjahre;
			DarstellungZuschuss = copyFrom.DarstellungZuschuss;
			Erinnerungswert = copyFrom.Erinnerungswert;
			ErinnerungswertGWG = copyFrom.ErinnerungswertGWG;
			GWGAbgangsfiktion = copyFrom.GWGAbgangsfiktion;
			StatusVorbelegungsoption = copyFrom.StatusVorbelegungsoption;
			UebernahmeAbWj = copyFrom.UebernahmeAbWj;
			WirtschaftsjahreAusDorrinexFibu = copyFrom.WirtschaftsjahreAusDorrinexFibu;
			WjAbhDatenVortragen = copyFrom.WjAbhDatenVortragen;
			ZielMandant = copyFrom.ZielMandant;

			// individual
			BuchungsStatusUebernehmen = copyFrom.BuchungsStatusUebernehmen;
			EnableKontoMapping = copyFrom.EnableKontoMapping;
			KontoMappingCsvFile = copyFrom.KontoMappingCsvFile;
			WgNummerVergabe = copyFrom.WgNummerVergabe;
			EnableZusatzNummerVergabe = copyFrom.EnableZusatzNummerVergabe;
			ZusatzNummerVergabe = copyFrom.ZusatzNummerVergabe;
			HasManualSettings = copyFrom.HasManualSettings;
		}

		public void LoadFromXml(XmlNode element) {
			// The indexer returns the first child element with that name, or null, so a missing
			// element leaves the current values unchanged.
			var variationsNode = element[XML_NODE_AFA_VAR_MAPPINGS];
			if (variationsNode != null) {
				if (Variations == null) {
					Variations = new ConfigAfAVariantenList();
				}
				// Clears the list before refilling it, so the loaded variants replace earlier ones
				// rather than adding to them; AddMerged decides how variants within the same file
				// combine.
				Variations.Clear();
				foreach (XmlNode node in variationsNode.ChildNodes) {
					ConfigAfAVariante variant = new ConfigAfAVariante();
					variant.LoadFromXml(node);
					Variations.AddMerged(variant);
				}
			}

			// A present list node resets the flag before parsing, so it ends up true only if the
			// node carries a child that says so; a missing node keeps it.
			var wjNode = element[XML_NODE_WJ_LIST];
			if (wjNode != null) {
				_wirtschaftsjahreAusDorrinexFibu = false;
				// Unlike Variations, this list is not cleared, so years loaded here are merged
				// into those already held, for example from a previous LoadFromXml call.
				if (_wirtschaftsjahre == null) {
					_wirtschaftsjahre = new ConfigWirtschaftsjahrList();
				}
				foreach (XmlNode node in wjNode.ChildNodes) {
					if (node.Name == XML_NODE_WJ) {
						// Uses the widest possible date range as a placeholder until
						// wj.LoadFromXml fills in the stored values.
						ConfigWirtschaftsjahr wj = new ConfigWirtschaftsjahr(DateTime.MinValue, DateTime.MaxValue, 0);
						wj.LoadFromXml(node);
						_wirtschaftsjahre.AddMerged(wj);
					} else if (node.Name == XML_NODE_WJ_AUS_DORRINEX_FIBU) {
						// Any text other than "false" or "0" counts as true, so "1", "true" and
						// even an empty element set the flag.
						if (node.InnerText != "false" && node.InnerText != "0") {
							_wirtschaftsjahreAusDorrinexFibu = true;
						}
					}
				}
			}

			var afaBelegUebergabeNode = element[XML_NODE_AFA_BELEGUEBERGABE];
			if (afaBelegUebergabeNode != null) {
				// Only the exact text "1" means true; "true" or " 1" read as false. SaveToXml
				// writes "1" or "0".
				if (afaBelegUebergabeNode.InnerText.Equals("1")) {
					AfABelegUebergabe = true;
				} else {
					AfABelegUebergabe = false;
				}
			}

			var uebernahmeAbWj = element[XML_NODE_UEBERNAHME_AB_WJ];
			if (uebernahmeAbWj != null) {
				int abWj;
				if (Int32.TryParse(uebernahmeAbWj.InnerText, out abWj)) {
					UebernahmeAbWj = abWj;
					// Zero or negative means "no start year". SaveToXml writes null as "0", so a
					// null value survives a save and load. Example: "0" parses to 0 and becomes
					// null. Text that does not parse leaves the previous value as it was.
					if (UebernahmeAbWj <= 0) {
						UebernahmeAbWj = null;
					}
				}
			}

			var statusVorbelegung = element[XML_NODE_STATUS_VORBELEGUNGSOPTION];
			if (statusVorbelegung != null) {
				Int32 statusVorbelegungOption;
				if (Int32.TryParse(statusVorbelegung.InnerText, out statusVorbelegungOption)) {
					// The cast does not check the range, so a number such as 7 is kept as an
					// undefined enum value.
					StatusVorbelegungsoption = (WjStatusVorbelegenEnum)statusVorbelegungOption;
				}
			}

			var anzahlOffeneWj = element[XML_NODE_ANZAHL_OFFENE_WIRTSCHAFTSJAHRE];
			if (anzahlOffeneWj != null) {
				int anzOffeneWj;
				if (Int32.TryParse(anzahlOffeneWj.InnerText, out anzOffeneWj)) {
					AnzahlOffeneWirtschaftsjahre = anzOffeneWj;
				}
			}

			var gwgAbgangsfiktion = element[XML_NODE_GWG_ABGANGSFIKTION];
			if (gwgAbgangsfiktion != null) {
				Int32 gwgAbgang;
				if (Int32.TryParse(gwgAbgangsfiktion.InnerText, out gwgAbgang)) {
					// Unchecked cast as well; -1, 0 and 1 are the named values.
					GWGAbgangsfiktion = (ImportOptions.GWGAbgangsfiktionEnum)gwgAbgang;
				}
			}

			var darstellungZuschuss = element[XML_NODE_DARSTELLUNG_ZUSCHUSS];
			if (darstellungZuschuss != null) {
				Int32 zuschuss;
				if (Int32.TryParse(darstellungZuschuss.InnerText, out zuschuss)) {
					DarstellungZuschuss = (AKHKAbzugDarstellung)zuschuss;
				}
			}

			var afaAusweis = element[XML_NODE_AFA_AUSWEIS];
			if (afaAusweis != null) {
				Int32 afa;
				if (Int32.TryParse(afaAusweis.InnerText, out afa)) {
					// Reads into ConfigAfAVariante.AfAAusweisMethode, not the local
					// AfAAusweisEnum.
					AfAAusweis = (ConfigAfAVariante.AfAAusweisMethode)afa;
				}
			}

			var erinnerungswert = element[XML_NODE_ERINNERUNGSWERT];
			if (erinnerungswert != null) {
				decimal erinnerung;
				// Uses the current culture, as does the ToString in SaveToXml. A file written as
				// "1,5" under a German culture reads back as 15 under a culture where the comma is
				// a group separator.
				if (Decimal.TryParse(erinnerungswert.InnerText, out erinnerung)) {
					Erinnerungswert = erinnerung;
				}
			}

			var erinnerungswertGwg = element[XML_NODE_ERINNERUNGSWERT_GWG];
			if (erinnerungswertGwg != null) {
				decimal erinnerungGwg;
				if (Decimal.TryParse(erinnerungswertGwg.InnerText, out erinnerungGwg)) {
					ErinnerungswertGWG = erinnerungGwg;
				}
			}

			// From here on, every setting is assigned whatever the helper returns, so these do not
			// keep their earlier values the way the TryParse blocks above do.
			BuchungsStatusUebernehmen = XmlHelper.GetBoolSettingFromNode(element, XML_NODE_BUCHUNGSSTATUS);
			EnableKontoMapping = XmlHelper.GetBoolSettingFromNode(element, XML_NODE_ENABLE_KONTO_MAPPING);
			KontoMappingCsvFile = XmlHelper.GetStringSettingFromNode(element, XML_NODE_KONTO_MAPPING_FILE);
			// A missing value becomes 0, which is WgNummerVergabeEnum.Undefiniert.
			WgNummerVergabe = (WgNummerVergabeEnum)(XmlHelper.GetIntSettingFromNode(element, XML_NODE_WG_NUMMER_VERGABE) ?? 0);
			EnableZusatzNummerVergabe = XmlHelper.GetBoolSettingFromNode(element, XML_NODE_ENABLE_WG_ZUSATZNUMMER_VERGABE);
			ZusatzNummerVergabe = XmlHelper.GetUIntSettingFromNode(element, XML_NODE_WG_ZUSATZNUMMER_VERGABE) ?? 0;
			HasManualSettings = XmlHelper.GetBoolSettingFromNode(element, XML_NODE_HAS_MANUAL_SETTINGS);
		}

		public void SaveToXml(XmlDocument document, XmlElement rootElement, ImportConfigurationBase.ConfigurationType configType) {
			// Individuell configurations never store variants; every other type stores them only
			// when at least one exists.
			if (configType != ImportConfigurationBase.ConfigurationType.Individuell && _variations != null && _variations.Count > 0) {
				// GMT-35850 Konfiguration einheitlich schreiben, unabhängig davon ob verzeichnisüberwacht
				_variations.Sort((left, right) => left.ExternalID < right.ExternalID ? -1 : left.ExternalID > right.ExternalID ? 1 : 0);
				var variationsNode = document.CreateElement(XML_NODE_AFA_VAR_MAPPINGS);
				foreach (ConfigAfAVariante variant in _variations) {
					var variantNode = document.CreateElement(XML_NODE_AFA_VAR);
					variant.SaveToXml(variantNode);
					variationsNode.AppendChild(variantNode);
				}
				rootElement.AppendChild(variationsNode);
			}

			// Konto mapping and numbering settings go into both Individuell and Mandant
			// configurations.
			if (configType == ImportConfigurationBase.ConfigurationType.Individuell || configType == ImportConfigurationBase.ConfigurationType.Mandant) {
				XmlHelper.AddSetting(document, rootElement, XML_NODE_ENABLE_KONTO_MAPPING, EnableKontoMapping);
				XmlHelper.AddSetting(document, rootElement, XML_NODE_KONTO_MAPPING_FILE, KontoMappingCsvFile);
				XmlHelper.AddSetting(document, rootElement, XML_NODE_WG_NUMMER_VERGABE, (int)WgNummerVergabe);
				XmlHelper.AddSetting(document, rootElement, XML_NODE_ENABLE_WG_ZUSATZNUMMER_VERGABE, EnableZusatzNummerVergabe);
				XmlHelper.AddSetting(document, rootElement, XML_NODE_WG_ZUSATZNUMMER_VERGABE, ZusatzNummerVergabe);
				XmlHelper.AddSetting(document, rootElement, XML_NODE_HAS_MANUAL_SETTINGS, HasManualSettings);
			}

			if (configType == ImportConfigurationBase.ConfigurationType.Mandant) {
				// The list element is always written for Mandant, even with no years, because it
				// also carries the Fibu flag; LoadFromXml resets that flag whenever this element
				// is present.
				var wjListNode = document.CreateElement(XML_NODE_WJ_LIST);
				if (_wirtschaftsjahre != null && _wirtschaftsjahre.Count > 0) {
					foreach (ConfigWirtschaftsjahr wj in _wirtschaftsjahre) {
						var wjNode = document.CreateElement(XML_NODE_WJ);
						wj.SaveToXml(wjNode);
						wjListNode.AppendChild(wjNode);
					}
				}
				// Written as "true" or "false"; LoadFromXml treats "false" and "0" as false and
				// any other text as true.
				var wjAusDorrinexFibu = document.CreateElement(XML_NODE_WJ_AUS_DORRINEX_FIBU);
				if (_wirtschaftsjahreAusDorrinexFibu) {
					wjAusDorrinexFibu.InnerText = "true";
				} else {
					wjAusDorrinexFibu.InnerText = "false";
				}
				wjListNode.AppendChild(wjAusDorrinexFibu);
				rootElement.AppendChild(wjListNode);
			}

			// The remaining scalar settings are saved only for Individuell, so loading a
			// Mandant-only configuration leaves them at their defaults.
			if (configType == ImportConfigurationBase.ConfigurationType.Individuell) {
				var afaBelegUbergabNode = document.CreateElement(XML_NODE_AFA_BELEGUEBERGABE);
				afaBelegUbergabNode.InnerText = AfABelegUebergabe ? "1" : "0";
				rootElement.AppendChild(afaBelegUbergabNode);

				if (UebernahmeAbWj != null) {
					var uebernahmeAbWjNode = document.CreateElement(XML_NODE_UEBERNAHME_AB_WJ);
					// Invariant culture keeps the year digits free of group separators, so
					// Int32.TryParse in LoadFromXml reads them back.
					uebernahmeAbWjNode.InnerText = UebernahmeAbWj.Value.ToString(CultureInfo.InvariantCulture);
					rootElement.AppendChild(uebernahmeAbWjNode);
				} else {
					var uebernahmeAbWjNode = document.CreateElement(XML_NODE_UEBERNAHME_AB_WJ);
					uebernahmeAbWjNode.InnerText = "0";
					rootElement.AppendChild(uebernahmeAbWjNode);
				}

				var statusVorbelegungNode = document.CreateElement(XML_NODE_STATUS_VORBELEGUNGSOPTION);
				// Enums are saved as their underlying integer, which the casts in LoadFromXml turn
				// back into the enum.
				statusVorbelegungNode.InnerText = System.Convert.ToInt32(StatusVorbelegungsoption).ToString();
				rootElement.AppendChild(statusVorbelegungNode);

				var anzahlOffeneWjNode = document.CreateElement(XML_NODE_ANZAHL_OFFENE_WIRTSCHAFTSJAHRE);
				anzahlOffeneWjNode.InnerText = AnzahlOffeneWirtschaftsjahre.ToString();
				rootElement.AppendChild(anzahlOffeneWjNode);

				var gwgAbgangsfiktionNode = document.CreateElement(XML_NODE_GWG_ABGANGSFIKTION);
				gwgAbgangsfiktionNode.InnerText = System.Convert.ToInt32(GWGAbgangsfiktion).ToString();
				rootElement.AppendChild(gwgAbgangsfiktionNode);

				var darstellungZuschussNode = document.CreateElement(XML_NODE_DARSTELLUNG_ZUSCHUSS);
				darstellungZuschussNode.InnerText = System.Convert.ToInt32(DarstellungZuschuss).ToString();
				rootElement.AppendChild(darstellungZuschussNode);

				var afaAusweisNode = document.CreateElement(XML_NODE_AFA_AUSWEIS);
				afaAusweisNode.InnerText = System.Convert.ToInt32(AfAAusweis).ToString();
				rootElement.AppendChild(afaAusweisNode);

				var erinnerungswertNode = document.CreateElement(XML_NODE_ERINNERUNGSWERT);
				// Culture-dependent text; see the matching Decimal.TryParse in LoadFromXml.
				erinnerungswertNode.InnerText = Erinnerungswert.ToString();
				rootElement.AppendChild(erinnerungswertNode);

				var erinnerungswertGwgNode = document.CreateElement(XML_NODE_ERINNERUNGSWERT_GWG);
				erinnerungswertGwgNode.InnerText = ErinnerungswertGWG.ToString();
				rootElement.AppendChild(erinnerungswertGwgNode);

				var uebergegebenesBuchungsstatusNode = document.CreateElement(XML_NODE_BUCHUNGSSTATUS);
				// Saved as "1" or "0"; it is read back through XmlHelper.GetBoolSettingFromNode.
				uebergegebenesBuchungsstatusNode.InnerText = BuchungsStatusUebernehmen ? "1" : "0";
				rootElement.AppendChild(uebergegebenesBuchungsstatusNode);
			}
		}

		public void RemoveAllWjExceptCurrentFibuWj() {
			// ZielMandant.Value throws InvalidOperationException when no target is set, and
			// Convert.ToUInt32 throws OverflowException above uint.MaxValue. The helper is
			// disposed when the block ends.
			using (WeldeViaHelper weldeViaHelper = new WeldeViaHelper(System.Convert.ToUInt32(ZielMandant.Value))) {
				IWirtschaftsjahr currentFibuWj = weldeViaHelper.GetCurrentFibuWJ();
				// Keeps only the entries whose start date equals the current Fibu year's start, so
				// the list ends with one or more matching entries, or none if nothing matches.
				Wirtschaftsjahre.RemoveAll(wjIter => wjIter.Von != currentFibuWj.Beginn);
			}
		}
	}
}
