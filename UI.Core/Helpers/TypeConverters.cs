/*
 * Supplies one converter per supported type, each turning an input into that exact type. The
 * numeric and boolean converters work on the input's ToString text. They answer null or unparsable
 * input with the type's zero or false instead of throwing, so callers cannot tell a real zero from
 * a failed parse. Pin and Mac inputs pass through unchanged, and anything else is wrapped in a new
 * instance.
 */
using System;
using System.Globalization;
using UI.Core.MvvmBuilder.Models;

namespace UI.Core.Helpers
{
    public class ObjectTypeConverter: TypeConverterBase
    {
        public override object Convert(object value)
        {
            // Returns the input as is, null included.
            return value;
        }
    }

    public class PinTypeConverter: TypeConverterBase
    {
        public override object Convert(object value)
        {
            if (value == null) return null;
            if (value is Pin pin) return pin;

            // A non-Pin value becomes the Value of a new Pin, while a Pin input keeps its
            // identity.
            return new Pin { Value = value };
        }
    }
    
    public class MacTypeConverter: TypeConverterBase
    {
        public override object Convert(object value)
        {
            if (value == null) return null;
            if (value is Mac mac) return mac;
            
            return new Mac(value);
        }
    }
    
    public class DoubleTypeConverter: TypeConverterBase
    {
        public override object Convert(object value)
        {
            if (value == null)
                return 0.0;

            // NumberStyles.Float with a null provider parses in the current culture. It accepts a
            // sign, a decimal point and an exponent but no group separators, so "1e3" gives
            // 1000.0.
            if (double.TryParse(value.ToString(), NumberStyles.Float, null, out var doubleValue))
                return doubleValue;

            return 0.0;
        }
    }

    public class FloatTypeConverter: TypeConverterBase
    {
        public override object Convert(object value)
        {
            if (value == null) 
                return 0f;

            // Without a style argument the default float style is used, which also accepts group
            // separators, unlike the double converter above.
            if (float.TryParse(value.ToString(), out var floatValue))
                return floatValue;

            return 0f;
        }
    }

    public class ByteTypeConverter: TypeConverterBase
    {
        public override object Convert(object value)
        {
            if (value == null) 
                return (byte)0;

            // Text out of range, such as "256" or "-1", fails to parse and falls back to 0.
            if (byte.TryParse(value.ToString(), out var byteValue))
                return byteValue;

            return (byte)0;
        }
    }

    public class UInt16TypeConverter: TypeConverterBase
    {
        public override object Convert(object value)
        {
            if (value == null)
                return (ushort) 0;

            // "70000" exceeds the ushort range and yields 0.
            if (ushort.TryParse(value.ToString(), out var uintValue))
                return uintValue;

            return (ushort) 0;
        }
    }

    public class UInt32TypeConverter: TypeConverterBase
    {
        public override object Convert(object value)
        {
            if (value == null)
                return 0u;

            if (uint.TryParse(value.ToString(), out var uintValue))
                return uintValue;

            return 0u;
        }
    }

    public class Int16TypeConverter: TypeConverterBase
    {
        public override object Convert(object value)
        {
            if (value == null)
                return (short)0;

            if (short.TryParse(value.ToString(), out var intValue))
                return intValue;

            return (short)0;
        }
    }

    public class BooleanTypeConverter: TypeConverterBase
    {
        public override object Convert(object value)
        {
            if (value == null) 
                return false;

            // Matching is exact and case-sensitive on the listed spellings, so "TRUE" or "yes"
            // falls to false. A bool input round-trips because its text is "True" or "False".
            switch (value.ToString())
            {
                case "False":
                case "false":
                case "off":
                case "Off":
                case "0":
                    return false;

                case "True":
                case "true":
                case "On":
                case "on":
                case "1":
                    return true;

                default:
                    return false;
            }
        }
    }

    public class Int32TypeConverter: TypeConverterBase
    {
        public override object Convert(object value)
        {
            if (value == null)
                return 0;

            // Integer parsing rejects fractional text, so "3.5" yields 0 rather than 3.
            if (int.TryParse(value.ToString(), out var intValue))
                return intValue;

            return 0;
        }
    }

    public class Int64TypeConverter: TypeConverterBase
    {
        public override object Convert(object value)
        {
            if (value == null)
                return 0L;

            if (long.TryParse(value.ToString(), out var longValue))
                return longValue;

            return 0L;
        }
    }

    public class UInt64TypeConverter: TypeConverterBase
    {
        public override object Convert(object value)
        {
            if (value == null)
                return 0ul;

            if (ulong.TryParse(value.ToString(), out var ulongValue))
                return ulongValue;

            return 0ul;
        }
    }

    public class StringTypeConverter: TypeConverterBase
    {
        public override object Convert(object value)
        {
            // Null becomes an empty string, not null.
            if (value == null)
                return string.Empty;

            return value.ToString();
        }
    }
}
