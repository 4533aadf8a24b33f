/*
 * An IAuftrag carrying a definition file path and an int test mode.
 */
namespace WeldeVia.Definitions.Fibu
{
    public interface IDifin : IAuftrag
    {
        string DefinitionFilePath { get; }
        int Testmode { get; }
    }
}
