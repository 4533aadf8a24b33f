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
        Kein
    }
}
