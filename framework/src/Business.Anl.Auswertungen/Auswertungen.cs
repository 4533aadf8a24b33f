/*
 * Defines the data model for reconciling asset accounting with the general ledger and for
 * depreciation postings, plus a factory that loads the concrete implementations by reflection.
 * AuswertungsFactory turns a type name into an instance of the abstract AbstimmProgrammFibu or
 * AfAVerbuchAnalyzer and signals with 0 or -1 whether one could be created. An AbstimmProgrammFibu
 * carries its settings in RepDescription and its lines in Data; each line groups causes, each
 * cause groups detail lines, and causes and detail lines each list FibuAbstimmAktion entries.
 * Where these classes implement IDisposable, Dispose is empty and virtual.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Dorrinex.Business.Anl.Auswertungen
{
    /// <summary>
    /// Erzeugt die Auswertungen der Anlagenbuchhaltung; die Umsetzungen liefert die Anbindung an das
    /// Anl-Rechenwerk (Dorrinex.Cli.Anl), die hier über ihren Typnamen geladen wird.
    /// </summary>
    public static class AuswertungsFactory
    {
        /// <summary>Einstellungen aus dem Einstellungsdialog, die die nächste Abstimmungssicht übernimmt.</summary>
        public static ReportDescription TemporaryRepDescCache { get; set; }

        /// <summary>
        /// Replaces the caller's variable with a new instance, or with null when the implementation
        /// type cannot be found; whatever the variable held before is neither read nor disposed,
        /// and the result is judged only by whether the new reference is null.
        /// </summary>
        public static int CreateAbstimmProgrammFibu(ref AbstimmProgrammFibu auswertung)
        {
            auswertung = Create<AbstimmProgrammFibu>("Dorrinex.Cli.Anl.CliAbstimmProgrammFibu");
            return auswertung != null ? 0 : -1;
        }

        /// <summary>
        /// Same pattern with an out parameter: analyzer is null when -1 is returned and set when 0
        /// is returned.
        /// </summary>
        public static int GetAfAVerbuchAnalyzer(out AfAVerbuchAnalyzer analyzer)
        {
            analyzer = Create<AfAVerbuchAnalyzer>("Dorrinex.Cli.Anl.CliAfAVerbuchAnalyzer");
            return analyzer != null ? 0 : -1;
        }

        /// <summary>
        /// Resolves the type by name and creates it through its public parameterless constructor.
        /// Only a type that cannot be found yields null; if the type exists but has no such
        /// constructor, its constructor throws, or it does not derive from T, the exception reaches
        /// the caller instead of a -1 result.
        /// </summary>
        private static T Create<T>(string typeName) where T : class
        {
            // The name is made assembly-qualified by appending the assembly name after a comma,
            // and throwOnError set to false makes GetType return null rather than throw when the
            // type is not found.
            Type type = Type.GetType(typeName + ",Dorrinex.Cli.Anl", false);
            return type != null ? (T)Activator.CreateInstance(type) : null;
        }
    }

    /// <summary>Zeitraum, Kontenauswahl, Auswertungskreis und AfA-Variante einer Abstimmung.</summary>
    public class ReportDescription
    {
        public enum eSelectType { Alle, Liste, Von }

        /// <summary>-1: der Auswertungskreis wird aus der AfA-Variante bestimmt.</summary>
        public int AuswertungsKreis { get; set; } = -1;
        public ulong AfAVariante { get; set; }
        public DateTime ZeitraumVon { get; set; }
        public DateTime ZeitraumBis { get; set; }
        public DateTime WirtschaftsjahrBeginn { get; set; }
        public DateTime WirtschaftsjahrEnde { get; set; }
        public bool NurDifferenzen { get; set; }
        public eSelectType SelectionMode { get; set; }
        public string SelectListe { get; set; } = "";
        public string SelectVon { get; set; } = "";
        public string SelectBis { get; set; } = "";
    }

    /// <summary>Abstimmung der Anlagenbuchhaltung mit der Finanzbuchhaltung je Anlagenkonto.</summary>
    public abstract class AbstimmProgrammFibu : IDisposable
    {
        /// <summary>
        /// Each new instance gets its own ReportDescription and an empty Data list; Data can be
        /// replaced only by a derived class, because its setter is protected.
        /// </summary>
        public ReportDescription RepDescription { get; set; } = new ReportDescription();
        public List<AbstimmProgrammFibuLine> Data { get; protected set; } = new List<AbstimmProgrammFibuLine>();

        public abstract void AnalyzeContent();
        public abstract void Refresh(bool analyze);
        public abstract List<AfAVariante> GetAfAVarianten(int auswertungsKreis);
        public abstract void StartAbschreibungBuchen(DateTime bis);
        public abstract void StartAbschreibungZuruecksetzen(DateTime ab);
        public abstract void StarteBuchungsmaske(AbstimmProgrammFibuDetailLine line, bool bearbeiten);
        public abstract void StarteBewegungBearbeiten(AbstimmProgrammFibuDetailLine line);
        public abstract void StarteBewegungErfassen(AbstimmProgrammFibuDetailLine line);
        public abstract void ZeigeBewegung(AbstimmProgrammFibuDetailLine line);
        public abstract int BewegungLoeschen(AbstimmProgrammFibuDetailLine line);
        public abstract int VerknuepfeAnlBewegungMitFibuBuchung(AbstimmProgrammFibuDetailLine line, FibuBuchung buchung);
        public abstract int VerknuepfeFibuBuchungMitAnlBewegung(AbstimmProgrammFibuDetailLine line, AnlBewegung bewegung);
        public abstract int VerknuepfungAnlBewegungAufheben(AbstimmProgrammFibuDetailLine line);
        public abstract int KorrigiereAnlBuchungsperiode(AbstimmProgrammFibuDetailLine line);
        /// <summary>
        /// fibuKonto has the same double type as AbstimmProgrammFibuLine.FibuKontoNummer, so a
        /// line's account number can be passed straight in.
        /// </summary>
        public abstract IEnumerable<FibuBuchung> GetFibuBuchungen(double fibuKonto, AbstimmProgrammFibuDetailLine line);
        public abstract List<AnlBewegung> GetAnlBewegungen(double fibuKonto, AbstimmProgrammFibuDetailLine line);
        /// <summary>
        /// Empty and virtual: disposing an instance releases nothing unless a derived class
        /// overrides this.
        /// </summary>
        public virtual void Dispose() { }
    }

    /// <summary>Eine Zeile je Konto und Herkunft (Anlagenbuchhaltung oder Finanzbuchhaltung).</summary>
    public class AbstimmProgrammFibuLine
    {
        public int Id { get; set; }
        public string Herkunft { get; set; }
        public double FibuKontoNummer { get; set; }
        public string FibuKonto { get; set; }
        public double BWAnfang { get; set; }
        public double BWZugang { get; set; }
        public double BWAbgang { get; set; }
        public double BWEnde { get; set; }
        public List<AbstimmProgrammFibuUrsache> Ursachen { get; set; } = new List<AbstimmProgrammFibuUrsache>();
        /// <summary>
        /// Computed on each read from the current Ursachen list, so it turns true as soon as one
        /// cause is added; Ursachen must not be null when this is read.
        /// </summary>
        public bool HasDetails => Ursachen.Count > 0;
    }

    /// <summary>Eine Ursache von Differenzen eines Kontos mit ihren Einzelzeilen.</summary>
    public class AbstimmProgrammFibuUrsache
    {
        public enum eViewType { DifferenzNurFibu, DifferenzNurAnl, DifferenzFibuAnl }

        public string Caption { get; set; }
        public eViewType ViewType { get; set; }
        public List<AbstimmProgrammFibuDetailLine> Details { get; set; } = new List<AbstimmProgrammFibuDetailLine>();
        public List<FibuAbstimmAktion> Aktionen { get; set; } = new List<FibuAbstimmAktion>();
    }

    /// <summary>Eine Differenz: die Anl-Bewegung, die Fibu-Buchung oder beide.</summary>
    public class AbstimmProgrammFibuDetailLine : IDisposable
    {
        public IList Details { get; set; }
        public bool HasFibuData { get; set; }
        public bool HasAnlData { get; set; }
        public bool AnlIsNegativesAV { get; set; }
        /// <summary>
        /// Actions can be attached both to a cause and to each of its detail lines; the two lists
        /// are independent and both start empty.
        /// </summary>
        public List<FibuAbstimmAktion> Aktionen { get; set; } = new List<FibuAbstimmAktion>();
        public DateTime AnlDatum { get; set; }
        public DateTime FibuDatum { get; set; }
        public double AnlBetrag { get; set; }
        public double FibuBetrag { get; set; }
        public DateTime? LeistungsDatum { get; set; }
        public string AnlWirtschaftsgut { get; set; }
        public string AnlBuchSchl { get; set; }
        public string AnlBuchungstext { get; set; }
        public string Buchungskreis { get; set; }
        public string FibuBuchungstext { get; set; }
        /// <summary>
        /// Formats FibuDatum as two-digit day and month and four-digit year separated by dots, but
        /// only when HasFibuData is set, so a line without ledger data shows an empty string
        /// instead of the DateTime default value.
        /// </summary>
        public string BindFibuDatum => HasFibuData ? FibuDatum.ToString("dd.MM.yyyy") : "";
        public virtual void Dispose() { }
    }

    public class FibuAbstimmAktion
    {
        public enum eAktion
        {
            AfaVerbuchen, AfaZuruecksetzen, BewegungAnpassen, BewegungLoeschen, BewegungNeuErfassen, BuchungEditieren,
            BewegungMitBuchungVerknuepfen, BuchungMitBewegungVerknuepfen, BewegungVerknuepfungAufheben, KorrigiereBuchungsperiode
        }

        /// <summary>
        /// The action type is fixed at construction, since AktionTyp has only a getter.
        /// </summary>
        public FibuAbstimmAktion(eAktion typ)
        {
            AktionTyp = typ;
        }

        public eAktion AktionTyp { get; }
    }

    public class FibuBuchung : IDisposable
    {
        public bool IsAnlUebergeben { get; set; }
        public bool IsGuidInAnlVerwendet { get; set; }
        public bool IsHerkunftAnl { get; set; }
        public double Betrag { get; set; }
        public DateTime Datum { get; set; }
        public DateTime? LeistungsDatum { get; set; }
        public string Fibukonto { get; set; }
        public string BuchungsPeriode { get; set; }
        public string Buchungstext { get; set; }
        public string Buchungskreis { get; set; }
        public virtual void Dispose() { }
    }

    public class AnlBewegung : IDisposable
    {
        public double Betrag { get; set; }
        public DateTime Datum { get; set; }
        public bool NegativesAV { get; set; }
        public string AfAVariante { get; set; }
        public string Wirtschaftsgut { get; set; }
        public string BuchSchl { get; set; }
        public string BuchungsText { get; set; }
        public virtual void Dispose() { }
    }

    public class AfAVariante
    {
        public int Nummer { get; set; }
        public string Bezeichnung { get; set; }
        public DateTime? AbgeschlossenBis { get; set; }
        public bool IsStandard { get; set; }
        public int AuswertungsKreis { get; set; }
        /// <summary>
        /// Joins number and name with one space: Nummer 2 and Bezeichnung "X" give "2 X", and a
        /// null Bezeichnung gives "2 ".
        /// </summary>
        public override string ToString() => Nummer + " " + Bezeichnung;
    }

    /// <summary>Die AfA-Buchungen, die an die Finanzbuchhaltung übergeben werden (oder wurden).</summary>
    public abstract class AfAVerbuchAnalyzer : IDisposable
    {
        /// <summary>
        /// The base class declares only abstract getters, so whether these lists are cached or
        /// rebuilt on each read, and whether they can be null, is up to the implementation.
        /// </summary>
        public abstract List<AfAVerbuchBuchung> Buchungen { get; }
        public abstract List<AfAVerbuchBuchung> BuchungenFehlgeschlagen { get; }
        public abstract List<AfAVerbuchBuchung> BuchungenNichtGefundenInFibu { get; }
        public abstract List<AfAVerbuchBuchung> BuchungenMitAlterFibuAnbindung { get; }
        public virtual void Dispose() { }
    }

    public class AfAVerbuchBuchung : IDisposable
    {
        public DateTime BuchungsDatum { get; set; }
        public int BuchungsKreis { get; set; }
        public string BuchSchl { get; set; }
        public DateTime BelegDatum { get; set; }
        public string Konto { get; set; }
        public string GegenKonto { get; set; }
        public double Betrag { get; set; }
        public string Kost1 { get; set; }
        public string Kost2 { get; set; }
        public string Buchtext { get; set; }
        public string BewegungsTyp { get; set; }
        public string Error { get; set; }
        public long BuchKreisFarbe { get; set; }
        /// <summary>
        /// Only KostAufteilungen starts as an empty list; BelegAufteilungen and
        /// BelegAufteilungenIAB have no initializer and stay null until assigned.
        /// </summary>
        public List<AfAVerbuchAufteilungKost> KostAufteilungen { get; set; } = new List<AfAVerbuchAufteilungKost>();
        public List<AfAVerbuchHerkunftWG> BelegAufteilungen { get; set; }
        public List<AfAVerbuchHerkunftIAB> BelegAufteilungenIAB { get; set; }
        /// <summary>
        /// Empty, so disposing a booking does not dispose the entries of its split lists; an
        /// override would have to do that itself.
        /// </summary>
        public virtual void Dispose() { }
    }

    public class AfAVerbuchHerkunftWG : IDisposable
    {
        public string WGNummer { get; set; }
        public string WGBezeichnung { get; set; }
        public string AfAVariante { get; set; }
        public DateTime Datum { get; set; }
        public double Betrag { get; set; }
        public List<AfAVerbuchAufteilungKost> KostAufteilungen { get; set; } = new List<AfAVerbuchAufteilungKost>();
        public virtual void Dispose() { }
    }

    public class AfAVerbuchHerkunftIAB : IDisposable
    {
        public string IABBezeichnung { get; set; }
        public DateTime Datum { get; set; }
        public double Betrag { get; set; }
        public virtual void Dispose() { }
    }

    public class AfAVerbuchAufteilungKost : IDisposable
    {
        public string KostKreisBez { get; set; }
        public ulong Nummer { get; set; }
        public string Bezeichnung { get; set; }
        public double Betrag { get; set; }
        /// <summary>
        /// Cost splits and origin entries nest in each other, since AfAVerbuchHerkunftWG also holds
        /// a KostAufteilungen list, so the structure can be walked to any depth.
        /// </summary>
        public List<AfAVerbuchHerkunftWG> BelegAufteilungen { get; set; } = new List<AfAVerbuchHerkunftWG>();
        public virtual void Dispose() { }
    }
}
