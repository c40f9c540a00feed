/*
 * Specializes the clamped numeric property for Int64. The object overload converts its arguments,
 * and the typed overload defaults to step 1 and the full Int64 range.
 */
namespace UI.Core.Factory.DynamicProperties
{
    using System;

    public class Int64DynamicProperty : NumericDynamicPropertyBase<Int64>
    {
        public Int64DynamicProperty(object value, object increament, object minValue, object maxValue) : base(value, increament, minValue, maxValue) { }

        public Int64DynamicProperty(Int64 value, Int64 increament = 1, Int64 minValue = Int64.MinValue, Int64 maxValue = Int64.MaxValue)
            : base(value, increament, minValue, maxValue) { }
    }
}
