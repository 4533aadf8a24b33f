/*
 * Carries status data for a message: the original report's Guid, plus status, error code, error
 * text, timestamp and MIME type as strings.
 */
using System;

namespace WeldeVia.Definitions
{
    public class DategoMessageLohnMetadaten
    {
        public Guid OriginalMeldungsId { get; set; }
        public string Status { get; set; }
        public string Fehlercode { get; set; }
        public string Fehlertext { get; set; }
        public string Zeitstempel { get; set; }
        public string MimeType { get; set; }
    }
}
