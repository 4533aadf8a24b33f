namespace Common.Business.Anl.ImportTool.Convert
{
    /// <summary>
    /// Konvertierung Ende.
    /// </summary>
    public delegate void KonvertierungEndeEvent();
}
