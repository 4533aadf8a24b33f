using System;
using System.Collections.Generic;

namespace WeldeVia.Definitions
{
    /// <summary>
    /// Definiert ein Interface für den Kontakt.
    /// </summary>
    public interface IKontakt : IDisposable
    {
        /// <summary>
        /// Liefert oder setzt den Typ des Kontakts.
        /// </summary>
        Enums.KontaktType KontaktType { get; set; }

        /// <summary>
        /// Liefert den Typ des Kontakts in Textform.
        /// </summary>
        string TypBeschreibung { get; set; }

        /// <summary>
        /// Liefert oder setzt den Namen des Kontakts.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Liefert oder setzt den Namenszusatz des Kontakts.
        /// </summary>
        string Name2 { get; set; }

        /// <summary>
        /// Liefert oder setzt den 2. Namenzusatz des Kontakts.
        /// </summary>
        string Name3 { get; set; }

        /// <summary>
        /// Liefert oder setzt den 3. Namenszusatz des Kontakts.
        /// </summary>
        string Name4 { get; set; }

        /// <summary>
        /// Liefert oder setzt das Adress-Objekt.
        /// </summary>
        List<Adresse> Adresse { get; set; }

        /// <summary>
        /// Liefert oder setzt das Kommunikation-Objekt
        /// </summary>
        List<Kommunikation> Kommunikation { get; set; }

        /// <summary>
        /// Liefert das Firmenkontakt-Objekt
        /// </summary>
        IKontaktFirma FirmenDaten
        {
            // Company data of the contact; read-only.
            get;
        }

        /// <summary>
        /// Liefert das Personenkontakt-Objekt
        /// </summary>
        IKontaktPerson PersonDaten
        {
            // Person data of the contact; read-only.
            get;
        }

        /// <summary>
        /// Die eigenen Steuernummern des Kontakts (z. B. des Ehegatten) je Finanzamt; null, wenn er keine hat.
        /// </summary>
        List<SteuernummerFinanzamt> SteuernummerFinanzamtListe { get; }

        /// <summary>
        /// Tells whether the contact is a company.
        /// </summary>
        bool IsFirma{ get; }

        /// <summary>
        /// Tells whether the contact is a person.
        /// </summary>
        bool IsPerson{ get; }

    }

    /// <summary>
    /// Definiert ein Interface für den Firmenkontakt.
    /// </summary>
    public interface IKontaktFirma : IDisposable
    {
        /// <summary>
        /// Liefert oder setzt die Firmenbezeichnung.
        /// </summary>
        string Bezeichnung { get; set; }

        /// <summary>
        /// Die vollständige Firmenbezeichnung.
        /// </summary>
        string LangBezeichnung { get; }
    }

    /// <summary>
    /// Definiert ein Interface für den Personenkontakt.
    /// </summary>
    public interface IKontaktPerson : IDisposable
    {
        /// <summary>
        /// Liefert oder setzt den Name der Kontaktperson.
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// Liefert oder setzt den Vorname der Kontaktperson.
        /// </summary>
        string Vorname { get; set; }

        /// <summary>
        /// Liefert oder setzt den Titel der Kontaktperson.
        /// </summary>
        string Titel { get; set; }

        /// <summary>
        /// Liefert oder setzt die Anrede der Kontaktperson.
        /// </summary>
        string Anrede { get; set; }

        /// <summary>
        /// Liefert oder setzt den Akademischer Grad der Kontaktperson.
        /// </summary>
        string AkadGrad { get; set; }

        /// <summary>
        /// Liefert oder setzt das Geburtsdatum der Kontaktperson.
        /// </summary>
        DateTime? Geburtstag { get; set; }

        /// <summary>
        /// Liefert oder setzt die eTIN-Nummer.
        /// </summary>
        string eTIN { get; set; }

        /// <summary>
        /// Liefert oder setzt die Steuer-Identifikationsnummer.
        /// </summary>
        string SteuerIdentnummer { get; set; }

    }

}
