namespace WeldeVia.Definitions.Anl
{
    public enum KostKreis
    {
        Kostenstellen,
        Kostentraeger,
        // Namen, unter denen der Import (Common.Business.Anl.ImportTool) die Werte anspricht; Werte ab 100 kennt nur er
        Kostenstelle = Kostenstellen,
        KostStelle = Kostenstellen,
        KostKreisKostenstelle = Kostenstellen,
        KKREIS_KOSTENSTELLEN = Kostenstellen,
        KostTraeger = Kostentraeger,
        KostKreisKostentraeger = Kostentraeger,
        KKREIS_KOSTENTRAEGER = Kostentraeger
    }
}
