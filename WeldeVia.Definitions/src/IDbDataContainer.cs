namespace WeldeVia.Definitions
{
    /// <summary>
    /// Container, den IMandant.GetDataContainer je nach EnumDbDataType liefert.
    /// </summary>
    public interface IDbDataContainer
    {
    }
}
