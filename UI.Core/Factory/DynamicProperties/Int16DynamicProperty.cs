/*
 * Specializes the clamped numeric property for Int16. The object overload converts its arguments,
 * and the typed overload defaults to step 1 and the full Int16 range.
 */
using System;

namespace UI.Core.Factory.DynamicProperties
{
    public class Int16DynamicProperty : NumericDynamicPropertyBase<Int16>
    {
        public Int16DynamicProperty(object value, object increament, object minValue, object maxValue) : base(value, increament, minValue, maxValue) { }

        public Int16DynamicProperty(Int16 value, Int16 increament = 1, Int16 minValue = Int16.MinValue, Int16 maxValue = Int16.MaxValue)
            : base(value, increament, minValue, maxValue) { }
    }
}
