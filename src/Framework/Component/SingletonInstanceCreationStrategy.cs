using System;
using System.Collections.Generic;

namespace BrariVan.Framework.Component
{
    /// <summary>
    /// Makes one instance per class name, on the first call, and gives it to every caller.
    /// </summary>
    public class SingletonInstanceCreationStrategy : IInstanceCreationStrategy
    {
        private readonly Dictionary<string, object> _instances = new Dictionary<string, object>();

        public object GetInstance(string className)
        {
            lock (_instances)
            {
                if (!_instances.TryGetValue(className, out object instance))
                {
                    instance = Activator.CreateInstance(Type.GetType(className, true));
                    _instances[className] = instance;
                }
                return instance;
            }
        }
    }
}
