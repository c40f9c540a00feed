using System.Collections.ObjectModel;
using UI.Core.Factory.DynamicProperties;

namespace UI.Core.Interfaces
{
    /// <summary>
    /// Interface defines a view model contract for dynamic tracking feature.
    /// </summary>
    public interface IViewModel
    {
        /// <summary>
        /// Creates collection of items to be tracked for changes.
        /// </summary>
        /// <returns><see cref="ObservableCollection{T}"/> of <see cref="ITrackItem"/></returns>
        ObservableCollection<ITrackItem> CollectTrackItems();
    }
}
