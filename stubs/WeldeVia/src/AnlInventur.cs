// Stand-in for the engine's inventory administration of an asset fiscal year (IAnlInventurVerwaltung):
// the counts (inventories) of the year with their entries and items without label, the default count
// holding the encrypted file password, the dates of the last export and portal upload and the lock,
// over the records of Datenbestand. The portal upload asks the inventory library for its data
// (DataInventarTemplate.CreateForPortal) and puts it into the client's portal folder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;
using Dorrinex.Configuration;
using WeldeVia.Definitions.Anl;

namespace weldevia
{
    public partial class AnlWj
    {
        public IAnlInventurVerwaltung GetInventurVerwaltung() => new InventurVerwaltung(_bestand, this);
    }

    public class InventurVerwaltung : IAnlInventurVerwaltung
    {
        private readonly Datenbestand _bestand;
        private readonly AnlWj _wj;

        public InventurVerwaltung(Datenbestand bestand, AnlWj wj)
        {
            _bestand = bestand;
            _wj = wj;
        }

        private IEnumerable<Satz> Inventuren => _bestand.Kinder("Inventur", _wj.Satz);

        public bool LockInventurVerwaltung()
        {
            if (IsVerwaltungLocked())
                return false;
            _wj.Satz.Set("InventurGesperrt", true);
            return true;
        }

        public bool UnLockInventurVerwaltung()
        {
            _wj.Satz["InventurGesperrt"] = null;
            return true;
        }

        public bool IsVerwaltungLocked() => _wj.Satz.Get<bool>("InventurGesperrt");

        /// <summary>Die Standardinventur (nicht in der Aufzählung) entsteht beim ersten Zugriff.</summary>
        public IAnlInventur DefaultInventur
        {
            get
            {
                var satz = Inventuren.FirstOrDefault(s => s.Get<bool>("Standard"));
                if (satz == null)
                {
                    satz = _bestand.Neu("Inventur", _wj.Mandant, _wj.Satz.Id);
                    satz.Set("Standard", true);
                }
                return new Inventur(_bestand, satz);
            }
        }

        public int CreateInventur(out IAnlInventur inventur)
        {
            inventur = new Inventur(_bestand, _bestand.Neu("Inventur", _wj.Mandant, _wj.Satz.Id));
            return 0;
        }

        public IAnlInventur Find(ulong inventurId)
        {
            var satz = Inventuren.FirstOrDefault(s => s.Id == inventurId);
            return satz == null ? null : new Inventur(_bestand, satz);
        }

        public IAnlInventur FindByAppUUID(string uuid)
        {
            var satz = Inventuren.FirstOrDefault(s => !s.Get<bool>("Standard") && s["UUID"] == uuid);
            return satz == null ? null : new Inventur(_bestand, satz);
        }

        /// <summary>fileMode: der letzte Export der Inventardatei, sonst der letzte Portal-Upload.</summary>
        public DateTime? GetLastPortalUploadDate(bool fileMode) => _wj.Satz.Get<DateTime?>(fileMode ? "InventarExport" : "PortalUpload");

        public int SetLastInventarDatenExportDate(DateTime dateTime) => Inventur.SetZeit(_wj.Satz, "InventarExport", dateTime);

        /// <summary>
        /// Die Inventurbibliothek des Prozesses stellt die Inventardaten zusammen; sie gehen als JSON
        /// in den Portalordner des Mandanten (Server\Mandant\Anl\Inventur\Inventardaten.json).
        /// </summary>
        public bool DoPortalUpload()
        {
            var typ = AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => a.GetType("Common.Business.Anl.Inventur.DataInventarTemplate")).FirstOrDefault(t => t != null);
            if (typ == null)
                return false;
            var vorlage = Activator.CreateInstance(typ, true);
            if (!(bool)typ.GetMethod("CreateForPortal").Invoke(vorlage, new object[] { _wj.Mandant.ToString(CultureInfo.InvariantCulture) }))
                return false;
            var ordner = Path.Combine(ConfigValues.GetConfigValue(KnownConfigElement.Server), _wj.Mandant.ToString(CultureInfo.InvariantCulture), "Anl", "Inventur");
            Directory.CreateDirectory(ordner);
            using (var datei = File.Create(Path.Combine(ordner, "Inventardaten.json")))
                new DataContractJsonSerializer(typ).WriteObject(datei, vorlage);
            Inventur.SetZeit(_wj.Satz, "PortalUpload", DateTime.Now);
            return true;
        }

        public IEnumerator<IAnlInventur> GetEnumerator() =>
            Inventuren.Where(s => !s.Get<bool>("Standard")).Select(s => (IAnlInventur)new Inventur(_bestand, s)).ToList().GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Inventur : IAnlInventur
    {
        private readonly Datenbestand _bestand;
        private readonly Satz _satz;

        public Inventur(Datenbestand bestand, Satz satz)
        {
            _bestand = bestand;
            _satz = satz;
        }

        /// <summary>Zeitpunkte mit Uhrzeit (Satz.Set hält nur das Datum).</summary>
        internal static int SetZeit(Satz satz, string name, DateTime zeit)
        {
            satz[name] = zeit.ToString("o", CultureInfo.InvariantCulture);
            return 0;
        }

        private IEnumerable<Satz> Eintraege => _bestand.Kinder("InventurEintrag", _satz);

        public ulong GetID() => _satz.Id;
        public int SetUUIDFromApp(string uuid) => _satz.Set("UUID", uuid);
        public string GetUUIDFromApp() => _satz["UUID"];
        public int SetStandort(ulong standortNummer) => _satz.Set("Standort", standortNummer);
        public ulong GetStandort() => _satz.Get<ulong>("Standort");
        public int SetBezeichnung(string bezeichnung) => _satz.Set("Bezeichnung", bezeichnung);
        public string GetBezeichnung() => _satz["Bezeichnung"];
        public int SetMitarbeiter(string mitarbeiter) => _satz.Set("Mitarbeiter", mitarbeiter);
        public string GetMitarbeiter() => _satz["Mitarbeiter"];
        public int SetStatus(InventurStatusEnum status) => _satz.Set("Status", status);
        public InventurStatusEnum GetStatus() => _satz.Get("Status", InventurStatusEnum.Offen);
        public int SetDatumErfasst(DateTime datumErfasst) => SetZeit(_satz, "DatumErfasst", datumErfasst);
        public DateTime GetDatumErfasst() => _satz.Get<DateTime>("DatumErfasst");
        public string GetEncryptedInventurFilePassword() => _satz["Passwort"];
        public int SetEncryptedInventurFilePassword(string password) => _satz.Set("Passwort", password);

        /// <summary>Ein neuer Eintrag trägt bis zum Setzen eines App-Schlüssels seine Id als Schlüssel.</summary>
        public int CreateEintrag(out IAnlInventurEintrag eintrag)
        {
            var satz = _bestand.Neu("InventurEintrag", _satz.Mandant, _satz.Id);
            satz.Set("Key", satz.Id);
            eintrag = new InventurEintrag(satz);
            return 0;
        }

        public int CreateWgOhneEtikett(out IAnlInventurWgOhneEtikett angelegtesWg)
        {
            angelegtesWg = new InventurWgOhneEtikett(_bestand.Neu("WgOhneEtikett", _satz.Mandant, _satz.Id));
            return 0;
        }

        public IList<IAnlInventurWgOhneEtikett> GetWgListOhneEtikett() =>
            _bestand.Kinder("WgOhneEtikett", _satz).Select(s => (IAnlInventurWgOhneEtikett)new InventurWgOhneEtikett(s)).ToList();

        public IAnlInventurEintrag Find(ulong fibuKonto, ulong anlNummer, ulong zusatzNummer)
        {
            var satz = Eintraege.FirstOrDefault(s => s.Get<ulong>("Fibukonto") == fibuKonto && s.Get<ulong>("Anlagennummer") == anlNummer
                && s.Get<ulong>("Zusatznummer") == zusatzNummer);
            return satz == null ? null : new InventurEintrag(satz);
        }

        public IAnlInventurEintrag FindByKey(ulong key)
        {
            var satz = Eintraege.FirstOrDefault(s => s.Get<ulong>("Key") == key);
            return satz == null ? null : new InventurEintrag(satz);
        }

        public int DeleteInventur()
        {
            _bestand.Loeschen(_satz);
            return 0;
        }

        public IEnumerator<IAnlInventurEintrag> GetEnumerator() =>
            Eintraege.Select(s => (IAnlInventurEintrag)new InventurEintrag(s)).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class InventurEintrag : IAnlInventurEintrag
    {
        private readonly Satz _satz;
        public InventurEintrag(Satz satz) { _satz = satz; }

        public ulong GetEintragKey() => _satz.Get<ulong>("Key");
        public int SetEintragKey(ulong key) => _satz.Set("Key", key);
        public ulong GetZugeordnetesWgId() => _satz.Get<ulong>("ZugeordnetesWg");
        public int SetZugeordnetesWg(IWirtschaftsgut wg) => _satz.Set("ZugeordnetesWg", (wg as Wirtschaftsgut)?.Id);
        public bool IsGeprueft() => _satz.Get<bool>("Geprueft");
        public int SetGeprueft(bool geprueft) => _satz.Set("Geprueft", geprueft);
        public string GetInventarnummer() => _satz["Inventarnummer"];
        public int SetInventarnummer(string inventarNummer) => _satz.Set("Inventarnummer", inventarNummer);
        public ulong GetStandortnummer() => _satz.Get<ulong>("Standortnummer");
        public int SetStandortnummer(ulong nummer) => _satz.Set("Standortnummer", nummer);
        public int GetMenge() => _satz.Get<int>("Menge");
        public int SetMenge(int menge) => _satz.Set("Menge", menge);
        public InventurEintragStatusEnum GetStatus() => _satz.Get("Status", InventurEintragStatusEnum.Vorhanden);
        public int SetStatus(InventurEintragStatusEnum status) => _satz.Set("Status", status);
        public string GetKommentar() => _satz["Kommentar"];
        public int SetKommentar(string kommentar) => _satz.Set("Kommentar", kommentar);
        public DateTime GetDatumErfasst() => _satz.Get<DateTime>("DatumErfasst");
        public int SetDatumErfasst(DateTime erfasst) => Inventur.SetZeit(_satz, "DatumErfasst", erfasst);
        public ulong GetFibukonto() => _satz.Get<ulong>("Fibukonto");
        public int SetFibukonto(ulong konto) => _satz.Set("Fibukonto", konto);
        public ulong GetAnlagennummer() => _satz.Get<ulong>("Anlagennummer");
        public int SetAnlagennummer(ulong nummer) => _satz.Set("Anlagennummer", nummer);
        public ulong GetZusatznummer() => _satz.Get<ulong>("Zusatznummer");
        public int SetZusatznummer(ulong nummer) => _satz.Set("Zusatznummer", nummer);
    }

    public class InventurWgOhneEtikett : IAnlInventurWgOhneEtikett
    {
        private readonly Satz _satz;
        public InventurWgOhneEtikett(Satz satz) { _satz = satz; }

        public int SetBezeichnung(string bezeichnung) => _satz.Set("Bezeichnung", bezeichnung);
        public string GetBezeichnung() => _satz["Bezeichnung"];
        public int SetStandort(ulong standort) => _satz.Set("Standort", standort);
        public ulong GetStandort() => _satz.Get<ulong>("Standort");
        public ulong GetInventurEintragKey() => _satz.Get<ulong>("Key");
        public int SetInventurEintragKey(ulong key) => _satz.Set("Key", key);
    }
}
