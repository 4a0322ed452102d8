using System;
using System.IO;
using System.Windows;

namespace UI.Core.Resources
{
    public static class ResourceExtensions
    {
        private const string BrandComponent = "/Brand;component/";

        /// <summary>
        /// Whether the brand assembly holds a resource at the given path.
        /// </summary>
        public static bool ResourceExists(this string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                return false;
            }

            try
            {
                // A relative pack URI into the Brand assembly. A missing resource throws
                // IOException instead of returning null, hence the catch.
                return Application.GetResourceStream(new Uri(BrandComponent + path, UriKind.Relative)) != null;
            }
            catch (IOException)
            {
                return false;
            }
        }
    }
}
