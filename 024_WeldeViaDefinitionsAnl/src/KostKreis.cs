namespace WeldeVia.Definitions.Anl
{
    public enum KostKreis
    {
        Kostenstellen,
        Kostentraeger
    }
}
