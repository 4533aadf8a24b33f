using System;

namespace TelroVo.OneClick.Connector.Model
{
    /// <summary>
    /// The <see cref="PortalUser"/> represents a user in the context of the corporate portal.
    /// </summary>
    public class PortalUser
    {
        /// <summary>
        /// The object identifier of the portal user. This is a unique identifier and will be used
        /// as the identifier corresponding to ``dorrinex online``.
        /// </summary>
        public Guid Id { get; set; }

        /// <summary>
        /// The profile identifier of the current profile.
        /// </summary>
        public Guid? ProfileId { get; set; }

        /// <summary>
        /// The type of the portal user.
        /// The valid values are <code>PORTALUSER</code>, <code>RPSUSER</code>.
        /// </summary>
        public string Type { get; set; }

     
        public string Name { get; set; }

        public string IdentityName { get; set; }
    }
}
