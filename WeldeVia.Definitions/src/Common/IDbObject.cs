/*
 * Defines a stored object with a read-only id and an editable description, which carries generic
 * data serialised as plain XML, compressed XML or binary, plus lock, unlock and store operations.
 */
#region [using-Direktiven]
using System.Security;

using System.Xml;
using System.Xml.Serialization;

using ProtoBuf;
#endregion


namespace WeldeVia.Definitions.Common
{
    #region [enums]

    /// <summary>
    /// The values are explicit, so stored numeric codes stay the same if members are reordered.
    /// </summary>
    public enum EnumSerialisationType
    {
        /// <summary>
        /// plain xml
        /// </summary>
        Xml = 0,

        /// <summary>
        /// compressed xml
        /// </summary>
        XmlCompressed = 1,

        /// <summary>
        /// binary
        /// </summary>
        Binary = 2
    }
    #endregion


    #region [IDbObject]
    public interface IDbObject
    {
        string Id { get; }
        string Bezeichnung { get; set; }

        int SerializeData<T>(T data);
        int SerializeData<T>(T data, EnumSerialisationType serialisationType);
        T DeserializeData<T>();
        T DeserializeData<T>(EnumSerialisationType serialisationType);
        bool Lock();
        bool UnLock();
        bool Store();
    }
    #endregion
}
