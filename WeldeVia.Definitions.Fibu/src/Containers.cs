namespace WeldeVia.Definitions.Fibu
{
    /// <summary>
    /// Container der Offenlegungsaufträge (IFibuGlobal.GetOffenlegungContainer).
    /// </summary>
    public interface IOffenlegungContainer : IAuftragContainer
    {
    }

    /// <summary>
    /// Container der Difin-Aufträge (IFibuGlobal.GetDifinContainer).
    /// </summary>
    public interface IDifinContainer : IAuftragContainer
    {
    }

    /// <summary>
    /// Container der Fibu-Aktionsjournaleinträge (IFibuActionJournalManager.GetContainer).
    /// </summary>
    public interface IFibuActionJournalContainer
    {
    }
}
