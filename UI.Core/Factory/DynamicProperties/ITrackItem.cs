namespace UI.Core.Factory.DynamicProperties
{
    /// <summary>
    /// Defines a contract to be implemented by the class that represents a tracked property.
    /// </summary>
    public interface ITrackItem
    {
        /// <summary>
        /// Gets a numeric identifier. 
        /// </summary>
        int Id { get; }

        /// <summary>
        /// Updates the local property value.
        /// </summary>
        /// <param name="value"></param>
        void Update(object value);

        /// <summary>
        /// Updates the source model property value.
        /// </summary>
        /// <param name="value"></param>
        void UpdateModel(object value);
        
        /// <summary>
        /// Indicates whether the value has been changed.
        /// </summary>
        bool IsChanged { get; }

        /// <summary>
        /// Gets the value of the model property. 
        /// </summary>
        /// <returns></returns>
        object GetModelValue();

    }

    /// <summary>
    /// A generic version of the <see cref="ITrackItem"/> interface.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public interface ITrackItem<out T> : ITrackItem
    {
        /// <summary>
        /// Gets a value.
        /// </summary>
        T Value { get; }
    }
}
