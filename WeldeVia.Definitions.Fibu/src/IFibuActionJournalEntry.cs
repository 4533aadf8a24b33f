namespace WeldeVia.Definitions.Fibu
{
    /// <summary>
    /// Journal entry that can resolve the booking objects it refers to; each Try method returns
    /// false when the entry has no such reference.
    /// </summary>
    public interface IFibuActionJournalEntry : IActionJournalEntry
    {
        /// <summary>
        /// Gets the instance of corresponding fibu project and FY
        /// </summary>
        /// <param name="fibuProject">the fibu project</param>
        /// <param name="wj">the corresponding fiscal year</param>
        bool TryGetFirmenstamm(out IFibuProject fibuProject, out IWirtschaftsjahr wj);

        /// <summary>
        /// Returns false when the entry does not refer to a booking.
        /// </summary>
        bool TryGetBuchung(out IBuchung buchung);

        bool TryGetKonto(out IKonto konto);
    }
}
