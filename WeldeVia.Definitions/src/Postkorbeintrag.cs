/*
 * Describes one Postkorb entry: client, creator, creation time, type, direction, subject, optional
 * Sachgebiet, attached files as title and path pairs, and a free UserData object.
 */
using System;
using System.Collections.Generic;

namespace WeldeVia.Definitions
{
    public class Postkorbeintrag
    {
        public class Datei
        {
            public string Titel { get; set; }
            public string FullPath { get; set; }
        }

        public enum Richtung
        {
            Eingang,
            Ausgang,
            /// <summary>
            /// An alias with the same value as Eingang, so both names compare equal and parse to
            /// the same member.
            /// </summary>
            eingang = Eingang
        }

        public string ClientId { get; set; }
        public string Ersteller { get; set; }
        public DateTime Erstellung { get; set; }
        public string Typ { get; set; }
        public Richtung Art { get; set; }
        public string Betreff { get; set; }
        public ProjektSachgebiet? Sachgebiet { get; set; }
        public List<Datei> Dateien { get; set; }
        public Object UserData { get; set; }
    }
}
