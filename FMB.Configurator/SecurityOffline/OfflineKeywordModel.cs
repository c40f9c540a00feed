using System.Collections.ObjectModel;
using UI.Core.Factory.DynamicProperties;
using UI.Core.Interfaces;

namespace FMB.Configurator.SecurityOffline
{
    public class OfflineKeywordModel : ModelAbstract
    {
        private KeywordTrackItem _keywordTrackItem;

        /// <summary>
        /// Creates the item up front so the methods below only need to guard Keyword itself.
        /// </summary>
        public OfflineKeywordModel()
        {
            KeywordTrackItem = new KeywordTrackItem();
        }

        /// <summary>
        ///     Track Items required for parameter transmission
        /// </summary>
        public KeywordTrackItem KeywordTrackItem
        {
            get { return _keywordTrackItem; }
            set { SetProperty(ref _keywordTrackItem, value); }
        }

        /// <summary>
        ///     Collect all ITrackItems in this Model
        /// </summary>
        /// <returns>Collection of TrackItems</returns>
        public override ObservableCollection<ITrackItem> CollectCustomTrackItems()
        {
            var customItems = new ObservableCollection<ITrackItem>();

            // When Keyword is unset, nothing is collected and an empty collection is returned.
            if (KeywordTrackItem.Keyword != null)
                customItems.Add(KeywordTrackItem.Keyword.GetTrackItem(this));

            return customItems;
        }

        /// <summary>
        ///     Update a property with ID trackItem.Id
        /// </summary>
        /// <param name="trackItem">TrackItem with an ID that is meant for a specific property</param>
        public override void UpdateCustomProperty(ITrackItem trackItem)
        {
            // Only a track item whose Id matches the keyword is applied; any other Id is ignored
            // without error.
            if (KeywordTrackItem.Keyword != null &&
                KeywordTrackItem.Keyword.Id == trackItem.Id)
            {
                KeywordTrackItem.Keyword.Update(trackItem);
                return;
            }
        }

        /// <summary>
        ///     Returns bool value if a property is updated based on model property and device tracked item
        /// </summary>
        /// <param name="trackItem"></param>
        /// <returns></returns>
        public override bool CustomPropertyUpdated(ITrackItem trackItem)
        {
            // Returns false both when the Id differs and when Keyword is unset.
            if (KeywordTrackItem.Keyword != null &&
                KeywordTrackItem.Keyword.Id == trackItem.Id)
                return KeywordTrackItem.Keyword.PropertyUpdated(trackItem);

            return false;
        }

        /// <summary>
        /// Returns null when Keyword is unset or the Id does not match, otherwise the keyword's
        /// model value.
        /// </summary>
        public override object GetCustomModelValue(ITrackItem trackItem)
        {
            if (KeywordTrackItem.Keyword != null &&
                KeywordTrackItem.Keyword.Id == trackItem.Id)
                return KeywordTrackItem.Keyword.GetModelValue();


            return null;
        }
    }
}
