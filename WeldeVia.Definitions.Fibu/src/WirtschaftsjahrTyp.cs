namespace WeldeVia.Definitions.Fibu
{
    /// <summary>
    /// Istjahr is 0, the default.
    /// </summary>
    public enum WirtschaftsjahrTyp
    {
        /// <summary>
        /// das aktuelle Buchungsjahr
        /// 
        /// im Bilanz-/Bwa-/Kkevergleich = AktuellesJahr
        /// </summary>
        Istjahr = 0,
        /// <summary>
        /// das geplante Buchungsjahr
        /// 
        /// im Bilanz-/Bwa-/Kkevergleich = VorjahresJahr
        /// </summary>
        Planjahr,
        /// <summary>
        /// das Jahr der Eröffnungsbilanz
        /// </summary>
        ErföfnungsBilanz
    }
}
