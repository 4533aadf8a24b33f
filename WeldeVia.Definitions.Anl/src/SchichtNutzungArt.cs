namespace WeldeVia.Definitions.Anl
{
    public enum SchichtNutzungArt
    {
        Keine,
        Zweischichtig,
        Dreischichtig,
        Vierschichtig,
        FreierZuschlag,
        // Namen, unter denen der Import (Common.Business.Anl.ImportTool) die Werte anspricht; Werte ab 100 kennt nur er
        Undefiniert = Keine,
        SchichtNurEin25 = Zweischichtig,
        SchichtNurEin50 = Dreischichtig
    }
}
