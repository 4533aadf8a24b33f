using System;

namespace WeldeVia.Definitions
{
    /// <summary>
    /// Definiert ein Interface für allgemeine Information zum Mandanten Portal.
    /// </summary>
    public interface IPortalInformation : IDisposable
    {
        /// <summary>
        /// Reports whether the portal is activated.
        /// </summary>
        bool IsPortalActivated();

        /// <summary>
        /// Reports whether the portal can be reached.
        /// </summary>
        bool IsPortalAlive();

        /// <summary>
        /// Unlike the client-level lookup, this returns a non-nullable Guid.
        /// </summary>
        Guid GetPortalOrganizationId();

        /// <summary>
        /// Default queue; null when none is set.
        /// </summary>
        Guid? GetDefaultQueueId();

        /// <summary>
        /// Activation state of OneClick.
        /// </summary>
        Enums.OneClickActivationStatus GetOneClickActivationStatus();

        /// <summary>
        /// Activation state of the print service.
        /// </summary>
        Enums.PortalPrintservice GetPrintserviceActivationStatus();
    }

}
