namespace BrariVan.Core.BOM.Library
{
    /// <summary>
    /// Why a library item was not deleted; None when it was.
    /// </summary>
    public enum DeleteLibraryItemFailureReason
    {
        None,
        ItemInRestrictedState,
        ItemUnavailable,
        ItemAlreadyLocked
    }
}
