/*
 * Plain List of library items that adds no members of its own.
 */
using System.Collections.Generic;

namespace BrariVan.Core.BOM.Library
{
    public class ResourceAllocationCollection : List<ResourceAllocation>
    {
    }
}
