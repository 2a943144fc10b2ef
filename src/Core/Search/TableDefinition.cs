namespace BrariVan.Core.Search
{
    /// <summary>
    /// A table or view whose rows a search result gives, and its key column.
    /// </summary>
    public class TableDefinition
    {
        public TableDefinition(string tableName, string keyColumn)
        {
            TableName = tableName;
            KeyColumn = keyColumn;
        }

        public string TableName { get; }

        public string KeyColumn { get; }
    }
}
