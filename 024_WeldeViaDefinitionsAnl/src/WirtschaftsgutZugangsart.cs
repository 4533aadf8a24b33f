namespace WeldeVia.Definitions.Anl
{
    public enum WirtschaftsgutZugangsart
    {
        Keine,
        Kauf,
        BestandsUebernahme,
        Schenkung,
        Teilzugang,
        Nachbelastung,
        Eigenfertigung,
        Privatevermoegen
    }
}
