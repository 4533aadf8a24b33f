/*
 * Pairs an AfAArt enum value with a string; the constructor sets both, and the private setters
 * keep either from being changed outside the class.
 */
namespace Common.Business.Anl.ImportTool.Convert
{
using WeldeVia.Definitions.Anl;

internal class AfAArtStringMapping
{
	public WeldeVia.Definitions.Anl.AfAArt AfAArtTyp { get; private set; }
	public string AfAArtString { get; private set; }

	public AfAArtStringMapping(WeldeVia.Definitions.Anl.AfAArt afaArtTyp, string afaArtString)
	{
		this.AfAArtTyp = afaArtTyp;
		this.AfAArtString = afaArtString;
	}
}
}
