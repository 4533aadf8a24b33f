/*
 * Describes one column mapping: the DorrinexID, which also serves as the external column name, the
 * object property it fills, the VistaDB type as text, a version and read, write and validation
 * flags. Every constructor goes through Init.
 */
namespace Common.Business.Anl.ImportTool.Convert
{
    public class VistaDBCol : IColumn
    {
        /// <summary>
        /// Defaults: external reads allowed and validation set to DifferenceCausesError; Nullable
        /// stays false.
        /// </summary>
        public VistaDBCol(string dorrinexID, string objPropertyName, string type, int version = 1, bool bWriteToVistaDB = true)
        {
            Init(dorrinexID, objPropertyName, type, version, bWriteToVistaDB, true, ValidationTypeEnum.DifferenceCausesError);
        }
        /// <summary>
        /// The only constructor that sets Nullable. It fixes version at 1 and then applies the flag
        /// after the chained constructor runs.
        /// </summary>
        public VistaDBCol(string dorrinexID, string objPropertyName, string type, bool nullable, bool bWriteToVistaDB = true)
            : this(dorrinexID, objPropertyName, type, 1, bWriteToVistaDB)
        {
            Nullable = nullable;
        }
        /// <summary>
        /// Sets every flag explicitly, including whether external data may be read and the
        /// validation mode.
        /// </summary>
        public VistaDBCol(string dorrinexID, string objPropertyName, string type, int version, bool bWriteToVistaDB, bool canReadFromExternalData, ValidationTypeEnum validationType)
        {
            Init(dorrinexID, objPropertyName, type, version, bWriteToVistaDB, canReadFromExternalData, validationType);
        }
        /// <summary>
        /// The first argument becomes DorrinexID, so it also serves as ExternalDataColumnName. The
        /// list is only stored here.
        /// </summary>
        public VistaDBCol(string vistaDbColName, string[] dorrinexIDList, string objPropertyName, string type, int version = 1)
        {
            Init(vistaDbColName, objPropertyName, type, version, true, true, ValidationTypeEnum.DifferenceCausesError);
            this.DorrinexIDList = dorrinexIDList;
        }
        /// <summary>
        /// Init never touches Nullable or DorrinexIDList, so those keep their defaults unless a
        /// specific constructor sets them.
        /// </summary>
        private void Init(string dorrinexID, string objPropertyName, string type, int version, bool bWriteToVistaDB, bool canReadFromExternalData, ValidationTypeEnum validationType)
        {
            this.DorrinexID = dorrinexID;
            this.Type = type;
            Version = version;
            ObjectPropertyName = objPropertyName;
            CanWriteToVistaDB = bWriteToVistaDB;
            AllowReadFromExternalData = canReadFromExternalData;
            ValidationType = validationType;
        }

        public string DorrinexID { get; set; }

        public string Type { get; set; }
        public string ObjectPropertyName { get; set; }

        public int Version { get; set; }

        public bool CanWriteToVistaDB {  get; set; }
        public bool Nullable { get; private set; }
        /// <summary>
        /// Null unless the list constructor was used.
        /// </summary>
        public string[] DorrinexIDList { get; private set; }

        public bool AllowReadFromExternalData {  get; private set; }
        /// <summary>
        /// Always equals DorrinexID, so changing DorrinexID also changes the external column that is
        /// read.
        /// </summary>
        public string ExternalDataColumnName {  get { return this.DorrinexID; } }

        public ValidationTypeEnum ValidationType { get; set; }

        /// <summary>
        /// Undefined is the first member, so default(ValidationTypeEnum) is Undefined; the
        /// constructors pass DifferenceCausesError unless the full constructor is given another
        /// value.
        /// </summary>
        public enum ValidationTypeEnum
        {
            Undefined,
            DifferenceCausesError,
            DifferenceCausesWarning,
            DifferenceOnlyOnOtherErrors
        }
    }
}
