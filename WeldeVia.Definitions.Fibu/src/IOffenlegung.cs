/*
 * An IAuftrag bundling the definition, XBRL, metadata, extension schema and extension label file
 * paths. It also holds the Deposit flag, User and Password, a test mode, and Warning and Error
 * strings.
 */
namespace WeldeVia.Definitions.Fibu
{
    public interface IOffenlegung : IAuftrag
    {
        string DefinitionFilePath { get; }
        string XBRLFilePath { get; }
        string MetadataFilePath { get; }
        string ExtensionSchemaFilePath { get; }
        string ExtensionLabelFilePath { get; }
        bool Deposit { get; }
        string User { get; }
        string Password { get; }
        int Testmode { get; }
        string Warning { get; }
        string Error { get; }
    }
}
