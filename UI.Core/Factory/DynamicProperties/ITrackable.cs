using UI.Core.Interfaces;

namespace UI.Core.Factory.DynamicProperties
{
    /// <summary>
    /// Provides a contract for classes that contains properties to be tracked for changes.
    /// </summary>
    public interface ITrackable
    {
        /// <summary>
        /// Creates a new track item.
        /// </summary>
        /// <param name="model"></param>
        /// <returns><see cref="ITrackItem"/></returns>
        ITrackItem GetTrackItem(IModel model);
    }
}
