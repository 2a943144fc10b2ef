/*
 * Each call makes a new Search, which opens its own database session until disposed.
 */
using BrariVan.Core.Credential;

namespace BrariVan.Core.Search
{
    public static class SearchFactory
    {
        public static Search GetInstance(SecurityCredentials credentials)
        {
            return new Search(credentials);
        }
    }
}
