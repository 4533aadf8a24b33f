/*
 * Holds the columns of an import source as IColumn entries and merges, filters and looks them up.
 * Lookups match by external column name or by DorrinexID, and IndexedDataColumn entries also match
 * by Index. AddMerged drives MergeFrom and decides, for each incoming column, whether to merge its
 * assigned field into an existing column, replace an unassigned column or append it.
 * GetOnlyAssignedColumns and GetConnectionColumns return filtered lists that hold the same column
 * objects, not copies.
 */
using System;
using System.Collections.Generic;

namespace Common.Business.Anl.ImportTool.Configuration
{
    public class ColumnList : List<IColumn>
    {
        /// <summary>
        /// Feeds each entry of mergeFrom through AddMerged in order, so a later duplicate inside
        /// mergeFrom merges into the column added earlier in the same call.
        /// </summary>
        public void MergeFrom(ColumnList mergeFrom)
        {
            foreach (DataColumn iter in mergeFrom)
            {
                AddMerged(iter);
            }
        }

        /// <summary>
        /// Returns the first column whose ExternalDataColumnName equals name exactly and
        /// case-sensitively, or null if none matches or the match is not a DataColumn.
        /// </summary>
        public DataColumn FindByExternalNameOrNumber(String name)
        {
            return this.Find(delegate(IColumn colIter)
            {
                Boolean control = false;
                if (colIter.ExternalDataColumnName.Equals(name))
                {
                    control = true;
                }

                return control;
            }) as DataColumn;
        }

        public void AddMerged(DataColumn newCol)
        {
            IndexedDataColumn newIndCol = newCol as IndexedDataColumn;
            // An IndexedDataColumn matches only another IndexedDataColumn with the same Index, and
            // any other column matches by exact external name.
            DataColumn foundCol = this.Find(delegate(IColumn colIter)
            {
                Boolean control = false;
                if (newIndCol == null)
                {                   
                    if (newCol.ExternalDataColumnName.Equals(colIter.ExternalDataColumnName))
                    {
                        control = true;
                    }
                }
                else
                {
                    IndexedDataColumn column = colIter as IndexedDataColumn;
                    if (column != null)
                    {
                        if (newIndCol.Index == column.Index)
                        {
                            control = true;
                        }
                    }
                }

                return control;
            }) as DataColumn;
            
            // When both sides have a field, the existing column keeps its place and identity, and
            // its field absorbs the new one through MergeFrom.
            if (foundCol != null && foundCol.AssignedDataField != null && newCol.AssignedDataField != null)
            {
                foundCol.AssignedDataField.MergeFrom(newCol.AssignedDataField);
            }
            else if (foundCol != null && foundCol.AssignedDataField == null)
            {
                // When the existing column has no field, newCol takes over its slot, so the list
                // order stays the same.
                int index = IndexOf(foundCol);
                if (index >= 0 && index < Count)
                {
                    this[index] = newCol;
                }
            }
            else if (foundCol == null)
            {
                // With no counterpart, newCol is appended. An existing column with a field and a
                // newCol without one leaves the list unchanged.
                Add(newCol);
            }
        }

        /// <summary>
        /// Returns the DataColumn entries whose assigned field has both a non-empty
        /// ConnectedSourceFile and a non-empty ConnectedColumnKey.
        /// </summary>
        public List<IColumn> GetConnectionColumns()
        {
            return this.FindAll(delegate(IColumn colIter)
            {
                DataColumn dCol = colIter as DataColumn;
                if (dCol != null)
                {
                    if (dCol.AssignedDataField != null )
                    {
                        if ( (!String.IsNullOrEmpty(dCol.AssignedDataField.ConnectedSourceFile)) && 
                             (!String.IsNullOrEmpty(dCol.AssignedDataField.ConnectedColumnKey)) )
                        {
                            return true;
                        }
                    }
                }

                return false;
            });
        }

        /// <summary>
        /// Collects the columns with an assigned field, plus any column that those fields'
        /// conditions name by ColumnName, even if that column is unassigned.
        /// </summary>
        public ColumnList GetOnlyAssignedColumns()
        {
            ColumnList retVal = new ColumnList();
            Dictionary<String, Boolean> addedMap = new Dictionary<string, bool>();
            List<String> conditionColumns = new List<string>();

            foreach (DataColumn dataColIter in this)
            {
                if (dataColIter.AssignedDataField != null)
                {
                    retVal.Add(dataColIter);
                    // Dictionary.Add throws ArgumentException if two assigned columns share an
                    // external name.
                    addedMap.Add(dataColIter.ExternalDataColumnName, true);
                    if (dataColIter.AssignedDataField.ConditionList != null)
                    {
                        foreach (DataFieldCondition condIter in dataColIter.AssignedDataField.ConditionList)
                        {
                            conditionColumns.Add(condIter.ColumnName);
                        }
                    }
                }
            }

            // Example: assigned column A has a condition on column B. B is not in addedMap, so it
            // is looked up and appended once, and a second condition on B is skipped because B is
            // then marked.
            foreach (String iter in conditionColumns)
            {
                if (!addedMap.ContainsKey(iter))
                {
                    DataColumn cColumn = FindByExternalNameOrNumber(iter);
                    if (cColumn != null)
                    {
                        retVal.Add( cColumn );
                    }
                    // A name is marked even when no column was found, so a missing name is looked
                    // up only once.
                    addedMap[iter] = true;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Matches DorrinexID exactly. A DataColumn without an assigned field reports an empty
        /// string, so searching for an empty ID returns such a column.
        /// </summary>
        public IColumn GetColByDorrinexID(string dorrinexID)
        {
            return this.Find(delegate(IColumn colIter)
            {
                Boolean control = false;
                if (colIter.DorrinexID.Equals(dorrinexID))
                {
                    control = true;
                }

                return control;
            });
        }

        /// <summary>
        /// Same match as FindByExternalNameOrNumber, but returns the IColumn without casting, so
        /// entries that are not DataColumns are found too.
        /// </summary>
        public IColumn GetColByName(string name)
        {
            return this.Find(delegate (IColumn colIter)
                       {
                           if (colIter.ExternalDataColumnName.Equals(name))
                           {
                               return true;
                           }

                           return false;
                       });
        }
    }
}
