namespace WeldeVia.Definitions
{
    /// <summary>
    /// Booking group with its number, name and option flags.
    /// </summary>
    public class Buchungskreis
    {
        #region Properties

        public int Nummer { get; set; }

        public string Bezeichnung { get; set; }

        public bool KostAnbindung { get; set; }

        public bool OPVerwaltung { get; set; }

        public bool UseColor { get; set; }
        /// <summary>
        /// Colour parts are only meaningful when UseColor is true.
        /// </summary>
        public short RGBColor_Red { get; set; }
        public short RGBColor_Green { get; set; }
        public short RGBColor_Blue { get; set; }

        #endregion
    }
}
