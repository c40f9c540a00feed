using System;

namespace UI.Core
{
    /// <summary>
    /// Variables
    /// </summary>
    public static class Vars
    {
        /// <summary>
        /// Full *.dll file name.
        /// </summary>
        public const string AssemblyFullName =
            "Jalterex.Dynamic, Version=0.0.0.0, Culture=neutral, PublicKeyToken=null";
        /// <summary>
        /// String output format for library.
        /// </summary>
        public const string DynamicLibraryOutputFormat = "Jalterex.Dynamic.{0}.{1}.{2}.dll";
        /// <summary>
        /// Library name.
        /// </summary>
        public const string DynamicLibraryName = "Jalterex.Dynamic";
        /// <summary>
        /// Library *.dll file name.
        /// </summary>
        public const string DynamicLibraryFileName = "Jalterex.Dynamic.dll";
        /// <summary>
        /// Model common name.
        /// </summary>
        public const string CommonModelName = "CommonModel";
        /// <summary>
        /// DynamicProperties model full name.
        /// </summary>
        public const string CommonModelFullName = "Jalterex.Dynamic.CommonModel";
        /// <summary>
        /// Field name.
        /// </summary>
        public const string FieldName = "property";
        /// <summary>
        /// Property name.
        /// </summary>
        public const string PropertyName = "Property";
        /// <summary>
        /// Property string output format.
        /// </summary>
        public const string PropertyFormat = "{0}_{1}";
        /// <summary>
        /// Field string output format.
        /// </summary>
        public const string FieldFormat = "_{0}_{1}";
    }
}
