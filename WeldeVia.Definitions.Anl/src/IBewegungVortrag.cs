using System.Collections.Generic;

namespace WeldeVia.Definitions.Anl
{
    /// <summary>
    /// BewegungItem vom Typ Vortrag und kann Vortrag aufnehmen
    /// </summary>
    public interface IBewegungVortrag : IBewegung
    {
        /// <summary>
        /// VortragTeilwertAfA
        /// </summary>
        decimal VortragTeilwertAfA { get; set; }

        /// <summary>
        /// AKHK
        /// </summary>
        decimal VortragAKHKAbzug { get; set; }

        /// <summary>
        /// Sammlung von Vortraegen vom Typ VortragAKHKAbzug
        /// </summary>
        List<VortragAKHKAbzug> AKHKAbzuege { get;}

        /// <summary>
        /// Sammlung von Vortraegen zu Foerderungen vom Typ VortragFoerderung
        /// </summary>
        List<VortragFoerderung> Foerderungen { get; }

        /// <summary>
        /// Sonderabschreibung
        /// </summary>
        VortragSonderAfA VortragSonderAfA { get; }
    }
}
