/*
 * Base for controls whose choices come from an observable list of selectable key/value items, with
 * the chosen value held in the inherited Property.
 */
using System.Collections.ObjectModel;
using UI.Core.Factory.DynamicProperties;

namespace UI.Core.Factory.Controls
{
    public abstract class CollectionControlBase<T> : LabeledControlBase
    {
        protected CollectionControlBase()
        {
            Collection = new ObservableCollection<SelectableDynamicPropertyBase<T>>();
        }

        #region Collection
        private ObservableCollection<SelectableDynamicPropertyBase<T>> _collection;

        public ObservableCollection<SelectableDynamicPropertyBase<T>> Collection
        {
            get => _collection;
            // The model value is read before replacement and restored only when the new collection
            // has more than one item; with one item, none or null, the value becomes 0. This is
            // skipped while Property is null, as during construction.
            set
            {
                object modelValue = null;

                if (Property != null)
                {
                    modelValue = Property.GetModelValue();
                }

                SetProperty(ref _collection, value);

                if (Property != null)
                {
                    if (_collection != null && _collection.Count > 1)
                    {
                        Property.UpdateValue(modelValue);
                    }
                    else
                    {
                        Property.UpdateValue(0);
                    }
                }
            }
        }
        #endregion
    }
}
