/*
 * Describes one account assignment for a movement (Bewegung): a Zuordnung number, Konto,
 * GegenKonto, texts and a status, plus an asset account held by the base class. Concrete
 * subclasses supply almost all data and the update and locking behaviour through abstract members.
 * The base class adds only the AnlagenKonto field, display strings for data binding, a composite
 * table key and a field-by-field clone. The factory finds a manager class by name at run time,
 * keeps it in a static field and initialises it with three numbers. AnlEnums maps each movement to
 * a display text and to one of four movement types by numeric range, and chooses which movements
 * are offered depending on when the financial year begins.
 */
using System;
using System.Collections;
using System.Collections.Generic;


using Dorrinex.Diagnostics;

namespace Dorrinex.Business.Anl.FibuAnbindung
{
    /// <summary>
    /// Geschäftslogik Kontenzuordnung.
    /// </summary>
    public abstract class AnlFibuZuordnung : Dorrinex.Business.Base.ISupportUpdate,
                                             Dorrinex.Business.Base.ISupportLocking,
                                             IDisposable,
                                             ICloneable
    {

        #region Private Member

        /// <summary>
        /// The only state the base class holds itself. It feeds HiddenKey and is copied by Clone,
        /// while all other data lives in the subclasses.
        /// </summary>
        private string _anlagenKonto;

        #endregion Private Member

        #region Construktor/Destruktor

        public abstract void Dispose();

        #endregion Construktor/Destruktor

        /// <summary>
        /// Hilfsproperty, mit der für die einzelnen Zuordnungsobjekte ein eindeutiger
        /// Schlüssel für ein Hashtable gebildet werden kann.
        /// </summary>
        public string HiddenKey
        {
            // Joins the three parts with no separator, so Zuordnung 5, Bewegung AfA and
            // AnlagenKonto "0480" give "5AfA0480". Bewegung renders as its member name, or as its
            // number when the value is not a declared member. A null AnlagenKonto adds nothing,
            // because string concatenation treats null as empty.
            get { return Zuordnung.ToString() + Bewegung.ToString() + AnlagenKonto; }
        }

        #region Databinding

        public string BindZuordnung
        {
            // A Zuordnung of 0 is shown as "*" in bound views. Any other value uses default double
            // formatting, so 12 shows as "12".
            get { return (this.Zuordnung == 0d) ? "*" : this.Zuordnung.ToString(); }
        }

        public string BindKonto
        {
            // Same rule as BindZuordnung: Konto 0 displays "*" and Konto 4830 displays "4830".
            get { return (this.Konto == 0d) ? "*" : this.Konto.ToString(); }
        }

        public string BindGegenKonto
        {
            // GegenKonto follows the same rule, so an unset value of 0 binds as "*".
            get { return (this.GegenKonto == 0d) ? "*" : this.GegenKonto.ToString(); }
        }

        public string BindZuordnungsStatus
        {
            get
            {
                // Starts empty, so any status without a case below binds as an empty string.
                string bindZStatus = String.Empty;
                // Alias members of ZuordnungsStatus share the numeric values matched here.
                // Kontenrahmen and KontenrahmenIndividuell therefore display as "Individuell", and
                // Mandantenspezifisch and Steuerung_Mandant as "Mandant". Kombiniert and
                // Steuerung_Kombiniert match no case and stay empty.
                switch (this.ZuordnungsStatus)
                {
                    case AnlEnums.ZuordnungsStatus.Individuell:
                        bindZStatus = "Individuell";
                        break;
                    case AnlEnums.ZuordnungsStatus.Mandant:
                        bindZStatus = "Mandant";
                        break;
                    case AnlEnums.ZuordnungsStatus.Standard:
                        bindZStatus = "Standard";
                        break;
                }
                return bindZStatus;
            }
        }

        #endregion Databinding

        #region Abstract Properties

        /// <summary>
        /// These update and locking members satisfy the two base interfaces. Nothing in this class
        /// calls them, so the meaning of their int results and the order of calls are defined by
        /// the subclasses.
        /// </summary>
        public abstract int AbortUpdate();

        public abstract int BeginUpdate();

        public abstract int CommitUpdate();

        public abstract bool IsInUpdate
        {
            get;
        }

        public abstract bool IsLocked
        {
            get;
        }

        public abstract int Lock();

        public abstract int UnLock();

        /// <summary>
        /// A value of 0 is rendered as "*" by BindZuordnung. The value is also the first part of
        /// HiddenKey.
        /// </summary>
        public abstract double Zuordnung
        {
            get;
            set;
        }

        public abstract string ZuordnungTax
        {
            get;
            set;
        }

        /// <summary>
        /// Contributes its member name to HiddenKey, so two assignments differing only in Bewegung
        /// get different keys.
        /// </summary>
        public abstract AnlEnums.Bewegung Bewegung
        {
            get;
            set;
        }

        public abstract string BewegungsBezeichnung
        {
            get;
        }

        /// <summary>
        /// Konto and GegenKonto are doubles, and their Bind properties display 0 as "*".
        /// </summary>
        public abstract double Konto
        {
            get;
            set;
        }

        public abstract string KontoTax
        {
            get;
            set;
        }

        public abstract double GegenKonto
        {
            get;
            set;
        }

        public abstract string GegenKontoTax
        {
            get;
            set;
        }

        public abstract string BuchungsText
        {
            get;
            set;
        }

        /// <summary>
        /// Only Standard, Individuell and Mandant, or an alias sharing one of their values, produce
        /// a non-empty BindZuordnungsStatus.
        /// </summary>
        public abstract AnlEnums.ZuordnungsStatus ZuordnungsStatus
        {
            get;
            set;
        }

        public abstract AnlEnums.BewegungsTyp BewegungsTyp
        {
            get;
        }

        public abstract bool StandardZuordnung
        {
            get;
            set;
        }

        #endregion Abstract Properties

        /// <summary>
        /// Changing this value changes HiddenKey. An object already stored in a table under its old
        /// key will not be found there under the new one.
        /// </summary>
        public string AnlagenKonto
        {
            get { return _anlagenKonto; }
            set { _anlagenKonto = value; }
        }

        #region ICloneable-Schnittstelle
        /// <summary>
        /// Erstellen einer unabhängigen Kopie einer Instanz.
        /// </summary>
        public object Clone()
        {
            // MemberwiseClone copies every field of the runtime type, subclass fields included.
            // Reference-typed fields end up shared between the original and the copy. Strings such
            // as AnlagenKonto are immutable, so assigning a new value on the copy leaves the
            // original unchanged.
            return this.MemberwiseClone();
        }
        #endregion ICloneable-Schnittstelle
    }

    /// <summary>
    /// Static-Factory zum Erzeugen eines AnlFibuZuordnungsManager.
    /// </summary>
    public class AnlFibuZuordnungsFactory
    {
        /// <summary>
        /// Static, so every call to CreateZuordnungsManager reads and writes the same field. A
        /// successful creation replaces whatever an earlier call stored.
        /// </summary>
        private static AnlFibuZuordnungsManager _zuordnungsManager;

        /// <summary>
        /// Creates the manager by reflection from a type name, then calls Init with the client
        /// number, chart-of-accounts number and version index. Init runs only when an instance is
        /// present.
        /// </summary>
        public static AnlFibuZuordnungsManager CreateZuordnungsManager(Int32 mandantNr, Int32 kontenrahmenNr, Int32 krVersionIndex)
        {
            try
            {
                // With throwOnError set to false, Type.GetType returns null instead of throwing
                // when the type or its assembly cannot be found. In that case the static field
                // keeps its previous content.
                Type objType = Type.GetType(String.Format("{0},{1}",
                                                          "Dorrinex.Cli.Anl.CliAnlFibuZuordnungsManager",
                                                          "Dorrinex.Cli.Anl"), false);
                // Activator.CreateInstance needs a public parameterless constructor. The cast
                // throws InvalidCastException if the resolved type does not derive from
                // AnlFibuZuordnungsManager, and that exception is handled by the catch below.
                if (objType != null)
                    _zuordnungsManager = (AnlFibuZuordnungsManager)Activator.CreateInstance(objType);
            }
            catch (Exception ex)
            {
                // Loading, construction and cast failures are only traced at error level and not
                // rethrown. The caller learns of them only through the returned value.
                Static.Trace.TraceEvent(System.Diagnostics.TraceEventType.Error, 0,
                                        "AnlFibuZuordnungsFactory::AnlFibuZuordnungsManager {0}",
                                        ex.ToString());
            }
            // Init runs outside the try block, so an exception thrown by Init reaches the caller.
            // When the field is still null, Init is skipped and null is returned.
            if (_zuordnungsManager != null)
                _zuordnungsManager.Init(mandantNr, kontenrahmenNr, krVersionIndex);
            // Returns the shared instance. This is a fresh object after a successful creation,
            // otherwise the one from an earlier call or null if none was ever created.
            return _zuordnungsManager;
        }
    }

    /// <summary>
    /// Groups the movement enum with the lookups keyed on it: the movement lists per financial
    /// year, display texts and movement types.
    /// </summary>
    public class AnlEnums
    {
        /// <summary>
        /// Bewegungen für Wirtschaftsjahre, die vor dem 01.01.2016 beginnen.
        /// </summary>
        private static AnlEnums.Bewegung[] _bewegungenBis20151231List = new AnlEnums.Bewegung[]
        {
                Bewegung.Keine
	            ,Bewegung.AfA
	            ,Bewegung.SofortGWG
	            ,Bewegung.PoolGWG
	            ,Bewegung.SAfA
	            ,Bewegung.SAfAPar7g
	            ,Bewegung.TAfA
	            ,Bewegung.AfaA
	            ,Bewegung.Zuschr
	            ,Bewegung.ZuschrSAfA
	            ,Bewegung.Par7g
	            ,Bewegung.Abgang_Gewinn
	            ,Bewegung.Abgang_Verlust
	            ,Bewegung.Erloes_Gewinn
	            ,Bewegung.Erloes_Verlust
	            ,Bewegung.SoPoSAfA
	            ,Bewegung.SoPoSAfA_Bildung
	            ,Bewegung.SoPoSAfA_Aufloesung
	            ,Bewegung.SoPoSAfA_Abgang
	            ,Bewegung.SoPoPar7g
	            ,Bewegung.SoPoPar7g_Bildung
	            ,Bewegung.SoPoPar7g_Aufloesung
	            ,Bewegung.SoPoPar7g_Abgang
	            ,Bewegung.SoPoPar6b
				,Bewegung.SoPoPar6b_Aufloesung
	            ,Bewegung.SoPoPar6b_Abgang
                ,Bewegung.SoPoIAB
                ,Bewegung.SoPoIAB_Bildung
                ,Bewegung.SoPoIAB_Aufloesung
                ,Bewegung.SoPoIAB_Abgang
	            ,Bewegung.SoPoIndiv
	            ,Bewegung.SoPoIndiv_Aufloesung
	            ,Bewegung.SoPoIndiv_Abgang
	            ,Bewegung.SoPoZusch
	            ,Bewegung.SoPoZusch_Aufloesung
	            ,Bewegung.SoPoZusch_Abgang
	            ,Bewegung.Foerderung
                ,Bewegung.IABBildung
                ,Bewegung.IABAufloesung
                ,Bewegung.IABRueckgaengigmachung
        };
        /// <summary>
        /// Matches the earlier list up to IABBildung. From there it replaces IABAufloesung and
        /// IABRueckgaengigmachung with four per-year variants each, giving 46 entries against 40.
        /// Neither list contains Zusch, Par6b, Indiv or the _Bildung members of SoPoPar6b,
        /// SoPoIndiv and SoPoZusch, so GetBewegungen never offers those.
        /// </summary>
        private static AnlEnums.Bewegung[] _bewegungenAb20160101List = new AnlEnums.Bewegung[]
        {
                Bewegung.Keine
	            ,Bewegung.AfA
	            ,Bewegung.SofortGWG
	            ,Bewegung.PoolGWG
	            ,Bewegung.SAfA
	            ,Bewegung.SAfAPar7g
	            ,Bewegung.TAfA
	            ,Bewegung.AfaA
	            ,Bewegung.Zuschr
	            ,Bewegung.ZuschrSAfA
	            ,Bewegung.Par7g
	            ,Bewegung.Abgang_Gewinn
	            ,Bewegung.Abgang_Verlust
	            ,Bewegung.Erloes_Gewinn
	            ,Bewegung.Erloes_Verlust
	            ,Bewegung.SoPoSAfA
	            ,Bewegung.SoPoSAfA_Bildung
	            ,Bewegung.SoPoSAfA_Aufloesung
	            ,Bewegung.SoPoSAfA_Abgang
	            ,Bewegung.SoPoPar7g
	            ,Bewegung.SoPoPar7g_Bildung
	            ,Bewegung.SoPoPar7g_Aufloesung
	            ,Bewegung.SoPoPar7g_Abgang
	            ,Bewegung.SoPoPar6b
				,Bewegung.SoPoPar6b_Aufloesung
	            ,Bewegung.SoPoPar6b_Abgang
                ,Bewegung.SoPoIAB
                ,Bewegung.SoPoIAB_Bildung
                ,Bewegung.SoPoIAB_Aufloesung
                ,Bewegung.SoPoIAB_Abgang
	            ,Bewegung.SoPoIndiv
	            ,Bewegung.SoPoIndiv_Aufloesung
	            ,Bewegung.SoPoIndiv_Abgang
	            ,Bewegung.SoPoZusch
	            ,Bewegung.SoPoZusch_Aufloesung
	            ,Bewegung.SoPoZusch_Abgang
	            ,Bewegung.Foerderung
                ,Bewegung.IABBildung
                ,Bewegung.IABAufloesungJahr1
                ,Bewegung.IABAufloesungJahr2
                ,Bewegung.IABAufloesungJahr3
                ,Bewegung.IABAufloesungJahr4 
                ,Bewegung.IABRueckgaengigmachungJahr1
                ,Bewegung.IABRueckgaengigmachungJahr2
                ,Bewegung.IABRueckgaengigmachungJahr3
                ,Bewegung.IABRueckgaengigmachungJahr4
        };

        /// <summary>
        /// Liefert die Bewegungen abhängig vom Beginn des Wirtschaftsjahres.
        /// </summary>
        /// <param name="wjVon">Beginn des Wirtschaftsjahres</param>
        /// <returns>Liste der Bewegungen</returns>
        public static IEnumerable<Bewegung> GetBewegungen(DateTime wjVon)
        {
            // Any start on or after the cutoff, at any time of day, gets the list with per-year
            // IAB variants. Earlier starts get the list with the single IABAufloesung and
            // IABRueckgaengigmachung entries.
            if (wjVon >= new DateTime(2016, 1, 1))
            {
                // Returns the static array itself rather than a copy, so each caller receives the
                // same instance.
                return _bewegungenAb20160101List;
            }
            else
            {
                return _bewegungenBis20151231List;
            }
        }

        /// <summary>
        /// Values are grouped into numeric blocks that GetBewegungsTyp reads as ranges: 1 to 17,
        /// 100 to 603 in hundreds, 901, and 3000 to 3010. A new member must get a value inside the
        /// right block to be given the right movement type.
        /// </summary>
        public enum Bewegung
        {
            Keine = 0,				//  0
            AfA = 1,				//  1
            SofortGWG = 2,			//  2
            PoolGWG = 3,			//  3
            SAfA = 4,				//  4
            SAfAPar7g = 5,			//  5
            TAfA = 6,				//  6
            AfaA = 7,				//  7
            Zuschr = 8,				//  8
            ZuschrSAfA = 9,			//  9
            Par7g = 10,				// 10
            /// <summary>
            /// Zusch, Par6b and Indiv have texts in GetBewegungstext but appear in neither list
            /// returned by GetBewegungen.
            /// </summary>
            Zusch = 11,				// 11
            Par6b = 12, 			// 12
            Indiv = 13, 			// 13
            Abgang_Gewinn = 14,		// 14
            Abgang_Verlust = 15,	// 15
            Erloes_Gewinn = 16,		// 16
            Erloes_Verlust = 17,	// 17
            // Bewegungen vom Typ "Sonderposten"
            SoPoSAfA = 100,			// 100
            SoPoSAfA_Bildung = 101, // 101
            SoPoSAfA_Aufloesung = 102, // 102
            SoPoSAfA_Abgang = 103, 	// 103

            SoPoPar7g = 200,		// 200
            SoPoPar7g_Bildung = 201,// 201
            SoPoPar7g_Aufloesung = 202,// 202
            SoPoPar7g_Abgang = 203, // 203

            SoPoPar6b = 300,		// 300
            SoPoPar6b_Bildung = 301,// 301
            SoPoPar6b_Aufloesung = 302,// 302
            SoPoPar6b_Abgang = 303, // 303

            SoPoIndiv = 400,		// 400
            SoPoIndiv_Bildung = 401,// 401
            SoPoIndiv_Aufloesung = 402,// 402
            SoPoIndiv_Abgang = 403, // 403

            SoPoZusch = 500,		// 500
            SoPoZusch_Bildung = 501,// 501
            SoPoZusch_Aufloesung = 502,// 502
            SoPoZusch_Abgang = 503, // 503

            SoPoIAB = 600,		    // 600
            SoPoIAB_Bildung = 601,  // 601
            SoPoIAB_Aufloesung = 602,// 602
            SoPoIAB_Abgang = 603,   // 603

            // Bewegungen vom Typ "Förderung"
            Foerderung = 901,
            // Bewegungen vom Typ "Investitionsabzugsbetrag"
            IABBildung = 3000,
            /// <summary>
            /// IABAufloesung and IABRueckgaengigmachung appear only in the earlier movement list,
            /// and the per-year members only in the later one.
            /// </summary>
            IABAufloesung = 3001,
            /// <summary>
            /// The year-4 members take 3009 and 3010, after the year-3 values, so declaration order
            /// differs from numeric order. Both still fall inside the 3000 to 3010 range that
            /// GetBewegungsTyp treats as Investitionsabzugsbetrag.
            /// </summary>
            IABRueckgaengigmachung = 3002
            ,IABAufloesungJahr1 = 3003
            ,IABAufloesungJahr2 = 3004
            ,IABAufloesungJahr3 = 3005
            ,IABAufloesungJahr4 = 3009

            ,IABRueckgaengigmachungJahr1 = 3006
            ,IABRueckgaengigmachungJahr2 = 3007
            ,IABRueckgaengigmachungJahr3 = 3008
            ,IABRueckgaengigmachungJahr4 = 3010
        }
        /// <summary>
        /// Writes the display text for a movement into text, overwriting whatever was passed in. It
        /// returns 0 when a text was found, or -1 with text set to empty otherwise. Keine and the
        /// block heads SoPoSAfA, SoPoPar7g, SoPoPar6b, SoPoIndiv, SoPoZusch and SoPoIAB have no
        /// case, so they yield -1, as does any undeclared value.
        /// </summary>
        public static int GetBewegungstext(Bewegung bewegung, ref string text)
        {
            switch (bewegung)
            {
                case AnlEnums.Bewegung.AfA:
                    text = "Abschreibung";
                    break;
                case AnlEnums.Bewegung.SofortGWG:
                    text = "Sofortabschreibung GWG";
                    break;
                case AnlEnums.Bewegung.PoolGWG:
                    text = "Poolabschreibung GWG";
                    break;
                case Bewegung.SAfA:
                    text = "Sonderabschreibung";
                    break;
                case Bewegung.SAfAPar7g:
                    text = "Sonderabschreibung §7g EStG";
                    break;
                case Bewegung.TAfA:
                    text = "Teilwertabschreibung";
                    break;
                case Bewegung.AfaA:
                    text = "Ausserplanmässige Abschreibung";
                    break;
                case Bewegung.Zuschr:
                    text = "Zuschreibung (Abschreibung)";
                    break;
                case Bewegung.ZuschrSAfA:
                    text = "Zuschreibung (Sonderabschreibung)";
                    break;
                case Bewegung.Par7g:
                    text = "§7g EStG (Investitionsabzugsbetrag)";
                    break;
                case Bewegung.Zusch:
                    text = "Zuschuss";
                    break;
                case Bewegung.Par6b:
                    text = "§6b EStG";
                    break;
                case Bewegung.Indiv:
                    text = "Individueller AK/HK-Abzug";
                    break;
                case Bewegung.Abgang_Gewinn:
                    text = "Abgang (Restwert bei Buchgewinn)";
                    break;
                case Bewegung.Abgang_Verlust:
                    text = "Abgang (Restwert bei Buchverlust)";
                    break;
                case Bewegung.Erloes_Gewinn:
                    text = "Erlös (Buchgewinn)";
                    break;
                case Bewegung.Erloes_Verlust:
                    text = "Erlös (Buchverlust)";
                    break;
                case Bewegung.SoPoSAfA_Bildung:
                    text = "Bildung SoPo Sonderabschreibung";
                    break;
                case Bewegung.SoPoSAfA_Aufloesung:
                    text = "Auflösung SoPo Sonderabschreibung";
                    break;
                case Bewegung.SoPoSAfA_Abgang:
                    text = "Abgang SoPo Sonderabschreibung";
                    break;
                case Bewegung.SoPoPar7g_Bildung:
                    text = "Bildung SoPo Sonderabschreibung §7g EStG";
                    break;
                case Bewegung.SoPoPar7g_Aufloesung:
                    text = "Auflösung SoPo Sonderabschreibung §7g EStG";
                    break;
                case Bewegung.SoPoPar7g_Abgang:
                    text = "Abgang SoPo Sonderabschreibung §7g EStG";
                    break;
                case Bewegung.SoPoPar6b_Bildung:
                    text = "Bildung SoPo §6b EStG";
                    break;
                case Bewegung.SoPoPar6b_Aufloesung:
                    text = "Auflösung SoPo §6b EStG";
                    break;
                case Bewegung.SoPoPar6b_Abgang:
                    text = "Abgang SoPo §6b EStG";
                    break;
                case Bewegung.SoPoIndiv_Bildung:
                    text = "Bildung SoPo individueller AK/HK-Abzug";
                    break;
                case Bewegung.SoPoIndiv_Aufloesung:
                    text = "Auflösung SoPo individueller AK/HK-Abzug";
                    break;
                case Bewegung.SoPoIndiv_Abgang:
                    text = "Abgang SoPo individueller AK/HK-Abzug";
                    break;
                case Bewegung.SoPoZusch_Bildung:
                    text = "Bildung SoPo Zuschuss";
                    break;
                case Bewegung.SoPoZusch_Aufloesung:
                    text = "Auflösung SoPo Zuschuss";
                    break;
                case Bewegung.SoPoZusch_Abgang:
                    text = "Abgang SoPo Zuschuss";
                    break;
                case Bewegung.Foerderung:
                    text = "Förderung";
                    break;
                case AnlEnums.Bewegung.SoPoIAB_Bildung:
                    text = "Bildung SoPo § 7g Abs. 2 EStG";
                    break;
                case AnlEnums.Bewegung.SoPoIAB_Aufloesung:
                    text = "Auflösung SoPo § 7g Abs. 2 EStG";
                    break;
                case AnlEnums.Bewegung.SoPoIAB_Abgang:
                    text = "Abgang SoPo § 7g Abs. 2 EStG";
                    break;
                case Bewegung.IABBildung:
                    text = "Bildung Investitionsabzugsbetrag";
                    break;
                case Bewegung.IABAufloesung:
                    text = "Auflösung Investitionsabzugsbetrag";
                    break;
                case Bewegung.IABAufloesungJahr1:
                    text = "Auflösung Investitionsabzugsbetrag 1. Vorjahr";
                    break;
                case Bewegung.IABAufloesungJahr2:
                    text = "Auflösung Investitionsabzugsbetrag 2. Vorjahr";
                    break;
                case Bewegung.IABAufloesungJahr3:
                    text = "Auflösung Investitionsabzugsbetrag 3. Vorjahr";
                    break;
                case Bewegung.IABAufloesungJahr4:
                    text = "Auflösung Investitionsabzugsbetrag 4. Vorjahr";
                    break;
                case Bewegung.IABRueckgaengigmachung:
                    text = "Rückgängigmachung Investitionsabzugsbetrag";
                    break;
                case Bewegung.IABRueckgaengigmachungJahr1:
                    text = "Rückgängigmachung Investitionsabzugsbetrag 1. Vorjahr";
                    break;
                case Bewegung.IABRueckgaengigmachungJahr2:
                    text = "Rückgängigmachung Investitionsabzugsbetrag 2. Vorjahr";
                    break;
                case Bewegung.IABRueckgaengigmachungJahr3:
                    text = "Rückgängigmachung Investitionsabzugsbetrag 3. Vorjahr";
                    break;
                case Bewegung.IABRueckgaengigmachungJahr4:
                    text = "Rückgängigmachung Investitionsabzugsbetrag 4. Vorjahr";
                    break;
                default:
                    // The empty string is the failure signal tested below. This works because
                    // every case above assigns a non-empty text.
                    text = "";
                    break;
            }
            // Decides success from the text alone, so adding a case with an empty text would make
            // that movement report -1.
            if (text.Length > 0)
                return 0;
            else
                return -1;
        }

        /// <summary>
        /// These are the four results GetBewegungsTyp can give. Wirtschaftsgut is also its fallback
        /// for values outside every range.
        /// </summary>
        public enum BewegungsTyp
        {
            Wirtschaftsgut = 0,
            Sonderposten = 1,
            Foerderung = 2,
            Investitionsabzugsbetrag = 3

        }

        /// <summary>
        /// The aliases reuse the values of the first four members, so comparisons cannot tell an
        /// alias from its base member. Enum.ToString on such a value may return any of the names
        /// that share it.
        /// </summary>
        public enum ZuordnungsStatus
        {
            Standard = 0,
            Individuell = 1,
            Mandant = 2,
            Kombiniert = 3,
            Kontenrahmen = Individuell,
            KontenrahmenIndividuell = Individuell,
            Mandantenspezifisch = Mandant,
            Steuerung_Mandant = Mandant,
            Steuerung_Kombiniert = Kombiniert,
        }

        public static BewegungsTyp GetBewegungsTyp(Bewegung bewegung)
        {
            // Starts from Wirtschaftsgut, so Keine (0) and any value outside the ranges below,
            // such as 50 or 700, also come back as Wirtschaftsgut.
            AnlEnums.BewegungsTyp bewegungsTyp = AnlEnums.BewegungsTyp.Wirtschaftsgut;
            // The range checks compare underlying numbers, not declaration order. SoPoPar6b_Abgang
            // is 303, inside 100 to 603, so it is Sonderposten. IABAufloesungJahr4 is 3009, inside
            // 3000 to 3010, so it is Investitionsabzugsbetrag.
            if ((bewegung >= Bewegung.AfA) && (bewegung <= Bewegung.Erloes_Verlust))
                bewegungsTyp = AnlEnums.BewegungsTyp.Wirtschaftsgut;
            else if ((bewegung >= Bewegung.SoPoSAfA) && (bewegung <= Bewegung.SoPoIAB_Abgang))
                bewegungsTyp = AnlEnums.BewegungsTyp.Sonderposten;
            else if (bewegung == Bewegung.Foerderung)
                bewegungsTyp = AnlEnums.BewegungsTyp.Foerderung;
            else if ((bewegung >= Bewegung.IABBildung) && (bewegung <= Bewegung.IABRueckgaengigmachungJahr4))
                bewegungsTyp = AnlEnums.BewegungsTyp.Investitionsabzugsbetrag;
            return bewegungsTyp;
        }
    }
}
