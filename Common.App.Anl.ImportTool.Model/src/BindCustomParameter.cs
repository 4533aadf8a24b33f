/*
 * Adapts one custom data-field parameter for an editor row: its value type picks the control,
 * format string and input mask, and the expert-mode flag decides visibility. Combobox values are
 * exchanged as BindComboItem wrappers, which the Value getter creates around the stored item and
 * the setter unwraps again. The wrapped parameter holds all state, so every edit made here writes
 * straight into it.
 */
using System;
using System.Collections.Generic;

using DevExpress.XtraEditors.Mask;
using Common.Business.Anl.ImportTool.Configuration;
using Dorrinex.Framework.Base;

namespace Common.App.Anl.ImportTool.Model
{
    public class BindCustomParameter
    {
        public enum ControlType
        {
            TextBox, CheckBox, ComboBox
        }

        /// <summary>
        /// Wraps one combo entry so a list control shows its caption through ToString, while
        /// Selected reads and writes the entry itself.
        /// </summary>
        public class BindComboItem
        {
            private CustomDataFieldParameter.ComboItem _comboItem;

            public BindComboItem(CustomDataFieldParameter.ComboItem item)
            {
                _comboItem = item;
            }

            public CustomDataFieldParameter.ComboItem ComboItem
            {
                get
                {
                    return _comboItem;
                }
            }

            public string DorrinexID
            {
                get
                {
                    return _comboItem.DorrinexID;
                }
            }

            public bool Selected
            {
                get
                {
                    return _comboItem.Selected;
                }
                set
                {
                    _comboItem.Selected = value;
                }
            }

            public override string ToString()
            {
                return _comboItem.Caption;
            }
        }

        /// <summary>
        /// Built on the first ComboItems read and kept afterwards, so items added to the parameter
        /// later do not appear.
        /// </summary>
        private List<BindComboItem> _comboItemList;
        private readonly CustomDataFieldParameter _parameter;

        public BindCustomParameter(CustomDataFieldParameter parameter)
        {
            _parameter = parameter;
        }

        public string Caption
        {
            get
            {
                return _parameter.Caption;
            }
        }

        public Object Value
        {
            get
            {
                // A combobox parameter whose stored value is not a ComboItem, null included, reads
                // as null; each read returns a fresh wrapper, not an instance taken from
                // ComboItems.
                object result = null;

                if (_parameter.ValueType == CustomDataFieldParameter.ParamType.Combobox)
                {
                    if (_parameter.Value is CustomDataFieldParameter.ComboItem)
                    {
                        result = new BindComboItem(_parameter.Value as CustomDataFieldParameter.ComboItem);
                    }
                }
                else
                {
                    result = _parameter.Value;
                }

                return result;
            }
            set
            {
                // Wrappers are unwrapped to their ComboItem; any other value, null included, is
                // stored as given.
                BindComboItem comboBindItem = value as BindComboItem;
                if (comboBindItem != null)
                {
                    _parameter.Value = comboBindItem.ComboItem;
                }
                else
                {
                    _parameter.Value = value;
                }
            }
        }

        public ControlType ParamControlType
        {
            get
            {
                // Only Bool and Combobox get dedicated controls; Date and every other type fall
                // through to the text box.
                switch (_parameter.ValueType)
                {
                    case CustomDataFieldParameter.ParamType.Bool:
                        return ControlType.CheckBox;
                    case CustomDataFieldParameter.ParamType.Combobox:
                        return ControlType.ComboBox;
                    case CustomDataFieldParameter.ParamType.Integer:
                    case CustomDataFieldParameter.ParamType.Decimal:
                    case CustomDataFieldParameter.ParamType.Percent:
                    default:
                        return ControlType.TextBox;
                }
            }
        }

        public string FormatString
        {
            get
            {
                // Integer shows with no decimals, so 12.7 appears as 13. Percent multiplies by
                // 100, so 0.125 appears as about 12.50 % in the culture's style. Date uses the
                // short date pattern, and Decimal and other types get an empty string.
                string formatString = "";

                switch (_parameter.ValueType)
                {
                    case CustomDataFieldParameter.ParamType.Integer:
                        formatString = "f0";
                        break;
                    case CustomDataFieldParameter.ParamType.Percent:
                        formatString = "P";
                        break;
                    case CustomDataFieldParameter.ParamType.Date:
                        formatString = "d";
                        break;
                }

                return formatString;
            }
        }

        public MaskType FormatType
        {
            get
            {
                // Integer and Percent get a numeric mask; Decimal and Date stay unmasked.
                MaskType maskType = MaskType.None;
                switch (_parameter.ValueType)
                {
                    case CustomDataFieldParameter.ParamType.Integer:
                    case CustomDataFieldParameter.ParamType.Percent:
                        maskType = MaskType.Numeric;
                        break;
                }
                return maskType;
            }
        }

        public bool ReadOnly
        {
            get
            {
                return _parameter.ReadOnly;
            }
        }

        public List<BindComboItem> ComboItems
        {
            get
            {
                if(_comboItemList == null)
                {
                    _comboItemList = new List<BindComboItem>();

                    // A null item collection yields an empty list rather than null.
                    if(_parameter.ComboItems != null)
                    {
                        foreach(CustomDataFieldParameter.ComboItem item in _parameter.ComboItems)
                        {
                            _comboItemList.Add(new BindComboItem(item));
                        }
                    }
                }

                return _comboItemList;
            }
        }

        /// <summary>
        /// Only the parameter with DorrinexID OPT_AFA_VARIANTE is hidden outside expert mode; every
        /// other parameter is always visible.
        /// </summary>
        public bool IsVisible(bool expertMode)
        {
            bool result = true;

            if(_parameter.DorrinexID == "OPT_AFA_VARIANTE")
            {
                result = expertMode;
            }

            return result;
        }
    }
}
