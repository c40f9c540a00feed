/*
 * Builds drop-down list controls of integer choices from configuration and keeps the property's
 * allowed values in step with the items. Each Create sets the validation rule, property and label,
 * and fills Collection from the configured collection for the property's Id. When a source list is
 * named, it also subscribes Collection through the Messenger under the list's StartId, so a
 * Register of that key, before or after, supplies the items.
 */
using System;
using Jalterex.Functional;
using System.Collections.Specialized;
using UI.Core.Config;
using UI.Core.Conventions;
using UI.Core.Converters;
using UI.Core.EventMessenger;
using UI.Core.Factory.DynamicProperties;
using UI.Core.Helpers;
using UI.Core.Localization;

namespace UI.Core.Factory.Controls
{
    public class ComboBoxControl : CollectionControlBase<int>
    {
        public ComboBoxControl()
        {
            Collection.CollectionChanged += Collection_CollectionChanged;
        }

        #region ControlType

        public override ControlType ControlType => ControlType.DropDownList;

        #endregion

        /// <summary>
        /// Mirrors item adds and removes into Property's allowed values; Reset, Replace and Move
        /// are not handled, so Clear leaves the allowed values in place. Only the collection
        /// created in the base constructor has this handler; one assigned later through the
        /// Collection setter does not.
        /// </summary>
        private void Collection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Remove:
                    {
                        foreach (SelectableDynamicPropertyBase<int> oldItem in e.OldItems)
                        {
                            Property.RemoveAllowedValue(oldItem.Value);
                        }

                        break;
                    }
                case NotifyCollectionChangedAction.Add:
                    {
                        foreach (SelectableDynamicPropertyBase<int> newItem in e.NewItems)
                        {
                            Property.AddAllowedValue(newItem.Value);
                        }

                        break;
                    }
            }
        }

        /// <summary>
        /// Property is set in the initializer before any item is added, because the
        /// CollectionChanged handler dereferences it.
        /// </summary>
        public static ComboBoxControl Create(UiControl uiControl)
        {
            var comboBox = new ComboBoxControl
            {
                ValidationRule = uiControl.Validate,
                Property = Generators.GenerateProperty(uiControl),
                LabelControl = LabelControl.Create(uiControl)
            };

            // When this chain fails, InfoLocator.LocateSimpleInfo is called with the control's
            // ParameterId.
            ConfigurationProvider.Instance.GetCollection(uiControl.Collection)
                .OnSuccess(collection =>
                    collection.GetItemsList(comboBox.Property.Id)
                    .ToResult("Items not found")
                    .OnSuccess(collectionItems =>
                    {
                        foreach (var item in collectionItems)
                        {
                            // The display key is the item's localized key, and the (int) unboxing
                            // cast fails unless TypeConverter.Convert returns a boxed int.
                            comboBox.Collection.Add(new SelectableDynamicPropertyBase<int>
                            {
                                Key = item.Key.LocalizedValue,
                                Value = (int)TypeConverter.Convert(typeof(int), item.Value)
                            });
                        }
                    })
                )

            .OnFailure(() => InfoLocator.LocateSimpleInfo(uiControl.ParameterId));

            if (!string.IsNullOrEmpty(uiControl.SourceBindToList))
            {
                ConfigurationProvider.Instance.GetList(uiControl.SourceBindToList)
                .OnSuccess(list =>
                    Messenger.Instance.Subscribe(comboBox, x => x.Collection, list.StartId)
                );
            }
            return comboBox;
        }

        /// <summary>
        /// Same as the other overload, but it takes an explicit parameter id and default value, and
        /// the messenger subscription converts incoming values with ComboBoxItemsSourceConverter
        /// instead of requiring them to already be the Collection type.
        /// </summary>
        public static ComboBoxControl Create(int parameterId, UiControl uiControl, object defaultValue)
        {
            var comboBox = new ComboBoxControl
            {
                ValidationRule = uiControl.Validate,
                Property = Generators.GenerateProperty(parameterId, uiControl, defaultValue),
                LabelControl = LabelControl.Create(uiControl)
            };

            ConfigurationProvider.Instance.GetCollection(uiControl.Collection)
                .OnSuccess(collection =>
                    collection.GetItemsList(comboBox.Property.Id)
                        .ToResult("Items not found")
                        .OnSuccess(collectionItems =>
                        {
                            foreach (var item in collectionItems)
                            {
                                comboBox.Collection.Add(new SelectableDynamicPropertyBase<int>
                                {
                                    Key = item.Key.LocalizedValue,
                                    Value = (int)TypeConverter.Convert(typeof(int), item.Value)
                                });
                            }
                        })
            )
            .OnFailure(() => InfoLocator.LocateSimpleInfo(uiControl.ParameterId));

            if (!string.IsNullOrEmpty(uiControl.SourceBindToList))
            {
                ConfigurationProvider.Instance.GetList(uiControl.SourceBindToList)
                .OnSuccess(list =>
                    Messenger.Instance.Subscribe(comboBox, x => x.Collection, list.StartId, new ComboBoxItemsSourceConverter())
                );
            }
            return comboBox;
        }
    }
}
