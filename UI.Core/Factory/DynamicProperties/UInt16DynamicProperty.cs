/*
 * Specializes the clamped numeric property for ushort. The object overload converts its arguments,
 * and the typed overload defaults to step 1 and the full 0 to 65535 range.
 */
namespace UI.Core.Factory.DynamicProperties
{
    public class UInt16DynamicProperty : NumericDynamicPropertyBase<ushort>
    {
        public UInt16DynamicProperty(object value, object increament, object minValue, object maxValue) : base(value, increament, minValue, maxValue) { }

        public UInt16DynamicProperty(ushort value, ushort increament = 1, ushort minValue = ushort.MinValue, ushort maxValue = ushort.MaxValue) 
            : base(value, increament, minValue, maxValue) { }
    }
}
