/*
 * Loads default field metadata once from a configuration section's entries into a dictionary keyed
 * by integer, and answers later lookups from that dictionary alone.
 */
using System.Collections.Generic;
using BrariVan.Core.Configuration;

namespace BrariVan.Core.Localization
{
    /// <summary>
    /// The localizer of the metadata defaults in Service.config.
    /// </summary>
    internal sealed class DefaultLocalizer : ILocalizer
    {
        private readonly Dictionary<int, LocalizedMetadata> _defaults = new Dictionary<int, LocalizedMetadata>();

        public DefaultLocalizer(ConfigurationSection metadataDefaults)
        {
            foreach (ConfigurationSection entry in metadataDefaults.Parameters)
            {
                // Key must parse as an int or construction throws; a repeated key keeps the last
                // entry's value.
                _defaults[int.Parse(entry.GetAttribute("Key").Value)] =
                    new LocalizedMetadata(new Metadata(entry.GetAttribute("Value").Value));
            }
        }

        public bool HasDefaultValue(int key, out LocalizedMetadata localizedMetadata)
        {
            return _defaults.TryGetValue(key, out localizedMetadata);
        }
    }
}
