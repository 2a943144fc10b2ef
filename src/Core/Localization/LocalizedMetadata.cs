namespace BrariVan.Core.Localization
{
    /// <summary>
    /// A field's metadata as a localizer gives it.
    /// </summary>
    public class LocalizedMetadata
    {
        public LocalizedMetadata(Metadata metadata)
        {
            Metadata = metadata;
        }

        public Metadata Metadata { get; }
    }
}
