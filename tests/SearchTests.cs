/*
 * Tests search end to end: SearchLibrary's result goes into GetLibrarySearchResults, and the names
 * are read from its browse table.
 */
using System.Data;
using System.Linq;
using Xunit;

namespace BrariVan.Tests
{
    public class SearchTests : LibraryTestBase
    {
        private object[] Find(string terms)
        {
            DataSet results = Library.GetLibrarySearchResults(Session, Library.SearchLibrary(Session, terms));
            // Returns the NAME values in row order, so tests can compare whole ordered arrays.
            return results.Tables["vLibraryBrowse"].Rows.Cast<DataRow>().Select(row => row["NAME"]).ToArray();
        }

        [Fact]
        public void EachTermMustOccurInASearchedColumnWhateverItsCase()
        {
            NewItem("Projector");
            NewItem("Laptop Dell");
            NewItem("Laptop Lenovo");

            // Lowercase "laptop" matches both laptops and not the projector. With two terms, an
            // item must contain both.
            Assert.Equal(new object[] { "Laptop Dell", "Laptop Lenovo" }, Find("laptop"));
            Assert.Equal(new object[] { "Laptop Lenovo" }, Find("LAPTOP lenovo"));
            Assert.Empty(Find("typewriter"));
        }
    }
}
