using BrariVan.Framework.ErrorHandling;

namespace BrariVan.Core.DataAccess
{
    /// <summary>
    /// No row has the id asked for.
    /// </summary>
    public class ObjectNotFoundException : BaseException
    {
        public ObjectNotFoundException(string table, object id) : base("No " + table + " row has the id " + id + ".")
        {
        }
    }
}
