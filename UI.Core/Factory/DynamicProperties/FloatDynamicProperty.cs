/*
 * Specializes the clamped numeric property for float. The object overload converts its arguments,
 * and the typed overload defaults to step 1 and the full float range.
 */
namespace UI.Core.Factory.DynamicProperties
{
    public class FloatDynamicProperty : NumericDynamicPropertyBase<float>
    {
        public FloatDynamicProperty(object value, object increament, object minValue, object maxValue) : base(value, increament, minValue, maxValue) { }

        public FloatDynamicProperty(float value, float increament = 1, float minValue = float.MinValue, float maxValue = float.MaxValue)
            : base(value, increament, minValue, maxValue) { }
    }
}
