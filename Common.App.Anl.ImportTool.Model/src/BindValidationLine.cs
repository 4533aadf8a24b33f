/*
 * Display model for one validation result about a Wirtschaftsgut, built in one of two ways. From a
 * ValidationLineBase it gets the message, checked field, and external and software values. From a
 * ValidationWjInfo and ValidationWgInfo pair it gets only identity and Wirtschaftsjahr data. Text
 * formatting happens in the constructors and computed properties: values become German-style
 * strings and year ranges use day.month.year. SubLines lets lines be nested under a parent line.
 */
using System;
using System.Collections.Generic;
using Common.Business.Anl.ImportTool.Validation;
namespace Common.App.Anl.ImportTool.Model
{
    public class BindValidationLine
    {
        private uint _afaVariante;

        private string _message;

        public bool Import { get; set; }

        public List<BindValidationLine> SubLines { get; set; }

        public string Message
        {
            get
            {
                return this._message;
            }
            set
            {
                this._message = value;
            }
        }

        public string FibuKonto { get; private set; }

        public ulong FibuKontoNummer { get; private set; }

        public ulong WirtschaftsgutNummer { get; private set; }

        public ulong WirtschaftsgutZusatzNummer { get; private set; }

        /// <summary>
        /// Account number, a hyphen, then the Wirtschaftsgut text. For example, account 400 with
        /// Nummer 120 and Zusatz 3 gives "400-120/3".
        /// </summary>
        public string FibuKontoUndWgNummer
        {
            get
            {
                return string.Format("{0}-{1}", this.FibuKontoNummer, this.Wirtschaftsgut);
            }
        }

        public string WirtschaftsgutNummerUndBezeichnung
        {
            get
            {
                return string.Format("{0} - {1}", this.Wirtschaftsgut, this.WirtschaftsgutBezeichnung);
            }
        }

        /// <summary>
        /// The Zusatz part appears only when it is non-zero. For example, Nummer 120 with Zusatz 0
        /// gives "120", and with Zusatz 3 gives "120/3".
        /// </summary>
        public string Wirtschaftsgut
        {
            get
            {
                ulong wirtschaftsgutZusatzNummer = this.WirtschaftsgutZusatzNummer;
                return string.Format("{0}{1}", this.WirtschaftsgutNummer, (wirtschaftsgutZusatzNummer == 0UL)
                    ? ""
                    : ("/" + wirtschaftsgutZusatzNummer));
            }
        }

        public string WirtschaftsgutBezeichnung { get; private set; }

        public uint AfAVariante
        {
            get
            {
                return this._afaVariante;
            }
            set
            {
                this._afaVariante = value;
            }
        }

        public string BindAfAVariante
        {
            get
            {
                return string.Format("AfA-Variante {0}", this._afaVariante);
            }
        }

        public string Wirtschaftsjahr { get; private set; }

        public DateTime WirtschaftsjahrBeginn { get; private set; }

        public DateTime WirtschaftsjahrEnde { get; private set; }

        public string PruefFeld { get; private set; }

        public string ValueExtern { get; private set; }

        public string ValueSoftware { get; private set; }

        public BindValidationLine(ValidationLineBase validationLineBase)
        {
            // Only this constructor creates SubLines. With the other constructor, it is null until
            // assigned.
            this.SubLines = new List<BindValidationLine>();
            this._afaVariante = validationLineBase.GetAfAVariante();
            ulong fibuKontoNummer;
            ulong wirtschaftsgutNumber;
            ulong wirtschaftsgutZusatzNummer;
            validationLineBase.GetWirtschaftsgut(out fibuKontoNummer, out wirtschaftsgutNumber, out wirtschaftsgutZusatzNummer);
            // FibuKonto, Message, PruefFeld and the two values are set only here; the other
            // constructor leaves them null.
            this.FibuKonto = string.Format("Konto: {0}", fibuKontoNummer);
            this.FibuKontoNummer = fibuKontoNummer;
            this.WirtschaftsgutNummer = wirtschaftsgutNumber;
            this.WirtschaftsgutZusatzNummer = wirtschaftsgutZusatzNummer;
            this.WirtschaftsgutBezeichnung = validationLineBase.WgKurzebzeichnung;
            this.Message = validationLineBase.GetMessage();
            this.PruefFeld = validationLineBase.GetPruefFeld();
            this.ValueExtern = this.FormatValue(validationLineBase.GetValueExtern());
            this.ValueSoftware = this.FormatValue(validationLineBase.GetValueSoftware());
            // A missing date becomes DateTime.MinValue in these properties. Wirtschaftsjahr gets
            // text only when both dates exist, and stays null otherwise.
            this.WirtschaftsjahrBeginn = validationLineBase.WirtschaftsjahrBeginn.GetValueOrDefault();
            this.WirtschaftsjahrEnde = validationLineBase.WirtschaftsjahrEnde.GetValueOrDefault();
            if (validationLineBase.WirtschaftsjahrBeginn.HasValue && validationLineBase.WirtschaftsjahrEnde.HasValue)
            {
                this.Wirtschaftsjahr = string.Format("{0} - {1}",
                    validationLineBase.WirtschaftsjahrBeginn.Value.ToString("dd.MM.yyyy"),
                    validationLineBase.WirtschaftsjahrEnde.Value.ToString("dd.MM.yyyy"));
            }
        }

        public BindValidationLine(ValidationWjInfo wjInfo, ValidationWgInfo wgInfo)
        {
            this.FibuKontoNummer = wgInfo.FibuKonto;
            this.WirtschaftsgutNummer = wgInfo.AnlNummer;
            this.WirtschaftsgutZusatzNummer = wgInfo.AnlZusatzNummer;
            this.WirtschaftsgutBezeichnung = wgInfo.Bezeichnung;
            this._afaVariante = wgInfo.AfAVariante;
            this.WirtschaftsjahrBeginn = wjInfo.WjBeginn;
            this.WirtschaftsjahrEnde = wjInfo.WjEnde;
            // This constructor always builds the range text, because the dates it receives are
            // always present.
            this.Wirtschaftsjahr = string.Format("{0} - {1}", this.WirtschaftsjahrBeginn.ToString("dd.MM.yyyy"), this.WirtschaftsjahrEnde.ToString("dd.MM.yyyy"));
        }

        /// <summary>
        /// Matches exact runtime types; a boxed nullable arrives as its underlying type. A decimal
        /// gets two decimals with group separators from the current culture, so 1234.5 gives
        /// "1.234,50" under a German culture. A DateTime gets day.month.year, and a bool gets "Ja"
        /// or "Nein". Any other type uses ToString, and null stays null.
        /// </summary>
        private string FormatValue(object value)
        {
            if (value == null)
            {
                return null;
            }
            Type type = value.GetType();
            if (type == typeof(decimal))
            {
                return ((decimal)value).ToString("N2");
            }
            if (type == typeof(DateTime))
            {
                return ((DateTime)value).ToString("dd.MM.yyyy");
            }
            if (type == typeof(bool))
            {
                return ((bool)value) ? "Ja" : "Nein";
            }
            return value.ToString();
        }
    }
}
