namespace Dorrinex.Framework.Base
{
    /// <summary>
    /// Ob der angemeldete Benutzer Administrator ist (er sieht dann z.B. alle geschützten Zertifikate).
    /// </summary>
    public partial interface IApplication
    {
        bool IsUserAdmin { get; }
    }

    public partial class DefaultApplication
    {
        public bool IsUserAdmin { get; set; }
    }

    public partial class ChangeEventArgs<T>
    {
        public T ChangedValue => Value;
    }
}
