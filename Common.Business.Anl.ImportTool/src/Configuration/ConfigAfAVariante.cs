/*
 * Describes one AfA variant mapping: an external ID and name, a Dorrinex number and name, a
 * takeover flag, optional Erinnerungswert values, an AfAAusweis method and an AbschlBis date. It
 * moves all of these to and from XML attributes. LoadFromXml overwrites only properties whose
 * attributes are present and parse, so it can be applied over an existing instance. SaveToXml
 * always writes five attributes and writes the four nullable ones only when they have a value.
 * CopyFrom copies every property, and ConfigAfAVariantenList uses it both to merge and to clone.
 */
using System;
using System.Xml;

namespace Common.Business.Anl.ImportTool.Configuration
{
    public class ConfigAfAVariante
    {
        /// <summary>
        /// Several names share one value, so any of them parses through Enum.TryParse.
        /// Enum.ToString may return any name of a shared value, and LoadFromXml accepts each of
        /// them.
        /// </summary>
        public enum AfAAusweisMethode
        {
            direkteMethode,
            indirekteMethode,
            // Namen der Oberfläche (Common.App.Anl.ImportTool) für dieselben Werte
            DIREKTE_METHODE = direkteMethode, INDIREKTE_METHODE = indirekteMethode, NettoMethode = direkteMethode, BruttoMethode = indirekteMethode, Direkt = direkteMethode, Indirekt = indirekteMethode,
            // Ausweisarten, die die Oberfläche nennt, dieser Stand aber nicht kennt
            JAHRESRATE = 100, ERINNERUNGSWERT = 101
        }

        /// <summary>
        /// These attribute names are used by both LoadFromXml and SaveToXml, so renaming one stops
        /// existing files from loading that value.
        /// </summary>
        private const String XML_ATT_DORRINEX_NUMBER = "NummerDorrinex";
        private const String XML_ATT_DORRINEX_NAME = "BezeichnungDorrinex";
        private const String XML_ATT_EXTERNAL_ID = "ExterneID";
        private const String XML_ATT_EXTERNAL_NAME = "ExternerName";
        private const String XML_ATT_UEBERNEHMEN = "Uebernehmen";
        private const String XML_ATT_ERINNERUNGSWERT = "Erinnerungswert";
        private const String XML_ATT_ERINNERUNGSWERT_GWG = "ErinnerungswertGWG";
        private const String XML_ATT_AFAAUSWEIS = "AfAAusweis";
        private const String XML_ATT_ABSCHL_BIS = "AbschlBis";

        public UInt64 ExternalID
        {
            get;
            set;            
        }

        public String ExternalName
        {
            get;
            set;            
        }

        public UInt64 DorrinexNumber
        {
            get;
            set;
        }

        public String DorrinexName
        {
            get;
            set;
        }

        public Boolean Uebernehmen
        {
            get;
            set;
        }

        public decimal? Erinnerungswert
        {
            get;
            set;
        }

        public decimal? ErinnerungswertGWG
        {
            get;
            set;
        }

        public AfAAusweisMethode? AfAAusweis
        {
            get;
            set;
        }

        public DateTime? AbschlBis
        {
            get;
            set;
        }

        /// <summary>
        /// Copies all nine properties, none of which is a mutable reference type.
        /// </summary>
        public void CopyFrom(ConfigAfAVariante copyFrom)
        {
            this.ExternalID = copyFrom.ExternalID;
            this.ExternalName = copyFrom.ExternalName;
            this.DorrinexNumber = copyFrom.DorrinexNumber;
            this.DorrinexName = copyFrom.DorrinexName;
            this.Uebernehmen = copyFrom.Uebernehmen;
            this.Erinnerungswert = copyFrom.Erinnerungswert;
            this.ErinnerungswertGWG = copyFrom.ErinnerungswertGWG;
            this.AfAAusweis = copyFrom.AfAAusweis;
            this.AbschlBis = copyFrom.AbschlBis;
        }

        public void LoadFromXml(XmlNode element )
        {            
            // DorrinexName is the only attribute read without a null check. A missing
            // BezeichnungDorrinex attribute throws NullReferenceException before anything else is
            // set.
            DorrinexName = element.Attributes[XML_ATT_DORRINEX_NAME].Value;
            // For every other attribute, a missing or unparsable value leaves the current property
            // unchanged; for example ExterneID="abc" keeps the previous ExternalID.
            UInt64 valUlong = 0;
            if( element.Attributes[XML_ATT_DORRINEX_NUMBER] != null && UInt64.TryParse(element.Attributes[XML_ATT_DORRINEX_NUMBER].Value, out valUlong) )
            {
                this.DorrinexNumber = valUlong;
            }
            if (element.Attributes[XML_ATT_EXTERNAL_ID] != null && UInt64.TryParse(element.Attributes[XML_ATT_EXTERNAL_ID].Value, out valUlong))
            {
                this.ExternalID = valUlong;
            }
            if (element.Attributes[XML_ATT_EXTERNAL_NAME] != null)
            {
                this.ExternalName = element.Attributes[XML_ATT_EXTERNAL_NAME].Value;
            }
            Boolean valBool;
            if( element.Attributes[XML_ATT_UEBERNEHMEN] != null && Boolean.TryParse(element.Attributes[XML_ATT_UEBERNEHMEN].Value, out valBool) )
            {
                this.Uebernehmen = valBool;
            }

            Decimal valDecimal;
            if( element.Attributes[XML_ATT_ERINNERUNGSWERT] != null && Decimal.TryParse(element.Attributes[XML_ATT_ERINNERUNGSWERT].Value, out valDecimal) )
            {
                this.Erinnerungswert = valDecimal;
            }

            if (element.Attributes[XML_ATT_ERINNERUNGSWERT_GWG] != null && Decimal.TryParse(element.Attributes[XML_ATT_ERINNERUNGSWERT_GWG].Value, out valDecimal))
            {
                this.ErinnerungswertGWG = valDecimal;
            }

            AfAAusweisMethode enumValue;
            // Enum.TryParse accepts any declared name case-sensitively, and also numeric strings,
            // so "Direkt" and "direkteMethode" both load as direkteMethode.
            if (element.Attributes[XML_ATT_AFAAUSWEIS] != null && Enum.TryParse<AfAAusweisMethode>(element.Attributes[XML_ATT_AFAAUSWEIS].Value, out enumValue))
            {
                this.AfAAusweis = enumValue;
            }

            DateTime valDateTime;
            // The date and decimal values are parsed here and formatted in SaveToXml with the
            // current culture's formats.
            if (element.Attributes[XML_ATT_ABSCHL_BIS] != null && DateTime.TryParse(element.Attributes[XML_ATT_ABSCHL_BIS].Value, out valDateTime))
            {
                this.AbschlBis = valDateTime;
            }
        }

        /// <summary>
        /// Writes attributes onto an existing element. Nullable properties without a value are left
        /// out, so a later LoadFromXml keeps whatever the target instance holds for them.
        /// </summary>
        public void SaveToXml(XmlElement element)
        {            
            element.SetAttribute(XML_ATT_DORRINEX_NAME, this.DorrinexName);
            element.SetAttribute(XML_ATT_DORRINEX_NUMBER, this.DorrinexNumber.ToString());
            element.SetAttribute(XML_ATT_EXTERNAL_ID, this.ExternalID.ToString());
            element.SetAttribute(XML_ATT_EXTERNAL_NAME, this.ExternalName);
            element.SetAttribute(XML_ATT_UEBERNEHMEN, this.Uebernehmen.ToString());
            if( this.Erinnerungswert.HasValue )
            {                
                element.SetAttribute(XML_ATT_ERINNERUNGSWERT, this.Erinnerungswert.Value.ToString());
            }
            if (this.ErinnerungswertGWG.HasValue)
            {
                element.SetAttribute(XML_ATT_ERINNERUNGSWERT_GWG, this.ErinnerungswertGWG.Value.ToString());
            }
            if (this.AfAAusweis.HasValue)
            {
                element.SetAttribute(XML_ATT_AFAAUSWEIS, this.AfAAusweis.Value.ToString());
            }
            if (this.AbschlBis.HasValue)
            {
                element.SetAttribute(XML_ATT_ABSCHL_BIS, this.AbschlBis.Value.ToString());
            }
        }
    }
}
