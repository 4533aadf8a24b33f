/*
 * Represents a source column identified by its external name and table, optionally mapped to a
 * DataField. DorrinexID passes through the field's ID and is empty while no field is assigned, so
 * lookups and validation see an unassigned column as an empty ID.
 */
using System;

namespace Common.Business.Anl.ImportTool.Configuration
{
    public class DataColumn : IColumn
    {
        public DataColumn(String columnName, String tableName)
        {
            ExternalDataColumnName = columnName;
            TableName = tableName;
        }

        public String ExternalDataColumnName
        {
            get;
            private set;
        }

        public String TableName
        {
            get;
            private set;
        }

        public DataField AssignedDataField
        {
            get;
            set;
        }

        public String DorrinexID
        {
            get
            {
                String retVal = String.Empty;

                if (AssignedDataField != null)
                {
                    retVal = AssignedDataField.DorrinexID;
                }

                return retVal;
            }
        }
    }
}
