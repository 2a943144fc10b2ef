/*
 * A list of table definitions; Search adds its result tables in this order.
 */
using System.Collections.Generic;

namespace BrariVan.Core.Search
{
    public class TableDefinitionCollection : List<TableDefinition>
    {
    }
}
