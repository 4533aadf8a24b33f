/*
 * Plain message record holding sender Guids, subject, text and its own Guid, without behavior or
 * validation.
 */
using System;

namespace WeldeVia.Definitions
{
    public class PortalnachrichtMetadaten
    {
        public Guid SenderNetworkMemberId { get; set; }
        public Guid SenderOrganizationId { get; set; }

        public string Betreff { get; set; }
        public string Text { get; set; }

        public Guid Id { get; set; }
    }
}
