namespace BrariVan.Core.BOM.Library
{
    /// <summary>
    /// The id and name of a library item.
    /// </summary>
    public class ResourceAllocationInfo
    {
        public ResourceAllocationInfo(int id, string name)
        {
            Id = id;
            Name = name;
        }

        public int Id { get; }

        public string Name { get; }
    }
}
