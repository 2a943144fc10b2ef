/*
 * Gives one shared default localizer, built from the MetadataDefaults configuration section.
 */
using System;
using BrariVan.Core.Configuration;

namespace BrariVan.Core.Localization
{
    /// <summary>
    /// Gives the localizers.
    /// </summary>
    public static class Localization
    {
        /// <summary>
        /// Lazy delays the configuration read to the first call and builds the localizer once,
        /// thread-safely.
        /// </summary>
        private static readonly Lazy<ILocalizer> s_defaultLocalizer = new Lazy<ILocalizer>(
            () => new DefaultLocalizer(ConfigurationManager.Default.GetSection("MetadataDefaults")));

        public static ILocalizer GetDefaultLocalizer()
        {
            return s_defaultLocalizer.Value;
        }
    }
}
