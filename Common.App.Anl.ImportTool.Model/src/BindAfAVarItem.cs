/*
 * Wraps one AfA variant configuration for editing. The constructor copies its values into plain
 * properties, edits stay in this object, and Save writes them back to the wrapped variant.
 */
using Common.Business.Anl.ImportTool.Configuration;

namespace Common.App.Anl.ImportTool.Model
{
    public class BindAfAVarItem
    {
        private readonly ConfigAfAVariante _variation;

        public BindAfAVarItem(ConfigAfAVariante variation)
        {
            _variation = variation;

            this.ExternalID = _variation.ExternalID;
            this.ExternalName = _variation.ExternalName;
            this.DorrinexNumber = _variation.DorrinexNumber;
            this.DorrinexName = _variation.DorrinexName;
            this.Uebernehmen = _variation.Uebernehmen;
            this.Erinnerungswert = _variation.Erinnerungswert;
            this.ErinnerungswertGWG = _variation.ErinnerungswertGWG;
            this.AfAAusweis = _variation.AfAAusweis;
            // AbschlBis is wrapped in a BindMonthItem here and unwrapped again through its Date in
            // Save.
            this.AbschlBis = new BindMonthItem(_variation.AbschlBis);
        }

        /// <summary>
        /// Writes back every copied value except ExternalName, which Save leaves untouched on the
        /// variant.
        /// </summary>
        public void Save()
        {
            _variation.ExternalID = this.ExternalID;
            _variation.DorrinexNumber = this.DorrinexNumber;
            _variation.DorrinexName = this.DorrinexName;
            _variation.Uebernehmen = this.Uebernehmen;
            _variation.Erinnerungswert = this.Erinnerungswert;
            _variation.ErinnerungswertGWG = this.ErinnerungswertGWG;
            _variation.AfAAusweis = this.AfAAusweis;
            // A null AbschlBis stores null; otherwise the month item's Date is stored.
            _variation.AbschlBis = AbschlBis?.Date;
        }

        public ulong ExternalID { get; set; }
        public string ExternalName { get; set; }
        public ulong DorrinexNumber { get; set; }
        public string DorrinexName { get; set; }
        public bool Uebernehmen { get; set; }
        public decimal? Erinnerungswert { get; set; }
        public decimal? ErinnerungswertGWG { get; set; }
        public ConfigAfAVariante.AfAAusweisMethode? AfAAusweis { get; set; }
        public BindMonthItem AbschlBis { get; set; }

        public string AfAAusweisString
        {
            get
            {
                // For a nullable enum, ToString gives an empty string when no method is set and
                // the enum name for values the switch does not cover; the two known methods get
                // readable labels.
                var result = AfAAusweis.ToString();
                switch (AfAAusweis)
                {
                    case ConfigAfAVariante.AfAAusweisMethode.DIREKTE_METHODE:
                        result = "Direkte Methode";
                        break;
                    case ConfigAfAVariante.AfAAusweisMethode.INDIREKTE_METHODE:
                        result = "Indirekte Methode";
                        break;
                }
                return result;
            }
        }
    }
}
