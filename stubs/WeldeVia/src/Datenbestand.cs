// Stand-in for the data store of the accounting engine (weldevia.dll): all business objects of all
// clients as plain records in memory, read from an XML data file and written back to it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace weldevia
{
    /// <summary>
    /// Ein Datensatz: Art (Mandant, FibuWj, AnlWj, AfAVariante, Wg, WgVar, Bew, ...), Id, Mandant,
    /// übergeordneter Satz und die Werte als Texte.
    /// </summary>
    public sealed class Satz
    {
        public string Art;
        public ulong Id;
        public ulong Mandant;
        public ulong Eltern;
        public Dictionary<string, string> Werte = new Dictionary<string, string>();

        public string this[string name]
        {
            get { return Werte.TryGetValue(name, out var w) ? w : null; }
            set { if (value == null) Werte.Remove(name); else Werte[name] = value; }
        }

        public T Get<T>(string name, T vorgabe = default)
        {
            var text = this[name];
            if (text == null)
                return vorgabe;
            var typ = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (typ.IsEnum)
                return (T)Enum.Parse(typ, text);
            if (typ == typeof(DateTime))
                return (T)(object)DateTime.Parse(text, CultureInfo.InvariantCulture);
            return (T)System.Convert.ChangeType(text, typ, CultureInfo.InvariantCulture);
        }

        public int Set(string name, object wert)
        {
            this[name] = wert is DateTime d ? d.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)
                : wert == null ? null : System.Convert.ToString(wert, CultureInfo.InvariantCulture);
            return 0;
        }

        /// <summary>Schlüssel eines Werts, der je Wirtschaftsjahr geführt wird.</summary>
        public static string JeJahr(string name, DateTime wjBeginn)
        {
            return name + "@" + wjBeginn.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
        }

        /// <summary>Gilt ein je Jahr geführter Wert nicht für das Jahr, gilt der des letzten Vorjahres.</summary>
        public T GetBis<T>(string name, DateTime datum, T vorgabe = default)
        {
            var schluessel = Werte.Keys.Where(k => k.StartsWith(name + "@", StringComparison.Ordinal)
                    && string.CompareOrdinal(k.Substring(name.Length + 1), datum.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)) <= 0)
                .OrderBy(k => k, StringComparer.Ordinal).LastOrDefault();
            return schluessel == null ? vorgabe : Get(schluessel, vorgabe);
        }

        internal Satz Kopie()
        {
            return new Satz { Art = Art, Id = Id, Mandant = Mandant, Eltern = Eltern, Werte = new Dictionary<string, string>(Werte) };
        }
    }

    /// <summary>
    /// Der Datenbestand einer Datendatei; je Datei gibt es ihn einmal im Prozess, so dass
    /// BOLibrary und die Anl-Anbindung (Dorrinex.Cli.Anl) dieselben Sätze sehen.
    /// </summary>
    public sealed class Datenbestand
    {
        private static readonly Dictionary<string, Datenbestand> _geoeffnet = new Dictionary<string, Datenbestand>();
        private ulong _naechsteId = 1;
        private List<Satz> _sicherung;

        public string Pfad { get; private set; }
        public List<Satz> Saetze { get; private set; } = new List<Satz>();

        /// <summary>Mandant, mit dem zuletzt gearbeitet wurde (die Anl-Anbindung arbeitet auf ihm).</summary>
        public uint AktuellerMandant { get; set; }

        /// <summary>
        /// Pfad aus der Umgebungsvariable WELDEVIA_DATA, sonst data/engine.xml neben der Assembly.
        /// </summary>
        public static string StandardPfad()
        {
            var pfad = Environment.GetEnvironmentVariable("WELDEVIA_DATA");
            if (string.IsNullOrEmpty(pfad))
                pfad = Path.Combine(Path.GetDirectoryName(typeof(Datenbestand).Assembly.Location), "data", "engine.xml");
            return Path.GetFullPath(pfad);
        }

        public static Datenbestand Oeffnen(string pfad = null)
        {
            pfad = pfad ?? StandardPfad();
            lock (_geoeffnet)
            {
                if (!_geoeffnet.TryGetValue(pfad, out var bestand))
                {
                    bestand = new Datenbestand { Pfad = pfad };
                    bestand.Laden();
                    _geoeffnet.Add(pfad, bestand);
                }
                return bestand;
            }
        }

        private void Laden()
        {
            Saetze.Clear();
            if (!File.Exists(Pfad))
                return;
            var root = XDocument.Load(Pfad).Root;
            AktuellerMandant = (uint?)root.Attribute("AktuellerMandant") ?? 0;
            foreach (var e in root.Elements("Satz"))
            {
                var satz = new Satz
                {
                    Art = (string)e.Attribute("Art"),
                    Id = (ulong)e.Attribute("Id"),
                    Mandant = (ulong?)e.Attribute("Mandant") ?? 0,
                    Eltern = (ulong?)e.Attribute("Eltern") ?? 0,
                };
                foreach (var w in e.Elements("W"))
                    satz.Werte[(string)w.Attribute("k")] = w.Value;
                Saetze.Add(satz);
                _naechsteId = Math.Max(_naechsteId, satz.Id + 1);
            }
        }

        public void Speichern()
        {
            lock (this)
            {
                var root = new XElement("Datenbestand", new XAttribute("AktuellerMandant", AktuellerMandant),
                    Saetze.Select(s => new XElement("Satz", new XAttribute("Art", s.Art), new XAttribute("Id", s.Id),
                        new XAttribute("Mandant", s.Mandant), new XAttribute("Eltern", s.Eltern),
                        s.Werte.OrderBy(w => w.Key, StringComparer.Ordinal).Select(w => new XElement("W", new XAttribute("k", w.Key), w.Value)))));
                Directory.CreateDirectory(Path.GetDirectoryName(Pfad));
                new XDocument(root).Save(Pfad);
            }
        }

        public IEnumerable<Satz> Alle(string art, ulong mandant)
        {
            return Saetze.Where(s => s.Art == art && s.Mandant == mandant).ToList();
        }

        public IEnumerable<Satz> Kinder(string art, Satz eltern)
        {
            return Saetze.Where(s => s.Art == art && s.Eltern == eltern.Id).ToList();
        }

        public Satz Finde(ulong id)
        {
            return Saetze.FirstOrDefault(s => s.Id == id);
        }

        public Satz Neu(string art, ulong mandant, ulong eltern = 0)
        {
            var satz = new Satz { Art = art, Id = _naechsteId++, Mandant = mandant, Eltern = eltern };
            Saetze.Add(satz);
            return satz;
        }

        /// <summary>Nimmt einen erst später gespeicherten Satz (Id 0) mit neuer Id auf.</summary>
        public void Aufnehmen(Satz satz)
        {
            satz.Id = _naechsteId++;
            Saetze.Add(satz);
        }

        /// <summary>Löscht den Satz mit allen untergeordneten Sätzen.</summary>
        public void Loeschen(Satz satz)
        {
            foreach (var kind in Saetze.Where(s => s.Eltern == satz.Id).ToList())
                Loeschen(kind);
            Saetze.Remove(satz);
        }

        #region Transaktion

        private int _tiefe;

        public bool InTransaktion => _tiefe > 0;

        /// <summary>Verschachtelte Transaktionen zählen mit; gesichert wird bei der äußersten.</summary>
        public int BeginTransaktion()
        {
            if (_tiefe++ == 0)
                _sicherung = Saetze.Select(s => s.Kopie()).ToList();
            return 0;
        }

        public int CommitTransaktion()
        {
            if (_tiefe == 0)
                return -1;
            if (--_tiefe == 0)
            {
                _sicherung = null;
                Speichern();
            }
            return 0;
        }

        /// <summary>Stellt den Stand bei BeginTransaktion wieder her, in denselben Satz-Objekten.</summary>
        public int AbortTransaktion()
        {
            if (_tiefe == 0)
                return -1;
            _tiefe = 0;
            var alt = _sicherung.ToDictionary(s => s.Id);
            Saetze.RemoveAll(s => !alt.ContainsKey(s.Id));
            foreach (var satz in Saetze)
                satz.Werte = alt[satz.Id].Werte;
            var vorhanden = new HashSet<ulong>(Saetze.Select(s => s.Id));
            Saetze.AddRange(_sicherung.Where(s => !vorhanden.Contains(s.Id)));
            _sicherung = null;
            return 0;
        }

        #endregion
    }
}
