namespace WeldeVia.Definitions.Anl
{
    public enum SchichtNutzungArt
    {
        Keine,
        Zweischichtig,
        Dreischichtig,
        Vierschichtig,
        FreierZuschlag
    }
}
