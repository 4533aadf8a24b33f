/*
 * Wraps a data field for display in one of two ways: it holds the field itself, or it reads and
 * writes the field assigned to a source column, so catalog entries and column assignments share
 * one set of properties. The display getters fall back to an empty string, 0 or false when no
 * field is assigned. The setters of AfAVariante, ConnectedSourceFile, ConnectedColumnKey and
 * IdentificationField dereference DataField without a check, so they need an assigned field.
 * Copies get their own DataField built by CopyFrom, and the condition and mapping lists are new
 * wrappers over the field's own lists on each call.
 */
using Common.Business.Anl.ImportTool.Configuration;

namespace Common.App.Anl.ImportTool.Model
{
    /// <summary>
    /// Ein Datenfeld zur Anzeige: entweder ein Eintrag des Datenfeldkatalogs oder die Zuordnung einer
    /// Spalte der Quelldatei (Zeile 0 der Vorschau), deren Datenfeld dann an der Spalte steht.
    /// </summary>
    public class BindDataFieldItem
    {
        // Reihenfolge wie die Optionen in DlgAssignUsedDataField.
        public const int OPTION_ASSIGN_AS_ID_FIELD = 0;
        /// <summary>
        /// Option 1 has no case in IsOptionAvailable, so it reaches the default branch and counts
        /// as available.
        /// </summary>
        public const int OPTION_MOVE_DATAFIELD_SET = 1;
        public const int OPTION_ASSIGN_DATAFIELD_AS_OTHER_AFA_VARIANTE = 2;

        /// <summary>
        /// Read and written only while DataColumn is null; with a column, DataField goes to the
        /// column's AssignedDataField instead.
        /// </summary>
        private DataField _dataField;

        public BindDataFieldItem(DataField dataField)
        {
            _dataField = dataField;
        }

        /// <summary>
        /// Here _dataField stays null, so DataField is whatever the column has assigned at the
        /// moment, possibly null.
        /// </summary>
        public BindDataFieldItem(DataColumn dataColumn)
        {
            DataColumn = dataColumn;
        }

        /// <summary>
        /// Kopie mit eigenem Datenfeld, damit zwei Spalten nie dasselbe Datenfeld teilen.
        /// </summary>
        public BindDataFieldItem(BindDataFieldItem copyFrom)
        {
            // DataColumn is never set in this constructor, so CopyFrom writes the new field into
            // _dataField. The copy is therefore a column-less item even when copyFrom had a
            // column.
            CopyFrom(copyFrom);
            IsAlreadyAssignedAsTransferField = copyFrom.IsAlreadyAssignedAsTransferField;
        }

        public DataColumn DataColumn { get; }

        public DataField DataField
        {
            get { return DataColumn != null ? DataColumn.AssignedDataField : _dataField; }
            set
            {
                if (DataColumn != null)
                    DataColumn.AssignedDataField = value;
                else
                    _dataField = value;
            }
        }

        public string DorrinexID => DataField?.DorrinexID ?? string.Empty;
        public string Caption => DataField?.Caption ?? string.Empty;
        public string GroupName => DataField?.GroupName ?? string.Empty;
        public string ColumName => DataColumn?.ExternalDataColumnName ?? string.Empty;
        /// <summary>
        /// IsAssigned and FieldUse both depend on DataField, so with a column they follow the
        /// column's current assignment.
        /// </summary>
        public bool IsAssigned => DataField != null;
        public bool IsAlreadyAssignedAsTransferField { get; set; }
        public bool AllowConditions => DataField != null && DataField.AllowCondition;
        public bool AllowMultiAssignment => DataField != null && DataField.AllowMultiAssignment;

        /// <summary>
        /// 1 = Identifikationsfeld (verbindet Dateien), 0 = Übernahmefeld oder nicht zugeordnet.
        /// </summary>
        public int FieldUse => DataField != null && DataField.IsIdentificationField ? 1 : 0;

        /// <summary>
        /// Write-only, and it sets both flags to opposite values: true makes an identification
        /// field that is not a transfer field, false does the reverse.
        /// </summary>
        public bool IdentificationField
        {
            set
            {
                DataField.IsIdentificationField = value;
                DataField.IsTransferField = !value;
            }
        }

        public ulong AfAVariante
        {
            get { return DataField?.AfAVariante ?? 0; }
            set { DataField.AfAVariante = value; }
        }

        public string ConnectedSourceFile
        {
            get { return DataField?.ConnectedSourceFile; }
            set { DataField.ConnectedSourceFile = value; }
        }

        public string ConnectedColumnKey
        {
            get { return DataField?.ConnectedColumnKey; }
            set { DataField.ConnectedColumnKey = value; }
        }

        /// <summary>
        /// Builds a new wrapper on each read. Its constructor creates an empty ConditionList on the
        /// field when there is none, so reading this property can change the field.
        /// </summary>
        public BindDataFieldConditionList DataFieldConditions => DataField == null ? null : new BindDataFieldConditionList(DataField);

        /// <summary>
        /// Wertzuordnungen des Datenfelds; bei einem Feld mit festen Werten werden die Werte seiner Spalte in der
        /// Quelldatei, die noch keine Zuordnung haben, als leere Zuordnungen ergänzt.
        /// </summary>
        public BindDataFieldMappingList GetDataFieldMappings(BindSourceFile sourceFile)
        {
            if (DataField == null)
                return null;
            // Values from the source file are added only when a source file, a column and fixed
            // values are all present; catalog items get their existing mappings unchanged.
            if (sourceFile != null && DataColumn != null && DataField.AvailableValueMappings != null)
                DataField.ValueMappings.InitByExternalData(sourceFile.SourceFile, DataColumn);
            return new BindDataFieldMappingList(DataField);
        }

        public void CopyFrom(BindDataFieldItem copyFrom)
        {
            // A null field in copyFrom stays null; otherwise the new instance gets its values
            // through DataField.CopyFrom.
            DataField dataField = null;
            if (copyFrom.DataField != null)
            {
                dataField = new DataField();
                dataField.CopyFrom(copyFrom.DataField);
            }
            DataField = dataField;
        }

        public bool IsOptionAvailable(int option)
        {
            switch (option)
            {
                case OPTION_ASSIGN_AS_ID_FIELD:
                    return DataField != null && DataField.EnableOptionIdentificationField;
                case OPTION_ASSIGN_DATAFIELD_AS_OTHER_AFA_VARIANTE:
                    // Example: with AfAVariante 0, or with no field at all (the getter gives 0),
                    // option 2 is unavailable.
                    return AfAVariante != 0;
                default:
                    return true;
            }
        }

        public override string ToString()
        {
            // Caption gives an empty string when no field is assigned, so the item then shows
            // blank.
            return Caption;
        }
    }
}
