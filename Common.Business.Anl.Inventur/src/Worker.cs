/*
 * Manages one Mandant's connection to the business library and the Fibu lookup, and uses it to
 * read and write the Inventur data of an Anl fiscal year. Most public methods open a fresh
 * connection with BeginConnection, select the Anl fiscal year through GetAnlProject and
 * GetFibuProject, work on that year's Inventur administration, and close the connection again in a
 * finally block. Inventory files are JSON encrypted with TextEncryption. The file password is
 * stored in the DefaultInventur, encrypted under a default InventurKey, and CreateInventurFileKey
 * turns it into the key for each file. Imports read such files, check the Mandant and the fiscal
 * year, and then create or update Inventur records and their entries, matched by app UUID and
 * entry key. The account-name cache and MandantBezeichnung stay across connections, while the
 * helper and the Fibu year exist only between BeginConnection and EndConnection.
 */
using Dorrinex.Business.ReWe.Base;
using Dorrinex.Configuration;
using Dorrinex.Framework.Base;
using Dorrinex.Security.Cryptography;
using Newtonsoft.Json;
using WeldeVia.Definitions;
using WeldeVia.Definitions.Anl;
using WeldeVia.Definitions.Fibu;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Common.Business.Anl.Inventur
{
  /// <summary>
  /// Each instance serves the single Mandant number given at construction and holds no connection
  /// until BeginConnection is called.
  /// </summary>
  public class Worker
  {
    private uint _mandantNr;
    public uint MandantNr
    {
      get
      {
        return _mandantNr;
      }
    }
    /// <summary>
    /// Set by GetMandant only while it is still empty, so it stays null until a Mandant has been
    /// loaded; SendMail uses it for the temp file name and the mail subject.
    /// </summary>
    public string MandantBezeichnung { get; private set; }

    /// <summary>
    /// A non-null value means a connection is open; GetMandant, the project getters and both
    /// GetWirtschaftsjahr overloads return null or throw while it is null.
    /// </summary>
    private BoLibraryConnectionHelper _weldeviaHelper;
    /// <summary>
    /// The current Fibu fiscal year fetched in BeginConnection, used as a fallback when the Fibu
    /// project has no current year; EndConnection disposes it through a cast to IDisposable.
    /// </summary>
    private Dorrinex.Business.ReWe.Base.IWirtschaftsjahr _aktFibuFibuWj = null;

    public Worker(uint mandantNr)
    {
      this._mandantNr = mandantNr;
    }

    /// <summary>
    /// Closes any open connection first, so repeated calls replace the helper instead of stacking a
    /// second one; it returns true whenever it does not throw.
    /// </summary>
    public bool BeginConnection()
    {
      EndConnection();
      
      this._weldeviaHelper = new BoLibraryConnectionHelper();
      // The Fibu instance is disposed after the lookup and only the year it returned is kept; if
      // GetFibu returns null, the field stays null and the lookups rely on the Fibu project alone.
      using (var iFibu = FibuFactory.GetFibu())
      {
        if (iFibu != null)
        {
          this._aktFibuFibuWj = iFibu.GetAktuellesWirtschaftsjahr((int)MandantNr);
        }
      }
      return true;
    }

    /// <summary>
    /// Skips fields that are already null, so it can be called with nothing open; nulling the
    /// fields keeps a second call from disposing the same objects twice.
    /// </summary>
    public void EndConnection()
    {
      if(this._weldeviaHelper != null)
      {
        this._weldeviaHelper.Dispose();
        this._weldeviaHelper = null;
      }
      if(this._aktFibuFibuWj != null)
      {
        ((IDisposable)this._aktFibuFibuWj).Dispose();
        this._aktFibuFibuWj = null;
      }
    }

    /// <summary>
    /// Either object alone counts as an open connection, so a connection without a Fibu year still
    /// reports true through the helper.
    /// </summary>
    public bool IsInConnection
    {
      get
      {
        return this._weldeviaHelper != null || this._aktFibuFibuWj != null;
      }
    }

    /// <summary>
    /// Never returns null: with no connection, or when the library finds no Mandant, it throws, so
    /// callers get either a Mandant or an exception.
    /// </summary>
    public IMandant GetMandant()
    {
      IMandant result = null;
      if(this._weldeviaHelper != null)
      {
        result = this._weldeviaHelper.BoLibrary.GetMandant(this._mandantNr, false);
        if (result != null)
        {
          // Only the first successful load stores the short name; later loads keep the stored
          // value.
          if (string.IsNullOrEmpty(this.MandantBezeichnung))
          {
            this.MandantBezeichnung = result.GetKurzbezeichnung();
          }
        }
      }
      if(result == null)
      {
        throw new Exception(string.Format("WeldeVia: Mandant {0} konnte nicht geladen werden", this._mandantNr));
      }
      return result;
    }

    /// <summary>
    /// Unlike GetAnlProject, it returns null instead of throwing when no connection is open or the
    /// cast fails, which lets callers fall back to the stored Fibu year.
    /// </summary>
    private IFibuProject GetFibuProject()
    {
      IFibuProject result = null;
      if(this._weldeviaHelper != null)
      {
        var rconnMandant = this.GetMandant();
        if(rconnMandant != null)
        { 
          // The as cast yields null when the project for this subject area is not an IFibuProject.
          result = rconnMandant.GetProject(ProjektSachgebiet.Fibu, 0) as IFibuProject;
        }
      }
      return result;
    }

    /// <summary>
    /// Throws when no connection is open or the Mandant has no asset accounting project, so callers
    /// can rely on a non-null result.
    /// </summary>
    private IAnlProject GetAnlProject()
    {
      IAnlProject result = null;
      if(this._weldeviaHelper != null)
      {
        var rconnMandant = this.GetMandant();
        if(rconnMandant != null)
        { 
          result = rconnMandant.GetProject(ProjektSachgebiet.AnlagenBuchhaltung, 0) as IAnlProject;
        }
      }
      if(result == null)
      {
        throw new Exception("Project Anlagenbuchhaltung konnte nicht geladen werden");
      }
      return result;
    }

    /// <summary>
    /// Maps the current Fibu year to the Anl year that FindWJ returns for the Fibu year's start
    /// date. The Fibu project's AktuellesWJ comes first and the year stored in BeginConnection
    /// second. A Fibu message is thrown when neither source exists, and an Anl message when no year
    /// is found or no connection is open.
    /// </summary>
    public IAnlWirtschaftsjahr GetWirtschaftsjahr()
    {
      IAnlWirtschaftsjahr result = null;
      if(this._weldeviaHelper != null)
      {
        var rconnAnlProj = this.GetAnlProject();
        var rconnFibuProj = this.GetFibuProject();

        if(rconnAnlProj != null)
        {
          if(this._aktFibuFibuWj != null || rconnFibuProj != null)
          {
            // Example: the Fibu project exists but its AktuellesWJ is null. If the stored Fibu
            // year is set, the else branch uses its Beginn; if it is null too, result stays null
            // and the Anl exception below is thrown.
            if(rconnFibuProj != null && rconnFibuProj.AktuellesWJ != null)
            {
              result = rconnAnlProj.FindWJ(rconnFibuProj.AktuellesWJ.Beginn);
            }
            else if(this._aktFibuFibuWj != null)
            {
              result = rconnAnlProj.FindWJ(this._aktFibuFibuWj.Beginn);
            }
          }
          else
          {
            throw new Exception("Das aktuelle Wirtschaftsjahr der Finanzbuchhaltung konnte nicht ermittelt werden");
          }
        }
      }
      if(result == null)
      {
        throw new Exception("Das aktuelle Wirtschaftsjahr der Anlagenbuchhaltung konnte nicht ermittelt werden");
      }
      return result;
    }
    /// <summary>
    /// Finds the Anl year for any date without using Fibu; imports and the portal scan call it with
    /// each file's own WjBeginn, and the message shows the date as dd.MM.yyyy.
    /// </summary>
    public IAnlWirtschaftsjahr GetWirtschaftsjahr(DateTime dateInWj)
    {
      IAnlWirtschaftsjahr result = null;
      if (this._weldeviaHelper != null)
      {
        var rconnAnlProj = this.GetAnlProject();
        if (rconnAnlProj != null)
        {
          result = rconnAnlProj.FindWJ(dateInWj);
        }
      }
      if (result == null)
      {
        throw new Exception(String.Format("Das Wirtschaftsjahr zum {0} der Anlagenbuchhaltung konnte nicht ermittelt werden", dateInWj.ToString("dd.MM.yyyy")));
      }
      return result;
    }

    /// <summary>
    /// Keyed by Fibu account number and never cleared by EndConnection; only non-empty names are
    /// stored, so an account without a name is looked up again on every call.
    /// </summary>
    private Dictionary<ulong, string> kontoBezCache = new Dictionary<ulong, string>();
    /// <summary>
    /// A cache hit returns without any connection; a miss needs an open connection, otherwise it
    /// throws.
    /// </summary>
    public string GetKontoBezeichnung(ulong fibuKonto)
    {
      string result = null;
      if(!this.kontoBezCache.TryGetValue(fibuKonto, out result))
      {
        if(!this.IsInConnection)
        {
          throw new Exception("Keine WeldeVia Transaktion offen");
        }

        var rconnFibuProj = this.GetFibuProject();
        if(rconnFibuProj != null && rconnFibuProj.AktuellesWJ != null)
        {
          // Tries the account in the current Fibu year first and, if it is not there, falls back
          // to the chart of accounts' Sachkonten valid at the year's start; each ?. step yields
          // null when a link is missing.
          var konto = rconnFibuProj.AktuellesWJ.GetKonto(fibuKonto);
          if(konto != null)
          {
            result = konto?.Kurzbezeichnung;
          }
          if(konto == null)
          {
            result = rconnFibuProj.AktuellesWJ.GetKontenrahmen()?.GetSachKonten(rconnFibuProj.AktuellesWJ.Beginn)?.GetKonto(fibuKonto)?.Kurzbezeichnung;
          }
        }
        else if(this._aktFibuFibuWj != null)
        {
          // This Fibu interface takes the account number as a double, so the ulong is converted
          // before the lookup.
          result = this._aktFibuFibuWj.GetKonto(Convert.ToDouble(fibuKonto), false)?.KurzBezeichnung;
        }
        if(!string.IsNullOrEmpty(result))
        {
          this.kontoBezCache.Add(fibuKonto, result);
        }
      }
      return result;
    }

    /// <summary>
    /// Returns the start and end of the Anl year chosen by GetWirtschaftsjahr(); without an open
    /// connection this throws.
    /// </summary>
    public void GetWjRange(out DateTime beginn, out DateTime ende)
    {
      var rconnFibuProj = this.GetWirtschaftsjahr();

      beginn = rconnFibuProj.Beginn;
      ende = rconnFibuProj.Ende;
    }

    /// <summary>
    /// Builds the key for an inventory file from one of two sources. The portal option uses a fixed
    /// built-in string directly as the password text. Otherwise the stored password is read from
    /// the DefaultInventur and first decrypted with a default InventurKey; if that decryption
    /// fails, the method returns null. A null stored password throws.
    /// </summary>
    private InventurKey CreateInventurFileKey(bool usePortalDefaultPassword)
    {
      string storedPasswordEncrypted = usePortalDefaultPassword ? 
        "<PORTAL_DEFAULT_PASSWORD>" :
        this.GetInventurFilePasswordEncrypted();
      if (storedPasswordEncrypted == null)
      {
        throw new Exception("Kein Passwort hinterlegt");
      }
      var enc = new TextEncryption(new InventurKey());
      string decryptedKey = storedPasswordEncrypted;
      // Short-circuit: with the portal option, DecryptStringToString is not called and
      // decryptedKey keeps the string assigned above.
      if (usePortalDefaultPassword || enc.DecryptStringToString(storedPasswordEncrypted, out decryptedKey))
      {
        var fileKey = new InventurKey();
        fileKey.SetPassword(decryptedKey);
        return fileKey;
      }
      return null;
    }

    /// <summary>
    /// The key comes from the stored user password, so calling this may open a connection through
    /// GetInventurFilePasswordEncrypted and leave it open.
    /// </summary>
    private string EncryptStringByUserPassword(string input)
    {
      string result = null;
      new TextEncryption(this.CreateInventurFileKey(false)).EncryptStringToString(input, out result);
      return result;
    }

    /// <summary>
    /// A null or unreadable result is treated by ReadInventurDataFromEncryptedFile as a sign that
    /// the file and stored passwords do not match.
    /// </summary>
    private string DecryptStringWithPassword(string input, bool usePortalDefaultPassword)
    {
      string result = null;
      new TextEncryption(this.CreateInventurFileKey(usePortalDefaultPassword)).DecryptStringToString(input, out result);
      return result;
    }

    /// <summary>
    /// The template returned by WriteWgLookUpFile is dropped here; only the file is produced.
    /// </summary>
    public void ExportWgLookUpFile(string filePath)
    {
      WriteWgLookUpFile(filePath);
    }

    /// <summary>
    /// Uses an open connection as it is; when none is open, it opens one and leaves it open for
    /// later calls. The value is returned still encrypted under the default InventurKey.
    /// </summary>
    public string GetInventurFilePasswordEncrypted()
    {
      bool beginnTrans = true;
      if(!this.IsInConnection)
      {
        this.BeginConnection();
      }
      var result = GetWirtschaftsjahr().GetInventurVerwaltung().DefaultInventur.GetEncryptedInventurFilePassword();
      if(!beginnTrans)
      {
        this.EndConnection();
      }
      return result;
    }

    /// <summary>
    /// Decrypts with the same default InventurKey that SetInventurFilePasswordUnencrypted uses to
    /// encrypt, so the two methods round-trip the plain password.
    /// </summary>
    public string GetInventurFilePasswordDecrypted()
    {
      var taskeyEncryptedString = this.GetInventurFilePasswordEncrypted();
      string result = null;
      new TextEncryption(new InventurKey()).DecryptStringToString(taskeyEncryptedString, out result);
      return result;
    }

    /// <summary>
    /// True for any non-empty stored value; as a side effect it may open a connection.
    /// </summary>
    public bool HasInventurFilePassword()
    {
      return !String.IsNullOrEmpty(this.GetInventurFilePasswordEncrypted());
    }

    /// <summary>
    /// Encrypts before connecting and throws only when encryption reports failure. BeginConnection
    /// replaces any connection the caller had open, and EndConnection closes it after the password
    /// is stored.
    /// </summary>
    public void SetInventurFilePasswordUnencrypted(string password)
    {
      string encrypted = null;
      if(new TextEncryption(new InventurKey()).EncryptStringToString(password, out encrypted))
      {
        if(this.BeginConnection())
        {
          var rconnWj = this.GetWirtschaftsjahr();
          if(rconnWj != null)
          {
            rconnWj.GetInventurVerwaltung().DefaultInventur.SetEncryptedInventurFilePassword(encrypted);
          }
          this.EndConnection();
          return;
        }
      }
      else
      {
        throw new Exception("Passwort konnte nicht verschlüsselt werden");
      }
    }

    /// <summary>
    /// Order: template.Create(this) gathers the data with this Worker, the JSON is serialized into
    /// memory, encrypted with the user password, and written in one call that replaces any existing
    /// file. The template is returned so SendMail can read its Wirtschaftsjahr.
    /// </summary>
    private DataInventarTemplate WriteWgLookUpFile(string filePath)
    {
      TextWriter writer = new StringWriter();
      JsonSerializer jser = new JsonSerializer();

      DataInventarTemplate template = new DataInventarTemplate();
      template.Create(this);
      jser.Serialize(writer, template);
      var encryptedWriteString = this.EncryptStringByUserPassword(writer.ToString());
      File.WriteAllText(filePath, encryptedWriteString);
      writer.Close();
      return template;
    }

    /// <summary>
    /// Writes the file into the temp folder, opens a mail dialog with it attached and deletes it
    /// afterwards. Only a MAPI result of 0 records the export date. With MandantBezeichnung still
    /// null, the concatenation gives the file name ".inv".
    /// </summary>
    public void SendMail()
    {
      string filePath = Path.Combine(Path.GetTempPath(), this.MandantBezeichnung + ".inv");
      var templateData = this.WriteWgLookUpFile(filePath);
      string subject = string.Format("Inventardaten {0} ({1})", this.MandantBezeichnung, templateData.Wirtschaftsjahr);
      var mapi = new SendFileTo.MAPI();
      mapi.AddAttachment(filePath);
      var res = mapi.SendMailPopup(subject, "");
      if(res == 0)
      {
        this.UpdateLastInventarDatenExportDate();
      }
      File.Delete(filePath);
    }

    /// <summary>
    /// Stores the local current time; ClearWjInventurData later resets this value to
    /// DateTime.MinValue.
    /// </summary>
    public void UpdateLastInventarDatenExportDate()
    {
      if(this.BeginConnection())
      {
        try
        {
          this.GetWirtschaftsjahr().GetInventurVerwaltung().SetLastInventarDatenExportDate(DateTime.Now);
        }
        finally
        {
          this.EndConnection();
        }
      }
    }

    /// <summary>
    /// Makes the same library call as GetLastPortalUploadDate but passes true where that method
    /// passes false.
    /// </summary>
    public DateTime? GetLastInventarDatenExportDate()
    {
      DateTime? result = null;
      if(this.BeginConnection())
      {
        try
        {
          result = this.GetWirtschaftsjahr().GetInventurVerwaltung().GetLastPortalUploadDate(true);
        }
        finally
        {
          this.EndConnection();
        }
      }
      return result;
    }

    public DateTime? GetLastPortalUploadDate()
    {
      DateTime? result = null;
      if (this.BeginConnection())
      {
        try
        {
          result = this.GetWirtschaftsjahr().GetInventurVerwaltung().GetLastPortalUploadDate(false);
        }
        finally
        {
          this.EndConnection();
        }
      }
      return result;
    }

    /// <summary>
    /// While the upload call runs, this Worker is reachable through the static
    /// DataInventarTemplate.TemporaryWorker, which is shared by all instances; it is cleared when
    /// the call returns.
    /// </summary>
    public bool DoPortalUpload()
    {
      bool result = false;
      if(this.BeginConnection())
      {
        try
        {
          DataInventarTemplate.TemporaryWorker = this;
          result = this.GetWirtschaftsjahr().GetInventurVerwaltung().DoPortalUpload();
          DataInventarTemplate.TemporaryWorker = null;
        }
        catch(Exception ex)
        {
          throw ex;
        }
        finally
        {
          this.EndConnection();
        }
      }
      return result;
    }

    /// <summary>
    /// The default-constructed first item is added before connecting, so a normal return has at
    /// least that entry even when the year holds no Inventur records.
    /// </summary>
    public List<InventurFilterItem> GetInventurFilterItems()
    {
      List<InventurFilterItem> result = new List<InventurFilterItem>();
      result.Add(new InventurFilterItem());

      if(this.BeginConnection())
      {
        try
        {
          var rconWj = this.GetWirtschaftsjahr();
          if(rconWj != null)
          {
            var det = rconWj.GetInventurVerwaltung();
            if(det != null)
            {
              foreach(var inv in det)
              {
                InventurFilterItem addFilter = new InventurFilterItem(
                  inv.GetMitarbeiter(),
                  inv.GetBezeichnung(),
                  inv.GetUUIDFromApp(),
                  inv.GetDatumErfasst(),
                  inv.GetStandort());
                result.Add(addFilter);
              }
            }
          }
        }
        finally
        {
          this.EndConnection();
        }
      }
      return result;
    }

    /// <summary>
    /// The year object is handed to BindInventur while the connection is open, and the connection
    /// closes as soon as the constructor returns.
    /// </summary>
    public BindInventur RefreshInventurAuswertung()
    {
      BindInventur result = null;
      if(this.BeginConnection())
      {
        try
        {
          var rconWj = this.GetWirtschaftsjahr();
          if(rconWj != null)
          {
            result = new BindInventur(rconWj, this);
          }
        }
        finally
        {
          this.EndConnection();
        }
      }
      return result;
    }

    /// <summary>
    /// Deletes each enumerated Inventur, then the DefaultInventur separately, then resets the
    /// export date to DateTime.MinValue.
    /// </summary>
    public void ClearWjInventurData()
    {
      if(this.BeginConnection())
      {
        try
        {
          var rconInventurVerwaltung = this.GetWirtschaftsjahr().GetInventurVerwaltung();
          foreach(var inv in rconInventurVerwaltung)
          {
            inv.DeleteInventur();
          }
          rconInventurVerwaltung.DefaultInventur.DeleteInventur();
          rconInventurVerwaltung.SetLastInventarDatenExportDate(DateTime.MinValue);
        }
        finally
        {
          this.EndConnection();
        }
      }
    }

    /// <summary>
    /// Compares only the calendar day; two times on the same day, such as 08:00 and 23:59, count as
    /// equal.
    /// </summary>
    private bool CompareDates(DateTime date1, DateTime date2)
    {
      return date1.Year == date2.Year && date1.Month == date2.Month && date1.Day == date2.Day;
    }

    /// <summary>
    /// The literal "ErstelltDatum" is checked as a quick sign that decryption produced the expected
    /// JSON before it is deserialized into DataInventur. Empty text, unknown text or a null result
    /// throws, so a normal return always carries data.
    /// </summary>
    private DataInventur ReadInventurDataFromEncryptedFile(string filePath, bool usePortalDefaultPassword)
    {
      JsonSerializer jser = new JsonSerializer();

      string encryptedFile = File.ReadAllText(filePath);
      string decryptedString = DecryptStringWithPassword(encryptedFile, usePortalDefaultPassword);

      if(String.IsNullOrEmpty(decryptedString) || !decryptedString.Contains("ErstelltDatum"))
      {
        throw new Exception(String.Format("Die Importdaten konnten nicht gelesen werden. Möglicherweise sind die Passwörter zur Dateiverschlüsselung nicht mehr synchron:{0}{0}{1}", Environment.NewLine, filePath));
      }
      TextReader reader = new StringReader(decryptedString);
      DataInventur importedInventurData = jser.Deserialize(reader, typeof(DataInventur)) as DataInventur;
      if (importedInventurData == null)
      {
        throw new Exception(String.Format("Importdaten konnten nicht gelesen werden {0}", filePath));
      }
      return importedInventurData;
    }

    /// <summary>
    /// Uses the user password and imports into the current Anl year; ImportInventur throws if the
    /// file's year range differs.
    /// </summary>
    public void ImportInventurJSONFile(string filePath)
    {
      if(this.BeginConnection())
      {
        try
        {
          var inventurDataFromZieldatei = this.ReadInventurDataFromEncryptedFile(filePath, false);
          if (inventurDataFromZieldatei != null)
          {
            var wj = this.GetWirtschaftsjahr();
            ImportInventur(inventurDataFromZieldatei, wj);
          }
        }
        finally
        {
          this.EndConnection();
        }
      }
    }

    /// <summary>
    /// One connection covers the whole list, and each item is matched to an Anl year by its own
    /// WjBeginn; the first exception ends the loop for the remaining items.
    /// </summary>
    public void ImportInventuren(List<DataInventur> inventuren)
    {
      if (this.BeginConnection())
      {
        try
        {
          foreach (var inv in inventuren)
          {
            var wj = this.GetWirtschaftsjahr(inv.WjBeginn);
            if (wj != null)
            {
              this.ImportInventur(inv, wj);
            }
            else
            {
              throw new Exception(String.Format("Das Wirtschaftsjahr zum {0} konnte nicht ermittelt werden: {1}", inv.WjBeginn, inv.FilePath));
            }
          }
        }
        finally
        {
          this.EndConnection();
        }
      }
    }

    /// <summary>
    /// Works as create-or-update: the Inventur is matched by app UUID, entries by their ID and
    /// label-less assets by InventurEntryKey, and missing ones are created. The Mandant number and
    /// the exact fiscal year start and end must match the file. A null wj does nothing, and without
    /// an open connection GetMandant throws.
    /// </summary>
    public void ImportInventur(DataInventur importData, IAnlWirtschaftsjahr wj)
    {
      if(wj != null)
      {
        if (this.GetMandant().MandantNr != importData.Mandant)
        {
          throw new Exception(String.Format("Falscher Mandant. Die Datei enthält Daten für den Mandanten {0}", importData.Mandant));
        }

        // Example: a file whose WjEnde differs by a single day from the year's Ende is rejected,
        // even if WjBeginn matches.
        if(wj.Beginn != importData.WjBeginn || wj.Ende != importData.WjEnde)
        {
          throw new Exception(String.Format("Falsches Wirtschaftsjahr. Die Datei enhält Daten für das Wirtschaftsjahr {0} - {1}",
            importData.WjBeginn.ToString("dd.MM.yyy"),
            importData.WjEnde.ToString("dd.MM.yyyy")));
        }

        var inventurVer = wj.GetInventurVerwaltung();
        IAnlInventur rconInventur = inventurVer.FindByAppUUID(importData.GUID);
        if(rconInventur == null)
        {
          inventurVer.CreateInventur(out rconInventur);
        }

        if(rconInventur != null)
        {
          rconInventur.SetUUIDFromApp(importData.GUID);
          // The label is the location's name when FindStandort finds one. Otherwise a missing or
          // non-positive number gives "Alle Standorte", and an unknown positive number is used as
          // text, so 7 becomes "7".
          var stand = wj.StandortVerwaltung.FindStandort(importData.StandortNummer.GetValueOrDefault());
          if(stand != null)
          {
            rconInventur.SetBezeichnung(stand.GetBezeichnung());
          }
          else
          {
            if(importData.StandortNummer.GetValueOrDefault() <= 0)
            {
              rconInventur.SetBezeichnung("Alle Standorte");
            }
            else
            { 
              rconInventur.SetBezeichnung(importData.StandortNummer.GetValueOrDefault().ToString());
            }
          }

          rconInventur.SetMitarbeiter(importData.Mitarbeiter);
          rconInventur.SetDatumErfasst(importData.ErstelltDatum);
          // The location is written only when the file has one; otherwise the stored value is
          // kept.
          if (importData.StandortNummer.HasValue)
          {
            rconInventur.SetStandort(importData.StandortNummer.Value);
          }
          // App status Übermittelt becomes Interne and Offen becomes Erfasst; any other value
          // leaves the stored status unchanged.
          switch (importData.Status)
          {
            case (int)BindInventur.InventurStatusEnum.Übermittelt:
              rconInventur.SetStatus(InventurStatusEnum.Interne);
              break;
            case (int)BindInventur.InventurStatusEnum.Offen:
              rconInventur.SetStatus(InventurStatusEnum.Erfasst);
              break;
          }
          foreach(var inventurDataEntry in importData.InventurEntryList)
          {
            var anlInventurEintrag = rconInventur.FindByKey(inventurDataEntry.ID);
            if(anlInventurEintrag == null)
            {
              rconInventur.CreateEintrag(out anlInventurEintrag);
            }
            else
            {
              // An existing entry with equal content is set to null so the block below skips it
              // and keeps its Geprueft flag; new or changed entries get Geprueft reset to false.
              if(inventurDataEntry.HasEqualContent(anlInventurEintrag))
              {
                anlInventurEintrag = null;
              }
            }
            if(anlInventurEintrag != null)
            {
              anlInventurEintrag.SetGeprueft(false);
              anlInventurEintrag.SetEintragKey(inventurDataEntry.ID);
              anlInventurEintrag.SetAnlagennummer(inventurDataEntry.Anlagennummer);
              anlInventurEintrag.SetDatumErfasst(inventurDataEntry.DatumErfasst);
              anlInventurEintrag.SetFibukonto(inventurDataEntry.Fibukonto);
              anlInventurEintrag.SetInventarnummer(inventurDataEntry.Inventarnummer);
              anlInventurEintrag.SetKommentar(inventurDataEntry.Kommentar);
              anlInventurEintrag.SetMenge(inventurDataEntry.Menge);
              if (inventurDataEntry.Standortnummer.HasValue)
              {
                anlInventurEintrag.SetStandortnummer(inventurDataEntry.Standortnummer.Value);
              }

              // Only NichtVorhanden and Gescannt are mapped; other values leave the entry's status
              // as it was.
              switch (inventurDataEntry.Status)
              {
                case DataInventurEntry.StatusEnum.NichtVorhanden:
                  anlInventurEintrag.SetStatus(InventurEintragStatusEnum.NichtVorhanden);
                  break;
                case DataInventurEntry.StatusEnum.Gescannt:
                  anlInventurEintrag.SetStatus(InventurEintragStatusEnum.Erfasst);
                  break;
              }
              anlInventurEintrag.SetZusatznummer(inventurDataEntry.Zusatznummer);
            }
          }

          if(importData.WgOhneEtikett != null)
          { 
            // The existing label-less records are fetched once, before the loop, and each file
            // item is matched against them by InventurEntryKey.
            var rconWgListOhneEtikett = rconInventur.GetWgListOhneEtikett();
            foreach(var wgErfasst in importData.WgOhneEtikett)
            {
              var existent = rconWgListOhneEtikett.Where(iter => wgErfasst.InventurEntryKey == iter.GetInventurEintragKey()).FirstOrDefault();
              if(existent == null)
              {
                rconInventur.CreateWgOhneEtikett(out existent);
              }

              if(existent != null)
              {
                existent.SetInventurEintragKey(wgErfasst.InventurEntryKey);
                existent.SetBezeichnung(wgErfasst.Kurzbezeichnung);
                if(wgErfasst.Standortnummer.HasValue)
                {
                  existent.SetStandort(wgErfasst.Standortnummer.Value);
                }
              }
            }
          }

          // Only data with a FilePath is moved to Backup after the import; CheckNewPortalFiles
          // sets that path, so imported portal files leave the scanned folder.
          if(!string.IsNullOrEmpty(importData.FilePath))
          {
            this.BackupFile(importData.FilePath);
          }
        }
      }
    }

    /// <summary>
    /// Moves the file into a "Backup" subfolder next to it and appends the current ticks. For
    /// example, C:\Inv\a.inventur becomes C:\Inv\Backup\a.inventur_&lt;ticks&gt;. The path must
    /// contain a directory separator, otherwise Substring throws.
    /// </summary>
    public void BackupFile(string filePath)
    {
      int Pos = filePath.LastIndexOf(Path.DirectorySeparatorChar);
      string path = filePath.Substring(0, Pos);
      path = Path.Combine(path, "Backup");
      if (!Directory.Exists(path))
      {
        Directory.CreateDirectory(path);
      }
      string newFilePath = filePath.Insert(Pos + 1, "Backup" + Path.DirectorySeparatorChar);
      newFilePath += "_" + DateTime.Now.Ticks.ToString();
      File.Move(filePath, newFilePath);

    }

    /// <summary>
    /// Looks up the asset by Fibu account, asset number and additional number in the current Anl
    /// year; without an open connection GetWirtschaftsjahr throws.
    /// </summary>
    public IWirtschaftsgut FindWirtschaftsgut(BindInventurEntry entry)
    {
      IWirtschaftsgut result = null;
      var rconWj = this.GetWirtschaftsjahr();
      if (rconWj != null)
      {
        result = rconWj.WirtschaftsgutVerwaltung.FindWirtschaftsgut(
            entry.DorrinexFibukonto,
            entry.DorrinexAnlNummer,
            entry.DorrinexZusatzNummer,
            0);
      }
      return result;
    }

    /// <summary>
    /// Prefers the inventory number from the count and then the one from the ledger data; with
    /// neither, the link uses the assigned Wg id. The connection is closed before the link is
    /// handed to the application, and the parameters in the built link are separated by '?'.
    /// </summary>
    public void ShowWirtschaftsgutInDorrinex(BindInventurEntry entry)
    {
      string sWjDate = "";
      string iNo = entry.InventurInventarnummer;
      if(string.IsNullOrEmpty(iNo))
      {
        iNo = entry.DorrinexInventarnummer;
      }

      if (this.BeginConnection())
      {
        try
        {
          var wj = this.GetWirtschaftsjahr();
          if (wj != null)
          {
            sWjDate = wj.Beginn.ToString("dd.MM.yyyy");
          }
        }
        finally
        {
          this.EndConnection();
        }
      }

      string uriString = "";
      if (string.IsNullOrEmpty(iNo))
      {
        uriString = string.Format("anl://wgut?mandant={0}?von={1}?wgid={2}?afavar=1", this.MandantNr, sWjDate, entry.ZugeordnetesWgId);
      }
      else
      {
        uriString = string.Format("anl://wgut?mandant={0}?von={1}?inventarnummer={2}?afavar=1", this.MandantNr, sWjDate, iNo);
      }
      ApplicationFactory.Application.HandleLink(uriString);
    }

    /// <summary>
    /// Lock and UnLock each open and close their own connection around the library call; Lock
    /// returns the library's result as it is.
    /// </summary>
    public bool Lock()
    {
      bool result = false;
      if(this.BeginConnection())
      {
        try
        {
          result = this.GetWirtschaftsjahr().GetInventurVerwaltung().LockInventurVerwaltung();
        }
        finally
        {
          this.EndConnection();
        }
      }
      return result;
    }

    public void UnLock()
    {
      if(this.BeginConnection())
      {
        try
        {
          this.GetWirtschaftsjahr().GetInventurVerwaltung().UnLockInventurVerwaltung();
        }
        finally
        {
          this.EndConnection();
        }
      }
    }

    /// <summary>
    /// Scans the top level of Server\MandantNr\Anl\Inventur for *.inventur files; for Mandant 12
    /// and server setting S, that is S\12\Anl\Inventur. Each file is decrypted with the portal
    /// password in parallel and given its location label. Files whose UUID already exists are
    /// flagged BereitsVorhanden. One connection spans the whole scan, and a throw in any worker
    /// surfaces from Parallel.ForEach as an AggregateException.
    /// </summary>
    public async Task<List<DataInventur>> CheckNewPortalFiles()
    {
      var inventuren = new List<DataInventur>();
      if(this.BeginConnection())
      {
        try
        {
          string filePath = ConfigValues.GetConfigValue(KnownConfigElement.Server);
          filePath = Path.Combine(filePath, this.MandantNr.ToString(), "Anl", "Inventur");
          if (Directory.Exists(filePath))
          {
            var files = Directory.EnumerateFiles(filePath, "*.inventur", SearchOption.TopDirectoryOnly);
            await Task.Run(() => Parallel.ForEach(files, file =>
            {
              DataInventur inv = this.ReadInventurDataFromEncryptedFile(file, true);
              if (inv != null)
              {
                inv.FilePath = file;
                var wj = this.GetWirtschaftsjahr(inv.WjBeginn);
                if (wj != null)
                {
                  if (inv.StandortNummer.HasValue)
                  {
                    inv.StandortBezeichnung = wj.StandortVerwaltung.FindStandort(inv.StandortNummer.GetValueOrDefault())?.GetBezeichnung();
                  }
                  else
                  {
                    inv.StandortBezeichnung = "Alle Standorte";
                  }
                  if (wj.GetInventurVerwaltung().FindByAppUUID(inv.GUID) != null)
                  {
                    inv.BereitsVorhanden = true;
                  }
                  // List<T> does not support concurrent Add, so the workers lock on the list
                  // itself; the resulting order follows completion, not enumeration.
                  lock (inventuren)
                  {
                    inventuren.Add(inv);
                  }
                }
                else
                {
                  throw new Exception(String.Format("Wirtschaftsjahr zum {0} nicht vorhanden: {1}", inv.WjBeginn.ToString("dd.MM.yyyy"), file));
                }
              }
            }));
          }
        }
        finally
        {
          this.EndConnection();
        }
      }
      return inventuren;
    }

    /// <summary>
    /// With entryOffenesWg, links the label-less entry to that asset and moves the asset from
    /// NichtErfassteWg to ErfassteWg in the bound view. With null, it removes the link, resets
    /// Geprueft on the asset's own entry if one exists, re-adds the asset to NichtErfassteWg
    /// flagged IsNichtInAppErfasst, and drops the entry from ErfassteWg by key.
    /// </summary>
    public bool WgZuordnen(BindInventur bindInventur, BindInventurEntry entryOhneEtikett, BindInventurEntry entryOffenesWg)
    {
      bool result = false;
      if(this.BeginConnection())
      {
        try
        {
          var wj = this.GetWirtschaftsjahr();
          if(wj != null)
          {
            var inv = wj.GetInventurVerwaltung().Find(entryOhneEtikett.DorrinexInventurId);
            if(inv != null)
            {
              var invEntry = inv.FindByKey(entryOhneEtikett.Key);
              if(invEntry != null)
              {
                if (entryOffenesWg != null)
                {
                  var rconWg = wj.WirtschaftsgutVerwaltung.FindWirtschaftsgut(entryOffenesWg.DorrinexFibukonto, entryOffenesWg.DorrinexAnlNummer, entryOffenesWg.DorrinexZusatzNummer, 0);
                  if (rconWg != null)
                  {
                    invEntry.SetZugeordnetesWg(rconWg);

                    entryOhneEtikett.RefreshDorrinexData(rconWg, wj, this);
                    entryOhneEtikett.IsDorrinexErfasst = true;

                    bindInventur.NichtErfassteWg.Remove(entryOffenesWg);

                    // The new view entry is built and then refreshed with the same year, asset and
                    // inventory entry before it is added.
                    var addneuErfasst = new BindInventurEntry(inv, invEntry, wj, rconWg, null, this);
                    addneuErfasst.RefreshData(wj, rconWg, null, invEntry, this);
                    bindInventur.ErfassteWg.Add(addneuErfasst);
                  }
                  else
                  {
                    throw new Exception(string.Format("Wirtschaftsgut konnte nicht ermittelt werden: {0}-{1}", entryOffenesWg.DorrinexFibukonto, entryOffenesWg.DorrinexAnlagennummer));
                  }
                }
                else
                {
                  // The linked asset id is read before SetZugeordnetesWg(null) clears it, because
                  // it is needed to restore that asset in the view.
                  var wgID = invEntry.GetZugeordnetesWgId();
                  invEntry.SetZugeordnetesWg(null);

                  entryOhneEtikett.RefreshDorrinexData(null, wj, this);
                  entryOhneEtikett.IsDorrinexErfasst = false;

                  var rconWgNichtErfasst = wj.WirtschaftsgutVerwaltung.FindWirtschaftsgutByID(wgID, 0);
                  if(rconWgNichtErfasst != null)
                  {
                    var rconInventurEntryNichtErfasst = inv.Find(rconWgNichtErfasst.FibuKonto, rconWgNichtErfasst.Nummer, rconWgNichtErfasst.ZusatzNummer);
                    if(rconInventurEntryNichtErfasst != null)
                    {
                      rconInventurEntryNichtErfasst.SetGeprueft(false);
                    }
                    var addnichtErfasst = new BindInventurEntry(inv, rconInventurEntryNichtErfasst, wj, rconWgNichtErfasst, null, this);
                    addnichtErfasst.IsNichtInAppErfasst = true;
                    bindInventur.NichtErfassteWg.Add(addnichtErfasst);
                  }

                  var entryErfasst = bindInventur.ErfassteWg.Find(iter => iter.Key == entryOhneEtikett.Key);
                  if(entryErfasst != null)
                  {
                    bindInventur.ErfassteWg.Remove(entryErfasst);
                  }
                }
              }
              else
              {
                throw new Exception("Der Inventureintrag konnte nicht ermittelt werden");
              }
            }
            else
            {
              throw new Exception("Inventur konnte nicht ermittelt werden");
            }
          }
        }
        finally
        {
          this.EndConnection();
        }
      }
      return result;
    }
  }
}
