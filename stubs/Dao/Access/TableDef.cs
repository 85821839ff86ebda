// Stand-in for the Access DAO engine (Microsoft.Office.Interop.Access.Dao): the types that Common's own Dao.cs builds on; the DAO engine hands these objects in.
namespace Microsoft.Office.Interop.Access.Dao
{
    public interface TableDef : _DAO
    {
        /// <summary>
        /// Only Name is declared here; the DAO TableDef also has Fields, Indexes and other members.
        /// </summary>
        string Name { get; set; }
    }
}
