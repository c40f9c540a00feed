/*
 * Specializes the clamped numeric property for byte. The object overload converts its arguments,
 * while the typed overload defaults to step 1 and the full 0 to 255 range.
 */
namespace UI.Core.Factory.DynamicProperties
{
    public class ByteDynamicProperty : NumericDynamicPropertyBase<byte>
    {
        public ByteDynamicProperty(object value, object increament, object minValue, object maxValue) : base(value, increament, minValue, maxValue) { }

        public ByteDynamicProperty(byte value, byte increament = 1, byte minValue = byte.MinValue, byte maxValue = byte.MaxValue)
            : base(value, increament, minValue, maxValue) { }
    }
}
