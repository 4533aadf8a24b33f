/*
 * Wraps one value mapping for grid editing, showing its caption and external value and exposing
 * its custom parameters as a lazily built list. The Assign methods change the stored mapping and
 * drop that cached list, so the next read rebuilds it from the new custom configuration.
 */
using System;
using System.Collections.Generic;

using Common.Business.Anl.ImportTool.Configuration;
using Dorrinex.Framework.Base;

namespace Common.App.Anl.ImportTool.Model
{
    public class BindDataFieldMapping
    {
        private readonly ValueMapping _mapping;
        /// <summary>
        /// Cached parameter list; it stays null while the mapping has no custom configuration.
        /// </summary>
        private BindCustomParameterList _customParameterList;

        public BindDataFieldMapping(ValueMapping mapping)
        {
            _mapping = mapping;
        }

        public string Caption
        {
            get
            {
                // Caption falls back to DorrinexID, then to an empty string; RemoveEmptyItems
                // relies on this through ToString.
                string result = "";

                if (!String.IsNullOrEmpty(_mapping.Caption))
                {
                    result = _mapping.Caption;
                }
                else if (!String.IsNullOrEmpty(_mapping.DorrinexID))
                {
                    result = _mapping.DorrinexID;
                }

                return result;
            }
        }

        public string ExternalValue
        {
            get
            {
                return _mapping.ExternalValue;
            }
            set
            {
                _mapping.ExternalValue = value;
            }
        }

        public List<BindCustomParameter> CustomParameterList
        {
            get
            {
                // Returns null, not an empty list, when there is no custom configuration.
                if (_customParameterList == null && _mapping.CustomConfiguration != null)
                {
                    _customParameterList = new BindCustomParameterList(_mapping.CustomConfiguration);
                }

                return _customParameterList;
            }
        }

        /// <summary>
        /// Copies from the other wrapper's underlying mapping, not from this wrapper's values.
        /// </summary>
        public void AssignStandardMapping(BindDataFieldMapping mapping)
        {
            _mapping.AssignStandardMapping(mapping._mapping);
            // The cache still wraps the old configuration's parameters, so it is dropped here.
            _customParameterList = null;
        }

        public void AssignValueMapping(string value)
        {
            _mapping.AssignValueMapping(value);
            _customParameterList = null;
        }

        public override string ToString()
        {
            return this.Caption;
        }
    }
}
