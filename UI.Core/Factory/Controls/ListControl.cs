/*
 * Represents a configured list as a ListControl holding one StringDynamicProperty per item, with
 * ids running consecutively from the list's StartId. Create looks the list definition up by
 * uiControl.List through ConfigurationProvider and builds the control inside the success branch.
 * It then registers the control's Values collection with the Messenger under StartId.
 */
namespace UI.Core.Factory.Controls
{
    using System.Collections.ObjectModel;
    using System.Linq.Expressions;
    using UI.Core.Config;
    using UI.Core.Conventions;
    using UI.Core.Converters;
    using UI.Core.EventMessenger;
    using UI.Core.Helpers;
    using UI.Core.Factory.DynamicProperties;
    using UI.Core.Localization;
    using Jalterex.Functional;

    public class ListControl : ListControlBase<StringDynamicProperty>
    {
        private int _startId;
        private int _maxLength;

        public ListControl(int startId, 
            int maxLength = UiControl.DefaultTextMaxLength)
        {
            StartId = startId;
            MaxLength = maxLength;
        }

        public int StartId
        {
            get => _startId;
            set => SetProperty(ref _startId, value);
        }

        public int MaxLength
        {
            get => _maxLength;
            set => SetProperty(ref _maxLength, value);
        }

        public override ControlType ControlType => ControlType.List;

        public static ListControl Create(UiControl uiControl)
        {
            // The builder lambda runs through OnSuccess on the looked-up list, and the control it
            // returns is what listResult.Value yields below.
            var listResult = ConfigurationProvider.Instance.GetList(uiControl.List)
                .OnSuccess(list =>
                {
                    InfoLocator.LocateSimpleInfo(list.StartId);

                    var control = new ListControl(list.StartId, list.TextMaxLength)
                    {
                        ValidationRule = list.Validate
                    };

                    // Item i gets Id i + StartId, so StartId 100 with NumberOfItems 3 gives ids
                    // 100, 101 and 102. Each item's text starts from converting null to the list's
                    // ListType.
                    for (var i = 0; i < list.NumberOfItems; i++)
                    {
                        var defaultValue = TypeConverter.Convert(list.ListType, null).ToString();

                        control.Values.Add(new StringDynamicProperty(string.IsNullOrEmpty(defaultValue) ? string.Empty : defaultValue)
                        {
                            Id = i + list.StartId
                        });
                    }

                    return control;
                });

            // Registers ComboBoxItemsSourceConverter in Messenger to get ItemsSource for ComboBox control in view
            Messenger.Instance.Register<ListControl, ObservableCollection<StringDynamicProperty>>(listResult.Value, x => x.Values, listResult.Value.StartId, new ComboBoxItemsSourceConverter());

            return listResult.Value;
        }
    }
}
