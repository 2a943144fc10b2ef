namespace BrariVan.Core.Localization
{
    /// <summary>
    /// Gives fields' localized metadata by key.
    /// </summary>
    public interface ILocalizer
    {
        bool HasDefaultValue(int key, out LocalizedMetadata localizedMetadata);
    }
}
