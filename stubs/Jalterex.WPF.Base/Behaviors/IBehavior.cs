// Stand-in for the maker's Jalterex.WPF.Base library: a behaviour attached to a control.
using System.Windows;

namespace Jalterex.WPF.Base.Behaviors
{
    public interface IBehavior
    {
        void OnEnabled(DependencyObject dependencyObject);

        void OnDisabling(DependencyObject dependencyObject);
    }
}
