// Stand-in for the maker's Jalterex.WPF.Base library (not served by any registry):
// property change notification for models and view models.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Jalterex.WPF.Base
{
    public abstract class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(storage, value))
            {
                return false;
            }

            storage = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        protected bool SetProperty<T>(ref T storage, T value, Action onChanged, [CallerMemberName] string propertyName = null)
        {
            if (!SetProperty(ref storage, value, propertyName))
            {
                return false;
            }

            onChanged();
            return true;
        }

        protected bool SetProperty<T>(ref T storage, T value, Expression<Func<T>> property) =>
            SetProperty(ref storage, value, ((MemberExpression)property.Body).Member.Name);

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }

    public abstract class Model : BindableBase
    {
    }

    public abstract class ViewModel : Model
    {
        /// <summary>Called when the view model becomes the current one.</summary>
        public virtual void OnChangedInit()
        {
        }

        /// <summary>Called when the view model stops being the current one.</summary>
        public virtual void OnChangeCleanup()
        {
        }
    }
}
