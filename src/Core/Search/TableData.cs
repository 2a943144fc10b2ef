using System.Collections.Generic;

namespace BrariVan.Core.Search
{
    /// <summary>
    /// The key values of a table's matching rows.
    /// </summary>
    public class TableData : List<object>
    {
    }
}
