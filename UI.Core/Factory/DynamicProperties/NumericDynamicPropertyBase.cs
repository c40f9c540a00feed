/*
 * A numeric property that clamps Value and DefaultValue into the MinValue to MaxValue range on
 * every set and keeps an Increment step. T's own MinValue and MaxValue static fields are read by
 * reflection once per closed type. The untyped constructor uses them in place of double.MinValue
 * or double.MaxValue limits.
 */
namespace UI.Core.Factory.DynamicProperties
{
    using System;
    using System.Reflection;
    using UI.Core.Helpers;

    public abstract class NumericDynamicPropertyBase<T> : DynamicPropertyBase<T>
        where T : IComparable
    {
        private T _increment;
        private T _minValue;
        private T _maxValue;
        private T _value;
        private T _defaultValue;

        /// <summary>
        /// Throws InvalidOperationException for a T without the named public static field, and from
        /// the static initializers below this surfaces as a TypeInitializationException on first
        /// use of the closed type.
        /// </summary>
        private static T ReadStaticField(string name)
        {
            var field = typeof(T).GetField(name, BindingFlags.Public | BindingFlags.Static);
            if (field == null)
            {
                throw new InvalidOperationException(
                    "Invalid type argument for NumericUpDown<T>: " + typeof(T).Name);
            }

            return (T)field.GetValue(null);
        }

        /// <summary>
        /// nameof(MaxValue) yields the string "MaxValue", which matches the static field names on
        /// the built-in numeric types.
        /// </summary>
        public static readonly T GenericMaxValue = ReadStaticField(nameof(MaxValue));
        public static readonly T GenericMinValue = ReadStaticField(nameof(MinValue));

        protected NumericDynamicPropertyBase(object value, object increament, object minValue, object maxValue)
        {
            // The limits are set before Value and DefaultValue so that the clamping setters
            // compare against them rather than against default(T).
            Increment = (T)TypeConverter.Convert(typeof(T), increament);
            // minValue and maxValue must be boxed doubles because of the (double) unbox. For byte,
            // a min of double.MinValue becomes byte.MinValue, 0, instead of an out-of-range
            // conversion.
            MinValue = (T)TypeConverter.Convert(typeof(T), (double)minValue == Double.MinValue ? (object)GenericMinValue : minValue);
            MaxValue = (T)TypeConverter.Convert(typeof(T), (double)maxValue == Double.MaxValue ? (object)GenericMaxValue : maxValue);
            Value = (T)TypeConverter.Convert(typeof(T), value);
            DefaultValue = (T)TypeConverter.Convert(typeof(T), value);
        }

        protected NumericDynamicPropertyBase(T value, T increament, T minValue, T maxValue)
        {
            Increment = increament;
            MinValue = minValue;
            MaxValue = maxValue;
            Value = value;
            DefaultValue = value;
        }

        public T Increment
        {
            get => _increment;
            set => SetProperty(ref _increment, value);
        }

        public T MinValue
        {
            get => _minValue;
            set => SetProperty(ref _minValue, value);
        }        

        public T MaxValue
        {
            get => _maxValue;
            set => SetProperty(ref _maxValue, value);
        }

        public sealed override T Value
        {
            get => _value;
            set
            {
                // Out-of-range input is replaced by the nearest bound: with range 0 to 10, setting
                // 15 stores 10 and setting -3 stores 0. Changing MinValue or MaxValue later does
                // not re-clamp a stored value.
                if (value.CompareTo(_minValue) < 0)
                {
                    SetProperty(ref _value, _minValue);
                }
                else if (value.CompareTo(_maxValue) > 0)
                {
                    SetProperty(ref _value, _maxValue);
                }
                else
                {
                    SetProperty(ref _value, value);
                }
            }
        }

        public sealed override T DefaultValue
        {
            get => _defaultValue;
            set
            {
                if (value.CompareTo(_minValue) < 0)
                {
                    SetProperty(ref _defaultValue, _minValue);
                }
                else if (value.CompareTo(_maxValue) > 0)
                {
                    SetProperty(ref _defaultValue, _maxValue);
                }
                else
                {
                    SetProperty(ref _defaultValue, value);
                }
            }
        }
    }
}
