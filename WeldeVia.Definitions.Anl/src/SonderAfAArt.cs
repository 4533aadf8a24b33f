namespace WeldeVia.Definitions.Anl
{
    public enum SonderAfAArt
    {
        /// <summary>
        /// The default, meaning no special depreciation.
        /// </summary>
        keinSAfAArt,

        /// <summary>
        /// stattAfA replaces the regular depreciation, while zusAfA is added on top of it.
        /// </summary>
        stattAfA, 
        zusAfA,
        Par7g,
        // Namen, unter denen der Import (Common.Business.Anl.ImportTool) die Werte anspricht; Werte ab 100 kennt nur er
        KEINE = keinSAfAArt,
        ANSTELLE_NORMAL_AFA = stattAfA,
        ZUSAETZLICH_NORMAL_AFA = zusAfA,
        G7 = Par7g,
        BGB_MIETWOHNUNGSNEUBAU = 100,
        CSCHEDULE_ELEKTRO_NUTZFAHRZEUGE = 101
    }
}
