namespace BrariVan.Framework.Component
{
    /// <summary>
    /// How a component's implementation instances are made.
    /// </summary>
    public enum InstanceCreationStrategyType
    {
        Undefined,
        Singleton,
        AlwaysCreate,
        Transient
    }
}
