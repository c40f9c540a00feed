/*
 * Control base holding a list of dynamic properties that re-announces the Values property whenever
 * any added item reports a change, so views bound to Values refresh.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Jalterex.WPF.Base;
using UI.Core.Factory.DynamicProperties;

namespace UI.Core.Factory.Controls
{
    public abstract class ListControlBase<T> : LabeledControlBase where T : DynamicPropertyBase
    {
        #region Values
        private ObservableCollection<T> _values;

        protected ListControlBase()
        {
            Values = new ObservableCollection<T>();

            Values.CollectionChanged += Values_CollectionChanged;
        }

        public ObservableCollection<T> Values
        {
            get => _values;
            set => SetProperty(ref _values, value);
        }

        /// <summary>
        /// Only Add is handled: each new item must derive from BindableBase or the cast throws, and
        /// its handler stays attached after removal. Only the collection created in the constructor
        /// is hooked.
        /// </summary>
        private void Values_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    {
                        foreach (T newItem in e.NewItems)
                        {
                            ((BindableBase)newItem).PropertyChanged += (s, a) =>
                            {
                                Update();
                            };
                        }

                        break;
                    }
            }
        }

        #endregion

        public void Update()
        {
            OnPropertyChanged(nameof(Values));
        }
    }
}
