/*
 * Checks that library calls are refused when the credentials lack the operation they need, using
 * credentials that each grant a single operation.
 */
using BrariVan.Business.Library;
using BrariVan.Business.Library.BasicLibraryImpl;
using BrariVan.Core.BOM;
using BrariVan.Core.BOM.Library;
using BrariVan.Core.Credential;
using BrariVan.Core.DataAccess;
using BrariVan.Core.Security;
using Xunit;

namespace BrariVan.Tests
{
    public class AuthorizationTests : LibraryTestBase
    {
        [Fact]
        public void CallsNeedTheOperationsTheirRulesName()
        {
            ResourceAllocation item = Library.BuildLibraryItem(false);
            using (LibraryLocal modifier = StartLibrary(new SecurityCredentials("modifier", LibrarySecurableOperations.Modify)))
            {
                // Checking out needs only Modify, and the item passed in is marked checked out
                // afterwards.
                modifier.CheckOut(item);
            }
            Assert.True(item.IsCheckedOut);

            SecurityCredentials deleter = new SecurityCredentials("deleter", LibrarySecurableOperations.Delete);
            using (LibraryLocal noAddOrModify = StartLibrary(deleter))
            {
                // Passing null shows the authorization check comes first, since only
                // AuthorizationException satisfies the assertion.
                Assert.Throws<AuthorizationException>(() => noAddOrModify.CheckIn(null));
            }

            ResourceAllocation kept = NewItem("Kept");
            using DBSession modifierSession = new DBSession(new SecurityCredentials("modifier", LibrarySecurableOperations.Modify));
            Assert.Throws<AuthorizationException>(() => Library.DeleteLibraryItems(modifierSession, new IdCollection { kept.Id }));
            // The refused delete leaves the row intact, read back through the base class's
            // Session.
            Assert.Equal("Kept", Library.GetResourceAllocation(Session, kept.Id).Name);
        }
    }
}
