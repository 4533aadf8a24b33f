using System;

namespace WeldeVia.Definitions
{
    /// <summary>
    /// Repräsentiert die Daten einer Kanzlei.
    /// </summary>
    public interface IKanzlei :  IDisposable
    {
        /// <summary>
        /// Die Kanzlei-Nr 
        /// </summary>
        UInt32 Nr { get; set;  }
        
        /// <summary>
        /// Kanzlei-Name 1
        /// </summary>
        string KanzleiName { get; }

        /// <summary>
        /// Kanzlei-Id
        /// </summary>
        UInt32? KanzleiId { get; set; }

        /// <summary>
        /// Anschrift
        /// </summary>
        Adresse GetAdresse();

        /// <summary>
        /// Kanzlei-Name 2
        /// </summary>
        string KanzleiName2 { get; }
        /// <summary>
        /// Kanzlei-Name 3
        /// </summary>
        string KanzleiName3 { get; }

    };

}
