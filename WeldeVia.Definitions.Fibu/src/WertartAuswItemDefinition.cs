/*
 * Value kind for an AuswItem definition, numbered explicitly from 0 to 8. Each member carries a
 * German DescriptionAttribute text for display. For example, Umsatz shows as Verkehrszahl and AB
 * as Anfangsbestand.
 */
namespace WeldeVia.Definitions.Fibu
{
    using System.ComponentModel;

    public enum WertartAuswItemDefinition
    {
        [Description("Saldo")]
        Saldo = 0,
        [Description("Soll-Verkehrszahl")]
        Soll = 1,
        [Description("Haben-Verkehrszahl")]
        Haben = 2,
        [Description("Anfangsbestand")]
        AB = 3,
        [Description("Sollsaldo")]
        SollSaldo = 4,
        [Description("Habensaldo")]
        HabenSaldo = 5,
        [Description("Verkehrszahl")]
        Umsatz = 6,
        [Description("Sollsaldo Verkehrszahlen")]
        VZSoll = 7,
        [Description("Habensaldo Verkehrszahlen")]
        VZHaben = 8
    }
}
