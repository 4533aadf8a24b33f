/*
 * Holds an editable copy of the import options for the option controls. The constructor turns the
 * enum settings into integer indices, and Save turns them back into enums. The constructor reads
 * each option from the given configuration once, and after that the controls change only the
 * properties of this object. Save writes the properties back into the same configuration's
 * ImportOptions and serialises those options to XML before and after to report whether anything
 * differed. It then writes the configuration to the user config path when one was given. For most
 * options an index with no matching case leaves the configured value as it was, but the numbering
 * index must be 0, 1 or 2.
 */
using System;
using System.Xml;
using Common.Business.Anl.ImportTool;
using Common.Business.Anl.ImportTool.Configuration;
namespace Common.App.Anl.ImportTool.Model
{
    /// <summary>
    /// Translates import options between the configuration enums and the integer indices used by
    /// the option controls.
    /// </summary>
    public class BindImportOptions
    {
        /// <summary>
        /// Radio indices for the numbering choice, used in both directions: the constructor maps
        /// enum to index with them and Save maps index back to enum, so both sides follow any
        /// change to these values.
        /// </summary>
        private const int WgVergabeRadioIndexChangeKtoPart = 0;

        private const int WgVergabeRadioIndexRenumber = 1;

        private const int WgVergabeRadioIndexKeep = 2;

        /// <summary>
        /// Save writes straight into this object's ImportOptions, so the instance passed to the
        /// constructor is changed in place, not a copy.
        /// </summary>
        private ImportConfigurationBase _configuration;

        /// <summary>
        /// A null, empty or whitespace path means Save updates the configuration in memory only and
        /// writes no file.
        /// </summary>
        private string _globalUserConfigPath;

        private bool _wirtschaftsjahreAusDorrinexFibu;

        public bool AfABelegeUebergabe { get; set; }

        public int UebernahmeAbWj { get; set; }

        public decimal Erinnerungswert { get; set; }

        public decimal ErinnerungswertGWG { get; set; }

        /// <summary>
        /// After construction, 1 stands for the netto method and 2 for the brutto method; Save
        /// writes back only these two values.
        /// </summary>
        public int AfAAusweis { get; set; }

        public int StatusVorbelegungsoption { get; set; }

        public int StatusAnzahlOffeneWirtschaftsjahre { get; set; }

        /// <summary>
        /// Index -1, 0 or 1 for AlsAbgangBuchen, Ignorieren and AusbuchenOA; Save maps the same
        /// three values back and ignores any other.
        /// </summary>
        public int GWGAbgangsfiktion { get; set; }

        /// <summary>
        /// Index -1, 0 or 1 for NichtDargestellt, Aktiviert and Passiviert, as set by the
        /// constructor.
        /// </summary>
        public int DarstellungZuschuss { get; set; }

        public bool EnableKontoMapping { get; set; }

        public string KontoMappingCsvFile { get; set; }

        /// <summary>
        /// Set by the constructor to one of the three radio index constants above.
        /// </summary>
        public int WgNummerVergabeIndex { get; set; }

        public bool EnableZusatzNummerVergabe { get; set; }

        public uint ZusatzNummerVergabe { get; set; }

        public bool WirtschaftsjahreAusDorrinexFibu
        {
            get
            {
                return this._wirtschaftsjahreAusDorrinexFibu;
            }
            set
            {
                this._wirtschaftsjahreAusDorrinexFibu = value;
            }
        }

        /// <summary>
        /// Enum values not listed in a switch below leave the matching index at its default 0.
        /// </summary>
        public BindImportOptions(ImportConfigurationBase configuration, string globalUserConfigPath)
        {
            this._globalUserConfigPath = globalUserConfigPath;
            this._configuration = configuration;
            // The values are read once here, so later changes made directly to the configuration
            // do not show in these properties until a new instance is created.
            this.AfABelegeUebergabe = this._configuration.ImportOptions.AfABelegUebergabe;
            // A missing UebernahmeAbWj is shown as 0; Save turns 0 or less back into null.
            if (this._configuration.ImportOptions.UebernahmeAbWj.HasValue)
            {
                this.UebernahmeAbWj = this._configuration.ImportOptions.UebernahmeAbWj.Value;
            }
            else
            {
                this.UebernahmeAbWj = 0;
            }
            this.Erinnerungswert = this._configuration.ImportOptions.Erinnerungswert;
            this.ErinnerungswertGWG = this._configuration.ImportOptions.ErinnerungswertGWG;
            // AfAAusweis is first the raw enum value, then overwritten by the switch below with 1
            // for netto and 2 for brutto.
            this.AfAAusweis = Convert.ToInt32(this._configuration.ImportOptions.AfAAusweis);
            this.StatusVorbelegungsoption = Convert.ToInt32(this._configuration.ImportOptions.StatusVorbelegungsoption);
            this.StatusAnzahlOffeneWirtschaftsjahre = this._configuration.ImportOptions.AnzahlOffeneWirtschaftsjahre;
            this.WirtschaftsjahreAusDorrinexFibu = this._configuration.ImportOptions.WirtschaftsjahreAusDorrinexFibu;
            // Example: AusbuchenOA gives index 1 here, and Save maps 1 back to AusbuchenOA, so an
            // untouched control writes back the value it was given.
            switch (this._configuration.ImportOptions.GWGAbgangsfiktion)
            {
            case ImportOptions.GWGAbgangsfiktionEnum.AlsAbgangBuchen:
                this.GWGAbgangsfiktion = -1;
                break;
            case ImportOptions.GWGAbgangsfiktionEnum.Ignorieren:
                this.GWGAbgangsfiktion = 0;
                break;
            case ImportOptions.GWGAbgangsfiktionEnum.AusbuchenOA:
                this.GWGAbgangsfiktion = 1;
                break;
            }
            switch (this._configuration.ImportOptions.DarstellungZuschuss)
            {
            case ImportOptions.AKHKAbzugDarstellung.NichtDargestellt:
                this.DarstellungZuschuss = -1;
                break;
            case ImportOptions.AKHKAbzugDarstellung.Aktiviert:
                this.DarstellungZuschuss = 0;
                break;
            case ImportOptions.AKHKAbzugDarstellung.Passiviert:
                this.DarstellungZuschuss = 1;
                break;
            }
            switch (this._configuration.ImportOptions.AfAAusweis)
            {
            case ConfigAfAVariante.AfAAusweisMethode.NettoMethode:
                this.AfAAusweis = 1;
                break;
            case ConfigAfAVariante.AfAAusweisMethode.BruttoMethode:
                this.AfAAusweis = 2;
                break;
            }
            this.EnableKontoMapping = this._configuration.ImportOptions.EnableKontoMapping;
            this.KontoMappingCsvFile = this._configuration.ImportOptions.KontoMappingCsvFile;
            // Example: HochzaehlendeNummer gives index 1, and Save turns index 1 back into
            // HochzaehlendeNummer.
            switch (this._configuration.ImportOptions.WgNummerVergabe)
            {
            case ImportOptions.WgNummerVergabeEnum.KontoTeil:
                this.WgNummerVergabeIndex = WgVergabeRadioIndexChangeKtoPart;
                break;
            case ImportOptions.WgNummerVergabeEnum.HochzaehlendeNummer:
                this.WgNummerVergabeIndex = WgVergabeRadioIndexRenumber;
                break;
            case ImportOptions.WgNummerVergabeEnum.DateiNummer:
                this.WgNummerVergabeIndex = WgVergabeRadioIndexKeep;
                break;
            }
            this.EnableZusatzNummerVergabe = this._configuration.ImportOptions.EnableZusatzNummerVergabe;
            this.ZusatzNummerVergabe = this._configuration.ImportOptions.ZusatzNummerVergabe;
        }

        /// <summary>
        /// Reports through changed whether the import options differ after saving, by comparing
        /// their XML form before and after the values are written back.
        /// </summary>
        public void Save(out bool changed)
        {
            // Starts false and becomes true only when the second XML snapshot differs from the
            // first.
            changed = false;
            // Snapshot of the options as they were, serialised the same way as the second snapshot
            // below so the string comparison is meaningful.
            XmlDocument xmlDocument = new XmlDocument();
            // Both snapshots use a fresh document with the same root element, so their InnerXml
            // strings can be compared directly.
            XmlElement xmlElement = (XmlElement)xmlDocument.AppendChild(xmlDocument.CreateElement("root"));
            this._configuration.ImportOptions.SaveToXml(xmlDocument, xmlElement, ImportConfigurationBase.ConfigurationType.Saved);
            // Captured before any property is written back, so it reflects the configuration as
            // the constructor left it or as other code changed it since.
            string innerXml = xmlDocument.InnerXml;
            this._configuration.ImportOptions.AfABelegUebergabe = this.AfABelegeUebergabe;
            // AfAAusweis values other than 1 and 2, such as a raw enum value left by the
            // constructor, leave the configured method unchanged.
            switch (this.AfAAusweis)
            {
            case 1:
                this._configuration.ImportOptions.AfAAusweis = ConfigAfAVariante.AfAAusweisMethode.NettoMethode;
                break;
            case 2:
                this._configuration.ImportOptions.AfAAusweis = ConfigAfAVariante.AfAAusweisMethode.BruttoMethode;
                break;
            }
            // Example: 2021 is stored as 2021, while 0 or -3 clear the setting.
            if (this.UebernahmeAbWj > 0)
            {
                this._configuration.ImportOptions.UebernahmeAbWj = this.UebernahmeAbWj;
            }
            else
            {
                this._configuration.ImportOptions.UebernahmeAbWj = null;
            }
            switch (this.AfAAusweis)
            {
            case 1:
                this._configuration.ImportOptions.AfAAusweis = ConfigAfAVariante.AfAAusweisMethode.NettoMethode;
                break;
            case 2:
                this._configuration.ImportOptions.AfAAusweis = ConfigAfAVariante.AfAAusweisMethode.BruttoMethode;
                break;
            }
            this._configuration.ImportOptions.Erinnerungswert = this.Erinnerungswert;
            this._configuration.ImportOptions.ErinnerungswertGWG = this.ErinnerungswertGWG;
            // Cast without a check; the index must equal the numeric value of the enum member.
            this._configuration.ImportOptions.StatusVorbelegungsoption = (ImportOptions.WjStatusVorbelegenEnum)this.StatusVorbelegungsoption;
            this._configuration.ImportOptions.AnzahlOffeneWirtschaftsjahre = this.StatusAnzahlOffeneWirtschaftsjahre;
            this._configuration.ImportOptions.WirtschaftsjahreAusDorrinexFibu = this.WirtschaftsjahreAusDorrinexFibu;
            // An index outside -1 to 1 leaves the configured GWGAbgangsfiktion as it was.
            switch (this.GWGAbgangsfiktion)
            {
            case -1:
                this._configuration.ImportOptions.GWGAbgangsfiktion = ImportOptions.GWGAbgangsfiktionEnum.AlsAbgangBuchen;
                break;
            case 0:
                this._configuration.ImportOptions.GWGAbgangsfiktion = ImportOptions.GWGAbgangsfiktionEnum.Ignorieren;
                break;
            case 1:
                this._configuration.ImportOptions.GWGAbgangsfiktion = ImportOptions.GWGAbgangsfiktionEnum.AusbuchenOA;
                break;
            }
            // Index -1 (NichtDargestellt) has no case here, so choosing it keeps the previous
            // setting.
            switch (this.DarstellungZuschuss)
            {
            case 0:
                this._configuration.ImportOptions.DarstellungZuschuss = ImportOptions.AKHKAbzugDarstellung.Aktiviert;
                break;
            case 1:
                this._configuration.ImportOptions.DarstellungZuschuss = ImportOptions.AKHKAbzugDarstellung.Passiviert;
                break;
            }
            // ConfigType is set on the configuration, not on ImportOptions, so it does not take
            // part in the XML comparison.
            this._configuration.ConfigType = ImportConfigurationBase.ConfigurationType.Saved;
            this._configuration.ImportOptions.EnableKontoMapping = this.EnableKontoMapping;
            this._configuration.ImportOptions.KontoMappingCsvFile = this.KontoMappingCsvFile;
            switch (this.WgNummerVergabeIndex)
            {
            case WgVergabeRadioIndexChangeKtoPart:
                this._configuration.ImportOptions.WgNummerVergabe = ImportOptions.WgNummerVergabeEnum.KontoTeil;
                break;
            case WgVergabeRadioIndexRenumber:
                this._configuration.ImportOptions.WgNummerVergabe = ImportOptions.WgNummerVergabeEnum.HochzaehlendeNummer;
                break;
            case WgVergabeRadioIndexKeep:
                this._configuration.ImportOptions.WgNummerVergabe = ImportOptions.WgNummerVergabeEnum.DateiNummer;
                break;
            // Only indices 0, 1 and 2 are valid; anything else throws after the earlier options
            // have already been written.
            default:
                // The exception leaves Save before the second snapshot and before the disk write,
                // so changed is not reported and nothing is written to a file.
                throw new InvalidOperationException();
            }
            this._configuration.ImportOptions.EnableZusatzNummerVergabe = this.EnableZusatzNummerVergabe;
            this._configuration.ImportOptions.ZusatzNummerVergabe = this.ZusatzNummerVergabe;
            // A new document is built so the second serialisation does not add to the first one's
            // content.
            xmlDocument = new XmlDocument();
            xmlElement = (XmlElement)xmlDocument.AppendChild(xmlDocument.CreateElement("root"));
            this._configuration.ImportOptions.SaveToXml(xmlDocument, xmlElement, ImportConfigurationBase.ConfigurationType.Saved);
            // Any difference in the serialised text counts as a change. Writing back the same
            // values, for example Erinnerungswert 5 over 5, produces the same string and leaves
            // changed false.
            if (!xmlDocument.InnerXml.Equals(innerXml))
            {
                changed = true;
            }
            // The configuration is only written to disk when a user config path was given; changed
            // is set either way.
            if (!string.IsNullOrWhiteSpace(this._globalUserConfigPath))
            {
                // Runs even when changed is false, so an unchanged configuration is still written
                // whenever a path is set.
                this._configuration.SaveConfiguration(this._globalUserConfigPath);
            }
        }
    }
}
