namespace BrariVan.Framework.ErrorHandling
{
    /// <summary>
    /// The framework's error codes.
    /// </summary>
    public enum ErrorCode
    {
        ComponentInitializationError
    }
}
