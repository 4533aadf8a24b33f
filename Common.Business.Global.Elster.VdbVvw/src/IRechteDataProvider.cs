/*
 * Contract for loading, creating, saving, deleting and reorganising VdbVvw rights records. It also
 * builds new records from people or client lists and collects system messages, and implementers
 * must be disposable.
 */
namespace Common.Business.Global.Elster.VdbVvw
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Defines the <see cref="IRechteDataProvider" />
    /// </summary>
    public interface IRechteDataProvider : IDisposable
    {
        /// <summary>
        /// The variablen dictionary is passed through as string key/value settings for the load.
        /// </summary>
        IList<WeldeVia.Definitions.IVdbVvwRecht> LoadVdbVvwRechte(
            Dictionary<string, string> variablen);

        WeldeVia.Definitions.IVdbVvwRecht AddNewRecht();

        int DeleteRecht(WeldeVia.Definitions.IVdbVvwRecht vdbVvwRecht);

        int SaveRecht(WeldeVia.Definitions.IVdbVvwRecht vdbVvwRecht);

        int ReorganisiereRecht(
            WeldeVia.Definitions.IVdbVvwRecht vdbVvwRecht);

        /// <summary>
        /// Creates rights for the given persons, skipping those covered by ignoreList. isKanzlei
        /// selects the office variant.
        /// </summary>
        IList<WeldeVia.Definitions.IVdbVvwRecht> AddNewVdbVvwRechte(
            IEnumerable<PersonDataViewModel> personenListe,
            IEnumerable<WeldeVia.Definitions.IVdbVvwRecht> ignoreList,
            bool isKanzlei
            );

        /// <summary>
        /// Overload that takes client-or-office numbers instead of person view models.
        /// </summary>
        IList<WeldeVia.Definitions.IVdbVvwRecht> AddNewVdbVvwRechte(
            IEnumerable<MandantOrKanzlei> mandantNrListe,
            IEnumerable<WeldeVia.Definitions.IVdbVvwRecht> ignoreList);

        IList<string> GetSystemMessages();
    }
}
