/*
 * Describes one option of a custom data field: its ID, caption, type, read-only flag and value,
 * read from and written to a param XML element. For the Combo type the value is not kept in _value
 * but expressed as the Selected flags of ComboItems, so both accessors of Value go through that
 * list. The type comes from the Type attribute text, which is kept verbatim and written back
 * unchanged. CustomDatafieldConfiguration creates instances from default XML, overlays saved
 * values through LoadXml and clones them with the copy constructor.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace Common.Business.Anl.ImportTool.Configuration
{
    public class CustomDataFieldParameter
    {
        private const String XML_ATT_DORRINEX_ID = "DorrinexID";
        private const String XML_ATT_TYPE = "Type";
        private const String XML_ATT_CAPTION = "Caption";
        private const String XML_ATT_READONLY = "ReadOnly";

        private const String XML_ELEMENT_COMBO_ITEM = "item";

        private const String TYPE_INTEGER = "TYPE_INT";
        private const String TYPE_STRING = "TYPE_STRING";
        private const String TYPE_PERCENT = "TYPE_PROZENT";
        private const String TYPE_BOOLEAN = "TYPE_BOOLEAN";
        private const String TYPE_COMBO = "TYPE_COMBO";
        private const String TYPE_DOUBLE = "TYPE_DOUBLE";

        /// <summary>
        /// No Type string maps to Date. An unknown Type string leaves ValueType at its previous
        /// value, which is Integer for a new instance.
        /// </summary>
        public enum ParamType
        {
            Integer,
            String,
            Percent,
            Boolean,
            Combo,
            Double,
            Date,
            // Namen der Oberfläche (Common.App.Anl.ImportTool) für dieselben Werte
            Bool = Boolean, Combobox = Combo, Decimal = Double
        }

        /// <summary>
        /// Holds the value for every type except Combo.
        /// </summary>
        private object _value;

        public String DorrinexID
        {
            get;
            set;
        }

        public String Caption
        {
            get;
            set;
        }

        public ParamType ValueType
        {
            get;
            set;
        }

        public Boolean ReadOnly
        {
            get;
            set;
        }

        /// <summary>
        /// Keeps the raw Type attribute text, so SaveXml writes back exactly what was read,
        /// including strings the switch does not know.
        /// </summary>
        private String ValueTypeString
        {
            get;
            set;
        }

        public object Value
        {
            get
            {
                object retObj = null;

                // For Combo, returns the first selected ComboItem, or null if none is selected or
                // ComboItems is null.
                if (this.ValueType == ParamType.Combo)
                {
                    if (this.ComboItems != null)
                    {
                        foreach (ComboItem item in this.ComboItems)
                        {
                            if (item.Selected)
                            {
                                retObj = item;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    retObj = _value;
                }

                return retObj;
            }
            set
            {
                // For Combo, selects each item whose DorrinexID equals that of the given ComboItem
                // and clears all others. A value that is not a ComboItem, such as null, or a null
                // list leaves the selection unchanged.
                if (this.ValueType == ParamType.Combo)
                {
                    if (this.ComboItems != null)
                    {
                        ComboItem setItem = value as ComboItem;
                        if (setItem != null)
                        {
                            foreach (ComboItem item in this.ComboItems)
                            {
                                if (item.DorrinexID.Equals(setItem.DorrinexID))
                                    item.Selected = true;
                                else
                                    item.Selected = false;
                            }
                        }
                    }
                }
                else
                {
                    _value = value;
                }
            }
        }

        public List<ComboItem> ComboItems
        {
            get;
            private set;
        }
        
        public CustomDataFieldParameter()
        {
        }

        /// <summary>
        /// Copies field by field. For Combo, assigning Value here does nothing because ComboItems
        /// is still null, so the selection arrives through the Selected flags of the copied items
        /// instead.
        /// </summary>
        public CustomDataFieldParameter(CustomDataFieldParameter copyFrom)
        {
            this.DorrinexID = copyFrom.DorrinexID;
            this.Caption = copyFrom.Caption;
            this.ValueType = copyFrom.ValueType;
            this.ValueTypeString = copyFrom.ValueTypeString;
            this.Value = copyFrom.Value;
            this.ReadOnly = copyFrom.ReadOnly;
            if (copyFrom.ComboItems != null)
            {
                if (this.ComboItems == null)
                    this.ComboItems = new List<ComboItem>();

                foreach (ComboItem citemIter in copyFrom.ComboItems)
                {
                    this.ComboItems.Add(new ComboItem(citemIter.Caption, citemIter.DorrinexID) { Selected = citemIter.Selected });
                }
            }
        }

        /// <summary>
        /// Reads the attributes first, so ValueType is set before the value is parsed by type.
        /// </summary>
        public void InitializeByStandardXML(XmlNode paramsNode)
        {
            XmlAttribute attIdFld = paramsNode.Attributes[XML_ATT_DORRINEX_ID];
            if (attIdFld != null)
            {
                this.DorrinexID = attIdFld.Value;
            }

            attIdFld = paramsNode.Attributes[XML_ATT_CAPTION];
            if (attIdFld != null)
            {
                this.Caption = attIdFld.Value;
            }

            attIdFld = paramsNode.Attributes[XML_ATT_TYPE];
            if (attIdFld != null)
            {
                ValueTypeString = attIdFld.Value;
                switch (attIdFld.Value)
                {
                    case TYPE_INTEGER: this.ValueType = ParamType.Integer;
                        break;
                    case TYPE_PERCENT: this.ValueType = ParamType.Percent;
                        break;
                    case TYPE_STRING: this.ValueType = ParamType.String;
                        break;
                    case TYPE_BOOLEAN: this.ValueType = ParamType.Boolean;
                        break;
                    case TYPE_COMBO: this.ValueType = ParamType.Combo;
                        break;
                    case TYPE_DOUBLE: this.ValueType = ParamType.Double;
                        break;
                    default:
                        break;
                }
            }

            attIdFld = paramsNode.Attributes[XML_ATT_READONLY];
            if (attIdFld != null)
            {
                // Only the text "1" means read-only; any other value that is present clears the
                // flag.
                if (attIdFld.Value.ToString().Equals("1"))
                {
                    this.ReadOnly = true;
                }
                else
                {
                    this.ReadOnly = false;
                }
            }

            switch(this.ValueType)
            {
                case ParamType.Boolean:
                        // A Boolean value is true only when the inner text is "1".
                        if (paramsNode.InnerText.Equals("1"))
                            this.Value = true;
                        else
                            this.Value = false;

                        break;
                case ParamType.Combo:
                        // Replaces any existing combo items. Child nodes lacking either attribute
                        // are skipped, as are text nodes, whose Attributes is null. An item is
                        // selected when its own inner text is "1".
                        this.ComboItems = new List<ComboItem>();
                        foreach (XmlNode comboNode in paramsNode.ChildNodes)
                        {
                            if (comboNode.Attributes != null)
                            {
                                XmlAttribute attAddID = comboNode.Attributes[XML_ATT_DORRINEX_ID];
                                XmlAttribute attCaption = comboNode.Attributes[XML_ATT_CAPTION];
                                if (attAddID != null && attCaption != null)
                                {
                                    string dorrinexID = attAddID.Value;
                                    ComboItem newItem = new ComboItem(attCaption.Value, dorrinexID);
                                    //lese den Inhalt des Elementes..
                                    newItem.Selected = comboNode.InnerText == "1" ? true : false;
                                    this.ComboItems.Add(newItem);
                                }
                            }                            
                        }
                        break;
                default:
                        // All other types, including Integer and Double, keep the inner text as a
                        // string, and consumers such as ConfigValidator convert it themselves.
                        this.Value = paramsNode.InnerText;
                        break;
            }
        }

        /// <summary>
        /// Saved XML and default XML share one format, so both go through the same reader.
        /// </summary>
        public void LoadXml(XmlNode paramNode)
        {
            InitializeByStandardXML(paramNode);
        }

        /// <summary>
        /// ReadOnly is written only when set. On load, a missing attribute leaves the flag at its
        /// current value, which is false for a new instance.
        /// </summary>
        public void SaveXml(XmlDocument document, XmlElement paramElement)
        {
            XmlAttribute attId = document.CreateAttribute(XML_ATT_DORRINEX_ID);
            attId.Value = this.DorrinexID;
            paramElement.Attributes.Append(attId);

            attId = document.CreateAttribute(XML_ATT_CAPTION);
            attId.Value = this.Caption;
            paramElement.Attributes.Append(attId);
            
            attId = document.CreateAttribute(XML_ATT_TYPE);
            attId.Value = ValueTypeString;
            paramElement.Attributes.Append(attId);

            if (this.ReadOnly)
            {
                attId = document.CreateAttribute(XML_ATT_READONLY);
                attId.Value = "1";
                paramElement.Attributes.Append(attId);
            }

            // Only selected combo items are written, so a saved combo parameter carries just its
            // selection, which CustomDatafieldConfiguration.LoadXml applies to the default list.
            if (this.ValueType == ParamType.Combo)
            {
                if (this.ComboItems != null)
                {
                    foreach (ComboItem citem in ComboItems)
                    {
                        if (citem.Selected)
                        {
                            citem.WriteToXml(document, paramElement);
                        }
                    }
                }
            }
            else
            {
                // A null value writes no inner text.
                if (Value != null)
                {
                    paramElement.InnerText = Value.ToString();
                }
            }
        }

        /// <summary>
        /// One choice of a Combo parameter. Caption and DorrinexID are fixed at construction, and
        /// only Selected changes.
        /// </summary>
        public class ComboItem
        {
            public String Caption
            {
                get;
                private set;
            }

            public String DorrinexID
            {
                get;
                private set;
            }

            public Boolean Selected
            {
                get;
                set;
            }

            public ComboItem(String caption, String dorrinexID)
            {
                this.Selected = false;
                this.Caption = caption;
                this.DorrinexID = dorrinexID;
            }

            /// <summary>
            /// Appends an item element with both attributes and "1" or "0" for Selected, the format
            /// InitializeByStandardXML reads.
            /// </summary>
            public void WriteToXml(XmlDocument document, XmlElement paramElement)
            {
                XmlElement citemElem = document.CreateElement(XML_ELEMENT_COMBO_ITEM);
                citemElem.SetAttribute(XML_ATT_DORRINEX_ID, DorrinexID);
                citemElem.SetAttribute(XML_ATT_CAPTION, this.Caption);
                citemElem.InnerText = (this.Selected) ? "1" : "0";
                paramElement.AppendChild(citemElem);
            }
        }
    }
}
