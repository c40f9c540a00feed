using System;
using System.Linq;
using System.Collections.Generic;
using UI.Core.MvvmBuilder.Models;

namespace UI.Core.Helpers
{
    /// <summary>
    /// Class with methods, which helps to identify Type of single object.
    /// </summary>
    public static class TypeComparer
    {
        #region Variables.

        /// <summary>
        /// Keyed by exact Type. Lookups use equality, so derived types and interfaces get no
        /// comparer of their own.
        /// </summary>
        private static readonly Dictionary<Type, TypeComparerBase> TypeComparers;

        #endregion

        #region Static constructor.

        /// <summary>
        /// Initializes TypeComparer class.
        /// </summary>
        static TypeComparer()
        {
            TypeComparers = new Dictionary<Type, TypeComparerBase>();
            // This key matches only when the target type is exactly object; other unregistered
            // types never fall back to it.
            RegisterComparer(typeof(object), new ObjectTypeComparer());

            RegisterComparer(typeof(bool), new BooleanTypeComparer());
            RegisterComparer(typeof(string), new StringTypeComparer());
            RegisterComparer(typeof(byte), new ByteTypeComparer());
            RegisterComparer(typeof(ushort), new UInt16TypeComparer());
            RegisterComparer(typeof(short), new Int16TypeComparer());
            // Compare(Type) unwraps int? to int before lookup. Both int? and double? have the Name
            // "Nullable`1", so the string overload given that name takes whichever entry it meets
            // first.
            RegisterComparer(typeof(int?), new Int32TypeComparer());
            RegisterComparer(typeof(int), new Int32TypeComparer());
            RegisterComparer(typeof(uint), new UInt32TypeComparer());
            RegisterComparer(typeof(long), new Int64TypeComparer());
            RegisterComparer(typeof(ulong), new UInt64TypeComparer());
            RegisterComparer(typeof(float), new FloatTypeComparer());
            RegisterComparer(typeof(double?), new DoubleTypeComparer());
            RegisterComparer(typeof(double), new DoubleTypeComparer());
            RegisterComparer(typeof(Mac), new MacTypeComparer());
            RegisterComparer(typeof(Pin), new PinTypeComparer());
        } // TypeComparer methods ending.

        /// <summary>
        /// Registers new comparer object.
        /// </summary>
        /// <param name="targetType">Target type.</param>
        /// <param name="comparer">Comparer.</param>
        private static void RegisterComparer(Type targetType, TypeComparerBase comparer)
        {
            // Registering a type twice replaces the earlier comparer instead of letting
            // Dictionary.Add throw.
            if (TypeComparers.Any(pair => pair.Key == targetType))
            {
                TypeComparers.Remove(targetType);
            }

            TypeComparers.Add(targetType, comparer);
        } // RegisterComparer method ending.

        #endregion

        #region Public methods.

        /// <summary>
        /// Compares old value to a new one and returns true, if both values are the same.
        /// If no comparer is registered for the type, it returns false.
        /// </summary>
        /// <param name="targetType">Target type.</param>
        /// <param name="oldValue">Old value.</param>
        /// <param name="newValue">New value.</param>
        /// <returns>True, if old and new values are the same, otherwise false.</returns>
        public static bool Compare(Type targetType, object oldValue, object newValue)
        {
            Type type = null;

            // Any generic type is reduced to its first type argument, so int? resolves to the int
            // comparer.
            if (targetType.IsGenericType)
            {
                type = targetType.GetGenericArguments().First();
            }
            else
            {
                type = targetType;
            }

            // A missing key yields the default pair, whose Value is null.
            TypeComparerBase comparer = TypeComparers.FirstOrDefault(pair => pair.Key == type).Value;

            if (comparer == null)
            {
                return false;
            }

            return comparer.Compare(oldValue, newValue);
        } // Compare method ending.

        /// <summary>
        /// Compares old value to a new one and returns true, if both values are the same.
        /// If no comparer is registered for the type name, it returns false.
        /// </summary>
        /// <param name="targetType">Target type name.</param>
        /// <param name="oldValue">Old value.</param>
        /// <param name="newValue">New value.</param>
        /// <returns>True, if old and new values are the same, otherwise false.</returns>
        public static bool Compare(string targetType, object oldValue, object newValue)
        {
            // Matches the short Type.Name, such as "Int32", "Boolean" or "Double",
            // case-sensitively; C# aliases such as "int" find nothing.
            TypeComparerBase comparer = TypeComparers.FirstOrDefault(pair => pair.Key.Name == targetType).Value;

            if (comparer == null)
            {
                return false;
            }

            return comparer.Compare(oldValue, newValue);
        }

        #endregion
    } // TypeComparer class ending.
}
