/*
 * Mutable data bag of item metadata: Guid identifiers, several free-text strings, a creation
 * timestamp and two optional dates, with no logic or validation.
 */
using System;

namespace WeldeVia.Definitions
{
    public class PortaldatenMetadaten
    {
        public Guid Id { get; set; }

        public Guid NetworkMemberId { get; set; }
        public string NetworkMemberType { get; set; }
        public string NetworkMemberName { get; set; }

        public Guid OrganizationId { get; set; }

        public string MessageType { get; set; }
        public string ExternalKey { get; set; }
        public string Operation { get; set; }
        
        public string Sachbereich { get; set; }
        public string Betreff { get; set; }
        public string Notiz { get; set; }
        public DateTime Erstellung { get; set; }
        /// <summary>
        /// Termin and Periode are nullable, so their absence is null rather than a default date,
        /// unlike Erstellung.
        /// </summary>
        public DateTime? Termin { get; set; }
        public DateTime? Periode { get; set; }
        public string UserDataXml { get; set; }
    }
}
