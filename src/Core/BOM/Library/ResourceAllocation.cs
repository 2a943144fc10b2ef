namespace BrariVan.Core.BOM.Library
{
    /// <summary>
    /// A library item.
    /// </summary>
    public class ResourceAllocation
    {
        /// <summary>
        /// The keys of the item's fields, as the localizer knows them.
        /// </summary>
        public enum ItemKey
        {
            Name,
            SerialNumber,
            AssetTag,
            Comments
        }

        /// <summary>
        /// 0 until the item is persisted.
        /// </summary>
        public int Id { get; internal set; }

        public string Name { get; set; } = string.Empty;

        public string SerialNumber { get; set; } = string.Empty;

        public string AssetTag { get; set; } = string.Empty;

        public string Comments { get; set; } = string.Empty;

        public AllocatedToInformation AllocatedToInformation { get; } = new AllocatedToInformation();

        public bool IsCheckedOut { get; internal set; }

        /// <summary>
        /// Set when the DAO took the item's lock for the session.
        /// </summary>
        public bool WasLocked { get; internal set; }

        /// <summary>
        /// Set when the DAO found the item locked by the session already.
        /// </summary>
        public bool WasAlreadyLockedBySelf { get; internal set; }

        public void CheckOut()
        {
            IsCheckedOut = true;
        }

        public void CheckIn()
        {
            IsCheckedOut = false;
        }
    }
}
