using System;

namespace WeldeVia.Definitions
{
    /// <summary>
    /// Repräsentiert einen zugeordneten Ansprechpartner.
    /// </summary>
    public interface IAnsprechpartner : IDisposable
    {
        /// <summary>
        /// Liefert den Name_1 des zugeordneten Ansprechpartners
        /// </summary>
        string GetName1();

        /// <summary>
        /// Liefert den Name_2 des zugeordneten Ansprechpartners
        /// </summary>
        string GetName2();


    }
}
