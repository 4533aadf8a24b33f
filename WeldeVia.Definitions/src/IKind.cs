using System;

namespace WeldeVia.Definitions
{
    /// <summary>
    /// Definiert ein Interface für IKind.
    /// </summary>
    public interface IKind : IDisposable
    {
        /// <summary>
        /// Liefert den Kontakt.
        /// </summary>
        IKontakt Kontakt { get; set; }
    }
}
