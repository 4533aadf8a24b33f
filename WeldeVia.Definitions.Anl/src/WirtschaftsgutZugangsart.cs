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
        Privatevermoegen,
        // Namen, unter denen der Import (Common.Business.Anl.ImportTool) die Werte anspricht; Werte ab 100 kennt nur er
        WG_ZUGANGSART_KEINE = Keine
    }
}
