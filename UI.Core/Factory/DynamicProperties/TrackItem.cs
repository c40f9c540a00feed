/*
 * Snapshots a property's Id and value together with the IModel that owns it, and sends value
 * changes back through Model.UpdateProperty.
 */
namespace UI.Core.Factory.DynamicProperties
{
    using Helpers;
    using Interfaces;

    public class TrackItem<T> : ITrackItem<T>
    {
        public int Id { get; private set; }
        public T Value { get; private set; }
        public IModel Model { get; private set; }

        /// <summary>
        /// False when there is no model.
        /// </summary>
        public bool IsChanged => Model?.PropertyUpdated(this) ?? false;

        public object GetModelValue()
        {
            return Model.GetModelValue(this);
        }

        public TrackItem(int id, T value, IModel model)
        {
            Id = id;
            Value = value;
            Model = model;
        }

        public void Update(object value)
        {
            Value = (T)TypeConverter.Convert(typeof(T), value);
            Model.UpdateProperty(this);
        }

        /// <summary>
        /// Pushes a converted value to the model and then restores the previous Value, so the
        /// snapshot itself is unchanged afterwards.
        /// </summary>
        public void UpdateModel(object value)
        {
            var currentValue = Value;
            Value = (T)TypeConverter.Convert(typeof(T), value);
            Model.UpdateProperty(this);
            Value = currentValue;
        }
    }
}
