namespace WeldeVia.Definitions
{
    /// <summary>
    /// Repräsentiert eine Bank.
    /// </summary>
    public interface IBank
    {
        /// <summary>
        /// Bankleitzahl
        /// </summary>
        ulong Bankleitzahl { get; }

        /// <summary>
        /// Bezeichnung der Bank
        /// </summary>
        string Bezeichnung { get; }

        /// <summary>
        /// SWIFT-BIC
        /// </summary>
        string SwiftBic { get; }
    }
}
