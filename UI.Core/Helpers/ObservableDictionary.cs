using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

namespace UI.Core.Helpers
{
    /// <summary>
    /// A dictionary that tells bindings when an entry is added, replaced or removed.
    /// </summary>
    public class ObservableDictionary<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>, INotifyCollectionChanged, INotifyPropertyChanged
    {
        private readonly Dictionary<TKey, TValue> _items = new Dictionary<TKey, TValue>();

        /// <summary>
        /// Empty default handlers let OnChanged raise both events without null checks.
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged = delegate { };

        public event PropertyChangedEventHandler PropertyChanged = delegate { };

        public TValue this[TKey key]
        {
            get => _items[key];
            set
            {
                // Setting through the indexer adds a missing key or replaces an existing value.
                _items[key] = value;
                OnChanged();
            }
        }

        public void Add(TKey key, TValue value)
        {
            // A duplicate key throws before any notification is raised.
            _items.Add(key, value);
            OnChanged();
        }

        public void Clear()
        {
            _items.Clear();
            OnChanged();
        }

        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// Every change is reported as a Reset, with "Item[]" so indexer bindings refresh too. No
        /// item-level detail is sent.
        /// </summary>
        private void OnChanged()
        {
            PropertyChanged(this, new PropertyChangedEventArgs("Item[]"));
            CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
