namespace Common.Business.Anl.ImportTool;
    /// <summary>
    /// A column as used by the import: its DorrinexID target and its name in the external source.
    /// </summary>
    public interface IColumn
    {
        string DorrinexID { get; }
        string ExternalDataColumnName { get; }
    }
