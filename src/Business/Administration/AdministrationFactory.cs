/*
 * Hands out a new Administration on each call; the credentials go unused.
 */
using BrariVan.Core.Credential;

namespace BrariVan.Business.Administration
{
    public static class AdministrationFactory
    {
        public static Administration GetInstance(SecurityCredentials credentials)
        {
            return new Administration();
        }
    }
}
