namespace BrariVan.Framework.Component
{
    /// <summary>
    /// Where a component's instance lives relative to its caller.
    /// </summary>
    public enum ComponentInstanceType
    {
        ObjectIsLocal
    }
}
