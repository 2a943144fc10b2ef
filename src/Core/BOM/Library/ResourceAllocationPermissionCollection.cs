/*
 * Plain List of per-item modify permissions that adds no members.
 */
using System.Collections.Generic;

namespace BrariVan.Core.BOM.Library
{
    public class ResourceAllocationPermissionCollection : List<ResourceAllocationPermission>
    {
    }
}
