/*
 * Carries the metadata of one Belegstapel: Guid identifiers for the stack, network member and
 * organization, creation and stack dates, a subject area, a label and the ReceiptType.
 */
using System;
using static WeldeVia.Definitions.Enums;


namespace WeldeVia.Definitions
{
    public class BelegstapelMetadaten
    {
        public Guid NetworkMemberId { get; set; }
        public Guid StapelId { get; set; }
        public DateTime Erstellung { get; set; }
        public DateTime Belegstapeldatum { get; set; }
        public string SachbereichId { get; set; }
        public string Bezeichnung { get; set; }
        public Guid OrganizationId { get; set; }
        public ReceiptType ReceiptType { get; set; }
    }
}
