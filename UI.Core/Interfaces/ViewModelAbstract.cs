/*
 * Base view model tied to one configuration type and one model type; it exposes the model's track
 * items and re-raises notifications through its own event.
 */
using System.Collections.ObjectModel;
using Jalterex.Functional;
using Jalterex.WPF.Base;
using UI.Core.Communication.Events;
using UI.Core.Config;
using UI.Core.Factory.DynamicProperties;

namespace UI.Core.Interfaces
{
    public abstract class ViewModelAbstract<TConfiguration, TModel> : ViewModel, IViewModel
        where TConfiguration : ViewConfigurationBase
        where TModel : ModelAbstract
    {
        /// <summary>
        /// Starting with an empty delegate lets Notify raise the event without a null check when
        /// nobody has subscribed.
        /// </summary>
        public event NotificationEventHandler Notification = delegate { };

        public abstract Result AssignParameters(TConfiguration configuration);
        public abstract TModel Model { get; set; }

        public ObservableCollection<ITrackItem> CollectTrackItems()
        {
            return Model.CollectTrackItems();
        }

        public void Notify(object sender, NotificationEventArgs args)
        {
            Notification(sender, args);
        }
    }
}
