using System.Collections.ObjectModel;
using UI.Core.Factory.DynamicProperties;

namespace UI.Core.Interfaces
{
    /// <summary>
    /// Interface defines data model contract for dynamic tracking feature.
    /// </summary>
    public interface IModel
    {
        /// <summary>
        /// Creates a collection of tracked items.
        /// </summary>
        /// <returns><see cref="ObservableCollection{T}"/> of <see cref="ITrackItem"/></returns>
        ObservableCollection<ITrackItem> CollectTrackItems();

        /// <summary>
        /// Updates a given model property.
        /// </summary>
        /// <param name="trackItem"></param>
        void UpdateProperty(ITrackItem trackItem);

        /// <summary>
        /// Indicates whether the model property has been updated.
        /// </summary>
        /// <param name="trackItem"></param>
        /// <returns></returns>
        bool PropertyUpdated(ITrackItem trackItem);

        /// <summary>
        /// Provides the value of a model property.
        /// </summary>
        /// <param name="trackItem"></param>
        /// <returns></returns>
        object GetModelValue(ITrackItem trackItem);
    }
}
