namespace BrariVan.Core.Localization
{
    /// <summary>
    /// What is known of a field, such as its default value.
    /// </summary>
    public class Metadata
    {
        public Metadata(string defaultValue)
        {
            DefaultValue = defaultValue;
        }

        public string DefaultValue { get; }
    }
}
