/*
 * Loads Service.config from the folder of the assembly that holds this type, once per process, on
 * the first read of Default. The same constructor fills DeploymentSpec from the Library element.
 * Lazy's default mode lets only one thread build the instance and caches a thrown exception. So a
 * missing file, or an InstanceCreationStrategy value that Enum.Parse does not match case for case,
 * fails that access and every later one.
 */
using System;
using System.IO;
using System.Xml.Linq;
using BrariVan.Framework.Component;

namespace BrariVan.Core.Configuration
{
    /// <summary>
    /// Service.config, read once from beside the assembly.
    /// </summary>
    public class ConfigurationManager
    {
        private static readonly Lazy<ConfigurationManager> s_default = new Lazy<ConfigurationManager>(
            () => new ConfigurationManager(Path.Combine(
                Path.GetDirectoryName(typeof(ConfigurationManager).Assembly.Location), "Service.config")));

        private readonly XElement _root;

        private ConfigurationManager(string path)
        {
            _root = XElement.Load(path);
            ConfigurationSection library = GetSection("Library");
            DeploymentSpec = new DeploymentSpec
            {
                ImplementationClass = library.GetAttribute("ImplementationClass").Value,
                InstanceCreationStrategy = Enum.Parse<InstanceCreationStrategyType>(
                    library.GetAttribute("InstanceCreationStrategy").Value),
                InterceptorClass = library.GetAttribute("InterceptorClass").Value
            };
        }

        public static ConfigurationManager Default
        {
            get { return s_default.Value; }
        }

        public DeploymentSpec DeploymentSpec { get; }

        public string ConnectionString
        {
            // Read from the Database element on each access rather than cached.
            get { return GetSection("Database").GetAttribute("ConnectionString").Value; }
        }

        public ConfigurationSection GetSection(string name)
        {
            return new ConfigurationSection(_root.Element(name));
        }
    }
}
