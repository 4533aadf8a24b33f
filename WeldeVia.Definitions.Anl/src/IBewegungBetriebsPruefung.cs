using System.Collections.Generic;

namespace WeldeVia.Definitions.Anl
{
    /// <summary>
    /// BewegungItem vom Typ BetriebsPruefung und kann Vortrag aufnehmen
    /// </summary>
    public interface IBewegungBetriebsPruefung : IBewegung
    {
        /// <summary>
        /// BetriebspruefungsVortragAKHK
        /// </summary>
        List<VortragAKHKAbzug> AKHKAbzuege { get; }

        /// <summary>
        /// BetriebspruefungsVortragFoerderung
        /// </summary>
        List<VortragFoerderung> Foerderungen { get; }
    }
}
