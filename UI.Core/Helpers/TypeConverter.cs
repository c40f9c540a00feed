/*
 * Keeps a static table from target type to converter, filled once in the static constructor. A
 * value is converted by finding the converter for a Type or for a type's short name. An unknown
 * target gives null rather than an exception, and each registered converter decides its own
 * fallback for bad input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UI.Core.MvvmBuilder.Models;

namespace UI.Core.Helpers
{
    public static class TypeConverter
    {
        private static readonly Dictionary<Type, TypeConverterBase> TypeConverters;

        static TypeConverter()
        {
            TypeConverters = new Dictionary<Type, TypeConverterBase>();
            RegisterConverter(typeof(object), new ObjectTypeConverter());
            RegisterConverter(typeof(bool), new BooleanTypeConverter());
            RegisterConverter(typeof(string), new StringTypeConverter());
            RegisterConverter(typeof(byte), new ByteTypeConverter());
            RegisterConverter(typeof(ushort), new UInt16TypeConverter());
            RegisterConverter(typeof(short), new Int16TypeConverter());
            RegisterConverter(typeof(int?), new Int32TypeConverter());
            RegisterConverter(typeof(int), new Int32TypeConverter());
            RegisterConverter(typeof(uint), new UInt32TypeConverter());
            RegisterConverter(typeof(long), new Int64TypeConverter());
            RegisterConverter(typeof(ulong), new UInt64TypeConverter());
            RegisterConverter(typeof(float), new FloatTypeConverter());
            RegisterConverter(typeof(double?), new DoubleTypeConverter());
            RegisterConverter(typeof(double), new DoubleTypeConverter());
            RegisterConverter(typeof(Mac), new MacTypeConverter());
            RegisterConverter(typeof(Pin), new PinTypeConverter());
        }

        private static void RegisterConverter(Type targetType, TypeConverterBase converter)
        {
            // Removing an earlier entry first means registering a type again replaces its
            // converter instead of making Add throw.
            if (TypeConverters.Any(pair => pair.Key == targetType))
                TypeConverters.Remove(targetType);

            TypeConverters.Add(targetType, converter);
        }

        public static object Convert(Type targetType, object value)
        {
            Type type;
            // A generic target is reduced to its first type argument, so int? (Nullable<int>) is
            // looked up as int and double? as double.
            if (targetType.IsGenericType)
                type = targetType.GetGenericArguments().First();
            else
                type = targetType;

            var converter = TypeConverters.FirstOrDefault(pair => pair.Key == type).Value;
            if (converter == null) return null;

            return converter.Convert(value);
        }

        public static object Convert(string targetType, object value)
        {
            // Matches on Type.Name, the short name without namespace. So "Int32" with "42" yields
            // the int 42, and "Pin" finds the Pin converter.
            var converter = TypeConverters.FirstOrDefault(pair => pair.Key.Name == targetType).Value;
            if (converter == null) return null;

            return converter.Convert(value);
        }
    }
}
