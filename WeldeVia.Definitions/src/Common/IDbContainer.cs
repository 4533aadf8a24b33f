/*
 * Collection of IDbObject items created from a description, found by id or position, and
 * deletable.
 */
namespace WeldeVia.Definitions.Common
{
    public interface IDbContainer<T> where T : IDbObject
    {
        T Add(string bezeichnung);
        void Loesche(string id);
        void Loesche(T dbObject);
        T Get(string id);
        uint GetAnzahl();
        T GetAt(uint pos);
    }
}
