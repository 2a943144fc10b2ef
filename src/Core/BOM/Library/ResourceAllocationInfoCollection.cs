/*
 * Plain List of item id-and-name pairs that adds no members.
 */
using System.Collections.Generic;

namespace BrariVan.Core.BOM.Library
{
    public class ResourceAllocationInfoCollection : List<ResourceAllocationInfo>
    {
    }
}
