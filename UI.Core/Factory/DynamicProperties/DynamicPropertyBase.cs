/*
 * Defines the contract and shared behaviour for trackable, typed UI properties identified by an
 * integer Id. The generic layer keeps an optional whitelist in AllowedValues. Values arriving from
 * an ITrackItem or as untyped input are converted to T and accepted only if the whitelist is empty
 * or contains them; otherwise the property falls back to DefaultValue. GetTrackItem snapshots Id
 * and Value into a TrackItem, and PropertyUpdated compares such a snapshot with the current value.
 */
namespace UI.Core.Factory.DynamicProperties
{
    using Jalterex.WPF.Base;
    using UI.Core.Interfaces;

    public abstract class DynamicPropertyBase : Model, ITrackable
    {
        private int _id;

        public int Id
        {
            get => _id;
            set => SetProperty(ref _id, value);
        }

        public abstract ITrackItem GetTrackItem(IModel model);    
        public abstract object GetModelValue();
        public abstract bool PropertyUpdated(ITrackItem trackItem);
        public abstract void Update(ITrackItem trackItem);
        public abstract void ResetToDefault();
        public abstract void ResetToDefault(object defaultValue);
        public abstract void UpdateValue(object value);
        public abstract void AddAllowedValue(object value);
        public abstract void RemoveAllowedValue(object value);
    }

    public abstract class DynamicPropertyBase<T> 
        : DynamicPropertyBase, System.IEquatable<DynamicPropertyBase<T>>
    {
        private System.Collections.Generic.IList<T> _allowedValues;

        protected DynamicPropertyBase()
        {
            // An empty list means every value is allowed; see ValidateAllowed.
            AllowedValues = new System.Collections.Generic.List<T>();
        }

        public System.Collections.Generic.IList<T> AllowedValues
        {
            get => _allowedValues;
            set => SetProperty(ref _allowedValues, value);
        }

        public abstract T Value { get; set; }
        public abstract T DefaultValue { get; set; }

        public override void AddAllowedValue(object value)
        {
            // Null is ignored. Other input is converted to T before it is stored, and adding the
            // same value twice leaves two entries.
            if (value == null)
            {
                return;
            }

            var convertedValue = (T)Helpers.TypeConverter.Convert(typeof(T), value);
            AllowedValues.Add(convertedValue);
        }

        public override void RemoveAllowedValue(object value)
        {
            if (value == null)
            {
                return;
            }

            var removeValue = (T)Helpers.TypeConverter.Convert(typeof(T), value);
            // List.Remove drops only the first matching entry, so a value added twice stays
            // allowed after one removal.
            AllowedValues.Remove(removeValue);
        }

        public override void ResetToDefault()
        {
            Value = DefaultValue;
        }

        public override void ResetToDefault(object newDefaultValue)
        {
            // The new default is set before the reset, so Value ends equal to the converted
            // default, after any clamping or truncation the subclass setters apply.
            DefaultValue = (T)Helpers.TypeConverter.Convert(typeof(T), newDefaultValue);
            ResetToDefault();
        }

        public override ITrackItem GetTrackItem(IModel model)
        {
            return new TrackItem<T>(Id, Value, model);
        }

        public override object GetModelValue()
        {
            return Value;
        }

        public override void Update(ITrackItem trackItem)
        {
            var item = trackItem as ITrackItem<T>;

            if (item == null)
            {
                return;
            }

            // A track item of another type is ignored. With AllowedValues {1, 2}, an item value of
            // 5 resets Value to DefaultValue instead of being kept.
            if (ValidateAllowed(item.Value))
            {
                Value = item.Value;
            }
            else
            {
                ResetToDefault();
            }
        }

        public override void UpdateValue(object value)
        {
            // Unlike Update, the input is not filtered by type first. It is converted and then
            // checked against AllowedValues the same way.
            var convertedValue = (T)Helpers.TypeConverter.Convert(typeof(T), value);

            if (ValidateAllowed(convertedValue))
            {
                Value = convertedValue;
            }
            else
            {
                ResetToDefault();
            }
        }

        public override bool PropertyUpdated(ITrackItem trackItem)
        {
            var item = trackItem as ITrackItem<T>;

            // A track item that is not of type T counts as changed; otherwise the result is true
            // when the values differ.
            return item == null || !Value.Equals(item.Value);
        }

        public virtual bool Equals(DynamicPropertyBase<T> other)
        {
            if (other == null)
            {
                return false;
            }

            if (Id != other.Id)
            {
                return false;
            }

            // Two default values, such as 0 and 0, with the same Id are equal. A default on the
            // other side only is unequal, and otherwise ordinary Equals decides.
            if (Value.Equals(default(T)) && other.Value.Equals(default(T)))
            {
                return true;
            } 
            else if (other.Value.Equals(default(T)))
            {
                return false;
            }

            return Value.Equals(other.Value);
        }

        private bool ValidateAllowed(T value)
        {
            if (AllowedValues.Count == 0)
            {
                return true;
            }

            return AllowedValues.Contains(value);
        }
    }
}
