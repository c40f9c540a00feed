/*
 * Specializes the clamped numeric property for double. The object overload converts its arguments,
 * and the typed overload defaults to step 1 and the whole double range.
 */
namespace UI.Core.Factory.DynamicProperties
{
    public class DoubleDynamicProperty : NumericDynamicPropertyBase<double>
    {
        public DoubleDynamicProperty(object value, object increament, object minValue, object maxValue) : base(value, increament, minValue, maxValue) { }

        public DoubleDynamicProperty(double value, double increament = 1, double minValue = double.MinValue, double maxValue = double.MaxValue)
            : base(value, increament, minValue, maxValue) { }
    }
}
