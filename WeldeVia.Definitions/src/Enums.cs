/*
 * Gathers the shared enums and string constants that other code uses to talk about the same
 * things: portal operations, report circles, message types, data types, apps and queues, plus
 * client, legal-form, contact, tax and objection codes. The enums are nested in the class Enums,
 * so callers write Enums.Steuerart and so on. Many members carry a German Description attribute
 * that code can read by reflection. Several enums give one number more than one name so that
 * different parts of the program can each use their own spelling.
 */
using System;
using System.Linq;
using System.ComponentModel;

namespace WeldeVia.Definitions
{
    public class Enums
    {
        /// <summary>
        /// Has a single member with value 0, which is also what default(PortalNachrichtReportType)
        /// returns.
        /// </summary>
        public enum PortalNachrichtReportType
        {
            /// <summary>
            /// Kassenbuch
            /// </summary>
            KasseReport = 0
        }

        /// <summary>
        /// The explicit numbers fix each value, so reordering the members does not change what 0, 1
        /// and 2 mean.
        /// </summary>
        public enum PortalTerminOperation
        {
            Insert = 0,
            Update = 1,
            Delete = 2,
        }

        /// <summary>
        /// The values are implicit and run 0 to 4 in declaration order, so inserting a member
        /// anywhere but the end shifts the numbers of every member after it.
        /// </summary>
        public enum AdressTyp
        {
            Hausanschrift,
            Postanschrift,
            Korrespondenz,
            Rechnungsanschrift,
            Lieferanschrift
        }

        /// <summary>
        /// Each member except Normal is a single bit, so the flags can be combined, for example
        /// NotAdressable | DefaultCircle = 1 + 8 = 9. Because Normal is 0, HasFlag(Normal) returns
        /// true for every value, so test for Normal with == instead.
        /// </summary>
        [Flags]
        public enum PortalBerichtskreisFlags
        {
            /// <summary>
            /// Zero means that no special behaviour bit is set.
            /// </summary>
            [Description("Normaler Berichtskreis")]
            Normal = 0,
            
            [Description("Darf nicht im Versendeauswahldialog erscheinen")]
            NotAdressable = 1 << 0,

            [Description("Darf einem Benutzer nicht entfernt werden")]
            NotRemovable = 1 << 1,

            [Description("Mindestens eine Member in der Organisation muss diesen Kreis behalten")]
            LastOneNotRemovable = 1 << 2,

            [Description("Standard beim Versenden")]
            DefaultCircle = 1 << 3,
        
            [Description("Berichtskreis an den gesendet wird, wenn es keine Empfänger gibt")]
            DeadLetter = 1 << 4,
        
            [Description("Berichtskreis der alle Sendungen sammelt")]
            FullCollector = 1 << 5,
        
            /// <summary>
            /// Bit 6 (64). Its description refers to NotInFullCollection, bit 7 (128), which
            /// excludes a circle's messages from this collection.
            /// </summary>
            [Description("Berichtskreis der alle Sendungen empfängt außer sie gehen an einen Berichtskreis der das Flag NotInFullCollection hat")]
            PartialCollector = 1 << 6,
        
            [Description("Möglichkeit des Ausschliessens bestimmter Sendungen (privat) in der partial collection")]
            NotInFullCollection = 1 << 7
        }

        /// <summary>
        /// These values are const strings, so the compiler copies them into every assembly that
        /// uses them, and changing a value only takes effect in callers that are rebuilt.
        /// </summary>
        public class WellKnownLoginTypes
        {
            public const string StbEmployee = "stb_employee";// Beschäftiger eines STB
            public const string StbAdmin = "stb_admin";// Des Kanzleiadmins
            public const string StbGateway = "stb_gateway"; // Der WeldeVia-Gateway (Account In The Box)
            public const string StbServiceLogin = "stb_servicelogin"; // Der WeldeVia-Service
            public const string StbPostmaster = "stb_postmaster";// Der WeldeVia-Postmaster
            public const string ClientAdmin = "client_admin";
            public const string ClientPostmaster = "client_postmaster";
            public const string ClientClerk = "client_clerk";
            public const string ClientEmployee = "client_employee";
        }

        /// <summary>
        /// Operations that are well-known to the PortalService
        /// </summary>
        public class WellKnownPortalOperation
        {
            /// <summary>
            /// The values are lower case. Ordinary == or string.Equals comparisons are
            /// case-sensitive, so "Create" would not match.
            /// </summary>
            public const string Create = "create";
            public const string Delete = "delete";
            public const string Update = "update";
        }



		/// <summary>
		/// Message types that are well-known to the PortalService
		/// </summary>
        public class WellKnownPortalMessageType
        {
            /// <summary>
            /// message that signs an WeldeVia message or envelope as Exchange message
            /// </summary>
            public const string MailExchange = "MailExchange";

            /// <summary>
            /// environment from the document profile "name"
            /// suggested for DORRINEX OneClick
            /// </summary>
            public const string Calendar = "Calendar";

            /// <summary>
            /// message type for Kasselog mandants
            /// </summary>
            public const string KasseMandanten = "Kasse Mandanten";

            /// <summary>
            /// message type for Kasselog accounts
            /// </summary>
            public const string KasseKonten = "Kasse Konten";

            /// <summary>
            /// message type for Kasselog debitor accounts (Customers) and allocations to traders
            /// </summary>
            public const string KasseKunden = "Kasse Kunden";

            /// <summary>
            /// message type for Kasselog creditor accounts (Suppliers) and allocations to traders
            /// </summary>
            public const string KasseLieferanten = "Kasse Lieferanten";

            /// <summary>
            /// message type for Kasselog costs
            /// </summary>
            public const string KasseKost = "Kasse Kost";

            /// <summary>
            /// message type for Kasselog bookings
            /// </summary>
            public const string KasseBuchungen = "Kasse Buchungen";

            /// <summary>
            /// environment from the Message "name"
            /// </summary>
            public const string MarketPlaceRequest = "MarketPlaceRequest";

            /// <summary>
            /// environment from the document type "name"
            /// suggested for the 'Sofort-Datei-Versand'
            /// </summary>
            public const string SDN = "SDN";

			/// <summary>
			/// environment for the 'Sofort-Datei-Versand' epm
			/// </summary>
			public const string SDNEpm = "SDN-epm";

            /// <summary>
            /// message tpye for Twinfield Environment Information
            /// </summary>
            public const string TwinfieldFibu = "TwinfieldFibu";	
            
            /// <summary>
            /// message tpye for DORRINEX OneClick Environment Information
            /// </summary>
            public const string OneClickActivation = "OneClickActivation";	
            
            /// <summary>
            /// Unlike most constants in this class, this value and the three after it are lower
            /// case. Ordinal comparisons must use exactly this spelling.
            /// </summary>
            public const string Printjob = "printjob";

            /// <summary>
            /// The value is not built from the member name, so search for the string itself when
            /// tracing where this message type is produced.
            /// </summary>
            public const string AspSteuerberaterMandant = "aspstbfibu";

            public const string Tile = "tile";

            public const string DategoSteuern = "datego_steuern";

			/// <summary>
			/// environment from the document type "name"
			/// suggested for the 'SocialNetwork'
			/// </summary>
			public const string SocialNetwork = "socialnetwork";
			
			/// <summary>
			/// environment from the document type "name"
			/// suggested for the 'SocialNetworkSynchronize'
			/// </summary>
			public const string SocialNetworkSynchronize = "socialnetwork_sync";

			/// <summary>
			/// environment from the document type "name"
			/// suggested for the 'AuswertungOnline'
			/// </summary>
			public const string AuswertungOnline = "listmanager";

			/// <summary>
			/// Datacollector's Settingsmessage
			/// </summary>
			public const string DataCollector = "DataCollector";

        }
        
        /// <summary>
        /// Documenttypes are well-known to the PortalService
        /// </summary>
        public class WellKnownPortalDataType
        {
            /// <summary>
            /// These data-type names contain spaces, ampersands, slashes and umlauts, and they are
            /// matched as whole strings, so any change breaks matching with data that is already
            /// stored or sent.
            /// </summary>
            public const string EvdeViaBeleg = "EvdeVia Rechnungsbeleg";
            public const string Lohnvorerfassung = "Lohnvorerfassung";
            public const string Benachrichtigung = "Benachrichtigung";
            public const string ImportdatenBanking = "Importdaten Banking";
            public const string ImportdatenBuchungen = "Importdaten Buchungen";
            public const string Sofortmeldungen = "Sofortmeldung";

            public const string KassenRechnungsbuch = "Kassen-/Rechnungsbuch";
            /// <summary>
            /// This value is the same string as WellKnownPortalApps.AngebotUndRechnung, so
            /// comparing a string cannot tell the data type and the app apart.
            /// </summary>
            public const string AngebotRechnung = "Angebot & Rechnung";
            public const string AngebotRechnungProtokoll = "Angebot & Rechnung Protokoll";

            public const string Belegstapel = "Belegstapel";
            public const string Belegjob = "Belegjob";

			/// <summary>
			/// Same member name as WellKnownPortalMessageType.AuswertungOnline but a different
			/// value ("Auswertung Online" here, "listmanager" there), so the enclosing class
			/// decides which string you get.
			/// </summary>
			public const string AuswertungOnline = "Auswertung Online";
			public const string DruckauftragOnline = "Druckauftrag Online";
			public const string Datei = "Datei";

            public const string Portaltermin = "Portaltermin";
            
            public const string EingehendePortalnachricht = "Eingehende Portalnachricht";
            public const string AusgehendePortalnachricht = "Ausgehende Portalnachricht";

            public const string Portallogindaten = "Portallogindaten";

			public const string OnlineBuchhaltungSalden = "Onlinebuchhaltung Salden";
			public const string OnlineBuchhaltungProtokoll = "Onlinebuchhaltung Protokoll";

			/// <summary>
			/// Contains the umlaut "ä", so the text must be encoded the same way on both sides for
			/// the comparison to succeed.
			/// </summary>
			public const string OnlineBankingUmsaetze = "Online-Banking Umsätze";
			public const string OnlineBankingBankanmeldung = "Online-Banking Bankanmeldung";
            public const string Personalfragebogen = "Personalfragebogen";
        }

        /// <summary>
        /// Display names of portal apps. Several of them repeat a string from
        /// WellKnownPortalDataType.
        /// </summary>
        public class WellKnownPortalApps
        {
            /// <summary>
            /// Auswertung Online
            /// </summary>
            public const string AuswertungOnline = "Auswertung Online";

            /// <summary>
            /// Mein Unternehmen
            /// </summary>
            public const string MeinUnternehmen = "Mein Unternehmen";

            /// <summary>
            /// Formulare Lohn
            /// </summary>
            public const string FormulareLohn = "Formulare Lohn";

            /// <summary>
            /// Mobile Reports
            /// </summary>
            public const string MobileReports = "Mobile Reports";

            /// <summary>
            /// Finanz-Reports
            /// </summary>
            public const string FinanzReports = "Finanz-Reports";

            /// <summary>
            /// Onlinebuchhaltung
            /// </summary>
            public const string Onlinebuchhaltung = "Onlinebuchhaltung";

            /// <summary>
            /// Angebot&Rechnung
            /// </summary>
            public const string AngebotUndRechnung = "Angebot & Rechnung";

            /// <summary>
            /// DORRINEX OneClick
            /// </summary>
            public const string DorrinexOneClick = "DORRINEX OneClick";
        }

        /// <summary>
        /// Four queue names. The Immediate pair is separate from the plain In/Out pair.
        /// </summary>
        public class WellKnownQueue
        {
            public const string ImmediateIn = "ImmediateIn";
            public const string ImmediateOut = "ImmediateOut";
            public const string In = "In";
            public const string Out = "Out";
        }

        /// <summary>
        /// Only two states: 0 means the service is not active and 1 means it is active.
        /// </summary>
        public enum PortalPrintservice
        {
            [Description("Der Portal-Kuvertierungsdienst wurde noch nicht aktiviert")]
			PrintserviceDeaktiviert = 0,
			
			[Description("Der Portal-Kuvertierungsdienst ist aktiviert")]
			PrintserviceAktiviert = 1
        }

        /// <summary>
        /// Deaktiviert (2) is a separate value from NichtFreigegeben (0), so a client that was
        /// switched off can be told apart from one that was never enabled.
        /// </summary>
        public enum MandantenPortalStatus
        {
            [Description("Das Portal ist für den Mandanten nicht freigegeben")]
			NichtFreigegeben = 0,

			[Description("Das Portal ist für den Mandanten freigegeben")]
			Freigegeben = 1,

			[Description("Das Portal ist für den Mandanten deaktiviert")]
			Deaktiviert = 2
        }

		/// <summary>
		/// The numbering starts at 1, so default(MandantenType), which is 0, has no name.
		/// TypPrivatFirma (3) equals TypPrivat | TypFirma numerically, even though the enum has no
		/// Flags attribute.
		/// </summary>
		public enum MandantenType
		{
			[Description("Mandanttyp ist Privatmandant")]
			TypPrivat = 1,

			[Description("Mandanttyp ist Firma")]
			TypFirma = 2,

			[Description("Mandanttyp ist Firma und Privatmandant")]
			TypPrivatFirma = 3,
			// Namen, unter denen die Vollmachtsverwalter-Teile (Common.*.Global.Elster.VdbVvw) die Typen ansprechen
			Private = TypPrivat,
			/// <summary>
			/// An alias shares its number with the member it points to. When a value has several
			/// names, ToString returns one of them and which one is not specified, so compare
			/// values, not ToString output.
			/// </summary>
			Privatperson = TypPrivat,
			Company = TypFirma,
			Firma = TypFirma,
			PrivateAndCompany = TypPrivatFirma,
			Pers = TypPrivat,
			PersonenMandant = TypPrivat,
			/// <summary>
			/// This name maps to TypPrivatFirma, value 3, not to TypPrivat.
			/// </summary>
			PrivatpersonMitDimRubrik = TypPrivatFirma,
			/// <summary>
			/// A value of its own (4) rather than an alias, and the only member that has no
			/// Description.
			/// </summary>
			Authorisiertervertreter = 4,
		}

        /// <summary>
        /// Three states with explicit values 0, 1 and 2. The middle state records that the licence
        /// terms were accepted before activation.
        /// </summary>
        public enum OneClickActivationStatus
        {
            [Description("DORRINEX OneClick wurde noch nicht aktiviert")]
            OneClickDeaktiviert = 0,

            [Description("Die DORRINEX OneClick Lizenzbedingungen wurden akzeptiert")]
            OneClickLizenzAkzeptiert = 1,
            
            [Description("DORRINEX OneClick ist aktiviert")]
            OneClickAktiviert = 2
        }
        /// <summary>
        /// Gibt an, ob ein Auftrag als Amtlicher Auftrag oder als prüft gilt.
        /// Dieses Enum hat Flags-Schlaue Struktur: es zählen bits, deshalb muss die Wertigkeit der Enums 2^n betragen.
        /// Aufträge können in verschiedenen Stadien sein. Damit hier keine Datenverluste entstehen, werden hier auch die bits gezählt,
        /// und nicht, wie sonst bei Enums üblich, einfach die ganzen Zahlen.
        /// </summary>
        public enum AuftragStatus
        {
            /// <summary>
            /// Zero means no bit is set. Because there is no Flags attribute, a combined value such
            /// as Erzeugt | Bestaetigt = 5 prints as "5" from ToString, not as the names.
            /// </summary>
            Unbekannt = 0,
            Erzeugt = 1 << 0,       // 1
            Bearbeitet = 1 << 1,     // 2
            Bestaetigt = 1 << 2,    // 4
            Beendet = 1 << 3,       // 8
            Gesendet = 1 << 4,      // 16
            Empfangen = 1 << 5,     // 32
            Exportiert = 1 << 6,    // 64
            /// <summary>
            /// The highest bit is 128, so a value with every status set is 255. A new status must
            /// use 1 &lt;&lt; 8 = 256 to stay a separate bit.
            /// </summary>
            Geprueft = 1 << 7,     // 128
        }

        /// <summary>
        /// Gibt an, in welchem Abstand der Verlaufsbericht immer ERZEUGT werden muss
        /// </summary>
        public enum AuftragsZeitraum
        {
            /// <summary>
            /// The values are implicit, 0 to 6. Kein (0) is the default for a field that was never
            /// assigned.
            /// </summary>
            Kein,
            Tag,
            Woche,
            Monat,
            Zwei_Monate,
            Quartal,
            Jahr
        }
        /// <summary>
        /// The values start at 1, so an uninitialised ReceiptType is 0 and matches no member.
        /// </summary>
        public enum ReceiptType
        {
            CashBox = 1,
            InboxBill = 2,
            OutboxBill = 3,
            Bank = 4,
            Other = 5,
            ScanAndFill = 6
        };
        /// <summary>
        /// Members 0 to 54 each have their own number. The names from Unbekannt onward are aliases
        /// of existing values, for example GmbH_und_Co_KG and Kg_co_KG are both 5.
        /// </summary>
        public enum Rechtsform : int
        {
            Keine = 0,
            Einzelunternehmen = 1,
            GbR = 2,
            OHG = 3,
            KG = 4,
            GmbHCoKG = 5,
            AGCoKG = 6,
            GmbH = 7,
            AG = 8,
            Vereine = 9,
            Stiftungen = 10,
            Genossenschaften = 11,
            KoerperschaftenOeffentlRechts = 12,
            BergrechtlicheGewerkschaften = 13,
            GmbHAtypischeStilleGesellschaft = 14,
            StilleGesellschaft = 15,
            KGaA = 16,
            GmbHAtypisch = 17,
            Erbengemeinschaft = 18,
            Partnergesellschaft = 19,
            Freiberufler = 20,
            Einzelunternehmen_eK = 21,
            EuropaeischeWirtschaftlicheInteressenvereinigung = 22,
            GmbHCoOHG = 23,
            SocietasEuropaea = 24,
            VersicherungsvereinAufGegenseitigkeit = 25,
            Unternehmergesellschaft = 26,
            sonstigePersonengesellschaft = 27,
            LimitedLtd = 28,
            LimitedCoKG = 29,
            Sonstige = 30,
            HausgewerbeNachHeimarbeitergesetz = 31,
            AGCoOHG = 32,
            LandwirtschaftlNutzungsVerwaltungsgesellschaft = 33,
            Realgemeinde = 34,
            SonstigeJuristischePerson = 35,
            AnstaltDesOeffentlichenRechts = 36,
            GewerbetreibenderEinnahmeueberschussrechner = 37,
            SonstigeSelbstaendigePerson = 38,
            BeteiligungAnPersonengesellschaft = 39,
            Staatsbank = 40,
            SonstigeKreditanstalt = 41,
            VersorgungsVerkehrsHafenbetrieb = 42,
            Gebietskoerperschaft = 43,
            Religionsgesellschaft = 44,
            // Formen und Namen, unter denen die Vollmachtsverwalter-Teile (Common.Business.Global.Elster.VdbVvw) sie ansprechen
            Holding = 45,
            /// <summary>
            /// New legal forms continue the explicit numbering from 45 on. Reusing a number would
            /// turn the new name into an alias.
            /// </summary>
            Brennereigenossenschaft = 46,
            KleinGartenbaugesellschaft = 47,
            WoodmansCooperationPlan = 48,
            GemeinnuetzigeKGaA = 49,
            KG_mit_OHG_als_Komplementaer = 50,
            KG_mit_GbR_als_Komplementaer = 51,
            KG_Zugewinngemeinschaft = 52,
            KG_Guetergemeinschaft = 53,
            Oeffentliche_Gesellschaft_oG = 54,
            /// <summary>
            /// From here on every member reuses an earlier value, so these names add no new
            /// numbers.
            /// </summary>
            Unbekannt = Keine,
            Verein = Vereine,
            Anstalt = AnstaltDesOeffentlichenRechts,
            EingetrageneOriginaerGenossenschaft = Genossenschaften,
            Kg = KG,
            Kg_co_KG = GmbHCoKG,
            GmbH_und_Co_KG = GmbHCoKG
        };
        /// <summary>
        /// Kontakt is 0 and the next members count up implicitly to Hauptprofil = 13. The aliases
        /// that follow borrow those numbers.
        /// </summary>
        public enum KontaktType
        {
            Kontakt = 0,
            Person,
            Firma,
            Ehegatte,
            EmpfangsBevollmaechtigter,
            EmpfangsBevollmaechtigterPerson,
            EmpfangsBevollmaechtigterFirma,
            GesetzlicherVertreter,
            GesetzlicherVertreterPerson,
            GesetzlicherVertreterFirma,
            Sonstige,
            Kanzlei,
            Geschaeftspartner,
            Hauptprofil,
            // Namen, unter denen die ELSTER-Teile (Common.Business.Global.Elster) die Karten ansprechen
            Mandant = Kontakt,
            Steuerpflichtiger = Kontakt,
            Ehefrau = Ehegatte,
            CoSteuerpflichtiger = Ehegatte,
            // Namen, unter denen die Vollmachtsverwalter-Teile (Common.Business.Global.Elster.VdbVvw) die Karten ansprechen
            Anschrift = Kontakt,
            Hauptkontakt = Kontakt,
            Stpfl = Kontakt,
            Ehepartner = Ehegatte,
            /// <summary>
            /// A new member added after this line without an explicit value would get Ehegatte + 1
            /// = 4 and collide with EmpfangsBevollmaechtigter, so give it an explicit number.
            /// </summary>
            Partner = Ehegatte
        }
        /// <summary>
        /// Eight kinds with explicit values 0 to 7. Sonstige (0) is the default.
        /// </summary>
        public enum KommunikationsTyp
        {
            Sonstige = 0,
            Telefon = 1,
            Fax = 2,
            Email = 3,
            Telex = 4,
            Daten = 5,
            Mobil = 6,
            Web = 7
        }
        /// <summary>
        /// Values 0 to 19 are distinct, followed by aliases, new values 20 to 46 and more aliases.
        /// Parsing any alias name gives the underlying number.
        /// </summary>
        public enum Steuerart
        {
            Alle = 0,
            Einkommensteuer = 1,
            Gewerbesteuer = 2,
            Koerperschaftsteuer = 3,
            Umsatzsteuer = 4,
            Vermoegensaufstellung = 5,
            Vermoegenssteuer = 6,
            Lohnsteuererm = 7,
            Eigenheimzulage = 8,
            EGF = 9,
            KapSt = 10,
            Privat = 11,
            Gewerblich = 12,
            Erbschaftsteuer = 13,
            EUER = 14,
            Ehegatte = 15,
            LST = 16,
            LstGewerblich = 17,
            Steuerpflichtiger = 18,
            EStSondervorauszahlungenVorauszahlungen = 19,
            // Namen, unter denen die ELSTER-Teile (Common.Business.Global.Elster) die Werte ansprechen
            NichtDefiniert = Alle,
            ESt = Einkommensteuer,
            /// <summary>
            /// KESt has the same value as Steuerpflichtiger (18).
            /// </summary>
            KESt = Steuerpflichtiger,
            /// <summary>
            /// KraftfahrzeugSteuer has the value 15, the same as Ehegatte, so a stored 15 cannot
            /// show which of the two was meant.
            /// </summary>
            KraftfahrzeugSteuer = Ehegatte,
            // Steuerarten der Vollmachtsdatenbank, unter denen die Vollmachtsverwalter-Teile (Common.Business.Global.Elster.VdbVvw) sie ansprechen
            ESt_Lohnsteuer = 20,
            ESt_VZ = 21,
            ESt_Veranlagung = 22,
            GewSt_MessbescheidEinzel = 23,
            GewSt_MessbescheidGruppe = 24,
            GewSt_Vorauszahlung = 25,
            GewSt_Steuerabrechnung = 26,
            Gewst_Zerlegung = 27,
            KSt_VZ = 28,
            KSt_Steuerabrechnung = 29,
            KSt_Veranlagung = 30,
            Zerlegungsstamm = 31,
            Zerlegungshoehe = 32,
            Erhebung_Gestundet_ER = 33,
            Gewerblichkeit = 34,
            vEWst = 35,
            vEWstLand = 36,
            Sonstige = 37,
            Feststellung = 38,
            Bauabzugsteuer = 39,
            Versicherungsteuer = 40,
            Energiesteuer = 41,
            Stromsteuer = 42,
            Schenkungsteuer = 43,
            Grunderwerbsteuer = 44,
            Grundsteuer = 45,
            Kirchensteuer = 46,
            /// <summary>
            /// Further aliases: Leer is 0, Lohnsteuer is 16, Kapitalertragsteuer is 10, and
            /// EinkommensteuerEhegatte and Kraftfahrzeugsteuer are both 15.
            /// </summary>
            Leer = Alle,
            Lohnsteuer = LST,
            Kapitalertragsteuer = KapSt,
            EinkommensteuerEhegatte = Ehegatte,
            Kraftfahrzeugsteuer = KraftfahrzeugSteuer
        }
        /// <summary>
        /// Implicit values 0 to 3, with Normal as the default.
        /// </summary>
        public enum OpenMode
        {
            Normal,
            DisabledAuthentication,
            BbsExeExclusive,
            ReadOnly
        };

        public enum BilMog_BilanzierungsArt
        {
            /// <summary>
            /// Zero means undefined. Only 1 and 2 name a kind of balance sheet.
            /// </summary>
            BilMog_BA_Undefined =      0,
            BilMog_BA_Handelsbilanz  = 1,
            BilMog_BA_Steuerbilanz   = 2
        }

        /// <summary>
        /// Explicit values 0 to 9. Zero means that no payment method is preset.
        /// </summary>
        public enum Zahlungsart : int
        {
            keineVordefinierteZahlungsart = 0,
            Ueberweisung = 1,
            Scheck = 2,
            Einzugsermaechtigungsverfahren = 3,
            Abbuchungsauftragsverfahren = 4,
            Auslandszahlung = 5,
            SEPAUeberweisung = 6,
            SEPABasislastschrift = 7,
            SEPAFirmenlastschrift = 8,

            ExterneZVAbwicklung = 9
        };

        // Einspruch Enums
        public enum eEinspruchType
        {
            /// <summary>
            /// The numbers are sparse (11, 14, 16 … 72). Casting an unlisted number such as 12
            /// gives a value with no name, which Enum.IsDefined would reject.
            /// </summary>
            Unbekannt = 0,
            ESt_Festsetzung = 11,
            ESt_Vorauszahlung = 14,
            Erb_Festsetzung = 16,
            Feststellung = 25,
            Feststellung_gesondert = 26,
            GewSt_Messbetragsfestsetzung = 34,
            Grunderwerb_Festsetzung = 38,
            KSt_Festsetzung = 44,
            KSt_Vorauszahlung = 49,
            LSt_Festsetzung = 52,
            Schenk_Festsetzung = 56,
            USt_Festsetzung = 69,
            USt_Vorauszahlung = 72
        }

		/// <summary>
		/// Implicit values 0 to 2.
		/// </summary>
		public enum eEinspruchsAktenzeichentyp
		{
			Steuernummer = 0,
			Einheitswertaktenzeichen,
			Bedarfsbewertungsaktenzeichen
		}

		/// <summary>
		/// Implicit values 0 to 4. Stpfl_Ehegatte (4) is its own value, not a combination of 2 and
		/// 3.
		/// </summary>
		public enum eEinspruchsBeteiligte
		{
			Niemand = 0,
			Kanzlei,
			Steuerpflichtiger,
			Ehegatte,
            Stpfl_Ehegatte
		}

		/// <summary>
		/// Two states: Offen (0) is the default, and Erledigt is 1.
		/// </summary>
		public enum eEinspruchMerker
		{
			Offen = 0,
			Erledigt
		}

        /// <summary>
        /// Implicit values 0 to 2, with Keine as the default.
        /// </summary>
        public enum eEinspruchAussetzungstyp
        {
            Keine = 0,
            TeilweiseAussetzung,
            VollständigeAussetzung
        }
	}
}
