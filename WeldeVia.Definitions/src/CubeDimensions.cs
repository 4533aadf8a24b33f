namespace WeldeVia.Definitions
{
    /// <summary>
    /// Selects the slice of a cube value: time range, value kind, range and extraction mode.
    /// </summary>
    public class CubeDimensions
    {
        public CubeZeitraum Zeitraum { set; get; }

        public CubeWertart Wertart { set; get; }

        public CubeWertbereich Bereich { set; get; }

        public CubeWertabgriff Abgriff { set; get; }

        /// <summary>
        /// Initialisiert ein neues Feldobjekt mit den angegebenen Werten.
        /// </summary>
        /// <param name="zeitraum">Zeitraum</param>
        /// <param name="wertart">Wertart</param>
        /// <param name="bereich">Bereich</param>
        /// <param name="abgriff">Abgriff</param>
        public CubeDimensions(CubeZeitraum zeitraum, CubeWertart wertart, CubeWertbereich bereich, CubeWertabgriff abgriff)
        {
            Zeitraum = zeitraum;
            Wertart = wertart;
            Bereich = bereich;
            Abgriff = abgriff;
        }

        /// <summary>
        /// Initialisiert ein neues Feldobjekt mit den Standardwerten.
        /// </summary>
        public CubeDimensions()
        {
            // The parameterless defaults are Periode, Ist and Gesamt for both Bereich and Abgriff.
            Zeitraum = CubeZeitraum.Periode;
            Wertart = CubeWertart.Ist;
            Bereich = CubeWertbereich.Gesamt;
            Abgriff = CubeWertabgriff.Gesamt;
        }
    }
}
