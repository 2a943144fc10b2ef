using BrariVan.Framework.Component;

namespace BrariVan.Core.Configuration
{
    /// <summary>
    /// How a component is deployed: its implementation class, creation strategy and interceptor.
    /// </summary>
    public class DeploymentSpec
    {
        public string ImplementationClass { get; set; }

        public InstanceCreationStrategyType InstanceCreationStrategy { get; set; }

        public string InterceptorClass { get; set; }
    }
}
