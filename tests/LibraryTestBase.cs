/*
 * Shared fixture giving each test a fresh LibraryLocal and DBSession for one user, both disposed
 * after the test. The static constructor prepares the database before any test class uses it.
 */
using System;
using System.IO;
using BrariVan.Business.Library;
using BrariVan.Business.Library.BasicLibraryImpl;
using BrariVan.Core.BOM.Library;
using BrariVan.Core.Configuration;
using BrariVan.Core.Credential;
using BrariVan.Core.DataAccess;
using Microsoft.Data.Sqlite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace BrariVan.Tests
{
    /// <summary>
    /// Joins the Library component as a host does: a LibraryLocal on which OnInit ran, and a session.
    /// The schema is applied, and the table emptied, once per run.
    /// </summary>
    public abstract class LibraryTestBase : IDisposable
    {
        /// <summary>
        /// Static, so the same credentials back the fixture and the extra sessions and libraries
        /// that tests open.
        /// </summary>
        protected static readonly SecurityCredentials User = new SecurityCredentials("user",
            LibrarySecurableOperations.Add, LibrarySecurableOperations.Modify, LibrarySecurableOperations.Delete);

        /// <summary>
        /// xUnit makes a new class instance per test, so these initializers give each test its own
        /// library and session.
        /// </summary>
        protected readonly LibraryLocal Library = StartLibrary(User);
        protected readonly DBSession Session = new DBSession(User);

        static LibraryTestBase()
        {
            using SqliteConnection connection = new SqliteConnection(ConfigurationManager.Default.ConnectionString);
            connection.Open();
            using SqliteCommand command = connection.CreateCommand();
            // The schema script is read from the output directory. The DELETE runs in the same
            // batch, after the tables exist.
            command.CommandText = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Library.sql")) +
                "DELETE FROM LIBRARY;";
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// OnInit must run before any other call. The caller owns the returned library and must
        /// dispose it.
        /// </summary>
        protected static LibraryLocal StartLibrary(SecurityCredentials credentials)
        {
            LibraryLocal library = new LibraryLocal();
            library.OnInit(credentials);
            return library;
        }

        /// <summary>
        /// Builds without configured defaults and persists, so the returned item already has its
        /// id.
        /// </summary>
        protected ResourceAllocation NewItem(string name)
        {
            ResourceAllocation item = Library.BuildLibraryItem(false);
            item.Name = name;
            Library.PersistResourceAllocation(Session, item);
            return item;
        }

        public void Dispose()
        {
            // The session is disposed before the library it was used with.
            Session.Dispose();
            Library.Dispose();
        }
    }
}
