// Stand-in for the VistaDB column type enum (namespace VistaDB): the column types the import tool
// writes into its .vdb5 files. SQLite keeps these names as declared types, so Mono.Data.Sqlite
// hands back Int64, DateTime, Decimal, String, Double and Boolean for them.
namespace VistaDB
{
    public enum VistaDBType
    {
        BigInt,
        DateTime,
        Money,
        Text,
        Float,
        Bit
    }
}
