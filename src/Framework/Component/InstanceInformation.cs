/*
 * Holds a fixed description of a running component instance, with all ten values set once by the
 * constructor and read-only afterwards.
 */
namespace BrariVan.Framework.Component
{
    /// <summary>
    /// Describes a running component instance.
    /// </summary>
    public class InstanceInformation
    {
        /// <summary>
        /// Arguments are stored as given, with no null or format checks, in parameter order from
        /// domain to version.
        /// </summary>
        public InstanceInformation(string domain, string componentName, string componentType, string processName,
            string host, string port, string uri, string implementationClass, string instanceType, string version)
        {
            Domain = domain;
            ComponentName = componentName;
            ComponentType = componentType;
            ProcessName = processName;
            Host = host;
            Port = port;
            Uri = uri;
            ImplementationClass = implementationClass;
            InstanceType = instanceType;
            Version = version;
        }

        public string Domain { get; }
        public string ComponentName { get; }
        public string ComponentType { get; }
        public string ProcessName { get; }
        public string Host { get; }
        /// <summary>
        /// Kept as text, unlike the integer Port on IFrameworkComponent.
        /// </summary>
        public string Port { get; }
        public string Uri { get; }
        public string ImplementationClass { get; }
        public string InstanceType { get; }
        public string Version { get; }
    }
}
