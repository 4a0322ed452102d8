using System.Collections.Generic;
using System.Windows;

namespace Jalterex.WPF.Base
{
    public static class ResourceLocator
    {
        public static T Find<T>(string key, bool throwIfNotFound = true) where T : class
        {
            var resource = Application.Current.Resources[key] as T;
            if (resource == null && throwIfNotFound)
            {
                throw new KeyNotFoundException($"Resource '{key}' of type {typeof(T).Name} was not found.");
            }

            return resource;
        }
    }
}
