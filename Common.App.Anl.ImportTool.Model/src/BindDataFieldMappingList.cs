/*
 * Exposes a data field's value mappings as a bindable list of wrappers that grids can add rows to.
 * The list and the field's ValueMappings are kept in step: AddNew appends to both, and
 * RemoveEmptyItems prunes blank rows from both before raising a reset. Deleting rows, searching
 * and indexing are not offered to the bound control.
 */
using System;
using System.Collections.Generic;

using Common.Business.Anl.ImportTool.Configuration;
using System.ComponentModel;
using Dorrinex.Framework.Base;

namespace Common.App.Anl.ImportTool.Model
{
    public class BindDataFieldMappingList: List<BindDataFieldMapping>, IBindingList
    {
        private readonly DataField _dataField;

        public BindDataFieldMappingList(DataField dataField)
        {
            _dataField = dataField;
            this.Refresh();
        }
        
        /// <summary>
        /// Only the constructor calls this; it rebuilds every wrapper, so any cached parameter
        /// lists are lost.
        /// </summary>
        private void Refresh()
        {
            this.Clear();

            foreach (ValueMapping mapping in _dataField.ValueMappings)
            {
                this.Add(new BindDataFieldMapping(mapping));
            }
        }

        public void RemoveEmptyItems()
        {
            // Matches are gathered first and removed afterwards, since List<T> throws if it is
            // changed during its own foreach.
            List<BindDataFieldMapping> emptyMappings = new List<BindDataFieldMapping>();
            foreach (BindDataFieldMapping item in this)
            {
                // A row counts as empty when it has no external value and its caption, and so also
                // its DorrinexID, is empty.
                if (string.IsNullOrEmpty(item.ExternalValue) && string.IsNullOrEmpty(item.ToString()))
                {
                    emptyMappings.Add(item);
                }
            }
            foreach (BindDataFieldMapping item in emptyMappings)
            {
                this.Remove(item);
            }

            // The stored mappings are tested on ExternalValue and DorrinexID directly rather than
            // through the caption.
            List<ValueMapping> emptyValueMappings = new List<ValueMapping>();
            foreach (ValueMapping mapping in _dataField.ValueMappings)
            {
                if (string.IsNullOrEmpty(mapping.ExternalValue) && string.IsNullOrEmpty(mapping.DorrinexID))
                {
                    emptyValueMappings.Add(mapping);
                }
            }
            foreach (ValueMapping mapping in emptyValueMappings)
            {
                _dataField.ValueMappings.Remove(mapping);
            }

            // Copying the handler first keeps a subscriber that leaves between the check and the
            // call from causing a null reference.
            ListChangedEventHandler handler = ListChanged;
            if (handler != null)
            {
                handler(this, new ListChangedEventArgs(ListChangedType.Reset, -1));
            }
        }

        #region IBindingList Member

        /// <summary>
        /// Index, search and sort-state members throw NotSupportedException.
        /// </summary>
        public void AddIndex(PropertyDescriptor property)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The new mapping goes into the data field before it is wrapped, so edits to the new row
        /// land in the stored collection; no ListChanged is raised here.
        /// </summary>
        public object AddNew()
        {
            ValueMapping mapping = new ValueMapping();
            _dataField.ValueMappings.Add(mapping);

            BindDataFieldMapping aMapping = new BindDataFieldMapping(mapping);
            this.Add(aMapping);
            return aMapping;
        }

        public bool AllowEdit
        {
            get { return true; }
        }

        public bool AllowNew
        {
            get { return true; }
        }

        /// <summary>
        /// The bound control cannot delete rows; blank rows are removed through RemoveEmptyItems
        /// instead.
        /// </summary>
        public bool AllowRemove
        {
            get { return false; }
        }

        /// <summary>
        /// Property and direction are ignored; List&lt;T&gt;.Sort is called with the default
        /// comparer.
        /// </summary>
        public void ApplySort(PropertyDescriptor property, ListSortDirection direction)
        {
            this.Sort();
        }

        public int Find(PropertyDescriptor property, object key)
        {
            throw new NotSupportedException();
        }

        public bool IsSorted
        {
            get { return true; }
        }

        /// <summary>
        /// ListChanged is raised as a reset after RemoveEmptyItems, since change notification is
        /// reported as supported.
        /// </summary>
        public event ListChangedEventHandler ListChanged;

        public void RemoveIndex(PropertyDescriptor property)
        {
            throw new NotSupportedException();
        }

        public void RemoveSort()
        {
            throw new NotSupportedException();
        }

        public ListSortDirection SortDirection
        {
            get { throw new NotSupportedException(); }
        }

        public PropertyDescriptor SortProperty
        {
            get { throw new NotSupportedException(); }
        }

        public bool SupportsChangeNotification
        {
            get { return true; }
        }

        public bool SupportsSearching
        {
            get { return false; }
        }

        public bool SupportsSorting
        {
            get { return false; }
        }

        #endregion
    }
}
