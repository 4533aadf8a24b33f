using System;

namespace WeldeVia.Definitions.OneClickFakturaDaten
{
    #region ShoppingOptions
    /// <summary>
    /// Bit flags, so members may be combined, for example WithKanzlei | HasErrors = 0x5. Keep every
    /// new value to a single unused bit.
    /// </summary>
    [Flags]
    public enum ShoppingOptions:int
    {
        /// <summary>
        /// 00000000000000000000000000000001b zeigt an, dass ein Eintrag einer Kanzlei zugeordnet ist
        /// </summary>
        WithKanzlei = 0x00000001,

        /// <summary>
        /// 00000000000000000000000000000010b zeigt an, dass das OneClickMenue nicht zur Anzeige kommt (voruebergehende Deaktivierung)
        /// </summary>
        OneClickDeactivated = 0x00000002,

        /// <summary>
        /// 00000000000000000000000000000100b zeigt an, dass ein Fehler im Datenaustausch aufgetreten ist
        /// siehe auch IsErrorVerzeichnisnotfound
        /// </summary>
        HasErrors = 0x00000004,

        /// <summary>
        /// 00000000000000000000000000001000b zeigt an, dass gerade eine Werbeanzeige in Gang ist!
        /// </summary>
        AdsIsRunning = 0x00000008
    }
    #endregion
}
