/*
 * Represents one filter value for a column, stored as a ulong when it is numeric and as a string
 * otherwise. FilterValue and ValueType report whichever form is set. FilterItemList builds items
 * from arrays of values for a DorrinexID looked up in a ColumnList.
 */
using System;
using System.Collections.Generic;

namespace Common.Business.Anl.ImportTool.Configuration
{
	public class FilterItem
	{
		private readonly string _stringValue;

		private readonly string _dorrinexID;

		private ulong? _longValue;

		public IColumn Column { get; set; }

		/// <summary>
		/// Returns "" only when neither form is set, which happens when the string constructor
		/// receives null; ValueType then gives typeof(object).
		/// </summary>
		public string FilterValue
		{
			get
			{
				if (_stringValue != null)
				{
					return _stringValue;
				}
				if (_longValue.HasValue)
				{
					return _longValue.ToString();
				}
				return "";
			}
		}

		public Type ValueType
		{
			get
			{
				if (_stringValue != null)
				{
					return typeof(string);
				}
				if (_longValue.HasValue)
				{
					return typeof(ulong);
				}
				return typeof(object);
			}
		}

		public string DorrinexID => _dorrinexID;

		public FilterItem(IColumn column, object filterValue)
		{
			// Text that parses as ulong is stored as a number, so "42" becomes 42UL, while "-1" or
			// "A1" stays a string.
			if (ulong.TryParse(filterValue.ToString(), out var result))
			{
				_longValue = result;
			}
			else
			{
				_stringValue = filterValue.ToString();
			}
			Column = column;
			_dorrinexID = column.DorrinexID;
		}

		/// <summary>
		/// The typed constructors take dorrinexID separately, so it can differ from
		/// Column.DorrinexID.
		/// </summary>
		public FilterItem(IColumn column, string dorrinexID, string filterValue)
		{
			_stringValue = filterValue;
			Column = column;
			_dorrinexID = dorrinexID;
		}

		public FilterItem(IColumn column, string dorrinexID, ulong filterValue)
		{
			_longValue = filterValue;
			Column = column;
			_dorrinexID = dorrinexID;
		}
	}
	public class FilterItemList : List<FilterItem>
	{
		/// <summary>
		/// Values are skipped when no column has dorrinexID.
		/// </summary>
		public void AddFilterList(ColumnList columnList, string dorrinexID, string[] values)
		{
			string[] array = values;
			foreach (string filterValue in array)
			{
				// The lookup gives the same column for every value.
				IColumn colByDorrinexID = columnList.GetColByDorrinexID(dorrinexID);
				if (colByDorrinexID != null)
				{
					Add(new FilterItem(colByDorrinexID, dorrinexID, filterValue));
				}
			}
		}

		public void AddFilterList(ColumnList columnList, string dorrinexID, ulong[] values)
		{
			ulong[] array = values;
			foreach (ulong filterValue in array)
			{
				IColumn colByDorrinexID = columnList.GetColByDorrinexID(dorrinexID);
				// Unlike the string overload, an item is added even when no column has dorrinexID,
				// leaving its Column null.
				Add(new FilterItem(colByDorrinexID, dorrinexID, filterValue));
			}
		}
	}
}
