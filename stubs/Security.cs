// Stand-in for the sign-in service, which is not part of this project. It checks a component's
// password against the one ComponentEncryption derives from its name and grants no operations.
using System;
using BrariVan.Core.Credential;
using BrariVan.Utility.Encryption;

namespace BrariVan.Core.Security
{
    public class Security : IDisposable
    {
        public SecurityCredentials Authenticate(ComponentName componentName)
        {
            if (componentName.Password != ComponentEncryption.CreateComponentPassword(componentName.Name))
                throw new AuthorizationException();
            return new SecurityCredentials(componentName.Name);
        }

        public void Dispose()
        {
        }
    }

    public static class SecurityFactory
    {
        public static Security GetInstance()
        {
            return new Security();
        }
    }
}
