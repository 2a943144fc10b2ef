using System.Collections.Generic;

namespace BrariVan.Core.BOM.Library
{
    /// <summary>
    /// The outcome of deleting library items: the reason for each id.
    /// </summary>
    public class DeleteLibraryItemsOutcome : Dictionary<int, DeleteLibraryItemFailureReason>
    {
    }
}
