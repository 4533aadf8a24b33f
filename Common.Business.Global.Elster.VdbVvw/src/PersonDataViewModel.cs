/*
 * Carries one person's data for a Mandant, with a check that the data is complete enough to use.
 */
using System;

namespace Common.Business.Global.Elster.VdbVvw;
public class PersonDataViewModel
{
    public uint MandantNr { get; set; }

    public string? Name { get; set; }
    public string? Bezeichnung { get; set; }

    public string? SteuerIdentnummer { get; set; }

    public DateTime? Geburtsdatum { get; set; }

    public short Hinweis { get; set; }

    /// <summary>
    /// Fails for a blank tax ID, a missing birth date or default(DateTime), since default(DateTime)
    /// equals DateTime.MinValue and is not greater than it.
    /// </summary>
    public bool IsValid => !string.IsNullOrWhiteSpace(SteuerIdentnummer)
                           && Geburtsdatum.HasValue
                           && Geburtsdatum.Value > DateTime.MinValue;

    public PersonDataViewModel(uint mandantNr, string? name, string? bezeichnung, string? steuerIdentummer,
        DateTime? geburtsDatum, short hinweis)
    {
        MandantNr = mandantNr;
        Name = name;
        Bezeichnung = bezeichnung;
        SteuerIdentnummer = steuerIdentummer;
        Geburtsdatum = geburtsDatum;
        Hinweis = hinweis;
    }
}
