namespace Common.Business.Global.QueueWatcher
{
    /// <summary>
    /// Das Ziel, für das ein Auftrag der Warteschlange bearbeitet wird; Protokollzeilen nennen es (ToString).
    /// </summary>
    public class Target
    {
    }
}
