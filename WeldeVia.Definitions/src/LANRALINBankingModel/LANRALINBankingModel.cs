/*
 * Declares protobuf-net message contracts for bank data: a checked account (Bankkonto), a list of
 * accounts, a statement retrieval that bundles one retrieval header, one account and its
 * transactions, and a payment proposal. Each class is a plain property bag. protobuf-net writes
 * and reads the members by their ProtoMember numbers, so those numbers, not the C# names, define
 * the wire format and must stay stable. Every class implements IExtensible, so fields with unknown
 * numbers survive a read and write in a per-object extension store. Optional strings default to
 * empty, and doubles that may be absent travel with a separate has-flag.
 */
namespace WeldeVia.Definitions.LANRALINBankingModel {
  using System;
  using System.ComponentModel;
  using System.Collections.Generic;
  using ProtoBuf;
  
  
  /// <summary>
  ///  Identifiziert ein Bankkonto und dessen erfolgreiche Verifizierung.
  /// </summary>
  [ProtoContract(Name=@"Bankkonto")]
  [System.SerializableAttribute()]
  public class Bankkonto : IExtensible {
    /// <summary>
    /// There is no initializer, so iban stays null until assigned even though protobuf-net marks it
    /// required; konto, blz and bic next to it start empty.
    /// </summary>
    private string _iban;
    /// <summary>
    /// Starts as the empty string, the same value as the DefaultValue attribute on konto, so
    /// protobuf-net treats an unset account number as the default and does not write it; a reader
    /// that finds no field 2 keeps the empty string.
    /// </summary>
    private string _konto = "";
    private string _blz = "";
    private string _bic = "";
    /// <summary>
    /// False by default, which selects the production server according to the property's own
    /// documentation.
    /// </summary>
    private bool _test;
    /// <summary>
    /// Holds fields whose numbers this contract does not declare; Extensible.GetExtensionObject
    /// creates the store on demand and keeps it in this field through the ref parameter.
    /// </summary>
    private IExtension extensionObject;
    
    #region Konstruktoren
    /// <summary>
    /// protobuf-net uses this parameterless constructor to create instances before it fills the
    /// members; it does nothing else.
    /// </summary>
    public Bankkonto() {
    }
    #endregion
    
    /// <summary>
    ///  IBAN des Kontos, aus der die anderen Felder abgeleitet wurden und der Zusammenhang geprueft wurde.
    /// </summary>
    [ProtoMember(1, IsRequired = true, Name=@"iban", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string iban {
      get {
        return this._iban;
      }
      set {
        this._iban = value;
      }
    }
    
    /// <summary>
    ///  Kontonummer, der im Feld iban enthaltenen IBAN entsprechend, falls eine Pruefung moeglich ist.
    ///  Sonst leer.
    /// </summary>
    [ProtoMember(2, IsRequired = false, Name=@"konto", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(@"")]
    public string konto {
      get {
        return this._konto;
      }
      set {
        this._konto = value;
      }
    }
    
    /// <summary>
    ///  Bankleitzahl des bearbeitenden Kreditinstituts, falls eine Pruefung moeglich ist.
    ///  Sonst leer.
    /// </summary>
    [ProtoMember(3, IsRequired = false, Name=@"blz", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(@"")]
    public string blz {
      get {
        return this._blz;
      }
      set {
        this._blz = value;
      }
    }
    
    /// <summary>
    ///  BIC des handelnden Kreditinstituts, falls eine Pruefung moeglich ist.
    ///  Sonst leer.
    /// </summary>
    [ProtoMember(4, IsRequired = false, Name=@"bic", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(@"")]
    public string bic {
      get {
        return this._bic;
      }
      set {
        this._bic = value;
      }
    }
    
    /// <summary>
    ///  wahr: aktuelle Pruefung am Testserver.
    ///  falsch: Pruefung am Produktionsserver.
    /// </summary>
    [ProtoMember(5, IsRequired = true, Name=@"test", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool test {
      get {
        return this._test;
      }
      set {
        this._test = value;
      }
    }
    /// <summary>
    /// Explicit interface member, reachable only through an IExtensible reference; createIfMissing
    /// decides whether an empty store is created or null is returned when none exists yet.
    /// </summary>
    IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
      return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  }
  
  /// <summary>
  ///  Liste von Bankkonten.
  /// </summary>
  [ProtoContract(Name=@"Bankkonten")]
  [System.SerializableAttribute()]
  public class Bankkonten : IExtensible {
    /// <summary>
    /// The field is readonly and the property has no setter, so the list instance never changes;
    /// protobuf-net fills it by adding items, and callers add accounts the same way.
    /// </summary>
    private readonly List<Bankkonto> _bankkonto = new List<Bankkonto>();
    private IExtension extensionObject;
    
    #region Konstruktoren
    public Bankkonten() {
    }
    #endregion
    
    /// <summary>
    /// Repeated field 1: each account becomes one entry, and an empty list writes nothing.
    /// </summary>
    [ProtoMember(1, Name=@"bankkonto", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<Bankkonto> bankkonto {
      get {
        return this._bankkonto;
      }
    }
    IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
      return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  }
  
  /// <summary>
  /// Result of one statement retrieval: the retrieval header, the account it concerns and the
  /// transactions found.
  /// </summary>
  [ProtoContract(Name=@"Bankkontoumsaetze")]
  [System.SerializableAttribute()]
  public class Bankkontoumsaetze : IExtensible {
    /// <summary>
    /// Both required members start null and stay so until assigned.
    /// </summary>
    private Bankkontoumsaetze.BankkontoAbruf _bankkontoAbruf;
    private Bankkonto _bankkonto;
    /// <summary>
    /// Same readonly list pattern as in Bankkonten: it is filled by Add and never replaced.
    /// </summary>
    private readonly List<Bankkontoumsaetze.BankkontoUmsatz> _bankkontoUmsaetze = new List<Bankkontoumsaetze.BankkontoUmsatz>();
    private IExtension extensionObject;
    
    #region Konstruktoren
    /// <summary>
    /// Empty constructor for protobuf-net; the transaction list already exists through its field
    /// initializer, so a new instance has an empty, non-null list.
    /// </summary>
    public Bankkontoumsaetze() {
    }
    #endregion
    
    /// <summary>
    ///  Ein Bankkontoabruf, sowie ggf. Anfangs- und Endsaldo.
    /// </summary>
    [ProtoMember(1, IsRequired = true, Name=@"bankkontoAbruf", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public Bankkontoumsaetze.BankkontoAbruf bankkontoAbruf {
      get {
        return this._bankkontoAbruf;
      }
      set {
        this._bankkontoAbruf = value;
      }
    }
    
    /// <summary>
    /// Reuses the Bankkonto contract, so a nested account carries iban, konto, blz, bic and test
    /// exactly as a standalone one does.
    /// </summary>
    [ProtoMember(2, IsRequired = true, Name=@"bankkonto", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public Bankkonto bankkonto {
      get {
        return this._bankkonto;
      }
      set {
        this._bankkonto = value;
      }
    }
    
    /// <summary>
    ///  Liste der abgerufenen Bankumsaetze, inkl. Waehrungskennzeichen.
    /// </summary>
    [ProtoMember(3, Name=@"bankkontoUmsaetze", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public List<BankkontoUmsatz> bankkontoUmsaetze {
      get {
        return this._bankkontoUmsaetze;
      }
    }
    /// <summary>
    /// Explicit IExtensible member as in Bankkonto; unknown fields of the retrieval wrapper go to
    /// its own store.
    /// </summary>
    IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
      return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
    
    /// <summary>
    ///  Ein Bankkontoabruf, sowie ggf. Anfangs- und Endsaldo.
    /// </summary>
    [ProtoContract(Name=@"BankkontoAbruf")]
    [System.SerializableAttribute()]
    public class BankkontoAbruf : IExtensible {
      /// <summary>
      /// Optional identifier of this retrieval; empty means none and, because it equals the
      /// DefaultValue, is not written.
      /// </summary>
      private string _referenzId = "";
      /// <summary>
      /// Dates are kept as strings; nothing here parses or checks their format, and the empty
      /// default stands for a period bound that is not given.
      /// </summary>
      private string _datumVonUtc = "";
      private string _datumBisUtc = "";
      /// <summary>
      /// Required, with no initializer, so it is null until assigned.
      /// </summary>
      private string _herkunft;
      private string _organizationId;
      /// <summary>
      /// TwosComplement gives plain varint encoding, so a negative number takes ten bytes on the
      /// wire.
      /// </summary>
      private int _lfdAbrufNr;
      /// <summary>
      /// Each balance comes with a has-flag because a double cannot be absent. endsaldo 0 with
      /// hasEndsaldo false means no closing balance was delivered, while 0 with true means the
      /// balance is exactly zero. Readers must check the flag before using the value.
      /// </summary>
      private double _endsaldo;
      private bool _hasEndsaldo;
      /// <summary>
      /// Opening balance, paired with hasAnfangssaldo in the same way as endsaldo with hasEndsaldo.
      /// </summary>
      private double _anfangssaldo;
      private bool _hasAnfangssaldo;
      private IExtension extensionObject;
      
      [ProtoMember(1, IsRequired = false, Name=@"referenzId", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(@"")]
      public string referenzId {
        get {
          return this._referenzId;
        }
        set {
          this._referenzId = value;
        }
      }
      
      /// <summary>
      ///  Fruehestes Datum des Abrufzeitraums, z.B. aelteste Bewegung.
      ///  Muss nicht gegeben sein (z.B. bei MT940 oder CAMT).
      /// </summary>
      [ProtoMember(2, IsRequired = false, Name=@"datumVonUtc", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(@"")]
      public string datumVonUtc {
        get {
          return this._datumVonUtc;
        }
        set {
          this._datumVonUtc = value;
        }
      }
      
      /// <summary>
      ///  Spaetestes Datum des Abrufzeitraums, z.B. aktuellste jetzige Bewegung.
      ///  Muss nicht gegeben sein (z.B. bei MT940 oder CAMT).
      /// </summary>
      [ProtoMember(3, IsRequired = false, Name=@"datumBisUtc", DataFormat = global::ProtoBuf.DataFormat.Default)]
      [global::System.ComponentModel.DefaultValue(@"")]
      public string datumBisUtc {
        get {
          return this._datumBisUtc;
        }
        set {
          this._datumBisUtc = value;
        }
      }
      
      /// <summary>
      ///  Kennzeichen fuer den Ursprung der Umsaetze (SWIFT MT940, DTAUS, CAMT, etc.)
      /// </summary>
      [ProtoMember(4, IsRequired = true, Name=@"herkunft", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public string herkunft {
        get {
          return this._herkunft;
        }
        set {
          this._herkunft = value;
        }
      }
      
      /// <summary>
      /// Organization identifier held as a string rather than a Guid; it is required and null until
      /// set.
      /// </summary>
      [ProtoMember(5, IsRequired = true, Name=@"organizationId", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public string organizationId {
        get {
          return this._organizationId;
        }
        set {
          this._organizationId = value;
        }
      }
      
      /// <summary>
      ///  Laufende Abrufnummer.
      /// </summary>
      [ProtoMember(6, IsRequired = true, Name=@"lfdAbrufNr", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int lfdAbrufNr {
        get {
          return this._lfdAbrufNr;
        }
        set {
          this._lfdAbrufNr = value;
        }
      }
      
      /// <summary>
      ///  Endsaldo im Kontoauszug.
      /// </summary>
      [ProtoMember(7, IsRequired = true, Name=@"endsaldo", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public double endsaldo {
        get {
          return this._endsaldo;
        }
        set {
          this._endsaldo = value;
        }
      }
      
      /// <summary>
      ///  Kennzeichen fuer vorhandenen Endsaldo.
      /// </summary>
      [ProtoMember(8, IsRequired = true, Name=@"hasEndsaldo", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public bool hasEndsaldo {
        get {
          return this._hasEndsaldo;
        }
        set {
          this._hasEndsaldo = value;
        }
      }
      
      /// <summary>
      ///  Anfangssaldo im Kontoauszug.
      /// </summary>
      [ProtoMember(9, IsRequired = true, Name=@"anfangssaldo", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public double anfangssaldo {
        get {
          return this._anfangssaldo;
        }
        set {
          this._anfangssaldo = value;
        }
      }
      
      /// <summary>
      ///  Kennzeichen fuer vorhandenen Anfangssaldo.
      /// </summary>
      [ProtoMember(10, IsRequired = true, Name=@"hasAnfangssaldo", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public bool hasAnfangssaldo {
        get {
          return this._hasAnfangssaldo;
        }
        set {
          this._hasAnfangssaldo = value;
        }
      }
      IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
        return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
      }
    }
    
    /// <summary>
    ///  Wichtige Daten eines Umsatzes am Bankkonto.
    /// </summary>
    [ProtoContract(Name=@"BankkontoUmsatz")]
    [System.SerializableAttribute()]
    public class BankkontoUmsatz : IExtensible {
      /// <summary>
      /// Required identifier that the documentation calls unique; nothing in this class checks
      /// uniqueness across a list.
      /// </summary>
      private string _referenzId;
      /// <summary>
      /// Holds the position among the transactions; nothing here sorts the list by it, so list
      /// order and orderNr can differ unless the producer keeps them aligned.
      /// </summary>
      private int _orderNr;
      private string _name;
      private string _verwendungszweck;
      /// <summary>
      /// Booking date and value date are stored as strings; neither is parsed or compared here.
      /// </summary>
      private string _datumBuchungUtc;
      private string _datumWerterstellungUtc;
      /// <summary>
      /// Amount in the currency named by waehrungskuerzel; this class does not define a sign
      /// convention for debits and credits.
      /// </summary>
      private double _betrag;
      /// <summary>
      /// Currency code for betrag and saldo as the documentation states; a plain required string
      /// that is not validated here.
      /// </summary>
      private string _waehrungskuerzel;
      /// <summary>
      /// Follows the has-flag pattern: saldo is meaningful only when hasSaldo is true.
      /// </summary>
      private double _saldo;
      private bool _hasSaldo;
      /// <summary>
      /// Key of the business transaction code; its readable text is kept separately in
      /// GeschaeftsvorfallcodeText.
      /// </summary>
      private string _GeschaeftsvorfallcodeSchluessel;
      private string _GeschaeftsvorfallcodeText;
      private IExtension extensionObject;
      
      /// <summary>
      ///  Eindeutige ID eines Kontoumsatzes.
      /// </summary>
      [ProtoMember(1, IsRequired = true, Name=@"referenzId", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public string referenzId {
        get {
          return this._referenzId;
        }
        set {
          this._referenzId = value;
        }
      }
      
      /// <summary>
      ///  Kennzeichnung der Reihenfolge in den Umsaetzen.
      /// </summary>
      [ProtoMember(2, IsRequired = true, Name=@"orderNr", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public int orderNr {
        get {
          return this._orderNr;
        }
        set {
          this._orderNr = value;
        }
      }
      
      /// <summary>
      /// Required name with no initializer; unlike the optional strings in BankkontoAbruf, it
      /// starts null.
      /// </summary>
      [ProtoMember(3, IsRequired = true, Name=@"name", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public string name {
        get {
          return this._name;
        }
        set {
          this._name = value;
        }
      }
      
      /// <summary>
      ///  Verwendungszweck im Klartext.
      /// </summary>
      [ProtoMember(4, IsRequired = true, Name=@"verwendungszweck", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public string verwendungszweck {
        get {
          return this._verwendungszweck;
        }
        set {
          this._verwendungszweck = value;
        }
      }
      
      /// <summary>
      ///  Tag der Buchung.
      /// </summary>
      [ProtoMember(5, IsRequired = true, Name=@"datumBuchungUtc", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public string datumBuchungUtc {
        get {
          return this._datumBuchungUtc;
        }
        set {
          this._datumBuchungUtc = value;
        }
      }
      
      /// <summary>
      ///  Wirksamkeitsdatum des Bankumsatzes.
      /// </summary>
      [ProtoMember(6, IsRequired = true, Name=@"datumWerterstellungUtc", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public string datumWerterstellungUtc {
        get {
          return this._datumWerterstellungUtc;
        }
        set {
          this._datumWerterstellungUtc = value;
        }
      }
      
      /// <summary>
      ///  Umsatzbetrag.
      /// </summary>
      [ProtoMember(7, IsRequired = true, Name=@"betrag", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public double betrag {
        get {
          return this._betrag;
        }
        set {
          this._betrag = value;
        }
      }
      
      /// <summary>
      ///  Waehrung der Betraege.
      /// </summary>
      [ProtoMember(8, IsRequired = true, Name=@"waehrungskuerzel", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public string waehrungskuerzel {
        get {
          return this._waehrungskuerzel;
        }
        set {
          this._waehrungskuerzel = value;
        }
      }
      
      /// <summary>
      ///  Saldovormerkung.
      /// </summary>
      [ProtoMember(9, IsRequired = true, Name=@"saldo", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
      public double saldo {
        get {
          return this._saldo;
        }
        set {
          this._saldo = value;
        }
      }
      
      /// <summary>
      ///  Kennzeichnung, ob ein saldo vorhanden ist.
      /// </summary>
      [ProtoMember(10, IsRequired = true, Name=@"hasSaldo", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public bool hasSaldo {
        get {
          return this._hasSaldo;
        }
        set {
          this._hasSaldo = value;
        }
      }
      
      /// <summary>
      ///  Geschaeftsvorfallcode der Buchung.
      /// </summary>
      [ProtoMember(11, IsRequired = true, Name=@"GeschaeftsvorfallcodeSchluessel", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public string GeschaeftsvorfallcodeSchluessel {
        get {
          return this._GeschaeftsvorfallcodeSchluessel;
        }
        set {
          this._GeschaeftsvorfallcodeSchluessel = value;
        }
      }
      
      /// <summary>
      /// Readable text belonging to the code key; both stay null until set.
      /// </summary>
      [ProtoMember(12, IsRequired = true, Name=@"GeschaeftsvorfallcodeText", DataFormat = global::ProtoBuf.DataFormat.Default)]
      public string GeschaeftsvorfallcodeText {
        get {
          return this._GeschaeftsvorfallcodeText;
        }
        set {
          this._GeschaeftsvorfallcodeText = value;
        }
      }
      /// <summary>
      /// Unknown fields of a single transaction are kept per transaction, not in the wrapper's
      /// store.
      /// </summary>
      IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
        return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
      }
    }
  }
  
  /// <summary>
  ///  Vorschlag fuer die Zahlung eines Betrags von einem Absender an einen Empfaenger.
  /// </summary>
  [ProtoContract(Name=@"ZahlungVorschlag")]
  [System.SerializableAttribute()]
  public class ZahlungVorschlag : IExtensible {
    /// <summary>
    /// Of the proposal fields, only referenzId, empfaengerName, verwendungszweck, betrag and test
    /// are required; the sender and every recipient identifier are optional empty strings.
    /// </summary>
    private string _referenzId;
    private string _absenderIban = "";
    /// <summary>
    /// The recipient can be given by IBAN or by account number, bank code and BIC. All four fields
    /// are optional and start empty, and nothing here enforces that any of them is filled.
    /// </summary>
    private string _empfaengerIban = "";
    private string _empfaengerKonto = "";
    private string _empfaengerBlz = "";
    private string _empfaengerBic = "";
    private string _empfaengerName;
    private string _verwendungszweck;
    /// <summary>
    /// Payment amount as a double without a has-flag, so zero cannot be told apart from an unset
    /// amount.
    /// </summary>
    private double _betrag;
    /// <summary>
    /// Same test switch as in Bankkonto: false, the default, points to production.
    /// </summary>
    private bool _test;
    private IExtension extensionObject;
    
    /// <summary>
    /// Required identifier for this proposal, null until assigned.
    /// </summary>
    [ProtoMember(1, IsRequired = true, Name=@"referenzId", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string referenzId {
      get {
        return this._referenzId;
      }
      set {
        this._referenzId = value;
      }
    }
    
    /// <summary>
    ///  Soll-IBAN des Zahlers.
    /// </summary>
    [ProtoMember(2, IsRequired = false, Name=@"absenderIban", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(@"")]
    public string absenderIban {
      get {
        return this._absenderIban;
      }
      set {
        this._absenderIban = value;
      }
    }
    
    /// <summary>
    ///  Empfaenger-IBAN aus Sicht des Absenders (nicht des Empfaengers).
    /// </summary>
    [ProtoMember(3, IsRequired = false, Name=@"empfaengerIban", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(@"")]
    public string empfaengerIban {
      get {
        return this._empfaengerIban;
      }
      set {
        this._empfaengerIban = value;
      }
    }
    
    /// <summary>
    ///  Empfaenger-Kontonummer aus Sicht des Absenders (nicht des Empfaengers).
    /// </summary>
    [ProtoMember(4, IsRequired = false, Name=@"empfaengerKonto", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(@"")]
    public string empfaengerKonto {
      get {
        return this._empfaengerKonto;
      }
      set {
        this._empfaengerKonto = value;
      }
    }
    
    /// <summary>
    ///  Empfaenger-Bankleitzahl des bearbeitenden Kreditinstituts aus Sicht des Absenders (nicht des
    ///  Empfaengers).
    /// </summary>
    [ProtoMember(5, IsRequired = false, Name=@"empfaengerBlz", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(@"")]
    public string empfaengerBlz {
      get {
        return this._empfaengerBlz;
      }
      set {
        this._empfaengerBlz = value;
      }
    }
    
    /// <summary>
    ///  Empfaenger-BIC des handelnden Kreditinstituts aus Sicht des Absenders (nicht des Empfaengers).
    /// </summary>
    [ProtoMember(6, IsRequired = false, Name=@"empfaengerBic", DataFormat = global::ProtoBuf.DataFormat.Default)]
    [global::System.ComponentModel.DefaultValue(@"")]
    public string empfaengerBic {
      get {
        return this._empfaengerBic;
      }
      set {
        this._empfaengerBic = value;
      }
    }
    
    /// <summary>
    ///  Name, Vorname oder Firmierung aus Sicht des Absenders (nicht des Empfaengers).
    /// </summary>
    [ProtoMember(7, IsRequired = true, Name=@"empfaengerName", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string empfaengerName {
      get {
        return this._empfaengerName;
      }
      set {
        this._empfaengerName = value;
      }
    }
    
    /// <summary>
    /// Required purpose text with no initializer, so it is null until assigned; member number 8
    /// here is independent of member 4 in BankkontoUmsatz, since numbers are scoped per contract.
    /// </summary>
    [ProtoMember(8, IsRequired = true, Name=@"verwendungszweck", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public string verwendungszweck {
      get {
        return this._verwendungszweck;
      }
      set {
        this._verwendungszweck = value;
      }
    }
    
    /// <summary>
    ///  Zahlbetrag.
    /// </summary>
    [ProtoMember(9, IsRequired = true, Name=@"betrag", DataFormat = global::ProtoBuf.DataFormat.TwosComplement)]
    public double betrag {
      get {
        return this._betrag;
      }
      set {
        this._betrag = value;
      }
    }
    
    /// <summary>
    ///  wahr: aktuelle Pruefung am Testserver.
    ///  falsch: Pruefung am Produktionsserver.
    /// </summary>
    [ProtoMember(10, IsRequired = true, Name=@"test", DataFormat = global::ProtoBuf.DataFormat.Default)]
    public bool test {
      get {
        return this._test;
      }
      set {
        this._test = value;
      }
    }
    /// <summary>
    /// Extension store for unknown fields of a proposal, following the same pattern as the other
    /// contracts.
    /// </summary>
    IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
      return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
    }
  }
}
