namespace BrariVan.Framework.Component
{
    /// <summary>
    /// Gives the instance of an assembly-qualified class name that a component should use.
    /// </summary>
    public interface IInstanceCreationStrategy
    {
        object GetInstance(string className);
    }
}
