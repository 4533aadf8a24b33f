using System.Collections.Generic;

namespace WeldeVia.Definitions
{
    /// <summary>
    /// Transmission handler that adds management of the security key.
    /// </summary>
    public interface IElster : IAuftragHandler
    {
        /// <summary>
        /// Neue Pin für Sicherheitsschlüssel setzen.
        /// </summary>
        /// <param name="OldPin">die alte Pin</param>
        /// <param name="NewPin">die neue Pin</param>
        int ChangePassword(string OldPin, string NewPin);

        /// <summary>
        /// Neuer Sicherheitsschlüssel.
        /// </summary>
        /// <param name="Password">die Pin</param>
        /// <param name="Name">Kanzleiname</param>
        /// <param name="PLZOrt">Kanzleiort</param>
        /// <param name="Strasse">Kanzleistrasse mit Hausnummer</param>
        /// <param name="EMail">E-Mail-Adresse</param>
        /// <param name="fehler">Rückgabe möglicher Fehler</param>
        int CreateKey(string Password, string Name, string PLZOrt, string Strasse, string EMail, ref IList<string> fehler);
    }

}
