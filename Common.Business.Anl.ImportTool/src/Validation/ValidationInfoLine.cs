/*
 * Defines the lines a validation produces: an abstract base holds a fiscal year's begin and end
 * plus one Wirtschaftsgut's identity, and subclasses supply a checked field, two compared values
 * or a message. Constructors take the fiscal year from any of three year types. Subclasses fill in
 * the identity through one of the two SetWirtschaftsgut overloads. Callers read a line through the
 * virtual getters, whose base versions return an empty field name and null values, and match it to
 * an item with IsWirtschaftsgut.
 */
using Common.Business.Anl.ImportTool.Configuration;
using Common.Business.Anl.ImportTool.Convert;
using WeldeVia.Definitions.Anl;
using System;

namespace Common.Business.Anl.ImportTool.Validation
{
    public abstract class ValidationLineBase
    {
        private ulong _fibuKonto;
        private ulong _wgNummer;
        private ulong _zusatzNummer;
        private uint _afaVariante;
        private string _wgKurzBez;

        /// <summary>
        /// Both stay null when the year passed in is null or the parameterless constructor is used.
        /// </summary>
        public DateTime? WirtschaftsjahrBeginn { get; private set; }
        public DateTime? WirtschaftsjahrEnde { get; private set; }

        public ValidationLineBase()
        {

        }

        public ValidationLineBase(Dorrinex.BusinessModel.Anl.AnlConnect.IAnlWirtschaftsjahr wj)
        {
            if (wj != null)
            {
                WirtschaftsjahrBeginn = wj.Beginn;
                WirtschaftsjahrEnde = wj.Ende;
            }
        }

        public ValidationLineBase(WeldeVia.Definitions.Anl.IAnlWirtschaftsjahr wj)
        {
            if (wj != null)
            {
                WirtschaftsjahrBeginn = wj.Beginn;
                WirtschaftsjahrEnde = wj.Ende;
            }
        }

        public ValidationLineBase(ConfigWirtschaftsjahr configWj)
        {
            if (configWj != null)
            {
                WirtschaftsjahrBeginn = configWj.Von;
                WirtschaftsjahrEnde = configWj.Bis;
            }
        }

        public virtual String GetPruefFeld()
        {
            return "";
        }
        public virtual Object GetValueExtern()
        {
            return null;
        }
        public virtual Object GetValueSoftware()
        {
            return null;
        }

        public abstract string GetMessage();

        protected void SetWirtschaftsgut(IWirtschaftsgut wg)
        {
            _fibuKonto = wg.FibuKonto;
            _wgNummer = wg.Nummer;
            _zusatzNummer = wg.ZusatzNummer;
            _afaVariante = wg.BuchungsKreisOderVariante;
            _wgKurzBez = wg.GetKurzBezeichnung();
        }

        /// <summary>
        /// fibuKonto comes from the caller, not from wgStamm, and Nummer must have a value. A null
        /// ZusatzNummer or Variante leaves the stored value unchanged, 0 on a fresh line. The short
        /// name falls back to Bezeichnung when KurzBezeichnung is null or empty.
        /// </summary>
        protected void SetWirtschaftsgut(WirtschaftsgutStamm wgStamm, ulong fibuKonto)
        {
            _fibuKonto = fibuKonto;
            _wgNummer = wgStamm.Nummer.Value;

            if (!string.IsNullOrEmpty(wgStamm.KurzBezeichnung))
                _wgKurzBez = wgStamm.KurzBezeichnung;
            else
                _wgKurzBez = wgStamm.Bezeichnung;

            if (wgStamm.ZusatzNummer != null)
                _zusatzNummer = wgStamm.ZusatzNummer.Value;
            if (wgStamm.Variante != null)
                _afaVariante = wgStamm.Variante.Value;
        }

        /// <summary>
        /// Matches on FibuKonto, Nummer and ZusatzNummer only; _afaVariante is not compared, so
        /// lines for different variants of one item all match.
        /// </summary>
        public bool IsWirtschaftsgut(ulong fibuKonto, ulong nummer, ulong zusatzNummer)
        {
            return (fibuKonto == _fibuKonto) && (_wgNummer == nummer) && (_zusatzNummer == zusatzNummer);
        }

        /// <summary>
        /// Always returns true; the out values are 0 when no item was set.
        /// </summary>
        public bool GetWirtschaftsgut(out ulong fibuKonto, out ulong nummer, out ulong zusatzNummer)
        {
            fibuKonto = _fibuKonto;
            nummer = _wgNummer;
            zusatzNummer = _zusatzNummer;

            return true;
        }

        public ulong GetZusatznummer()
        {
            return _zusatzNummer;
        }

        public string WgKurzebzeichnung
        {
            get { return _wgKurzBez; }
        }

        public uint GetAfAVariante()
        {
            return _afaVariante;
        }
    }

    public class ValidationLineStammDaten : ValidationLineBase
    {
        public string PruefFeld { get; set; }
        public Object ValueSoftware { get; set; }
        /// <summary>
        /// Returned by GetValueExtern, while ValueSoftware is returned by GetValueSoftware.
        /// </summary>
        public Object ValueVistaDB { get; set; }

        public ValidationLineStammDaten()
        {

        }

        public ValidationLineStammDaten(Dorrinex.BusinessModel.Anl.AnlConnect.IAnlWirtschaftsjahr wj) : base(wj)
        {
        }

        public ValidationLineStammDaten(WeldeVia.Definitions.Anl.IAnlWirtschaftsjahr wj) : base(wj)
        {
        }
        public ValidationLineStammDaten(ConfigWirtschaftsjahr configWj) : base(configWj)
        {
        }

        public override string GetPruefFeld()
        {
            return PruefFeld;
        }
        /// <summary>
        /// Empty, because this line type carries its content in PruefFeld and the two values.
        /// </summary>
        public override string GetMessage()
        {
            return string.Empty;
        }
        public override object GetValueExtern()
        {
            return ValueVistaDB;
        }
        public override object GetValueSoftware()
        {
            return ValueSoftware;
        }
    }

    internal class ValidationLineValueDiff : ValidationLineBase
    {
        private string _fieldCaption;
        private object _valueVistaDB;
        private object _valueSoftware;

        /// <summary>
        /// wg may be null, leaving the identity at 0 and the short name null; the external value is
        /// passed before the software value.
        /// </summary>
        public ValidationLineValueDiff(IWirtschaftsgut wg, IAnlWirtschaftsjahr wj, string fieldCaption, object valueVistaDB, object valueSoftware) : base(wj)
        {
            _fieldCaption = fieldCaption;
            _valueVistaDB = valueVistaDB;
            _valueSoftware = valueSoftware;

            if (wg != null)
                SetWirtschaftsgut(wg);
        }

        public override String GetPruefFeld()
        {
            return _fieldCaption;
        }
        public override Object GetValueExtern()
        {
            return _valueVistaDB;
        }
        public override Object GetValueSoftware()
        {
            return _valueSoftware;
        }
        public override string GetMessage()
        {
            return "";
        }
    }

    public class ValidationLineWarning : ValidationLineBase
    {
        private string _message;

        /// <summary>
        /// wg must not be null, since SetWirtschaftsgut reads its members directly.
        /// </summary>
        public ValidationLineWarning(string warning, IAnlWirtschaftsjahr wj, IWirtschaftsgut wg) : base(wj)
        {
            SetWirtschaftsgut(wg);
            _message = warning;
        }

        public ValidationLineWarning(string warning, IAnlWirtschaftsjahr wj, WirtschaftsgutStamm wgStamm, ulong fibuKonto) : base(wj)
        {
            SetWirtschaftsgut(wgStamm, fibuKonto);
            _message = warning;
        }
        public override string GetMessage()
        {
            return _message;
        }
    }

    public class ValidationLineWgZuViel : ValidationLineBase
    {
        WirtschaftsgutStamm _wgStamm;

        /// <summary>
        /// A line built this way has no _wgStamm, so GetMessage returns an empty string.
        /// </summary>
        public ValidationLineWgZuViel(IAnlWirtschaftsjahr wj, IWirtschaftsgut anlWg) : base(wj)
        {
            SetWirtschaftsgut(anlWg);
        }

        public ValidationLineWgZuViel(IAnlWirtschaftsjahr wj, WirtschaftsgutStamm wgStamm, ulong fibuKonto) : base(wj)
        {
            _wgStamm = wgStamm;
            SetWirtschaftsgut(_wgStamm, fibuKonto);
        }

        /// <summary>
        /// Uses _wgStamm's own FibuKonto, not the fibuKonto argument: FibuKonto 4000, Nummer 12 and
        /// ZusatzNummer 3 give 4000-12/3, and with no ZusatzNummer the result is 4000-12.
        /// </summary>
        public override string GetMessage()
        {
            string message = "";
            if (_wgStamm != null)
            {
                message = $"Das Wirtschaftsgut {_wgStamm.FibuKonto}-{_wgStamm.Nummer}{(_wgStamm.ZusatzNummer != null ? ("/" + _wgStamm.ZusatzNummer.Value) : "")}: {_wgStamm.KurzBezeichnung} ist in DORRINEX nicht vorhanden.";
            }

            return message;
        }
    }
}
