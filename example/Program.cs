/*
 * Runs Library.sql against the configured SQLite database over a connection that is closed right
 * after, then starts a Library component under credentials granted add, modify and delete. In one
 * session it keeps an item named by the first argument, or Projector when none is given, and
 * prints the rows a search for that name returns. OnInit and OnRegister come before any service
 * call, and Dispose comes after the session ends.
 */
using System;
using System.Data;
using System.IO;
using BrariVan.Business.Library;
using BrariVan.Business.Library.BasicLibraryImpl;
using BrariVan.Core.BOM.Library;
using BrariVan.Core.Configuration;
using BrariVan.Core.Credential;
using BrariVan.Core.DataAccess;
using BrariVan.Core.Search;
using Microsoft.Data.Sqlite;

// Does the host's part: prepares the database, starts the Library component, keeps one item and
// searches for it.
string name = args.Length > 0 ? args[0] : "Projector";

using (SqliteConnection connection = new SqliteConnection(ConfigurationManager.Default.ConnectionString))
{
    connection.Open();
    using SqliteCommand schema = connection.CreateCommand();
    // The script is looked up beside the program rather than in the working directory, so it has
    // to be shipped with the build output.
    schema.CommandText = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Library.sql"));
    schema.ExecuteNonQuery();
}

SecurityCredentials credentials = new SecurityCredentials("example",
    LibrarySecurableOperations.Add, LibrarySecurableOperations.Modify, LibrarySecurableOperations.Delete);
LibraryLocal library = new LibraryLocal();
library.OnInit(credentials);
library.OnRegister();

using (DBSession session = new DBSession(credentials))
{
    ResourceAllocation item = library.BuildLibraryItem(true);
    item.Name = name;
    library.PersistResourceAllocation(session, item);
    Console.WriteLine("Kept library item " + item.Id + ": " + item.Name);

    SearchHandler search = library.SearchLibrary(session, name);
    DataTable rows = library.GetLibrarySearchResults(session, search).Tables["vLibraryBrowse"];
    Console.WriteLine("Search for \"" + name + "\": " + rows.Rows.Count + " row(s)");
    foreach (DataRow row in rows.Rows)
        Console.WriteLine("  " + string.Join(" | ", row.ItemArray));
}

library.Dispose();
