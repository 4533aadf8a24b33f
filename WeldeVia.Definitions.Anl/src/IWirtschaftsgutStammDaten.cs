/*
 * Reads and writes a Wirtschaftsgut's InventarNummer, ZusatzText, StammKostenStelle per KostKreis,
 * Standort and Lieferant per dateInWj, free fields by Kategorie and name, Menge, Einheitswert,
 * Zugangsart, Gueterklasse and Baujahr. Setters return an int code; a few getters report success
 * through a bool or an int and pass their data out.
 */
using System;

namespace WeldeVia.Definitions.Anl
{
    /// <summary>
    /// Schnittstelle zum Ändern der Stammdaten (zeitunabhängige Daten) eines IGut
    /// </summary>
    public interface IWirtschaftsgutStammDaten : IDisposable
    {
        #region methods

        String GetInventarNummer();

        int SetInventarNummer(string inventarNummer);

        String GetZusatzText();
        
        int SetZusatzText(string zusatzText);
        
        /// <summary>
        /// GetStammKostenStelle and GetStandort return a bool rather than an int code and pass the
        /// number and Bezeichnung out.
        /// </summary>
        Boolean GetStammKostenStelle(KostKreis kostKreis, out UInt64 nummer, out string bezeichnung);

        int SetStammKostenStelle(KostKreis kostKreis, UInt64 nummer);
        
        int SetStandort(ulong standortNummer, DateTime dateInWj);
        
        Boolean GetStandort(DateTime dateInWj, out UInt64 nummer, out string bezeichnung);
        
        String GetFreiesFeldWert(string kategorie, string freiesFeld);

        int SetFreiesFeldWert(string kategorie, string freiesFeld, string wert);

        /// <summary>
        /// GetFreiesFeld walks the free fields by int position and passes Kategorie, field name and
        /// value out, while GetFreiesFeldWert looks up one value by Kategorie and name.
        /// </summary>
        int GetFreiesFeld(int pos, out string kategorie, out string feldName, out string wert);

 		int GetMenge();
 		int SetMenge(int menge);

        double GetEinheitswert();

        int SetEinheitswert(double einheitsWert);

        WirtschaftsgutZugangsart GetZugangsart();

        int SetZugangsart(WirtschaftsgutZugangsart art);

        Gueterklasse GetGueterklasse();

        int SetGueterklasse(Gueterklasse gueterklasse);

        /// <summary>
        /// Baujahr is a nullable DateTime, and SetBaujahr accepts null.
        /// </summary>
        Int32 SetBaujahr(Nullable<DateTime> bauJahr);

        Nullable<DateTime> GetBaujahr();

        int SetLieferant(UInt64 lieferantenNummer, DateTime dateInWj);

        UInt64 GetLieferant(DateTime dateInWj);

        #endregion
    }
}
