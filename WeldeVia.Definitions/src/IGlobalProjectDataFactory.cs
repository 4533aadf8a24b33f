using System;

namespace WeldeVia.Definitions
{
    /// <summary>
    /// Factory für mandanten- und projektunabhängigen Datenzugriff.
    /// </summary>
    public interface IGlobalProjectDataFactory : IDisposable
    {
        /// <summary>
        /// Reports whether this factory is an abstract one.
        /// </summary>
        bool IsAbstract { get; }
    }
}
