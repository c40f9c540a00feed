/*
 * Adds a plain backing field with change notification for Value, leaving DefaultValue to
 * subclasses.
 */
namespace UI.Core.Factory.DynamicProperties
{
    public abstract class GenericDynamicPropertyBase<T>
        : DynamicPropertyBase<T>
    {
        private T _value;

        public override T Value
        {
            get => _value;
            set => SetProperty(ref _value, value);
        }
    }
}
