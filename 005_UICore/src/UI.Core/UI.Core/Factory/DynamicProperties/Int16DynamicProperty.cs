using System;

namespace UI.Core.Factory.DynamicProperties
{
    public class Int16DynamicProperty : NumericDynamicPropertyBase<UInt16>
    {
        public Int16DynamicProperty(object value, object increament, object minValue, object maxValue) : base(value, increament, minValue, maxValue) { }

        public Int16DynamicProperty(UInt16 value, UInt16 increament = 1, UInt16 minValue = UInt16.MinValue, UInt16 maxValue = UInt16.MaxValue)
            : base(value, increament, minValue, maxValue) { }
    }
}
