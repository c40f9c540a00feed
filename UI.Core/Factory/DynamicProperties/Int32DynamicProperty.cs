/*
 * Specializes the clamped numeric property for Int32. The object overload converts its arguments,
 * and the typed overload defaults to step 1 and the full Int32 range.
 */
namespace UI.Core.Factory.DynamicProperties
{
    using System;

    public class Int32DynamicProperty : NumericDynamicPropertyBase<Int32>
    {
        public Int32DynamicProperty(object value, object increament, object minValue, object maxValue) : base(value, increament, minValue, maxValue) { }

        public Int32DynamicProperty(Int32 value, Int32 increament = 1, Int32 minValue = Int32.MinValue, Int32 maxValue = Int32.MaxValue)
            : base(value, increament, minValue, maxValue) { }
    }
}
