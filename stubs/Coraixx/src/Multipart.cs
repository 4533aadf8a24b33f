// Stand-in for the ML document service: reads the one file part of a multipart/form-data request.
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace Coraixx
{
    /// <summary>
    /// Reads the whole body as Latin-1, splits it on the boundary, and returns the file name and
    /// bytes of the first part whose header names the field. It throws when there is no boundary or
    /// no such part.
    /// </summary>
    internal static class Multipart
    {
        internal sealed class Datei
        {
            public string Name;
            public byte[] Inhalt;
        }

        /// <summary>
        /// The part whose Content-Disposition names <paramref name="feld"/>; Latin-1 keeps every byte as one char.
        /// </summary>
        internal static Datei Lesen(HttpListenerRequest request, string feld)
        {
            var boundary = Regex.Match(request.ContentType ?? "", "boundary=\"?([^\";]+)\"?").Groups[1].Value;
            if (boundary.Length == 0)
                throw new InvalidDataException("No multipart boundary");
            var latin1 = Encoding.GetEncoding(28591);
            string body;
            using (var ms = new MemoryStream())
            {
                request.InputStream.CopyTo(ms);
                body = latin1.GetString(ms.ToArray());
            }
            foreach (var teil in body.Split(new[] { "--" + boundary }, StringSplitOptions.None))
            {
                int kopfEnde = teil.IndexOf("\r\n\r\n", StringComparison.Ordinal);
                if (kopfEnde < 0)
                    continue;
                string kopf = teil.Substring(0, kopfEnde);
                if (!Regex.IsMatch(kopf, "[; ]name=\"?" + Regex.Escape(feld) + "\"?(;|\\s|$)", RegexOptions.IgnoreCase))
                    continue;
                string inhalt = teil.Substring(kopfEnde + 4);
                if (inhalt.EndsWith("\r\n"))
                    inhalt = inhalt.Substring(0, inhalt.Length - 2);
                return new Datei
                {
                    Name = Regex.Match(kopf, "filename=\"?([^\";\\r\\n]+)\"?", RegexOptions.IgnoreCase).Groups[1].Value,
                    Inhalt = latin1.GetBytes(inhalt)
                };
            }
            throw new InvalidDataException("No part named " + feld);
        }
    }
}
