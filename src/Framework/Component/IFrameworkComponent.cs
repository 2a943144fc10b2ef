using BrariVan.Business.Library;

namespace BrariVan.Framework.Component
{
    /// <summary>
    /// What the framework knows of a component: its observer, endpoint and description.
    /// </summary>
    public interface IFrameworkComponent
    {
        AbstractLibraryObserver Observer { get; set; }

        string Host { get; set; }

        int Port { get; set; }

        InstanceInformation GetInstanceInformation();
    }
}
