namespace Dorrinex.Business.Base
{
    /// <summary>
    /// Rückgabewerte der Geschäftsobjekte: 0 ist Erfolg, alles andere ein Fehler.
    /// </summary>
    public static class Constants
    {
        public const int cErrOk = 0;
        public const int cErrFailed = -1;
    }

    /// <summary>
    /// Ein Objekt, das Änderungen in einer Klammer BeginUpdate/CommitUpdate oder AbortUpdate annimmt.
    /// </summary>
    public interface ISupportUpdate
    {
        int BeginUpdate();
        int CommitUpdate();
        int AbortUpdate();
        bool IsInUpdate { get; }
    }

    /// <summary>
    /// Ein Objekt, das für die Bearbeitung gesperrt werden kann.
    /// </summary>
    public interface ISupportLocking
    {
        int Lock();
        int UnLock();
        bool IsLocked { get; }
    }
}
