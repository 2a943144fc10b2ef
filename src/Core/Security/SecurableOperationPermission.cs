namespace BrariVan.Core.Security
{
    /// <summary>
    /// The permission asked for on a securable operation.
    /// </summary>
    public enum SecurableOperationPermission
    {
        Read
    }
}
