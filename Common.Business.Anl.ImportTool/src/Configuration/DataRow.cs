/*
 * Represents one imported row, mapping each column key to its raw value alongside the row's
 * ColumnList. The GetValue overloads find the value for a DorrinexID. A DataColumn key matches
 * through its assigned data field, AfA variant filter and conditions, and a condition can redirect
 * the column to another DorrinexID. A VistaDBCol key matches by DorrinexID alone. The typed
 * overloads use variant 0 and convert the raw object. AppendDataRow merges another row in, and
 * GetAfAVarianten collects variant numbers from row values or from field assignments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Business.Anl.ImportTool.Convert;

namespace Common.Business.Anl.ImportTool.Configuration
{
	public class DataRow : Dictionary<IColumn, object>
	{
		private string _identification;

		/// <summary>
		/// The constructor stores the given list itself, so columns added by AppendDataRow show up
		/// in that same ColumnList.
		/// </summary>
		public ColumnList Columns { get; set; }

		public DataRow(ColumnList columnList)
		{
			Columns = columnList;
		}

		/// <summary>
		/// Checks conditions and starts at the first key, returning the first match in the
		/// dictionary's enumeration order.
		/// </summary>
		public object GetValue(string dorrinexID, ulong afaVariante)
		{
			IColumn column = null;
			return GetValue(dorrinexID, afaVariante, checkCustomConditions: true, out column);
		}

		/// <summary>
		/// Without conditions the column always matches. Otherwise at least one condition must hold
		/// against the row's value in the named column, and a condition naming a missing column
		/// never holds. The first hit is returned unless a later hit targets vistaDBColDorrinexID,
		/// which then wins.
		/// </summary>
		public bool ValueMatchesConditions(DataColumn column, string vistaDBColDorrinexID, out DataFieldCondition dataFieldCondition)
		{
			dataFieldCondition = null;
			bool result = true;
			if (column.AssignedDataField.ConditionList != null && column.AssignedDataField.ConditionList.Count > 0)
			{
				result = false;
				foreach (DataFieldCondition condition in column.AssignedDataField.ConditionList)
				{
					bool flag = false;
					// Only the first key whose external name equals condition.ColumnName is
					// compared, because the break below ends the scan. Values are compared as
					// ToString text with ordinal, case-sensitive Equals; for example, Column
					// "Art", Equal, Value "A" holds for a row value "A" but not for "a".
					foreach (KeyValuePair<IColumn, object> item in this)
					{
						if (!item.Key.ExternalDataColumnName.Equals(condition.ColumnName))
						{
							continue;
						}
						switch (condition.CompareType)
						{
						case DataFieldCondition.CompareTypes.Equal:
							if (item.Value.ToString().Equals(condition.Value))
							{
								flag = true;
							}
							break;
						case DataFieldCondition.CompareTypes.NotEqual:
							if (!item.Value.ToString().Equals(condition.Value))
							{
								flag = true;
							}
							break;
						}
						break;
					}
					if (!flag)
					{
						continue;
					}
					if (dataFieldCondition == null)
					{
						dataFieldCondition = condition;
					}
					result = true;
					// A hit that targets the queried ID ends the search, so conditions after it
					// are not evaluated.
					if (!string.IsNullOrEmpty(condition.TargetDorrinexID) && condition.TargetDorrinexID.Equals(vistaDBColDorrinexID))
					{
						dataFieldCondition = condition;
						break;
					}
				}
			}
			return result;
		}

		public object GetValue(string dorrinexID, ulong afaVariante, bool checkCustomConditions, out IColumn column)
		{
			DataFieldCondition matchedCondition;
			return GetValue(dorrinexID, afaVariante, checkCustomConditions, null, out column, out matchedCondition);
		}

		/// <summary>
		/// With startAfterColumn, keys are skipped up to and including the one with the same
		/// external name, table name and DorrinexID, so repeated calls can step through further
		/// matches.
		/// </summary>
		public object GetValue(string dorrinexID, ulong afaVariante, bool checkCustomConditions, IColumn startAfterColumn, out IColumn column, out DataFieldCondition matchedCondition)
		{
			// While flag is false, keys are being skipped until startAfterColumn has been passed.
			bool flag = true;
			if (startAfterColumn != null)
			{
				flag = false;
			}
			column = null;
			matchedCondition = null;
			// Keys that are not DataColumns inherit this same table name below, so for them only
			// the external name and DorrinexID decide the match.
			string b = "";
			if (startAfterColumn is DataColumn dataColumn)
			{
				b = dataColumn.TableName;
			}
			foreach (IColumn key in base.Keys)
			{
				if (!flag)
				{
					string text = b;
					if (key is DataColumn dataColumn2)
					{
						text = dataColumn2.TableName;
					}
					// The matching key itself is skipped too, because the continue follows.
					if (key.ExternalDataColumnName.Equals(startAfterColumn.ExternalDataColumnName) && text.Equals(b) && key.DorrinexID.Equals(startAfterColumn.DorrinexID))
					{
						flag = true;
					}
					continue;
				}
				if (key is DataColumn dataColumn3)
				{
					if (dataColumn3.AssignedDataField == null)
					{
						continue;
					}
					// A zero on either side means no restriction. For example, a request for
					// variant 3 accepts fields with variant 0 or 3 and skips a field with variant
					// 5.
					if (afaVariante != 0)
					{
						ulong afAVariante = dataColumn3.AssignedDataField.AfAVariante;
						if (afAVariante != 0 && afAVariante != afaVariante)
						{
							continue;
						}
					}
					bool flag2 = false;
					DataFieldCondition matchedCondition2 = null;
					// With checkCustomConditions false, matchedCondition2 stays null and only
					// DorrinexID equality decides. The queried dorrinexID is passed on so that a
					// condition targeting it is preferred.
					if (!checkCustomConditions || ValueMatchesConditions(dataColumn3, dorrinexID, out matchedCondition2))
					{
						if (key.DorrinexID.Equals(dorrinexID))
						{
							flag2 = true;
							// A condition that redirects to another field removes this column from
							// its own field. Conversely, a condition that targets dorrinexID claims
							// a column assigned elsewhere.
							if (matchedCondition2 != null && !string.IsNullOrEmpty(matchedCondition2.TargetDorrinexID) && !matchedCondition2.TargetDorrinexID.Equals(dorrinexID))
							{
								flag2 = false;
							}
						}
						// Example: a column assigned to "X" with a matching condition targeting
						// "Y" is excluded for a query on "X" and returned for a query on "Y".
						if (!flag2 && matchedCondition2 != null && !string.IsNullOrEmpty(matchedCondition2.TargetDorrinexID) && matchedCondition2.TargetDorrinexID.Equals(dorrinexID))
						{
							flag2 = true;
						}
					}
					if (!flag2)
					{
						continue;
					}
					matchedCondition = matchedCondition2;
					column = key;
					return base[key];
				}
				// A VistaDBCol ignores the variant filter and conditions.
				if (key is VistaDBCol vistaDBCol && vistaDBCol.DorrinexID.Equals(dorrinexID))
				{
					column = key;
					return base[key];
				}
			}
			return null;
		}

		/// <summary>
		/// Matches on the assigned field's DorrinexID without checking conditions, and returns the
		/// first mapping list found.
		/// </summary>
		public ValueMappingList GetValueMapping(string dorrinexID)
		{
			foreach (IColumn key in base.Keys)
			{
				if (key is DataColumn dataColumn2 && dataColumn2.AssignedDataField != null && dataColumn2.AssignedDataField.DorrinexID.Equals(dorrinexID))
				{
					return dataColumn2.AssignedDataField.ValueMappings;
				}
			}
			return null;
		}

		public bool GetValue(out ulong value, string dorrinexID)
		{
			value = 0uL;
			bool result = false;
			object value2 = GetValue(dorrinexID, 0uL);
			if (value2 != null)
			{
				// The text is passed through TrimToNumericString before parsing. On failure
				// TryParse leaves value at 0 and false is returned.
				result = ulong.TryParse(VistaDBObject.TrimToNumericString(value2.ToString()), out value);
			}
			return result;
		}

		public bool GetValue(out int value, string dorrinexID)
		{
			value = 0;
			bool result = false;
			object value2 = GetValue(dorrinexID, 0uL);
			if (value2 != null)
			{
				// Text that is not numeric leaves value at 0 and returns false.
				try
				{
					value = global::System.Convert.ToInt32(value2);
					result = true;
				}
				catch (FormatException)
				{
				}
			}
			return result;
		}

		public bool GetValue(out decimal value, string dorrinexID)
		{
			value = 0m;
			bool result = false;
			object value2 = GetValue(dorrinexID, 0uL);
			if (value2 != null)
			{
				// decimal.TryParse uses the current culture, so which decimal separator is
				// accepted depends on that setting.
				result = decimal.TryParse(value2.ToString(), out value);
			}
			return result;
		}

		public bool GetValue(out string value, string dorrinexID)
		{
			value = "";
			bool result = false;
			object value2 = GetValue(dorrinexID, 0uL);
			if (value2 != null)
			{
				value = value2.ToString();
				result = true;
			}
			return result;
		}

		public bool GetValueMapped(out string value, string dorrinexID)
		{
			string value2 = "";
			value = "";
			// An unmapped value passes through unchanged. For example, raw "M" with a mapping
			// M→"12" yields "12", and raw "N" with no mapping yields "N".
			bool value3 = GetValue(out value2, dorrinexID);
			if (value3)
			{
				value = value2;
				ValueMappingList valueMapping = GetValueMapping(dorrinexID);
				if (valueMapping != null && valueMapping.Count > 0)
				{
					ValueMapping valueMapping2 = valueMapping.FindByExternalValue(value2);
					if (valueMapping2 != null)
					{
						value = valueMapping2.DorrinexID;
					}
				}
			}
			return value3;
		}

		public bool GetValue(out DateTime value, string dorrinexID)
		{
			value = DateTime.MinValue;
			bool result = false;
			object value2 = GetValue(dorrinexID, 0uL);
			if (value2 != null)
			{
				// The return value only reports that a value was found. Unparsable text leaves
				// value at DateTime.MinValue.
				DateTime.TryParse(value2.ToString(), out value);
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Keys already present keep this row's value. A column is added to Columns only when no
		/// column with its DorrinexID exists there.
		/// </summary>
		public void AppendDataRow(DataRow otherRow)
		{
			foreach (KeyValuePair<IColumn, object> item in otherRow)
			{
				if (!ContainsKey(item.Key))
				{
					Add(item.Key, item.Value);
					if (Columns.GetColByDorrinexID(item.Key.DorrinexID) == null)
					{
						Columns.Add(item.Key);
					}
				}
			}
		}

		public IList<ulong> GetAfAVarianten()
		{
			Dictionary<ulong, bool> dictionary = new Dictionary<ulong, bool>();
			// Reads the AFAVAR_ID and AFAVAR_NUMMER columns. A numeric value is used directly;
			// otherwise the text is mapped through ValueMappings and the mapped DorrinexID is
			// parsed, so raw "Steuer" mapped to "7" gives 7. Zeros are dropped and duplicates
			// collapse.
			foreach (IColumn item in Columns.Where((IColumn colIter) => colIter.DorrinexID.Equals("AFAVAR_ID") || colIter.DorrinexID.Equals("AFAVAR_NUMMER")))
			{
				if (!GetValue(out ulong value, item.DorrinexID) && item is DataColumn dataColumn2 && dataColumn2.AssignedDataField?.ValueMappings != null && GetValue(out string value2, item.DorrinexID))
				{
					ValueMapping valueMapping = dataColumn2.AssignedDataField.ValueMappings.FindByExternalValue(value2);
					if (valueMapping != null)
					{
						ulong.TryParse(valueMapping.DorrinexID, out value);
					}
				}
				if (value != 0L && !dictionary.ContainsKey(value))
				{
					dictionary.Add(value, value: true);
				}
			}
			// This fallback runs only when the row gave no nonzero variant.
			if (dictionary.Count == 0)
			{
				// Only DataColumn entries carry an assigned variant; other IColumn types are skipped.
				foreach (DataColumn column in Columns.OfType<DataColumn>())
				{
					if (column.AssignedDataField == null)
					{
						continue;
					}
					ulong afAVariante = column.AssignedDataField.AfAVariante;
					if (afAVariante != 0L && !dictionary.ContainsKey(afAVariante))
					{
						dictionary.Add(afAVariante, value: true);
					}
				}
			}
			return new List<ulong>(dictionary.Keys);
		}
	}
}
