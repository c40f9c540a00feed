/*
 * Specializes the clamped numeric property for UInt64. The object overload converts its arguments,
 * and the typed overload defaults to step 1 and the full UInt64 range.
 */
namespace UI.Core.Factory.DynamicProperties
{
    using System;

    public class UInt64DynamicProperty : NumericDynamicPropertyBase<UInt64>
    {
        public UInt64DynamicProperty(object value, object increament, object minValue, object maxValue) : base(value, increament, minValue, maxValue) { }

        public UInt64DynamicProperty(UInt64 value, UInt64 increament = 1, UInt64 minValue = UInt64.MinValue, UInt64 maxValue = UInt64.MaxValue)
            : base(value, increament, minValue, maxValue) { }
    }
}
