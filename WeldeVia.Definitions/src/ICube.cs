using System.Collections.Generic;

namespace WeldeVia.Definitions
{
    /// <summary>
    /// Abgriff auf aufgearbeitete digitale Daten.
    /// </summary>
    public interface ICube
    {
        /// <summary>
        /// Abgriff eines Werts.
        /// </summary>
        /// <param name="wert">der Rückgabewert</param>
        /// <param name="ident">die Identifikation</param>
        /// <param name="dimensions">weitere fachliche Dimensionen</param>
        /// <param name="periode">die Periode</param>
        int GetWert(ref decimal wert, CubeIdent ident, CubeDimensions dimensions, uint periode);


        /// <summary>
        /// Label of the cube item for the identifier.
        /// </summary>
        string GetBezeichnung(CubeIdent ident);
        /// <summary>
        /// Identifiers below the given one.
        /// </summary>
        List<CubeIdent> GetIdentList(CubeIdent ident);

    };
}
