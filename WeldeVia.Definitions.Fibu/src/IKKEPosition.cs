/*
 * An IAuswPosition with Gliederung, XBRL taxonomy and dimension, a list of KKEWert values and its
 * definition.
 */
namespace WeldeVia.Definitions.Fibu
{
    using System.Collections.Generic;
    public interface IKKEPosition : IAuswPosition
    {
        string Gliederung { get; }
        string XBRLTaxonomie { get; }
        string XBRLDimension { get; }
        List<KKEWert> Bilanzwerte { get; }

        IAuswPositionDefinition GetDefinition();
    }
}
