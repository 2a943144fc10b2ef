namespace BrariVan.Core.Security
{
    /// <summary>
    /// The name and password with which a component signs in.
    /// </summary>
    public class ComponentName
    {
        public ComponentName(string name, string password)
        {
            Name = name;
            Password = password;
        }

        public string Name { get; }

        public string Password { get; }
    }
}
