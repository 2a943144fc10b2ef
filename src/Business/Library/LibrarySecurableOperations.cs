namespace BrariVan.Business.Library
{
    /// <summary>
    /// The securable operations of the Library service.
    /// </summary>
    public static class LibrarySecurableOperations
    {
        public const string Add = "Library.Add";
        public const string Modify = "Library.Modify";
        public const string Delete = "Library.Delete";
    }
}
