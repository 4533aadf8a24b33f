using System;
using System.Collections.Generic;

#nullable enable
namespace Dorrinex.BusinessModel.Anl.AnlConnect
{
  /// <summary>
  /// Kinds of value read or written through IIab.GetWert and SetWert, grouped as opening, formation
  /// under 7g(1), release under 7g(2) and 7g(3), and closing, once for acquisition cost and once
  /// for the IAB.
  /// </summary>
  public enum IabWert
  {
    kein,
    unbekannt,
    AKHKBeginn,
    AKHKBildung7g1,
    AKHKAufl7g2,
    AKHKAufl7g3,
    AKHKEnde,
    IABBeginn,
    IABBildung7g1,
    IABAufl7g2,
    IABAufl7g3,
    IABEnde,
    // Namen, unter denen der Import (Common.Business.Anl.ImportTool) die Werte anspricht; Werte ab 100 kennt nur er
    BildungKum = IABEnde,
    AKHKKum = AKHKEnde,
    TransferBildung = IABBeginn,
    TransferAKHK = AKHKBeginn,
    AufloesungsBetrag = IABAufl7g2,
    AufloesungAKHK = AKHKAufl7g2,
    RevDiffBildung = IABAufl7g3,
    RevDiffAKHK = AKHKAufl7g3,
    TransferAufloesungsBetrag = 100,
    TransferAufloesungAKHK = 101
  }

  /// <summary>
  /// Buchungsstatus einer Bewegung.
  /// </summary>
  public enum BewStatus
  {
    Unknown,
    Validiert,
    Storniert
  }

  /// <summary>
  /// Undefined is 0 so a posting without a key is what default(BuSchl) gives.
  /// </summary>
  public enum BuSchl
  {
    /// <summary>
    /// Keine Buchung - Fehler von Rushhour
    /// </summary>
    Undefined = 0,

    Iab,
    // Namen, unter denen der Import (Common.Business.Anl.ImportTool) die Werte anspricht; Werte ab 100 kennt nur er
    Anschaffung = Iab,
    Storno = 100
  }
  
  /// <summary>
  /// Root of the contracts; disposing it is expected to end every object obtained through it.
  /// </summary>
  public interface IAnlConnection :  IDisposable
  {

    IAnlProject GetAnlProject();

    /// <summary>
    /// The overload without a client number leaves the choice of client to the implementation.
    /// </summary>
    IAnlProject GetAnlProject(ulong mandantNr);

    IWeldeViaAnlConnectHelper GetWeldeViaAnlConnectHelper();
  }
  

  public interface IAnlConnectionObject : IDisposable
  {
      // ReSharper disable once ReturnTypeCanBeNotNullable
    IAnlConnection? Connection{get;}
  }
  
  /// <summary>
  /// Database-changing calls on these objects join the transaction opened by BeginUpdate; the int
  /// results are status codes to check.
  /// </summary>
  public interface IAnlObject
      : IAnlConnectionObject 
  {
    /// <summary>
    /// Eine Transaction wird gestartet.
    /// Der emfangene Kontext kann aa Fehler-Informationen beinhalten.
    /// </summary>
    /// <returns></returns>
    int BeginUpdate(IAnlTransactionContext context);

    /// <summary>
    /// Jede öffentliche DB ändernde Methode, bindet sich
    /// transaktions-mässig ein. 
    /// Wenn eine Transction offen ist, muss Commit ausgeführt werden, um die Db zu ändern.
    /// Wenn der Commit nicht ausgeführt wird...
    /// </summary>
    /// <returns></returns>
    int CommitUpdate();

    /// <summary>
    /// Wenn der Commit nicht ausgeführt wird, wird am Ende der Updates
    /// AbortUpdate ausgeführt, um die Db in den Ursprünglichen Zustand
    /// wieder herzustellen.
    /// </summary>
    /// <returns></returns>
    int AbortUpdate();

    /// <summary>
    /// Gibt an, ob eine Transaction von BeginUpdate gestartet ist.
    /// </summary>
    /// <returns></returns>
    bool IsInUpdate();

    /// <summary>
    /// Nullable because no context exists outside BeginUpdate.
    /// </summary>
    IAnlTransactionContext? GetContext();

  }


  public interface IAnlProject
    : IAnlConnectionObject
  {
    /// <summary>
    /// Any date inside the fiscal year selects it.
    /// </summary>
    IAnlWirtschaftsjahr FindWj(DateTime dateInWj);
    IAnlWirtschaftsjahr GetAktWj();
    ulong GetMandantenNummer();
    string GetMandatenBezeichnung();
    /// <summary>
    /// The filter restricts which IABs the returned list enumerates.
    /// </summary>
    IIabVerwaltung GetIabVerwaltung(IABFilter filter);

    /// <summary>
    /// Handelt es sich um einen Informations-Austausch mittels Datei?
    /// </summary>
    /// <returns></returns>
    bool IsInventurDataExchangeByFile();
    void SetInventurDataExchangeByFile(bool exchangeByFile);
  }


  public interface IAnlWirtschaftsjahr : IDisposable
  {
    DateTime Beginn { get; }
    DateTime Ende { get; }
    /// <summary>
    /// Depreciation variants valid for this fiscal year.
    /// </summary>
    IAnlAfAVariantenList AfAVarianten { get; }
    IWirtschaftsgutVerwaltung WirtschaftsgutVerwaltung { get; }

    IAnlInventurVerwaltung InventurVerwaltung { get; }

    IAnlStandortVerwaltung StandortVerwaltung { get; }

  }

  public interface IWirtschaftsgutVerwaltung 
    : IEnumerable<IWirtschaftsgut>
      , IAnlConnectionObject
  {
    /// <summary>
    /// An asset is identified by ledger account, number and additional number together; null when
    /// there is no match.
    /// </summary>
    IWirtschaftsgut? FindWirtschaftsgut(ulong fibuKonto, ulong nummer, ulong zusatzNummer);
    IWirtschaftsgut? FindWirtschaftsgutById(ulong wgId);

    /// <summary>
    /// Numbers are allocated per ledger account.
    /// </summary>
    ulong GetNextFreeWirtschaftsgutNummer(ulong fibuKonto);

    /// <summary>
    /// Returns long as a method, separate from the LINQ Count extension over the enumeration.
    /// </summary>
    long Count();
  }

  public interface IWirtschaftsgut : IAnlObject
  {
    ulong Id { get; }
    IWgVariantenContainer Varianten { get; }
    ulong FibuKonto { get; }
    ulong Nummer { get; }
    ulong ZusatzNummer { get; }
    string Bezeichnung { get; }
    string KurzBezeichnung { get; }
    string InventarNummer { get; }

    /// <summary>
    /// gibt die Menge an Menge wird grundsätzlich in Variante-B
    /// gespeichert! Auch wenn nicht diese Variante der EB 2002 ist.
    /// </summary>
    int Menge { get; }
    /// <summary>
    /// Location is tracked per fiscal year, so the date picks the year; null when none is set.
    /// </summary>
    ulong? GetStandort(DateTime dateInWj);
    void SetInventarNummer(string inventarNummer);

    /// <summary>
    /// setzt den Standort 
    /// </summary>
    /// <param name="standortNummer"></param>
    /// <param name="dateInWj"></param>
    void SetStandort(ulong standortNummer, DateTime dateInWj);

    /// <summary>
    /// setzt die Menge. Menge wird grundsätzlich in Variante-B
    /// gespeichert! Auch wenn nicht diese Variante der EB 2002 ist.
    /// </summary>
    /// <param name="menge"></param>
    void SetMenge(int menge);
    /// <summary>
    /// Null while the asset has not been disposed of.
    /// </summary>
    DateTime? AbgangsDatum { get; }
    string FibuKontoKurzBezeichnung { get; }
  }
  
  public interface IWgVariantenContainer 
    : IEnumerable<IWgVariante>
      , IDisposable
  {
    IWgVariante Find(ulong nummer);
  }

  public interface IWgVariante : IAnlObject
  {
    /// <summary>
    /// Gibt alle signifikanten Bewegungen im angegebenen WJ
    /// der WgVariante zurück. 
    /// </summary>
    /// <param name="dateInWj"> beliebiges Datum im WJ</param>
    /// <returns></returns>
    IEnumerable<IBewegung> GetBewegungen(DateTime dateInWj);
    /// <summary>
    /// Checks whether the variant is locked for the fiscal year containing the date.
    /// </summary>
    bool IsFestgeschrieben(DateTime dateInWj);
    /// <summary>
    /// Links the asset used as reclassification target; its id can be read back with
    /// GetSanierungUmbuchungsWgId.
    /// </summary>
    int SetSanierungUmbuchungsWg(IWirtschaftsgut umbuchungsWirtschaftsgut);
    ulong? GetSanierungUmbuchungsWgId();
    /// <summary>
    /// Legt eine Bewegung an, z.B. den Storno zur Bewegung mit der laufenden Nummer stornoOriginalBelegLaufendeNummer.
    /// </summary>
    IBewegung CreateBewegung(DateTime date, BuSchl buchungsSchl, decimal betrag, BewStatus status, string buchungsText, ulong stornoOriginalBelegLaufendeNummer);
  }

  public interface IBewegung 
    : IAnlConnectionObject
  {
    /// <summary>
    /// Speichert die im internen Datenbestand befindliche Bewegung mit den
    /// ggf. veränderten Komponenten.
    /// Muss in einer Transaktion ausgeführt werden.
    /// </summary>
    /// <returns></returns>
    int Save();
    /// <summary>
    /// Löscht die Bewegung auch dann, wenn sie verbucht ist.
    /// </summary>
    int ForceDelete(int mode);

    ulong LfdNr { get; }
    /// <summary>
    /// Für AnlaufBuchungen (Bewegungen Art 1 und 2) enthält dieses Datum den 31.12. des Vorjahres, da
    /// diese Bewegungen zum letzten Tag des Vorjahres anfallen.
    /// </summary>
    DateTime Datum { get; }
    BuSchl BuchungsSchl { get; }
    decimal Betrag { get; }
    /// <summary>
    /// Betrag, um den eine Bewegung falsch ist. Ausbuchungen, Sonderabschreibungen und Abschreibungen
    /// Anlaufbewegungen (1 + 2) sowie Sofortabschreibungen sind oft 
    /// Fehlerbehaftete Buchungen (Rundungsfehler, verkehrt verbuchte Beträge...). Man kann die fehlerhaften
    /// Beträge mit Hilfe dieser Property korrigieren.
    /// </summary>
    decimal AfAKorrektur { get; }

    /// <summary>
    /// Settable, and written back only by Save.
    /// </summary>
    bool InBeginnWertenBeruecksichtigen { get; set; }
  }

  public interface IIab
      : IAnlObject
  {
    string Bezeichnung { get; set; }
    DateTime BildungsDatum { get; set; }
    /// <summary>
    /// Id, die z.B. vom ERP-System (Lohn-Wirtschaft) vergeben wird.
    /// Es gibt eine Vergleichsmglichkeit bei Zuordnung von Anschaffungen 
    /// mit IAB nach dem anschaffungerstellen und nach dem IABErstellen.
    /// </summary>
    string FremdId { get; set; }
    /// <summary>
    /// Database key, distinct from FremdId and Guid.
    /// </summary>
    ulong EindeutigeId { get; }

    /// <summary>
    /// Applikations-weit eindeutige ID.
    /// </summary>
    Guid? Guid { get; }

    /// <summary>
    /// The value is returned through the out parameter; the int is a status code.
    /// </summary>
    int GetWert(DateTime dateInWj, IabWert wertArt, out decimal wert);
    int SetWert(DateTime dateInWj, IabWert wertArt, decimal wert);

    /// <summary>
    /// wgId may be null for an acquisition not yet tied to an asset; bewegungHinterlegen controls
    /// whether a posting is also stored.
    /// </summary>
    int CreateAnschaffung(DateTime datum, ulong? wgId, decimal akhk, decimal iabBetrag, bool bewegungHinterlegen,decimal betragAmWg,out IIabAnschaffung anschaffung);
    int DeleteAnschaffung(IIabAnschaffung anschaffung);
    /// <summary>
    /// A null date is an unrestricted query rather than a filter for one fiscal year.
    /// </summary>
    IEnumerable<IIabAnschaffung> GetAnschaffungen(DateTime? dateInWj);

    int CreateRueckgaengigmachung(DateTime datum, decimal akhk, decimal betrag);
    /// <summary>
    /// The reversal is identified by its date alone.
    /// </summary>
    int DeleteRueckgaengigmachung(DateTime datum);
    DateTime? GetRueckgaengigmachungDatum(DateTime dateInWj);

    int GetWjIndexByDatum(DateTime dtInWj);
  }

  public interface IIabAnschaffung
      : IAnlObject
  {
    int VerknuepfeMitBewegung(IWgVariante wgVariante, IBewegung bewegung);
    /// <summary>
    /// Setzt die Zeitanteile auf Korrektur
    /// </summary>
    bool KorrekturenVorgenommen { get; set; }
    /// <summary>
    /// Setzt die Zeitanteile privat auf Null
    /// </summary>
    bool PrivateNutzung { get; set; }
  }

  public interface IIabVerwaltung 
    : IDisposable
    , IEnumerable<IIab>
  {
    /// <summary>
    /// Erstellt ein IAB
    /// </summary>
    /// <param name="name"></param>
    /// <param name="bildung"></param>
    /// <param name="anlageInWjBeginn"></param>
    /// <param name="akhk"></param>
    /// <param name="betrag"></param>
    /// <param name="guid"></param>
    /// <returns></returns>
    IIab CreateIAB(string name, DateTime bildung, DateTime anlageInWjBeginn, decimal akhk, decimal betrag,Guid? guid = default);

    /// <summary>
    /// Null when no IAB has this id.
    /// </summary>
    IIab? FindById(ulong iabId);
  }
  
  public interface IAnlAfAVariante : IDisposable
  {
    ulong Nummer { get; }
    string Bezeichnung { get; }
   }

  public interface IAnlAfAVariantenList
    : IEnumerable<IAnlAfAVariante>
      , IDisposable
  {
    /// <summary>
    /// Returns the variant used for tax depreciation among the listed ones.
    /// </summary>
    IAnlAfAVariante GetSteuerrechtlicheAfAVariante();
  }

  public interface IAnlStandort : IDisposable
  {
    ulong Nummer { get; }
    string Bezeichnung { get; }

    /// <summary>
    /// Die GesamtNr des übergeordneten Standortes.
    /// Ausgenommen der 0-er Standort.
    /// (Ist der Parent-Standort nicht gesetzt, dann liegt dieser
    /// bereits auf der höchsten Ebene.)
    /// </summary>
    ulong? ParentStandort { get; }

    void SetBezeichnung(string bezeichnung);

    /// <summary>
    /// Setzt den übergeordneten Standort. Der Standort muss vorhanden sein.
    /// </summary>
    /// <param name="standort"></param>
    void SetParentStandort(ulong? standort);
  }

  public interface IAnlStandortVerwaltung : IAnlConnectionObject, IDisposable, IEnumerable<IAnlStandort>
	{
    IAnlStandort? FindStandort(ulong nummer);

    /// <summary>
    /// Anlage & Inventur versteht sich erst einmal als führendes System
    /// was die Standorte angeht. D.h. das alle Standort-Verwaltung von
    /// Anl&I gemacht wird.
    /// </summary>
    /// <param name="nummer">Die gewünschte Standortnummer</param>
    /// <param name="bezeichnung">Die Standortbezeichnung</param>
    /// <returns>Neu angelegter Standort. Wenn nummer bereits vorhanden ist,
    /// wird der zugehärige Standort geändert ( funktionell wie FindStandort aufgerufen
    /// </returns>
    /// <exception cref="Exception">Diese Methode muss in einer Transaction ausgeführt werden,
    /// da sie eine Datenbankänderung zur Folge hat.</exception>
    IAnlStandort CreateStandort(ulong nummer, string bezeichnung);


    /// <summary>
    /// Löscht den Standort und alle übergeordneten Standorte der vorhanden sind.
    /// </summary>
    /// <param name="nummer">Die Nummer des zu löschenden Standortes</param>
    /// <param name="deleteUnterStandorte">Handelt es sich um ein Mehrstufiges löschen</param>
    /// <exception cref="Exception">Diese Methode muss in einer Transaction ausgeführt werden,
    /// da sie eine Datenbankänderung zur Folge hat.
    /// </exception>
    void DeleteStandort(ulong nummer, bool deleteUnterStandorte);
	}

  public interface IAnlInventurVerwaltung 
      : IEnumerable<IAnlInventur>
        , IAnlConnectionObject
        , IDisposable
  {
    /// <summary>
    /// Lock and unlock return whether the operation succeeded; IsVerwaltungLocked reports the
    /// current state.
    /// </summary>
    bool LockInventurVerwaltung();
    bool UnLockInventurVerwaltung();
    bool IsVerwaltungLocked();

    /// <summary>
    /// Null when no default stock-taking exists.
    /// </summary>
    IAnlInventur? DefaultInventur { get; }

    IAnlInventur CreateInventur();
    IAnlInventur? Find(ulong inventurId);
    IAnlInventur? FindByAppUUID(string uuid);

    /// <summary>
    /// fileMode selects between file exchange and portal upload, matching
    /// IAnlProject.IsInventurDataExchangeByFile.
    /// </summary>
    DateTime? GetLastPortalUploadDate(bool fileMode);
    void SetLastInventarDatenExportDate(DateTime dateTime);
    bool DoPortalUpload();

    /// <summary>
    /// The stored password is kept encrypted; setters expect the encrypted form.
    /// </summary>
    string GetEncryptedInventurFilePassword();
    void SetEncryptedInventurFilePassword(string password);
    void SetInventurFilePasswordIsGenerated(bool isGenerated);
    bool IsInventurFilePasswordGenerated { get; }


  }


  public interface IAnlInventur 
      : IEnumerable<IAnlInventurEintrag>
        , IAnlObject
  {
    ulong GetID();
    /// <summary>
    /// die Uuid wird als Schnittstelle mit der Anl-App benötigt. Die Uuid von der Anl-App wird mit dieser Id versorgt
    /// </summary>
    /// <param name="uuid"></param>
    void SetUUIDFromApp(string uuid);
    string GetUUIDFromApp();

    void SetStandort(ulong standortNummer);
    ulong GetStandort();

    void SetBezeichnung(string bezeichnung);
    string GetBezeichnung();

    void SetMitarbeiter(string mitarbeiter);
    string GetMitarbeiter();

    void SetStatus(InventurStatusEnum status);
    InventurStatusEnum GetStatus();

    void SetDatumErfasst(DateTime datumErfasst);
    DateTime GetDatumErfasst();

    IAnlInventurEintrag CreateEintrag();
    IAnlInventurWgOhneEtikett CreateWgOhneEtikett();

    IList<IAnlInventurWgOhneEtikett> GetWgListOhneEtikett();

    /// <summary>
    /// Entries are addressed like assets, by ledger account, number and additional number.
    /// </summary>
    IAnlInventurEintrag Find(ulong fibuKonto, ulong anlNummer, ulong zusatzNummer);
    IAnlInventurEintrag FindByKey(ulong key);

    void DeleteInventur();
  }

  public interface IAnlInventurWgOhneEtikett
  {
    void SetBezeichnung(string bezeichnung);
    string GetBezeichnung();

    void SetStandort(ulong standort);
    ulong GetStandort();

    /// <summary>
    /// Links an untagged asset to an inventory entry through its key.
    /// </summary>
    ulong GetInventurEintragKey();
    void SetInventurEintragKey(ulong key);
  }


  public interface IAnlInventurEintrag :
			IAnlObject
	{
    ulong GetEintragKey();
    void SetEintragKey(ulong key);

    ulong GetZugeordnetesWgId();
    /// <summary>
    /// The setter takes the asset while the getter returns only its id.
    /// </summary>
    void SetZugeordnetesWg(IWirtschaftsgut wg);

    bool IsGeprueft();
    void SetGeprueft(bool geprueft);

    string GetInventarnummer();
    void SetInventarnummer(string inventarNummer);

    ulong GetStandortnummer();
    void SetStandortnummer(ulong nummer);
    int GetMenge();
    void SetMenge(int menge);

    InventurEintragStatusEnum GetStatus();
    void SetStatus(InventurEintragStatusEnum status);

    string GetKommentar();
    void SetKommentar(string kommentar);

    DateTime GetDatumErfasst();
    void SetDatumErfasst(DateTime erfasst);

    ulong GetFibukonto();
    void SetFibukonto(ulong konto);

    ulong GetAnlagennummer();
    void SetAnlagennummer(ulong nummer);

    ulong GetZusatznummer();
    void SetZusatznummer(ulong nummer);
  }

  public enum InventurStatusEnum
  {
    Offen,
    Abgeschlossen
  }

  public enum InventurEintragStatusEnum
  {
    Vorhanden,
    Verschrottet
  }

  public interface IWeldeViaAnlConnectHelper
  {
    IWgVariante? ConvertWeldeViaWirtschaftsgut(WeldeVia.Definitions.Anl.IWirtschaftsgut wirtschaftsgut);
    /// <summary>
    /// Converts within a given variant, since the same posting maps differently per depreciation
    /// variant; null when there is no counterpart.
    /// </summary>
    IBewegung? ConvertWeldeViaBewegung(WeldeVia.Definitions.Anl.IBewegung bewegung,IWgVariante wgVariante);
  }
}
