/*
 * Specializes the clamped numeric property for UInt32. The object overload converts its arguments,
 * and the typed overload defaults to step 1 and the full UInt32 range.
 */
namespace UI.Core.Factory.DynamicProperties
{
    using System;

    public class UInt32DynamicProperty : NumericDynamicPropertyBase<UInt32>
    {
        public UInt32DynamicProperty(object value, object increament, object minValue, object maxValue) : base(value, increament, minValue, maxValue) { }

        public UInt32DynamicProperty(UInt32 value, UInt32 increament = 1, UInt32 minValue = UInt32.MinValue, UInt32 maxValue = UInt32.MaxValue)
            : base(value, increament, minValue, maxValue) { }
    }
}
