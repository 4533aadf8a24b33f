using System;

namespace WeldeVia.Definitions
{
    /// <summary>
    /// Kontext für die IBO-Datenbankanbindung.
    /// </summary>
    public interface IContext : IDisposable
    {
        /// <summary>
        /// Gibt alle Ressourcen des Kontexts frei.
        /// </summary>
        void ReleaseAll();
    }
}
