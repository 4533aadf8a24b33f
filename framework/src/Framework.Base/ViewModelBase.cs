using System;
using System.ComponentModel;

namespace Dorrinex.Framework.Base
{
    /// <summary>
    /// Art der Akte, in der eine Sicht geöffnet wird.
    /// </summary>
    public enum AktenType
    {
        None,
        Mandant,
        Kanzlei
    }

    /// <summary>
    /// Grundklasse der Sichtmodelle: weiß, ob sie im Designer läuft.
    /// </summary>
    public class ViewModelBase : IDisposable
    {
        public bool IsDesignTime => LicenseManager.UsageMode == LicenseUsageMode.Designtime;

        public void Dispose()
        {
        }
    }
}
