/*
 * Shared string constants that name the dynamic library and its common model type, and the
 * patterns for building its file, property and field names.
 */
namespace UI.Core
{
    /// <summary>
    /// Constants
    /// </summary>
    public static class Vars
    {
        public const string AssemblyFullName = "Jalterex.Dynamic, Version=0.0.0.0, Culture=neutral, PublicKeyToken=null";

        /// <summary>
        /// Takes three format arguments placed between the library prefix and .dll; for example, a,
        /// b and c give the prefix followed by .a.b.c.dll.
        /// </summary>
        public const string DynamicLibraryOutputFormat = "Jalterex.Dynamic.{0}.{1}.{2}.dll";

        public const string DynamicLibraryName = "Jalterex.Dynamic";

        /// <summary>
        /// Constant concatenation evaluated at compile time: the library name followed by .dll.
        /// </summary>
        public const string DynamicLibraryFileName = DynamicLibraryName + ".dll";

        public const string CommonModelName = "CommonModel";

        public const string CommonModelFullName = DynamicLibraryName + "." + CommonModelName;

        public const string FieldName = "property";

        public const string PropertyName = "Property";

        /// <summary>
        /// With arguments a and b, PropertyFormat gives a_b and FieldFormat gives _a_b, so field
        /// names differ from property names only by the leading underscore.
        /// </summary>
        public const string PropertyFormat = "{0}_{1}";

        public const string FieldFormat = "_{0}_{1}";
    }
}
