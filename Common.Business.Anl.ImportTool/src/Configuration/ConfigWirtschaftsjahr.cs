/*
 * Holds one fiscal year's start and end dates, its state, an optional transfer flag and the
 * current accounting period, and moves these values to and from attributes of one XML element.
 * SaveToXml always writes all five attributes. LoadFromXml reads each attribute only when it is
 * present, so a missing or unparsable one keeps whatever the constructor or an earlier copy set.
 * CopyFrom overwrites every value. CopyFromIfNull always takes the dates but takes the transfer
 * flag and state only while this instance has no transfer flag yet.
 */
using System;
using System.Xml;

namespace Common.Business.Anl.ImportTool.Configuration
{
    public class ConfigWirtschaftsjahr
    {
        // Kopie des Enums, das auch in WeldeVia zu finden ist.
        // Der Interne WJ State wurde hier ausgelassen, da der wieder von WeldeVia verwaltet wird.
        public enum WjState
        {
            /// <summary>
            /// Wirtschaftsjahr ist offen
            /// </summary>
            Open = 1,

            /// <summary>
            /// Wirtschaftsjahr ist abgeschlossen
            /// </summary>
            Done = 2,
            // Namen der Oberfläche (Common.App.Anl.ImportTool) für dieselben Werte
            Fertig = Done, Nachher = Open, Vorher = Done,
            // Zustände, die die Oberfläche setzt oder abfragt, dieser Stand aber nicht vergibt
            Neu = 0, Used = 3
        };

        #region XML-componenten


        private const string XML_ATT_BEGIN = "Beginn";
        private const string XML_ATT_END = "Ende";
        private const string XML_ATT_TRANSFER = "Transfer";
        private const string XML_ATT_STATE = "Status";
        private const string XML_ATT_FIBU_AKTUELLE_PERIODE = "FibuAktuellePeriode";
        
        #endregion

        /// <summary>
        /// A new instance starts as Done with TransferWj null, which SaveToXml writes as "-1".
        /// </summary>
        public ConfigWirtschaftsjahr(DateTime von, DateTime bis, int fibuAktuellePeriode)
        {
            Von = von;
            Bis = bis;
            State = WjState.Done;            
            FibuAktuellePeriode = fibuAktuellePeriode;
        }

        public DateTime Von { get; set; }
        public DateTime Bis { get; set; }
        /// <summary>
        /// Has three states: null means undecided, and it is stored as "-1", false as "0" and true
        /// as "1".
        /// </summary>
        public bool? TransferWj { get; set; }

        public WjState State { get; set; }

        public int FibuAktuellePeriode { get; set; }

        public void CopyFrom(ConfigWirtschaftsjahr copyFrom)
        {
            this.Von = copyFrom.Von;
            this.Bis = copyFrom.Bis;
            this.TransferWj = copyFrom.TransferWj;
            this.State = copyFrom.State;
            this.FibuAktuellePeriode = copyFrom.FibuAktuellePeriode;
        }

        /// <summary>
        /// Von and Bis are always overwritten, and FibuAktuellePeriode is never copied. TransferWj
        /// and State are taken together, and only while TransferWj here is null, so a decision
        /// already made here survives. Example: this has true/Open and the source has false/Done;
        /// after the call only the dates have changed.
        /// </summary>
        public void CopyFromIfNull(ConfigWirtschaftsjahr copyFrom)
        {
            this.Von = copyFrom.Von;
            this.Bis = copyFrom.Bis;
            
            if (this.TransferWj == null)
            {
                this.TransferWj = copyFrom.TransferWj;
                this.State = copyFrom.State;
            }
        }

        public void SaveToXml(XmlElement rootElement)
        {
            // Dates use the invariant culture, the same one LoadFromXml parses with, so a saved
            // file reads back the same under any regional settings.
            rootElement.SetAttribute(XML_ATT_BEGIN, Von.ToString(System.Globalization.CultureInfo.InvariantCulture));
            rootElement.SetAttribute(XML_ATT_END, Bis.ToString(System.Globalization.CultureInfo.InvariantCulture));
            // State is stored as its number, for example Open as "1" and Done as "2". Aliases such
            // as Fertig or Vorher share Done's number, so they cannot be told apart once saved.
            rootElement.SetAttribute(XML_ATT_STATE, System.Convert.ToInt32(State).ToString());            
            
            string transferString = "-1";
            if (TransferWj != null)
            {
                transferString = TransferWj.Value ? "1" : "0";
            }            
            rootElement.SetAttribute(XML_ATT_TRANSFER, transferString);                        
            rootElement.SetAttribute(XML_ATT_FIBU_AKTUELLE_PERIODE, FibuAktuellePeriode.ToString());
        }

        /// <summary>
        /// Each attribute is handled on its own, and an absent one leaves its property untouched.
        /// Dates and the period that fail to parse are skipped without an error.
        /// </summary>
        public void LoadFromXml(XmlNode wjNode)
        {
            XmlAttribute att = wjNode.Attributes[XML_ATT_BEGIN];
            if (att != null)
            {
                DateTime beginn;
                if (DateTime.TryParse(att.Value, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out beginn))
                {
                    Von = beginn;
                }
            }

            att = wjNode.Attributes[XML_ATT_END];
            if (att != null)
            {
                DateTime end;
                if (DateTime.TryParse(att.Value, System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out end))
                {
                    Bis = end;
                }
            }

            att = wjNode.Attributes[XML_ATT_STATE];
            if (att != null)            
            {
                // Non-numeric text throws. A number outside the enum, for example 5, is cast
                // without a check and gives an undefined WjState.
                State = (WjState)System.Convert.ToInt32(att.Value);
            }

            att = wjNode.Attributes[XML_ATT_TRANSFER];
            if (att != null)
            {
                // Any text other than "0" or "1", including the "-1" that SaveToXml writes for
                // null, sets TransferWj back to null.
                if (att.Value.Equals("0"))
                {
                    TransferWj = false;
                }
                else if (att.Value.Equals("1"))
                {
                    TransferWj = true;
                }
                else
                {
                    TransferWj = null;
                }
            }

            att = wjNode.Attributes[XML_ATT_FIBU_AKTUELLE_PERIODE];
            if (att != null)
            {
                int iFibuPeriode;
                // If parsing fails, for example on "abc", the current value, such as the one from
                // the constructor, is kept.
                if(int.TryParse(att.Value, out iFibuPeriode))
                    FibuAktuellePeriode = iFibuPeriode;
            }
        }
    }
}
