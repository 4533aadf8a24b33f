/*
 * Holds appointment metadata whose operation kind comes from the statically imported Enums.
 */
using System;

using static WeldeVia.Definitions.Enums;

namespace WeldeVia.Definitions
{
    public class PortalTerminMetadaten
    {
        public string Id { get; set; }
        public Guid NetworkMemberId { get; set; }
        public PortalTerminOperation Operation { get; set; }

        public string Betreff { get; set; }
        public string Ort { get; set; }
        public string Beschreibung { get; set; }
        public DateTime BeginntAm { get; set; }

        /// <summary>
        /// The only constructor, so callers must choose the PortalTerminOperation up front; the
        /// other properties start at their defaults.
        /// </summary>
        public PortalTerminMetadaten(PortalTerminOperation operation)
        {
            Operation = operation;
        }
    }
}
