using System;

namespace WeldeVia.Definitions
{

    /// <summary>
    /// Interface zur Überprüfung der freigeschalteten <see cref="KnownBetaFeatures">Beta-Features</see>.
    /// </summary>
    /// <see cref="IBOLibrary.GetBetaFeatures"/>
    public interface IBetaFeatures : IDisposable
    {
        /// <summary>
        /// Prüft, ob das angegebene Beta-Feature freigeschaltet ist.
        /// </summary>
        /// <returns>
        /// - <c>true</c> wenn freigeschaltet.<br/>
        /// - <c>false</c> wenn nicht freigeschaltet.
        /// </returns>
        bool IstFreigeschaltet(KnownBetaFeatures betaFeature);
    }
}
