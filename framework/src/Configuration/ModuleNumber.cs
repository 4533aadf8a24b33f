namespace Dorrinex.Configuration
{
    /// <summary>
    /// Programmteil, dem eine Einstellung oder ein Profilordner gehört. Die Werte folgen ProjektSachgebiet.
    /// </summary>
    public enum ModuleNumber
    {
        Global = 0,
        Framework = 1,
        Fibu = 6,
        ReWe = Fibu,
        Anl = 12,
        ANL = Anl,
        Anlagen = Anl,
        ImportTool = 112
    }
}
