using System;

namespace BrariVan.Framework.Component
{
    /// <summary>
    /// Makes a new instance on every call.
    /// </summary>
    public class AlwaysCreateInstanceCreationStrategy : IInstanceCreationStrategy
    {
        public object GetInstance(string className)
        {
            return Activator.CreateInstance(Type.GetType(className, true));
        }
    }
}
