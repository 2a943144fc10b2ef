using System.Collections.Generic;

namespace BrariVan.Core.Credential
{
    /// <summary>
    /// A user's (or component's) name and the securable operations it is granted.
    /// </summary>
    public class SecurityCredentials
    {
        private readonly HashSet<string> _grantedOperations;

        public SecurityCredentials(string name, params string[] grantedOperations)
        {
            Name = name;
            _grantedOperations = new HashSet<string>(grantedOperations);
        }

        public string Name { get; }

        public bool IsGranted(string operation)
        {
            return _grantedOperations.Contains(operation);
        }
    }
}
