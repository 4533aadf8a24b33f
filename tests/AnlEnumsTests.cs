/*
 * Checks that AnlEnums.GetBewegungen picks its IAB movements by date: a 2015 date yields the
 * combined IABAufloesung and IABRueckgaengigmachung, and a 2016 date yields the per-year variants
 * instead.
 */
using System;
using System.Linq;
using Dorrinex.Business.Anl.FibuAnbindung;
using Xunit;
using Bewegung = Dorrinex.Business.Anl.FibuAnbindung.AnlEnums.Bewegung;

public class AnlEnumsTests
{
    [Fact]
    public void BewegungenVor2016KombiniertAb2016JeJahr()
    {
        var alt = AnlEnums.GetBewegungen(new DateTime(2015, 7, 1)).ToList();
        var neu = AnlEnums.GetBewegungen(new DateTime(2016, 1, 1)).ToList();

        Assert.Contains(Bewegung.IABAufloesung, alt);
        Assert.Contains(Bewegung.IABRueckgaengigmachung, alt);
        Assert.DoesNotContain(Bewegung.IABAufloesungJahr1, alt);

        Assert.DoesNotContain(Bewegung.IABAufloesung, neu);
        Assert.Contains(Bewegung.IABAufloesungJahr4, neu);
        Assert.Contains(Bewegung.IABRueckgaengigmachungJahr4, neu);
        // The movements listed before IABBildung must be the same, in the same order, for both
        // dates.
        Assert.Equal(alt.TakeWhile(b => b != Bewegung.IABBildung), neu.TakeWhile(b => b != Bewegung.IABBildung));
    }
}
