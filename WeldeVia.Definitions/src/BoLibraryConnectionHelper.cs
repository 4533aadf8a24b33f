/*
 * Opens a BO library connection on construction, locks it to get a context, and releases both in
 * Dispose. Creating it in a using block makes sure Dispose runs and the lock is released.
 */
using System;

namespace WeldeVia.Definitions
{
    public class BoLibraryConnectionHelper : IDisposable
    {
        #region Variables & properties

        public readonly IBOLibrary BoLibrary;


        readonly IContext _boLibContext;

        #endregion

        /// <summary>
        /// Default ist mit Context.
        /// </summary>
        public BoLibraryConnectionHelper()
        {
            // Detects the connection type only when none is stored yet; the result stays in
            // ResourceConnection.CurrentConnectionType, which later instances reuse.
            ResourceConnection.CurrentConnectionType = ResourceConnection.CurrentConnectionType ?? ResourceConnection.DetectConnectionType();

            BoLibrary = ResourceConnection.ConnectToLibrary();
            _boLibContext = BoLibrary.Lock();
        }

		/// <summary>
		/// Konstruktor mit Verbindungstyp und Anmeldedaten. Fehlen Benutzer oder Passwort, wird die Standardverbindung verwendet.
		/// </summary>
        public BoLibraryConnectionHelper(ResourceConnection.ConnectionType connectionType, string user, string password)
        {
            // A null or empty user or password falls back to the default connection, and
            // connectionType is then ignored.
            if (string.IsNullOrEmpty(user) || string.IsNullOrEmpty(password))
            {
                ResourceConnection.CurrentConnectionType = ResourceConnection.CurrentConnectionType ?? ResourceConnection.DetectConnectionType();

                BoLibrary = ResourceConnection.ConnectToLibrary();
            }
            else
            {
                BoLibrary = ResourceConnection.ConnectToLibrary(connectionType, user, password);
            }
            _boLibContext = BoLibrary.Lock();
        }

        /// <summary>
        /// Releases the locked context first, then closes and disposes the library, undoing the
        /// constructor's steps in reverse order.
        /// </summary>
        public void Dispose()
        {
			this._boLibContext.Dispose();
			this.BoLibrary.Close();
			this.BoLibrary.Dispose();
        }
    }
}
