namespace BrariVan.Core.Credential
{
    /// <summary>
    /// Why credentials could not be had.
    /// </summary>
    public enum CredentialsErrorCode
    {
        NoCredentialsInContext
    }
}
