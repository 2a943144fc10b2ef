using BrariVan.Core.Configuration;

namespace BrariVan.Framework.Component
{
    /// <summary>
    /// The component framework's settings in Service.config.
    /// </summary>
    public static class RampComponentConfiguration
    {
        public static ConfigurationSection GetComponentFrameworkConfigurationSection()
        {
            return ConfigurationManager.Default.GetSection("ComponentFramework");
        }
    }
}
