/*
 * Checks that BuildLibraryItem fills in the configured defaults only when passed true.
 */
using BrariVan.Core.BOM.Library;
using Xunit;

namespace BrariVan.Tests
{
    public class MetadataDefaultsTests : LibraryTestBase
    {
        [Fact]
        public void BuildLibraryItemTakesTheConfiguredDefaultsOnlyWhenAsked()
        {
            ResourceAllocation item = Library.BuildLibraryItem(true);
            Assert.Equal("New library item", item.Name);
            Assert.Equal(string.Empty, item.SerialNumber);
            Assert.Equal(string.Empty, item.Comments);

            // Without defaults, the name is left as an empty string.
            Assert.Equal(string.Empty, Library.BuildLibraryItem(false).Name);
        }
    }
}
