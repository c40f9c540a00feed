/*
 * Builds a group of toggle buttons from a configured collection. Create sets mask, validation,
 * generated property and label, then looks up the collection's item list for the property's Id and
 * adds one key/byte pair per entry. A CollectionChanged handler hooked in the constructor keeps
 * the property's AllowedValues in step with those items, or with the set bits of Mask when Mask is
 * positive. The buttonsInRow overloads build the control first and set ButtonsInRow last.
 */
namespace UI.Core.Factory.Controls
{
    using System.Collections.Specialized;
    using System.Collections;
    using System.Linq;

    using UI.Core.Factory.DynamicProperties;
    using UI.Core.Helpers;
    using UI.Core.Conventions;
    using UI.Core.Config;
    using Jalterex.Functional;

    public class StateSwitchControl : CollectionControlBase<byte>
    {
        private int _buttonsInRow;
        private double _mask;

        public StateSwitchControl()
        {
            // Starts at 2, and only the buttonsInRow overloads of Create change it.
            ButtonsInRow = 2;
            // Hooked before any item exists, so every add and removal, including those in Create,
            // reaches Property. Property must therefore be set before items are added, which the
            // object initializers in Create ensure.
            Collection.CollectionChanged += Collection_CollectionChanged;
        }

        #region Property

        public int ButtonsInRow
        {
            get => _buttonsInRow;
            set => SetProperty(ref _buttonsInRow, value);
        }

        /// <summary>
        /// Stored as a double but read as a bit field: the handler truncates it to long, so 5.7
        /// acts as 5.
        /// </summary>
        public double Mask
        {
            get => _mask;
            set => SetProperty(ref _mask, value);
        }

        public override ControlType ControlType => ControlType.ToggleButtonExtended;

        #endregion

        #region Create
        public static StateSwitchControl Create(UiControl uiControl, int buttonsInRow)
        {
            var control = Create(uiControl);

            if (control != null)
            {
                // Set ButtonInRow after all properties are initialized
                // to get rendered correct amount of rows.
                control.ButtonsInRow = buttonsInRow;
            }

            return control;
        }

        public static StateSwitchControl Create(UiControl uiControl)
        {
            var control = new StateSwitchControl
            {
                Mask = uiControl.Mask,
                ValidationRule = uiControl.Validate,
                Property = Generators.GenerateProperty(uiControl),
                LabelControl = LabelControl.Create(uiControl)
            };

            // When the collection or its item list for this Id is not found, nothing is added, no
            // allowed values are set, and the control is still returned.
            ConfigurationProvider.Instance.GetCollection(uiControl.Collection)
                .OnSuccess(collection => collection.GetItemsList(control.Property.Id).ToResult("Items not found")
                    .OnSuccess(collectionItems =>
                    {
                        foreach (var kvp in collectionItems)
                        {
                            // Key takes the entry key's LocalizedValue and Value the entry value
                            // converted to byte, and each Add raises CollectionChanged, which
                            // updates Property's allowed values.
                            control.Collection.Add(new SelectableDynamicPropertyBase<byte>()
                            {
                                Key = kvp.Key.LocalizedValue,
                                Value = (byte)TypeConverter.Convert(typeof(byte), kvp.Value)
                            });
                        }
                    }));

            return control;
        }

        public static StateSwitchControl Create(int parameterId, UiControl uiControl, object defaultValue, int buttonsInRow)
        {
            var control = Create(parameterId, uiControl, defaultValue);

            if (control != null)
            {
                // Set ButtonInRow after all properties are initialized
                // to get rendered correct amount of rows.
                control.ButtonsInRow = buttonsInRow;
            }

            return control;
        }

        public static StateSwitchControl Create(int parameterId, UiControl uiControl, object defaultValue)
        {
            var control = new StateSwitchControl
            {
                Mask = uiControl.Mask,
                ValidationRule = uiControl.Validate,
                Property = Generators.GenerateProperty(parameterId, uiControl, defaultValue),
                LabelControl = LabelControl.Create(uiControl)
            };

            ConfigurationProvider.Instance.GetCollection(uiControl.Collection)
                .OnSuccess(collection => collection.GetItemsList(control.Property.Id).ToResult("Items not found")
                    .OnSuccess(collectionItems =>
                    {
                        foreach (var kvp in collectionItems)
                        {
                            control.Collection.Add(new SelectableDynamicPropertyBase<byte>()
                            {
                                Key = kvp.Key.LocalizedValue,
                                Value = (byte)TypeConverter.Convert(typeof(byte), kvp.Value)
                            });
                        }
                    }));

            return control;
        }
        #endregion

        private void Collection_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add and Remove are handled; Replace, Move and Reset leave AllowedValues as they
            // are.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Remove:

                    // Each removed item's Value is dropped from the allowed values, whether the
                    // mask or the items supplied them.
                    foreach (SelectableDynamicPropertyBase<byte> item in e.OldItems)
                    {
                        Property.RemoveAllowedValue(item.Value);
                    }
                    break;
                case NotifyCollectionChangedAction.Add:
                    // A positive Mask replaces item values as the source of allowed values. It is
                    // applied once, on the first Add when Count is 1, and later adds contribute
                    // nothing.
                    if (Mask > 0)
                    {
                        if (Collection.Count == 1)
                        {
                            // Example on a little-endian machine: Mask 5 gives bits 1,0,1,0,...
                            // from the least significant, so the allowed values become 0 and 2.
                            // The eight bytes of the long give 64 bit positions.
                            BitArray maskBits = new BitArray(System.BitConverter.GetBytes((long)Mask));
                            var maskAvailableItems = maskBits.Cast<bool>().Select(bit => bit ? 1 : 0).ToArray();
                            byte i = 0;
                            foreach (int item in maskAvailableItems)
                            {
                                if (item == 1)
                                {
                                    Property.AddAllowedValue(i);
                                }
                                ++i;
                            }
                        }
                    }
                    else
                    {
                        // Without a mask, each added item's own Value becomes allowed, and equal
                        // values produce repeated entries in the allowed-values list.
                        foreach (SelectableDynamicPropertyBase<byte> item in e.NewItems)
                        {
                            Property.AddAllowedValue(item.Value);
                        }
                    }                   
                    break;
            }           
        }
    }
}
