using System;

namespace WeldeVia.Definitions
{
    /// <summary>
    /// Dieses Interface repräsentiert einen einzelnen Aktionsjournaleintrag.
    /// </summary>
    public interface IActionJournalEntry : IDisposable
    {
        /// <summary>
        /// Das Objekt des Eintrags.
        /// </summary>
        ActionJournalCriteria.ObjectType ObjectType { get; }

        /// <summary>
        /// Die Aktion des Eintrags.
        /// </summary>
        ActionJournalCriteria.ActionType ActionType  { get; }

        /// <summary>
        /// Time at which the action was journaled.
        /// </summary>
        DateTime TimeStamp { get; }

        /// <summary>
        /// Identifies the object the action refers to.
        /// </summary>
        Guid ObjectGuid { get; }
    };
}
