namespace WeldeVia.Definitions.Anl
{
    public enum StatusWj
    {
        Offen,
        VorlaeufigAbgeschlossen,
        EndgueltigAbgeschlossen,
        /// <summary>
        /// Kein means no fiscal year status is set.
        /// </summary>
        Kein,
        // Namen, unter denen der Import (Common.Business.Anl.ImportTool) die Werte anspricht; Werte ab 100 kennt nur er
        Festgeschrieben = EndgueltigAbgeschlossen,
        Inaktiv = 100
    }
}
