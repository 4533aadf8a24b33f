/*
 * Presents one data-field condition to a grid as plain strings: the compare type and mode become
 * the symbol and label constants, and the target is resolved to a data-field item. Getters and
 * setters read and write the wrapped condition directly, with no local copy.
 */
using Common.Business.Anl.ImportTool.Configuration;

namespace Common.App.Anl.ImportTool.Model
{
    public class BindDataFieldCondition
    {
        /// <summary>
        /// These strings are the only values the setters recognise, so editor choice lists have to
        /// offer exactly these.
        /// </summary>
        public const string COMPARE_EQUAL = "=";
        public const string COMPARE_NOT_EQUAL = "!=";
        public const string MODUS_ERSETZEN = "Ersetzen";
        public const string MODUS_ADDIEREN = "Addieren";

        private DataFieldCondition _condition;

        public BindDataFieldCondition(DataFieldCondition dataFieldCondition)
        {
            _condition = dataFieldCondition;
        }

        public string BindSpalte
        {
            get
            {
                return _condition.ColumnName;
            }
            set
            {
                _condition.ColumnName = value;
            }
        }

        public string BindComparer
        {
            get
            {
                // Compare types other than Equal and NotEqual read as an empty string.
                string result = "";
                switch (_condition.CompareType)
                {
                    case DataFieldCondition.CompareTypes.Equal:
                        result = BindDataFieldCondition.COMPARE_EQUAL;
                        break;
                    case DataFieldCondition.CompareTypes.NotEqual:
                        result = BindDataFieldCondition.COMPARE_NOT_EQUAL;
                        break;
                }
                return result;
            }
            set
            {
                // An unrecognised string leaves CompareType as it was.
                switch (value)
                {
                    case BindDataFieldCondition.COMPARE_EQUAL:
                        _condition.CompareType = DataFieldCondition.CompareTypes.Equal;
                        break;
                    case BindDataFieldCondition.COMPARE_NOT_EQUAL:
                        _condition.CompareType = DataFieldCondition.CompareTypes.NotEqual;
                        break;
                }
            }
        }

        public string BindModus
        {
            get
            {
                // Every mode other than Add reads as Ersetzen.
                string result = BindDataFieldCondition.MODUS_ERSETZEN;
                if (_condition.Modus == DataFieldCondition.ModusEnum.Add)
                {
                    result = BindDataFieldCondition.MODUS_ADDIEREN;
                }    
                return result;
            }
            set
            {
                // Unrecognised strings leave Modus unchanged.
                switch (value)
                {
                    case BindDataFieldCondition.MODUS_ERSETZEN:
                        _condition.Modus = DataFieldCondition.ModusEnum.Overwrite;
                        break;
                    case BindDataFieldCondition.MODUS_ADDIEREN:
                        _condition.Modus = DataFieldCondition.ModusEnum.Add;
                        break;
                }
            }
        }

        public string BindValue
        {
            get
            {
                return _condition.Value;
            }
            set
            {
                _condition.Value = value;
            }
        }

        public BindDataFieldItem BindTargetDorrinexID
        {
            get
            {
                // The item is looked up through the Worker instance on every read; an empty or
                // null ID gives null without a lookup.
                BindDataFieldItem result = null;
                if (!string.IsNullOrEmpty(_condition.TargetDorrinexID))
                {
                    result = Worker.GetWorkerInstance().GetDataFieldByDorrinexID(_condition.TargetDorrinexID);
                }
                return result;
            }
            set
            {
                // Clearing the target stores an empty string, which the getter then reads back as
                // null.
                if (value != null)
                {
                    _condition.TargetDorrinexID = value.DorrinexID;
                }
                else
                {
                    _condition.TargetDorrinexID = "";
                }
            }
        }
    }
}
