namespace BrariVan.Core.BOM.Library
{
    /// <summary>
    /// Whether a library item can be modified now.
    /// </summary>
    public class ResourceAllocationPermission
    {
        public ResourceAllocationPermission(int id, bool canBeModified)
        {
            Id = id;
            CanBeModified = canBeModified;
        }

        public int Id { get; }

        public bool CanBeModified { get; }
    }
}
